/*
 * Builds an About dialog that shows the product and database versions next to an animated credits
 * pane. The constructor first adds every item to scroll.Items in a fixed order: the logo at index
 * 0, five header lines at indexes 1 to 5, the names from index 6, and the closing line last. It
 * then queues ActionSteps by those same indexes, with one Actions group per step, so reordering
 * the items breaks the animation. When the pane reports ScrollFinished, the dialog pumps messages
 * for about half a second and starts the scroller again. Clicking the pane opens a web page, and
 * the OK button closes the dialog.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using ScrollingPane;


namespace SectorPlanner
{
	/// <summary>
	/// Summary description for AboutDlg.
	/// </summary>
	public class AboutDlg : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Label versionLabel;
		private LinkLabel linkLabel1;
		private Label copyrightLabel;
		private Label label2;
		private Label label3;
		private Label label4;
		private Label label5;
		private Label dbVersionLabel;
		private ScrollingPane.ScrollingPane scroll;
		/// <summary>
		/// Names are laid out two to a row: even indexes go in the left column (x1) and odd indexes
		/// in the right column (x2).
		/// </summary>
		private string[] nickArray = {
										 "Contributor01", "Contributor02", "Contributor03", "Contributor04", "Contributor05",
										 "Contributor06", "Contributor07", "Contributor08", "Contributor09", "Contributor10",
										 "Contributor11", "Contributor12", "Contributor13", "Contributor14", "Contributor15", "Contributor16",
										 "Contributor17", "Contributor18"
									 };	// This is the display order for the users on the 'Thank You' page. This does not imply any order of importance of contribution...
		private IContainer components = null;

		public AboutDlg()
		{
			InitializeComponent();
			// ProductVersion is read from the executing application's assembly version attributes.
			versionLabel.Text = Application.ProductVersion;
			dbVersionLabel.Text = DataManager.Version;
			copyrightLabel.Text = "Copyright (c) 2004-2006 RenbeTia";

			System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
			System.IO.Stream imageStream = null;
			Bitmap infoImage = null;

			// If the resource name does not match an embedded resource, the stream is null and
			// infoImage stays null.
			imageStream = assembly.GetManifestResourceStream("SectorPlanner.Resources.X3SP-Logo-splash.jpg");
			if (imageStream != null)
			{		
				infoImage = System.Drawing.Image.FromStream(imageStream) as Bitmap;
			}
			ScrollingImageItem scrollImg = new ScrollingImageItem(infoImage);
			scrollImg.Location = new Point(0, 0);
			scroll.Items.Add(scrollImg);


			Font headerFont = new Font("Arial", 12, FontStyle.Bold);
			int x = 15, y;
			string message = "X3: Sector Planner could not have happened without the";
			ScrollingTextItem scrollTxt = new ScrollingTextItem(message, headerFont);
			// Header lines sit 15 px apart, starting 10 px below the logo's height.
			scrollTxt.Location = new Point(x, scrollImg.Height + 10);
			scrollTxt.ForeColor = Color.White;
			scroll.Items.Add(scrollTxt);

			message = "contributions and support from a number of people.  Their ";
			scrollTxt = new ScrollingTextItem(message, headerFont);
			scrollTxt.Location = new Point(x, scrollImg.Height + 25);
			scrollTxt.ForeColor = Color.White;
			scroll.Items.Add(scrollTxt);

			message = "appearance in the list below is in recognition of the support ";
			scrollTxt = new ScrollingTextItem(message, headerFont);
			scrollTxt.Location = new Point(x, scrollImg.Height + 40);
			scrollTxt.ForeColor = Color.White;
			scroll.Items.Add(scrollTxt);

			message = "they have provided.";
			scrollTxt = new ScrollingTextItem(message, headerFont);
			scrollTxt.Location = new Point(x, scrollImg.Height + 55);
			scrollTxt.ForeColor = Color.White;
			scroll.Items.Add(scrollTxt);

			message = "Thank You!";
			scrollTxt = new ScrollingTextItem(message, headerFont);
			// This roughly centres the line: with the pane's width of 500, x is 180.
			scrollTxt.Location = new Point((scroll.Width/2)-70, scrollImg.Height + 85);
			scrollTxt.ForeColor = Color.White;
			scroll.Items.Add(scrollTxt);

			int x1 = 80;
			int x2 = 330;
			// t is one past the last name's item index, because six items (the logo and five text
			// lines) come first. With 18 names, t is 24 and the names occupy items 6 to 23.
			int t = 6 + nickArray.Length;
			int lastY = 0;
			for (y=0; y<nickArray.Length; y++)
			{
				message = nickArray[y];
				scrollTxt = new ScrollingTextItem(message, headerFont);
				scrollTxt.ForeColor = Color.White;
				// The row is y/2. For example, y=5 gives row 2, which is Height+145. After the
				// loop, lastY is the last name's row: y=17 gives row 8, which is Height+235.
				lastY = scrollImg.Height + 115 + ((y/2)*15);

				if(y%2 == 0)
				{
					scrollTxt.Location = new Point(x1, scrollImg.Height + 115 + ((y/2)*15));
				}
				else
				{
					// For odd y, (y-1)/2 equals y/2 in integer division, so each odd name shares
					// the row of the even name before it.
					scrollTxt.Location = new Point(x2, scrollImg.Height + 115 + (((y-1)/2)*15));
				}
				scroll.Items.Add(scrollTxt);
			}
			// The closing line sits 30 px below the last row of names.
			lastY += 30;
			message = "And all of those who have choosen to remain anonymous.";
			scrollTxt = new ScrollingTextItem(message, headerFont);
			scrollTxt.ForeColor = Color.White;
			scrollTxt.Location = new Point(x, lastY);
			scroll.Items.Add(scrollTxt);


			// set up scroll actions
			Actions acts = new Actions();
			IScrollingItem itm;
			ScrollingAction act;

			// Fade in logo
			itm = scroll.Items[0];
			// The logo fades in where it already is, because its start and end locations are the
			// same.
			act = new ScrollingAction(itm);
			act.Method = ScrollMethod.FadeIn;
			act.InitialOpacity = 0;
			act.ScrollDelay = 20;
			act.ScrollMovement = 3;
			act.StartLocation = itm.Location;
			act.EndLocation = itm.Location;
			acts.Add(act);
			scroll.ActionSteps.Add(acts); 

			// Bring up the text title
			for (x=1; x<=5; x++)
			{
				// Items 1 to 5 are the text lines, and each gets its own step, so they drop in one
				// after another.
				itm = scroll.Items[x];
				acts = new Actions();
				act = new ScrollingAction(itm);
				act.Method = ScrollMethod.Down;
				act.ScrollDelay = 40;
				act.ScrollMovement = 8;
				act.StartLocation = ScrollingAction.OffScreen;
				act.EndLocation = itm.Location;
				acts.Add(act);
				scroll.ActionSteps.Add(acts);
			}

			//bring in the names
			int a, b;
			// Each step brings in a pair of names: a runs 6, 8, and so on. The b+a<t test keeps an
			// odd-length list from indexing past the last name, so the final step then holds one
			// name.
			for (a=6; a<t; a+=2)
			{
				acts = new Actions();
				for (b=0; b<2 && (b+a)<t; b++)
				{
					itm = scroll.Items[a+b];
					act = new ScrollingAction(itm);
					// The column is identified by X position. Left-column names slide in moving
					// right, and right-column names slide in moving left.
					if(itm.Location.X == x1)
					{
						act.Method = ScrollMethod.Right;
					}
					else
					{
						act.Method = ScrollMethod.Left;
					}
					act.ScrollDelay = 40;
					act.ScrollMovement = 8;
					act.StartLocation = ScrollingAction.OffScreen;
					act.EndLocation = itm.Location;
					acts.Add(act);
				}
				scroll.ActionSteps.Add(acts);
			}

			// bring in the ending addage
			acts = new Actions();
			// This relies on the closing line being the last item added.
			itm = scroll.Items[scroll.Items.Count - 1];
			act = new ScrollingAction(itm);
			act.Method = ScrollMethod.Up;
			act.ScrollDelay = 40;
			act.ScrollMovement = 4;
			act.StartLocation = ScrollingAction.OffScreen;
			act.EndLocation = itm.Location;
			acts.Add(act);
			scroll.ActionSteps.Add(acts);

			// pause for a second then fade out
			acts = new Actions();
			// Every item fades out within this one step, each after a 3000 ms start delay.
			foreach(IScrollingItem item in scroll.Items)
			{
				act = new ScrollingAction(item);
				act.Method = ScrollMethod.FadeOut;
				act.StartDelay = 3000;
				act.ScrollDelay = 20;
				act.ScrollMovement = 3;
				act.StartLocation = item.Location;
				act.EndLocation = item.Location;
				acts.Add(act);
			}
			scroll.ActionSteps.Add(acts); 

			//Kick off the scroller
			scroll.Start();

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
			this.button1 = new System.Windows.Forms.Button();
			this.versionLabel = new System.Windows.Forms.Label();
			this.copyrightLabel = new System.Windows.Forms.Label();
			this.linkLabel1 = new System.Windows.Forms.LinkLabel();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.dbVersionLabel = new System.Windows.Forms.Label();
			this.scroll = new ScrollingPane.ScrollingPane();
			this.SuspendLayout();
			// 
			// button1
			// 
			this.button1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.button1.Location = new System.Drawing.Point(251, 474);
			this.button1.Name = "button1";
			this.button1.TabIndex = 12;
			this.button1.Text = "OK";
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// versionLabel
			// 
			this.versionLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.versionLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.versionLabel.Location = new System.Drawing.Point(70, 8);
			this.versionLabel.Name = "versionLabel";
			this.versionLabel.Size = new System.Drawing.Size(200, 19);
			this.versionLabel.TabIndex = 13;
			this.versionLabel.Text = "Version: 1.00";
			// 
			// copyrightLabel
			// 
			this.copyrightLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.copyrightLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.copyrightLabel.Location = new System.Drawing.Point(336, 8);
			this.copyrightLabel.Name = "copyrightLabel";
			this.copyrightLabel.Size = new System.Drawing.Size(200, 19);
			this.copyrightLabel.TabIndex = 14;
			this.copyrightLabel.Text = "copyright";
			// 
			// linkLabel1
			// 
			this.linkLabel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.linkLabel1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.linkLabel1.Location = new System.Drawing.Point(336, 32);
			this.linkLabel1.Name = "linkLabel1";
			this.linkLabel1.Size = new System.Drawing.Size(200, 19);
			this.linkLabel1.TabIndex = 15;
			this.linkLabel1.TabStop = true;
			this.linkLabel1.Text = "http://www.planner-home.example/";
			this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 8);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(55, 17);
			this.label2.TabIndex = 16;
			this.label2.Text = "Version:";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(278, 8);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(57, 17);
			this.label3.TabIndex = 17;
			this.label3.Text = "Copyright:";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(278, 32);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(57, 17);
			this.label4.TabIndex = 18;
			this.label4.Text = "Web:";
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(8, 32);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(55, 17);
			this.label5.TabIndex = 21;
			this.label5.Text = "DB Ver:";
			// 
			// dbVersionLabel
			// 
			this.dbVersionLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.dbVersionLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.dbVersionLabel.Location = new System.Drawing.Point(70, 32);
			this.dbVersionLabel.Name = "dbVersionLabel";
			this.dbVersionLabel.Size = new System.Drawing.Size(200, 19);
			this.dbVersionLabel.TabIndex = 20;
			this.dbVersionLabel.Text = "Version: 1.00";
			// 
			// scroll
			// 
			this.scroll.Cursor = System.Windows.Forms.Cursors.Hand;
			this.scroll.EndColor = System.Drawing.Color.IndianRed;
			this.scroll.Location = new System.Drawing.Point(21, 58);
			this.scroll.Name = "scroll";
			this.scroll.Size = new System.Drawing.Size(500, 400);
			this.scroll.StartColor = System.Drawing.Color.Black;
			this.scroll.TabIndex = 22;
			this.scroll.Click += new System.EventHandler(this.scroll_Click);
			this.scroll.ScrollFinished += new ScrollingPane.ScrollFinishedEvent(this.scroll_ScrollFinished);
			// 
			// AboutDlg
			// 
			this.AcceptButton = this.button1;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.SystemColors.Control;
			this.ClientSize = new System.Drawing.Size(545, 504);
			this.Controls.Add(this.linkLabel1);
			this.Controls.Add(this.copyrightLabel);
			this.Controls.Add(this.scroll);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.dbVersionLabel);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.versionLabel);
			this.Controls.Add(this.button1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AboutDlg";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "About";
			this.ResumeLayout(false);

		}
		#endregion

		private void button1_Click(object sender, System.EventArgs e)
		{
			// Closing the dialog releases it through Dispose.
			Close();
		}

		private void linkLabel1_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// The URL is opened with the shell's default handler, normally the browser.
			Process.Start("http://www.planner-home.example/");
		}

		/// <summary>
		/// Pumps window messages for about 500 ms before restarting the animation. This keeps the
		/// dialog responsive between loops without blocking it.
		/// </summary>
		private void scroll_ScrollFinished()
		{
			long start;
			DateTime t = DateTime.Now;

			start = t.Ticks;

			// empty the event queue
			do
			{
				//This will retrieve any events from the event queue
				//and fire them up. So when this call comes back I'll be
				//guaranteed that there are no 'unhandled' events pending.
				//   
				Application.DoEvents();
				// Elapsed time is measured in ticks and divided by TicksPerMillisecond (10,000) to
				// compare against 500 ms.
				t = DateTime.Now;

			} while ((t.Ticks - start) / TimeSpan.TicksPerMillisecond < 500);

			// Restarting here makes the credits repeat for as long as the dialog stays open.
			scroll.Start();
		}

		private void scroll_Click(object sender, System.EventArgs e)
		{
			// Any click on the credits pane opens the donation page in the default handler.
			Process.Start("http://www.planner-home.example/donate.asp");
		}




	}
}
