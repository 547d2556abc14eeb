/*
 * Shows, for one resource, how much each sector produces and consumes. The constructor builds an
 * in-memory table and binds the grid to it with styled columns. It then fills the table from a
 * list of SectorRoute objects, whose ResourceUsage maps hold the per-sector figures, and puts the
 * resource's name in the heading label. Unselected rows are painted in the colour of the sector's
 * race, through a cell-colour event that reads a RaceId column with no visible column.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace SectorPlanner
{
	public class ResourceUsageBySectorDlg : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label resourceLabel;
		private System.Windows.Forms.DataGrid resourceUsageGrid;
		/// <summary>
		/// Backing table for the grid; BindDataGrid creates it and PopulateTable refills it, so it
		/// is null until BindDataGrid runs.
		/// </summary>
		private DataTable resourceUsageTable ;

		private System.ComponentModel.Container components = null;

		public ResourceUsageBySectorDlg(string resourceId, System.Collections.ArrayList usageBySector )
		{
			InitializeComponent();
			// BindDataGrid must run before PopulateTable, because PopulateTable clears and fills
			// the table that BindDataGrid creates.
			BindDataGrid();

			resourceLabel.Text = PopulateTable(resourceId, usageBySector);
		}
		/// <summary>
		/// Returns the resource's name, or an empty string when the id has no row in Resources or
		/// its Name is null. Only usage entries whose key equals resourceId become rows.
		/// </summary>
		private string PopulateTable(string resourceId, System.Collections.ArrayList usageBySector )
		{
			string resourceName = "";
			
			resourceUsageTable.Clear();
			// Sorting the view by ResourceId lets Find look a row up by id and return its index,
			// or -1 when it is absent.
			DataView resourceView = new DataView(DataManager.GetTable("Resources"), "", 
				"ResourceId", DataViewRowState.CurrentRows);

			int i = resourceView.Find(resourceId);
			if ( i >= 0 && resourceView[i]["Name"] != System.DBNull.Value )
			{
				resourceName = (string) resourceView[i]["Name"];
			}
			foreach(SectorRoute route in usageBySector )
			{
				foreach( System.Collections.DictionaryEntry de in route.ResourceUsage )
				{
					if ( (string) de.Key == resourceId )
					{
						i = resourceView.Find(de.Key);
						if ( i >= 0 )
						{
							ResourceUsage usage = (ResourceUsage) de.Value;

							string label = "Unknown";
							if ( resourceView[i]["Name"] != System.DBNull.Value )
							{
								label = (string) resourceView[i]["Name"];
							}

							// Don't bother with any non currency resource.
							if ( resourceView[i]["HourlyUnits"] != System.DBNull.Value  )
							{
								// Figures are rounded to two decimals, so 1.23456 shows as 1.23.
								// RaceId drives the cell colour; IsProduced is stored in the row
								// but has no column.
								resourceUsageTable.Rows.Add( new object[] {route.Name, label, 
																			  Math.Round(usage.Produced,2), 
																			  Math.Round(usage.Consumed,2),
																			  Math.Round(usage.Usage,2),
																			  route.RaceId,
																			  usage.IsProduced
																		  } );
							} 
						}
						else
						{
							// Reached only when the key matched resourceId but that id has no row
							// in Resources.
							System.Windows.Forms.MessageBox.Show("Cannot find key: " + (string)de.Key);
						}
					}
				}
			}

			return resourceName;
		}

		private void BindDataGrid() 
		{
			resourceUsageTable = new DataTable("ResourceUsage");
			resourceUsageTable.Columns.Add("Sector", typeof(string));
			resourceUsageTable.Columns.Add("Resource", typeof(string));
			resourceUsageTable.Columns.Add("Produced", typeof(double));
			resourceUsageTable.Columns.Add("Consumed", typeof(double));
			resourceUsageTable.Columns.Add("Total", typeof(double));
			resourceUsageTable.Columns.Add("RaceId", typeof(string));
			resourceUsageTable.Columns.Add("IsProduced", typeof(System.Boolean));

			DataGridTableStyle tableStyle = new DataGridTableStyle();
			// The mapping name must equal the DataTable's name for the grid to apply this style.
			tableStyle.MappingName = "ResourceUsage";

			DataTable table = resourceUsageTable;
			for( int i = 0; i < table.Columns.Count; i++ )
			{
				DataGridExtendedTextBoxColumn col = null;
				switch( table.Columns[i].ColumnName )
				{
					case "IsProduced":
					case "Resource":
					case "RaceId":
						// These columns stay in the data but get no column style, so the grid does
						// not show them.
						break;
					case "Produced":
					case "Consumed":
					case "Total":
						//Create a TextBoxColumn for each Column in the DataTable
						col = new DataGridExtendedTextBoxColumn();
						col.Width = 70;
					
						//Set the Header and width of the textbox column based on the DataColumn
						col.HeaderText = table.Columns[i].ColumnName;
						break;
					case "Sector":
						// Sector gets a non null display format
						col = new DataGridExtendedTextBoxColumn();
						col.HeaderText = "Sector";
						col.NullText = "";
						col.Width = 150;
						break;
					default:
						//Create a TextBoxColumn for each Column in the DataTable
						col = new DataGridExtendedTextBoxColumn();
						//Set the Header and width of the textbox column based on the DataColumn
						col.HeaderText = table.Columns[i].ColumnName;
						break;
				}

				if ( col != null)
				{					
					//Set the MappingName based on the DataColumn Name
					col.MappingName = table.Columns[i].ColumnName;
				
					//Add the textbox column to the Table Style.
					tableStyle.GridColumnStyles.Add(col);		
					
					// Every shown column reports to the same colour handler, so a whole row gets
					// one colour.
					col.RowSelect = true;
					col.CellColorHandler += new SectorPlanner.ExtendedCellEventHandler(this.col_CellColorHandler);
				}
			}
			//Set the Grid to use our new Table Style
			resourceUsageGrid.TableStyles.Clear();
			resourceUsageGrid.TableStyles.Add(tableStyle);
			resourceUsageGrid.DataSource = resourceUsageTable;
		}


		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.resourceLabel = new System.Windows.Forms.Label();
			this.resourceUsageGrid = new System.Windows.Forms.DataGrid();
			((System.ComponentModel.ISupportInitialize)(this.resourceUsageGrid)).BeginInit();
			this.SuspendLayout();
			// 
			// resourceLabel
			// 
			this.resourceLabel.Dock = System.Windows.Forms.DockStyle.Top;
			this.resourceLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.resourceLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.resourceLabel.Location = new System.Drawing.Point(0, 0);
			this.resourceLabel.Name = "resourceLabel";
			this.resourceLabel.Size = new System.Drawing.Size(416, 29);
			this.resourceLabel.TabIndex = 2;
			this.resourceLabel.Text = "label1";
			this.resourceLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// resourceUsageGrid
			// 
			this.resourceUsageGrid.CaptionText = "Resource Usage By Sector";
			this.resourceUsageGrid.DataMember = "";
			this.resourceUsageGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.resourceUsageGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.resourceUsageGrid.Location = new System.Drawing.Point(0, 29);
			this.resourceUsageGrid.Name = "resourceUsageGrid";
			this.resourceUsageGrid.ReadOnly = true;
			this.resourceUsageGrid.Size = new System.Drawing.Size(416, 233);
			this.resourceUsageGrid.TabIndex = 3;
			// 
			// ResourceUsageBySectorDlg
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(416, 262);
			this.Controls.Add(this.resourceUsageGrid);
			this.Controls.Add(this.resourceLabel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "ResourceUsageBySectorDlg";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Resource Usage By Sector";
			((System.ComponentModel.ISupportInitialize)(this.resourceUsageGrid)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region EventHandlers

		private void col_CellColorHandler(object sender, DataGridExtendedEventArgs e)
		{
			// Selected rows keep the grid's selection colour. Other rows take the colour of their
			// RaceId, read from the bound view at that row index.
			if ( !this.resourceUsageGrid.IsSelected(e.Row) )
			{
				DataView v = (DataView) e.Source.List;
				e.BackBrush = new SolidBrush(DataManager.GetRaceColour((string)v[e.Row]["RaceId"]));
			}
		}


		#endregion

	}
}
