/*
 * Shows the "Sector" table in a grid that fills the dialog, where rows can be added and edited.
 * The constructor builds the controls and then calls BindDataGrid. BindDataGrid gives every column
 * after the first a grid style, with a drop-down for RaceId that lists the current "Races" view.
 * It then binds the table. A column-change handler fills an empty SectorId from X and Y once both
 * have values.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Resources;

namespace SectorPlanner
{
	/// <summary>
	/// Summary description for AddSectorDlg.
	/// </summary>
	public class AddSectorDlg : System.Windows.Forms.Form
	{
		private System.Windows.Forms.DataGrid sectorGrid;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public AddSectorDlg()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			BindDataGrid();
		}

		protected void BindDataGrid()
		{
			DataGridTableStyle tableStyle = new DataGridTableStyle();
			tableStyle.MappingName = "Sector";
			DataTable dt =  DataManager.GetTable("Sector");
			dt.ColumnChanged += new DataColumnChangeEventHandler(dt_ColumnChanged);
            for(int i = 0; i < dt.Columns.Count; i++)
            {
                // The first column gets no style, so the grid does not show it.
                if (i == 0)
                    continue;

                switch(dt.Columns[i].ColumnName)
                {
                    case "RaceId":
                        DataGridComboBoxColumn raceCol = new DataGridComboBoxColumn();
                        raceCol.MappingName = "RaceId";
                        raceCol.HeaderText = "Race";
                        raceCol.Width = 120;
                        raceCol.ColumnComboBox.DataSource = DataManager.GetCurrentView("Races");
                        raceCol.ColumnComboBox.DisplayMember = "Name";
                        raceCol.ColumnComboBox.ValueMember = "RaceId";
                        // Rows are made two pixels taller than the combo box so the drop-down fits
                        // inside each cell.
                        tableStyle.PreferredRowHeight = raceCol.ColumnComboBox.Height + 2;
                        tableStyle.GridColumnStyles.Add(raceCol);
                        break;
                    default:
                        DataGridTextBoxColumn col = new DataGridTextBoxColumn();
                        if (dt.Columns[i].ColumnName == "Name")
                        {
                            col.Width = 150;
                        }
                        col.MappingName = dt.Columns[i].ColumnName;
                        col.HeaderText = dt.Columns[i].ColumnName;
                        tableStyle.GridColumnStyles.Add(col);
                        break;
                }
            }
            // Clearing first leaves a single style mapped to "Sector", so a second call does not
            // add a duplicate mapping.
            sectorGrid.TableStyles.Clear();
			sectorGrid.TableStyles.Add(tableStyle);
			sectorGrid.DataSource = dt;
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
        private void InitializeComponent()
        {
            this.sectorGrid = new System.Windows.Forms.DataGrid();
            ((System.ComponentModel.ISupportInitialize)(this.sectorGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // sectorGrid
            // 
            this.sectorGrid.AllowNavigation = false;
            this.sectorGrid.CaptionText = "Sectors";
            this.sectorGrid.DataMember = "";
            this.sectorGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sectorGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.sectorGrid.Location = new System.Drawing.Point(0, 0);
            this.sectorGrid.Name = "sectorGrid";
            this.sectorGrid.Size = new System.Drawing.Size(552, 435);
            this.sectorGrid.TabIndex = 0;
            // 
            // AddSectorDlg
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(552, 435);
            this.Controls.Add(this.sectorGrid);
            this.MaximizeBox = false;
            this.Name = "AddSectorDlg";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Add Sector";
            ((System.ComponentModel.ISupportInitialize)(this.sectorGrid)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
        private void dt_ColumnChanged(object sender, DataColumnChangeEventArgs e)
        {
            // This runs on every column change. A SectorId that is already set is kept, so later
            // edits to X or Y do not change it.
            if (e.Row["X"] != DBNull.Value && e.Row["Y"] != DBNull.Value && e.Row["SectorId"] == DBNull.Value)
            {
                // For numeric X and Y, each is padded to two digits: X=3 and Y=12 give "0312".
                // Setting SectorId raises the event again, but SectorId is no longer null, so it
                // stops there.
                e.Row["SectorId"] = String.Format("{0:00}{1:00}", e.Row["X"], e.Row["Y"]);
            }
        }

    }
}
