using System;

namespace SectorPlanner
{
	/// <summary>
	/// Instances of the <c>DataChangeEventArgs</c> class are used to notify objects that 
	/// some part of the data in the database has been changed. The data itself is 
	/// maintained in the DataManager Class, therefore this class need not manage
	/// any actual data, simply indicate that a change has occurred.
	/// </summary>
	public class DataChangeEventArgs : EventArgs
	{
	    /// <summary>
	    /// <c>oldEditType</c> member is used to propagate the change information
	    /// </summary>
	    private EditType oldEditType;
        /// <summary>
        /// Holds the status from before the change, passed in by whoever raised the event.
        /// </summary>
        private bool previousStatus;
		/// <summary>
		/// The constructor takes the previous EditType and the previous status.
		/// </summary>
        public DataChangeEventArgs(EditType eType, bool oldStatus)
        {
            oldEditType = eType;
            previousStatus = oldStatus;
        }
        /// <summary>
        /// This Property allows other objects to see the previous editing type.
        /// </summary>
        public EditType PreviousEditingType
        {
            get { return oldEditType; }
        }
        /// <summary>
        /// Read-only, as the value is fixed when the event is raised.
        /// </summary>
        public bool PreviousStatus
        {
            get { return previousStatus; }
        }
	}
}
