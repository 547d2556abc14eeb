using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace SectorPlanner
{
	/// <summary>
	/// A marker at the map edge: a circle holding the text and a short line showing which way the
	/// jump leaves.
	/// </summary>
	public class SectorLongJump : System.Windows.Forms.UserControl
	{
		public enum Direction{
			Left, Right, Down
		}

		// Control attributes...
		private const int penThickness = 2;
		private System.Drawing.Point origLocation;
		private System.Drawing.Size origSize;
		private Direction direction;
		private int lineLength;
		private int circleWidth;
		
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private bool hasScaled = false;

		public SectorLongJump()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// Markers never take focus, unlike Sector tiles.
			SetStyle(ControlStyles.Selectable, false);
            
			// Sets the font and the line and circle sizes for the designer's 40x40 size before the
			// first paint.
			OnResize (new EventArgs());
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			// 
			// SectorLongJump
			// 
			this.Name = "SectorLongJump";
			this.Size = new System.Drawing.Size(40, 40);
		
		}
		#endregion
	
		/// <summary>
		/// Occures when the control is resized... This code will scale the text in the control
		/// to an acceptable size..
		/// </summary>
		protected override void OnResize(EventArgs e)
		{	
			// Autosize the font to fit..
			float scale = (float)this.Width / 7.5f;
			Font newFont = new Font( this.Font.FontFamily, scale );
			this.Font = newFont;

			// Calculate the line length..
			if(this.JumpDirection == Direction.Down)
			{
				// A down marker takes its sizes from the height, left and right ones from the
				// width; a 40 wide marker gets a 5 pixel line and a 34 pixel circle.
				this.lineLength = this.Height/8;
				// The extra -1 lets the circle overlap the line by one pixel so they join.
				this.circleWidth = this.Height-lineLength-1;
			}else
			{
				this.lineLength = this.Width/8;
				this.circleWidth = this.Width-lineLength-1;
			}

			base.OnResize (e);
		}

		/// <summary>
		/// This occurs when the control monitor is DPI has changed. We want to resize
		/// the sizeable elements its needed...
		/// </summary>
		protected override void ScaleCore(float dx, float dy)
		{
			// We only want to scale once..
			if(!hasScaled)
			{
				origLocation = this.Location;
				origSize = this.Size;
				hasScaled = true;
			}
		
			base.ScaleCore (dx, dy);
		}

		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{		
			// Update graphics reference...
			Graphics g = e.Graphics;

			// Setup for drawing crisp lines...
			Pen linePen = new Pen(Color.Black, 4);
			Pen circlePen = new Pen(Color.Black, 2);

			int x = 0, w = 0, y = 0, h = 0;

			try
			{
				// Now draw the direction lines...
				switch(JumpDirection)
				{
					case Direction.Left:
						x = 0;
						y = (this.Height-this.circleWidth)/2;
						h = w = this.circleWidth;
					
						// For Left the line is drawn on the right side of the circle; Right puts
						// it on the left.
						g.DrawLine(linePen, this.Width-lineLength, this.Height/2, this.Width, this.Height/2);
						break;
					case Direction.Right:	
						x = this.lineLength-1;
						y = (this.Height-this.circleWidth)/2;
						h = w = this.circleWidth;
					
						g.DrawLine(linePen, 0, this.Height/2, lineLength, this.Height/2);
						break;
					case Direction.Down:
						x = (this.Width-this.circleWidth)/2;
						y = this.lineLength-1;
						h = w = this.circleWidth;
					
						g.DrawLine(linePen, this.Width/2, 0, this.Width/2, lineLength);
						break;
				}
			
				// Draw the center circle...
				g.FillEllipse(Brushes.Wheat, x, y, w, h);
				// Only the outline is smoothed; the fill above is drawn before antialiasing is
				// turned on.
				g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
				g.DrawEllipse(circlePen, x, y, w, h);
			}finally
			{
				linePen.Dispose();
				circlePen.Dispose();
			}
		
			// Now draw and style the text..
			StringFormat format = new StringFormat();
			format.Alignment = StringAlignment.Center;
            format.LineAlignment = StringAlignment.Center;
		
			// The text is centred inside the circle bounds worked out above.
			g.DrawString(this.Text, this.Font, Brushes.Black, new RectangleF(x, y, w, h), format);
			format.Dispose();
		}
		
		protected override CreateParams CreateParams{
			get{
				//Use WS_EX_TRANSPARENT if you don't need the child controls.
				CreateParams cp = base.CreateParams;
				// 0x20 is WS_EX_TRANSPARENT, so the area around the circle shows what is beneath.
				cp.ExStyle |=0x20;
				return cp;
			}
		}

		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
			// The background is left transparent...
		}

		//////////////////////////////////////////////////////////////////////////
		//	Public Members
		/// <summary>
		/// Will restrore the size and position of control from when the sector resizing
		/// was enabled...
		/// </summary>
		public void ResetSize()
		{
			if(hasScaled)
				this.SetBounds(origLocation.X, origLocation.Y, origSize.Width, origSize.Height);
		}

		//////////////////////////////////////////////////////////////////////////
		//	Properties
		public Direction JumpDirection{get{return direction;}set{direction = value;}}
	}
}
