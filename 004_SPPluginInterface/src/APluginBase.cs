using System;

namespace SPPluginInterface
{
	/// <summary>
	/// Base class that supplies no-op Initialize, PerformAction and Dispose, a settable Host and a
	/// persisted Enabled flag, so a plugin only has to provide its descriptive properties.
	/// </summary>
	public abstract class APluginBase : SPPluginInterface.IPlugin
	{
        private IPluginHost host;
        #region IPlugin Members

        /// <summary>
        /// Name of the plugin to be shown to the user (Should be unique)
        /// </summary>
        public abstract string Name
		{
			get;
		}

        /// <summary>
        /// Description of the plugin functionality
        /// </summary>
        public abstract string Description
		{
			get;
		}

        /// <summary>
        /// Author of this plugin
        /// </summary>
        public abstract string Author
		{
			get;
		}

        /// <summary>
        /// Universally Unique Identifier for this plugin (Should be completely unique)
        /// </summary>
        public abstract Guid UUID
        {
            get;
        }

        /// <summary>
        /// The type of plugin this is
        /// </summary>
        public abstract PluginType Type
        {
            get;
        }

        /// <summary>
        /// Text that appears on the menu item
        /// </summary>
        public abstract string MenuText
        {
            get;
        }

		/// <summary>
		/// Empty by default; the host calls this after setup, so override only when the plugin
		/// needs the host or its data manager first.
		/// </summary>
		public virtual void Initialize()
        {
        }

        /// <summary>
        /// Empty by default, so a plugin that leaves this alone does nothing when its menu item is
        /// used.
        /// </summary>
        public virtual void PerformAction(string sectorId)
        {
        }

        public virtual void Dispose()
        {
        }

        #endregion

        #region IPersistable contract implementation

        /// <summary>
        /// Starts true, so a plugin with no saved setting comes up enabled.
        /// </summary>
        private bool enabled=true;

        /// <summary>
        /// Plain field with no guard, so the host can be replaced at any time even though the
        /// interface describes it as read only once loaded.
        /// </summary>
        public IPluginHost Host
        {
            get { return host; }
            set { host = value; }
        }

        /// <summary>
        /// Marked for saving without UserEditable, so it is stored on disk but is not shown in the
        /// property grid.
        /// </summary>
        [Persist]
        public bool Enabled
        {
            get
            {
                return enabled;
            }
            set
            {
                enabled=value;
            }
        }

        #endregion

    }
}
