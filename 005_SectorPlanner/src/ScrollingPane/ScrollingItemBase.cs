/*
 * Defines the contract a scrolling item meets, a base class that stores the shared state, and a
 * typed list for holding items. Subclasses supply Paint and Initialize and set the protected width
 * and height fields, which callers can only read. Items start hidden and fully opaque. Opacity is
 * clamped to 0–255, and driving it to 0 also hides the item.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;
using System.Windows.Forms;

namespace ScrollingPane
{
	public interface IScrollingItem : IDisposable
	{
		void Paint(System.Windows.Forms.PaintEventArgs e);
		void Initialize(Graphics g);

		bool Visible { get; set; }
		bool Transparent { get; set; }
		Color BackColor { get; set; }
		Color ForeColor { get; set; }
		Point Location { get; set; }
		int Width { get; }
		int Height { get; }
		int Opacity { get; set;}
	}

	/// <summary>
	/// Summary description for ScrollingItemBase.
	/// </summary>
    public abstract class ScrollingItemBase : IScrollingItem
	{
		#region Variables	

		/// <summary>
		/// Items are not drawn until a caller sets Visible to true.
		/// </summary>
		protected bool visible = false;
		protected bool transparent = true;

		protected Color backColor;
		protected Color foreColor;

		protected Point location;

		protected int width;
		protected int height;

		protected int opacity = 0xff;

		#endregion

		#region Constructor

		protected ScrollingItemBase() {}
		#endregion
		
		#region Methods

		abstract public void Paint(PaintEventArgs e);
		abstract public void Initialize(Graphics g);
		/// <summary>
		/// Does nothing here, so the image or font given to an item stays the caller's to dispose.
		/// </summary>
		virtual public void Dispose() {}
		

		#endregion

		#region Properties

		public bool Visible
		{
			get{return visible;}
			set{visible = value;}
		}

		public bool Transparent
		{
			get{return transparent;}
			set{transparent = value;}
		}

		public Color BackColor
		{
			get{return backColor;}
			set{backColor = value;}
		}

		public Color ForeColor
		{
			get{return foreColor;}
			set{foreColor = value;}
		}

		public Point Location
		{
			get{return location;}
			set{location = value;}
		}

		public int Width
		{
			get{return width;}			
		}

		public int Height
		{
			get{return height;}			
		}

		virtual public int Opacity
		{
			get{return opacity;}
			// Clamps to 0–255, so 300 becomes 255 and -5 becomes 0. Reaching 0 sets Visible to
			// false, but raising the opacity again does not make the item visible.
			set{opacity = Math.Max(Math.Min(value, 0xff), 0x00); if (0 == opacity) Visible = false;}
		}

		#endregion

	}

	/// <summary>
	/// Summary description for ScrollingItemList.
	/// </summary>
	public class ScrollingItemList : System.Collections.CollectionBase 
	{

		// Subscript Indexer
		public IScrollingItem this[int index]
		{
			get { return ((IScrollingItem)(base.List[index])); }
			set { base.List[index] = value; }
		}

		
		/// <summary>
		/// Returns the new item's index in the underlying CollectionBase list; the same item can be
		/// added more than once.
		/// </summary>
		public int Add( IScrollingItem value ) // Add
			{ return base.List.Add( value ); }

		public int IndexOf( IScrollingItem value ) // IndexOf
			{ return base.List.IndexOf( value ); }

		public void Insert( int index, IScrollingItem value ) // Insert
			{ base.List.Insert( index, value ); }

		public void Remove( IScrollingItem value ) // Remove
			{ base.List.Remove( value ); }

		public bool Contains( IScrollingItem value ) // Contains
			// If value is not of type IScrollingItem, this will return false.
			{ return base.List.Contains( value ); }
	}
}
