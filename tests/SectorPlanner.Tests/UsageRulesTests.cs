/*
 * Checks sector resource usage and jump-range sector lookup against the loaded universe data. Each
 * test loads the universe and may edit a row or add a factory through DataManager. It then reads
 * either the per-ware ResourceUsage entries that CalculateSectorResourceUsage writes into a
 * Hashtable, or the sector IDs that FindSectors returns.
 */
using System;
using System.Collections;
using System.Data;
using Xunit;

namespace SectorPlanner.Tests
{
	public class UsageRulesTests
	{
		/// <summary>
		/// Runs the calculation for one sector into a fresh table and returns that ware's entry, or
		/// null when the sector neither uses nor makes it.
		/// </summary>
		static ResourceUsage In(int x, int y, string ware, bool docks, bool suns)
		{
			Hashtable usage = new Hashtable();
			SectorsInJumps.CalculateSectorResourceUsage(x, y, 0, usage, docks, suns);
			return (ResourceUsage)usage[ware];
		}

		[Fact]
		public void SecondaryResourcesCountAThirdWhenLowTechAndASixthOtherwise()
		{
			Universe.Load();
			// Queen's Space: the chip plant uses crystals as a high tech secondary resource, the
			// power plant as its primary one.
			Assert.Equal(-1 - 1.0 / 6, In(2, 0, "16001", false, false).Usage, 6);
			Assert.Equal(1.2, In(2, 0, "16002", false, false).Produced, 6);
			// Herron's Nebula: the cattle ranch uses plankton, a low tech ware.
			Assert.Equal(-1.0 / 3, In(0, 1, "13002", false, false).Usage, 6);
			Assert.False(In(0, 1, "13002", false, false).IsProduced);
		}

		[Fact]
		public void MinesProduceByTheirYield()
		{
			Universe.Load();
			Assert.Equal(24.0 / 15, In(0, 1, "15000", false, false).Produced, 6);
			Assert.Equal(96.0 / 59, In(1, 0, "15001", false, false).Produced, 6);

			DataRow mine = DataManager.GetTable("SectorFactories").Rows.Find(9);
			// A yield of 10 lowers the output from 24/15 to 24/55, and a null yield falls back to
			// 1.0.
			mine["Yield"] = 10;
			Assert.Equal(24.0 / 55, In(0, 1, "15000", false, false).Produced, 6);
			mine["Yield"] = DBNull.Value;
			Assert.Equal(1.0, In(0, 1, "15000", false, false).Produced, 6);
		}

		[Fact]
		public void OnlyPlayerPowerPlantsFollowTheSunAndOnlyWhenAsked()
		{
			Universe.Load();
			DataManager.AddSectorFactory("0201", new DataView(DataManager.GetTable("SectorFactories")), new DataView(DataManager.GetTable("FactoryResources")), "argon_POWER", false);

			Assert.Equal(6 + 5.0, In(2, 1, "11000", false, false).Produced, 6);
			// Only the added player plant's 5 is scaled by the factor for 450, and the 6 stays as
			// it is.
			Assert.Equal(6 + 5 * DataManager.GetSunScaleFactor(450), In(2, 1, "11000", false, true).Produced, 6);
		}

		[Fact]
		public void DocksCountOnlyWhenAsked()
		{
			Universe.Load();
			Assert.Equal(5.0, In(1, 1, "11000", false, false).Usage, 6);
			// Counting docks lowers the energy balance by a third and adds ware 15000, which is
			// absent otherwise.
			Assert.Equal(5 - 1.0 / 3, In(1, 1, "11000", true, false).Usage, 6);
			Assert.Null(In(1, 1, "15000", false, false));
			Assert.NotNull(In(1, 1, "15000", true, false));
		}

		[Fact]
		public void NpcStationsAreLeftOutWhenNotIncluded()
		{
			Universe.Load();
			DataManager.AddSectorFactory("0000", new DataView(DataManager.GetTable("SectorFactories")), new DataView(DataManager.GetTable("FactoryResources")), "boron_PLANKTON", false);
			DataManager.IncludeNPC = false;

			Hashtable usage = new Hashtable();
			SectorsInJumps.CalculateSectorResourceUsage(0, 0, 0, usage, true, false);
			// With NPC stations left out, only the added plankton farm remains, giving its output
			// and its energy need.
			Assert.Equal(2, usage.Count);
			Assert.Equal(1.0, ((ResourceUsage)usage["13002"]).Produced, 6);
			Assert.Equal(-1.0, ((ResourceUsage)usage["11000"]).Usage, 6);
		}

		[Fact]
		public void GatesAreFollowedForTheJumpsAndHiddenSectorsSkipped()
		{
			Universe.Load();
			Assert.Equal(new string[] { "0100", "0200" }, Ids(SectorsInJumps.FindSectors(2, 0, 1)));
			Assert.Equal(new string[] { "0000", "0100", "0101", "0200" }, Ids(SectorsInJumps.FindSectors(2, 0, 2)));
			Assert.Empty(SectorsInJumps.FindSectors(3, 0, 1));

			// Making sector 0300 visible adds it to the one-jump result.
			DataManager.GetTable("Sector").Rows.Find("0300")["Visible"] = true;
			Assert.Equal(new string[] { "0100", "0200", "0300" }, Ids(SectorsInJumps.FindSectors(2, 0, 1)));
		}

		static string[] Ids(Hashtable sectors)
		{
			// The keys are sorted so the comparison does not depend on Hashtable order.
			string[] ids = new string[sectors.Count];
			sectors.Keys.CopyTo(ids, 0);
			Array.Sort(ids);
			return ids;
		}
	}
}
