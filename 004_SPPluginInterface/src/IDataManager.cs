using System.Data;
using System.Drawing;

namespace SPPluginInterface
{
    /// <summary>
    /// Commands that plugins can issue to the data manager
    /// </summary>
    /// <remarks>
    /// 	<para>This interface should be used as little as possible. It is up to the implementation</para>
    /// </remarks>
    public interface IDataManager
    {
        /// <summary>
        /// Returns a specfic table from the dataset
        /// </summary>
        /// <param name="tableName">Table name</param>
        /// <returns>The named table, or null if not found</returns>
        DataTable GetTable(string tableName);

        /// <summary>
        /// For a given station name, create the key that could be used to search the database on
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        string MakeKeyFromName(string name);

        /// <summary>
        /// For a given sector location, create the key that could be used to search the database on
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        string MakeSectorKeyFromLocation(int x, int y);

        /// <summary>
        /// Builds a lookup key from a numeric main type and sub type pair.
        /// </summary>
        string MakeResourceKey(int mainType, int subType);

        /// <summary>
        /// Turns on the suspend action (events)
        /// </summary>
        /// <remarks>By using events, we're caused to redraw the sector view for every change. When updating several
        /// thing at the same time, we can suspend the events until we're finished</remarks>
        void SuspendEvents();

        /// <summary>
        /// Re-enable actions (events)
        /// </summary>
        void ResumeEvents();

        /// <summary>
        /// Gets the colour object for a race by its internal id.
        /// e.g. Boron's default colour is DarkGreen
        /// </summary>
        /// <param name="raceId"></param>
        /// <returns>A color object</returns>
        Color GetRaceColour(string raceId);        

        /// <summary>
        /// Has the document been modified
        /// </summary>
        bool Modified { get;}

        /// <summary>
        /// The filename of the current document
        /// </summary>
        string FileName { get;}
    }
}
