using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using SectorPlanner.Types;

namespace SectorPlanner
{
	/// <summary>
	/// Lists the loaded plugins with their name, version, author and description.
	/// </summary>
	public class PluginListDlg : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListView pluginListView;
		private System.Windows.Forms.ColumnHeader nameColumn;
		private System.Windows.Forms.ColumnHeader versionColumn;
		private System.Windows.Forms.ColumnHeader authorColumn;
		private System.Windows.Forms.ColumnHeader descriptionColumn;
		private System.Windows.Forms.Button okButton;
		private System.ComponentModel.Container components = null;

		public PluginListDlg(PluginServices pluginHost)
		{
			InitializeComponent();

			foreach (AvailablePlugin plugin in pluginHost.AvailablePlugins)
			{
				ListViewItem item = new ListViewItem(plugin.Instance.Name);
				item.SubItems.Add(plugin.Version);
				item.SubItems.Add(plugin.Instance.Author);
				item.SubItems.Add(plugin.Instance.Description);
				pluginListView.Items.Add(item);
			}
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
			this.pluginListView = new System.Windows.Forms.ListView();
			this.nameColumn = new System.Windows.Forms.ColumnHeader();
			this.versionColumn = new System.Windows.Forms.ColumnHeader();
			this.authorColumn = new System.Windows.Forms.ColumnHeader();
			this.descriptionColumn = new System.Windows.Forms.ColumnHeader();
			this.okButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// pluginListView
			// 
			this.pluginListView.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.pluginListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						 this.nameColumn,
																						 this.versionColumn,
																						 this.authorColumn,
																						 this.descriptionColumn});
			this.pluginListView.FullRowSelect = true;
			this.pluginListView.Location = new System.Drawing.Point(8, 8);
			this.pluginListView.Name = "pluginListView";
			this.pluginListView.Size = new System.Drawing.Size(616, 200);
			this.pluginListView.TabIndex = 0;
			this.pluginListView.View = System.Windows.Forms.View.Details;
			// 
			// nameColumn
			// 
			this.nameColumn.Text = "Name";
			this.nameColumn.Width = 130;
			// 
			// versionColumn
			// 
			this.versionColumn.Text = "Version";
			this.versionColumn.Width = 60;
			// 
			// authorColumn
			// 
			this.authorColumn.Text = "Author";
			this.authorColumn.Width = 90;
			// 
			// descriptionColumn
			// 
			this.descriptionColumn.Text = "Description";
			this.descriptionColumn.Width = 330;
			// 
			// okButton
			// 
			this.okButton.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Location = new System.Drawing.Point(549, 216);
			this.okButton.Name = "okButton";
			this.okButton.TabIndex = 1;
			this.okButton.Text = "OK";
			// 
			// PluginListDlg
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.okButton;
			this.ClientSize = new System.Drawing.Size(632, 247);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.pluginListView);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PluginListDlg";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Plugins";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
