/*
 * Tests adding, pricing, deleting and costing stations. Most tests reload the base universe, add
 * stations directly through DataManager.AddSectorFactory via Add, and then set or read prices on
 * each station's FactoryResources child rows. The others drive the main window and its station,
 * price and roster dialogs, queuing Universe.Accept or Universe.Answer before any action that
 * opens a modal dialog or message box. The helpers look the table up again through DataManager on
 * every call, so they work on whatever table the last load left.
 */
using System;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace SectorPlanner.Tests
{
	public class StationTests
	{
		static DataTable Stations
		{
			get { return DataManager.GetTable("SectorFactories"); }
		}

		/// <summary>
		/// Returns the new station's SectorFactoryId, or -1 for an unknown type, as the last
		/// assertion of the ware test shows.
		/// </summary>
		static int Add(string sectorId, string type, bool npc)
		{
			return DataManager.AddSectorFactory(sectorId, new DataView(Stations), new DataView(DataManager.GetTable("FactoryResources")), type, npc);
		}

		static DataRow[] Resources(int station)
		{
			// Rows.Find gives null for an unknown id, so this throws rather than returning an
			// empty array.
			return Stations.Rows.Find(station).GetChildRows("SectorFactoriesFactoryResources");
		}

		static void Price(int station, string ware, int price)
		{
			// Sets every child row with the given ResourceId, and a ware the station lacks is
			// skipped without notice.
			foreach (DataRow resource in Resources(station))
			{
				if ((string)resource["ResourceId"] == ware)
					resource["Price"] = price;
			}
		}

		static object PriceOf(int station, string ware)
		{
			foreach (DataRow resource in Resources(station))
			{
				if ((string)resource["ResourceId"] == ware)
					return resource["Price"];
			}
			// null means the station has no row for that ware.
			return null;
		}

		[Fact]
		public void AddPlayerStationAddsTheChosenTypeAndAsksItsPrices()
		{
			using (MainForm form = Universe.Start())
			{
				Universe.Select(form, "0102");
				using (AddFactoryDlg dialog = new AddFactoryDlg(false))
				{
					dialog.Show();
					Application.DoEvents();
					ComboBox types = (ComboBox)dialog.Controls.Find("stationComboBox", true)[0];
					((ComboBox)dialog.Controls.Find("raceSelectComboBox", true)[0]).SelectedValue = "boron";
					// Choosing the boron race refills the type list, and its first entry is
					// checked before switching to argon.
					Assert.Equal("BoGas Factory", ((DataRowView)types.Items[0])["Name"]);
					((ComboBox)dialog.Controls.Find("raceSelectComboBox", true)[0]).SelectedValue = "argon";
					types.SelectedValue = "argon_CRYSTAL";

					// Queued before the click, because Accept only answers modal forms and Add
					// opens the price dialog that way.
					Universe.Accept(typeof(PriceSelectorDlg));
					((Button)dialog.Controls.Find("addBtn", true)[0]).PerformClick();
				}
				DataRow[] mine = Stations.Select("NPC = false");
				Assert.Single(mine);
				Assert.Equal("Your Crystal Fab", mine[0]["Name"]);
				Assert.Equal("0102", mine[0]["SectorId"]);
				// No price was set by hand, so these are the prices the accepted dialog leaves.
				Assert.Equal(1500, PriceOf((int)mine[0]["SectorFactoryId"], "16001"));
				Assert.Equal(16, PriceOf((int)mine[0]["SectorFactoryId"], "11000"));
				DataTable usage = (DataTable)((DataGrid)form.Controls.Find("resourceGrid", true)[0]).DataSource;
				// The main window's usage grid already counts the new fab in sector 0102.
				Assert.Equal(-1.0, (double)usage.Select("ResourceId = '15001'")[0]["Produced"]);

				// The dialog followed the main window's bindings; after it another sector is shown.
				Universe.Select(form, "0000");
				Assert.Equal("Kingdom End", form.Controls.Find("sectorDetailsGroupBox", true)[0].Text);
				Assert.Equal("3", form.Controls.Find("numStationsTextBox", true)[0].Text);
			}
		}

		[Fact]
		public void AddStationOnTheToolbarLeavesTheSectorsNewStationCount()
		{
			using (MainForm form = Universe.Start())
			{
				ToolBar toolBar = (ToolBar)form.Controls.Find("toolBar1", true)[0];
				// A click on Mono's toolbar gives it the focus.
				toolBar.Focus();
				// The station is added directly, so the dialog opened by toolbar button 4 is only
				// OKed. The count must then read 4: the start sector's three stations plus this
				// one.
				Add("0000", "boron_BOGAS", false);
				Universe.Accept(typeof(AddFactoryDlg));
				// The private handler is invoked by reflection, with the same sender and arguments
				// a real click passes.
				typeof(MainForm).GetMethod("toolBar1_ButtonClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { toolBar, new ToolBarButtonClickEventArgs(toolBar.Buttons[4]) });
				Assert.Equal("4", form.Controls.Find("numStationsTextBox", true)[0].Text);
			}
		}

		[Fact]
		public void DeleteInTheStationGridRemovesTheStationAndLeavesAnEmptyGridAlone()
		{
			using (MainForm form = Universe.Start())
			{
				Universe.Select(form, "0704");
				// The first station in sector 0704 is kept so its wares and row state can be
				// checked later.
				DataRow temple = DataManager.GetTable("Sector").Rows.Find("0704").GetChildRows("SectorSectorFactories")[0];
				using (AddFactoryDlg dialog = new AddFactoryDlg(false))
				{
					dialog.Show();
					Application.DoEvents();
					// Each menu opens on an empty grid too.
					MenuItem deleteWare = ((DataGrid)dialog.Controls.Find("factoryResourceGrid", true)[0]).ContextMenu.MenuItems[0];
					Universe.Answer(DialogResult.Yes);
					deleteWare.PerformClick();
					Assert.Empty(temple.GetChildRows("SectorFactoriesFactoryResources"));
					Universe.Answer(DialogResult.Yes);
					// The second click runs on an empty ware grid and must not fail.
					deleteWare.PerformClick();

					MenuItem delete = ((DataGrid)dialog.Controls.Find("factoryGrid", true)[0]).ContextMenu.MenuItems[2];
					Universe.Answer(DialogResult.Yes);
					delete.PerformClick();
					// Deleted rather than gone: the row is marked and stays in the table.
					Assert.Equal(DataRowState.Deleted, temple.RowState);
					Universe.Answer(DialogResult.Yes);
					// Repeated on the now empty station grid, which must be left alone.
					delete.PerformClick();
				}
			}
		}

		[Fact]
		public void AddNpcStationOffersTheNpcOnlyTypes()
		{
			using (MainForm form = Universe.Start())
			{
				Universe.Select(form, "0000");
				using (AddFactoryDlg dialog = new AddFactoryDlg(true))
				{
					dialog.Show();
					Application.DoEvents();
					((ComboBox)dialog.Controls.Find("raceSelectComboBox", true)[0]).SelectedValue = "goner";
					((ComboBox)dialog.Controls.Find("stationComboBox", true)[0]).SelectedValue = "goner_TEMPLE";
					((Button)dialog.Controls.Find("addBtn", true)[0]).PerformClick();
				}
				// No dialog was queued to be accepted, so the NPC add is expected to finish
				// without asking prices, and the station takes its type's name.
				DataRow[] temple = Stations.Select("Name = 'Goner Temple' AND SectorId = '0000'");
				Assert.Single(temple);
				Assert.True((bool)temple[0]["NPC"]);
			}
		}

		[Fact]
		public void PlayerStationsGetProductAndPrimaryWaresOnlyUnlessPowerPlantsOrDocks()
		{
			Universe.Load();
			int last = Add("0000", "argon_CRYSTAL", true);
			// The NPC fab carries five wares, the fifth of Type 1, while a player fab gets one
			// fewer.
			Assert.Equal(5, Resources(last).Length);
			Assert.Equal(1, Resources(last)[4]["Type"]);

			int fab = Add("0000", "argon_CRYSTAL", false);
			// Ids are handed out in sequence, so each new station gets the previous id plus one.
			Assert.Equal(last + 1, fab);
			Assert.Equal(4, Resources(fab).Length);
			// Power plants and trading docks are the types the test name exempts from the
			// product-and-primary rule.
			Assert.Equal(3, Resources(Add("0000", "argon_POWER", false)).Length);
			Assert.Equal(4, Resources(Add("0000", "argon_TRADE", false)).Length);

			int mine = Add("0000", "argon_ORE", false);
			// Yield depends on ownership: 25 for a player mine and 40 for an NPC one in the same
			// sector.
			Assert.Equal(25, Stations.Rows.Find(mine)["Yield"]);
			Assert.Equal(40, Stations.Rows.Find(Add("0000", "argon_ORE", true))["Yield"]);
			Assert.Equal(-1, Add("0000", "nothing", false));
		}

		[Fact]
		public void RosterWorksOutProfitFromThePricesSet()
		{
			Universe.Load();
			int fab = Add("0102", "argon_CRYSTAL", false);
			int plant = Add("0201", "argon_POWER", false);
			int mine = Add("0001", "argon_ORE", false);
			Price(fab, "16001", 1500);
			Price(fab, "11000", 16);
			Price(fab, "15001", 316);
			Price(fab, "14001", 80);
			Price(plant, "11000", 16);
			using (FactoryRosterDlg roster = new FactoryRosterDlg())
			{
				DataTable profits = DataManager.GetTable(DataManager.tmpSectorFactoriesName);
				// The expected profit is 15000 - 4800 - 6320 - 3200 = 680.
				Assert.Equal(15000 - 4800 - 6320 - 3200, profits.Rows.Find(fab)["Profit"]);
				// A power plant's output follows its sun; a plant without prices for its
				// resources pays nothing for them.
				Assert.Equal((int)Math.Round(16 * 300 * 5 * DataManager.GetSunScaleFactor(450)), profits.Rows.Find(plant)["Profit"]);
				// The mine has no prices set at all, so its profit is DBNull rather than zero.
				Assert.Equal(DBNull.Value, profits.Rows.Find(mine)["Profit"]);
				// These are the three player stations added above.
				Assert.Equal("3", roster.Controls.Find("stationCountTextBox", true)[0].Text);
			}
		}

		[Fact]
		public void RosterSectorProfitFollowsPricesSetThereAndTheChosenRow()
		{
			Universe.Load();
			int bogas = Add("0000", "boron_BOGAS", false);
			int fab = Add("0102", "argon_CRYSTAL", false);
			// Only the fab's output price is set here; the dialog opened by the double click
			// supplies the rest.
			Price(bogas, "14002", 60);
			Price(fab, "16001", 1500);
			using (FactoryRosterDlg roster = new FactoryRosterDlg())
			{
				roster.Show();
				Application.DoEvents();
				DataGrid grid = (DataGrid)roster.Controls.Find("playerStationGrid", true)[0];
				Control sectorProfit = roster.Controls.Find("sectorProfitTextBox", true)[0];
				// Rows by sector name: Kingdom End, then Power Circle. A double click on the fab
				// asks its prices; the dialog's OK fills the missing ones.
				Rectangle fabCell = grid.GetCellBounds(1, 0);
				// Both the current row and the mouse position given to MouseDown point at the fab
				// before the handlers run.
				grid.CurrentRowIndex = 1;
				Universe.Accept(typeof(PriceSelectorDlg));
				typeof(FactoryRosterDlg).GetMethod("playerStationGrid_MouseDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(roster, new object[] { grid, new MouseEventArgs(MouseButtons.Left, 2, fabCell.X + 2, fabCell.Y + 2, 0) });
				typeof(FactoryRosterDlg).GetMethod("playerStationGrid_DoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(roster, new object[] { grid, EventArgs.Empty });
				DataView rows = (DataView)grid.DataSource;
				// The 680 matches the fully priced fab in RosterWorksOutProfitFromThePricesSet, so
				// the dialog's prices yield the same profit.
				Assert.Equal(680, rows[1]["Profit"]);
				// The grid is bound again on its first row; each sector has one station.
				Assert.Equal(((int)rows[0]["Profit"]).ToString("#,0"), sectorProfit.Text);
				// A click on the fab's row, as the mouse gives it to the grid.
				MouseEventArgs click = new MouseEventArgs(MouseButtons.Left, 1, fabCell.X + 2, fabCell.Y + 2, 0);
				// OnMouseDown and OnMouseUp are called by reflection so the grid handles the click
				// as it would from the mouse, moving its current row to the fab.
				typeof(DataGrid).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, new object[] { click });
				typeof(DataGrid).GetMethod("OnMouseUp", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, new object[] { click });
				Assert.Equal("680", sectorProfit.Text);
			}
		}

		[Fact]
		public void PriceSelectorKeepsPricesWithinEachWaresRange()
		{
			Universe.Load();
			int fab = Add("0102", "argon_CRYSTAL", false);
			Price(fab, "16001", 5000);
			Price(fab, "15001", 300);
			using (PriceSelectorDlg prices = new PriceSelectorDlg("Your Crystal Fab", fab, 1, 1.0))
			{
				Universe.Accept(typeof(PriceSelectorDlg));
				Assert.Equal(DialogResult.OK, prices.ShowDialog());
			}
			// OK pulls the out-of-range 5000 back to 1500, keeps 300, and gives the unpriced ware
			// 11000 a price of 16.
			Assert.Equal(1500, PriceOf(fab, "16001"));
			Assert.Equal(300, PriceOf(fab, "15001"));
			Assert.Equal(16, PriceOf(fab, "11000"));
		}

		[Fact]
		public void StationCalcWorksOutTheChosenTypesProfit()
		{
			Universe.Load();
			using (StationCalcDlg calc = new StationCalcDlg())
			{
				// BoGas: 60 x 45 units, less 16 x 300 for energy and 30 x 60 for plankton.
				Assert.Equal(string.Format("{0} Cr", (2700.0 - 4800 - 1800).ToString("N")), calc.Controls.Find("profitLabel", true)[0].Text);
			}
		}
	}
}
