/*
 * Holds a station entry with display text, an integer id and multipliers; SellPrice starts at -1,
 * and ToString returns the text, so list controls display it.
 */
namespace SectorPlanner
{
	/// <summary>
	/// Summary description for StationElement.
	/// </summary>
	public class StationElement
	{
		public string		Text;
		public int			Id;
		public string		ProductId;
		public int			FactoryMultiplier;
		public double		ProductMultiplier;
		public int			SellPrice;

		public StationElement(string text, int id, int multiplier, double productMultiplier)
		{
			Text = text;
			Id = id;
			ProductId = "";
			FactoryMultiplier = multiplier;
			ProductMultiplier = productMultiplier;
			SellPrice = -1;
		}

		public override string ToString()
		{
			return Text;
		}
	}
}
