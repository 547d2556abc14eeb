using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

namespace SectorPlanner
{
	/// <summary>
	/// One map sector tile: a rounded gradient box with gaps in the border for active gates,
	/// optional base and shipyard icons or info bitmaps, and a blue highlight when selected.
	/// </summary>
	public class Sector : System.Windows.Forms.Control
	{		
		private bool westGate, eastGate, southGate, northGate, selected;
		private System.Drawing.Point origLocation;
		private System.Drawing.Size origSize;
		/// <summary>
		/// dockBmp is stored but not drawn in the shown paint code.
		/// </summary>
		private System.Drawing.Bitmap dockBmp, eqDockBmp, pirateBaseBmp, shipyardBmp;
		private System.Windows.Forms.MouseEventArgs lastMouseEvent;
		/// <summary>
		/// When set and DisplayShipyards is off, these bitmaps are drawn in a row along the bottom
		/// in place of the three fixed icons.
		/// </summary>
		private Bitmap [] infoBitmaps = null;
		private bool hasScaled = false;

		// Feature visibility
		private bool hasDock = false;
		private bool hasPirateBase = false;
		private bool hasShipyard = false;
		private bool hasEquipmentDock = false;
		private bool displayShipyards = false;

		// Changing this will let use adjust the size of text in relation to the width of the control
		private float fontScaleFactor = 7.5f;		

		// This determines the size of the rounded rectangle corners in relation to the width of the control.
		float cornerScale = 2.75f;

		// Holds a copy of the backgroung of the control to draw instead of actually
		// drawing it each time.
		private Bitmap buffer = null;

		// internal reference to how many pixle gap there should be between each of the info bitmaps drawn.
		private int bmpGap = 0;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public Sector()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Paint ourselves and allow selection
            SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.Selectable, true);
		
