/*
 * Holds an animation script as two levels of typed lists built on CollectionBase: an ActionList is
 * an ordered list of Actions groups, and each Actions group holds the ScrollingAction objects that
 * run together. The typed Add, Insert, IndexOf, Remove, Contains and indexer members forward to
 * the base List and cast on read. Each level also carries a StartTime value that the collections
 * themselves never read.
 */
using System;
using System.Collections;

namespace ScrollingPane
{
	/// <summary>
	/// A collection of Actions...
	/// </summary>
	public class ActionList : System.Collections.CollectionBase
	{
		private int startTime;
		public int StartTime
		{
			get{return startTime;}
			set{startTime = value;}
		}
	
		public Actions this[int index]
		{
			get
			{
				return (Actions)this.List[index];
			}
			set
			{
				List[index] = value;
			}
		}

		public int Add(Actions value)
		{
			return(List.Add(value));
		}

		public int IndexOf(Actions value)
		{
			return(List.IndexOf(
				value));
		}

		public void Insert(int index, Actions value)
		{
			List.Insert(index, value);
		}

		public void Remove(Actions value)
		{
			   List.Remove(
				   value);
		}

		public bool Contains(Actions value)
		{
			return(List.Contains(value));
		}
	}

	/// <summary>
	/// A collection of ScrollingActions..
	/// </summary>
	public class Actions : System.Collections.CollectionBase
	{
		/// <summary>
		/// ScrollingPane sets this to DateTime.Now.Ticks when the group begins, and subtracts it
		/// from the current ticks to get the elapsed milliseconds it passes to Move.
		/// </summary>
		private long startTime;
		public long StartTime
		{
			get{return startTime;}
			set{startTime = value;}
		}
	
		public ScrollingAction this[int index]
		{
			get
			{
				return (ScrollingAction)this.List[index];
			}
			set
			{
				List[index] = value;
			}
		}

		public int Add(ScrollingAction value)
		{
			return(List.Add(value));
		}

		public int IndexOf(ScrollingAction value)
		{
			return(List.IndexOf(
				value));
		}

		public void Insert(int index, ScrollingAction value)
		{
			List.Insert(index, value);
		}

		public void Remove(ScrollingAction value)
		{
			   List.Remove(
				   value);
		}

		public bool Contains(ScrollingAction value)
		{
			return(List.Contains(value));
		}
	}
}
