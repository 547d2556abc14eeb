using System;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Globalization;

namespace SPPluginInterface
{
	#region Utility classes/interface - optional

	/// <summary>
	/// Describes the type of plugin
	/// </summary>
	public enum PluginType
	{
		/// <summary>
		/// A plugin to be executed against a specific sector (e.g. Sector optimizer) 
		/// </summary>
		ptSector,
		/// <summary>
		/// A plugin to be executed against the whole universe
		/// </summary>
		ptGlobal,
		/// <summary>
		/// A plugin to handle an additional file format
		/// </summary>
		ptFile,
        /// <summary>
        /// A plugin to overlay graphics
        /// </summary>
        ptOverlay
	}


    /// <summary>
    /// Allows plugins to find the localization culture, and retrive localized data
    /// </summary>
    public interface ILocalization
    {
        /// <summary>
        /// Retrieves the culture that the user has requested to use for localized content
        /// </summary>
        /// <returns></returns>
        CultureInfo GetCurrentCulture();
        /// <summary>
        /// Given a key, return the localized value.
        /// </summary>
        /// <param name="name">Key</param>
        /// <returns>Value, or the key if not found</returns>
        string  GetApplicationString(string name);
        /// <summary>
        /// Given a key, return the localized value using the specified culture.
        /// </summary>
        /// <param name="name">Key</param>
        /// <param name="ci">Culture to look in</param>
        /// <returns>Value, or the key if not found</returns>
        string GetApplicationString(string name, CultureInfo ci);
    }


    /// <summary>
    /// Properties marked with the Persist attribute are saved and restored by the host
    /// </summary>
    public interface IPersistable
    {
        /// <summary>
        /// Is the plugin enabled
        /// </summary>
        bool Enabled { get; set; }
    }


    /// <summary>
    /// Defines the public interface for a plugin
    /// </summary>
	public interface IPlugin : IPersistable, IDisposable
    {
        /// <summary>
        /// Sets the host for this plugin. Read only once the plugin is loaded
        /// </summary>
        IPluginHost Host { get; set;}            

        /// <summary>
        /// Name of the plugin to be shown to the user (Should be unique)
        /// </summary>
        string Name
		{
			// Shown to the user and expected to be unique across loaded plugins.
			get;
		}

        /// <summary>
        /// Description of the plugin functionality
        /// </summary>
        string Description
		{
			get;
		}

        /// <summary>
        /// Author of this plugin
        /// </summary>
        string Author
		{
			get;
		}

        /// <summary>
        /// Universally Unique Identifier for this plugin (Should be completely unique)
        /// </summary>
        System.Guid UUID
       {
          // Expected to stay the same between releases, since it identifies this plugin
          // independently of its display name.
          get;
       }

        /// <summary>
        /// The type of plugin this is
        /// </summary>
        PluginType Type
        {
            // Selects how the host treats the plugin: per sector, whole map, file format or
            // overlay.
            get;
        }

        /// <summary>
        /// Text that appears on the menu item
        /// </summary>
        string MenuText
        {
            // Text for the host menu entry that triggers PerformAction.
            get;
        }

        /// <summary>
        /// Called by the host once the initial setup is complete (Reserved)
        /// </summary>
        void Initialize();


        /// <summary>
        /// Called by the host after it is asked to close (Reserved)
        /// </summary>
        void Dispose();



        /// <summary>
        /// Executes the action
        /// </summary>
        /// <param name="sectorId">Sector ID (Sector plugins only)</param>
        void PerformAction(string sectorId);        
    }

    /// <summary>
    /// Allows plugins to overlay the drawn sector
    /// </summary>
    public interface IOverlayPlugin : IPlugin
    {
        /// <summary>
        /// These bitmaps will be overlayed on the updated the sector display
        /// </summary>
        /// <remarks>Must be 1024x768 bitmaps. Transparent color is grayscale color 99</remarks>
        Bitmap[] OverlayBitmaps { get;}
    }


    /// <summary>
    /// Commands that can be placed against the host
    /// </summary>
	public interface IPluginHost
    {
        /// <summary>
        /// Gets a reference to the primary window
        /// </summary>
        /// <remarks>Use sparingly</remarks>
        Form MainWindow { get;}

        /// <summary>
        /// Gets access to the data manager 
        /// </summary>
        /// <remarks>	<para>Overall these commands will be consolidated into a formal set of calls in a future version
        /// . At the present time, recommend passing this to a plugin (for its entire duration) if required</para>
        /// </remarks>
        IDataManager DataManager { get;}

        /// <summary>
        /// Provides access to the localization function
        /// </summary>
        ILocalization Localization { get; }

        /// <summary>
        /// Redraws the sector display
        /// </summary>
        void Redraw();

        /// <summary>
        /// Creates a new document the user
        /// </summary>
        void NewDocument();


        /// <summary>
        /// Gets the current active document's file path
        /// </summary>
        string CurrentFilename { get;}

        /// <summary>
        /// Returns the installation directory
        /// </summary>
        string InstallDir { get;}

        /// <summary>
        /// For a given input stream, return an output stream that will decode the file
        /// </summary>
        /// <param name="inputStream"></param>
        /// <returns></returns>
        Stream GetDecoderStream(Stream inputStream);

        /// <summary>
        /// For a given output stream, create a stream to encode the file
        /// </summary>
        /// <param name="outputStream"></param>
        /// <returns></returns>
        Stream GetEncoderStream(Stream outputStream);

    }

	#endregion
}
