using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

namespace SectorPlanner
{
	/// <summary>
	/// Edits the station types and, below them, the wares each type makes and uses (rows of
	/// FactoryTypeResources with the type's FactoryId).
	/// </summary>
	public class AddFactoryTypeDlg : System.Windows.Forms.Form
	{
		private System.Windows.Forms.DataGrid factoryTypeGrid;
		private System.Windows.Forms.DataGrid factoryTypeResourceGrid;
		private System.Windows.Forms.Splitter splitter1;
		private System.ComponentModel.Container components = null;

		public AddFactoryTypeDlg()
		{
			InitializeComponent();
			BindDataGrids();
		}

		protected void BindDataGrids()
		{
			DataGridTableStyle tableStyle = new DataGridTableStyle();
			tableStyle.MappingName = "FactoryTypes";
			DataTable dt = DataManager.GetTable("FactoryTypes");
			for (int i = 0; i < dt.Columns.Count; i++)
			{
				switch (dt.Columns[i].ColumnName)
				{
					case "RaceId":
						DataGridComboBoxColumn raceCol = new DataGridComboBoxColumn();
						raceCol.MappingName = "RaceId";
						raceCol.HeaderText = "Race";
						raceCol.Width = 120;
						raceCol.ColumnComboBox.DataSource = DataManager.GetCurrentView("Races");
						raceCol.ColumnComboBox.DisplayMember = "Name";
						raceCol.ColumnComboBox.ValueMember = "RaceId";
						tableStyle.PreferredRowHeight = raceCol.ColumnComboBox.Height + 2;
						tableStyle.GridColumnStyles.Add(raceCol);
						break;
					default:
						DataGridTextBoxColumn col = new DataGridTextBoxColumn();
						if (dt.Columns[i].ColumnName == "Name")
						{
							col.Width = 150;
						}
						col.NullText = "";
						col.MappingName = dt.Columns[i].ColumnName;
						col.HeaderText = dt.Columns[i].ColumnName;
						tableStyle.GridColumnStyles.Add(col);
						break;
				}
			}
			factoryTypeGrid.TableStyles.Clear();
			factoryTypeGrid.TableStyles.Add(tableStyle);
			factoryTypeGrid.DataSource = dt;

			tableStyle = new DataGridTableStyle();
			tableStyle.MappingName = "FactoryTypeResources";
			dt = DataManager.GetTable("FactoryTypeResources");
			for (int i = 0; i < dt.Columns.Count; i++)
			{
				switch (dt.Columns[i].ColumnName)
				{
					case "ResourceId":
						DataGridComboBoxColumn resourceCol = new DataGridComboBoxColumn();
						resourceCol.MappingName = "ResourceId";
						resourceCol.HeaderText = "Ware";
						resourceCol.Width = 150;
						resourceCol.ColumnComboBox.DataSource = DataManager.GetCurrentView("ResourcesByName");
						resourceCol.ColumnComboBox.DisplayMember = "Name";
						resourceCol.ColumnComboBox.ValueMember = "ResourceId";
						tableStyle.PreferredRowHeight = resourceCol.ColumnComboBox.Height + 2;
						tableStyle.GridColumnStyles.Add(resourceCol);
						break;
					case "Type":
						DataGridComboBoxColumn typeCol = new DataGridComboBoxColumn();
						typeCol.MappingName = "Type";
						typeCol.HeaderText = "Type";
						typeCol.Width = 125;
						typeCol.ColumnComboBox.DataSource = DataManager.GetCurrentView("ResourceTypes");
						typeCol.ColumnComboBox.DisplayMember = "Name";
						typeCol.ColumnComboBox.ValueMember = "Type";
						tableStyle.GridColumnStyles.Add(typeCol);
						break;
					default:
						DataGridTextBoxColumn col = new DataGridTextBoxColumn();
						col.Width = 150;
						col.MappingName = dt.Columns[i].ColumnName;
						col.HeaderText = dt.Columns[i].ColumnName;
						tableStyle.GridColumnStyles.Add(col);
						break;
				}
			}
			factoryTypeResourceGrid.TableStyles.Clear();
			factoryTypeResourceGrid.TableStyles.Add(tableStyle);
			factoryTypeResourceGrid.DataSource = new DataView(dt, "", "FactoryId", DataViewRowState.CurrentRows);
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
			this.factoryTypeGrid = new System.Windows.Forms.DataGrid();
			this.factoryTypeResourceGrid = new System.Windows.Forms.DataGrid();
			this.splitter1 = new System.Windows.Forms.Splitter();
			((System.ComponentModel.ISupportInitialize)(this.factoryTypeGrid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.factoryTypeResourceGrid)).BeginInit();
			this.SuspendLayout();
			// 
			// factoryTypeGrid
			// 
			this.factoryTypeGrid.AllowNavigation = false;
			this.factoryTypeGrid.CaptionText = "Station Types";
			this.factoryTypeGrid.DataMember = "";
			this.factoryTypeGrid.Dock = System.Windows.Forms.DockStyle.Top;
			this.factoryTypeGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.factoryTypeGrid.Location = new System.Drawing.Point(0, 0);
			this.factoryTypeGrid.Name = "factoryTypeGrid";
			this.factoryTypeGrid.Size = new System.Drawing.Size(752, 260);
			this.factoryTypeGrid.TabIndex = 0;
			// 
			// splitter1
			// 
			this.splitter1.Dock = System.Windows.Forms.DockStyle.Top;
			this.splitter1.Location = new System.Drawing.Point(0, 260);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(752, 3);
			this.splitter1.TabIndex = 1;
			this.splitter1.TabStop = false;
			// 
			// factoryTypeResourceGrid
			// 
			this.factoryTypeResourceGrid.AllowNavigation = false;
			this.factoryTypeResourceGrid.CaptionText = "Wares of the Station Types";
			this.factoryTypeResourceGrid.DataMember = "";
			this.factoryTypeResourceGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.factoryTypeResourceGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.factoryTypeResourceGrid.Location = new System.Drawing.Point(0, 263);
			this.factoryTypeResourceGrid.Name = "factoryTypeResourceGrid";
			this.factoryTypeResourceGrid.Size = new System.Drawing.Size(752, 232);
			this.factoryTypeResourceGrid.TabIndex = 2;
			// 
			// AddFactoryTypeDlg
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(752, 495);
			this.Controls.Add(this.factoryTypeResourceGrid);
			this.Controls.Add(this.splitter1);
			this.Controls.Add(this.factoryTypeGrid);
			this.MaximizeBox = false;
			this.Name = "AddFactoryTypeDlg";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Add Station Type";
			((System.ComponentModel.ISupportInitialize)(this.factoryTypeGrid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.factoryTypeResourceGrid)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
