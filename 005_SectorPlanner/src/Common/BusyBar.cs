using System;
using System.ComponentModel;	// Component object
using System.Drawing;			// Drawing objects
using System.Windows.Forms;

namespace Common
{
	/// <summary>
	/// A progress bar that moves on by one step each time PerformStep is called and leaves the
	/// drawing to its painter.
	/// </summary>
	public class BusyBar : Control, ISupportInitialize
	{
		private int value = 0;
		private int maximum = 100;
		private bool wrap = true;
		private IPainter painter = null;

		public BusyBar()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.DoubleBuffer | ControlStyles.ResizeRedraw, true);
		}

		/// <summary>
		/// Steps from 0 up to Maximum; with Wrap set it starts again at 0, otherwise it stays full.
		/// </summary>
		public void PerformStep()
		{
			if (value < maximum)
			{
				value++;
			}
			else if (wrap)
			{
				value = 0;
			}
			Invalidate();
		}

		public int Value
		{
			get { return value; }
		}

		public int Maximum
		{
			get { return maximum; }
			set { maximum = value; Invalidate(); }
		}

		public bool Wrap
		{
			get { return wrap; }
			set { wrap = value; }
		}

		public IPainter PainterObject
		{
			get { return painter; }
			set
			{
				painter = value;
				if (painter != null)
				{
					painter.BusyBar = this;
				}
				Invalidate();
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (painter != null)
			{
				painter.Paint(e.Graphics, new Region(ClientRectangle));
			}
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
			Invalidate();
		}
	}
}
