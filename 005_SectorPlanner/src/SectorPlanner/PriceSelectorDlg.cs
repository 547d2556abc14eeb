using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

namespace SectorPlanner
{
	/// <summary>
	/// Sets the prices of one player station: its product and its primary resources, each within
	/// the ware's Min and Max. OK writes them into the station's FactoryResources rows.
	/// </summary>
	public class PriceSelectorDlg : System.Windows.Forms.Form
	{
		private StationElement station;
		private ArrayList resourceEditors;
		private DataRowView[] stationResources;
		private ResourcePriceEditor productPriceEditor;
		private System.Windows.Forms.Panel resourcePanel;
		private System.Windows.Forms.Label profitLabel;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		private System.ComponentModel.Container components = null;

		public PriceSelectorDlg(string name, int sectorFactoryId, int multiplier, double productVolume)
		{
			InitializeComponent();

			station = new StationElement(name, sectorFactoryId, multiplier, productVolume);
			resourceEditors = new ArrayList();
			this.Text = station.Text;

			DataView resourceView = new DataView(DataManager.GetTable("Resources"), "", "ResourceId", DataViewRowState.CurrentRows);
			DataView factoryResourceView = new DataView(DataManager.GetTable("FactoryResources"), "", "FactoryId", DataViewRowState.CurrentRows);
			stationResources = factoryResourceView.FindRows(station.Id);

			int count = 0;
			for (int i = 0; i < stationResources.Length; i++)
			{
				int j = resourceView.Find(stationResources[i]["ResourceId"]);
				if (j < 0 || resourceView[j]["HourlyUnits"] == DBNull.Value)
					continue;

				ResourcePriceEditor editor = null;
				switch ((ResourceType)(int)stationResources[i]["Type"])
				{
					case ResourceType.Product:
						editor = productPriceEditor;
						station.ProductId = (string)stationResources[i]["ResourceId"];
						break;
					case ResourceType.PrimaryResource:
						editor = new ResourcePriceEditor();
						editor.Bounds = new Rectangle(0, 60 * count, 300, 60);
						resourcePanel.Controls.Add(editor);
						resourceEditors.Add(editor);
						count++;
						break;
				}
				if (editor != null)
				{
					editor.Text = (string)resourceView[j]["Name"];
					editor.Min = (int)resourceView[j]["Min"];
					editor.Max = (int)resourceView[j]["Max"];
					editor.HourlyUnits = (double)resourceView[j]["HourlyUnits"];
					editor.ResourceId = (string)stationResources[i]["ResourceId"];
					// A price already set is shown; one outside Min and Max starts at the middle.
					if (stationResources[i]["Price"] != DBNull.Value)
						editor.Value = (int)stationResources[i]["Price"];
					editor.PriceChange += new PriceChangeEventHandler(this.productPriceEditor_PriceChange);
				}
			}
			productPriceEditor_PriceChange(this, EventArgs.Empty);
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
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.productPriceEditor = new SectorPlanner.ResourcePriceEditor();
			this.resourcePanel = new System.Windows.Forms.Panel();
			this.profitLabel = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label1.Location = new System.Drawing.Point(6, 13);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(90, 15);
			this.label1.TabIndex = 0;
			this.label1.Text = "Hourly Profit:";
			// 
			// profitLabel
			// 
			this.profitLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.profitLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.profitLabel.Location = new System.Drawing.Point(113, 13);
			this.profitLabel.Name = "profitLabel";
			this.profitLabel.Size = new System.Drawing.Size(134, 20);
			this.profitLabel.TabIndex = 1;
			this.profitLabel.Text = "0 Cr";
			// 
			// productPriceEditor
			// 
			this.productPriceEditor.Location = new System.Drawing.Point(0, 36);
			this.productPriceEditor.Name = "productPriceEditor";
			this.productPriceEditor.Size = new System.Drawing.Size(300, 60);
			this.productPriceEditor.TabIndex = 2;
			this.productPriceEditor.Text = "Product";
			// 
			// resourcePanel
			// 
			this.resourcePanel.AutoScroll = true;
			this.resourcePanel.Location = new System.Drawing.Point(0, 100);
			this.resourcePanel.Name = "resourcePanel";
			this.resourcePanel.Size = new System.Drawing.Size(320, 184);
			this.resourcePanel.TabIndex = 3;
			// 
			// okButton
			// 
			this.okButton.Location = new System.Drawing.Point(152, 292);
			this.okButton.Name = "okButton";
			this.okButton.TabIndex = 4;
			this.okButton.Text = "OK";
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(236, 292);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.TabIndex = 5;
			this.cancelButton.Text = "Cancel";
			// 
			// PriceSelectorDlg
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(321, 324);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.resourcePanel);
			this.Controls.Add(this.productPriceEditor);
			this.Controls.Add(this.profitLabel);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PriceSelectorDlg";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Prices";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The same sum as StationCalcDlg: product price × units × product volume × multiplier,
		/// less each resource's price × units × multiplier.
		/// </summary>
		private void productPriceEditor_PriceChange(object sender, EventArgs e)
		{
			double profit = productPriceEditor.Value * productPriceEditor.HourlyUnits * station.ProductMultiplier * station.FactoryMultiplier;
			double cost = 0;

			foreach (ResourcePriceEditor editor in resourceEditors)
			{
				cost += editor.Value * editor.HourlyUnits * station.FactoryMultiplier;
			}

			profitLabel.Text = string.Format("{0} Cr", Math.Round(profit - cost).ToString("N"));
		}

		private void okButton_Click(object sender, System.EventArgs e)
		{
			for (int i = 0; i < stationResources.Length; i++)
			{
				string resourceId = (string)stationResources[i]["ResourceId"];
				if (resourceId == station.ProductId)
				{
					SetPrice(stationResources[i], productPriceEditor.Value);
				}
				foreach (ResourcePriceEditor editor in resourceEditors)
				{
					if (editor.ResourceId == resourceId)
						SetPrice(stationResources[i], editor.Value);
				}
			}
			DialogResult = DialogResult.OK;
		}

		private void SetPrice(DataRowView row, int price)
		{
			row.BeginEdit();
			row["Price"] = price;
			row.EndEdit();
		}
	}
}
