using System;
using System.Windows.Forms;
using System.IO;
using Microsoft.Win32;
using SectorPlanner.Types;
using System.Reflection;
using SPPluginInterface;
using SectorPlanner;

namespace SectorPlanner
{
	/// <summary>
	/// Summary description for PluginServices.
	/// </summary>
	public class PluginServices : SPPluginInterface.IPluginHost
	{
		// Registry key where plugin data is stored
		private const string localRegKeyBase = "Software\\SYTEMEX\\X3: Sector Planner\\{0}";

		// Defined members
		private Form mainForm = null;
		/// <summary>
		/// Both proxies are created once per host and handed out by the DataManager and
		/// Localization properties, so every plugin shares the same instances.
		/// </summary>
		private DataManagerProxy dataProxy = null;
		private LocalizationProxy localizationProxy = null;

		// Holds all the available plugins
		private Types.AvailablePlugins colAvailablePlugins = new AvailablePlugins();

		public PluginServices(Form mainForm)
		{
			this.mainForm = mainForm;
			dataProxy = new DataManagerProxy();
			localizationProxy = new LocalizationProxy();
		}

		public void Redraw()
		{
			// This cast throws if the host was built with any form other than MainForm; Redraw,
			// NewDocument and InstallDir all rely on it.
			MainForm thisForm = (MainForm)mainForm;
			thisForm.menuRedraw_Click(new Object(), new EventArgs());
		}

		/// <summary>
		/// Store the collection of AvailablePlugins
		/// </summary>
		public AvailablePlugins AvailablePlugins
		{
			get { return colAvailablePlugins; }
			set { colAvailablePlugins = value; }
		}

		public void FindPlugins()
		{
			// Search the application folder to find the plugins
			FindPlugins(Application.StartupPath + "\\Plugins");
		}

