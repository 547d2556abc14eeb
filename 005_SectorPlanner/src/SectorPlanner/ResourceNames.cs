namespace SectorPlanner
{
	/// <summary>
	/// ResourceNames are little more than a define set.  They are used
	/// extensively when referencing items in the Resource file.  Resources 
	/// include application strings and images.  Really ALL strings are declared
	/// in a Resource.
	/// </summary>
	public class ResourceNames
	{
		/// <summary>
		/// Holds only constants, so no instance is needed to use them.
		/// </summary>
		public ResourceNames()
		{
		}
		/// <summary>
		/// Each constant holds a key into the resource file, not the text shown, so the values must
		/// match the resource entry names exactly.
		/// </summary>
		public const string MB_DiscardQuery = "MB.DiscardQuery";
		public const string MB_AbandonQuery = "MB.AbandonQuery";
		public const string MB_QuitQuery = "MB.QuitQuery";
		public const string North = "North";
		public const string East = "East";
		public const string South = "South";
		public const string West = "West";
		public const string Explore = "Explore";
		public const string TextFileFilter = "TextFileFilter";
		public const string MB_FileNotFound = "MB.FileNotFound";
		public const string MB_FileCannotOpen = "MB.FileCannotOpen";
		public const string SelectX3Dir = "SelectX3Dir";
		public const string MB_AreYouSure = "MB.AreYouSure";
		public const string DefaultFileName = "DefaultFileName";
	}
}
