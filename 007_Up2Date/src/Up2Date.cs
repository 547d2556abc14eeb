using System;
using System.Windows.Forms;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using SPPluginInterface;

namespace Up2Date
{
	/// <summary>
	/// Utility plugin that checks whether a newer version of the application is available.
	/// </summary>
	public class Up2Date : APluginBase
	{
		//A constant GUID here.  You can get one from "Tools -> Generate GUID" in Visual Studio.
		private Guid uuid = new Guid("{9BEFD157-9F61-4722-BD02-CC7C162D11B7}");
		
		//Persistent variables
		private Up2DateData DB;
		private int lastNewsID;
		private int lastDownloadID;

		//Local variables
		private bool dataLoadedOkay;
		private bool checkAtStartup;

		#region IPlugin Implementation

		//These values are required for plugin functionality
		
		public override string Name
		{
			get { return "Up 2 Date"; }
		}


		public override string Description
		{
			get { return "Checks that you have the latest version of X3: Sector Planner installed."; }
		}
		
		
		public override string Author
		{
			get { return "RenbeTia"; }
		}


		public override Guid UUID
		{
			get { return uuid; }
		}


		public override PluginType Type
		{
			get { return PluginType.ptGlobal; }
		}


		/// <summary>
		/// Since this plugin is Type=Utility, it just needs a menu text string
		/// </summary>
		public override string MenuText
		{
			get { return "Check For Updates"; }
		}



		//This is the initialization routine and is called once at program startup
		//This is a good place to set up any objects you need

		public override void Initialize()
		{
			DB = new Up2DateData();
			
			//If checking at startup is enabled then kick off an asynchronous check
			if (checkAtStartup)
			{
				// The check runs on its own thread so that network delays do not hold up program
				// startup.
				Thread t = new Thread(new ThreadStart(AsyncCheck));
				t.Start();
			}
		}


		/// <summary>
		/// This is the function that gets called when the user clicks the Utility menu
		/// </summary>
		/// <param name="sectorId">The currently selected sector Id (not used)</param>
		public override void PerformAction(string sectorId)
		{	
			// A check from the menu shows every dialog, including the "no new version" message.
			RetrieveUpdateData(false);
			ProcessData(true);
		}

		#endregion



		#region Persistence Variables

		public int LastNewsID
		{
			get { return lastNewsID; }
			set { lastNewsID = value; }
		}

		[PersistAttribute(UserEditable=false)]
		public int LastDownloadID
		{
			get { return lastDownloadID; }
			set { lastDownloadID = value; }
		}
		
		/// <summary>
		/// Exposed in the Settings GUI by setting UserEditable = true and specifying
		/// a suitable cosmetic name.
		/// </summary>
		[PersistAttribute(UserEditable=true, PrettyName="Check for update at startup")]
		public bool CheckAtStartup
		{
			get { return checkAtStartup; }
			set { checkAtStartup = value; }
		}
		
		#endregion



		#region Private Methods

		delegate void processDataDelegate(bool showAll);
		protected void AsyncCheck()
		{			
			RetrieveUpdateData(true);

			// AsyncCheck runs on a background thread, and Control.Invoke needs a window handle, so
			// this polls every 100 ms until the main window has one.
			while (!Host.MainWindow.IsHandleCreated)
			{
				Thread.Sleep(100);
			}
			// Marshals ProcessData onto the UI thread with showAll false, so a startup check stays
			// quiet unless something new turns up.
			Host.MainWindow.Invoke(new processDataDelegate(ProcessData), new object[] {false});
		}
	