			selected = false;
			// Runs the font scaling once so the font matches the 40x40 size set by the designer
			// before any real resize happens.
			OnResize(new EventArgs());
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
				if(buffer != null)
					buffer.Dispose();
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
			// Sector
			// 
			this.Name = "Sector";
			this.Size = new System.Drawing.Size(40, 40);
			this.FontChanged += new System.EventHandler(this.Sector_FontChanged);
		
		}
		#endregion

		/// <summary>
		/// Any change that moves the icons also moves the text, so the font is rescaled and the
		/// cached background bitmap is dropped.
		/// </summary>
		protected void RedrawResize()
		{
			// Check if we are viewing the equipment/shipyard opitons.. If so, auto scale font down a bit...
			if(DisplayShipyards || InfoBitmaps != null)
				fontScaleFactor = 8;
			else
				fontScaleFactor = 7.5f;

			// Force a complete resize..
			if(buffer != null)
				buffer.Dispose();
			buffer = null;
			// Calling OnResize rebuilds the font; setting Font raises an invalidate, which
			// repaints from the dropped buffer.
			this.OnResize(EventArgs.Empty);
		}

		// Needed to make sure the control is selected when clicked and gives it focus..
		protected override void OnClick(EventArgs e)
		{
			this.Select();
			base.OnClick (e);
		}

		/// <summary>
		/// Occurs when the control gets focus...  Makes sure it is shown as "selected"...
		/// </summary>
		protected override void OnGotFocus(EventArgs e)
		{
			this.Selected = true;
			base.OnGotFocus (e);
		}

		/// <summary>
		/// Occurs when the control loses focus...  Checks to see if we lost focus to another Sector.  If not
		/// remove selected status...
		/// </summary>
		protected override void OnLostFocus(EventArgs e)
		{
			// We only want to be selected when we have focus....
			ContainerControl cont = this.TopLevelControl as ContainerControl;
			// Selection is kept only if this control is still the active control of its top-level
			// container.
			if(cont == null || cont.ActiveControl != this)
				this.Selected = false;

			base.OnLostFocus (e);
		}

		/// <summary>
		/// Occures when the control is resized... This code will scale the text in the control
		/// to an acceptable size..
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			// Resize all text in the control...
			float scale = (float)this.Width / fontScaleFactor;
			// Font size in points is Width divided by fontScaleFactor; a 90 wide tile gets 12 at
			// 7.5 and 11.25 at 8.
			Font newFont = new Font( this.Font.FontFamily, scale );
			this.Font = newFont;
		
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
				// Only the location and size from before the first scale are kept, so ResetSize
				// goes back to the unscaled bounds whatever number of scales come after.
				origLocation = this.Location;
				origSize = this.Size;
				hasScaled = true;
			}
		
			base.ScaleCore (dx, dy);
		}

		/// <summary>
		/// Used to save off last mouse click's location for the context menu..
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			// base.OnMouseDown is not called, so MouseDown handlers on this control are never
			// raised.
			this.lastMouseEvent = e;
		}

		/// <summary>
		/// Returns a path of a rounded rectange provided the rectangle and the corner size...
		/// </summary>
		private System.Drawing.Drawing2D.GraphicsPath GetPath(System.Drawing.Rectangle rc, int r)
		{

			// r is the corner diameter, not the radius; each arc fills an r by r box at one
			// corner.
			int x = rc.X;
			int y = rc.Y;
			int w = rc.Width;
			int h = rc.Height;

			System.Drawing.Drawing2D.GraphicsPath path = 
				new System.Drawing.Drawing2D.GraphicsPath();

			path.AddArc(x, y, r, r, 180, 90);
			path.AddArc(x + w - r, y, r, r, 270, 90);
			path.AddArc(x + w - r, y + h - r, r, r, 0, 90);
			path.AddArc(x, y + h - r, r, r, 90, 90);
			path.CloseFigure();

			return path;

		}

		/// <summary>
		/// Draws the borders of the control with openings for the gates.  If a gate is
		/// not active...  That area will not be "open".
		/// </summary>
		private void DrawGateBorders(Graphics g, Pen p, Rectangle rc, int cornerDiameter)
		{
			// This refers to the size of each section drawn in the graph.. there is a
			// "blank" area for each side.
			int dotSize = this.Width/6;

			int x = rc.X;
			int y = rc.Y;
			int w = rc.Width;
			int h = rc.Height;

			// Figureout centerness of the control..
			int hOpenTop = rc.Height/2 - dotSize;
			int hOpenBottom = rc.Height/2 + dotSize;
			int wOpenLeft  = rc.Width/2 - dotSize;
			int wOpenRight  = rc.Width/2 + dotSize;

			// Draw corners first..
			using(System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath())
			{
				// Each arc is its own figure so DrawPath does not join the corners with lines; the
				// sides are drawn below with gaps for the gates.
				path.AddArc(x + w - cornerDiameter, y, cornerDiameter, cornerDiameter, 270, 90);
				path.StartFigure();
				path.AddArc(x, y, cornerDiameter, cornerDiameter, 180, 90);
				path.StartFigure();
				path.AddArc(x, y + h - cornerDiameter, cornerDiameter, cornerDiameter, 90, 90);
				path.StartFigure();
				path.AddArc(x + w - cornerDiameter, y + h - cornerDiameter, cornerDiameter, cornerDiameter, 0, 90);
				path.StartFigure();
				
				g.DrawPath(p, path);
			}

			// This just cleans up the borders..
			int lineCleaner = cornerDiameter/2 - 1;

			// Now draw sides...
			if(eastGate)
			{
				// lineCleaner starts the side lines just inside the corner arcs so they meet
				// without overlap.
				g.DrawLine(p, x + w, y + lineCleaner, x + w, y + hOpenTop);
				g.DrawLine(p, x + w, y + hOpenBottom, x + w, y + h - lineCleaner);
			}else
				g.DrawLine(p, x + w, y + lineCleaner, x + w, y + h - lineCleaner);
			if(westGate)
			{
				g.DrawLine(p, x, y + lineCleaner, x, y + hOpenTop);
				g.DrawLine(p, x, y + hOpenBottom, x, y + h - lineCleaner);
			}else
				g.DrawLine(p, x, y + lineCleaner, x, y + h - lineCleaner);
			if(northGate)
			{
				g.DrawLine(p, x + lineCleaner, y, x + wOpenLeft, y);
				g.DrawLine(p, x + wOpenRight, y, x + w - lineCleaner, y);
			}else
				g.DrawLine(p, x + lineCleaner, y, x + w - lineCleaner, y);
			if(southGate)
			{
				g.DrawLine(p, x + lineCleaner, y + h, x + wOpenLeft, y + h);
				g.DrawLine(p, x + wOpenRight, y + h, x + w - lineCleaner, y + h);
			}else
				g.DrawLine(p, x + lineCleaner, y + h, x + w - lineCleaner, y + h);
			
		}
		
		protected virtual void PaintBuffer(Graphics g)
		{
			// Draw that background gradient again...
			Rectangle gradRect =  new Rectangle(0, 0, this.Width, this.Height);
			
			// Draw the rounded corner rectagle...
			using(GraphicsPath path  = GetPath(gradRect, (int)(this.Width/cornerScale) + 3))
			{
				// Draw the gradient control background...
				using(LinearGradientBrush br = new LinearGradientBrush(new Point(0, 0), new Point(0, this.Height + this.Height/2), this.BackColor, Color.White))
					g.FillPath(br, path);
			
				// Draw a "light" shader in the middle of the control...
				using(PathGradientBrush pgbr = new PathGradientBrush(path))
				{
					// Set the PathGradientBrush properites to white in the center and transparent at the edges.
					Color c = Color.White;
					// Full white at the centre fading to transparent at the edges, laid on top of
					// the back colour gradient.
					pgbr.CenterColor = Color.FromArgb(0xFF, c);
					pgbr.SurroundColors = new Color[] { Color.FromArgb(0x00, c) };
					g.FillPath(pgbr, path);
				}
			}

			// Setup to draw crisp lines...
			g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
		
			// A rectanlge for the sector bounds area...
			Rectangle rectangle = new Rectangle(0, 0, this.Width-1, this.Height-1);
		
			// First draw a black rectangle with openings for the gates...
			using(Pen pen = new Pen(Color.Black, 2))
				DrawGateBorders(g, pen , rectangle, (int)(this.Width/cornerScale));

			// Draw docks and other info...
			g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
			// Sizes are set for a 90 pixel wide tile and scaled from it; at 90 the icons are 22
			// square with a 6 pixel gap.
			float multiplier = (float)this.Width/90;

			int bmpSize = (int)Math.Round(22*multiplier);
			int yPos = this.Height - (bmpSize+4);
			// This local hides the bmpGap field and only spaces the three fixed icons; InfoBitmaps
			// spacing uses BitmapGap.
			int bmpGap = (this.Width-(3*bmpSize))/4;
			int xPos = bmpGap+1;
			
			// Draw icons or info...
			if(DisplayShipyards)
			{
				if(HasPirateBase && pirateBaseBmp!=null)
					g.DrawImage(pirateBaseBmp, xPos, yPos, bmpSize, bmpSize);
				// Each slot moves on even when its icon is not drawn, so every icon always keeps
				// its own position.
				xPos+=bmpSize+bmpGap;
				if(HasShipyard  && shipyardBmp!=null)
					g.DrawImage(shipyardBmp, xPos, yPos, bmpSize, bmpSize);
				xPos+=bmpSize+bmpGap;
				if(HasEquipmentDock  && eqDockBmp!=null)
					g.DrawImage(eqDockBmp, xPos, yPos, bmpSize, bmpSize);
			}else if(InfoBitmaps != null)
			{
				for(int i = 0; i < InfoBitmaps.Length; i++)
				{
					g.DrawImage(InfoBitmaps[i], xPos, yPos, InfoBitmaps[i].Width*multiplier, InfoBitmaps[i].Height*multiplier);
					// Info bitmaps are scaled by the same width ratio and spaced by BitmapGap,
					// which is also scaled.
					xPos+=(int)(InfoBitmaps[i].Width*multiplier+(float)this.BitmapGap*multiplier);
				}
			}
		}

		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{		
			// Update graphics reference...
			Graphics g = e.Graphics;

			// Cache the area... solves drawing lag...
			if(buffer==null)
			{
				// The background is drawn once into a bitmap and reused; size, font and icon
				// changes clear buffer to rebuild it.
				buffer = new Bitmap(this.Width, this.Height, e.Graphics);
			
				// Get a graphics object and draw everything into the buffer..
				using(Graphics bufferGraphics = Graphics.FromImage(buffer))
					PaintBuffer(bufferGraphics);
			}

			// Draw back buffer...
			e.Graphics.DrawImageUnscaled(buffer, 0, 0);
	
			// Setup to draw crisp lines...
			g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

			// Set up a border to show we are selected...
			if(selected)
			{
				using(Pen p = new Pen(Color.Blue, 2) )
				{
					// The selection outline is drawn on every paint above the cached background,
					// so toggling Selected does not rebuild the buffer.
					Rectangle rc = new Rectangle(1, 1, this.Width - 2, this.Height - 2);

					using(System.Drawing.Drawing2D.GraphicsPath path = GetPath(rc, (int)(this.Width/cornerScale)) )
					{
						g.DrawPath(p, path);

						// Draw highlight shading...
						using(SolidBrush highlight = new SolidBrush(Color.FromArgb(50, Color.Blue)))
							g.FillPath(highlight, path);
					}
				}
			}

			// Now draw and style the text..
			StringFormat format = new StringFormat();
			format.Alignment = StringAlignment.Center;
			// With icons at the bottom the name is kept to the top; otherwise it is centred.
			if(DisplayShipyards || InfoBitmaps != null)
			{
				format.LineAlignment = StringAlignment.Near;
				g.DrawString(this.Text, this.Font, Brushes.Black, new RectangleF(2, 2, this.Width - 4, this.Height - 4), format);
			}
			else
			{
				format.LineAlignment = StringAlignment.Center;
				g.DrawString(this.Text, this.Font, Brushes.Black, new RectangleF(1, 1, this.Width - 2, this.Height - 2), format);
			}
			format.Dispose();
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			// Make sure to update the back buffer...
			if(buffer != null)
				buffer.Dispose();
			buffer = null;
			
			// Resize the font ect...
			base.OnSizeChanged(e);
		}

		protected override CreateParams CreateParams{
			get{
				//Use WS_EX_TRANSPARENT if you don't need the child controls.
				CreateParams cp = base.CreateParams;
				// 0x20 is WS_EX_TRANSPARENT, so controls beneath show through the corners left
				// outside the rounded shape.
				cp.ExStyle |=0x20;
				return cp;
			}
		}

		/// <summary>
		/// Left empty so the transparent corners are not filled with the back colour.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
			// We do this in PaintBuffer()...
		}

		//////////////////////////////////////////////////////////////////////////
		//	Event Handlers

		private void Sector_FontChanged(object sender, System.EventArgs e)
		{
		
		}

		//////////////////////////////////////////////////////////////////////////
		//	Public Members
		/// <summary>
		/// Will restrore the size and position of control from when the sector resizing
		/// was enabled...
		/// </summary>
		public void ResetSize()
		{
			// Has no effect until ScaleCore has recorded the original bounds.
			if(hasScaled)
				this.SetBounds(origLocation.X, origLocation.Y, origSize.Width, origSize.Height);
		}

		//////////////////////////////////////////////////////////////////////////
		//	Properties
		public bool WestGate{get{return westGate;} set{westGate=value;}}
		public bool EastGate{get{return eastGate;} set{eastGate=value;}}
		public bool NorthGate{get{return northGate;} set{northGate=value;}}
		public bool SouthGate{get{return southGate;} set{southGate=value;}}
		public bool Selected
		{
			get{return selected;}
			set
			{
				if(value != selected)
				{
					selected = value;
					// Repaints at once so the old and new selected tiles change together as focus
					// moves.
					Invalidate(false);
					Update();
				}
			}
		}
		public Bitmap DockBitmap{get{return dockBmp;} set{dockBmp=value;}}
		public Bitmap EquipmentDockBitmap{get{return eqDockBmp;} set{eqDockBmp=value;}}
		public Bitmap PirateBaseBitmap{get{return pirateBaseBmp;} set{pirateBaseBmp=value;}}
		public Bitmap ShipyardBitmap{get{return shipyardBmp;} set{shipyardBmp=value;}}
		public bool HasShipyard{get{return hasShipyard;} set{hasShipyard=value;}}
		public bool HasDock{get{return hasDock;} set{hasDock=value;}}
		public bool HasEquipmentDock{get{return hasEquipmentDock;} set{hasEquipmentDock=value;}}
		public bool HasPirateBase{get{return hasPirateBase;} set{hasPirateBase=value;}}
		/// <summary>
		/// Other flags and bitmaps do not call RedrawResize, so set them before this one or the
		/// cached buffer keeps the old look.
		/// </summary>
		public bool DisplayShipyards{get{return displayShipyards;} set{displayShipyards = value;RedrawResize();}}
		public MouseEventArgs LastMouseEvent{get{return lastMouseEvent;}}
		protected int BitmapGap{get{return bmpGap;}}
		public Bitmap []	InfoBitmaps
		{
			get{return infoBitmaps;}
			set
			{
				if(value != null && value.Length > 0)
				{
					int totalWidth = 0;
					int maxHeight = 0;
					for(int i = 0; i < value.Length; i++)
					{
						// Get max height...
						if(value[i].Height > maxHeight)
							maxHeight = value[i].Height;

						// Total...
						totalWidth += value[i].Width;
					}
					
					// Calcualte gap...
					bmpGap = (70+8-totalWidth)/value.Length;
				}
				this.infoBitmaps = value;

				RedrawResize();
			}
		}

	}
}
