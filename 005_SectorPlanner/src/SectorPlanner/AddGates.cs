using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

namespace SectorPlanner
{
	/// <summary>
	/// Edits the gates. Each row is one gate of the sector it belongs to; X and Y are the
	/// position of the sector it leads to.
	/// </summary>
	public class AddGates : System.Windows.Forms.Form
	{
		private System.Windows.Forms.DataGrid gateGrid;
		private System.ComponentModel.Container components = null;

		public AddGates()
		{
			InitializeComponent();
			BindDataGrid();
		}

		protected void BindDataGrid()
		{
			DataGridTableStyle tableStyle = new DataGridTableStyle();
			tableStyle.MappingName = "Gates";
			DataTable dt = DataManager.GetTable("Gates");
			for (int i = 0; i < dt.Columns.Count; i++)
			{
				// Column 0 is the gate's own key, filled in by the table.
				if (i == 0)
					continue;

				switch (dt.Columns[i].ColumnName)
				{
					case "SectorId":
						DataGridComboBoxColumn sectorCol = new DataGridComboBoxColumn();
						sectorCol.MappingName = "SectorId";
						sectorCol.HeaderText = "Sector";
						sectorCol.Width = 150;
						sectorCol.ColumnComboBox.DataSource = DataManager.GetCurrentView("Sector");
						sectorCol.ColumnComboBox.DisplayMember = "Name";
						sectorCol.ColumnComboBox.ValueMember = "SectorId";
						tableStyle.PreferredRowHeight = sectorCol.ColumnComboBox.Height + 2;
						tableStyle.GridColumnStyles.Add(sectorCol);
						break;
					default:
						DataGridTextBoxColumn col = new DataGridTextBoxColumn();
						col.MappingName = dt.Columns[i].ColumnName;
						col.HeaderText = dt.Columns[i].ColumnName;
						tableStyle.GridColumnStyles.Add(col);
						break;
				}
			}
			gateGrid.TableStyles.Clear();
			gateGrid.TableStyles.Add(tableStyle);
			gateGrid.DataSource = dt;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.gateGrid = new System.Windows.Forms.DataGrid();
			((System.ComponentModel.ISupportInitialize)(this.gateGrid)).BeginInit();
			this.SuspendLayout();
			// 
			// gateGrid
			// 
			this.gateGrid.AllowNavigation = false;
			this.gateGrid.CaptionText = "Gates";
			this.gateGrid.DataMember = "";
			this.gateGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gateGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.gateGrid.Location = new System.Drawing.Point(0, 0);
			this.gateGrid.Name = "gateGrid";
			this.gateGrid.Size = new System.Drawing.Size(552, 435);
			this.gateGrid.TabIndex = 0;
			// 
			// AddGates
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(552, 435);
			this.Controls.Add(this.gateGrid);
			this.MaximizeBox = false;
			this.Name = "AddGates";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Configure Gates";
			((System.ComponentModel.ISupportInitialize)(this.gateGrid)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
