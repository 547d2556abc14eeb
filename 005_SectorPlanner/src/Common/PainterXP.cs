using System;
using System.ComponentModel;	// Component object
using System.Drawing;			// Drawing objects
using System.Drawing.Drawing2D;

namespace Common
{
	/// <summary>
	/// Paints a busy bar's progress as a row of shaded blocks. Each block is BlockPercent of the
	/// bar's height wide.
	/// </summary>
	public class PainterXP : Component, IPainter
	{
		private BusyBar busyBar = null;
		private Color blockLineColor = Color.Black;
		private float blockPercent = 50F;
		private Color colorDark = Color.Green;
		private Color colorLight = Color.LightGreen;

		public Color BlockLineColor
		{
			get { return blockLineColor; }
			set { blockLineColor = value; Reset(); }
		}

		public float BlockPercent
		{
			get { return blockPercent; }
			set { blockPercent = value; Reset(); }
		}

		public Color ColorDark
		{
			get { return colorDark; }
			set { colorDark = value; Reset(); }
		}

		public Color ColorLight
		{
			get { return colorLight; }
			set { colorLight = value; Reset(); }
		}

		public BusyBar BusyBar
		{
			get { return busyBar; }
			set { busyBar = value; }
		}

		public IPainter CreateCopy()
		{
			PainterXP copy = new PainterXP();
			copy.blockLineColor = blockLineColor;
			copy.blockPercent = blockPercent;
			copy.colorDark = colorDark;
			copy.colorLight = colorLight;
			return copy;
		}

		public object Clone()
		{
			return CreateCopy();
		}

		public void Reset()
		{
			if (busyBar != null)
			{
				busyBar.Invalidate();
			}
		}

		public void Paint(Graphics g, Region r)
		{
			if (busyBar == null || busyBar.Maximum <= 0)
				return;

			RectangleF bounds = r.GetBounds(g);
			float filled = bounds.Width * busyBar.Value / busyBar.Maximum;
			float blockWidth = Math.Max(2F, bounds.Height * blockPercent / 100F);

			using (LinearGradientBrush brush = new LinearGradientBrush(bounds, colorLight, colorDark, LinearGradientMode.Vertical))
			using (Pen pen = new Pen(blockLineColor))
			{
				for (float x = bounds.Left; x < bounds.Left + filled; x += blockWidth)
				{
					RectangleF block = new RectangleF(x, bounds.Top, Math.Min(blockWidth, bounds.Left + filled - x), bounds.Height);
					g.FillRectangle(brush, block);
					g.DrawLine(pen, block.Right - 1, block.Top, block.Right - 1, block.Bottom);
				}
			}
		}
	}
}
