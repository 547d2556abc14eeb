/*
 * Checks DataManager's view of the base universe: the start sector and its gates, the resource
 * usage summed over the sectors within a jump count, and the round trip of player changes through
 * a player file laid over a fresh base load.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using Xunit;

namespace SectorPlanner.Tests
{
	public class UniverseTests
	{
		[Fact]
		public void BaseUniverseHasTheStartSectorAndItsGates()
		{
			Universe.Load();

			DataView sectors = DataManager.GetCurrentView("Sector");
			// DataView.Find needs the view sorted on the column it searches.
			sectors.Sort = "SectorId ASC";
			int start = sectors.Find("0000");
			Assert.True(start >= 0);
			Assert.Equal("Kingdom End", sectors[start]["Name"]);
			DataRow[] gates = sectors[start].Row.GetChildRows("SectorGates");
			Assert.Equal(2, gates.Length);
			foreach (DataRow gate in gates)
			{
				// Each gate's X and Y must name a visible sector.
				Assert.True(DataManager.SectorVisible((int)gate["X"], (int)gate["Y"]));
			}
			Assert.False(DataManager.GetConfigParamAsBool("KhaakInvaded"));
			// A fresh load counts as unmodified.
			Assert.False(DataManager.Modified);
		}

		[Fact]
		public void UsageAddsUpTheStationsWithinTheJumps()
		{
			Universe.Load();
			Hashtable usage = new Hashtable();
			ArrayList bySector = new ArrayList();

			// Returns the number of sectors counted, fills usage with the totals, and adds
			// SectorRoute entries with each sector's own figures to bySector.
			int sectors = SectorsInJumps.CalculateSectorResourceUsageWithCache(0, 0, 1, usage, false, false, new Hashtable(), bySector);

			// Kingdom End, Rolk's Drift and Herron's Nebula: two power plants' worth of energy
			// less four users, and the equipment dock left out.
			Assert.Equal(3, sectors);
			Assert.Equal(1.0, ((ResourceUsage)usage["11000"]).Usage, 6);
			Assert.Equal(96.0 / 59, ((ResourceUsage)usage["15001"]).Produced, 6);
			// 1.2 - 1 - 1/3 comes to about -0.1333.
			Assert.Equal(1.2 - 1 - 1.0 / 3, ((ResourceUsage)usage["13002"]).Usage, 6);
			// The sum is a new object: the start sector's own figures stay as they were.
			foreach (SectorRoute route in bySector)
			{
				if (route.SectorId == "0000")
					Assert.Equal(5.0, ((ResourceUsage)route.ResourceUsage["11000"]).Usage, 6);
			}
		}

		[Fact]
		public void PlayerFileBringsBackVisibilityAndStationsAddedAndDeleted()
		{
			Universe.Load();
			string file = Path.GetTempFileName();
			DataTable sectors = DataManager.GetTable("Sector");
			DataTable stations = DataManager.GetTable("SectorFactories");

			sectors.Rows.Find("0300")["Visible"] = true;
			int added = DataManager.AddSectorFactory("0000", new DataView(stations), new DataView(DataManager.GetTable("FactoryResources")), "boron_PLANKTON", false);
			// Station 2 comes from the base file, and its deletion must survive the save too.
			stations.Rows.Find(2).Delete();
			DataManager.SavePlayerXmlFile(file);

			Universe.Load();
			// Reloading the base undoes all three changes before the player file is applied.
			Assert.False((bool)sectors.Rows.Find("0300")["Visible"]);
			Assert.Null(stations.Rows.Find(added));

			DataManager.LoadPlayerXmlFile(Universe.BaseFile, file);
			Assert.True((bool)sectors.Rows.Find("0300")["Visible"]);
			Assert.Equal("Your Plankton Farm", stations.Rows.Find(added)["Name"]);
			Assert.Equal(2, stations.Rows.Find(added).GetChildRows("SectorFactoriesFactoryResources").Length);
			Assert.Null(stations.Rows.Find(2));
			// Loading a player file makes it the current file name.
			Assert.Equal(file, DataManager.FileName);
			File.Delete(file);
		}
	}
}
