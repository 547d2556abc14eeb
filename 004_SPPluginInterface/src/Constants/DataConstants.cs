using System;

namespace SPPluginInterface.Constants
{
	/// <summary>
	/// This file contains constant values that are used to decode the underlying data files
	/// </summary>
	/// <remarks>	<para>These should never change, but are propritory. Use of third-party modifications of the database is not supported</para>
	/// </remarks>

	public enum WareType
	{
		/// <summary>
		/// Values start at 5 and skip 12, so a numeric range check or a cast can yield a value with
		/// no name.
		/// </summary>
		Dock=5,
		Factory=6,
		Ship=7,
		Laser=8,
		Shield=9,
		Rocket=10,
		WareE=11,
		WareB=13,
		WareF=14,
		WareM=15,
		WareT=16
	}

    /// <summary>
    /// Type of station
    /// </summary>
    public enum StationType
    {
        /// <summary>
        /// Zero is Normal, so a missing or default station type counts as a normal station.
        /// </summary>
        Normal=0,
        PirateBase=1,
        TradingDock=2,
        EquipDock=3,
        Wharf=4,
        Shipyard=5,
        NPCOnly=6,
        Mine=7
    }


    /// <summary>
    /// Values run from zero in this order.
    /// </summary>
    public enum MineralType
    {
    	Ore=0,
    	Silicon=1,
    	Nvidium=2,
    }

    /// <summary>
    /// Classifies a ware in a station's production as output, primary or secondary input, or a
    /// primary input used by NPC stations only.
    /// </summary>
    public enum ResourceType
    {
        Product=0,
        PrimaryResource=1,
        SecondaryResource=2,
        NPCPrimaryResource=3
    }

    /// <summary>
    /// Numbering starts at one and has gaps, so these values cannot be used as array indexes and a
    /// loop over a range will hit unnamed values.
    /// </summary>
    public enum Races
    {
        argon=1,
        boron=2,
        split=3,
        paranid=4,
        teladi=5,
        xenon=6,
        khaak=7,
        pirate=8,
        goner=9,
        unknown=14,
        yaki=19
    }

}
