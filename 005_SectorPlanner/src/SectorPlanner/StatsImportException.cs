/*
 * Exception that carries, besides its message, a read-only string of associated data exposed
 * through Data.
 */
using System;

namespace SectorPlanner
{
	public class StatsImportException : ApplicationException 
	{
		private string data;

		public StatsImportException(string message, string data) : base(message)
		{
			this.data = data;
		}

		public string Data
		{
			get
			{
				return data;
			}
		}
	}
}
