using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;

namespace ScrollingPane
{
	/// <summary>
	/// A control that scrolls its contents...
	/// </summary>
	public class ScrollingPane : System.Windows.Forms.Control
	{
		//////////////////////////////////////////////////////////////////////////
		//	Private Members
		private System.Timers.Timer scrollTimer;
		private System.ComponentModel.Container components = null;
		private Color startColor = System.Drawing.Color.Blue;
		private Color endColor = System.Drawing.Color.White;
		private LinearGradientMode gradientMode = LinearGradientMode.Vertical;
		/// <summary>
		/// -1 means no step has started yet; a value equal to ActionSteps.Count means the run has
		/// ended.
		/// </summary>
		private int currentStep;
		private ActionList actionSteps;
		private ScrollingItemList items;

		public event ScrollFinishedEvent ScrollFinished;


		//////////////////////////////////////////////////////////////////////////
		//	Constructors
		public ScrollingPane()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Set up the double buffering styles...
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			// Double buffering cuts flicker from the many small Invalidate calls the timer makes
			// every 20 ms.
			SetStyle(ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.UserPaint, true);
			
			// Do the rest of our stuff..
			actionSteps = new ActionList();
			items = new ScrollingItemList();
			currentStep = -1;	
		}
		
		//////////////////////////////////////////////////////////////////////////
		//	Public Members
		public void Start()
		{
			// Resetting to -1 makes the next tick call Initialize on step 0 again.
			currentStep = -1;

			// Initialize the items...
			using(Graphics g = CreateGraphics())
			{
				// Items get a Graphics to measure with before any action reads their Width or
				// Height in Initialize.
				foreach(IScrollingItem item in items)
				{
					item.Initialize(g);
				}
			}

			// Just in case we are running again...
			foreach(Actions actions in ActionSteps)			
				foreach(ScrollingAction a in actions)
					a.Reset();
			
			// Start are auto sweeper timer..			
			scrollTimer.Enabled = true;
		}
		
		public void Stop()
		{
			scrollTimer.Enabled = false;	
		}


		//////////////////////////////////////////////////////////////////////////
		//	Protected Members
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
				// The timer is not in components, so it is stopped and released here; else it
				// goes on ticking on the closed pane.
				scrollTimer.Dispose();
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
			this.scrollTimer = new System.Timers.Timer();
			((System.ComponentModel.ISupportInitialize)(this.scrollTimer)).BeginInit();
			// 
			// scrollTimer
			// 
			this.scrollTimer.Interval = 20;
			this.scrollTimer.SynchronizingObject = this;
			this.scrollTimer.Elapsed += new System.Timers.ElapsedEventHandler(this.scrollTimer_Elapsed);
			// 
			// ScrollingPane
			// 
			this.Name = "ScrollingPane";
			((System.ComponentModel.ISupportInitialize)(this.scrollTimer)).EndInit();

		}
		#endregion

		/// <summary>
		/// Called when we need to draw onto our screen.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			// Draw the background gradient...
			Rectangle rect	= new Rectangle(0,0, Width, Height);
			// The direction is always Vertical; the GradientMode property is not read here.
			using(LinearGradientBrush br = new System.Drawing.Drawing2D.LinearGradientBrush(
				  rect,
				  StartColor,
				  EndColor,
				  LinearGradientMode.Vertical))
			{

				// Now fill in the background...		
				e.Graphics.FillRectangle(br, rect);
			}
			
			// Now draw any visible items...
			foreach(IScrollingItem item in items)
			{
				if(item.Visible)
					item.Paint(e);
			}
		}

		protected override void OnResize(EventArgs e)
		{
			Invalidate();
			
			// Allow base to continue...
			base.OnResize (e);
		}

		protected virtual void OnScrollFinished()
		{
			// Inform any listeners...
			if(this.ScrollFinished != null) this.ScrollFinished();
		}
	
		/// <summary>
		/// All this timer does is moves the screen items one step, and checks for new
		/// steps to execute...
		/// </summary>
		private void scrollTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			// Stays false when the current step has no actions, so an empty step never moves on.
			bool finished = false;

			// Check for finshed...
			if(currentStep >= actionSteps.Count)
				return;

			// First, check if the previous action is finished...
			if(currentStep >= 0)
			{
				Actions actions = actionSteps[currentStep];
				foreach(ScrollingAction action in actions)
				{
					// finished ends up true only if every action in the step has finished.
					finished = action.Finished;
					if(!finished)
						break;
				}
			}

			// Now, if the action step is finished (or this is the first step)
			// move onto the next step..
			if(currentStep < 0 || finished)
			{
				// Move on to the next step..
				currentStep++;

				// Check for finished...
				if(currentStep >= actionSteps.Count)
				{
					// We are all done...
					scrollTimer.Enabled = false;
					// Raised on the UI thread because SynchronizingObject routes Elapsed there;
					// the timer is off first so no more ticks run the handler.
					this.OnScrollFinished();
					return;
				}

				// Otherwise, Get the new step...
				Actions newActions = actionSteps[currentStep];
				
				// Initialize all the new actions...
				foreach(ScrollingAction action in newActions)
				{
					// The area passed is the whole client size taken at the moment the step
					// starts, so resizing later does not move end points already worked out.
					action.Initialize(new Rectangle(new Point(0, 0), this.Size));
				}

				// Reset the start time...
				newActions.StartTime = DateTime.Now.Ticks;
			}

			// Now move each of the actions...
			Actions cactions = actionSteps[currentStep];
			// Elapsed time in milliseconds since this step began, which is the unit StartDelay and
			// ScrollDelay use.
			long time = (DateTime.Now.Ticks-cactions.StartTime)/TimeSpan.TicksPerMillisecond;
			
			foreach(ScrollingAction action in cactions)
			{
				Rectangle newInvalidArea =  action.Move(time);
				
				// If this action is off the page,  but hasn't yet hidden itself,
				// hide it...
				if(action.Finished)
				{
					// An item that finishes inside the control stays visible, so an item that
					// scrolled in stays shown.
					if(!this.ClientRectangle.IntersectsWith(new Rectangle(action.Item.Location, new Size(action.Item.Width,action.Item.Height))))
						action.Item.Visible = false;
				}

				// Force this to be redrawn..
				if(newInvalidArea != new Rectangle(0, 0, 0, 0))
					Invalidate(newInvalidArea);				
			}
			// Forces the invalidated areas to paint now instead of waiting for the message queue.
			Update();
		}
		
		//////////////////////////////////////////////////////////////////////////
		//	Properties
		public Color StartColor
		{
			get{return startColor;}
			set
			{
				startColor = value;
				Invalidate();
			}
		}
		public Color EndColor
		{
			get{return endColor;}
			set
			{
				endColor = value;		
				Invalidate();	
			}
		}

		/// <summary>
		/// Only affects the designer; painting always uses a vertical gradient.
		/// </summary>
		[System.ComponentModel.DefaultValue(System.Drawing.Drawing2D.LinearGradientMode.Vertical)]
		public LinearGradientMode GradientMode
		{
			get{return gradientMode;}
			set{gradientMode = value;}
		}

		public ActionList ActionSteps{get{return actionSteps;}}
		public ScrollingItemList Items{get{return items;}}
	}
}
