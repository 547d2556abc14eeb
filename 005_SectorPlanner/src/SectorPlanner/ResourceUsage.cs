namespace SectorPlanner
{
	/// <summary>
	/// How much of a ware the stations of a sector (or a group of sectors) make and use. Needs are
	/// negative usage.
	/// </summary>
	public class ResourceUsage
	{
		public double Produced;
		public double Consumed;

		public double Usage
		{
			get { return Produced - Consumed; }
		}

		public bool IsProduced
		{
			get { return Produced > 0; }
		}

		/// <summary>
		/// Returns a new object, so the per sector usage that is added up stays as it was.
		/// </summary>
		public static ResourceUsage operator +(ResourceUsage a, ResourceUsage b)
		{
			ResourceUsage sum = new ResourceUsage();
			sum.Produced = a.Produced + b.Produced;
			sum.Consumed = a.Consumed + b.Consumed;
			return sum;
		}
	}
}
