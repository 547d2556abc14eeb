using System;
using System.Collections;		// ArrayList object
using System.Drawing;			// Drawing objects
using System.Text;				// UTF8 Encoding.
using System.ComponentModel;	// Component object
using System.Data;				// for databases

namespace Common
{
	/// <summary>
	/// Summary description for IPainter.
	/// </summary>
	public interface IPainter : ICloneable
	{
        /// <summary>
        /// Create an independent copy of this painter that exactly resembles the
        /// current state of this painter.
        /// </summary>
        /// <returns></returns>
        IPainter CreateCopy();

        /// <summary>
        /// A busybar can be set in the painter to indicate progress while repainting.
        /// </summary>
        BusyBar BusyBar
        {
            // The bar is only a progress indicator; a painter should still paint when no bar has
            // been set.
            get;
            set;
        }

		/// <summary>
		/// Repaint with new data.
		/// </summary>
		void Reset();

		/// <summary>
		/// Paint
		/// </summary>
		/// <param name="g">Device to paint on</param>
		/// <param name="r">Region of device to paint on</param>
		void Paint(Graphics g, Region r);

    }
}
