namespace SectorPlanner
{
	/// <summary>
	/// Summary description for SectorGate.
	/// </summary>
	public class SectorGate
	{
		/// <summary>
		/// Gate position, used as the X, Y coordinates of the sector it leads to.
		/// </summary>
		public SectorGate( int X, int Y )
		{
			this.X = X;
			this.Y = Y;
		}
		public int X;
		public int Y;
	}
}
