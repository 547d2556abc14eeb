/*
 * Defines the planner's typed data set: the sector map, its gates, the stations placed in each
 * sector with their bought and sold wares, and the catalogues of station types, wares, races and
 * settings. The constructor builds every table through AddTable, which keys each on its first
 * column; afterwards it adjusts auto numbering, defaults and one composite key, and then links the
 * tables by relations. Tables must exist before the relations that name their columns, so the
 * relations come last.
 */
using System;
using System.Data;

namespace SectorPlanner
{
	/// <summary>
	/// The universe: sectors and their gates, the stations placed in them with their wares, and
	/// the catalogues of wares, station types and races. Every table has a primary key, so a
	/// player's DiffGram merges back over the base rows.
	/// </summary>
	public class _X_Universe : DataSet
	{
		public _X_Universe()
		{
			DataSetName = "_X_Universe";

			// Sector rows are keyed by their string SectorId, which Gates and SectorFactories rows
			// point back to.
			DataTable sector = AddTable("Sector", "SectorId", typeof(string), "Name", typeof(string), "X", typeof(int),
				"Y", typeof(int), "Sun", typeof(int), "RaceId", typeof(string), "Visible", typeof(bool),
				"Description", typeof(string));
			DataTable factories = AddTable("SectorFactories", "SectorFactoryId", typeof(int), "SectorId", typeof(string),
				"Name", typeof(string), "RaceId", typeof(string), "Product", typeof(string), "MaxStock", typeof(int),
				"NPC", typeof(bool), "Exclude", typeof(bool), "ProductVolume", typeof(double), "Type", typeof(int),
				"X", typeof(int), "Y", typeof(int), "Z", typeof(int), "Yield", typeof(int), "SellPrice", typeof(int),
				"Multiplier", typeof(int));
			// Seed 1 numbers new stations 1, 2, 3 and so on, so a row added with a null id gets
			// the next free number.
			factories.Columns["SectorFactoryId"].AutoIncrement = true;
			factories.Columns["SectorFactoryId"].AutoIncrementSeed = 1;
			// Defaults let a station row be added without naming a product or an NPC flag.
			factories.Columns["Product"].DefaultValue = "";
			factories.Columns["NPC"].DefaultValue = false;
			DataTable factoryResources = AddTable("FactoryResources", "FactoryResourceId", typeof(int), "FactoryId", typeof(int),
				"ResourceId", typeof(string), "Type", typeof(int), "Price", typeof(int));
			factoryResources.Columns["FactoryResourceId"].AutoIncrement = true;
			factoryResources.Columns["FactoryResourceId"].AutoIncrementSeed = 1;
			// "t" and "s" are kept as named; nothing here reads them.
			DataTable factoryTypes = AddTable("FactoryTypes", "FactoryId", typeof(string), "Name", typeof(string),
				"RaceId", typeof(string), "Multiplier", typeof(int), "Type", typeof(int), "PlayerProductVolume", typeof(double),
				"NPCProductVolume", typeof(double), "t", typeof(int), "s", typeof(int));
			DataTable factoryTypeResources = AddTable("FactoryTypeResources", "FactoryId", typeof(string),
				"ResourceId", typeof(string), "Type", typeof(int));
			// Replaces the single key AddTable set on FactoryId; with that key alone a station
			// type could list only one ware, and a second row for it would break uniqueness.
			factoryTypeResources.PrimaryKey = new DataColumn[] { factoryTypeResources.Columns["FactoryId"], factoryTypeResources.Columns["ResourceId"] };
			AddTable("Resources", "ResourceId", typeof(string), "Name", typeof(string), "HourlyUnits", typeof(double),
				"Min", typeof(int), "Max", typeof(int));
			AddTable("ResourceTypes", "Type", typeof(int), "Name", typeof(string));
			DataTable races = AddTable("Races", "RaceId", typeof(string), "Name", typeof(string));
			DataTable gates = AddTable("Gates", "GateId", typeof(int), "SectorId", typeof(string), "X", typeof(int),
				"Y", typeof(int), "Direction", typeof(int), "xLoc", typeof(int), "yLoc", typeof(int), "zLoc", typeof(int));
			gates.Columns["GateId"].AutoIncrement = true;
			gates.Columns["GateId"].AutoIncrementSeed = 1;
			// New gates default to the South direction at location 0, 0, 0 when the caller fills
			// in only the sector and grid position.
			gates.Columns["Direction"].DefaultValue = (int)GateDirection.South;
			gates.Columns["xLoc"].DefaultValue = 0;
			gates.Columns["yLoc"].DefaultValue = 0;
			gates.Columns["zLoc"].DefaultValue = 0;
			// Keyed by Name, so each setting holds one row and a second row with the same name is
			// refused.
			AddTable("ConfigParams", "Name", typeof(string), "Type", typeof(string), "Data", typeof(string));

			// Relations.Add with two columns also creates the matching constraints, so a gate,
			// station or station ware row whose parent id is missing is refused while constraints
			// are enforced. GetChildRows uses these relation names.
			Relations.Add("SectorGates", sector.Columns["SectorId"], gates.Columns["SectorId"]);
			Relations.Add("SectorSectorFactories", sector.Columns["SectorId"], factories.Columns["SectorId"]);
			Relations.Add("SectorFactoriesFactoryResources", factories.Columns["SectorFactoryId"], factoryResources.Columns["FactoryId"]);
			Relations.Add("RacesFactoryTypes", races.Columns["RaceId"], factoryTypes.Columns["RaceId"]);
		}

		public DataTable SectorFactories
		{
			get
			{
				return Tables["SectorFactories"];
			}
		}

		/// <summary>
		/// Adds a table from name and type pairs; the first column is its primary key.
		/// </summary>
		private DataTable AddTable(string name, params object[] columns)
		{
			DataTable table = Tables.Add(name);
			// Steps through name and type pairs; an odd number of arguments would read past the
			// end at i + 1.
			for (int i = 0; i < columns.Length; i += 2)
			{
				table.Columns.Add((string)columns[i], (Type)columns[i + 1]);
			}
			// Every table is keyed on its first column, which lets Rows.Find look rows up by id.
			table.PrimaryKey = new DataColumn[] { table.Columns[0] };
			return table;
		}
	}
}
