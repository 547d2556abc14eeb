using System;
using System.IO;
using System.Data;
using System.Windows.Forms;
using System.Collections;
using System.Globalization;
using System.Drawing;
using ICSharpCode.SharpZipLib.BZip2;
using SPPluginInterface;

namespace SectorPlanner
{
	public class DataManager
	{
		private enum StatsState
		{
			ssNone,
			ssSector,
			ssStation
		}

		//Strings
		public const string tmpSectorFactoriesName = "TmpSectorFactories";
		private static readonly string defaultFileName = Localization.GetApplicationString("DefaultFileName");

		//ID's of things
		public const string Silicon = "15001";
		public const string Ore = "15000";
		public const string Energy = "11000";

		//Constants
		public const double OreBaseTime = 2*12;
		public const double SiliconBaseTime = 8*12;
		public const string Version = "1.20";

		//Datasets
		protected static _X_Universe UniverseDataSet;

		//Other data access objects
		protected static _X_Universe loadingDataSet;

		//DataViews on DataTables
		protected static Hashtable dataViews;
		protected static BindingContext globalContext;
		protected static bool modified;

		//Editing type
		protected static EditType editType;

		//New or opened file
		protected static string fileName;

		//Event handling
		protected static bool suspendEvents;
		protected static DataChangeEventArgs lastEvent;
		public static CultureInfo neutralCulture = new CultureInfo("");
		public static readonly Color AlternateColor = ControlPaint.Light(SystemColors.Highlight, 1.25f);
		public static readonly Brush AlternateBrush = new SolidBrush(AlternateColor);

		//Include NPC?
		protected static bool includeNPC = true;

		protected DataManager()
		{
		}

		//Create objects and dataviews and event handlers
		static DataManager()
		{
			UniverseDataSet = new _X_Universe();
			loadingDataSet = new _X_Universe();
			dataViews = new Hashtable();

			//New file cannot have been modified if we just started
			modified = false;

			//Set default mode to player mode
			editType = EditType.PlayerData;

			//New file's filename is blank
			fileName = "";

			//add event handlers
			foreach(DataTable t in UniverseDataSet.Tables)
			{
				t.RowChanged += new DataRowChangeEventHandler(data_RowChanged);
				t.RowDeleted += new DataRowChangeEventHandler(data_RowChanged);
			}
		}

		/// <summary>
		/// Any row change or delete marks the file modified and passes on the flag it had before,
		/// so listeners can tell the first edit from later ones.
		/// </summary>
		private static void data_RowChanged(object sender, DataRowChangeEventArgs e)
		{
			bool old_modified = DataManager.Modified;

			DataManager.Modified = true;
			DataManager.OnDataChange(new DataChangeEventArgs(editType, old_modified));
		}

		private static void CreateTemporaryStationTable()
		{
			// Runs after every base load, so the check keeps the table and its relation from being
			// added twice, which would throw on the duplicate name.
			if(UniverseDataSet.Tables[tmpSectorFactoriesName] == null)
			{
				DataTable parent = GetTable("Sector");
				DataTable table = GetTable("SectorFactories");
				DataTable tmp = table.Clone();
				tmp.TableName = tmpSectorFactoriesName;
				DataManager.Universe.Tables.Add(tmp);
				// The relation must exist before the expression columns are added, because
				// Parent(SectorTmpFactories) is resolved against it when each column is created.
				DataRelation reln = new DataRelation("SectorTmpFactories",
					parent.Columns["SectorId"], 
					tmp.Columns["SectorId"], true);
				DataManager.Universe.Relations.Add(reln);
				tmp.Columns.Add("SectorName", typeof(string), "Parent(SectorTmpFactories).Name");
				tmp.Columns.Add("Sun", typeof(int), "Parent(SectorTmpFactories).Sun");
				tmp.Columns.Add("SectorRaceId", typeof(string), "Parent(SectorTmpFactories).RaceId");
				// Profit is a plain column with no expression, so it stays empty until something
				// else fills it.
				tmp.Columns.Add("Profit", typeof(int));
			}
		}

