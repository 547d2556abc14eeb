/*
 * Shows a borderless splash window with a logo and a stepping busy bar, on its own STA thread and
 * message loop, while the main form starts. ShowSplashScreen starts that thread and blocks until
 * the window handle exists. The form's timer steps the bar every 50 ms and runs on the splash
 * thread because SynchronizingObject is the form. CloseSplashScreen only sets the owner and the
 * volatile closing flag; the next tick then closes the window and clears the static instance.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using System.IO;
using System.Threading;

namespace SectorPlanner
{
	public class SplashDlg : System.Windows.Forms.Form
	{
		private const int stepSize = 1;
		private System.ComponentModel.Container components = null;
		private Common.PainterXP painterXP1;
		private System.Windows.Forms.PictureBox logoPictureBox;
		private Common.BusyBar splashBusyBar;
		private System.Timers.Timer splashTimer;

		private static SplashDlg splashDlg = null;
		private static Thread splashThread = null;
		/// <summary>
		/// Volatile because it is written by the caller of CloseSplashScreen and read by the timer
		/// handler on the splash thread.
		/// </summary>
		private static volatile bool closing = false;

		private static Form mainForm = null;

		public SplashDlg()
		{
			InitializeComponent();

			// Determine stream name
			Assembly assembly = Assembly.GetExecutingAssembly();
			Stream stream = null;
			Bitmap bitmap = null;

			// Load the image from an embedded resource
			stream = assembly.GetManifestResourceStream("SectorPlanner.Resources.X3SP-Logo-splash.jpg");

			if (stream != null)	//stream might be null if file does not exist
			{
				bitmap = (Image.FromStream(stream) as Bitmap);
				if (bitmap != null)
				{
					logoPictureBox.Image = bitmap;
				}
			}
		}

		delegate void voidDelegate();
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
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.logoPictureBox = new System.Windows.Forms.PictureBox();
			this.splashBusyBar = new Common.BusyBar();
			this.painterXP1 = new Common.PainterXP();
			this.splashTimer = new System.Timers.Timer();
			((System.ComponentModel.ISupportInitialize)(this.splashBusyBar)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.splashTimer)).BeginInit();
			this.SuspendLayout();
			// 
			// logoPictureBox
			// 
			this.logoPictureBox.Dock = System.Windows.Forms.DockStyle.Top;
			this.logoPictureBox.Location = new System.Drawing.Point(0, 0);
			this.logoPictureBox.Name = "logoPictureBox";
			this.logoPictureBox.Size = new System.Drawing.Size(512, 75);
			this.logoPictureBox.TabIndex = 0;
			this.logoPictureBox.TabStop = false;
			// 
			// splashBusyBar
			// 
			this.splashBusyBar.BackColor = System.Drawing.Color.Black;
			this.splashBusyBar.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.splashBusyBar.Location = new System.Drawing.Point(0, 73);
			this.splashBusyBar.Maximum = 50;
			this.splashBusyBar.Name = "splashBusyBar";
			this.splashBusyBar.PainterObject = this.painterXP1;
			this.splashBusyBar.Size = new System.Drawing.Size(512, 20);
			this.splashBusyBar.TabIndex = 1;
			this.splashBusyBar.Text = "busyBar1";
			this.splashBusyBar.Wrap = false;
			// 
			// painterXP1
			// 
			this.painterXP1.BlockLineColor = System.Drawing.Color.Black;
			this.painterXP1.BlockPercent = 25F;
			this.painterXP1.ColorDark = System.Drawing.Color.FromArgb(((System.Byte)(131)), ((System.Byte)(174)), ((System.Byte)(119)));
			this.painterXP1.ColorLight = System.Drawing.Color.FromArgb(((System.Byte)(195)), ((System.Byte)(227)), ((System.Byte)(186)));
			// 
			// splashTimer
			// 
			this.splashTimer.Interval = 50;
			this.splashTimer.SynchronizingObject = this;
			this.splashTimer.Elapsed += new System.Timers.ElapsedEventHandler(this.splashTimer_Elapsed);
			// 
			// SplashDlg
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.Black;
			this.ClientSize = new System.Drawing.Size(512, 93);
			this.Controls.Add(this.splashBusyBar);
			this.Controls.Add(this.logoPictureBox);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "SplashDlg";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "X3: Sector Planner";
			this.Load += new System.EventHandler(this.SplashDlg_Load);
			((System.ComponentModel.ISupportInitialize)(this.splashBusyBar)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.splashTimer)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		public static void ShowSplashScreen()
		{
			// A call made while a splash already exists does nothing.
			if (splashDlg == null)
			{
				closing = false;
				// The form is both created and run inside ShowForm, so it belongs to this new
				// thread rather than to the caller.
				splashThread = new Thread(new ThreadStart(ShowForm));
				splashThread.ApartmentState = ApartmentState.STA;
				splashThread.Start();
				// Waits until the splash window is made, so that it does not measure its text at
				// the same time as the main form, which Mono's drawing library does not survive.
				while (splashDlg == null || !splashDlg.IsHandleCreated)
				{
					Thread.Sleep(10);
				}
			}
		}

		static void ShowForm()
		{
			splashDlg = new SplashDlg();
			// Runs the splash's own message loop, which returns once the timer handler closes the
			// form.
			Application.Run(splashDlg);
		}

		public static void CloseSplashScreen(System.Windows.Forms.Form frm)
		{
			if (!closing && splashDlg != null)
			{
				mainForm = frm;
				splashDlg.Owner = frm;
				// The window is not closed here; the next timer tick on the splash thread does
				// that.
				closing = true;
				splashThread = null;
			}
		}

		private void splashTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			if (!closing)
			{
				for (int i = 0; i < stepSize; i++)
				{
					splashBusyBar.PerformStep();
				}
			}
			else
			{
				// Stops further ticks before pumping messages, so this branch runs only once.
				splashTimer.Enabled = false;
				for (int i = 0; i < 20; i++)
				{
					Application.DoEvents();		//Pause app for a short time so windows properties can be set
				}
				Close();
				// Cleared last so that a later ShowSplashScreen creates a new splash.
				splashDlg = null;
			}
		}

		private void SplashDlg_Load(object sender, System.EventArgs e)
		{
			// The timer starts only when the form loads, so no tick reaches the bar before the
			// window exists.
			splashTimer.Enabled = true;
		}
	}
}
