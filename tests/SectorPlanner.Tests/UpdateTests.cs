/*
 * Runs Check For Updates from the update plugin against a local server process whose release list
 * each test writes. Serve writes the list and starts the server. Check routes web requests to it
 * through the default proxy and queues one No answer per expected message box. Dispose stops the
 * server, both between scenarios and when xUnit disposes the class after each test.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using SectorPlanner.Types;
using SPPluginInterface;
using Xunit;

namespace SectorPlanner.Tests
{
	/// <summary>
	/// Check For Updates against the update server stand-in (stubs/UpdateServer), reached as the
	/// program reaches it through http_proxy. The tests post version 1.0.0, the test assembly's.
	/// </summary>
	public class UpdateTests : IDisposable
	{
		const int Port = 8131;
		Process server;

		/// <summary>
		/// Starts the stand-in on releases given as "DownloadID Version VIPOnly" lines.
		/// </summary>
		void Serve(params string[] releases)
		{
			string data = Path.Combine(Universe.Folder, "releases-test.xml");
			using (StreamWriter writer = new StreamWriter(data))
			{
				writer.WriteLine("<Releases>");
				foreach (string release in releases)
				{
					string[] part = release.Split(' ');
					// Each line splits on spaces into id, version and VIPOnly, so a line with
					// fewer than three parts throws.
					writer.WriteLine("<Release DownloadID=\"{0}\" Title=\"Release {1}\" Version=\"{1}\" ReleaseDate=\"2026-01-01\" VIPOnly=\"{2}\" />", part[0], part[1], part[2]);
				}
				writer.WriteLine("</Releases>");
			}
			server = Process.Start(new ProcessStartInfo("mono", string.Format("\"{0}\" {1} \"{2}\"", Path.Combine(Universe.Folder, "UpdateServer.exe"), Port, data)) { UseShellExecute = false });
			// Tries up to 100 times, 50 ms apart, until the server accepts a connection; if it
			// never does, the loop just ends and the test goes on.
			for (int i = 0; i < 100; i++)
			{
				try
				{
					new TcpClient("127.0.0.1", Port).Close();
					break;
				}
				catch (SocketException)
				{
					Thread.Sleep(50);
				}
			}
		}

		public void Dispose()
		{
			// The HasExited check lets Dispose run again after a scenario has already stopped the
			// server.
			if (server != null && !server.HasExited)
			{
				server.Kill();
				server.WaitForExit();
			}
		}

		/// <summary>
		/// Checks as Plugins > Check For Updates does and answers every message with No.
		/// </summary>
		static IPlugin Check(MainForm form, int answers)
		{
			// Every WebRequest without a proxy of its own now goes to the local server.
			WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + Port);
			PluginServices host = new PluginServices(form);
			host.FindPlugins(Path.Combine(Universe.Folder, "Plugins"));
			IPlugin upToDate = host.AvailablePlugins.Find(new Guid("{9BEFD157-9F61-4722-BD02-CC7C162D11B7}")).Instance;
			Universe.Messages.Clear();
			// One answer is queued per expected message box, and an unused one stays queued for
			// the next check.
			for (int i = 0; i < answers; i++)
				Universe.Answer(DialogResult.No);
			upToDate.PerformAction("");
			return upToDate;
		}

		static string Text(string key)
		{
			return Localization.GetApplicationString(key);
		}

		[Fact]
		public void CheckForUpdatesOffersANewerRelease()
		{
			Serve("1 1.0.0 false", "2 1.1.0 false");
			using (MainForm form = Universe.Start())
			{
				Check(form, 1);
				// 1.1.0 is newer than the posted 1.0.0, so exactly one message offers it.
				Assert.Equal(new object[] { Text("MB.NewVersion") }, Universe.Messages.ToArray());
			}
		}

		[Fact]
		public void MembersOnlyReleasesUnknownVersionsAndNoServerAreReported()
		{
			using (MainForm form = Universe.Start())
			{
				Serve("1 1.0.0 false", "9 1.5.0 true");
				IPlugin upToDate = Check(form, 2);
				Assert.Equal(new object[] { Text("MB.NewVIPVersion"), Text("MB.NoNewVersion") }, Universe.Messages.ToArray());
				// LastDownloadID records the members-only release's id, 9.
				Assert.Equal(9, upToDate.GetType().GetProperty("LastDownloadID").GetValue(upToDate, null));
				Dispose();

				Serve("1 1.0.0 false");
				Check(form, 1);
				Assert.Equal(new object[] { Text("MB.NoNewVersion") }, Universe.Messages.ToArray());
				Dispose();

				Serve("5 2.0.0 false");
				Check(form, 2);
				// A lone release 2.0.0 with id 5 gives a post error followed by the no-new-version
				// message.
				Assert.Equal(new object[] { Text("MB.Up2DatePostError"), Text("MB.NoNewVersion") }, Universe.Messages.ToArray());
				Dispose();

				// After Dispose nothing listens on the port, so the check reports a network error.
				Check(form, 1);
				Assert.Equal(new object[] { Text("MB.Up2DateNetworkError") }, Universe.Messages.ToArray());
			}
		}
	}
}
