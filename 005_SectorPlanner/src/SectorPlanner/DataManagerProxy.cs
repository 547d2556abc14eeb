/*
 * Gives plugins the SPPluginInterface.IDataManager object they need by wrapping the static
 * DataManager members. Each member forwards its arguments and result unchanged, and the proxy
 * keeps no state of its own.
 */
using System.Windows.Forms;
using System.Data;
using System.Drawing;
using SectorPlanner;

namespace SectorPlanner
{
	/// <summary>
	/// Summary description for DataManagerProxy.
	/// </summary>
	public class DataManagerProxy : SPPluginInterface.IDataManager 
	{

		public DataTable GetTable(string tableName)
		{
			return DataManager.GetTable(tableName);
		}

		public string MakeKeyFromName(string name)
		{
			return DataManager.MakeKeyFromName(name);
		}

		public string MakeResourceKey(int mainType, int subType)
		{
			return DataManager.MakeResourceKey(mainType,subType);
		}

		public string MakeSectorKeyFromLocation(int x, int y)
		{
			return DataManager.MakeSectorKeyFromLocation(x,y);
		}

		public void SuspendEvents()
		{
			DataManager.SuspendEvents();
		}

		public void ResumeEvents()
		{
			DataManager.ResumeEvents();
		}

		public Color GetRaceColour(string raceId)
		{
			return DataManager.GetRaceColour(raceId);
		}

		/// <summary>
		/// Plugins can only read Modified and FileName here, because the proxy offers no setters.
		/// </summary>
		public bool Modified
		{
			get
			{
				return DataManager.Modified;
			}
		}

		public string FileName
		{
			get
			{
				return DataManager.FileName;
			}
		}
	}
}
