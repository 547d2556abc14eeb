/*
 * Animates one IScrollingItem. Initialize resolves the start and end points against the control
 * area, sets the opacity, places the item and shows it. Move is then called repeatedly with the
 * milliseconds elapsed since the group began. Once StartDelay has passed, each call at least
 * ScrollDelay after the previous step moves the item by ScrollMovement pixels or opacity units.
 * Move returns the area that must be repainted, and Finished becomes true when the end point or
 * opacity limit is reached.
 */
using System.Drawing;

namespace ScrollingPane
{
	public class ScrollingAction
	{
		//////////////////////////////////////////////////////////////////////////
		//	Global Attributes
		public static Point OffScreen = new Point(-1,-1);
		/// <summary>
		/// A StartLocation equal to this point means the action starts from wherever the item
		/// already is.
		/// </summary>
		public static Point Current = new Point(-2,-2);

		//////////////////////////////////////////////////////////////////////////
		//	Private Atributes
		private long lastStep;
		private IScrollingItem item = null;
		private int initialOpacity = 255;
		private ScrollMethod method = ScrollMethod.Up;
		private int startDelay = 0;
		private int scrollMovement = 1;
		private int scrollDelay = 0;
		private bool finished = false;
		/// <summary>
		/// Leaving either point at OffScreen makes Initialize derive it from Method and the control
		/// size.
		/// </summary>
		private Point startLocation = OffScreen;
		private Point endLocation = OffScreen;
	
		//////////////////////////////////////////////////////////////////////////
		//	Constructors
		public ScrollingAction(IScrollingItem item)
		{
			this.item = item;
		}

		//////////////////////////////////////////////////////////////////////////
		//	Public Members
		public virtual void Initialize(Rectangle controlArea)
		{
			// Update with the starting location...
			if(StartLocation == ScrollingAction.OffScreen)
			{
				switch(Method)
				{
					case ScrollMethod.Up:
						// Up starts just below the control; with a control height of 100 and an
						// item height of 20, Y is 120. X comes from EndLocation.
						StartLocation = new Point(EndLocation.X, controlArea.Height + item.Height);
						break;
					case ScrollMethod.Down:
						StartLocation = new Point(EndLocation.X, -item.Height);
						break;
					case ScrollMethod.Right:
						StartLocation = new Point(-item.Width, EndLocation.Y);
						break;
					case ScrollMethod.Left:
						StartLocation = new Point(controlArea.Width, EndLocation.Y);
						break;					
					case ScrollMethod.Appear:
					case ScrollMethod.FadeIn:
					case ScrollMethod.FadeOut:
                        StartLocation = EndLocation;
                        break;
				}
			}

			item.Opacity = InitialOpacity;
			
			// Put us in the proper starting location
			if(StartLocation == Current)
			{
				// Current is replaced with the item's real position, so the end point below is
				// computed from it.
				StartLocation = item.Location;
			}else
			{
				item.Location = StartLocation;
			}

			// Update with the ending location...
			if(EndLocation == ScrollingAction.OffScreen)
			{
				// This runs after the start point is resolved because each case reads
				// StartLocation.
				switch(Method)
				{
					case ScrollMethod.Up:
						EndLocation = new Point(StartLocation.X, -item.Height);
						break;
					case ScrollMethod.Down:
						EndLocation = new Point(StartLocation.X, controlArea.Height + item.Height);
						break;
					case ScrollMethod.Right:
						EndLocation = new Point(controlArea.Width, StartLocation.Y);
						break;
					case ScrollMethod.Left:
						EndLocation = new Point(-item.Width, StartLocation.Y);
						break;
				}
			}
			
			// Make us visible
			item.Visible = true;
			// The first move happens only once step reaches StartDelay + ScrollDelay; with 500 and
			// 20 that is 520 ms.
			this.lastStep = this.StartDelay;

            
		}
		
		public virtual Rectangle Move(long step)
		{
			Rectangle invalidArea1 = new Rectangle(item.Location.X, item.Location.Y, item.Width, item.Height);
			Rectangle invalidArea2 = new Rectangle(0,0,0,0);

			// After the action finishes, every call skips the move and returns the empty
			// rectangle.
			if(step >= this.lastStep + ScrollDelay && !finished)
			{
				// Move to new location..
				MoveItem();
				
				this.lastStep = step;

				// Create the invalid invalid area...
				Rectangle invalidArea3 = new Rectangle(item.Location.X, item.Location.Y, item.Width, item.Height);
				
				// Combine the two area's into one..
				invalidArea2 = Rectangle.Union(invalidArea1, invalidArea3);
			}

			// The caller treats the empty rectangle as "nothing to repaint".
			return invalidArea2;
		}

        /// <summary>
        /// Only the flag is cleared. Points computed by an earlier Initialize are no longer
        /// OffScreen, so a rerun reuses them.
        /// </summary>
        internal void Reset()
        {
            finished = false;
        }

		protected void MoveItem()
		{
			switch(Method)
			{
				case ScrollMethod.Down:
					item.Location = new Point(item.Location.X, item.Location.Y + ScrollMovement);
					// Overshoot is snapped back; moving Down by 3 from Y 119 gives 122, which is
					// at or past an end of 120, so the item is set to 120.
					if(item.Location.Y >= EndLocation.Y)
					{
						// We got there exactly..
						item.Location = EndLocation;
						finished = true;
					}
					
					break;
				case ScrollMethod.Up:
					item.Location = new Point(item.Location.X, item.Location.Y - ScrollMovement);
					if(item.Location.Y <= EndLocation.Y)
					{
						// We got there exactly..
						item.Location = EndLocation;
						finished = true;
					}
					
					break;
				case ScrollMethod.Right:
					item.Location = new Point(item.Location.X + ScrollMovement, item.Location.Y);
					if(item.Location.X >= EndLocation.X)
					{
						// We got there exactly..
						item.Location = EndLocation;
						finished = true;
					}
					
					break;
				case ScrollMethod.Left:
					item.Location = new Point(item.Location.X - ScrollMovement, item.Location.Y);
					if(item.Location.X <= EndLocation.X)
					{
						// We got there exactly..
						item.Location = EndLocation;
						finished = true;
					}
					
					break;
				case ScrollMethod.FadeIn:
					item.Opacity+=ScrollMovement;
					// This test needs exact equality; moving by 5 from 0 reaches 255 on the 51st
					// step.
					if(item.Opacity == 255)
					{
						// We got there exactly..
						finished = true;
					}
					break;
				case ScrollMethod.FadeOut:
					item.Opacity-=ScrollMovement;
					if(item.Opacity == 0)
					{
						// We may not get there exactly..
						finished = true;
					}
					break;
				// Appear has nothing to move: the item is shown by Initialize, so it is done at
				// its first step.
				case ScrollMethod.Appear:
					finished = true;
					break;
			}
		}
		
		//////////////////////////////////////////////////////////////////////////
		//	Properties
		public IScrollingItem Item{get{return item;}}
		public int InitialOpacity{get{return initialOpacity;} set{initialOpacity = value;}}
		public ScrollMethod Method{get{return method;} set{method = value;}}
		public int StartDelay{get{return startDelay;} set{startDelay = value;}}
		public int ScrollMovement{get{return scrollMovement;} set{scrollMovement = value;}}
		public int ScrollDelay{get{return scrollDelay;} set{scrollDelay = value;}}
		public bool Finished{get{return finished;}}
		public Point StartLocation{get{return startLocation;} set{startLocation = value;}}
		public Point EndLocation{get{return endLocation;} set{endLocation = value;}}
	}
}
