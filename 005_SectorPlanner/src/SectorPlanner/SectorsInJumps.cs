/*
 * Finds the visible sectors reachable from a map position within a number of gate jumps, and
 * totals what their factories produce and consume. FindSectors walks outward one gate at a time,
 * loading sectors from the Sector table into a map of SectorRoute objects as it needs them. The
 * usage calculation queries SectorFactories and FactoryResources only for sectors not yet in the
 * caller's cache. It adds per-sector figures to each SectorRoute's ResourceUsage, then merges them
 * into one total per resource.
 */
using System;
using System.Data;
using SPPluginInterface;

namespace SectorPlanner
{
	/// <summary>
	/// Summary description for SectorsInJumps.
	/// </summary>
	public class SectorsInJumps
	{
		/// <summary>
		/// Loads every visible sector in the square reaching jumps in each direction from (x, y):
		/// x=3, y=5, jumps=2 selects X 1 to 5 and Y 3 to 7. Sectors already in the map are left
		/// alone, so repeated loads never add a key twice.
		/// </summary>
		protected static void LoadSectorHash(System.Collections.Hashtable sectors, int x, int y, int jumps)
		{
			string filter = "X >= {0} and X <= {1} and Y >= {2} and Y <= {3}";
			filter = string.Format(filter, x-jumps, x+jumps, y-jumps, y+jumps );
			DataRow[] rows = DataManager.GetTable("Sector").Select(filter);
			for ( int i = 0; i < rows.Length; i++ )
			{
				if( rows[i]["Visible"] != System.DBNull.Value && (bool) rows[i]["Visible"] )
				{
					string sectorId = (string)rows[i]["SectorId"];
					int X = (int)rows[i]["X"];
					int Y = (int)rows[i]["Y"];

					if ( sectors[sectorId] == null )
					{
						SectorRoute route = new SectorRoute(sectorId, (string)rows[i]["Name"], (string)rows[i]["RaceId"],  X, Y, (int)rows[i]["Sun"]);

						sectors.Add(sectorId, route);
					}
				}
			}
		}


