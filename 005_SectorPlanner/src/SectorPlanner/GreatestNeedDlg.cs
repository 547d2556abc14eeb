/*
 * A dialog that ranks sectors by resource balance within a chosen number of jumps. The constructor
 * picks one of two column layouts from the SupplyType and binds the grid through a sorted view.
 * Clicking Calculate clears the table and walks every visible sector, asking SectorsInJumps to
 * fill a per-sector usage table. One of the Add methods then turns that usage table into at most
 * one grid row. All of these methods share greatestNeedTable, so rows added during the walk appear
 * in the bound view as they arrive.
 */
namespace SectorPlanner
{
    using System;
    using System.ComponentModel;
    using System.Collections;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;


	public class GreatestNeedDlg : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.DataGrid greatestNeedGrid;
		private System.Windows.Forms.Button calculateBtn;
		private System.Windows.Forms.NumericUpDown jumpsUpDown;
		private System.Windows.Forms.CheckBox docksCheckBox;
		private System.Windows.Forms.CheckBox sunsCheckBox;
		/// <summary>
		/// Fixed at construction; it chooses the window title, the column layout, the sort
		/// direction and which Add method runs for each sector.
		/// </summary>
		private SupplyType supplyType;
		private DataTable greatestNeedTable;
		private string resourceName;
		/// <summary>
		/// Set only for the two product modes; AddSpecificProduct looks this key up in each
		/// sector's usage table.
		/// </summary>
		private string resourceId;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public enum SupplyType 
		{
			stGreatestNeeds,
			stGreatestSupply,
			stGreatestNeedsProduct,
			stGreatestSupplyProduct
		}

		public GreatestNeedDlg(SupplyType type, string resourceName, string resourceId)
		{
			InitializeComponent();
			supplyType = type;
			switch (supplyType)
			{
					case SupplyType.stGreatestSupply:
						this.Text = "Greatest Supply";
						break;
					case SupplyType.stGreatestNeeds:
						this.Text = "Greatest Needs";
						break;
					case SupplyType.stGreatestNeedsProduct:
						// The product modes keep the resource name and id; the other two modes
						// leave both fields null.
						this.Text = "Greatest Needs For " + resourceName;
						this.resourceName = resourceName;
						this.resourceId = resourceId;
						break;
					case SupplyType.stGreatestSupplyProduct:
						this.Text = "Greatest Supply For " + resourceName;
						this.resourceName = resourceName;
						this.resourceId = resourceId;
						break;
			}
			greatestNeedGrid.CaptionText = this.Text;
			greatestNeedTable = new DataTable("GreatestNeed");
			greatestNeedTable.Columns.Add("Sector", typeof(string));
			// The two general modes show which resource is most in need or in surplus. The product
			// modes instead show Qty, Prod and Used for one resource. IsProduced ends both layouts
			// because BindDataGrid never shows it, and the cell colour handler reads it.
			if ((supplyType == SupplyType.stGreatestSupply) || (supplyType == SupplyType.stGreatestNeeds))
			{
				greatestNeedTable.Columns.Add("Resource", typeof(string));
				greatestNeedTable.Columns.Add("Qty", typeof(double));
				greatestNeedTable.Columns.Add("IsProduced", typeof(bool));
			}
			else
			{
				greatestNeedTable.Columns.Add("Qty", typeof(double));
				greatestNeedTable.Columns.Add("Prod", typeof(double));
				greatestNeedTable.Columns.Add("Used", typeof(double));
				greatestNeedTable.Columns.Add("IsProduced", typeof(bool));
			}
			BindDataGrid();
		}

