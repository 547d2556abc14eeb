using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace SectorPlanner.Types
{
	/// <summary>
	/// Holds information about a loaded plugin.
	/// </summary>

	public class AvailablePlugin
	{
		// Store the instance of the plugin for which this class holds info
		private SPPluginInterface.IPlugin myInstance = null;

		// Store the location of the assembly on disk
		private String myAssemblyPath = "";

		//constructors
		public AvailablePlugin(string path)
		{
			// store the path to the assembly
			myAssemblyPath = path;
		}

		/// <summary>
		/// Get the instance of the plugin for which this class holds info
		/// </summary>
		public SPPluginInterface.IPlugin Instance
		{
			get
			{
				return myInstance;
			}

			set
			{
				myInstance = value;
			}
		}

		/// <summary>
		/// Return the path of the plugin assembly
		/// </summary>
		public string AssemblyPath
		{
			get
			{
				return myAssemblyPath;
			}
		}

		/// <summary>
		/// Return the version of this plugin
		/// We use the product version of the assembly file since that's all that's available.
		/// </summary>
		public string Version
		{
			get
			{
				// Read from the file each time this property is accessed, so the file must still
				// exist at AssemblyPath.
				return FileVersionInfo.GetVersionInfo(myAssemblyPath).ProductVersion;
			}
		}

	}
}