		public static System.Collections.Hashtable FindSectors(int x, int y, int jumps)
		{
			System.Collections.Hashtable sectors = new System.Collections.Hashtable();

			LoadSectorHash(sectors,x,y,jumps);

			System.Collections.Hashtable returnSectors = new System.Collections.Hashtable();

			// Sectors are looked up by two-digit X followed by two-digit Y, so (3, 5) becomes
			// 0305; a sector whose id has another form is not found.
			SectorRoute route = (SectorRoute)sectors[string.Format("{0:00}{1:00}",x,y)];

			// In case the target sector is not visible - No results.
			if ( route == null ) return returnSectors;

			returnSectors.Add(route.SectorId, route);

			System.Collections.ArrayList curSectors = new System.Collections.ArrayList();
			curSectors.Add( route );

			System.Collections.ArrayList nextSectors = new System.Collections.ArrayList();

			// Each pass follows the gates of the sectors first reached in the previous pass. After
			// pass i every visible sector reachable in i jumps is in returnSectors, and with jumps
			// 0 only the start sector is returned.
			for ( int i = 1; i <= jumps; i++ )
			{
				nextSectors.Clear();
				for( int j = 0; j <curSectors.Count; j++)
				{
					foreach ( SectorGate gate in ((SectorRoute)curSectors[j]).Gates )
					{	
						string sectorName = string.Format("{0:00}{1:00}", gate.X, gate.Y );
	
						// First check the visible sectors.
						route = (SectorRoute)sectors[sectorName];
						
						// A sector not yet loaded gets a square of the remaining jumps - i around
						// it, which on the last pass is only the sector itself. A sector still
						// missing after that is not visible and is skipped.
						if ( route == null )
						{
							// if it's not loaded - load it.  
							LoadSectorHash(sectors, gate.X, gate.Y, jumps - i);
							route = (SectorRoute)sectors[sectorName];
							if ( route == null )
							{
								// If it's still null - it's not part of the visible universe so ignore it.
								continue;
							}
						}

						// Only sectors seen for the first time go to the next pass, so gate loops
						// do not revisit sectors.
						if ( returnSectors[route.SectorId] == null )
						{
							returnSectors.Add(route.SectorId, route);
							nextSectors.Add(route);
						}
					}
				}
				// swap the lists
				System.Collections.ArrayList swap = nextSectors;
				nextSectors = curSectors;
				curSectors = swap;
			}
			return returnSectors;
		}
		/// <summary>
		/// Returns 0 for any other resource; for silicon at yield 3 the time is 2400/4+1 = 601,
		/// using integer division.
		/// </summary>
		protected static double GetMineProdTime( string resourceId, int yield )
		{
			double prodTime = 0;

			switch( resourceId )
			{
				case DataManager.Silicon:
					// Time = 2400 / (Yield + 1)
					prodTime = (2400 / (yield + 1)) + 1;
					break;
				case DataManager.Ore:
					// Time = 600 / (Yield + 1)
					prodTime = (600 / (yield + 1)) + 1;
					break;
			}
			return prodTime;
		}
		/// <summary>
		/// Uses a fresh cache and a discarded sector list, so every sector in reach is queried.
		/// </summary>
		public static int CalculateSectorResourceUsage(int x, int y, int jumps, System.Collections.Hashtable resourceUsage, bool includeDocks, bool includeSuns)
		{
			return CalculateSectorResourceUsageWithCache(x, y, jumps, resourceUsage, includeDocks, includeSuns, new System.Collections.Hashtable(), new System.Collections.ArrayList());
		}
		/// <summary>
		/// Returns the number of sectors in reach. Sectors already in cache are not queried again,
		/// and the usage stored on their cached SectorRoute is reused. sectorUsage receives the
		/// cached route of each sector in reach.
		/// </summary>
		public static int CalculateSectorResourceUsageWithCache(int x, int y, int jumps, System.Collections.Hashtable resourceUsage, bool includeDocks, bool includeSuns, System.Collections.Hashtable cache, System.Collections.ArrayList sectorUsage)
		{
			System.Collections.Hashtable sectors = FindSectors(x, y, jumps);
			string sectorFilter = "SectorId IN (";
			bool first = true;
			foreach( SectorRoute rt in sectors.Values )
			{
				if ( !cache.Contains(rt.SectorId) )
				{
					cache[rt.SectorId] = rt;

					if ( !first ) sectorFilter += ",";
					else first = false;

					sectorFilter += "'" + rt.SectorId + "'";
				}
			}
			sectorFilter += ")";

			// If first is still true, every sector was cached, so the query with an empty IN list
			// is skipped.
			if( !first )
			{ 
				DataRow[] rows = DataManager.GetTable("SectorFactories").Select(sectorFilter);
				DataView resCount = new DataView(DataManager.GetTable("FactoryResources"));
				resCount.Sort = "FactoryId";

				for ( int i = 0; i < rows.Length; i++ )
				{
					// Exclude all the factories marked as excluded.
					if ( rows[i]["Exclude"] == System.DBNull.Value || (bool)rows[i]["Exclude"] == false )
					{
						// Exclude all the races marked as NPC, unless we're looking at NPC products.
						if  ( ( rows[i]["NPC"] == System.DBNull.Value || (bool)rows[i]["NPC"] == false || DataManager.IncludeNPC) )
						{
							SPPluginInterface.Constants.StationType stationType = SPPluginInterface.Constants.StationType.Normal;
						
							string sectorId = (string)rows[i]["SectorId"];
							SectorRoute route = (SectorRoute)cache[sectorId];

							if( rows[i]["Type"] != System.DBNull.Value)
								stationType = (SPPluginInterface.Constants.StationType)(int)rows[i]["Type"];

							// Don't include the docks, unless they check the dock button.
							if ( stationType == SPPluginInterface.Constants.StationType.Normal
								|| includeDocks 
								|| stationType == SPPluginInterface.Constants.StationType.Mine )
							{
								string resourceId = "";
								ResourceUsage usage = null;

								DataRowView[] resources = resCount.FindRows(rows[i]["SectorFactoryId"]);
								for ( int j = 0; j < resources.Length; j++ )
								{
									// The multiplier is re-read for each resource, so the mine
									// scaling of one product does not carry into the next.
									double multiplier = (int)rows[i]["Multiplier"];
									resourceId = (string)resources[j]["ResourceId"];
									usage = (ResourceUsage)route.ResourceUsage[resourceId];
									switch( (ResourceType)(int)resources[j]["Type"] )
									{
										case ResourceType.Product:
											if ( resourceId == DataManager.Silicon || resourceId == DataManager.Ore )
											{
												if( rows[i]["Yield"] != System.DBNull.Value )
												{
													if ( resourceId == DataManager.Silicon )
													{
														// For a mine with a Yield the rate becomes base time
														// × multiplier ÷ production time; silicon at yield 3
														// with multiplier 1 gives SiliconBaseTime/601.
														multiplier = ( DataManager.SiliconBaseTime * multiplier );
													}
													else if ( resourceId == DataManager.Ore )
													{
														multiplier = ( DataManager.OreBaseTime * multiplier );
													}
													multiplier /= GetMineProdTime( resourceId, (int)rows[i]["Yield"]);
												}
											}
											else if ( includeSuns && resourceId == DataManager.Energy 
												&& rows[i]["NPC"] != System.DBNull.Value && (bool)rows[i]["NPC"] == false)
											{
												// Reached only when suns are included and the
												// factory's NPC is explicitly false; a null NPC gets
												// no sun scaling.
												multiplier = multiplier * DataManager.GetSunScaleFactor(route.Sun);
											}
											if ( usage == null ) 
												route.ResourceUsage[resourceId] = usage = new ResourceUsage();

											usage.Produced += ((double)rows[i]["ProductVolume"])*multiplier;
											break;

										case ResourceType.PrimaryResource:
											if ( usage == null ) 
												route.ResourceUsage[resourceId] = usage = new ResourceUsage();
			
											// A primary resource adds one unit per multiplier,
											// while a secondary resource adds a fixed 1/3 or 1/6
											// whatever the multiplier.
											usage.Consumed += 1 * multiplier;
											break;

										case ResourceType.SecondaryResource:
											if ( usage == null ) 
												route.ResourceUsage[resourceId] = usage = new ResourceUsage();

											if ( DataManager.IsLowTech(resourceId) )
											{
												usage.Consumed += 1.0 / 3;
											}
											else
											{
												usage.Consumed += 1.0 / 6;
											}
											break;
									}
								}
							}
						}
					}
				}
			}
			foreach( SectorRoute rt in sectors.Values )
			{
				SectorRoute sm = (SectorRoute)cache[rt.SectorId];
				sectorUsage.Add(sm);
				foreach( System.Collections.DictionaryEntry rm in sm.ResourceUsage )
				{
					ResourceUsage usage = (ResourceUsage)resourceUsage[rm.Key];
					if ( usage == null ) 
					{
						// The first value for a resource is the route's own ResourceUsage object.
						// Later values are combined with ResourceUsage's + operator, and the
						// result replaces the entry.
						resourceUsage[rm.Key] = rm.Value;
					}
					else
					{
						resourceUsage[rm.Key] = usage + (ResourceUsage)rm.Value;
					}
				}
			}
			return sectors.Count;
		}
	}
}
