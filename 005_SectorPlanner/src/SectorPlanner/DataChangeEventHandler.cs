namespace SectorPlanner
{
	/// <summary>
	/// Summary description for DataChangeEventHandler.
	/// </summary>
	public delegate void DataChangeEventHandler(object sender, DataChangeEventArgs e);
}
