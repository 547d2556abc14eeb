/*
 * Lists the stations that sell any of a set of resources and lets the user pick one's sector. The
 * constructor turns the resource ids into a quoted IN list and finds matching factories in
 * FactoryResources. It asks DataManager to load those stations into the TmpSectorFactories table,
 * adding docks when asked, then drops stations in sectors that are not visible and binds the grid.
 * A double-click on a cell stores that row's SectorId, sets the result to OK and hides the form;
 * Escape closes it with Ignore.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace SectorPlanner
{
	/// <summary>
	/// Summary description for SearchResults.
	/// </summary>
	public partial class SearchResults : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label productLabel;
		private System.Windows.Forms.DataGrid resultsGrid;

		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Where the last mouse press landed. DoubleClick supplies no coordinates, so it hit-tests
		/// this point instead.
		/// </summary>
		private Point pt;
		/// <summary>
		/// Stays empty until a double-click picks a row.
		/// </summary>
		private string sectorId = "";
		public SearchResults(object[] resourceId, string resourceName, bool searchDocks)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			productLabel.Text = resourceName;
			// For ids A and B the loop yields ('A', 'B'), the form a DataView filter takes for IN.
			string resIdClause = "(";
			bool first = true;
			foreach ( string id in resourceId )
			{
				if ( first )
				{
					resIdClause += "'" + id + "'";
					first = false;
				}
				else
				{
					resIdClause += ", '" + id + "'";
				}
			}
			resIdClause += ")";
			// Cleared first so stations from an earlier search are not shown again.
			DataManager.ClearTemporaryStationTable();

			string filter = "ResourceId IN " + resIdClause + " AND "
				+ string.Format("Type = {0}", (int) SPPluginInterface.Constants.StationType.Normal );
			string factoryFilter = FindSellingStations( filter );

			if ( factoryFilter != "" )
			{
				DataManager.LoadTemporaryStationTable( factoryFilter, false );
			}

			if ( searchDocks )
			{
				filter = "ResourceId IN " + resIdClause +
					string.Format(" AND Type = {0}", (int) SPPluginInterface.Constants.StationType.TradingDock);
				factoryFilter = FindSellingStations( filter );

				if ( factoryFilter != "" )
				{
					// Dock matches are narrowed to equipment docks, trading docks and pirate bases
					// before loading.
					factoryFilter += string.Format(" AND (Type = {0} OR Type = {1} OR Type = {2})",
						(int) SPPluginInterface.Constants.StationType.EquipDock,
						(int) SPPluginInterface.Constants.StationType.TradingDock,
						(int) SPPluginInterface.Constants.StationType.PirateBase);
					DataManager.LoadTemporaryStationTable( factoryFilter, true );
				}
			}

				
			// Any exception here is swallowed; rows removed before it stay removed, and the grid
			// is bound either way.
			try
			{
				DataTable table = DataManager.GetTable("TmpSectorFactories");
				// Walking backwards means RemoveAt only shifts rows that have already been
				// checked.
				for( int i = table.Rows.Count-1; i >= 0; i-- )
				{
					if ( !DataManager.SectorVisible(table.Rows[i]["SectorId"].ToString()) )
						table.Rows.RemoveAt(i);
				}
			}
			catch
			{
			}
			BindDataGrid();
		}

		/// <summary>
		/// Returns a filter such as SectorFactoryId IN (4, 9), built from the FactoryId of every
		/// FactoryResources row that matches factoryFilter. When nothing matches it returns an
		/// empty string, which the caller takes as nothing to load.
		/// </summary>
		private string FindSellingStations(string factoryFilter)
		{
			string secClause = "";

			DataView v = new DataView(DataManager.GetTable("FactoryResources"),
				factoryFilter, "FactoryId", DataViewRowState.CurrentRows );

			if ( v.Count > 0 )
			{
				string factories = "(";

				bool first = true;
				for ( int i = 0; i < v.Count; i++ )
				{
					if ( first )
					{
						factories += ((int)v[i]["FactoryId"]).ToString();
						first = false;
					}
					else
					{
						factories += ", " + ((int)v[i]["FactoryId"]).ToString();
					}
				}
				factories += ")";
				secClause = "SectorFactoryId IN " + factories;
			}
			return secClause;
		}
		protected void BindDataGrid() 
		{

			DataGridTableStyle tableStyle = new DataGridTableStyle();
			tableStyle.MappingName = "TmpSectorFactories";

			DataTable table = DataManager.GetTable("TmpSectorFactories");
			// Only these three columns are styled, so every other column of the table stays
			// hidden.
			for( int i = 0; i < 3; i++ )
			{
				DataGridExtendedTextBoxColumn col = null;
				switch( i )
				{
					case 0:
						//Create a TextBoxColumn for each Column in the DataTable
						col = new DataGridExtendedTextBoxColumn();
						//Set the MappingName based on the DataColumn Name.
						col.MappingName = "SectorName";
						//Set the Width of the textbox column based on the DataColumn
						col.Width = 150;
						//Set the Header Text of the textbox column based on the DataColumn
						col.HeaderText = "Sector";
						break;
					case 1:
						//Create a TextBoxColumn for each Column in the DataTable
						col = new DataGridExtendedTextBoxColumn();
						//Set the MappingName based on the DataColumn Name.
						col.MappingName = "SectorRaceId";
						//Set the Header Text of the textbox column based on the DataColumn
						col.HeaderText = "Race";
						break;
					case 2:
						col = new DataGridExtendedTextBoxColumn();
						col.MappingName = "Name";
						col.Width = 200;
						//Set the Header Text of the textbox column based on the DataColumn
						col.HeaderText = "Name";
						break;
				}
				if ( col != null )
				{
				
					//Add the textbox column to the Table Style.
					tableStyle.GridColumnStyles.Add(col);
					
					col.RowSelect = true;

					col.CellColorHandler += new SectorPlanner.ExtendedCellEventHandler(this.resultsGrid_CellColorHandler);
					col = null;
				}
			}

			//Set the Grid to use our new Table Style
			resultsGrid.TableStyles.Clear();
			resultsGrid.TableStyles.Add(tableStyle);
			// The grid is read-only: given an empty list that allows new rows, Mono's grid opens an
			// editor on a row it does not have and fails.
			table.DefaultView.AllowNew = false;
			resultsGrid.DataSource = table;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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
			this.productLabel = new System.Windows.Forms.Label();
			this.resultsGrid = new System.Windows.Forms.DataGrid();
			((System.ComponentModel.ISupportInitialize)(this.resultsGrid)).BeginInit();
			this.SuspendLayout();
			// 
			// productLabel
			// 
			this.productLabel.Dock = System.Windows.Forms.DockStyle.Top;
			this.productLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.productLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.productLabel.Location = new System.Drawing.Point(0, 0);
			this.productLabel.Name = "productLabel";
			this.productLabel.Size = new System.Drawing.Size(482, 23);
			this.productLabel.TabIndex = 0;
			this.productLabel.Text = "Product";
			this.productLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// resultsGrid
			// 
			this.resultsGrid.CaptionText = "Search Results";
			this.resultsGrid.DataMember = "";
			this.resultsGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.resultsGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.resultsGrid.Location = new System.Drawing.Point(0, 23);
			this.resultsGrid.Name = "resultsGrid";
			this.resultsGrid.ReadOnly = true;
			this.resultsGrid.Size = new System.Drawing.Size(482, 250);
			this.resultsGrid.TabIndex = 1;
			this.resultsGrid.MouseDown += new System.Windows.Forms.MouseEventHandler(this.resultsGrid_MouseDown);
			this.resultsGrid.KeyUp += new System.Windows.Forms.KeyEventHandler(this.SearchResults_KeyUp);
			this.resultsGrid.DoubleClick += new System.EventHandler(this.resultsGrid_DoubleClick);
			this.resultsGrid.MouseUp += new System.Windows.Forms.MouseEventHandler(this.resultsGrid_MouseUp);
			// 
			// SearchResults
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(482, 273);
			this.Controls.Add(this.resultsGrid);
			this.Controls.Add(this.productLabel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "SearchResults";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Search Results";
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.SearchResults_KeyUp);
			((System.ComponentModel.ISupportInitialize)(this.resultsGrid)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region EventHandlers

		private void resultsGrid_CellColorHandler(object sender, DataGridExtendedEventArgs e)
		{
			if ( !this.resultsGrid.IsSelected(e.Row) )
			{
				DataView v = (DataView) e.Source.List;
				e.BackBrush = new SolidBrush(DataManager.GetRaceColour((string)v[e.Row]["SectorRaceId"]));
			}
		}
		private void resultsGrid_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			Point p = new Point(e.X, e.Y);
			// A click on a cell makes it current and selects its row, so the currency position
			// that DoubleClick reads points at the clicked row.
			DataGrid.HitTestInfo hti = ((DataGrid)sender).HitTest(p);

			if ( hti.Type == DataGrid.HitTestType.Cell)
			{
				((DataGrid)sender).CurrentCell = new DataGridCell(hti.Row, hti.Column);
				((DataGrid)sender).Select(hti.Row);
			}
		}

		private void resultsGrid_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			pt = new Point(e.X, e.Y);
		}

		private void resultsGrid_DoubleClick(object sender, System.EventArgs e)
		{
			DataGrid grid = (DataGrid)sender;
			if( grid.HitTest(pt).Type == DataGrid.HitTestType.Cell)
			{
				// The CurrencyManager's position is the current row; a position below zero means
				// there is no current row.
				CurrencyManager cm = (CurrencyManager)(this.BindingContext[grid.DataSource]);
				if ( cm.Position >= 0 )
				{
					DataView view = (DataView) cm.List;
					sectorId = (string)view[cm.Position]["SectorId"];
					this.DialogResult = System.Windows.Forms.DialogResult.OK;
					this.Hide();
				}
			}
		}

		private void SearchResults_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Wired to both the grid and the form, so Escape closes the dialog whichever of them
			// has focus.
			if ( e.KeyCode == System.Windows.Forms.Keys.Escape )
			{
				DialogResult = System.Windows.Forms.DialogResult.Ignore;
				this.Close();
			}
		}

		#endregion

		public string SectorId
		{
			get { return sectorId; }
		}


	}
}