		/// <summary>
		/// Builds one column style per table column, except IsProduced, and binds the grid to a
		/// view sorted on Qty.
		/// </summary>
		protected void BindDataGrid()
		{
			int dataColIndex;
			DataGridTableStyle tableStyle = new DataGridTableStyle();
			tableStyle.MappingName = greatestNeedTable.TableName;
			DataTable table = greatestNeedTable;
			DataGridExtendedTextBoxColumn dataCol = null;
			for (dataColIndex = 0; dataColIndex < table.Columns.Count; dataColIndex++)
			{
				switch (table.Columns[dataColIndex].ColumnName)
				{
					// dataCol is still null here because it is reset after each add, so the hidden
					// IsProduced column gets no style.
					case "IsProduced":
						break;
					case "Sector":
						dataCol = new DataGridExtendedTextBoxColumn();
						dataCol.HeaderText = "Sector";
						dataCol.NullText = "";
						dataCol.Width = 150;
						break;
					case "Prod":
						dataCol = new DataGridExtendedTextBoxColumn();
						dataCol.Width = 50;
						dataCol.HeaderText = table.Columns[dataColIndex].ColumnName;
						break;
					default:
						dataCol = new DataGridExtendedTextBoxColumn();
						if (table.Columns[dataColIndex].ColumnName == "Resource")
						{
							dataCol.Width = 125;
						}
						dataCol.HeaderText = table.Columns[dataColIndex].ColumnName;
						break;

				}
				if (dataCol != null)
				{
					dataCol.MappingName = table.Columns[dataColIndex].ColumnName;
					tableStyle.GridColumnStyles.Add(dataCol);
					dataCol.RowSelect = true;
					dataCol.CellColorHandler += new ExtendedCellEventHandler(greatestNeedGrid_CellColorHandler);
                    dataCol = null;
				}
			}
			greatestNeedGrid.TableStyles.Clear();
			greatestNeedGrid.TableStyles.Add(tableStyle);
			// Both layouts have Qty. Needs are negative, so the largest deficit is listed first
			// when ascending; supplies are positive, so the largest comes first when descending.
			DataView needs = new DataView(greatestNeedTable, "", (supplyType == SupplyType.stGreatestSupply || supplyType == SupplyType.stGreatestSupplyProduct) ? "Qty DESC" : "Qty ASC", DataViewRowState.CurrentRows);
			// The grid is read-only: given an empty list that allows new rows, Mono's grid opens an
			// editor on a row it does not have and fails.
			needs.AllowNew = false;
			greatestNeedGrid.DataSource = needs;
		}

		/// <summary>
		/// The sectors argument is the jump radius from the up-down control (0 to 5). sectorCache
		/// and sectorStack are created once and passed to every call, so cached work carries over
		/// from sector to sector. The resource table is cleared for each sector.
		/// </summary>
		protected void CalculateGreatestNeeds(int sectors, bool includeDocks, bool includeSuns)
		{
			DataTable sectorTable = DataManager.GetTable("Sector");
			DataView dvResources = new DataView(DataManager.GetTable("Resources"), "", "ResourceId", DataViewRowState.CurrentRows);
			Hashtable resource = new Hashtable();
			CurrencyManager dataSrcMgr = (CurrencyManager)BindingContext[this.greatestNeedGrid.DataSource];
			Hashtable sectorCache = new Hashtable();
			ArrayList sectorStack = new ArrayList();
			for (int sectorRow = 0; sectorRow < sectorTable.Rows.Count; sectorRow++)
			{
				resource.Clear();
				sectorStack.Clear();
				DataRow row = sectorTable.Rows[sectorRow];
				// Sectors with a null or false Visible value are skipped entirely.
				if ((row["Visible"] != System.DBNull.Value) && ((bool)row["Visible"] == true))
				{
					SectorsInJumps.CalculateSectorResourceUsageWithCache((int)row["X"], (int)row["Y"], sectors, 
																	resource, includeDocks, includeSuns,
																	sectorCache, sectorStack);
					switch (supplyType)
					{
						case SupplyType.stGreatestSupply:
							AddMostSupplied((string)row["Name"], dvResources, resource);
							break;
						case SupplyType.stGreatestNeeds:
							AddMostNeeded((string)row["Name"], dvResources, resource);
							break;
						case SupplyType.stGreatestNeedsProduct:
						case SupplyType.stGreatestSupplyProduct:
							AddSpecificProduct((string)row["Name"], dvResources, resource);
							break;
					}
					// On rows 0, 10, 20 and so on, the grid's position is reset and pending window
					// messages are processed. This keeps the window responsive during the walk.
					if ((sectorRow % 10) == 0)
					{
						if (dataSrcMgr.Count > 0)
							dataSrcMgr.Position = 0;
						Application.DoEvents();
					}
				}
			}
		}

