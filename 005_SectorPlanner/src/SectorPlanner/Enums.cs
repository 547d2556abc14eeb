namespace SectorPlanner
{
	public enum GateDirection
	{
		/// <summary>
		/// Member order fixes the underlying values, so reordering changes any stored or cast
		/// integer.
		/// </summary>
		South,
		North,
		East,
		West
	}

	public enum EditType
	{
		PlayerData,
		UniverseData
	}

	public enum WareSize
	{
		/// <summary>
		/// Sizes run upward from none to station; comparisons by value rely on this order.
		/// </summary>
		none, 
		small,
		medium,
		large,
		extraLarge,
		station
	}

	/// <summary>
	/// Defines the different types of resources used in X3TC.
	/// </summary>
	public enum ResourceType
	{
	Product,
	PrimaryResource,
	SecondaryResource,
	/// <summary>
	/// This is a special kind of primary resource for npc 
	/// that consumes without delivering
	/// anything.
	/// </summary>
	NPCPrimaryResource
	}


} // end of namespace
