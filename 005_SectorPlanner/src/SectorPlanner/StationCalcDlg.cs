/*
 * Estimates the hourly profit of a chosen station type from price editors for its product and its
 * resources. The constructor fills the station list from the FactoryTypes table and selects the
 * first entry, which fires the selection handler. That handler rebuilds the resource editors from
 * the Resources and FactoryTypeResources tables and then calls the price handler directly. Every
 * editor's PriceChange event goes to that same price handler, which recomputes the profit from all
 * current values.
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
	public class StationCalcDlg : System.Windows.Forms.Form
	{
		/// <summary>
		/// Combo box entry for one factory type, with a string Id; ToString supplies the text the
		/// combo shows.
		/// </summary>
		private class StationElement
		{
			public string		Text;
			public string		Id;
			public string		ProductId;
			public int			FactoryMultiplier;
			public double		ProductMultiplier;
			
			public StationElement(string text, string id, int factoryMultiplier, double productMultiplier)
			{
				Text = text;
				Id = id;
				ProductId = "";
				FactoryMultiplier = factoryMultiplier;
				ProductMultiplier = productMultiplier;
			}

			public override string ToString()
			{
				return Text;
			}
		}

		private StatusBar statusBar1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ComboBox stationComboBox;
		/// <summary>
		/// Editors for the current station's resources, kept so they can be disposed on the next
		/// selection and summed as costs.
		/// </summary>
		private System.Collections.ArrayList resourceEditors;
		private ResourcePriceEditor productPriceEditor;
		private System.Windows.Forms.Panel resourcePanel;
		private System.Windows.Forms.Label profitLabel;
		private System.ComponentModel.Container components = null;

		public StationCalcDlg()
		{
			InitializeComponent();

			// Must exist before SelectedIndex is set below, because that raises the selection
			// handler, which iterates this list.
			resourceEditors = new ArrayList();

			DataTable factoryTable = DataManager.GetTable("FactoryTypes");

			// Sorted by Name, then RaceId. Only factories whose Type is null or Normal are
			// listed.
			DataView factoryView = new DataView(factoryTable, "", "Name, RaceId", DataViewRowState.CurrentRows);
			for (int i = 0; i < factoryView.Count; i++)
			{
				if ( factoryView[i]["Type"] == DBNull.Value ||
					(SPPluginInterface.Constants.StationType)factoryView[i]["Type"] == SPPluginInterface.Constants.StationType.Normal)
				{
					string t = (string)factoryView[i]["Name"] + " (" + (string)factoryView[i]["RaceId"] + ")";
					stationComboBox.Items.Add(new StationElement(   t,
																	(string)factoryView[i]["FactoryId"],
																	(int)factoryView[i]["Multiplier"],
																	(double)factoryView[i]["PlayerProductVolume"]));
				}
			}

			// Fires stationComboBox_SelectedIndexChanged; at least one factory must be listed,
			// since index 0 of an empty list throws ArgumentOutOfRangeException.
			stationComboBox.SelectedIndex = 0;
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
			this.stationComboBox = new System.Windows.Forms.ComboBox();
			this.profitLabel = new System.Windows.Forms.Label();
			this.productPriceEditor = new SectorPlanner.ResourcePriceEditor();
			this.resourcePanel = new System.Windows.Forms.Panel();
			this.statusBar1 = new System.Windows.Forms.StatusBar();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// stationComboBox
			// 
			this.stationComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.stationComboBox.Location = new System.Drawing.Point(49, 10);
			this.stationComboBox.Name = "stationComboBox";
			this.stationComboBox.Size = new System.Drawing.Size(250, 21);
			this.stationComboBox.TabIndex = 0;
			this.stationComboBox.SelectedIndexChanged += new System.EventHandler(this.stationComboBox_SelectedIndexChanged);
			// 
			// profitLabel
			// 
			this.profitLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.profitLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.profitLabel.Location = new System.Drawing.Point(113, 42);
			this.profitLabel.Name = "profitLabel";
			this.profitLabel.Size = new System.Drawing.Size(134, 20);
			this.profitLabel.TabIndex = 3;
			this.profitLabel.Text = "1,000 Cr";
			// 
			// productPriceEditor
			// 
			this.productPriceEditor.HourlyUnits = 0D;
			this.productPriceEditor.Location = new System.Drawing.Point(0, 66);
			this.productPriceEditor.Max = 5;
			this.productPriceEditor.Min = 1;
			this.productPriceEditor.Name = "productPriceEditor";
			this.productPriceEditor.ResourceId = null;
			this.productPriceEditor.Size = new System.Drawing.Size(300, 60);
			this.productPriceEditor.TabIndex = 4;
			this.productPriceEditor.Text = "Product";
			this.productPriceEditor.Value = 3;
			this.productPriceEditor.PriceChange += new PriceChangeEventHandler(this.productPriceEditor_PriceChange);
			// 
			// resourcePanel
			// 
			this.resourcePanel.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.resourcePanel.AutoScroll = true;
			this.resourcePanel.Location = new System.Drawing.Point(0, 135);
			this.resourcePanel.Name = "resourcePanel";
			this.resourcePanel.Size = new System.Drawing.Size(320, 184);
			this.resourcePanel.TabIndex = 5;
			// 
			// statusBar1
			// 
			this.statusBar1.Location = new System.Drawing.Point(0, 316);
			this.statusBar1.Name = "statusBar1";
			this.statusBar1.Size = new System.Drawing.Size(321, 22);
			this.statusBar1.TabIndex = 0;
			// 
			// label2
			// 
			this.label2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label2.Location = new System.Drawing.Point(6, 13);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(42, 13);
			this.label2.TabIndex = 6;
			this.label2.Text = "Station";
			// 
			// label3
			// 
			this.label3.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label3.Location = new System.Drawing.Point(6, 43);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(90, 15);
			this.label3.TabIndex = 7;
			this.label3.Text = "Hourly Profit:";
			// 
			// StationCalcDlg
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(321, 338);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.statusBar1);
			this.Controls.Add(this.resourcePanel);
			this.Controls.Add(this.productPriceEditor);
			this.Controls.Add(this.profitLabel);
			this.Controls.Add(this.stationComboBox);
			this.MaximizeBox = false;
			this.MaximumSize = new System.Drawing.Size(329, 372);
			this.MinimumSize = new System.Drawing.Size(329, 260);
			this.Name = "StationCalcDlg";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Station Calculator";
			this.ResumeLayout(false);

		}
		#endregion

		private void stationComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			StationElement s = (StationElement)stationComboBox.Items[stationComboBox.SelectedIndex];

			// Sorted by ResourceId so that Find below can look rows up by that key; Find returns
			// -1 for a missing id, and such rows are skipped.
			DataView resourceView = new DataView(DataManager.GetTable("Resources"), "", "ResourceId", DataViewRowState.CurrentRows);

			// Single quotes are doubled to escape them inside the DataView filter expression.
			string filter = string.Format("FactoryId = '{0}'", s.Id.Replace("'", "''"));
			DataView typeResourceView = new DataView(DataManager.GetTable("FactoryTypeResources"), filter, "", DataViewRowState.CurrentRows);
		
			// Old editors are removed from the panel and disposed before the new ones are built.
			resourcePanel.Controls.Clear();

			foreach (ResourcePriceEditor editor in resourceEditors)
			{
				if (editor != null)
				{
					editor.Dispose();
				}
			}

			resourceEditors.Clear();

			int count = 0;
			for (int i = 0; i < typeResourceView.Count; i++)
			{
				int j = resourceView.Find(typeResourceView[i]["ResourceId"]);

				switch ((ResourceType)(int)typeResourceView[i]["Type"])
				{

					// The fixed product editor is reused rather than recreated. A station without
					// a matching product row leaves the previous station's values in it, and with
					// several product rows the last one wins.
					case ResourceType.Product:
						if (j >= 0)
						{
							productPriceEditor.Text			 = (string)resourceView[j]["Name"];
							productPriceEditor.Min			 = (int)resourceView[j]["Min"];
							productPriceEditor.Max			 = (int)resourceView[j]["Max"];
							productPriceEditor.HourlyUnits	 = (double)resourceView[j]["HourlyUnits"];
						}
						break;
					case ResourceType.PrimaryResource:
						if (j >= 0)
						{
							ResourcePriceEditor editor = new ResourcePriceEditor();
							editor.PriceChange += new PriceChangeEventHandler(this.productPriceEditor_PriceChange);
							editor.Text			= (string)resourceView[j]["Name"];
							editor.Min			= (int)resourceView[j]["Min"];
							editor.Max			= (int)resourceView[j]["Max"];
							editor.HourlyUnits	= (double)resourceView[j]["HourlyUnits"];
							// Editors stack 60 pixels apart in the scrolling panel; count grows
							// only for editors actually added, so skipped rows leave no gap.
							editor.Bounds		= new Rectangle(0, 60 * count, 300, 60);
							resourcePanel.Controls.Add(editor);
							resourceEditors.Add(editor);
							count++;
						}
						break;
					case ResourceType.SecondaryResource:
						if ( j >= 0 && DataManager.IsSPP(s.Id) )  // Secondary resources are only shown for SPP stations
						{
							ResourcePriceEditor editor = new ResourcePriceEditor();
							editor.PriceChange += new PriceChangeEventHandler(this.productPriceEditor_PriceChange);
							editor.Text			= (string)resourceView[j]["Name"];
							editor.Min			= (int)resourceView[j]["Min"];
							editor.Max			= (int)resourceView[j]["Max"];
							editor.HourlyUnits	= (double)resourceView[j]["HourlyUnits"];
							editor.Bounds		= new Rectangle(0, 60 * count, 300, 60);
							resourcePanel.Controls.Add(editor);
							resourceEditors.Add(editor);
							count++;
						}
						break;
				}
			}
			// Recomputes the profit for the new station without waiting for an editor to change.
			productPriceEditor_PriceChange(this, EventArgs.Empty);
		}

		private void productPriceEditor_PriceChange(object sender, EventArgs e)
		{
			StationElement s = (StationElement)stationComboBox.Items[stationComboBox.SelectedIndex];

			// Revenue uses both multipliers, while each input cost below uses only
			// FactoryMultiplier. Example: product value 3, 10 hourly units and multipliers 1.5 and
			// 2 give 90. One resource at value 2 with 5 units costs 20, so the label shows 70,
			// formatted with the culture's N format.
			double profit = productPriceEditor.Value * productPriceEditor.HourlyUnits * s.ProductMultiplier * s.FactoryMultiplier;
			double cost	 = 0;
	
			foreach (ResourcePriceEditor editor in resourceEditors)
			{
				cost += editor.Value * editor.HourlyUnits * s.FactoryMultiplier;
			}

			profitLabel.Text = string.Format("{0} Cr", Math.Round(profit- cost).ToString("N"));
		}
	}
}
