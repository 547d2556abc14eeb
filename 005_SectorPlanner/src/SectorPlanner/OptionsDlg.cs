using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace SectorPlanner
{
	/// <summary>
	/// Holds the options pages.
	/// </summary>
	public class OptionsDlg : System.Windows.Forms.Form
	{
		private SectorPlanner.Components.Options options;
		private System.Windows.Forms.Button okButton;
		private System.ComponentModel.Container components = null;

		public OptionsDlg()
		{
			InitializeComponent();
			options.Realise();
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
			this.options = new SectorPlanner.Components.Options();
			this.okButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// options
			// 
			this.options.Location = new System.Drawing.Point(0, 0);
			this.options.Name = "options";
			this.options.Size = new System.Drawing.Size(480, 304);
			this.options.TabIndex = 0;
			// 
			// okButton
			// 
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Location = new System.Drawing.Point(397, 312);
			this.okButton.Name = "okButton";
			this.okButton.TabIndex = 1;
			this.okButton.Text = "OK";
			// 
			// OptionsDlg
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.okButton;
			this.ClientSize = new System.Drawing.Size(480, 343);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.options);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "OptionsDlg";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Options";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
