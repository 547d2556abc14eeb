/*
 * Holds one sector's id, name, race, map position, sun value, gates and per-resource usage. The
 * constructor reads each of the sector's gates from the Gates table.
 */
using System.Data;

namespace SectorPlanner
{
	/// <summary>
	/// Summary description for SectorRoute.
	/// </summary>
	public class SectorRoute
	{
		public SectorRoute(string sectorId, string name, string raceId, int X, int Y, int sun )
		{
			SectorId = sectorId;
			this.X = X;
			this.Y = Y;
			Gates = new System.Collections.ArrayList();
			Name = name;
			RaceId = raceId;
			Sun = sun;

			DataRow[] rows = DataManager.GetTable("Gates").Select("SectorId = '" + sectorId + "'");
			for ( int i = 0; i < rows.Length; i++ )
			{
				Gates.Add( new SectorGate((int)rows[i]["X"], (int)rows[i]["Y"]) );
			}
			this.ResourceUsage = new System.Collections.Hashtable();
		}
		public string			SectorId;
		public string			Name;
		public string			RaceId;
		public int				X;
		public int				Y;
		public int				Sun;
		public System.Collections.ArrayList Gates;
		/// <summary>
		/// Keyed by resource id; each value is a ResourceUsage that SectorsInJumps fills.
		/// </summary>
		public System.Collections.Hashtable ResourceUsage;
	}
}
