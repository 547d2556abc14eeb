/*
 * Draws a bitmap as a scrolling item, scaling its alpha by the item's opacity through a GDI+
 * colour matrix. The item's size always follows the current image. Nothing is drawn while the
 * inherited Visible flag is false, which it is by default.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ScrollingPane
{
	/// <summary>
	/// Summary description for ScrollingImageItem.
	/// </summary>
    public class ScrollingImageItem : ScrollingItemBase
	{
		#region Variables	

		Image image;

		/// <summary>
		/// Colour matrix passed to DrawImage; Matrix33 scales each pixel's alpha, so 1.0 draws the
		/// image unchanged.
		/// </summary>
		protected System.Drawing.Imaging.ColorMatrix opacityMatrix;	

		#endregion
		
		#region Constructor
		/// <summary>
		/// Not callable from outside, so every instance is built with an image for UpdateSize to
		/// measure.
		/// </summary>
		private ScrollingImageItem(){}

		protected void UpdateSize()
		{
			width = image.Width;
			height = image.Height;		
		}

		public ScrollingImageItem(System.Drawing.Image image)
		{
			opacityMatrix = new System.Drawing.Imaging.ColorMatrix();
			opacityMatrix.Matrix11 =
				opacityMatrix.Matrix22 =
				opacityMatrix.Matrix33 =
				opacityMatrix.Matrix44 = 1.0F;

			this.image = image;
			UpdateSize();			
		}
		#endregion
		
		#region Methods
		override public void Initialize(Graphics g)
		{
		}

		override public void Paint(System.Windows.Forms.PaintEventArgs e)
		{
			if (!Visible) 
				return;

			using (System.Drawing.Imaging.ImageAttributes imageAttr = new System.Drawing.Imaging.ImageAttributes())
			{
				imageAttr.SetColorMatrix(opacityMatrix);
			
				e.Graphics.DrawImage(image,
					new Rectangle(Location, new Size(Width, Height)), 
					0, 0, Width, Height, 
					GraphicsUnit.Pixel,
					imageAttr);
			}
		}

		#endregion

		#region Properties

		public Image Image
		{
			get{return image;}
			set
			{
				image = value;
				UpdateSize();
			}
		}

		override public int Opacity
		{
			get{return opacity;}
			set
			{
				base.Opacity = value;
				opacityMatrix = new System.Drawing.Imaging.ColorMatrix();
				opacityMatrix.Matrix11 =
					opacityMatrix.Matrix22 = 	        
					opacityMatrix.Matrix44 = 1.0F;		        
				// Uses the opacity after the base has clamped it, e.g. 128 gives an alpha factor
				// of 128/255, about 0.50.
				opacityMatrix.Matrix33 = opacity/((float)0xff);			        
			}
		}

		#endregion

	}
}
