using System;

namespace SectorPlanner
{
	/// <summary>
	/// Summary description for PriceChangeEventHandler.
	/// </summary>
	public delegate void PriceChangeEventHandler(object sender, EventArgs e);
}
