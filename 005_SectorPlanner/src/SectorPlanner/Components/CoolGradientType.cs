namespace SectorPlanner.Components
{
	/// <summary>
	/// Summary description for CoolGradientType.
	/// </summary>
	public enum CoolGradientType
	{
		/// <summary>
		/// Explicit values keep stored or serialized gradient settings stable if members are
		/// reordered.
		/// </summary>
		Solid = 0,
		Horizontal = 1,
		Diagonal = 2
	}
}
