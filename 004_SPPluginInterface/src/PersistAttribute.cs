using System;

namespace SPPluginInterface
{
	/// <summary>
	/// Any property with the Persist attriute will be saved and loaded by the plugin
	/// to/from disk. By setting UserEditable, your value will be display in a property grid
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
	public class PersistAttribute : Attribute
	{
		/// <summary>
		/// Defaults to false, so a persisted property stays out of the property grid unless this is
		/// set.
		/// </summary>
		private bool userEditable = false;
		public bool UserEditable
		{
			get 
			{
				return userEditable;
			}
			set 
			{
				userEditable = value;
			}
		}

		/// <summary>
		/// Starts as an empty string rather than null.
		/// </summary>
		private string prettyName = "";
		public string PrettyName
		{
			get 
			{
				return prettyName;
			}
			set 
			{
				prettyName = value;
			}
		}
		
		public PersistAttribute()
		{
		}
	}

}
