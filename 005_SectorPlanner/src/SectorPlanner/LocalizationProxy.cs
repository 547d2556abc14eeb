/*
 * Gives plugins an SPPluginInterface.ILocalization object by forwarding each call to the static
 * Localization class. One overload of GetApplicationString takes an explicit culture.
 */
using System.Windows.Forms;
using System.Globalization;
using SectorPlanner;

namespace SectorPlanner
{
	/// <summary>
	/// Summary description for LocalizationProxy.
	/// </summary>
	public class LocalizationProxy : SPPluginInterface.ILocalization
	{
		public CultureInfo GetCurrentCulture()
		{
			return Localization.GetCurrentCulture();
		}

		public string GetApplicationString(string name)
		{
			return Localization.GetApplicationString(name);
		}

		public string GetApplicationString(string name, CultureInfo ci)
		{
			return Localization.GetApplicationString(name, ci);
		}
	}
}
