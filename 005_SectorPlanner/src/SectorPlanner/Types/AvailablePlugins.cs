using System;
using System.Collections;
using System.Windows.Forms;

namespace SectorPlanner.Types
{
	/// <summary>
	/// Class which holds the collection of all the available plugins
	/// </summary>
	public class AvailablePlugins:System.Collections.CollectionBase 
	{

		/// <summary>
		/// Add a plugin to the collection
		/// </summary>
		public void Add(AvailablePlugin pluginToAdd)
		{
			// Entries are kept in insertion order and duplicates are not checked.
			List.Add(pluginToAdd);
		}

		/// <summary>
		/// Remove a plugin from the collection
		/// </summary>
		public void Remove(AvailablePlugin pluginToRemove)
		{
			List.Remove(pluginToRemove);
		}

		/// <summary>
		/// Find a plugin using its GUID
		/// </summary>
		public AvailablePlugin Find(Guid pluginUuid)
		{
			// Returns null when no plugin matches. An entry whose Instance was set to null throws
			// here, which can happen while ClosePlugins is running.
			AvailablePlugin plugin = null;

			foreach (AvailablePlugin aPlugin in this.List)
			{
				if (aPlugin.Instance.UUID == pluginUuid)
				{
					plugin = aPlugin;
					break;
				}
			}

			return plugin;
		}

	}
}
