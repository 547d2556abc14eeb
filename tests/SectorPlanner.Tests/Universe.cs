using System;
using System.IO;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SectorPlanner.Tests
{
	/// <summary>
	/// The program's files as the build leaves them beside the tests: the base universe and the
	/// Plugins folder.
	/// </summary>
	static class Universe
	{
		public static string Folder
		{
			get { return AppDomain.CurrentDomain.BaseDirectory; }
		}

		public static string BaseFile
		{
			get { return Path.Combine(Folder, "X3-Universe.dat"); }
		}

		/// <summary>
		/// Back to the unchanged base universe, as File > New does.
		/// </summary>
		public static void Load()
		{
			DataManager.IncludeNPC = true;
			DataManager.LoadXmlFile(BaseFile);
		}

		/// <summary>
		/// Points the install folder that MainForm reads at the test folder.
		/// </summary>
		public static void Install()
		{
			using (RegistryKey key = Registry.LocalMachine.CreateSubKey("Software\\SYTEMEX\\X3 SectorPlanner"))
			{
				key.SetValue("InstallDir", Folder);
			}
		}
	}
}
