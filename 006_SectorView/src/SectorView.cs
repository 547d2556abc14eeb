/*
 * Hooks a sector map dialog into the host as a sector plugin: Initialize builds one dialog, each
 * PerformAction reuses it to load and modally show the given sector, and Dispose frees it.
 */
using System;
using SPPluginInterface;

namespace SectorView
{
	public class SectorView : APluginBase
	{
		private frmSectorView dlg;
		/// <summary>
		/// Fixed value, so UUID reports the same identifier every time.
		/// </summary>
		private System.Guid uuid = new System.Guid("59A4352B-76A6-4380-A985-57B17B61586E");

		public override void Initialize()
		{
			dlg = new frmSectorView();
		}

		/// <summary>
		/// Needs Initialize first, since dlg stays null until then; the host's data manager
		/// supplies the sector data.
		/// </summary>
		public override void PerformAction(string sectorId)
		{
			dlg.ViewSector(sectorId, base.Host.DataManager);
			dlg.Icon = base.Host.MainWindow.Icon;
			dlg.ShowDialog(Host.MainWindow);
		}

		public override void Dispose()
		{
			dlg.Dispose();
		}

		public override string Name
		{
			get
			{
				return "Sector View";
			}
		}

		public override string Author
		{
			get
			{
				return "Syreria";
			}
		}

		public override string Description
		{
			get
			{
				return "Sector view displays an in game like map of the sector showing positions of stations and gates.";
			}
		}

		public override string MenuText
		{
			get
			{
				return "Sector View...";
			}
		}

		public override System.Guid UUID
		{
			get
			{
				return this.uuid;
			}
		}

		public override PluginType Type
		{
			get
			{
				return PluginType.ptSector;
			}
		}
	}
}
