/*
 * Lists the player's stations, works out each one's hourly profit, and shows the station count,
 * the total profit and the profit of the selected station's sector. The constructor runs Compute
 * under a wait cursor. Compute reloads TmpSectorFactories with the rows where NPC is false and
 * rebinds the grid through BindDataGrid. It then writes a rounded Profit into each row whose Type
 * is null or Normal, and fills the count and total boxes. playerStation_PositionChanged sums
 * Profit for the selected row's sector, but only while UpdateSectorProfit is true, and Compute
 * holds that flag false for its whole run. Double-clicking a cell opens PriceSelectorDlg, and on
 * OK the form recomputes.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using SPPluginInterface;

namespace SectorPlanner
{
	public partial class FactoryRosterDlg : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox stationCountTextBox;
		private System.Windows.Forms.DataGrid playerStationGrid;
		private System.Windows.Forms.TextBox profitTextBox;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox sectorProfitTextBox;
		/// <summary>
		/// False while Compute runs, so position changes raised by rebinding the grid do nothing;
		/// afterwards each caller of Compute invokes the position handler itself.
		/// </summary>
		private bool UpdateSectorProfit = true;
		/// <summary>
		/// Mouse position of the last press on the grid; DoubleClick carries no coordinates, so the
		/// double-click handler hit-tests this point instead.
		/// </summary>
		private System.Drawing.Point pt;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public FactoryRosterDlg()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// The old cursor is put back in the finally block even if Compute throws.
			Cursor oldCursor = this.Cursor;
			this.Cursor = Cursors.WaitCursor;
			try
			{
				Compute();
			}
			finally
			{
				this.Cursor = oldCursor;
			}
			// Needed because the call made inside BindDataGrid ran while UpdateSectorProfit was
			// false and left the sector box untouched.
			playerStation_PositionChanged(this, EventArgs.Empty);
		}

		protected void Compute()
		{	
			UpdateSectorProfit = false;
			playerStationGrid.SuspendLayout();
			try
			{
				// The grid is unbound while the table is reloaded: Mono's grid, when its list grows
				// from empty, takes a current row before it has counted the new rows, and then
				// takes no other.
				playerStationGrid.DataSource = null;
				DataManager.LoadTemporaryStationTable("NPC = false", false);

				BindDataGrid();

				// do the computations
				// player stations
				DataTable factoryTable = DataManager.GetTable("TmpSectorFactories");
				DataRow dr;
				DataView tmpResourceDv;
				int row;
				string resourceId;
				int i;
				double productProfit;

				int rowPos;
				// do player station profitability computations
				double resourceCost;
				double mul;
				for (row = 0; row<factoryTable.Rows.Count; row++)
				{
					dr = factoryTable.Rows[row];
					if (dr["Type"] == System.DBNull.Value || ((SPPluginInterface.Constants.StationType)dr["Type"]) == SPPluginInterface.Constants.StationType.Normal)
					{
						tmpResourceDv = new DataView(DataManager.GetTable("Resources"),
							"", "ResourceId", DataViewRowState.CurrentRows);
						resourceId = "";
						productProfit = 0;
						rowPos = -1;
						string expr = string.Format("FactoryId = {0}", (int)dr["SectorFactoryId"]);
						DataView resourcesInFactoryDv = new DataView(DataManager.GetTable("FactoryResources"),
						expr, "", DataViewRowState.CurrentRows);

						resourceCost = 0;
						// The multiplier scales both income and input cost.
						mul = (int)dr["Multiplier"];
						for (i = 0; i < resourcesInFactoryDv.Count; i++)
						{
							if (((ResourceType)resourcesInFactoryDv[i]["Type"]) == ResourceType.Product)
							{
								// A product without a price is skipped and adds nothing.
								if (resourcesInFactoryDv[i]["Price"] == System.DBNull.Value) continue;

								// productProfit is assigned, not added, so it comes from the last
								// priced product found in Resources. resourceId is set before the
								// lookup, so it keeps the last priced product even when that
								// lookup fails; it drives the mining and energy cases below.
								resourceId = (string)resourcesInFactoryDv[i]["ResourceId"];
								rowPos = tmpResourceDv.Find(resourceId);
								if (rowPos < 0) continue;

								// Worked example: volume 1.5, price 100, 2.0 hourly units and
								// multiplier 2 give 600; one input at price 10, 5 hourly units and
								// multiplier 2 costs 100, so prof is 500.
								productProfit = (Double)dr["ProductVolume"] *
									(int)resourcesInFactoryDv[i]["Price"] *
										(double)tmpResourceDv[rowPos]["HourlyUnits"] * mul;
							}
							else if (((ResourceType)resourcesInFactoryDv[i]["Type"]) == ResourceType.PrimaryResource)
							{
								// we don't want to fuss with null values, treat them as 0
								if (resourcesInFactoryDv[i]["Price"] == System.DBNull.Value) continue;
								rowPos = tmpResourceDv.Find(resourcesInFactoryDv[i]["ResourceId"]);
								if (rowPos < 0) continue;

								resourceCost += (int)resourcesInFactoryDv[i]["Price"] * 
									(double)tmpResourceDv[rowPos]["HourlyUnits"] * mul;
							}
						}

						double prof = productProfit - resourceCost;

						// special case for mining operations
						if (resourceId == DataManager.Silicon || resourceId == DataManager.Ore)
						{
							if (dr["Yield"] != System.DBNull.Value)
							{
								// Yield is scaled against 25: yield 50 turns 500 into 1000, and
								// yield 25 leaves it unchanged.
								prof = prof * (int)dr["Yield"] / 25f;
							}
						}
						// special case for solar / hydroponics operations
						if (resourceId == DataManager.Energy)
						{
							prof *= DataManager.GetSunScaleFactor((int)dr["Sun"]);
						}
	
						dr.BeginEdit();
						// Math.Round rounds halves to even by default, so 2.5 is stored as 2.
						dr["Profit"] = (int)System.Math.Round(prof);
						dr.EndEdit();
					}
				}
				// Every row is counted, including those whose Type skipped the profit step. The
				// DBNull checks cover an empty table.
				object countVal = factoryTable.Compute("COUNT(SectorFactoryId)", "");
				if (countVal == System.DBNull.Value) countVal = 0;
				stationCountTextBox.Text = ((int)countVal).ToString();
				object profitSum = factoryTable.Compute("SUM(Profit)", "");
				if (profitSum == System.DBNull.Value) profitSum = 0L;
				// The "#,0" format adds group separators and no decimals, e.g. 1234567 becomes
				// 1,234,567 in an English culture.
				profitTextBox.Text = ((long)profitSum).ToString("#,0");
			}
			finally
			{
				playerStationGrid.ResumeLayout();
				UpdateSectorProfit = true;
			}
		}

		/// <summary>
		/// Shared by all instances and built on the first bind; it maps column names to the case
		/// numbers in the switch below.
		/// </summary>
		static Hashtable columnNumbers = null;

		/// <summary>
		/// Builds the grid's table style: Sector comes first, then every column not in
		/// columnNumbers with its own name as header. Of the columns in columnNumbers, only Race
		/// and Yield are shown.
		/// </summary>
		protected void BindDataGrid()
		{
			if (columnNumbers == null)
			{
				columnNumbers = new Hashtable(34, 0.5f);
				columnNumbers.Add("SectorFactoryId", 0);
				columnNumbers.Add("Exclude", 1);
				columnNumbers.Add("SectorId", 2);
				columnNumbers.Add("Product", 3);
				columnNumbers.Add("MaxStock", 4);
				columnNumbers.Add("NPC", 5);
				columnNumbers.Add("ProductVolume", 6);
				columnNumbers.Add("Type", 7);
				columnNumbers.Add("X", 8);
				columnNumbers.Add("Y", 9);
				columnNumbers.Add("Z", 10);
				columnNumbers.Add("Sun", 11);		
				columnNumbers.Add("SectorRaceId", 12);					
				columnNumbers.Add("SectorName", 13);			
				columnNumbers.Add("RaceId", 14);
				columnNumbers.Add("Yield", 15);
			}

			// build table and column styles
			DataGridTableStyle ts = new DataGridTableStyle();
			ts.MappingName = "TmpSectorFactories";
			DataTable dt = DataManager.GetTable("TmpSectorFactories");
	
			// hardcode sector name to be first column
			DataGridExtendedTextBoxColumn col = null;
			// Sector is added by hand as the first column; its source column SectorName is hidden
			// in the switch so it does not appear twice.
			col = new DataGridExtendedTextBoxColumn();
			col.Width = 125;
			col.HeaderText = "Sector";
			col.MappingName = "SectorName";
			col.RowSelect = true;
			col.CellColorHandler += new ExtendedCellEventHandler(playerStationGrid_CellColorHandler);
			ts.GridColumnStyles.Add(col);
			col = null;
			for (int i = 0; i < dt.Columns.Count; i++)
			{
				object m = dt.Columns[i].ColumnName;
				// Columns that are in columnNumbers fall through to the switch. A null col means the
				// column is hidden.
				if (m != null && (m = columnNumbers[m]) != null)
					switch ((int)m)
					{
						// Cases 0 to 13 leave col null, so these columns are not shown.
						case (0):	// SectorFactoryId
						case (1):	// Exclude
						case (2):	// SectorId 
						case (3):	// Product
						case (4):	// MaxStock
						case (5):	// NPC
						case (6):	// ProductVolume
						case (7):	// Type
						case (8):	// X
						case (9):	// Y
						case (10):	// Z
						case (11):	// Sun
						case (12):	// SectorRaceId
						case (13):	// SectorName
							break;
						case (14):	// RaceId
							col = new DataGridExtendedTextBoxColumn();
							col.HeaderText = "Race";
							break;
						case (15):	// Yield
							col = new DataGridExtendedTextBoxColumn();
							col.HeaderText = "Yield";
							// Stations without a yield show a blank cell instead of the grid's
							// null text.
							col.NullText = "";
							col.Width = 50;
							break;
					}
				else
				{
					// Columns missing from columnNumbers, such as Name, are shown under their own
					// names in table order; Name gets a wider column.
					col = new DataGridExtendedTextBoxColumn();
					if (dt.Columns[i].ColumnName == "Name") 
					{
						col.Width = 150;
					}
					col.HeaderText = dt.Columns[i].ColumnName;
				}

				if (col != null)
				{
					col.MappingName = dt.Columns[i].ColumnName;
					ts.GridColumnStyles.Add(col);
					col.RowSelect = true;
					col.CellColorHandler += new ExtendedCellEventHandler(playerStationGrid_CellColorHandler);
					// col is reset after each add so the next hidden column does not reuse this
					// style.
					col = null;
				}
			}
			// Compute calls this method on each reload, so the old style is replaced rather than
			// added again.
			playerStationGrid.TableStyles.Clear();
			playerStationGrid.TableStyles.Add(ts);
			// Sorting by SectorName lets the cell colour handler shade whole sectors alike.
			DataView stations = new DataView(dt, "", "SectorName", DataViewRowState.CurrentRows);
			// The grid is read-only: given an empty list that allows new rows, Mono's grid opens an
			// editor on a row it does not have and fails.
			stations.AllowNew = false;
			playerStationGrid.DataSource = stations;
		
			// add a handler for when we select another row / column
			CurrencyManager currencymanager = (CurrencyManager) this.BindingContext[playerStationGrid.DataSource];			
			// The handler is attached to the currency manager of this new view.
			currencymanager.PositionChanged += new EventHandler(playerStation_PositionChanged);
			playerStation_PositionChanged(this, EventArgs.Empty);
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
			this.playerStationGrid = new System.Windows.Forms.DataGrid();
			this.panel1 = new System.Windows.Forms.Panel();
			this.sectorProfitTextBox = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.profitTextBox = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.stationCountTextBox = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.playerStationGrid)).BeginInit();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			this.playerStationGrid.CaptionText = "Player Station Roster";
			this.playerStationGrid.DataMember = "";
			this.playerStationGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.playerStationGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.playerStationGrid.Location = new System.Drawing.Point(0, 35);
			this.playerStationGrid.Name = "playerStationGrid";
			this.playerStationGrid.ReadOnly = true;
			this.playerStationGrid.Size = new System.Drawing.Size(608, 294);
			this.playerStationGrid.TabIndex = 0;
			this.playerStationGrid.MouseDown += new System.Windows.Forms.MouseEventHandler(this.playerStationGrid_MouseDown);
			this.playerStationGrid.DoubleClick += new System.EventHandler(this.playerStationGrid_DoubleClick);
			this.playerStationGrid.MouseUp += new System.Windows.Forms.MouseEventHandler(this.playerStationGrid_MouseUp);
			this.panel1.Controls.Add(this.sectorProfitTextBox);
			this.panel1.Controls.Add(this.label3);
			this.panel1.Controls.Add(this.profitTextBox);
			this.panel1.Controls.Add(this.label2);
			this.panel1.Controls.Add(this.stationCountTextBox);
			this.panel1.Controls.Add(this.label1);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(608, 35);
			this.panel1.TabIndex = 1;
			this.sectorProfitTextBox.Location = new System.Drawing.Point(413, 5);
			this.sectorProfitTextBox.Name = "sectorProfitTextBox";
			this.sectorProfitTextBox.ReadOnly = true;
			this.sectorProfitTextBox.Size = new System.Drawing.Size(69, 20);
			this.sectorProfitTextBox.TabIndex = 7;
			this.sectorProfitTextBox.Text = "";
			this.label3.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label3.Location = new System.Drawing.Point(334, 8);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(74, 16);
			this.label3.TabIndex = 6;
			this.label3.Text = "Sector Profit:";
			this.profitTextBox.Location = new System.Drawing.Point(256, 5);
			this.profitTextBox.Name = "profitTextBox";
			this.profitTextBox.ReadOnly = true;
			this.profitTextBox.Size = new System.Drawing.Size(69, 20);
			this.profitTextBox.TabIndex = 3;
			this.profitTextBox.Text = "";
			this.label2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label2.Location = new System.Drawing.Point(177, 8);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(74, 16);
			this.label2.TabIndex = 2;
			this.label2.Text = "Hourly Profit:";
			this.stationCountTextBox.Location = new System.Drawing.Point(95, 5);
			this.stationCountTextBox.Name = "stationCountTextBox";
			this.stationCountTextBox.ReadOnly = true;
			this.stationCountTextBox.Size = new System.Drawing.Size(69, 20);
			this.stationCountTextBox.TabIndex = 1;
			this.stationCountTextBox.Text = "";
			this.label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label1.Location = new System.Drawing.Point(9, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(83, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Total Stations:";
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(608, 329);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.playerStationGrid,
																		  this.panel1});
			this.MaximizeBox = false;
			this.Name = "FactoryRosterDlg";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Station Roster";
			((System.ComponentModel.ISupportInitialize)(this.playerStationGrid)).EndInit();
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion


		/// <summary>
		/// Gives rows that are not selected alternating shading by group. It strips brackets, ASC
		/// and DESC from the view's Sort to get the column name, then counts how often that
		/// column's value changes between row 0 and e.Row. After an odd count the row gets
		/// DataManager.AlternateBrush. Example with sectors A, A, B, B, C: rows 2 and 3 are shaded
		/// and row 4 is not. With no sort, nothing is shaded.
		/// </summary>
		private void playerStationGrid_CellColorHandler(object sender, DataGridExtendedEventArgs e)
		{
			if (!playerStationGrid.IsSelected(e.Row))
			{
				// determine what columns have group together
				CurrencyManager cm = e.Source;
				DataView dataView = (DataView) cm.List;
				bool lineColor = true;

				string sortStr = dataView.Sort.Replace("[", "").Replace("]","");
				sortStr = sortStr.Replace("DESC","");
				sortStr = sortStr.Replace("ASC","");
				sortStr = sortStr.Trim();
				
				// use sort column to do the comparisons
				if (sortStr != "")
				{
					// The scan runs from the top for each painted cell, so its cost grows with the
					// row index.
					for (int i = 1; i <= e.Row; i++)
					{
						if (dataView[i - 1][sortStr].ToString() != dataView[i][sortStr].ToString())
							lineColor = !lineColor;
					}

					if (!lineColor)
						e.BackBrush = DataManager.AlternateBrush;
				}
			}
		}

		private void playerStationGrid_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			Point hitPt = new Point(e.X, e.Y);
			DataGrid.HitTestInfo hitTestArea = ((DataGrid) sender).HitTest(hitPt);
			// A click on a cell makes that cell current and selects its whole row.
			if (hitTestArea.Type == DataGrid.HitTestType.Cell)
			{
				((DataGrid) sender).CurrentCell = new DataGridCell(hitTestArea.Row, hitTestArea.Column);
				((DataGrid) sender).Select(hitTestArea.Row);
			}
		}

		private void playerStationGrid_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			pt = new System.Drawing.Point(e.X, e.Y);
		}

		private void playerStationGrid_DoubleClick(object sender, System.EventArgs e)
		{
			DataGrid dg = (DataGrid)sender;
			// Uses the press position, so a double-click on headers or empty space is ignored.
			if (dg.HitTest(pt).Type == DataGrid.HitTestType.Cell)
			{
				CurrencyManager cm = (CurrencyManager) this.BindingContext[dg.DataSource];			

				// Position is -1 when the list is empty.
				if (cm.Position >= 0)
				{
					DataView dv = (DataView) cm.List;
					int pos = cm.Position;

					// The casts require Name, SectorFactoryId, Multiplier and ProductVolume to be
					// non-null in the selected row.
					PriceSelectorDlg psDlg = new PriceSelectorDlg(
						(string)dv[pos]["Name"],
						(int)dv[pos]["SectorFactoryId"],
						(int)dv[pos]["Multiplier"],
						(double)dv[pos]["ProductVolume"]);
	            
					DialogResult result = psDlg.ShowDialog(this);
					if (result == DialogResult.OK)
					{
						// After prices change, every profit is recomputed and the sector box is
						// refreshed.
						Compute();
						playerStation_PositionChanged(this, EventArgs.Empty);
					}
					// The dialog is disposed whatever the result.
					psDlg.Dispose();
				}
			}
		}

		private void playerStation_PositionChanged(object sender, EventArgs e)
		{
			// determine total profit for the overall sector
			if (UpdateSectorProfit)
			{
				CurrencyManager cm = (CurrencyManager) this.BindingContext[playerStationGrid.DataSource];			
				int pos = cm.Position;
				if (pos >= 0)
				{
					DataView dv = (DataView) cm.List;
					DataTable factoryTable = DataManager.GetTable("TmpSectorFactories");
					// Single quotes in the id are doubled for the filter expression, so a'b
					// becomes 'a''b'.
					object sectorProfit = factoryTable.Compute("SUM(Profit)", "SectorId = '" + ((string)dv[pos]["SectorId"]).Replace("'", "''") + "'");
					if (sectorProfit == System.DBNull.Value) sectorProfit = 0L;
					sectorProfitTextBox.Text = ((long)sectorProfit).ToString("#,0");
				}
				else sectorProfitTextBox.Text = "0";
			}
		}
	}
}
