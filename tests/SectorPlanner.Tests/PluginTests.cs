using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using SectorPlanner.Types;
using SPPluginInterface;
using Xunit;

namespace SectorPlanner.Tests
{
	public class PluginTests
	{
		[Fact]
		public void PluginsLoadFromThePluginsFolderEachUnderItsOwnUuid()
		{
			Universe.Load();
			PluginServices host = new PluginServices(new Form());
			host.FindPlugins(Path.Combine(Universe.Folder, "Plugins"));

			Hashtable types = new Hashtable();
			foreach (AvailablePlugin plugin in host.AvailablePlugins)
			{
				Assert.NotEqual(Guid.Empty, plugin.Instance.UUID);
				Assert.Same(plugin, host.AvailablePlugins.Find(plugin.Instance.UUID));
				types[plugin.Instance.Name] = plugin.Instance.Type;
			}
			Assert.Equal(5, types.Count);
			Assert.Equal(PluginType.ptSector, types["Delete NPC Factories"]);
			Assert.Equal(PluginType.ptSector, types["Sector View"]);
			Assert.Equal(PluginType.ptGlobal, types["Show All Sectors"]);
			Assert.Equal(PluginType.ptGlobal, types["Up 2 Date"]);
			Assert.Equal(PluginType.ptFile, types["Import Universe"]);
		}
	}
}
