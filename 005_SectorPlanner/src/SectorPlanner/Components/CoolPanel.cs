using System.Windows.Forms;

namespace SectorPlanner.Components
{
	/// <summary>
	/// The scrolling map panel. It is double buffered, so its background image and the sector
	/// controls on it do not flicker while the map scrolls.
	/// </summary>
	public class CoolPanel : System.Windows.Forms.Panel
	{
		public CoolPanel()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.UserPaint, true);
		}
	}
}
