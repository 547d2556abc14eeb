/*
 * Draws a fixed string as a scrolling item, using the item's opacity as the alpha of the text
 * colour. Its size comes from measuring the string in Initialize, so Width and Height stay 0 until
 * that has been called.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ScrollingPane 
{
	/// <summary>
	/// Summary description for ScrollingTextItem.
	/// </summary>
    public class ScrollingTextItem : ScrollingItemBase
	{
		#region Variables	

		string text;
		Font textFont;

		#endregion
		
		#region Constructor
		private ScrollingTextItem(){textFont = new Font("Arial", 10);}

		public ScrollingTextItem(string text, Font textFont)
		{
			this.text = text;
			this.textFont = textFont;
		}
		#endregion
		
		#region Methods
		override public void Initialize(Graphics g)
		{
			// Fractions are truncated, e.g. a measured 57.8 × 15.6 becomes 57 × 15; the Location
			// is also reset to the origin.
			SizeF s = g.MeasureString(Text, TextFont);
			width = (int)s.Width;
			height = (int)s.Height;
			Location = new Point(0, 0);
		}

		override public void Paint(System.Windows.Forms.PaintEventArgs e)
		{
			if (!Visible) 
				return;
			
			Color textColor = Color.FromArgb(opacity, ForeColor);
			
			using (SolidBrush textBrush = new SolidBrush(textColor))
			{
				e.Graphics.DrawString(text, 
					TextFont, 
					textBrush, 
					Location);
			}
		}

		#endregion

		#region Properties

		public string Text
		{
			get{return text;}
		}

		public Font TextFont
		{
			get{return textFont;}			
		}

		#endregion

	}
}
