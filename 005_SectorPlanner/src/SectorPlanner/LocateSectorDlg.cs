/*
 * A small dialog for choosing one visible sector by name. The combo box is bound to a name-sorted
 * view of the Sector table. When Locate is pressed, the selected row's SectorId is stored and then
 * exposed through SectorID after the dialog closes.
 */
namespace SectorPlanner
{
	using System;
	using System.Drawing;
	using System.Data;
	using System.Windows.Forms;

	public class LocateSectorDlg : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ComboBox sectorComboBox;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button findBtn;
		private System.Windows.Forms.Button cancelBtn;
		private string sectorID;

        /// <summary>
        /// Two DBNull values count as equal; a DBNull and any other value do not. All other pairs
        /// use Equals.
        /// </summary>
        private static bool ColumnEqual(object A, object B)
        {
            // Compares two values to determine equality.
            if (A == DBNull.Value && B == DBNull.Value) //  both are DBNull.Value
                return true;
            if (A == DBNull.Value || B == DBNull.Value) //  only one is DBNull.Value
                return false;
            return (A.Equals(B));  // value type standard comparison
        }

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public LocateSectorDlg()
		{
			InitializeComponent();
			DataTable table = DataManager.GetTable("Sector");
			// Only rows whose Visible value is true are listed, in ascending name order.
			DataView dataView = new DataView(table, "Visible = true", "Name ASC", DataViewRowState.CurrentRows);
			sectorComboBox.DataSource = dataView;
			sectorComboBox.DisplayMember = "Name";
		}

		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}

			base.Dispose (disposing);
		}

		private void InitializeComponent()
		{
			this.sectorComboBox = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.findBtn = new System.Windows.Forms.Button();
			this.cancelBtn = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// sectorComboBox
			// 
			this.sectorComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.sectorComboBox.Location = new System.Drawing.Point(83, 10);
			this.sectorComboBox.Name = "sectorComboBox";
			this.sectorComboBox.Size = new System.Drawing.Size(206, 21);
			this.sectorComboBox.TabIndex = 0;
			// 
			// label1
			// 
			this.label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label1.Location = new System.Drawing.Point(12, 13);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(65, 15);
			this.label1.TabIndex = 1;
			this.label1.Text = "Sector";
			// 
			// findBtn
			// 
			this.findBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.findBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.findBtn.Location = new System.Drawing.Point(211, 43);
			this.findBtn.Name = "findBtn";
			this.findBtn.TabIndex = 2;
			this.findBtn.Text = "Locate";
			this.findBtn.Click += new System.EventHandler(this.findBtn_Click);
			// 
			// cancelBtn
			// 
			this.cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelBtn.Location = new System.Drawing.Point(99, 200);
			this.cancelBtn.Name = "cancelBtn";
			this.cancelBtn.TabIndex = 4;
			this.cancelBtn.Text = "Cancel";
			this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
			// 
			// LocateSectorDlg
			// 
			this.AcceptButton = this.findBtn;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cancelBtn;
			this.ClientSize = new System.Drawing.Size(304, 72);
			this.Controls.Add(this.cancelBtn);
			this.Controls.Add(this.findBtn);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.sectorComboBox);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Name = "LocateSectorDlg";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Locate Sector";
			this.ResumeLayout(false);

		}

		private void findBtn_Click(object sender, System.EventArgs e)
		{
			// SelectedIndex indexes the same sorted view the combo box is bound to, so it picks
			// the matching row. With no selection, sectorID is left as it was.
			if (sectorComboBox.SelectedIndex > -1)
			{
				CurrencyManager bindingManager = (CurrencyManager)BindingContext[sectorComboBox.DataSource];
				DataView data = (DataView)bindingManager.List;
				DataRowView row = data[sectorComboBox.SelectedIndex];
				sectorID = (string)row["SectorId"];
			}
		}

		private void cancelBtn_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// This is null until Locate has been pressed with a sector selected.
		/// </summary>
		public string SectorID
		{
			get
			{
				return sectorID;
			}
		}


	}
}