		/// <summary>
		/// Finds the entry with the lowest Usage; on equal values the first one seen in hashtable
		/// order wins. For example, with {A: -5, B: -12, C: 3}, B is chosen. A row is added only
		/// when that lowest value is below zero.
		/// </summary>
		protected void AddMostNeeded(string sectorName, DataView dvResources, Hashtable resource)
		{
			ResourceUsage mostNeeded = null;
			string mostNeededId = "";
			foreach (DictionaryEntry item in resource)
			{
				ResourceUsage needed = (ResourceUsage)item.Value;
				if (mostNeeded != null)
				{
					if (mostNeeded.Usage > needed.Usage)
					{
						mostNeeded = needed;
						mostNeededId = (string)item.Key;
					}
				}
				else
				{
					mostNeeded = needed;
					mostNeededId = (string)item.Key;
				}
			}

			if ((mostNeeded != null) && (mostNeeded.Usage < 0.0))
			{
				int resRow = dvResources.Find(mostNeededId);
				if (resRow >= 0)
				{
					if (dvResources[resRow]["HourlyUnits"] != DBNull.Value)
					{
						greatestNeedTable.Rows.Add(new Object[] { sectorName, 
																	(string)dvResources[resRow]["Name"],
																	Math.Round(mostNeeded.Usage, 2), 
																	mostNeeded.IsProduced });
					}
					else
					{
						resource.Remove(mostNeededId);
						AddMostNeeded(sectorName, dvResources, resource);
					}
				}
			}
		}

			
		/// <summary>
		/// Mirror of AddMostNeeded: picks the highest Usage, requires it to be above zero, and
		/// skips resources without HourlyUnits in the same recursive way.
		/// </summary>
		protected void AddMostSupplied(string sectorName, DataView dvResources, Hashtable resource)
		{
			ResourceUsage mostSupplied = null;
			string mostSuppliedId = "";
			foreach (DictionaryEntry item in resource)
			{
				ResourceUsage produced = (ResourceUsage)item.Value;
				if (mostSupplied != null)
				{
					if (mostSupplied.Usage < produced.Usage)
					{
						mostSupplied = produced;
						mostSuppliedId = (string)item.Key;
					}
				}
				else
				{
					mostSupplied = produced;
					mostSuppliedId = (string)item.Key;
				}
			}

			if ((mostSupplied != null) && (mostSupplied.Usage > 0.0))
			{
				int resRow = dvResources.Find(mostSuppliedId);
				if (resRow >= 0)
				{
					if (dvResources[resRow]["HourlyUnits"] != DBNull.Value)
					{
						greatestNeedTable.Rows.Add(new Object[] { sectorName, 
																	(string)dvResources[resRow]["Name"], 
																	Math.Round(mostSupplied.Usage, 2), 
																	mostSupplied.IsProduced });
					}
					else
					{
						resource.Remove(mostSuppliedId);
						AddMostSupplied(sectorName, dvResources, resource);
					}
				}
			}
		}

