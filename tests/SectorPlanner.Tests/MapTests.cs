/*
 * Drives the main window through the map, the sector details and the ware usage grid. Each test
 * opens a fresh MainForm with Universe.Start, then works it by control names, menu captions or,
 * where needed, private members found by reflection. Every check is made on what the form shows:
 * map tiles, text boxes and the grid's DataTable.
 */
using System;
using System.Data;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace SectorPlanner.Tests
{
	public class MapTests
	{
		/// <summary>
		/// Find searches nested controls; [0] throws if no grid of that name exists.
		/// </summary>
		static DataTable Usage(Form form)
		{
			return (DataTable)((DataGrid)form.Controls.Find("resourceGrid", true)[0]).DataSource;
		}

		[Fact]
		public void MapShowsVisibleSectorsWithGatesJumpsAndDocks()
		{
			using (MainForm form = Universe.Start())
			{
				// In the starting data sector 0000 has gates only to the east and south, and an
				// equipment dock.
				Sector start = Universe.OnMap(form, "0000");
				Assert.True(start.Visible);
				Assert.Equal(DataManager.GetRaceColour("boron"), start.BackColor);
				Assert.True(start.EastGate && start.SouthGate && !start.NorthGate && !start.WestGate);
				Assert.True(start.HasEquipmentDock);
				Assert.True(Universe.OnMap(form, "0101").HasDock && Universe.OnMap(form, "0101").HasShipyard);
				Assert.True(Universe.OnMap(form, "0303").HasPirateBase);
				// 0300 starts hidden; the explore test later reveals it.
				Assert.False(Universe.OnMap(form, "0300").Visible);

				// Hidden long jump controls stay in the panel, so only visible ones are counted.
				int jumps = 0;
				foreach (Control control in form.Controls.Find("mapPanel", true)[0].Controls)
				{
					if (control is SectorLongJump && control.Visible)
						jumps++;
				}
				Assert.Equal(2, jumps);
			}
		}

		[Fact]
		public void SelectingASectorShowsItsDetailsAndUsageWithinTheJumps()
		{
			using (MainForm form = Universe.Start())
			{
				Universe.Select(form, "0101");
				Assert.Equal("Argon Prime", form.Controls.Find("sectorDetailsGroupBox", true)[0].Text);
				Assert.Equal("Argon Federation", form.Controls.Find("raceTextBox", true)[0].Text);
				Assert.Equal("4", form.Controls.Find("numStationsTextBox", true)[0].Text);
				Assert.True(((CheckBox)form.Controls.Find("northGateCheck", true)[0]).Checked);
				// Four wares with only the selected sector counted.
				Assert.Equal(4, Usage(form).Rows.Count);

				((NumericUpDown)form.Controls.Find("sectorUpDown", true)[0]).Value = 1;
				Assert.Equal(9, Usage(form).Rows.Count);
				Assert.Equal(11.0, (double)Usage(form).Select("ResourceId = '11000'")[0]["Produced"]);
				((CheckBox)form.Controls.Find("docksCheckBox", true)[0]).Checked = true;
				// Ticking docksCheckBox changes the produced figure for this ware from 11.0 to
				// 10.67; Equal compares these doubles exactly.
				Assert.Equal(10.67, (double)Usage(form).Select("ResourceId = '11000'")[0]["Produced"]);
			}
		}

		[Fact]
		public void UsageMenuFiltersOnTheChosenWareAndClearsTheFilter()
		{
			using (MainForm form = Universe.Start())
			{
				DataGrid grid = (DataGrid)form.Controls.Find("resourceGrid", true)[0];
				CurrencyManager cm = (CurrencyManager)form.BindingContext[grid.DataSource];
				// Position 2 makes the third row current; its ware is read first so it can be
				// compared after filtering.
				cm.Position = 2;
				string ware = (string)((DataView)cm.List)[2]["Resource"];

				// The first menu item filters the view to the current ware, leaving one row; the
				// second clears the filter, and the view returns to its 4 rows.
				grid.ContextMenu.MenuItems[0].PerformClick();
				Assert.Equal(1, cm.Count);
				Assert.Equal(ware, ((DataView)cm.List)[0]["Resource"]);
				grid.ContextMenu.MenuItems[1].PerformClick();
				Assert.Equal(4, cm.Count);
			}
		}

		[Fact]
		public void ExploreThroughAGateShowsTheSectorBehindIt()
		{
			using (MainForm form = Universe.Start())
			{
				Universe.Select(form, "0200");
				// The context menu is a private field, so it is read by reflection.
				ContextMenu menu = (ContextMenu)typeof(MainForm).GetField("sectorContextMenu", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
				MenuItem explore = menu.MenuItems[0];
				// From 0200 the first explore entry is disabled, and the second reveals 0300,
				// marks it visible in the data and sets Modified.
				Assert.False(explore.MenuItems[0].Enabled);

				explore.MenuItems[1].PerformClick();
				Assert.True(Universe.OnMap(form, "0300").Visible);
				Assert.True(DataManager.SectorVisible("0300"));
				Assert.True(DataManager.Modified);
			}
		}

		[Fact]
		public void ZoomStopsAtItsLimitsAndToolbarAndDockIconsHide()
		{
			using (MainForm form = Universe.Start())
			{
				Sector start = Universe.OnMap(form, "0000");
				MenuItem zoomIn = Universe.Menu(form, "&View", "Zoom In");
				MenuItem zoomOut = Universe.Menu(form, "&View", "Zoom Out");
				// Ten clicks run past the limit, so the item ends up disabled and the tile size
				// stops within the range.
				for (int i = 0; i < 10; i++)
					zoomIn.PerformClick();
				Assert.False(zoomIn.Enabled);
				Assert.InRange(start.Width, 90, 110);

				// Zoom 100% returns a tile to 60 pixels whatever the zoom was before.
				Universe.Menu(form, "&View", "Zoom 100%").PerformClick();
				Assert.Equal(60, start.Width);
				for (int i = 0; i < 10; i++)
					zoomOut.PerformClick();
				Assert.False(zoomOut.Enabled);
				Assert.InRange(start.Width, 25, 30);

				Universe.Menu(form, "&View", "Toolbar").PerformClick();
				Assert.False(form.Controls.Find("toolBar1", true)[0].Visible);
				Assert.True(start.DisplayShipyards);
				Universe.Menu(form, "&View", "Shipyard Locations").PerformClick();
				Assert.False(start.DisplayShipyards);
			}
		}

		[Fact]
		public void LeavingOutNpcStationsEmptiesTheUsageAndRedrawKeepsTheMap()
		{
			using (MainForm form = Universe.Start())
			{
				MenuItem includeNpc = Universe.Menu(form, "&Tools", "Include NPC Stations");
				// Leaving out NPC stations leaves no usage rows for the start sector; clicking
				// again brings back the 4.
				includeNpc.PerformClick();
				Assert.Equal(0, Usage(form).Rows.Count);
				includeNpc.PerformClick();
				Assert.Equal(4, Usage(form).Rows.Count);

				Universe.Menu(form, "&Tools", "Redraw Universe").PerformClick();
				Assert.True(Universe.OnMap(form, "0000").Visible);
			}
		}
	}
}
