namespace SectorPlanner
{
	/// <summary>
	/// Summary description for DataChangeEventArgs.
	/// </summary>
	public delegate void DataChangeEventHandler(object sender, DataChangeEventArgs e);
}
