/*
 * Exercises the search dialogs on a freshly loaded base universe. Each test opens a dialog, fills
 * controls found by name, and lets Universe.Accept press OK once the modal dialog appears.
 * Find-mode results are read back from the FindProductDlg's SearchDlg grid as sorted "Sector:
 * Station" strings. Need, supply and demand lists come from a GreatestNeedDlg whose grid Calculate
 * fills.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Xunit;

namespace SectorPlanner.Tests
{
	public class SearchTests
	{
		/// <summary>
		/// Finds a ware as Edit > Find Product does and gives the sectors and stations listed.
		/// </summary>
		static string[] Find(string ware, bool docks)
		{
			using (FindProductDlg find = new FindProductDlg("Find", true, FindProductDlg.FindType.ftFind))
			{
				ComboBox products = (ComboBox)find.Controls.Find("productComboBox", true)[0];
				// FindStringExact returns -1 for a ware that is not in the list, which leaves
				// nothing selected.
				products.SelectedIndex = products.FindStringExact(ware);
				((CheckBox)find.Controls.Find("searchDocksCheck", true)[0]).Checked = docks;
				// Accept must be queued before ShowDialog, since ShowDialog blocks until the
				// queued answer closes the dialog.
				Universe.Accept(typeof(FindProductDlg));
				Assert.Equal(DialogResult.OK, find.ShowDialog());
				using (Form results = find.SearchDlg)
				{
					DataTable found = (DataTable)((DataGrid)results.Controls.Find("resultsGrid", true)[0]).DataSource;
					string[] rows = new string[found.Rows.Count];
					for (int i = 0; i < rows.Length; i++)
						rows[i] = found.Rows[i]["SectorName"] + ": " + found.Rows[i]["Name"];
					// Sorting makes the expected arrays independent of the grid's own row order.
					Array.Sort(rows);
					return rows;
				}
			}
		}

		static DataTable Calculate(GreatestNeedDlg dialog)
		{
			// The dialog is shown first because Button.PerformClick only raises Click on a button
			// that can be selected, which needs a visible form.
			dialog.Show();
			((Button)dialog.Controls.Find("calculateBtn", true)[0]).PerformClick();
			// ToTable copies the view in its current sort and filter, so row 0 is the first row
			// the user would see.
			return ((DataView)((DataGrid)dialog.Controls.Find("greatestNeedGrid", true)[0]).DataSource).ToTable();
		}

		[Fact]
		public void FindProductListsTheVisibleSellersAndDocksOnlyWhenAsked()
		{
			Universe.Load();
			// An NPC ore mine is added in sector 0304 before any search runs, and the expected
			// lists are taken with it in place.
			DataManager.AddSectorFactory("0304", new DataView(DataManager.GetTable("SectorFactories")), new DataView(DataManager.GetTable("FactoryResources")), "argon_ORE", true);

			Assert.Equal(new string[] { "Herron's Nebula: Ore Mine", "Three Worlds: Ore Mine" }, Find("Ore", false));
			// With docks included, three trading stations join the two ore mines.
			Assert.Equal(new string[] { "Argon Prime: Trading Station", "Ceo's Buckzoid: Trading Station", "Herron's Nebula: Ore Mine", "Paranid Prime: Trading Station", "Three Worlds: Ore Mine" }, Find("Ore", true));
			Assert.Empty(Find("Nividium", false));
		}

		[Fact]
		public void LocateSectorOffersTheVisibleSectorsByName()
		{
			Universe.Load();
			using (LocateSectorDlg locate = new LocateSectorDlg())
			{
				ComboBox sectors = (ComboBox)locate.Controls.Find("sectorComboBox", true)[0];
				// The combo offers only the visible sectors, so a hidden one such as Menelaus'
				// Paradise gives -1.
				Assert.Equal(13, sectors.Items.Count);
				Assert.Equal(-1, sectors.FindStringExact("Menelaus' Paradise"));
				sectors.SelectedIndex = sectors.FindStringExact("Family Whi");
				Universe.Accept(typeof(LocateSectorDlg));
				Assert.Equal(DialogResult.OK, locate.ShowDialog());
				// SectorID gives the id behind the chosen name, here 0303 for Family Whi.
				Assert.Equal("0303", locate.SectorID);
			}
		}

		[Fact]
		public void GreatestNeedsListEachSectorsLargestDeficitFirst()
		{
			Universe.Load();
			using (GreatestNeedDlg needs = new GreatestNeedDlg(GreatestNeedDlg.SupplyType.stGreatestNeeds, "", ""))
			{
				DataTable rows = Calculate(needs);
				Assert.Equal(10, rows.Rows.Count);
				// Rows run from the largest deficit, so -2 comes first and -1 last.
				Assert.Equal(-2.0, rows.Rows[0]["Qty"]);
				Assert.Equal(-1.0, rows.Rows[rows.Rows.Count - 1]["Qty"]);
				// The apostrophe is doubled to escape it inside the Select filter, and Single
				// checks that the sector and ware pair appears once.
				Assert.Single(rows.Select("Sector = 'Queen''s Space' AND Resource = 'BoGas'"));
			}
			using (GreatestNeedDlg supply = new GreatestNeedDlg(GreatestNeedDlg.SupplyType.stGreatestSupply, "", ""))
			{
				DataTable rows = Calculate(supply);
				Assert.Single(rows.Select("Sector = 'Herron''s Nebula' AND Resource = 'Ore'"));
				Assert.Single(rows.Select("Sector = 'Kingdom End' AND Resource = 'Energy Cells' AND Qty = 5"));
			}
		}

		[Fact]
		public void DemandByProductListsTheSectorsUsingTheWare()
		{
			Universe.Load();
			using (FindProductDlg find = new FindProductDlg("Find Greatest Demand", true, FindProductDlg.FindType.ftDemand))
			{
				ComboBox products = (ComboBox)find.Controls.Find("productComboBox", true)[0];
				Assert.Equal(-1, products.FindStringExact("Nividium"));
				products.SelectedIndex = products.FindStringExact("Crystals");
				Universe.Accept(typeof(FindProductDlg));
				// The result is not checked here, and the cast below throws unless SearchDlg is a
				// GreatestNeedDlg in demand mode.
				find.ShowDialog();
				using (GreatestNeedDlg demand = (GreatestNeedDlg)find.SearchDlg)
				{
					DataTable rows = Calculate(demand);
					Assert.Equal("Queen's Space", rows.Rows[0]["Sector"]);
					// Both sides are rounded to two places: -1 - 1/6 is about -1.1667, so Qty must
					// round to -1.17.
					Assert.Equal(Math.Round(-1 - 1.0 / 6, 2), Math.Round((double)rows.Rows[0]["Qty"], 2));
					Assert.Equal(6, rows.Rows.Count);
				}
			}
		}
	}
}
