/*
 * Loads the real plugins from the Plugins folder beside the tests and drives each one against a
 * running MainForm. PluginServices finds and holds the plugins; Plugin picks one by display name,
 * and the tests call PerformAction on it with queued dialog answers. The Sector View tests reach
 * the plugin's form and classes by reflection through the plugin's assembly and check what it
 * paints pixel by pixel. The last test closes and reloads plugins to check that [Persist]
 * properties are stored and restored, using NamedPlugin from this assembly.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using SectorPlanner.Types;
using SPPluginInterface;
using Xunit;

namespace SectorPlanner.Tests
{
	public class PluginTests
	{
		/// <summary>
		/// The plugins loaded from the Plugins folder by PluginServices for the main window, as
		/// MainForm loads them.
		/// </summary>
		static PluginServices Load(MainForm form)
		{
			// The host is built with the form so plugins can reach the program's data through it.
			PluginServices host = new PluginServices(form);
			host.FindPlugins(Path.Combine(Universe.Folder, "Plugins"));
			return host;
		}

		/// <summary>
		/// Returns the first plugin whose Name matches, or null, which makes the caller's next call
		/// throw.
		/// </summary>
		static IPlugin Plugin(PluginServices host, string name)
		{
			foreach (AvailablePlugin plugin in host.AvailablePlugins)
			{
				if (plugin.Instance.Name == name)
					return plugin.Instance;
			}
			return null;
		}

		static DataRow[] StationsIn(string sectorId)
		{
			return DataManager.GetTable("Sector").Rows.Find(sectorId).GetChildRows("SectorSectorFactories");
		}

		[Fact]
		public void PluginsLoadEachUnderItsOwnUuidAndAreListed()
		{
			using (MainForm form = Universe.Start())
			{
				PluginServices host = Load(form);
				Hashtable types = new Hashtable();
				foreach (AvailablePlugin plugin in host.AvailablePlugins)
				{
					// Find by UUID must return the same entry, so no two plugins share a UUID.
					Assert.Same(plugin, host.AvailablePlugins.Find(plugin.Instance.UUID));
					types[plugin.Instance.Name] = plugin.Instance.Type;
				}
				// Names are Hashtable keys, so two plugins with one name would count once and fail
				// this check.
				Assert.Equal(5, types.Count);
				Assert.Equal(PluginType.ptSector, types["Delete NPC Factories"]);
				Assert.Equal(PluginType.ptSector, types["Sector View"]);
				Assert.Equal(PluginType.ptGlobal, types["Show All Sectors"]);
				Assert.Equal(PluginType.ptGlobal, types["Up 2 Date"]);
				Assert.Equal(PluginType.ptFile, types["Import Universe"]);
				using (PluginListDlg list = new PluginListDlg(host))
				{
					Assert.Equal(5, ((ListView)list.Controls.Find("pluginListView", true)[0]).Items.Count);
				}
			}
		}

		[Fact]
		public void DeleteNpcFactoriesKeepsPlayerStationsAndAsksFirst()
		{
			using (MainForm form = Universe.Start())
			{
				IPlugin delete = Plugin(Load(form), "Delete NPC Factories");
				// With the player station, 0000 has the 3 NPC stations plus one.
				DataManager.AddSectorFactory("0000", new DataView(DataManager.GetTable("SectorFactories")), new DataView(DataManager.GetTable("FactoryResources")), "boron_PLANKTON", false);

				// No leaves all 4; Yes then deletes the NPC ones, leaving only the player station
				// and removing the equipment dock icon.
				Universe.Answer(DialogResult.No);
				delete.PerformAction("0000");
				Assert.Equal(4, StationsIn("0000").Length);

				Universe.Answer(DialogResult.Yes);
				delete.PerformAction("0000");
				Assert.Single(StationsIn("0000"));
				Assert.False((bool)StationsIn("0000")[0]["NPC"]);
				Assert.False(Universe.OnMap(form, "0000").HasEquipmentDock);
			}
		}

		[Fact]
		public void ShowAllSectorsRevealsTheWholeMap()
		{
			using (MainForm form = Universe.Start())
			{
				Universe.Answer(DialogResult.Yes);
				// A global plugin gets an empty sector id; the Yes answers its confirmation.
				Plugin(Load(form), "Show All Sectors").PerformAction("");
				// Select("Visible = false") skips rows where Visible is null.
				Assert.Empty(DataManager.GetTable("Sector").Select("Visible = false"));
				Assert.True(Universe.OnMap(form, "0300").Visible);
			}
		}

		/// <summary>
		/// Imports the logs in a folder as a user picks it, answering the messages that follow.
		/// </summary>
		static void ImportFrom(IPlugin import, string folder, params DialogResult[] answers)
		{
			// CreateSubKey opens the key or creates it, so INSTALL_DIR points at the test folder
			// before the import looks for its logs.
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\KOCHMedia Deutschland GmbH\\KOCHUpdate\\X3 Reunion"))
			{
				key.SetValue("INSTALL_DIR", Path.Combine(Universe.Folder, folder));
			}
			// The folder browser and the messages are answered before PerformAction because they
			// appear during that call.
			Universe.Accept("Browse For Folder");
			foreach (DialogResult answer in answers)
				Universe.Answer(answer);
			import.PerformAction("");
		}

		[Fact]
		public void ImportUniverseReplacesTheStationsOfTheLoggedSectors()
		{
			using (MainForm form = Universe.Start())
			{
				IPlugin import = Plugin(Load(form), "Import Universe");
				ImportFrom(import, "ImportLogs");

				// The import reveals the logged sectors and replaces the three stations of 0001.
				Assert.True(DataManager.SectorVisible(3, 0));
				DataRow[] herron = StationsIn("0001");
				Assert.Equal(3, herron.Length);
				foreach (DataRow station in herron)
				{
					switch ((string)station["Name"])
					{
						case "Strange Factory":
							Assert.True((bool)station["Exclude"]);
							break;
						case "Ore Mine":
							// A player mine is turned into a normal station; its wares count as
							// secondary resources.
							Assert.False((bool)station["NPC"]);
							Assert.Equal(0, station["Type"]);
							Assert.Equal(2, station.GetChildRows("SectorFactoriesFactoryResources")[0]["Type"]);
							break;
						default:
							// Any other station must have a second ware row priced at 1500.
							Assert.Equal(1500, station.GetChildRows("SectorFactoriesFactoryResources")[1]["Price"]);
							break;
					}
				}
			}
		}

		[Fact]
		public void ImportUniverseRefusesMissingAndOldLogs()
		{
			using (MainForm form = Universe.Start())
			{
				IPlugin import = Plugin(Load(form), "Import Universe");
				Universe.Messages.Clear();
				// Plugins holds no log file, so the message names log09999.txt in that folder.
				ImportFrom(import, "Plugins", DialogResult.OK);
				Assert.Equal(string.Format(Localization.GetApplicationString("MB.FileNotFound"), Path.Combine(Path.Combine(Universe.Folder, "Plugins"), "log09999.txt")), Universe.Messages[0]);

				// Old logs are refused, and sector 0000 keeps its 3 stations.
				ImportFrom(import, "ImportLogsOld", DialogResult.OK);
				Assert.Equal(Localization.GetApplicationString("MB.InvalidVersion"), Universe.Messages[1]);
				Assert.Equal(3, StationsIn("0000").Length);
			}
		}

		[Fact]
		public void SectorViewStoresAMovedStationsPosition()
		{
			using (MainForm form = Universe.Start())
			{
				IPlugin sectorView = Plugin(Load(form), "Sector View");
				int farm = DataManager.AddSectorFactory("0000", new DataView(DataManager.GetTable("SectorFactories")), new DataView(DataManager.GetTable("FactoryResources")), "boron_PLANKTON", false);
				// The view form is created by type name from the plugin's assembly.
				using (Form view = (Form)sectorView.GetType().Assembly.CreateInstance("SectorView.frmSectorView"))
				{
					view.GetType().GetMethod("ViewSector").Invoke(view, new object[] { "0000", sectorView.Host.DataManager });
					view.Show();
					// DoEvents lets the shown form finish laying out before its controls are used.
					Application.DoEvents();
					ListBox stations = (ListBox)view.Controls.Find("lstItems", true)[0];
					stations.SelectedIndex = stations.FindStringExact("Your Plankton Farm");
					((Button)view.Controls.Find("butMove", true)[0]).PerformClick();
					// No crosshair while a box holds no number, and then one where the station
					// will stand.
					view.Controls.Find("txtX", true)[0].Text = "";
					// With the X box empty no crimson crosshair is painted, so Drawn returns
					// Point.Empty.
					Assert.Equal(Point.Empty, Drawn(view, Color.Crimson));
					view.Controls.Find("txtX", true)[0].Text = "1.5";
					Point crosshair = Drawn(view, Color.Crimson);
					((Button)view.Controls.Find("butFinish", true)[0]).PerformClick();
					// The salmon station mark must be within 3 pixels of where the crosshair
					// stood.
					Assert.InRange(crosshair.X - Drawn(view, Color.Salmon).X, -3, 3);

					// Insert in a position box turns to the side view once.
					TextBox y = (TextBox)view.Controls.Find("txtY", true)[0];
					// A key down message for Insert, sent through the protected ProcessKeyMessage
					// as a keypress would be.
					object[] insert = { Message.Create(y.Handle, 0x100, (IntPtr)Keys.Insert, IntPtr.Zero) };
					typeof(Control).GetMethod("ProcessKeyMessage", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(y, insert);
					Assert.True((bool)view.GetType().GetField("insState", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view));
				}
				// Typing 1.5 and finishing the move stores an X of 750000 in the station row.
				Assert.Equal(750000, DataManager.GetTable("SectorFactories").Rows.Find(farm)["X"]);
			}
		}

		/// <summary>
		/// The middle of what the view paints in a colour, or Point.Empty for none.
		/// </summary>
		static Point Drawn(Form view, Color colour)
		{
			// Paints into a bitmap by calling OnPaint directly, so no screen capture is needed.
			using (Bitmap map = new Bitmap(view.ClientSize.Width, view.ClientSize.Height))
			{
				using (Graphics g = Graphics.FromImage(map))
					view.GetType().GetMethod("OnPaint", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view, new object[] { new PaintEventArgs(g, view.ClientRectangle) });
				int x = 0, y = 0, n = 0;
				for (int i = 0; i < map.Width; i++)
					for (int j = 0; j < map.Height; j++)
						if (map.GetPixel(i, j).ToArgb() == colour.ToArgb())
						{
							x += i;
							y += j;
							n++;
						}
				// Integer mean of the matching pixels: pixels at x 10 and 13 give 23 / 2 = 11. A
				// true middle at 0, 0 cannot be told from none.
				return n == 0 ? Point.Empty : new Point(x / n, y / n);
			}
		}

		[Fact]
		public void SectorViewMarksEachStationByItsKind()
		{
			using (MainForm form = Universe.Start())
			{
				// GetFactIcon is static, so Invoke takes null for the target.
				MethodInfo icon = Plugin(Load(form), "Sector View").GetType().Assembly.GetType("SectorView.clsFact").GetMethod("GetFactIcon");
				Assert.Equal("M", icon.Invoke(null, new object[] { "Ore Mine" }));
				Assert.Equal("B", icon.Invoke(null, new object[] { "SQUASH Mine Factory" }));
				Assert.Equal("O", icon.Invoke(null, new object[] { "Space Equipment Dock" }));
			}
		}

		[Fact]
		public void PersistedSettingsComeBackWhenThePluginsLoadAgain()
		{
			using (MainForm form = Universe.Start())
			{
				PluginServices host = Load(form);
				IPlugin upToDate = Plugin(host, "Up 2 Date");
				// Closing the plugins stores the setting, and loading them again restores 7.
				upToDate.GetType().GetProperty("LastDownloadID").SetValue(upToDate, 7, null);
				host.ClosePlugins();

				host = Load(form);
				upToDate = Plugin(host, "Up 2 Date");
				Assert.Equal(7, upToDate.GetType().GetProperty("LastDownloadID").GetValue(upToDate, null));
				// Set back to 0 and stored again.
				upToDate.GetType().GetProperty("LastDownloadID").SetValue(upToDate, 0, null);
				host.ClosePlugins();

				// A string setting comes back as it was, and one left unset stops no other.
				AvailablePlugin named = new AvailablePlugin("");
				// Added by hand, as AddPlugin would add it, so ClosePlugins stores its settings;
				// ClosePlugins then empties the list.
				named.Instance = new NamedPlugin();
				((NamedPlugin)named.Instance).Label = "Kingdom End";
				host.AvailablePlugins.Add(named);
				host.ClosePlugins();
				Assert.Equal(0, host.AvailablePlugins.Count);
				// AddPlugin is private; it loads NamedPlugin from this test assembly and restores
				// Label while Note stays null.
				typeof(PluginServices).GetMethod("AddPlugin", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(host, new object[] { typeof(NamedPlugin).Assembly.Location });
				Assert.Equal("Kingdom End", ((NamedPlugin)Plugin(host, "Named")).Label);
				Assert.Null(((NamedPlugin)Plugin(host, "Named")).Note);
			}
		}
	}

	/// <summary>
	/// A plugin with string settings, as a plugin library may have them.
	/// </summary>
	public class NamedPlugin : APluginBase
	{
		string label;
		string note;

		public override string Name { get { return "Named"; } }
		public override string Description { get { return ""; } }
		public override string Author { get { return ""; } }
		/// <summary>
		/// A fixed Guid, so every instance reports the same UUID.
		/// </summary>
		public override Guid UUID { get { return new Guid("3F1C2A5E-8B7D-4E21-9C0A-5D6E7F809A1B"); } }
		public override PluginType Type { get { return PluginType.ptGlobal; } }
		public override string MenuText { get { return "Named"; } }

		/// <summary>
		/// Persist marks the properties that closing stores and loading restores, as the test above
		/// shows.
		/// </summary>
		[Persist]
		public string Label { get { return label; } set { label = value; } }

		[Persist]
		public string Note { get { return note; } set { note = value; } }
	}
}
