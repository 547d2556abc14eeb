namespace SectorPlanner.Components
{
	/// <summary>
	/// Summary description for CoolRoundedType.
	/// </summary>
	public enum CoolRoundedType
	{
		/// <summary>
		/// The rounded style controls how a cell edge is drawn, not its size.
		/// </summary>
		None, // normal rectangular cell
		Inset, // imitates a 3d sunk in cell
		Outset // imitates a 3d outset cell
	}
}
