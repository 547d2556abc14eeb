/*
 * Loads UI strings from the SectorPlanner.Strings resources in the running assembly. The culture
 * used is the thread's UI culture, captured once when the type is first used.
 */
namespace SectorPlanner
{
	using System.Globalization;
    using System.Reflection;
    using System.Resources;
    using System.Threading;

	public class Localization
	{
		private const string ResourceTableName = "SectorPlanner.Strings";
		static CultureInfo currentCulture;
		static ResourceManager resourceManager;		// Used to load the SectorPlanner.Strings.resources

		static Localization()
		{
            currentCulture = null;
            resourceManager = null;
            resourceManager = new ResourceManager(ResourceTableName, Assembly.GetExecutingAssembly());
			// Later changes to the thread's UI culture are not seen by the one-argument
			// GetApplicationString.
			currentCulture = Thread.CurrentThread.CurrentUICulture;
		}

		public static CultureInfo GetCurrentCulture()
		{
			return currentCulture;
		}

		public static string GetApplicationString(string name)
		{
			return (GetApplicationString(name, currentCulture));
		}

		public static string GetApplicationString(string name, CultureInfo ci)
		{
			// ResourceManager returns null for a name it does not hold.
			string value = resourceManager.GetString(name, ci);
			return value;
		}
	}
}
