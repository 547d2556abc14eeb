using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

namespace SectorPlanner
{
	/// <summary>
	/// Edits the wares: id, name, hourly units and price range.
	/// </summary>
	public class AddResourceDlg : System.Windows.Forms.Form
	{
		private System.Windows.Forms.DataGrid resourceGrid;
		private System.ComponentModel.Container components = null;

		public AddResourceDlg()
		{
			InitializeComponent();
			BindDataGrid();
		}

		protected void BindDataGrid()
		{
			DataGridTableStyle tableStyle = new DataGridTableStyle();
			tableStyle.MappingName = "Resources";
			DataTable dt = DataManager.GetTable("Resources");
			for (int i = 0; i < dt.Columns.Count; i++)
			{
				DataGridTextBoxColumn col = new DataGridTextBoxColumn();
				if (dt.Columns[i].ColumnName == "Name")
				{
					col.Width = 150;
				}
				col.NullText = "";
				col.MappingName = dt.Columns[i].ColumnName;
				col.HeaderText = dt.Columns[i].ColumnName;
				tableStyle.GridColumnStyles.Add(col);
			}
			resourceGrid.TableStyles.Clear();
			resourceGrid.TableStyles.Add(tableStyle);
			resourceGrid.DataSource = dt;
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
			this.resourceGrid = new System.Windows.Forms.DataGrid();
			((System.ComponentModel.ISupportInitialize)(this.resourceGrid)).BeginInit();
			this.SuspendLayout();
			// 
			// resourceGrid
			// 
			this.resourceGrid.AllowNavigation = false;
			this.resourceGrid.CaptionText = "Wares";
			this.resourceGrid.DataMember = "";
			this.resourceGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.resourceGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.resourceGrid.Location = new System.Drawing.Point(0, 0);
			this.resourceGrid.Name = "resourceGrid";
			this.resourceGrid.Size = new System.Drawing.Size(552, 435);
			this.resourceGrid.TabIndex = 0;
			// 
			// AddResourceDlg
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(552, 435);
			this.Controls.Add(this.resourceGrid);
			this.MaximizeBox = false;
			this.Name = "AddResourceDlg";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Add Wares";
			((System.ComponentModel.ISupportInitialize)(this.resourceGrid)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