		/// <summary>
		/// Adds a row whenever the chosen resource has an entry, even at zero usage. The values go
		/// in product-layout order: net usage, produced, consumed, and then IsProduced.
		/// </summary>
		protected void AddSpecificProduct(string sectorName, DataView dvResources, Hashtable resource)
		{
			ResourceUsage usage = null;
			if (resource.ContainsKey(resourceId) == true)
			{
				usage = (ResourceUsage)resource[resourceId];
			}
			if (usage != null)
			{
				int resRow = dvResources.Find(resourceId);
				if (resRow >= 0)
				{
					greatestNeedTable.Rows.Add(new Object[] { sectorName, 
																Math.Round(usage.Usage, 2),
																Math.Round(usage.Produced, 2),
																Math.Round(usage.Consumed, 2),
																usage.IsProduced });
				}
			}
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
			this.greatestNeedGrid = new System.Windows.Forms.DataGrid();
			this.panel1 = new System.Windows.Forms.Panel();
			this.sunsCheckBox = new System.Windows.Forms.CheckBox();
			this.calculateBtn = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.docksCheckBox = new System.Windows.Forms.CheckBox();
			this.jumpsUpDown = new System.Windows.Forms.NumericUpDown();
			((System.ComponentModel.ISupportInitialize)(this.greatestNeedGrid)).BeginInit();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.jumpsUpDown)).BeginInit();
			this.SuspendLayout();
			// 
			// greatestNeedGrid
			// 
			this.greatestNeedGrid.CaptionText = "Greatest Needs";
			this.greatestNeedGrid.DataMember = "";
			this.greatestNeedGrid.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.greatestNeedGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.greatestNeedGrid.Location = new System.Drawing.Point(0, 42);
			this.greatestNeedGrid.Name = "greatestNeedGrid";
			this.greatestNeedGrid.ReadOnly = true;
			this.greatestNeedGrid.Size = new System.Drawing.Size(412, 273);
			this.greatestNeedGrid.TabIndex = 0;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.sunsCheckBox);
			this.panel1.Controls.Add(this.calculateBtn);
			this.panel1.Controls.Add(this.label1);
			this.panel1.Controls.Add(this.docksCheckBox);
			this.panel1.Controls.Add(this.jumpsUpDown);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(412, 42);
			this.panel1.TabIndex = 2;
			// 
			// sunsCheckBox
			// 
			this.sunsCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.sunsCheckBox.Location = new System.Drawing.Point(230, 16);
			this.sunsCheckBox.Name = "sunsCheckBox";
			this.sunsCheckBox.Size = new System.Drawing.Size(88, 14);
			this.sunsCheckBox.TabIndex = 4;
			this.sunsCheckBox.Text = "Include suns";
			// 
			// calculateBtn
			// 
			this.calculateBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.calculateBtn.Location = new System.Drawing.Point(326, 10);
			this.calculateBtn.Name = "calculateBtn";
			this.calculateBtn.TabIndex = 3;
			this.calculateBtn.Text = "Calculate";
			this.calculateBtn.Click += new System.EventHandler(this.calculateBtn_Click);
			// 
			// label1
			// 
			this.label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label1.Location = new System.Drawing.Point(16, 15);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(49, 14);
			this.label1.TabIndex = 2;
			this.label1.Text = "Jumps";
			// 
			// docksCheckBox
			// 
			this.docksCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.docksCheckBox.Location = new System.Drawing.Point(133, 16);
			this.docksCheckBox.Name = "docksCheckBox";
			this.docksCheckBox.Size = new System.Drawing.Size(96, 14);
			this.docksCheckBox.TabIndex = 1;
			this.docksCheckBox.Text = "Include docks";
			// 
			// jumpsUpDown
			// 
			this.jumpsUpDown.Location = new System.Drawing.Point(75, 12);
			this.jumpsUpDown.Maximum = new System.Decimal(new int[] {
																		5,
																		0,
																		0,
																		0});
			this.jumpsUpDown.Name = "jumpsUpDown";
			this.jumpsUpDown.Size = new System.Drawing.Size(49, 20);
			this.jumpsUpDown.TabIndex = 0;
			// 
			// GreatestNeedDlg
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(412, 315);
			this.Controls.Add(this.greatestNeedGrid);
			this.Controls.Add(this.panel1);
			this.MaximizeBox = false;
			this.Name = "GreatestNeedDlg";
			this.Text = "Greatest Needs";
			((System.ComponentModel.ISupportInitialize)(this.greatestNeedGrid)).EndInit();
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.jumpsUpDown)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The button stays disabled for the whole run. The DoEvents calls here and in
		/// CalculateGreatestNeeds would otherwise let a second click start a calculation inside the
		/// first one.
		/// </summary>
		private void calculateBtn_Click(object sender, System.EventArgs e)
		{
			this.calculateBtn.Enabled = false;
			// Position is moved to the first row before the table is cleared and again after
			// filling it, so the grid's current row stays inside the list.
			CurrencyManager dataSrcMgr = (CurrencyManager)BindingContext[this.greatestNeedGrid.DataSource];
			if (dataSrcMgr.Count > 0)
				dataSrcMgr.Position = 0;
			greatestNeedTable.Clear();
			Application.DoEvents();
			Cursor crsrOrig = this.Cursor;
            this.Cursor = Cursors.WaitCursor;

			try
			{
				greatestNeedGrid.SuspendLayout();
				int sectors = (int)jumpsUpDown.Value;
				CalculateGreatestNeeds(sectors, docksCheckBox.Checked, sunsCheckBox.Checked);

				if (dataSrcMgr.Count > 0)
					dataSrcMgr.Position = 0;

			}
			finally
			{
				greatestNeedGrid.ResumeLayout();
				this.Cursor = crsrOrig;
				this.calculateBtn.Enabled = true;
			}
		}

		/// <summary>
		/// Rows that are not selected get the alternate background when their resource is not
		/// produced. e.Row indexes the sorted view, so it matches the displayed row.
		/// </summary>
		private void greatestNeedGrid_CellColorHandler(object sender, DataGridExtendedEventArgs e)
		{
			if (!greatestNeedGrid.IsSelected(e.Row))
			{
				CurrencyManager bindingManager = e.Source;
				DataView data = (DataView)bindingManager.List;
				if ((bool)data[e.Row]["IsProduced"] == false)
				{
					e.BackBrush = DataManager.AlternateBrush;
				}
			}
		}

	}
}
