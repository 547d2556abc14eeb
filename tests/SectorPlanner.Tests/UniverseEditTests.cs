/*
 * Builds new universe data through the editing dialogs' grids and checks that the rest of the
 * program sees it. A ware and a station type added by AddRow are offered by Find, used by
 * AddSectorFactory, and restored from a saved player file after the base reloads. Gates edited in
 * AddGates change the redrawn map and the sector context menu.
 */
using System;
using System.Data;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace SectorPlanner.Tests
{
	public class UniverseEditTests
	{
		/// <summary>
		/// Adds a row through a dialog's grid binding, as typing into the grid's new row does.
		/// </summary>
		static void AddRow(Form dialog, string grid, params object[] values)
		{
			// Showing the dialog binds its grid, so the BindingContext lookup below returns the
			// same CurrencyManager the grid uses.
			dialog.Show();
			Application.DoEvents();
			DataGrid dataGrid = (DataGrid)dialog.Controls.Find(grid, true)[0];
			CurrencyManager rows = (CurrencyManager)dialog.BindingContext[dataGrid.DataSource, dataGrid.DataMember];
			rows.AddNew();
			DataRowView row = (DataRowView)rows.Current;
			// values alternates column names and values, so an odd count would index past the end.
			for (int i = 0; i < values.Length; i += 2)
				row[(string)values[i]] = values[i + 1];
			// EndCurrentEdit commits the new row into the bound table; until then it is only a
			// pending edit.
			rows.EndCurrentEdit();
		}

		[Fact]
		public void NewWareAndStationTypeCanBeBuiltAndComeBackFromThePlayerFile()
		{
			string file = Path.GetTempFileName();
			Universe.Load();
			using (AddResourceDlg wares = new AddResourceDlg())
			{
				AddRow(wares, "resourceGrid", "ResourceId", "13003", "Name", "Sunrise Flowers", "HourlyUnits", 30.0, "Min", 10, "Max", 30);
			}
			using (AddFactoryTypeDlg types = new AddFactoryTypeDlg())
			{
				AddRow(types, "factoryTypeGrid", "FactoryId", "argon_FLOWER", "Name", "Flower Farm", "RaceId", "argon", "Multiplier", 1,
					"PlayerProductVolume", 1.0, "NPCProductVolume", 1.2, "t", 6, "s", 12);
				AddRow(types, "factoryTypeResourceGrid", "FactoryId", "argon_FLOWER", "ResourceId", "13003", "Type", 0);
				AddRow(types, "factoryTypeResourceGrid", "FactoryId", "argon_FLOWER", "ResourceId", "11000", "Type", 1);
			}
			using (FindProductDlg find = new FindProductDlg("Find", true, FindProductDlg.FindType.ftFind))
			{
				Assert.NotEqual(-1, ((ComboBox)find.Controls.Find("productComboBox", true)[0]).FindStringExact("Sunrise Flowers"));
			}
			int farm = DataManager.AddSectorFactory("0102", new DataView(DataManager.GetTable("SectorFactories")), new DataView(DataManager.GetTable("FactoryResources")), "argon_FLOWER", true);
			// The NPC farm gets both of the type's wares.
			Assert.Equal(2, DataManager.GetTable("SectorFactories").Rows.Find(farm).GetChildRows("SectorFactoriesFactoryResources").Length);
			DataManager.SavePlayerXmlFile(file);

			Universe.Load();
			// Reloading the base drops the added ware, so finding it again proves it came from the
			// player file.
			Assert.Null(DataManager.GetTable("Resources").Rows.Find("13003"));
			DataManager.LoadPlayerXmlFile(Universe.BaseFile, file);
			Assert.Equal("Sunrise Flowers", DataManager.GetTable("Resources").Rows.Find("13003")["Name"]);
			Assert.Equal("Flower Farm", DataManager.GetTable("FactoryTypes").Rows.Find("argon_FLOWER")["Name"]);
			// The station saved in the player file returns under its old id and the new type's
			// name.
			Assert.Equal("Flower Farm", DataManager.GetTable("SectorFactories").Rows.Find(farm)["Name"]);
			File.Delete(file);
		}

		[Fact]
		public void GatesConfiguredInTheirDialogShowOnTheMapAndLeadTheExplorer()
		{
			using (MainForm form = Universe.Start())
			{
				using (AddGates gates = new AddGates())
				{
					gates.Show();
					Application.DoEvents();
					DataGrid grid = (DataGrid)gates.Controls.Find("gateGrid", true)[0];
					CurrencyManager rows = (CurrencyManager)gates.BindingContext[grid.DataSource, grid.DataMember];
					// The first gate row is removed through the grid's own CurrencyManager, as
					// deleting it in the grid does.
					rows.RemoveAt(0);
					AddRow(gates, "gateGrid", "SectorId", "0200", "X", 2, "Y", 1, "Direction", (int)GateDirection.South);
				}
				// Redraw Universe rebuilds the map from the edited gates before it is checked.
				Universe.Menu(form, "&Tools", "Redraw Universe").PerformClick();
				Assert.False(Universe.OnMap(form, "0000").EastGate);
				Assert.True(Universe.OnMap(form, "0200").SouthGate);

				Universe.Select(form, "0200");
				ContextMenu menu = (ContextMenu)typeof(MainForm).GetField("sectorContextMenu", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
				// Context menu entries follow the selected sector's gates: one is enabled for 0200
				// and another is disabled for 0000.
				Assert.True(menu.MenuItems[0].MenuItems[2].Enabled);
				Universe.Select(form, "0000");
				Assert.False(menu.MenuItems[0].MenuItems[1].Enabled);
			}
		}
	}
}
