/*
 * Checks two windows right after they first show: the main window on the installed base universe,
 * and the About dialog's scrolling credits, whose private timer is read by reflection.
 */
using System;
using System.Data;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace SectorPlanner.Tests
{
	public class StartTests
	{
		[Fact]
		public void MainWindowStartsOnTheStartSectorWithItsUsage()
		{
			Universe.Install();
			using (MainForm form = new MainForm())
			{
				form.Show();
				// DoEvents processes pending messages so the sector details are filled before they
				// are read.
				Application.DoEvents();
				Assert.Equal("Kingdom End", form.Controls.Find("sectorDetailsGroupBox", true)[0].Text);
				Assert.Equal("100", form.Controls.Find("sunTextBox", true)[0].Text);
				Assert.Equal("Boron Kingdom", form.Controls.Find("raceTextBox", true)[0].Text);
				Assert.Equal("3", form.Controls.Find("numStationsTextBox", true)[0].Text);
				DataGrid usage = (DataGrid)form.Controls.Find("resourceGrid", true)[0];
				Assert.Equal(4, ((DataTable)usage.DataSource).Rows.Count);
			}
		}

		[Fact]
		public void AboutRunsItsCreditsAndStopsThemWhenClosed()
		{
			// Declared outside the using block so the timer can still be checked after the dialog
			// is disposed.
			System.Timers.Timer credits;
			using (AboutDlg about = new AboutDlg())
			{
				about.Show();
				Application.DoEvents();
				Control pane = about.Controls.Find("scroll", true)[0];
				credits = (System.Timers.Timer)pane.GetType().GetField("scrollTimer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(pane);
				Assert.True(credits.Enabled);
			}
			Assert.False(credits.Enabled);
		}
	}
}
