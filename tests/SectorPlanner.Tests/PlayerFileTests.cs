/*
 * Checks how player files are saved, loaded, upgraded and refused, and how the title bar and the
 * discard and quit prompts follow the Modified state. Tests add player stations straight through
 * DataManager, queue dialog answers with Universe.Answer and read the recorded texts from
 * Universe.Messages. Where one test checks several messages, the indexes count from the last
 * Messages.Clear.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace SectorPlanner.Tests
{
	public class PlayerFileTests
	{
		/// <summary>
		/// Passes views over the whole station and station ware tables and false for the last flag;
		/// the returned int is the new station's key, which Rows.Find accepts.
		/// </summary>
		static int AddPlayerStation(string sectorId, string type)
		{
			return DataManager.AddSectorFactory(sectorId, new DataView(DataManager.GetTable("SectorFactories")), new DataView(DataManager.GetTable("FactoryResources")), type, false);
		}

		[Fact]
		public void TitleFollowsSaveAndOpenAtStartBringsTheFileBack()
		{
			string file = Path.GetTempFileName();
			using (MainForm form = Universe.Start())
			{
				AddPlayerStation("0000", "boron_PLANKTON");
				// An unsaved change adds " *" to the title; saving replaces it with the file path.
				Assert.EndsWith(" *", form.Text);
				DataManager.SavePlayerXmlFile(file);
				Assert.Equal("X3: Sector Planner - " + file, form.Text);
			}
			using (MainForm form = Universe.Start())
			{
				// The reloaded file adds the player station to the 3 base ones, giving 4.
				form.LoadXml(file);
				Assert.Equal("X3: Sector Planner - " + file, form.Text);
				Assert.Equal("4", form.Controls.Find("numStationsTextBox", true)[0].Text);
			}
			File.Delete(file);
		}

		[Fact]
		public void NewAndExitAskFirstAndNoKeepsTheChanges()
		{
			using (MainForm form = Universe.Start())
			{
				AddPlayerStation("0000", "boron_PLANKTON");
				// Cleared so that the New prompt is Messages[0] and the quit prompt Messages[1].
				Universe.Messages.Clear();

				// Answering No to discard keeps the added station, so sector 0000 still has 4.
				Universe.Answer(DialogResult.No);
				Universe.Menu(form, "&File", "New").PerformClick();
				Assert.Equal(string.Format(Localization.GetApplicationString("MB.DiscardQuery"), DataManager.FileName), Universe.Messages[0]);
				Assert.Equal(4, DataManager.GetTable("Sector").Rows.Find("0000").GetChildRows("SectorSectorFactories").Length);

				Universe.Answer(DialogResult.No);
				// No to the quit prompt keeps the form open.
				form.Close();
				Assert.Equal(string.Format(Localization.GetApplicationString("MB.QuitQuery"), DataManager.FileName), Universe.Messages[1]);
				Assert.True(form.Visible);

				Universe.Answer(DialogResult.Yes);
				// Yes discards the changes: back to 3 stations and Modified false.
				Universe.Menu(form, "&File", "New").PerformClick();
				Assert.Equal(3, DataManager.GetTable("Sector").Rows.Find("0000").GetChildRows("SectorSectorFactories").Length);
				Assert.False(DataManager.Modified);
			}
		}

		[Fact]
		public void OldPlayerFilesAreUpgraded()
		{
			string file = Path.GetTempFileName();
			DataTable sectors = DataManager.GetTable("Sector");

			// 1.10 kept a sector's visibility in a row without a description.
			Universe.Load();
			sectors.Rows.Find("0300")["Visible"] = true;
			sectors.Rows.Find("0300")["Description"] = DBNull.Value;
			// Stamping an old version before saving makes the load take the upgrade path.
			DataManager.SetConfigParam("Version", "string", "1.10");
			DataManager.SavePlayerXmlFile(file);
			Universe.Messages.Clear();
			// The OK answers the upgrade message that the load shows.
			Universe.Answer(DialogResult.OK);
			DataManager.LoadPlayerXmlFile(Universe.BaseFile, file);
			Assert.Equal(Localization.GetApplicationString("MB.FileUpgradedOK"), Universe.Messages[0]);
			Assert.True((bool)sectors.Rows.Find("0300")["Visible"]);
			Assert.Equal("Menelaus' Paradise", sectors.Rows.Find("0300")["Description"]);
			Assert.Equal("1.20", DataManager.GetConfigParamAsString("Version"));
			Assert.True(DataManager.Modified);

			// 1.00 had player stations with one primary resource each, and wares that their type
			// no longer has.
			Universe.Load();
			AddPlayerStation("0001", "argon_ORE");
			int mine = AddPlayerStation("0203", "teladi_SIL");
			// Both rows leave the id null for auto numbering; Type 3 is given and Price left null.
			DataManager.GetTable("FactoryResources").Rows.Add(new object[] { null, mine, "16002", 3, null });
			DataManager.GetTable("FactoryResources").Rows.Add(new object[] { null, mine, "17001", 3, null });
			DataManager.SetConfigParam("Version", "string", "1.00");
			DataManager.SavePlayerXmlFile(file);
			Universe.Answer(DialogResult.OK);
			DataManager.LoadPlayerXmlFile(Universe.BaseFile, file);
			// One message from each upgrade since the last Clear, so 2.
			Assert.Equal(2, Universe.Messages.Count);
			Assert.Equal(2, DataManager.GetTable("SectorFactories").Select("NPC = false").Length);
			// After the upgrade the mine has 2 ware rows.
			Assert.Equal(2, DataManager.GetTable("SectorFactories").Rows.Find(mine).GetChildRows("SectorFactoriesFactoryResources").Length);
			Assert.Equal("1.20", DataManager.GetConfigParamAsString("Version"));
			File.Delete(file);
		}

		[Fact]
		public void StatsImportReportsABadLineAndGoesOn()
		{
			string file = Path.GetTempFileName();
			// Lines one and three are reported as bad; the import goes on past them, and
			// KhaakInvaded ends up set.
			File.WriteAllLines(file, new string[] { "sr-x-0-1", "sr-0-0-1", "st", "sr-1-0-0" });
			using (MainForm form = Universe.Start())
			{
				Universe.Messages.Clear();
				// One OK is queued for each bad line.
				Universe.Answer(DialogResult.OK);
				Universe.Answer(DialogResult.OK);
				DataManager.LoadPlayerStatsFile(Universe.BaseFile, file);
				Assert.EndsWith(" : sr-x-0-1", (string)Universe.Messages[0]);
				Assert.EndsWith(" : st", (string)Universe.Messages[1]);
				Assert.True(DataManager.GetConfigParamAsBool("KhaakInvaded"));
				// Changes after the import are passed on again.
				AddPlayerStation("0000", "boron_PLANKTON");
				Assert.EndsWith(" *", form.Text);
			}
			File.Delete(file);
		}

		[Fact]
		public void UnknownVersionsAndFilesThatAreNotBzip2AreRefused()
		{
			string file = Path.GetTempFileName();
			Universe.Load();
			DataManager.GetTable("Sector").Rows.Find("0300")["Visible"] = true;
			DataManager.SetConfigParam("Version", "string", "0.90");
			DataManager.SavePlayerXmlFile(file);
			Universe.Messages.Clear();
			Universe.Answer(DialogResult.OK);
			DataManager.LoadPlayerXmlFile(Universe.BaseFile, file);
			// Version 0.90 is refused, and sector 0300 stays hidden although it was saved as
			// visible.
			Assert.Equal("Cannot convert from file version 0.90", Universe.Messages[0]);
			Assert.False(DataManager.SectorVisible(3, 0));

			// Plain text in place of the packed file makes the load return false.
			File.WriteAllText(file, "not a player file");
			using (MainForm form = Universe.Start())
			{
				Universe.Answer(DialogResult.OK);
				Assert.False(DataManager.LoadPlayerXmlFile(Universe.BaseFile, file));
				// The message is Messages[1] because the 0.90 message was not cleared; StartsWith
				// with an empty argument matches only while the placeholder ends the template.
				Assert.StartsWith(string.Format(Localization.GetApplicationString("MB.FileCannotLoad"), ""), (string)Universe.Messages[1]);
				// Changes after the refused file are passed on again.
				AddPlayerStation("0000", "boron_PLANKTON");
				Assert.EndsWith(" *", form.Text);
			}
			File.Delete(file);
		}
	}
}
