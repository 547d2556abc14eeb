/*
 * Imports a saved universe state from two semicolon-separated text files into the host's data
 * tables. PerformAction asks before discarding unsaved data, lets the user pick a folder and
 * checks that both files are in it. It then calls importFile, which reads stations into a Universe
 * of Sector and Station objects and attaches resource rows to those stations by a
 * sector-key-plus-ID string. UpdateDB then writes that model into the Sector, SectorFactories and
 * FactoryResources tables while host events are suspended. FileHeader turns each file's second
 * line into a column-name-to-index map, so fields are found by name rather than position.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;

using SPPluginInterface;
using SPPluginInterface.Constants;
using Path = System.IO.Path;

namespace ImportUniverse
{
	/// <summary>
	/// Keys passed to Host.Localization.GetApplicationString to fetch the localized dialog and
	/// message texts.
	/// </summary>
	public class ResourceNames
	{
		public const string MB_DiscardQuery         = "MB.DiscardQuery";
		public const string MB_AbandonQuery         = "MB.AbandonQuery";
		public const string MB_QuitQuery            = "MB.QuitQuery";
		public const string North                   = "North";
		public const string East                    = "East";
		public const string South                   = "South";
		public const string West                    = "West";
		public const string Explore                 = "Explore";
		public const string TextFileFilter          = "TextFileFilter";
		public const string MB_FileNotFound         = "MB.FileNotFound";
		public const string MB_FileCannotOpen       = "MB.FileCannotOpen";
		public const string SelectX3Dir             = "SelectX3Dir";
		public const string MB_AreYouSure           = "MB.AreYouSure";
		public const string MB_InvalidVersion       = "MB.InvalidVersion";
	}

	/// <summary>
	/// Maps each column name in a header row to its zero-based position, so later rows can be
	/// indexed by name. If a name appears twice, the later position wins. Lookups are
	/// case-sensitive, which is why the station file is read with "Maintype" and the resource file
	/// with "MainType".
	/// </summary>
	public class FileHeader
	{
		Hashtable columns;

		public FileHeader(string[] data)
		{
			columns = new Hashtable(data.Length);

			for (int i = 0; i < data.Length; i++)
				columns[data[i]] = i;
		}

		public int Count
		{
			get { return columns.Count; }
		}

		public int this[string column]
		{
			get 
			{
				object o = columns[column];

				// A missing column throws rather than returning a default index, so a header
				// without an expected name aborts the parse of that row.
				if (o == null)
					throw new IndexOutOfRangeException(String.Format("{0} not found.", column));

				return (int)o; 
			}
		}
	}

	/// <summary>
	/// An Import Plugin that imports the status of the Universe from the CSV files.
	/// </summary>
	public class ImportUniverse : APluginBase
	{
		private const string stationFile = "log09999.txt";
		private const string resourceFile = "log09998.txt";

		private Guid uuid = new Guid("1C27C13E-04A5-4C19-831E-310301D3AD1F");

		public override string Name
		{
			get { return "Import Universe"; }
		}

		public override string Description
		{
			get { return "Imports the current state of the X-Universe."; }
		}

		public override string Author
		{
			get { return "Sample Author"; }
		}

		public override Guid UUID
		{
			get { return uuid; }
		}

		public override PluginType Type
		{
			get { return PluginType.ptFile; }
		}

		public override string MenuText
		{
			get
			{
				return "Import Universe...";
			}
		}

		/// <summary>
		/// Returns an empty string when the registry key is absent; PerformAction treats an empty
		/// string as "no preset folder".
		/// </summary>
		private string getX3Path()
		{
			using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\KOCHMedia Deutschland GmbH\KOCHUpdate\X3 Reunion", false))
			{
				string x3Path = "";
				if (key != null)
				{
					x3Path = (string)key.GetValue("INSTALL_DIR");
					key.Close();
				}
				return x3Path;
			}
		}

		/// <summary>
		/// The order matters: unsaved data is confirmed first, and the current document is cleared
		/// only after both input files are found. Only the first missing file is reported, because
		/// the resource check is an else-branch.
		/// </summary>
		public override void PerformAction(string sectorId)
		{
      if (!checkDataLossOK())
        return;
      
			using (FolderBrowserDialog dlg = new FolderBrowserDialog())
      {
        dlg.ShowNewFolderButton = false;
				string path = getX3Path();
				if (path != "")
				{
					dlg.SelectedPath = path;
				}
        dlg.Description = Host.Localization.GetApplicationString(ResourceNames.SelectX3Dir);

        // show the dialog and get the info
        if (dlg.ShowDialog() == DialogResult.OK)
        {
          bool valid = true;
          string fileStr = Host.Localization.GetApplicationString(ResourceNames.MB_FileNotFound);

          // check if the selected directory exists and if the supplied 
          // files are located in it
          if (!File.Exists(Path.Combine(dlg.SelectedPath, stationFile)))
          {
            valid = false;
            MessageBox.Show(Host.MainWindow, String.Format(fileStr, Path.Combine(dlg.SelectedPath, stationFile)),
              Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
          }
          else if (!File.Exists(Path.Combine(dlg.SelectedPath, resourceFile)))
          {
            valid = false;
            MessageBox.Show(Host.MainWindow, String.Format(fileStr, Path.Combine(dlg.SelectedPath, resourceFile)),
              Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
          }

          if (valid)
          {
            // The document is reset before importing. If importFile returns null, nothing is
            // written, but the empty document is still redrawn.
            Host.NewDocument();

            Universe universe = importFile(dlg.SelectedPath);
            if (universe != null)
              UpdateDB(universe);

            Host.Redraw();
          }
        }
      }
		}

		/// <summary>
		/// Resources of type 7 are always rejected. Any other resource counts only if its key built
		/// by MakeResourceKey is found in the Resources view sorted by ResourceId.
		/// </summary>
		private bool ResourceExists(DataView resLookup, int type, int subtype)
		{
			bool exists = false;

			// don't import xenon and khaak
			if (type != 7)
			{
				int i = resLookup.Find(Host.DataManager.MakeResourceKey(type, subtype));
				if (i >= 0)
				{
					exists = true;
				}
			}
			return exists;
		}

    /// <summary>
    /// Writes the parsed model into the host tables. SuspendEvents and ResumeEvents bracket the
    /// whole batch, so listeners see one change rather than one per row. Sectors whose location key
    /// is not in the Sector table are skipped entirely, along with their stations.
    /// </summary>
    private void UpdateDB(Universe universe)
    {
			Host.DataManager.SuspendEvents();
      // prepare the data access objects
      DataView sectorLookup = new DataView(Host.DataManager.GetTable("Sector"), "", "SectorId", DataViewRowState.CurrentRows);
			// The view is sorted on columns t and s, so Find takes a two-element key of station
			// Type and Subtype in that order.
			DataView factoryLookup = new DataView(Host.DataManager.GetTable("FactoryTypes"), "", "t, s", DataViewRowState.CurrentRows);
      DataTable resourceTable = Host.DataManager.GetTable("FactoryResources");
      DataView resLookup = new DataView(Host.DataManager.GetTable("Resources"), "", "ResourceId", DataViewRowState.CurrentRows);

      foreach (Sector sector in universe.Sectors.Values)
      {
        // update the critical data of the sector
        string sectorId = Host.DataManager.MakeSectorKeyFromLocation(sector.Location.X, sector.Location.Y);
        // Stations are keyed by sector, so every earlier SectorFactories row for a known sector is
        // deleted before the new rows are added. Re-importing therefore replaces rather than
        // duplicates them.
        int sectorIndex = sectorLookup.Find(sectorId);

        // only known sectors are made visible and updated
				if (sectorIndex >= 0)
				{
					sectorLookup[sectorIndex].BeginEdit();
					sectorLookup[sectorIndex]["Visible"] = true;
					sectorLookup[sectorIndex].EndEdit();

				// import all factories in the sector

        DataTable sectorFactoryTable = Host.DataManager.GetTable("SectorFactories");

        // Reset all sector station entries
				DataRow[] sectorFactories = sectorFactoryTable.Select("SectorId = " + sectorId); // Select stations for sectorId
        foreach (DataRow sfr in sectorFactories)
        {
          // Delete station record
          sfr.Delete();
        }

        // import all resource factories, mines, NPC stations and player stations
        foreach (Station station in sector.Stations)
        {
          // cannot import complex components
          if (!station.IsComplexComponent)
          {
						// A negative index means the station's type/subtype pair is not a known
						// factory type. Such rows keep the station's own race, a multiplier of 1
						// and a product volume of 1, and are marked Exclude.
						int index = factoryLookup.Find(new object[]{station.Type, station.Subtype});

            string factoryId = "";
            // Local copy of the multiplier that is used only in the yield calculation below. It
            // stays 1 when the factory type has a null Multiplier, even though the row then stores
            // that null.
            int multi = 1;

            DataRow sectorFactoryRow = sectorFactoryTable.NewRow();
            sectorFactoryRow.BeginEdit();
            sectorFactoryRow["Name"] = station.Name;
            sectorFactoryRow["SectorId"] = sectorId;
            sectorFactoryRow["RaceId"] = station.Race;
            if (index >= 0)
            {
              // known factory types take the race and defaults of the factory type
              sectorFactoryRow["RaceId"] = factoryLookup[index]["RaceId"];
              factoryId = (string)factoryLookup[index]["FactoryId"];
              if (factoryLookup[index]["Multiplier"] != System.DBNull.Value)
                multi = (int)factoryLookup[index]["Multiplier"];
              sectorFactoryRow["Multiplier"] = factoryLookup[index]["Multiplier"];
            }
            else
              sectorFactoryRow["Multiplier"] = 1;

            // Product volume depends on ownership: NPC stations take NPCProductVolume and player
            // stations take PlayerProductVolume from the factory type.
            if (index < 0) // Default
            {
              Console.WriteLine("Station: {0}", station.Name);
              sectorFactoryRow["ProductVolume"] = 1;
            }
            else if (station.NPC)
            {
              sectorFactoryRow["ProductVolume"] = factoryLookup[index]["NPCProductVolume"];
            }
            else
            {
              sectorFactoryRow["ProductVolume"] = factoryLookup[index]["PlayerProductVolume"];
            }

            // Yield is only set for factory IDs containing "_SIL" or "_ORE" after the first
            // character. Unknown types have an empty factoryId, so they never get a yield.
            if ((factoryId.IndexOf("_SIL") > 0) || (factoryId.IndexOf("_ORE") > 0)) // Calculate Yield and fit Parameters
            {
              if (station.NPC)
              {
                sectorFactoryRow["Yield"] = 40;
              }
              else
              {
                // Worked example: multi 2, CycleTime 30, NumberProducts 20 gives 2*30/20 = 3.0.
                // For an ore ID this gives 600/(3-1)-1 = 299, and for a silicon ID 2400/2-1 =
                // 1199. The cast truncates toward zero.
                float prodPerSec = multi * (float)station.CycleTime / station.NumberProducts;
                int TgtProd = 600;
                if (factoryId.IndexOf("_SIL") > 0)
                  TgtProd = 2400;
                int yield = (Int32)((TgtProd / (prodPerSec - 1)) - 1);
                sectorFactoryRow["Yield"] = yield;
              }
            }

            sectorFactoryRow["NPC"] = station.NPC;
            if (index >= 0)
            {
              sectorFactoryRow["Exclude"] = false;
              sectorFactoryRow["Type"] = factoryLookup[index]["Type"];

              // Corrections of Plugin for X3
              if (factoryLookup[index]["Type"] != System.DBNull.Value)
              { // Corrections for special cases
                // The stored row type is corrected for player mines, but station.StationType below
                // still takes the factory table's type. Player mines therefore still get their
                // resources forced to SecondaryResource.
                if ((!station.NPC) && ((int)sectorFactoryRow["Type"] == (int)StationType.Mine)) // Player Mining Stations must be changed from mining to processing
                  sectorFactoryRow["Type"] = (int)StationType.Normal;
                station.StationType = (StationType)factoryLookup[index]["Type"];
              }
              else
                station.StationType = StationType.Normal;
            }
            else
            {
              sectorFactoryRow["Exclude"] = true;
              sectorFactoryRow["Type"] = (int)StationType.Normal;
              station.StationType = StationType.Normal; // Factory not known in table factories (new)
            }
            // Station coordinates are scaled by the same factor on each axis and truncated to int
            // before storing.
            sectorFactoryRow["X"] = (int)(station.Location.X * 500.02);
            sectorFactoryRow["Y"] = (int)(station.Location.Y * 500.02);
            sectorFactoryRow["Z"] = (int)(station.Location.Z * 500.02);
            sectorFactoryRow.EndEdit();
            sectorFactoryTable.Rows.Add(sectorFactoryRow);

						// Read after Rows.Add, so a value assigned when the row joins the table is
						// picked up. It links each FactoryResources row to this station row.
						int sectorFactoryIndex = (int)sectorFactoryRow["SectorFactoryId"];

            // update the resources
            foreach (Resource res in station.Resources)
            {
              // Only resources that pass ResourceExists are linked. Others read from the file are
              // dropped without notice.
              if (ResourceExists(resLookup, res.Type, res.Subtype))
              {
                DataRow row = resourceTable.NewRow();
                row.BeginEdit();
                // first store linking data
                row["FactoryId"] = sectorFactoryIndex;
                row["ResourceId"] = Host.DataManager.MakeResourceKey(res.Type, res.Subtype);
                // now store actual resource info
                row["Price"] = res.Price;
                // Mines store every resource as usable regardless of the type read from the
                // file.
                if (station.StationType == StationType.Mine) // Force the resource type of mining stations
                  row["Type"] = (int)ResourceType.SecondaryResource;
                else
                  row["Type"] = (int)res.ResourceType;
                row.EndEdit();

                resourceTable.Rows.Add(row);
              }
            }
          }
        }
				}
      }
			Host.DataManager.ResumeEvents();
    }

    /// <summary>
    /// Returns the parsed model. It returns a partial model if the station file cannot be read, and
    /// null if the resource file header has fewer than 8 columns, which makes PerformAction skip
    /// the database update.
    /// </summary>
    private Universe importFile(string importPath)
    {
      Universe retVal = new Universe();
      string filePath = Path.Combine(importPath, stationFile);

      try
      {
        using (StreamReader stationReader = new StreamReader(filePath))
        {
          // check stations
          string line;
          // Declared outside the loop but reassigned from each data row; no value carries from one
          // row to the next.
          int sectorX = 0;
          int sectorY = 0;
          FileHeader header = null;
          int stationLineCount = 0;

          while ((line = stationReader.ReadLine()) != null)
          {
            stationLineCount++;
            string[] data = line.Split(new char[] { ';' });

            if ((data.Length == 1) || (stationLineCount <= 2)) // Ignore 1st line only separator and other short linest
            {
              if (stationLineCount == 2) // header line 2
                header = new FileHeader(data);

              continue;
            }

            // Sector coordinates are parsed outside the inner try, so a bad value here is not
            // caught by that handler. Only IOException is handled by this method.
            sectorX = int.Parse(data[header["S-X"]]);
            sectorY = int.Parse(data[header["S-Y"]]);
            Point location = new Point(sectorX, sectorY);

            // A new Sector is built for every row. Universe.addSector keeps the first one per
            // location, so the stations of one sector end up in a single list.
            Sector sector = new Sector(location);

            // Rows with at least as many fields as the header become stations. Shorter rows still
            // register their sector, so it can be made visible even without stations.
            if (data.Length >= header.Count)
            {
              try
              {
                // The station ID is the sector key plus the file's ID column, matching the key the
                // resource file builds from its Station column. Any failure, including a parse
                // error or an unknown race rejected by the Station constructor, drops just this
                // row.
                Station station = new Station(int.Parse(data[header["Maintype"]]), int.Parse(data[header["subtype"]]), data[header["name"]],
                  new Point3D(int.Parse(data[header["x"]]), int.Parse(data[header["y"]]), int.Parse(data[header["z"]])),
                  Host.DataManager.MakeSectorKeyFromLocation(sectorX, sectorY) + data[header["ID"]], data[header["owner"]], int.Parse(data[header["prodcycle"]]), int.Parse(data[header["nrprod"]]));
                retVal.AddStation(sector, station);
              }
              catch (Exception)
              {
              }
            }
            else
              retVal.AddSector(sector);
          }
        }
      }
      catch (IOException ioe)
      {
        string cannotOpen = Host.Localization.GetApplicationString(ResourceNames.MB_FileCannotOpen);
        MessageBox.Show(Host.MainWindow, String.Format(cannotOpen, Path.GetFileName(filePath), ioe.Message),
          Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
        // After a station-file read error the resource file is not read. The possibly partial
        // model is still returned and written.
        return retVal;
      }

      // check resources
      filePath = Path.Combine(importPath, resourceFile);
      try
      {
        using (StreamReader resourceReader = new StreamReader(filePath))
        {
          string line;
          FileHeader header = null;
          int resourceLineCount = 0;

          while ((line = resourceReader.ReadLine()) != null)
          {
            resourceLineCount++;
            string[] data = line.Split(new char[] { ';' });

            if ((data.Length == 1) || (resourceLineCount <= 2)) // ignore first line
            {
              if (resourceLineCount == 2)
              {
                header = new FileHeader(data);
                // A header with fewer than 8 columns is treated as an unsupported file format. The
                // whole import is abandoned with null, even though stations were already parsed.
                if (header.Count < 8)
                {
                  string invalidVersion = Host.Localization.GetApplicationString(ResourceNames.MB_InvalidVersion); // Some Message bot entries are too old to be imported
                  MessageBox.Show(Host.MainWindow, invalidVersion, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                  return null;
                }
              }
              continue;
            }

            ResourceType type;
            // Unrecognised type strings fall back to Product, the same as "Prod".
            switch (data[header["Type"]])
            {
              case "Prod": type = ResourceType.Product; break;
              case "PriRes": type = ResourceType.PrimaryResource; break;
              case "SecRes": type = ResourceType.SecondaryResource; break;
              default: type = ResourceType.Product; break;
            }

            Resource res = new Resource(type, data[header["Name"]], int.Parse(data[header["MainType"]]),
              int.Parse(data[header["SubType"]]), int.Parse(data[header["Price"]]));

            int sectorX = int.Parse(data[header["S-X"]]);
            int sectorY = int.Parse(data[header["S-Y"]]);
            // Built the same way as Station.InternalId, so AddResource can find the owning
            // station. Resources for unknown IDs are ignored there.
            string stationId = Host.DataManager.MakeSectorKeyFromLocation(sectorX, sectorY) + data[header["Station"]];

            retVal.AddResource(stationId, res);
          }
        }
      }
      catch (IOException ioe)
      {
        // A resource-file read error is reported, but the stations already parsed are still
        // returned.
        string cannotOpen = Host.Localization.GetApplicationString(ResourceNames.MB_FileCannotOpen);
        MessageBox.Show(Host.MainWindow, String.Format(cannotOpen, Path.GetFileName(filePath), ioe.Message),
          Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
      }

      return retVal;
    }


		/// <summary>
		/// Returns true when nothing is modified. Otherwise it returns true only if the user
		/// answers Yes to discarding the named file's changes.
		/// </summary>
		private bool checkDataLossOK()
		{
			bool OK = true;
			if (Host.DataManager.Modified)
			{
				string message = String.Format(Host.Localization.GetApplicationString(ResourceNames.MB_DiscardQuery),
					Host.DataManager.FileName);
				if (MessageBox.Show(Host.MainWindow, message, Application.ProductName, 
					MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
					OK = false;
			}
			return OK;
		}
  }

  /// <summary>
  /// Immutable integer position of a station within its sector, read from the x, y and z columns.
  /// </summary>
  public struct Point3D
  {
    private int x;
    private int y;
    private int z;

    public Point3D(int x, int y, int z)
    {
      this.x = x;
      this.y = y;
      this.z = z;
    }

    public int X
    {
      get { return x; }
    }

    public int Y
    {
      get { return y; }
    }

    public int Z
    {
      get { return z; }
    }
  }

  /// <summary>
  /// Immutable resource entry. Type and Subtype form the key passed to MakeResourceKey, and
  /// ResourceType is the category parsed from the file's Type column.
  /// </summary>
  class Resource
  {
    private ResourceType resType;
    private string name;
    private int type;
    private int subtype;
    private int price;

    public Resource(ResourceType resType, string name, int type, int subtype, int price)
    {
      this.resType = resType;
      this.name = name;
      this.type = type;
      this.subtype = subtype;
      this.price = price;
    }

    public ResourceType ResourceType
    {
      get { return resType; }
    }

    public string Name
    {
      get { return name; }
    }

    public int Type
    {
      get { return type; }
    }

    public int Subtype
    {
      get { return subtype; }
    }

    public int Price
    {
      get { return price; }
    }
  }

  /// <summary>
  /// Sector identified by its grid location. The location is also its key in Universe.Sectors, and
  /// its station list is filled by Universe.AddStation.
  /// </summary>
  class Sector
  {
    Point location;
    ArrayList stations = null;
    
    public Sector(Point location)
    {
      this.location = location;
      stations = new ArrayList();
    }

    public ArrayList Stations
    {
      get { return stations; }
    }

    public Point Location
    {
      get { return location; }
    }
  }

  class Station
  {
    private int type;
    private int subtype;
    private string name;
    private Point3D location;
    private string internalId;
    private string race;
    private int cycleTime;
    private int numProducts;
    private StationType stationType;

    ArrayList resources;

    /// <summary>
    /// A race of "pirates" (any case) is stored as "pirate". Any race other than player must name a
    /// Races member, ignoring case; otherwise Enum.Parse throws and importFile drops the station.
    /// The parsed value is discarded.
    /// </summary>
    public Station(int type, int subtype, string name, Point3D location, string internalId, string race, int cycleTime, int numProducts)
    {
      this.type = type;
      this.subtype = subtype;
      this.name = name;
      this.location = location;
      this.internalId = internalId;
			if (race.ToLower() == "pirates") {
				race = "pirate";
			}
      this.race = race;
			if (race.ToLower() != "player") { 
				Enum.Parse(typeof(Races), race, true);
			}
      this.cycleTime = cycleTime;
      this.numProducts = numProducts;
	    
      resources = new ArrayList();
    }

    public int Type
    {
      get { return type; }
    }

    public int Subtype
    {
      get { return subtype; }
    }

    public string Name
    {
      get { return name; }
    }

    public Point3D Location
    {
      get { return location; }
    }

    public string InternalId
    {
      get { return internalId; }
    }

    public int CycleTime
    {
      get { return cycleTime; }
    }

    public int NumberProducts
    {
      get { return numProducts; }
    }

    /// <summary>
    /// Every race except "player", compared case-insensitively, counts as NPC.
    /// </summary>
    public bool NPC
    {
      get { return race.ToLower() != "player"; }
    }

		public string Race
		{
			get { return race.ToLower();}
		}

    /// <summary>
    /// Not read from the file. It stays at its default until UpdateDB sets it from the factory
    /// table, and it decides whether resources are forced to SecondaryResource.
    /// </summary>
    public StationType StationType
    {
      set { stationType = value; }
      get { return stationType; }
    }

    public ArrayList Resources
    {
      get { return resources; }
    }

    public bool IsComplexComponent
    {
      get
      {
        bool retVal = false;

        // Factories with subtypes 223 to 232 inclusive are complex components and are not
        // imported.
        if (type == (int)WareType.Factory && subtype >= 223 && subtype <= 232)
          retVal = true;

        return retVal;
      }
    }
  }

  /// <summary>
  /// In-memory model built by importFile and consumed by UpdateDB. Sectors are keyed by Point
  /// location, and stations are also indexed by InternalId so resources can be attached.
  /// </summary>
  class Universe
  {
    Hashtable sectors;  //!< List of sectors in Universe
    Hashtable stations;  //!< List of stations in Universe


    public Universe()
    {
      sectors = new Hashtable();
      stations = new Hashtable();
    }

    public void AddStation(Sector sector, Station station)
    {
      Sector updSector = addSector(sector);

      // add station
      updSector.Stations.Add(station);

      // add it here to allow quick lookup later on
      stations[station.InternalId] = station;
    }

    public void AddSector(Sector sector)
    {
      addSector(sector);
    }

    public void AddResource(string stationId, Resource res)
    {
      Station station = stations[stationId] as Station;

      if (station != null)
      {
        station.Resources.Add(res);
      }
    }

    /// <summary>
    /// Returns the sector already stored for this location if there is one, so the passed instance
    /// is discarded in that case. Point keys compare by coordinate value.
    /// </summary>
    private Sector addSector(Sector sector)
    {
      Sector retVal = sectors[sector.Location] as Sector;

      if (retVal == null)
      {
        retVal = sector;
        sectors[sector.Location] = retVal;
      }

      return retVal;
    }

    public Hashtable Sectors
    {
      get { return sectors; }
    }
  }
}