		protected void ProcessData(bool showAll)
		{
			if (dataLoadedOkay)
			{
				bool doDownload = false;

				// Upgrade programme or data if necessary
				if (DB != null)
				{
					// Server-reported errors are shown only for a check the user started.
					if (DB.Error.Count > 0)
					{
						if (showAll)
						{
							MessageBox.Show( Host.MainWindow, Host.Localization.GetApplicationString( "MB.Up2DatePostError" ), Name, MessageBoxButtons.OK, MessageBoxIcon.Error );
						}
					}

					if (DB.Downloads.Count > 0)
					{
						for (int i=0; i < DB.Downloads.Count; i++)
						{
							// The first public entry prompts whatever its ID and ends the loop, so
							// at most one public offer is shown per check.
							if (!DB.Downloads[i].VIPOnly)
							{
								if (MessageBox.Show( Host.MainWindow, Host.Localization.GetApplicationString( "MB.NewVersion" ), Name, MessageBoxButtons.YesNo, MessageBoxIcon.Information ) == DialogResult.Yes)
								{
									Process.Start("http://www.sectorplanner.example/downloads.asp");
								}
								doDownload = true;
								break;
							}
							// Members-only releases are offered only when their ID is above the
							// stored lastDownloadID, unless the user asked. For example, with
							// lastDownloadID 12, an entry with ID 15 is offered and 15 becomes the
							// stored value.
							if (DB.Downloads[i].DownloadID > lastDownloadID || showAll)
							{
								if (DB.Downloads[i].VIPOnly)
								{
									// The ID is stored before the prompt, so a declined offer is
									// not repeated by later startup checks.
									lastDownloadID = DB.Downloads[i].DownloadID;
									if (MessageBox.Show( Host.MainWindow, Host.Localization.GetApplicationString( "MB.NewVIPVersion" ), Name, MessageBoxButtons.YesNo, MessageBoxIcon.Information ) == DialogResult.Yes)
									{
										Process.Start("http://www.sectorplanner.example/vip/downloads.asp");
										doDownload = true;
										break;
									}
								}
							}
						}
					}
				}
				// A declined members-only offer leaves doDownload false, so a manual check then
				// also reports that no new version exists.
				if (!doDownload)
				{
					//No news and no new version
					if (showAll)
					{
						MessageBox.Show( Host.MainWindow, Host.Localization.GetApplicationString( "MB.NoNewVersion" ), Name, MessageBoxButtons.OK, MessageBoxIcon.Information );
					}
				}
			}
		}


		protected void RetrieveUpdateData(bool silent)
		{
			// Reset first so that any failure below leaves ProcessData doing nothing.
			dataLoadedOkay	= false;

			//Build the request
			HttpWebRequest XReq = (HttpWebRequest)WebRequest.Create("http://www.sectorplanner.example/updatecheck.asp");
			XReq.UserAgent = String.Format("X3:SP {0}", Application.ProductVersion);
			XReq.ContentType = "application/x-www-form-urlencoded";
			XReq.Method = "POST";

			string postData		= "Version=" + Application.ProductVersion;
			postData += "&LastNewsID=0";
			System.Text.ASCIIEncoding encoding = new ASCIIEncoding();
			byte[] data			= encoding.GetBytes(postData);

			try
			{
				// ContentLength must be set before GetRequestStream, because the header is sent
				// when the stream opens.
				XReq.ContentLength = data.Length;
				Stream newStream = XReq.GetRequestStream();
				try
				{
					newStream.Write(data, 0, data.Length);
				}
				finally
				{
					newStream.Close();
				}
			
				//Request the data
				HttpWebResponse Resp = (HttpWebResponse)XReq.GetResponse();
			
				//Read the data in
				Stream rs = Resp.GetResponseStream();
				try
				{
					// Clear before loading, or rows from an earlier check would remain in the data
					// set alongside the new ones.
					DB.Clear();
					// IgnoreSchema loads only into tables and columns already defined by
					// Up2DateData, and drops anything else the server sends.
					DB.ReadXml(rs, XmlReadMode.IgnoreSchema);
					dataLoadedOkay = true;
				}
				catch ( System.Xml.XmlException )
				{
					// The startup check passes silent true, so a bad reply fails without a dialog.
					if (!silent)
					{
						MessageBox.Show( Host.MainWindow, Host.Localization.GetApplicationString( "MB.Up2DateDataError" ), Name, MessageBoxButtons.OK, MessageBoxIcon.Error );
					}
				}
				finally
				{
					rs.Close();
				}

				//Cleanup
				Resp.Close();
			}
			catch ( System.Net.WebException )
			{
				if (!silent)
				{
					MessageBox.Show( Host.MainWindow, Host.Localization.GetApplicationString( "MB.Up2DateNetworkError" ), Name, MessageBoxButtons.OK, MessageBoxIcon.Error );
				}
			}
			// A connection that drops while the reply is read fails with an I/O error instead.
			catch ( IOException )
			{
				if (!silent)
				{
					MessageBox.Show( Host.MainWindow, Host.Localization.GetApplicationString( "MB.Up2DateNetworkError" ), Name, MessageBoxButtons.OK, MessageBoxIcon.Error );
				}
			}
		}
		#endregion
	}
}