		/// <summary>
		/// Both views are sorted by ResourceId and compared position by position, so this only
		/// works when the player's resources are a prefix of the factory type's list in the same
		/// order. Any player row beyond the type's count is deleted.
		/// </summary>
		private static void UpdatePlayerResources(DataSet ds, string factoryTypeId, int sectorFactoryId)
		{
			//Make a list of resources current for the factory type
			DataView ftrView = new DataView(GetTable("FactoryTypeResources"),
				string.Format("FactoryId = '{0}'", factoryTypeId),
				"ResourceId",
				DataViewRowState.CurrentRows);
			//Make a list of the player's resources for the station
			DataView basePlayerResources = new DataView(ds.Tables["FactoryResources"],
				string.Format("FactoryId = {0}", sectorFactoryId),
				"ResourceId", DataViewRowState.CurrentRows);
			//Then we want to delete all the current resources that aren't in the list.
			for(int j = basePlayerResources.Count - 1; j >= 0; j--)
			{
				// Deleting a row takes it out of a CurrentRows view and moves the later rows down,
				// so the rows are walked from the last; each row is still paired with the type's
				// row at the same position.
				if(j >= ftrView.Count)
				{
					basePlayerResources[j].Delete();
				}
				else
				{
					int resType = (int)ftrView[j]["Type"];
					if(((string)ftrView[j]["ResourceId"]) ==  ((string)basePlayerResources[j]["ResourceId"]))
					{
						//Secondary and NPC primary resources are only kept for power plants.
						if(resType == (int)ResourceType.NPCPrimaryResource || resType == (int)ResourceType.SecondaryResource)
						{
							// They survive only when the factory type id contains "POWER"; every
							// other factory loses those rows.
							if(factoryTypeId.IndexOf("POWER") == -1)
							{
								//Delete the record.
								basePlayerResources[j].Delete();
							}
						}

					}
				
				}
			}
		}
		/// <summary>
		/// Each non-NPC station must have exactly one primary resource row; any other count, zero
		/// included, throws and stops the upgrade.
		/// </summary>
		private static void UpgradeTo110(DataSet ds, string loadedVer)
		{
			//Upgrade from version 1.00 (1.0) to 1.10 (1.1) - this just fixes product volumes
			//for factories where the factory product is a resource instead of a factory,
			//and puts more resources into the FactoryResources table.
			DataView playerResources = new DataView(ds.Tables["FactoryResources"],
				"", "FactoryId",
				DataViewRowState.CurrentRows);
			DataView factorySelector = new DataView(ds.Tables["SectorFactories"],
				"NPC = false",
				"SectorFactoryId",
				DataViewRowState.CurrentRows);
			for(int i = 0; i < factorySelector.Count; i++) 
			{
				playerResources.RowFilter = string.Format("FactoryId = {0} and Type = {1}",
					(int)factorySelector[i]["SectorFactoryId"], (int)ResourceType.PrimaryResource);
				if(playerResources.Count == 1)
				{
					DataRowView dataview = DataManager.GetFactoryType((string)factorySelector[i]["RaceId"],
						(int)factorySelector[i]["Multiplier"], (string)playerResources[0]["ResourceId"]);
					if(dataview != null)
					{
						factorySelector[i].BeginEdit();
						factorySelector[i]["ProductVolume"] = dataview["PlayerProductVolume"];
						factorySelector[i].EndEdit();
						UpdatePlayerResources(ds, (string)dataview["FactoryId"], (int)factorySelector[i]["SectorFactoryId"]);

					}
				}
				else
				{
					throw new InvalidOperationException("Player station with multiple products found");
				}

			}
			//Delete no longer existant resources
			ds.EnforceConstraints = false;
			ds.Tables["FactoryTypes"].Clear();
			ds.Tables["Resources"].Clear();
			ds.Tables["FactoryTypeResources"].Clear();
		}
		/// <summary>
		/// A player Sector row with a null Description holds only visibility, so its Visible value
		/// is copied onto the base row with the same SectorId. Rows with no base match are skipped.
		/// </summary>
		private static void UpgradeTo120(DataSet ds, string loadedVer)
		{
			//Upgrade from version 1.10 to 1.20
			//Rows of Sectors where the Description field is null only carry visibility:
			//copy it into the main Sectors and clear them.
			DataView playerSectors = new DataView(ds.Tables["Sector"], 
				"",
				"SectorId",
				DataViewRowState.CurrentRows);
			DataView baseSectors = new DataView(DataManager.GetTable("Sector"),
				"", "SectorId",
				DataViewRowState.CurrentRows);
			for(int i = 0; i < playerSectors.Count; i++)
			{
				if(playerSectors[i]["Description"] == DBNull.Value)
				{
					//First, find the index of the matching sector in the main table
					int baseIndex = baseSectors.Find(playerSectors[i]["SectorId"]);
					if(baseIndex >= 0)
					{
						baseSectors[baseIndex].BeginEdit();
						baseSectors[baseIndex]["Visible"] = playerSectors[i]["Visible"];
						baseSectors[baseIndex].EndEdit();
					}
					
				}
			}
			// The player's Sector rows are dropped once copied, so they are not merged back over
			// the base sectors.
			ds.EnforceConstraints = false;
			ds.Tables["Sector"].Clear();
		}
		/// <summary>
		/// An empty version counts as 1.00. From 1.00 both steps run in order, since UpgradeTo120
		/// expects the 1.10 layout; 1.10 runs only the second step. Any other older version throws
		/// a DataException.
		/// </summary>
		private static void UpgradeVersion(DataSet ds, string loadedVer)
		{
			if(loadedVer == "") loadedVer = "1.00";
			if(loadedVer == "1.00" || loadedVer == "1.10")
			{
				//Upgrade
				if(loadedVer == "1.00") UpgradeTo110(ds, loadedVer);
				UpgradeTo120(ds, loadedVer);
				impSetConfigParam(ds, "Version", "string", Version);
				MessageBox.Show(Localization.GetApplicationString("MB.FileUpgradedOK"), Application.ProductName,
					MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			else
			{
				//Cannot upgrade; throw exception
				throw new DataException(string.Format("Cannot convert from file version {0}", loadedVer));
			}
		}



		//Event handling routines
		//If you modify the data in your DataSet you should call this one
		protected static void OnDataChange(DataChangeEventArgs e)
		{
			// While events are suspended only the latest event is kept, so ResumeEvents replays
			// just one event, not the whole series.
			if(DataChange != null)
			{
				if(!suspendEvents) DataChange(UniverseDataSet, e);
				else lastEvent = e;
			}
		}
		
		//Config information access functions
		protected static string impGetConfigParamAsString(DataSet ds, string keyName)
		{
			DataView playerConfig = new DataView(ds.Tables["ConfigParams"],
				"",
				"Name",
				DataViewRowState.CurrentRows);
			int idx = playerConfig.Find(keyName);
			string returnVar = "";
			if(idx >= 0)
			{
				returnVar = (string)playerConfig[idx]["Data"];
			}
			return returnVar;
		}
		
		/// <summary>
		/// Unlike the string version this does not check Find's result, so a missing key indexes
		/// the view with -1.
		/// </summary>
		protected static bool impGetConfigParamAsBool(DataSet ds, string keyName)
		{
			DataView playerConfig = new DataView(ds.Tables["ConfigParams"],
				"",
				"Name",
				DataViewRowState.CurrentRows);
			int idx = playerConfig.Find(keyName);
			if((string)playerConfig[idx]["Type"] != "bool") throw new System.InvalidCastException(string.Format("Cannot cast {0} to bool", playerConfig[idx]["Type"]));
			bool returnVar = bool.Parse((string)playerConfig[idx]["Data"]);
			return returnVar;
		}
		
		/// <summary>
		/// If the key exists the row is edited in place; otherwise a new row is added, so each name
		/// has at most one row.
		/// </summary>
		protected static void impSetConfigParam(DataSet ds, string keyName, string keyType, string Value)
		{
			//Sets config perameter in universe table
			DataView playerConfig = new DataView(ds.Tables["ConfigParams"],
				"",
				"Name",
				DataViewRowState.CurrentRows);
			int idx = playerConfig.Find(keyName);
			DataRowView dvr;
			if(idx == -1)
			{
				dvr = playerConfig.AddNew();
			}
			else
			{
				dvr = playerConfig[idx];
				dvr.BeginEdit();
			}
			dvr["Name"] = keyName;
			dvr["Type"] = keyType;
			dvr["Data"] = Value;
			dvr.EndEdit();
		}




		//GetFactoryType
		//Searches for the appropriate production factory and returns the row
		//raceId: from the sectorfactories table, productId: product resource id
		//therefore its primary resource type must be 0.
		//can return null
		public static DataRowView GetFactoryType(string raceId, int multiplier, string productId)
		{
			DataRowView factory = null;
			// productId goes into the filter without quotes, so it is compared as a number against
			// the ResourceId column.
			string filter = string.Format("ResourceId = {0} and Type = {1}", 
				productId, 
				(int)ResourceType.PrimaryResource);
			DataView resultsView = new DataView(GetTable("FactoryTypeResources"), filter, "FactoryId", DataViewRowState.CurrentRows);
			//build in clause for sql
			string inClause = "";
			bool isFirst = true;
			for(int i = 0; i < resultsView.Count; i++)
			{
				if(isFirst)
				{
					inClause += "'" + resultsView[i]["FactoryId"].ToString() + "'";
					isFirst = false;
				}
				else
				{
					inClause += ", '" + resultsView[i]["FactoryId"].ToString() + "'";
				}
			}
			// With no producer, the IN clause would be empty and the filter invalid, so the second
			// query is skipped.
			if(inClause != "")
			{
				filter = string.Format("RaceId = '{0}' and Multiplier = {1} and FactoryId IN ({2})",
					raceId, multiplier, inClause);
				DataView factoryView = new DataView(GetTable("FactoryTypes"), filter, "FactoryId", DataViewRowState.CurrentRows);
				if(factoryView.Count > 0) 
				{
					factory = factoryView[0];
				}
			}

			return factory;
		}

		//ClearTemporaryStationTable
		//Clears temp station table for resoruce-product browsing
		public static void ClearTemporaryStationTable()
		{
			suspendEvents = true;
			try
			{
				DataTable table = UniverseDataSet.Tables[tmpSectorFactoriesName];
				table.Clear();
			}
			finally
			{
				suspendEvents = false;
			}
		}
		//SectorVisiblie
		//Checks if sector is visible
		public static bool SectorVisible(int x, int y)
		{
			bool isVisible = false;
			DataTable fa = GetTable("Sector");
			DataView v = new DataView(fa, 
				string.Format("X={0} AND Y={1}", x, y),
				"",
				DataViewRowState.CurrentRows);
			if(v.Count > 0 && v[0]["Visible"] != DBNull.Value)
			{
				isVisible = (bool)v[0]["Visible"];
			}
			return isVisible;
		}
		//SectorVisiblie
		//Checks if sector is visible
		public static bool SectorVisible(string sectorId)
		{
			bool isVisible = false;
			DataTable fa = GetTable("Sector");
			DataView v = new DataView(fa, 
				string.Format("SectorId = {0}", sectorId),
				"",
				DataViewRowState.CurrentRows);
			if(v.Count > 0 && v[0]["Visible"] != DBNull.Value)
			{
				isVisible = (bool)v[0]["Visible"];
			}
			return isVisible;
		}

		//LoadTemporaryStationTable
		//Loads the temp station table with specified filter.
		public static int LoadTemporaryStationTable(string filter, bool append)
		{
			suspendEvents = true;
			int i = 0;
			try
			{
				DataTable table = UniverseDataSet.Tables[tmpSectorFactoriesName];
				if(!append)
				{
					table.Clear();
				}

				//For this to work properly, sector factories source table must be sorted by
				//Sector ID's.
				DataRow[] rows = DataManager.UniverseDataSet.SectorFactories.Select(filter);
				for(i = 0; i < rows.Length; i++)
				{
					//this will keep error about two rows coming up.
					table.LoadDataRow(rows[i].ItemArray, false);
				}
				// Set again after the loop so the count stays right even when there are no rows.
				i = rows.Length;

			}
			finally
			{
				suspendEvents = false;
			}
			return i;
		}


		//Various file handling routines
		//LoadXmlFile
		public static bool LoadXmlFile(string path)
		{
			suspendEvents = true;
			try
			{
					// only do this when using the base XML file, not when loading saved info: savedata IS the dataviews
					// but the base always has to be loaded!!
				if(dataViews.Count <= 0)
				{
					// if using this manually it'll have data in it already
					foreach(DataTable t in UniverseDataSet.Tables)
					{
						// BeginLoadData turns off notifications, index upkeep and constraints
						// during the bulk read; EndLoadData turns them back on and checks them.
						t.BeginLoadData();
					}
					UniverseDataSet.Clear();
					using(FileStream fs = new FileStream(path, FileMode.Open))
					{
						using(BZip2InputStream instr = new BZip2InputStream(fs))
						{
							// IgnoreSchema reads only data for the tables and columns the typed
							// dataset already defines; other elements are dropped.
							UniverseDataSet.ReadXml(instr, XmlReadMode.IgnoreSchema);
							instr.Close();
						}
					}
					foreach(DataTable t in UniverseDataSet.Tables)
					{
						t.EndLoadData();
					}
					if(dataViews.Count <= 0)
					{
						foreach(DataTable t in UniverseDataSet.Tables)
						{
							DataView dv = new DataView(t);
							dv.AllowNew = false;

							switch(t.TableName)
							{
								case "FactoryTypes":
									dv.Sort = "Name ASC";
									break;
								case "FactoryResources":
									dv.Sort = "FactoryId ASC";
									break;
								case "FactoryTypeResources":
									dv.Sort = "FactoryId";
									break;
								case "Gates":
									dv.Sort = "SectorId ASC";
									break;
								case "ResourceTypes":
									dv.Sort = "Name ASC";
									break;
								case "Resources":
									// Resources get a second view by name, stored as
									// ResourcesByName, next to the default key-sorted one.
									dv.ApplyDefaultSort = true;  // sorted by main id, then sub id
										//make another, by name from start
									DataView dvr = new DataView(t);
									dvr.Sort = "Name ASC";
									dataViews.Add("ResourcesByName", dvr);
									break;
									
								default:
									dv.ApplyDefaultSort = true;
									break;
							}
							dataViews.Add(t.TableName, dv);
						}
					}
					//changes are the stuff from XML file: reset changes so this baseline source is unflagged
					//ie. only marks changes by the player. (dataset is reloaded everytimet there's a change)
					DataManager.Universe.AcceptChanges();
				}
				else
				{
					// Revert player changes to base file - forget what he messed up!
					DataManager.UniverseDataSet.RejectChanges();
				}
				// Set the file version to the DLL version
				DataManager.SetConfigParam("Version", "string", Version);
				//only then, set up the temporary sector factory table off base XML file
				CreateTemporaryStationTable();

				//Let things access our stuff again
				suspendEvents = false;

				//New file was opened - clear the filename
				fileName = "";

				//Opening a new file was unmodified, by (it's) definition
				Modified = false;

				//We're also unmodified, so fire event for bound databases.
				OnDataChange(new DataChangeEventArgs(editType, false));
			}
			catch (DataException e)
			{
				suspendEvents = false;
				MessageBox.Show(e.Message, Application.ProductName);
				return false;
			}
			//Return success
			return true;
		}

		//SaveXmlFile
		public static bool SaveXmlFile(string path)
		{
			// Writes the whole dataset with its schema, unlike player saves, which write only
			// changes.
			using(FileStream fs = new FileStream(path, FileMode.Create))
			{
				using (BZip2OutputStream strz = new BZip2OutputStream(fs, 1 /* block size */))
				{
					UniverseDataSet.WriteXml(strz, XmlWriteMode.WriteSchema);
					strz.Close();
					Modified = false;
				}
			}
			return true;
		}

		/// <summary>
		/// The base is reloaded first so the DiffGram has the original rows to apply against.
		/// </summary>
		public static bool LoadPlayerXmlFile(string baseXmlPath, string playerPath)
		{
			LoadXmlFile(baseXmlPath);
			suspendEvents = true;
			try
			{
				loadingDataSet.Clear();
				loadingDataSet.EnforceConstraints = true;
				using(FileStream fs = new FileStream(playerPath, FileMode.Open))
				{
					try
					{
						using(BZip2InputStream instr = new BZip2InputStream(fs))
						{
							loadingDataSet.ReadXml(instr, XmlReadMode.DiffGram);
							instr.Close();
						}
					}
					catch(BZip2Exception e)
					{
						suspendEvents = false;
						MessageBox.Show(string.Format(Localization.GetApplicationString("MB.FileCannotLoad"), e.Message), Application.ProductName, 
							MessageBoxButtons.OK, MessageBoxIcon.Information);
						return false;
					}
				}

				//Now we must merge the user data on top of the game file.
				//But first we must check for a version number.
				string loadedVer = impGetConfigParamAsString(loadingDataSet, "Version");
				// Versions are parsed with the invariant culture so "1.10" reads the same in every
				// locale. An empty version goes straight to the upgrade path.
				if((loadedVer == "" || double.Parse(loadedVer, DataManager.neutralCulture) < double.Parse(Version, DataManager.neutralCulture)))
				{
					UpgradeVersion(loadingDataSet, loadedVer);
					// After an upgrade the merge passes false so player data wins, and Modified
					// stays true from the upgrade edits, so the user is asked to save in the new
					// format.
					UniverseDataSet.Merge(loadingDataSet, false);
					UniverseDataSet.EnforceConstraints = true;
				}
				else
				{
					DataManager.SetConfigParam("Version", "string", Version);
					UniverseDataSet.Merge(loadingDataSet);
					UniverseDataSet.EnforceConstraints = true;
					//Opening a new file was unmodified, by (it's) definition
					Modified = false;
				}
				fileName = playerPath;
				suspendEvents = false;
				OnDataChange(new DataChangeEventArgs(editType, false));
			}
			catch (DataException e)
			{
				suspendEvents = false;
				MessageBox.Show(e.Message, Application.ProductName);
				return false;
			}

			return true;
		}


		/// <summary>
		/// Loading stats resets the base, sets KhaakInvaded to true and removes all factories in
		/// sector 0204 before importing. Each line is split on '-'. A bad line shows one message
		/// and import goes on with the next line.
		/// </summary>
		public static bool LoadPlayerStatsFile(string baseXmlPath, string playerStatsPath)
		{
			LoadXmlFile(baseXmlPath);
			suspendEvents = true;
			DataManager.SetConfigParam("KhaakInvaded", true);
			RemoveFactories("0204");
			try
			{
				// Import everything else
				StatsState state = StatsState.ssNone;
				using (StreamReader sr = new StreamReader(playerStatsPath))
				{
					DataView sector = GetCurrentView("Sector");
					DataView stations = new DataView(GetTable("FactoryTypes"), "", "FactoryId", DataViewRowState.CurrentRows);
					DataView factories = new DataView(GetTable("SectorFactories"), "", "SectorFactoryId", DataViewRowState.CurrentRows);
					DataView factoryResources = new DataView(GetTable("FactoryResources"), "", "ResourceId", DataViewRowState.CurrentRows);
					DataView curFactoryResources = null; // this is changed whenever we add a new factory
					DataView resources = new DataView(GetTable("Resources"), "", "Name", DataViewRowState.CurrentRows);
					string line;
					//Stats per sector loading
					int posX = 0;
					int posY = 0;
					int npcCount = 0;
					string selectedSectorID = "";
					int curFactoryID = -1; //use (curFactoryID >= 0) to test if any good.
					bool curFactoryIsVertical = false;

					while((line = sr.ReadLine()) != null)
					{
						try
						{
							//Split lines
							string[] items = line.Split(new char[]{'-'});
							switch(items[0])
							{
								case "sr": //sector
									// A new sector is taken only when the previous sector's
									// station count has run out (or no station has been read yet).
									if(state == StatsState.ssNone || state == StatsState.ssSector || (state == StatsState.ssStation && npcCount <= 0))
									{
										state = StatsState.ssSector;
										if(items.Length < 4) break;
										posX = int.Parse(items[2]);
										// The file gives y before x, but the sector key is built x
										// then y, two digits each: x=3, y=12 gives "0312".
										posY = int.Parse(items[1]);
										npcCount = int.Parse(items[3]);
										int index = sector.Find(string.Format("{0:00}{1:00}", posX, posY));
										if(index < 0)
										{
											throw new StatsImportException("Invalid sector co-ordinates", string.Format("{0:00}{1:00}", posX, posY));
										}
										selectedSectorID = (string)sector[index]["SectorId"];
									}
									else
									{
										throw new StatsImportException("Error sector found where not expected", "(null)");
									}
									break;
								case "st": //station
									if(state == StatsState.ssStation || state == StatsState.ssSector)
									{
										if(npcCount > 0)
										{
											state = StatsState.ssStation;
											npcCount--;
											string factoryID = items[1];
											// The first letter is made lower case and spaces and
											// apostrophes are removed to form the factory type
											// key.
											factoryID = MakeKeyFromName(factoryID.Substring(0, 1).ToLower() + factoryID.Substring(1)); //strip spaces + lower case first letter
											// Trading stations, docks and shipyards are counted
											// toward the sector's station count but not added;
											// their wares are ignored.
											if(items[1].IndexOf("Trading Station") >= 0 ||
												items[1].IndexOf("Equipment Dock") >= 0 ||
												items[1].IndexOf("Shipyard") >= 0) // equipment slot
											{
												// ignore - currently not implemented in the software
												curFactoryIsVertical = true;
											}
											else
											{
												curFactoryIsVertical = false;
												int index = stations.Find(MakeKeyFromName(factoryID));
												if(index < 0)
												{
													curFactoryIsVertical = true;
													throw new StatsImportException("Unknown station type", items[1]);
												}
												curFactoryID = AddSectorFactory(selectedSectorID,
													factories, factoryResources, factoryID, false);
												curFactoryResources = new DataView(GetTable("FactoryResources"),
													string.Format("FactoryId={0}", curFactoryID),
													"ResourceId", DataViewRowState.CurrentRows);
											}
										}
										else
										{
											throw new StatsImportException("Error station found where not expected", "(null)");
										}
									}
									else
									{
										throw new StatsImportException("Error station found where not expected", "(null)");
									}
									break;
								case "wr": //ware
									if(state == StatsState.ssStation)
									{
										if(!curFactoryIsVertical) // Warez are only kept on horizontal ones, its a pain in the arse to match the wares with SPP products.
										{
											int index = resources.Find(items[1]);
											if(index < 0)
											{
												throw new StatsImportException("Invalid resource", items[1]);
											}
											string selectedResourceID = (string)resources[index]["ResourceId"];
											// Wares matching the product set the factory's
											// SellPrice. Other wares must already be resource rows
											// of this factory, or they are reported.
											index = factories.Find(curFactoryID);
											if(index >= 0)
											{
												// Is this resource for the product of the factory?
												if((string)factories[index]["Product"] == selectedResourceID)
												{
													// curFactoryID is actually the rowid in the table.
													factories[index].BeginEdit(); // make silent
													factories[index]["SellPrice"] = int.Parse(items[2]);
													factories[index].EndEdit();
												}
												else
												{
													index = curFactoryResources.Find(selectedResourceID);
													if(index >= 0)
													{
														// Non product warez, must be kept in trade cycle
														curFactoryResources[index].BeginEdit(); //make silent
														curFactoryResources[index]["Price"] = int.Parse(items[2]);
														curFactoryResources[index].EndEdit();
													}
													else
													{
														throw new StatsImportException("Resource not consistent with factory type", items[1]);
													}
												}
											}
										}
									}
									else
									{
										throw new StatsImportException("Resource has no station", "(null)");
									}
									break;
								case "sp": //ship scanned - optional per sector
									break;
								default:
									break;
							}
						}
						catch(StatsImportException e)
						{
							MessageBox.Show(string.Format("{0} : {1}", e.Message, e.Data), "Import Error");
						}
						// A field that is not a number, or a line short of its parts, is a bad
						// line too.
						catch(FormatException e)
						{
							MessageBox.Show(string.Format("{0} : {1}", e.Message, line), "Import Error");
						}
						catch(IndexOutOfRangeException e)
						{
							MessageBox.Show(string.Format("{0} : {1}", e.Message, line), "Import Error");
						}
					}
				}
				fileName = "";
				suspendEvents = false;
				OnDataChange(new DataChangeEventArgs(editType, false));
			}
			catch (DataException e)
			{
				suspendEvents = false;
				MessageBox.Show(e.Message, Application.ProductName);
				return false;
			}

			return true;
		}





		public static bool SavePlayerXmlFile(string path)
		{
			// The scratch table is accepted first so its rows are never written into the player
			// file.
			DataTable fa = UniverseDataSet.Tables[tmpSectorFactoriesName];
			fa.AcceptChanges();
			// GetChanges returns null when nothing differs from the base; then nothing is written,
			// but the path is still stored and the flag cleared.
			DataSet savedChanges = DataManager.Universe.GetChanges();
			if(savedChanges != null)
			{
				using(FileStream fs = new FileStream(path, FileMode.Create))
				{
					using (BZip2OutputStream strz = new BZip2OutputStream(fs, 1 /* block size */))
					{
						//plyaer files always using differences!! way smaller
						savedChanges.WriteXml(strz, XmlWriteMode.DiffGram);
						strz.Close();
					}
				}
			}
			fileName = path;
			Modified = false;

			OnDataChange(new DataChangeEventArgs(editType, false));

			return true;
		}


		//Global functions to give out references to our datasets
		public static DataSet Universe
		{
			get
			{
				return UniverseDataSet;
			}
		}

		//Get a datatable
		public static DataTable GetTable(string tableName)
		{
			return UniverseDataSet.Tables[tableName];
		}

		//Get a data view
		public static DataView GetCurrentView(string tableName)
		{
			return (DataView) dataViews[tableName];
		}

		//Get a relation from the set 
		public static DataRelation GetRelation(string relationName)
		{
			return UniverseDataSet.Relations[relationName];
		}


		//Set a view's filter - this is a shortcut to setting it via the view object
		public static DataView SetViewFilter(string tableName, string filter)
		{
			DataView dv = (DataView) dataViews[tableName];
			if(dv != null)
			{
				dv.RowFilter = filter;
			}
			return dv;
		}

		//Various key managing routines.

		//Make a sector key from a co-ordinate (x and y)
		public static string MakeSectorKeyFromLocation(int x, int y)
		{
			// Two digits each, x first: (5,7) gives "0507". Values of 100 or more give longer keys
			// that will not match.
			return string.Format("{0:00}{1:00}", x, y);
		}
		//Make a key from a name
		public static string MakeKeyFromName(string name)
		{
			string returnVar = name.Replace(" ", "");
			returnVar = returnVar.Replace("'", "");
			return returnVar;
		}
		
		public static string MakeResourceKey(int mainType, int subType)
		{
			// Subtype is padded to three digits: (15,1) gives "15001".
			return string.Format("{0}{1:000}", mainType, subType);
		}
		

		//Config loading/saving
		
		//Retrieve config parameter - string version
		public static string GetConfigParamAsString(string keyName)
		{
			return impGetConfigParamAsString(UniverseDataSet, keyName);
		}
		//Retrieve config parameter - bool version
		public static bool GetConfigParamAsBool(string keyName)
		{
			return impGetConfigParamAsBool(UniverseDataSet, keyName);
		}
		//set config parameter - main
		public static void SetConfigParam(string keyName, string keyType, string Value)
		{
			impSetConfigParam(UniverseDataSet, keyName, keyType, Value);
		}
		//set config parameter - bool version
		public static void SetConfigParam(string keyName, bool Value)
		{
			SetConfigParam(keyName, "bool", Value.ToString());
		}
		public static void RemoveFactories(string sectorId)
		{
			DataTable sectorFactories = DataManager.GetTable("SectorFactories");
			// The id goes into the filter unquoted, so "0204" is compared as a number.
			DataRow[] rows = sectorFactories.Select("SectorId = " + sectorId);
			foreach(DataRow dw in rows)
			{
				dw.Delete();
			}
		}

		//Stuff for databinding events
		public static void SuspendEvents()
		{
			suspendEvents = true;
		}
		/// <summary>
		/// Replays the last held event, if any; lastEvent is never cleared, so a later resume fires
		/// it again.
		/// </summary>
		public static void ResumeEvents()
		{
			suspendEvents = false;
			if(lastEvent != null) OnDataChange(lastEvent);
		}

		//Event handling
		public static event DataChangeEventHandler DataChange;

		public static Color GetRaceColour(string raceId)
		{
			Color returnVar = Color.LightGray;
			switch(raceId)
			{
				case "goner":
					returnVar = Color.GreenYellow;
					break;
				case "argon":
					returnVar = Color.Yellow;
					break;
				case "boron":
					returnVar = Color.LightBlue;
					break;
				case "teladi":
					returnVar = Color.LightGreen;
					break;
				case "split":
					returnVar = Color.MediumSlateBlue;
					break;
				case "paranid":
					returnVar = Color.Orange;
					break;
				case "pirate":
					returnVar = Color.Salmon;
					break;
				case "xenon":
					returnVar = Color.Red;
					break;
				case "khaak":
					returnVar = Color.Violet;
					break;
				case "yaki":
					returnVar = Color.SlateGray;
					break;
				default:
					break;
			}

			return returnVar;
		}

		/// <summary>
		/// Needs "_POWER" after the first character; an id starting with it returns false.
		/// </summary>
		public static bool IsSPP(string factoryTypeID)
		{
			return (factoryTypeID.IndexOf("_POWER") > 0);
		}

		/// <summary>
		/// The first two characters are read as a number; ids starting 11 to 15 count as low tech.
		/// Ids shorter than two characters throw.
		/// </summary>
		public static bool IsLowTech(string resourceId)
		{
			bool low = false;
			int num = int.Parse(resourceId.Substring(0, 2));
			if(num >= 11 && num <= 15) low = true;
			return low;
		}

		/// <summary>
		/// Returns the new SectorFactoryId, or -1 when the factory type is not found. NPC stations
		/// get every resource; player stations skip some types unless the station is a power plant
		/// or its Type is not zero.
		/// </summary>
		public static int AddSectorFactory(string sectorId,
			DataView stationDv, DataView factoryResourceDv,
			string factoryTypeID, bool npc)
		{
			int returnValue = -1;
			
			DataView dvS = new DataView(DataManager.GetTable("FactoryTypes"),
				"FactoryID = '" + factoryTypeID + "'", "",
				DataViewRowState.CurrentRows);
			
			DataRowView ftype = null;
			if(dvS.Count > 0) ftype = dvS[0]; else return returnValue;

			DataRowView factoryView = stationDv.AddNew();
			factoryView["SectorId"] = sectorId;
			factoryView["Multiplier"] = ftype["Multiplier"];
			factoryView["RaceId"] = ftype["RaceId"];
			factoryView["Type"] = ftype["Type"]; //horizontal or vertical
			SPPluginInterface.Constants.StationType stType = default(SPPluginInterface.Constants.StationType);
			if(factoryView["Type"] != DBNull.Value)
			{
				stType = (SPPluginInterface.Constants.StationType)((int)factoryView["Type"]);
			}

			if(npc)
			{
				factoryView["ProductVolume"] = ftype["NPCProductVolume"];
			}
			else
			{
				factoryView["ProductVolume"] = ftype["PlayerProductVolume"];
			}

			if((factoryTypeID.IndexOf("_SIL") > 0) ||
				(factoryTypeID.IndexOf("_ORE") > 0))
			{
				if(npc)
				{
					// Silicon and ore mines get yield 40 for NPC stations and 25 for player
					// stations.
					factoryView["Yield"] = 40;
				}
				else
				{
					factoryView["Yield"] = 25;
				}
			}
			factoryView["NPC"] = npc;
			if(npc)
			{
				factoryView["Name"] = ftype["Name"];
			}
			else
			{
				factoryView["Name"] = "Your " + ftype["Name"];
			}
			factoryView.EndEdit();


			returnValue = ((int)factoryView["SectorFactoryId"]);
			DataRowView[] resources = DataManager.GetCurrentView("FactoryTypeResources").FindRows(factoryTypeID);
			for(int j = 0; j < resources.Length; j++)
			{
				// sneaky hack to deal with SPPs having a resource but no product lol
				if(npc || ((ResourceType)resources[j]["Type"]) == ResourceType.Product || ((ResourceType)resources[j]["Type"]) == ResourceType.PrimaryResource || stType != SPPluginInterface.Constants.StationType.Normal || IsSPP(factoryTypeID))
				{
								//ok, don't add some resources that are there
								//only for npc factories for player's ones.
					factoryView = factoryResourceDv.AddNew();
					factoryView["FactoryId"] = returnValue; // auto generated key, use allows record update without repeat DV lookup
					factoryView["ResourceId"] = resources[j]["ResourceId"];
					if(factoryTypeID.IndexOf("_POWER") > 0 && 
						(ResourceType)(resources[j]["Type"]) == ResourceType.SecondaryResource)
					{
						// Power plant secondary resources and NPC primary resources are stored as
						// primary resources.
						factoryView["Type"] = (int)ResourceType.PrimaryResource; // Pure Hack - give all resources resources the demand resource primary type.
					}
					else if (resources[j]["Type"] != DBNull.Value && (int)resources[j]["Type"] == (int)ResourceType.NPCPrimaryResource)
					{
						factoryView["Type"] = (int)ResourceType.PrimaryResource; // Pure Hack - give all resources resources the demand resource primary type.
					}
					else
					{
						factoryView["Type"] = resources[j]["Type"];
					}
					factoryView.EndEdit();
				}
			}
			return returnValue;
		}

		/// <summary>
		/// Only 100, 150, 200 and 450 are known; other values use the 100% constant. For 100:
		/// 276/118 × 10/23 ≈ 1.017; for 450: 276/90 × 10/23 ≈ 1.333.
		/// </summary>
		public static double GetSunScaleFactor(int sunPercent)
		{
			double returnVar = 1.0;
			int factoryConst = 118;
			switch(sunPercent)
			{
				case 100:
					factoryConst = 118;
					break;
				case 150:
					factoryConst = 106;
					break;
				case 200:
					factoryConst = 98;
					break;
				case 450:
					factoryConst = 90;
					break;
				default:
					break;
			}
			returnVar = (276.0 / factoryConst) * (10.0 / 23.0);
			return returnVar;
		}




		//Data access
		public static BindingContext Context
		{
			get
			{
				return globalContext;
			}
			set
			{
				globalContext = value;
			}
		}

		//Methods for accessing state variables

		//Get / Set Modified flag
		public static bool Modified
		{
			get
			{
				return modified;
			}
			set
			{
				modified = value;
			}
		}

		//Get / Set edit mode
		public static EditType EditingType
		{
			get
			{
				return editType;
			}
			set
			{
				EditType oldType = editType;
				editType = value;
				// The event carries the old mode, not the new one.
				OnDataChange(new DataChangeEventArgs(oldType, modified));
			}
		}

		//get filename
		public static string FileName
		{
			get
			{
				// An empty name means the file was never saved, and the localized default name is
				// shown.
				if(fileName == "") return defaultFileName;
				else return fileName;
			}
		}

		//test for unsaved file
		public static bool UnsavedFile
		{
			get
			{
				return fileName == "";
			}
		}

		//Get/Set method for Inclue NPC? checkbox - needed for window handling classes
		//that need to live outside of the main form.
		public static bool IncludeNPC
		{
			get
			{
				return includeNPC;
			}
			set
			{
				includeNPC = value;
			}
		}



	}

}