		/// <summary>
		/// Clears the collection before scanning, so plugins already loaded are dropped from the
		/// list without being persisted or disposed; call ClosePlugins first to keep their
		/// settings.
		/// </summary>
		public void FindPlugins(string Path)
		{
			// Search the given path to find the plugins
			colAvailablePlugins.Clear();
			FileInfo file2;

			try 
			{
				// find Plugins.
				foreach (string file in Directory.GetFiles(Path))
				{
					try
					{
						// Is the file a DLL
						file2 = new FileInfo(file);
						// Check every file and see if the file extension is .DLL
						// If yes then add it to the avialable plugins
						if (file2.Extension.ToLower().Equals(".dll"))	
						{
							AddPlugin(file);
						}
											
					}
					catch (Exception ex)
					{
						// A failure in one library is reported and the scan moves on to the next
						// file.
						MessageBox.Show(MainWindow, string.Format(Localization.GetApplicationString("MB.PlugLoadFailed"),
							file, ex.Message), MainWindow.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
			}
			catch (Exception)
			{
				// A missing or unreadable folder lands here and is ignored, which leaves the
				// collection empty.
			}
		}
		
		/// <summary>
		/// call the Dispose method of every Available Plugin
		/// and then remove all Available
		/// </summary>
		public void ClosePlugins()
		{			
			// Close plugin object and data
			foreach (AvailablePlugin Plugin in colAvailablePlugins)
			{
				// Store the plugin data we want to remember
				PersistPluginData(Plugin.Instance);

				// Give the plugin a chance to clean things up
				Plugin.Instance.Dispose();
				// Persisting has to come before Dispose, because the property values are read from
				// the live instance.
				Plugin.Instance = null;
			}

			//kill off all the plugins...
			colAvailablePlugins.Clear();
		}

		/// <summary>
		/// Store plugin data in the registry.
		/// 
		/// We use the registry to store simple data that the loader 
		/// application wants to keep track of  The AppKey object is a string 
		/// representing a plugin's UUID. An Registry key with this name is created 
		/// in the Software section. The loader application then writes all of the 
		/// Persist attributed Property values to the registry.  
		/// 
		/// When RetrievePluginData retrieves the value, it needs to retrieve
		/// a generic object, but it could really be a string, which means
		/// we have to turn it in to the appropriate type before putting it
		/// in to the property.  If the appropriate type is not string, we need
		/// to see if the type has a static "Parse" method.  We can then 
		/// call that method to convert the string in the
		/// registry in to the appropriate data type.  If there is no Parse
		/// method then skip the Property
		/// </summary>
		/// 

		private void PersistPluginData(IPlugin instance)
		{
			// Get the class associated with the IPlugin interface object
			Type classType = instance.GetType();

			// Get the Propertys of the plugin object
			PropertyInfo[] myPropertys = classType.GetProperties();

			// Look at each Property and if it has a Persist attribute store it
			//  in the registry
			for (int j=0;j<myPropertys.Length;j++)
			{
				// Only public properties that carry PersistAttribute are written, one registry
				// value per property name under the plugin's UUID key.
				PersistAttribute myAttribute =
					(PersistAttribute )Attribute.GetCustomAttribute(
					myPropertys[j],
					typeof(PersistAttribute));
				if (myAttribute!=null) 
				{
					// Create the key based on the UUID supplied by the plugin
					string key = String.Format(localRegKeyBase, instance.UUID.ToString());

					// Get a writable subkey
					RegistryKey mySetKey = Registry.CurrentUser.CreateSubKey(key);

					// A null property value cannot be stored (SetValue throws), so its value is
					// removed and the property keeps its default on the next load.
					try
					{
						// Store the value
						object myValue = myPropertys[j].GetValue(instance,null);
						if (myValue != null)
							mySetKey.SetValue(myPropertys[j].Name, myValue);
						else
							mySetKey.DeleteValue(myPropertys[j].Name, false);
					}
					finally
					{
						// Clean up
						mySetKey.Close();
					}
				}
			}
		}

		/// <summary>
		/// Mirrors PersistPluginData. A missing key or value leaves the property at its default. A
		/// string is passed through the type's public static Parse, so a type without Parse throws
		/// MissingMethodException; a string property takes the string as it is.
		/// </summary>
		private void RetrievePluginData(IPlugin instance)
		{
			// Get the class associated with the IPlugin interface object
			Type classType = instance.GetType();

			// Get the Propertys of the plugin object
			PropertyInfo[] myPropertys = classType.GetProperties();

			// Look at each Property and if it has a Persist attribute retrieve it
			// from the registry
			for (int j=0;j<myPropertys.Length;j++)
			{
				PersistAttribute myAttribute =
					(PersistAttribute )Attribute.GetCustomAttribute(
					myPropertys[j],
					typeof(PersistAttribute));
				if (myAttribute!=null) 
				{
					// Create the key based on the UUID supplied by the plugin
					string key = String.Format(localRegKeyBase, instance.UUID.ToString());

					// Get a readable subkey
					RegistryKey myRetKey = Registry.CurrentUser.OpenSubKey(key, false);
			
					// If key doesn't exist then don't bother trying to get value
					if (myRetKey != null) 
					{
						try
						{
							// get what ever you can out the registry and see if it exist...
							Object myValue = myRetKey.GetValue(myPropertys[j].Name);

							// If found a value give it to the plugin
							if (myValue != null) 
							{
								// If a string then we try and convert it since that's how
								// it was stored
								if (myValue is string && myPropertys[j].PropertyType != typeof(string))
								{
									// Get the var type in the the property
									Type thisType = myPropertys[j].PropertyType;

									// See if there's a static Parse Method to use to convert the
									// string to the appropriate type
									myValue = thisType.InvokeMember("Parse",
										BindingFlags.Static | BindingFlags.InvokeMethod | BindingFlags.Public, 
										null,
										null,
										new object[] {myValue});
								}
						
								// Set the property
								myPropertys[j].SetValue(instance, myValue, null);

							} //if (myValue != null
						}
						finally
						{
							// Clean up
							myRetKey.Close();
						}
					}
				}
			}
		}

		/// <summary>
		/// Every public, non-abstract type that implements IPlugin becomes a separate entry, so one
		/// library can add several plugins. The order is fixed: Host is set before the settings are
		/// restored, and both happen before Initialize.
		/// </summary>
		private void AddPlugin(string FileName)
		{
			// Add a new plugin in the AvailablePlugins
			// need a bit explanation what we do here...
			// fist we load the assembly by its name
			Assembly asm = Assembly.LoadFrom(FileName);

			// then check which class in the assembly implement the IPlugin interface
			foreach (Type type in asm.GetTypes())
			{
				// Loop through all the types in that given assembly 
				if (type.IsPublic) 
				{
					if (!type.IsAbstract)  
					{
						// Get type by its Inteface
						// If the given type implements the specifed interface,
						// interface type is returned else return null
						Type typeInterface = type.GetInterface("SPPluginInterface.IPlugin",true);
						
						if (typeInterface != null)
						{
							// Create a new instance of it and add it to the AvailablePlugins collection
							AvailablePlugin p = new AvailablePlugin(FileName);
				
							// Create the plugin instance
							p.Instance = (IPlugin)asm.CreateInstance(type.ToString());

							// Load up the plugin manager
							p.Instance.Host = this;

							// Give the plugin a chance to retrieve all the data it wants to persist
							RetrievePluginData(p.Instance);

							// Initialize the plugin
							p.Instance.Initialize();

							// Add plugin to our list
							colAvailablePlugins.Add( p );

							// Clear the plugin var
							p = null;
						}
						typeInterface = null;
					}
				}
			}
			asm = null;
		}

		public void NewDocument()
		{
			MainForm thisForm = (MainForm)mainForm;

			// An empty string is what this host passes to start a new, empty document.
			thisForm.LoadXml("");
		}

		// Properties
		public Form MainWindow
		{
			get { return mainForm; } 

		}

		public SPPluginInterface.IDataManager DataManager
		{
			get { return dataProxy;	}
		}

		public SPPluginInterface.ILocalization Localization
		{
			get { return localizationProxy;	}
		}

		public string CurrentFilename
		{
			get
			{
				return dataProxy.FileName;
			}
		}

		public string InstallDir
		{
			get
			{
				MainForm thisForm = (MainForm)mainForm;
				return thisForm.InstallDir;
			}

		}

		#region Input/Output helpers

		/// <summary>
		/// The caller owns the returned stream and should close it, since it wraps the given input
		/// stream.
		/// </summary>
		public Stream GetDecoderStream(Stream inputStream)
		{
			return new ICSharpCode.SharpZipLib.BZip2.BZip2InputStream(inputStream);
		}

		public Stream GetEncoderStream(Stream outputStream)
		{
			// A block size of 1 (100 KB blocks) is the smallest BZip2 block size; it trades
			// compression ratio for lower memory use.
			return new ICSharpCode.SharpZipLib.BZip2.BZip2OutputStream(outputStream, 1);
		}

		#endregion


	}
}
