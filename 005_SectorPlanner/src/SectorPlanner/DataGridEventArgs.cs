using System.Windows.Forms;

namespace SectorPlanner
{
	/// <summary>
	/// Handler for cell events that carry DataGridExtendedEventArgs instead of the standard grid
	/// arguments.
	/// </summary>
	public delegate void ExtendedCellEventHandler(object sender, DataGridExtendedEventArgs e);
} // end of namespace
