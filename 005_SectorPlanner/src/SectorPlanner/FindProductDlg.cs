/*
 * Lets the user pick a product by name and prepares, without showing, a follow-up search form that
 * the caller reads from SearchDlg. Resources are read in Name order, and each run of rows with
 * equal names becomes one combo entry whose ResourceId is an array of all their ids. Unless
 * showAllProducts is set, only resources with HourlyUnits are listed. The Find handler creates
 * SearchResults with all ids for ftFind, or GreatestNeedDlg with only the first id for demand or
 * supply.
 */
using System;
using System.Collections;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;


namespace SectorPlanner
{
	public class FindProductDlg : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox productComboBox;
		private System.Windows.Forms.Button findBtn;
		private System.Windows.Forms.CheckBox searchDocksCheck;
		private DataTable resourceDt;
		private System.Windows.Forms.Button cancelBtn;
		private FindType findType;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Stays null unless Find is pressed with a product selected; Find closes the dialog with
		/// OK either way, so callers must check for null.
		/// </summary>
		private Form searchDlg = null;

		public enum FindType { ftFind=0, ftDemand=1, ftSupply=2 }

		public FindProductDlg(string title, bool showAllProducts, FindType typeOfFind)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			findType = typeOfFind;

			if (findType == FindType.ftFind)
				searchDocksCheck.Visible = true;
			else
			{
				// Demand and supply searches always list only resources that have HourlyUnits.
				showAllProducts = false;
				searchDocksCheck.Visible = false;
			}
	
			DataTable resources = DataManager.GetTable("Resources");

			// build a distinct combobox
			resourceDt = new DataTable("DistinctResources");
			// Each cell holds an object[] of every ResourceId that shares the row's name.
			resourceDt.Columns.Add("ResourceId", typeof(object[]));			
			resourceDt.Columns.Add("Name", resources.Columns["Name"].DataType);
			object curName = null;
			ArrayList resourceIds = new ArrayList();
			// Example: rows (a1, X), (a2, X), (b1, Y) yield entries {[a1, a2], X} and {[b1], Y}; a
			// group is written when the next name differs.
			foreach (DataRow dr in resources.Select("", "Name"))
			{
				if (dr["HourlyUnits"] != System.DBNull.Value || showAllProducts)
				{
					if (null == curName || !FindProductDlg.ColumnEqual(curName, dr["Name"]))
					{						
						if (null != curName)
						{
							// update the current
							object[] objArray = new object[resourceIds.Count];
							resourceIds.CopyTo(objArray);
							resourceIds.Clear();
							resourceDt.Rows.Add(new object[] {objArray, curName});
						}
						curName = dr["Name"];
					}
					resourceIds.Add(dr["ResourceId"]);
				}
			}
			// Writes the final group; with no matching resources the combo stays empty.
			if (null != curName)
			{
				// add the last one
				object[] lastArray = new object[resourceIds.Count];
				resourceIds.CopyTo(lastArray);
				resourceIds.Clear();
				resourceDt.Rows.Add(new object[] {lastArray, curName});
			}
			Text = title;
			productComboBox.DataSource = resourceDt;
			productComboBox.DisplayMember = "Name";
			searchDlg = null;
		}

		/// <summary>
		/// Two DBNull values count as equal; otherwise the result comes from A.Equals(B), so A must
		/// not be null. The constructor only calls it once curName is set.
		/// </summary>
		private static bool ColumnEqual(object A, object B)
		{
			// Compares two values to see if they are equal. Also compares DBNULL.Value.
			// Note, this function is found on pgs 335-336 of .NET Framework in a Nutshell
			if (A == DBNull.Value && B == DBNull.Value) // both are DBNull.Value
				return true;
			if (A == DBNull.Value || B == DBNull.Value) // only one is DBNull.Value
				return false;
			return A.Equals(B); // value type standard comparison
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
			this.productComboBox = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.findBtn = new System.Windows.Forms.Button();
			this.searchDocksCheck = new System.Windows.Forms.CheckBox();
			this.cancelBtn = new System.Windows.Forms.Button();
			this.SuspendLayout();
			this.productComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.productComboBox.Location = new System.Drawing.Point(83, 10);
			this.productComboBox.Name = "productComboBox";
			this.productComboBox.Size = new System.Drawing.Size(206, 21);
			this.productComboBox.TabIndex = 0;
			this.label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label1.Location = new System.Drawing.Point(12, 13);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(65, 15);
			this.label1.TabIndex = 1;
			this.label1.Text = "Product";
			this.findBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.findBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.findBtn.Location = new System.Drawing.Point(211, 70);
			this.findBtn.Name = "findBtn";
			this.findBtn.TabIndex = 2;
			this.findBtn.Text = "Find";
			this.findBtn.Click += new System.EventHandler(this.findBtn_Click);
			this.searchDocksCheck.Checked = true;
			this.searchDocksCheck.CheckState = System.Windows.Forms.CheckState.Checked;
			this.searchDocksCheck.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.searchDocksCheck.Location = new System.Drawing.Point(83, 36);
			this.searchDocksCheck.Name = "searchDocksCheck";
			this.searchDocksCheck.Size = new System.Drawing.Size(202, 24);
			this.searchDocksCheck.TabIndex = 3;
			this.searchDocksCheck.Text = "Search Trading / EquipmentDocks";
			this.cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelBtn.Location = new System.Drawing.Point(99, 200);
			this.cancelBtn.Name = "cancelBtn";
			this.cancelBtn.TabIndex = 4;
			this.cancelBtn.Text = "Cancel";
			this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
			this.AcceptButton = this.findBtn;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cancelBtn;
			this.ClientSize = new System.Drawing.Size(304, 100);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.cancelBtn,
																		  this.searchDocksCheck,
																		  this.findBtn,
																		  this.label1,
																		  this.productComboBox});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Name = "FindProductDlg";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Find";
			this.ResumeLayout(false);

		}
		#endregion

		private void findBtn_Click(object sender, System.EventArgs e)
		{
			if (productComboBox.SelectedIndex > -1)
			{
				CurrencyManager cm = (CurrencyManager) this.BindingContext[productComboBox.DataSource];			

				DataView dv = (DataView) cm.List;
				DataRowView drv = dv[productComboBox.SelectedIndex];
				string name = (string)drv["Name"];
				if (findType == FindType.ftFind)
				{
					SearchResults resultsDlg = new SearchResults((object[]) drv["ResourceId"], name,
						searchDocksCheck.Checked);
					searchDlg = resultsDlg;
				}
				else if (findType == FindType.ftDemand)
				{
					// Demand and supply searches use only the first id of the group.
					GreatestNeedDlg gnDlg = new GreatestNeedDlg(GreatestNeedDlg.SupplyType.stGreatestNeedsProduct, name, (string)((object[]) drv["ResourceId"])[0]);
					searchDlg = gnDlg;
				}
				else
				{
					GreatestNeedDlg gsDlg = new GreatestNeedDlg(GreatestNeedDlg.SupplyType.stGreatestSupplyProduct, name, (string)((object[]) drv["ResourceId"])[0]);
					searchDlg = gsDlg;
				}
			}
		}

		private void cancelBtn_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		public Form SearchDlg
		{
			get { return searchDlg; }
		}
	}
}
