namespace C1.Win.C1ChartBase
{
	using System;
	using System.Collections;

	/// <summary>
	/// The stack that does not implement the best stack characteristics
	/// only to fit our needs.
	/// </summary>
	public class C1Stack : ArrayList
	{
		/// <summary>
		/// Puts the o to the top of the stack
		/// (works as Add from the ArrayList).
		/// </summary>
		/// <param name="o">The object that should be put on the stack.</param>
		public void Push(object o)
		{
			this.Add(o);
		}

		/// <summary>
		/// Removes last object from the stack and returns it.
		/// </summary>
		/// <returns>The object from the top of the stack.</returns>
		public object Pop()
		{
			int last = this.Count - 1;
			object ret = this[last];
			this.RemoveAt(last);
			return ret;
		}

		/// <summary>
		/// Gets the object from the top of the stack.
		/// </summary>
		/// <returns>The object from the top of the stack
		/// or null if the stack is Empty.</returns>
		public object Peek()
		{
			int last = this.Count - 1;
			if (last >= 0)
				return this[last];

			return null;
		}

		/// <summary>
		/// Gets the object from the top of the stack
		/// (uses Peek method).
		/// </summary>
		public object Top{get{return this.Peek();}}

		/// <summary>
		/// returns the number of items in the stack.
		/// </summary>
		public int Length{get{return this.Count;}}

		/// <summary>
		/// if stack is empty returns true.
		/// </summary>
		public bool IsEmpty{get{return this.Count == 0;}}

		/// <summary>
		/// Checks if the idx is in boundaries [0, length-1].
		/// </summary>
		/// <param name="idx">Index in range [0, length-1].</param>
		/// <returns>True if index is correct.</returns>
		public bool IsIndexInBounds(int idx)
		{
			return (idx >= 0 && idx < this.Count);
		}
	}

	/// <summary>
	/// The dual instance.
	/// </summary>
	/// <remarks>The class to keep dual object instances
	/// (like key/value pairs in Hashtable).</remarks>
	public class Pair
	{
		private object _first;
		private object _second;

		/// <summary>
		/// First object
		/// </summary>
		public object First
		{
			get{return _first;}
			set{_first = value;}
		}

		/// <summary>
		/// Second object
		/// </summary>
		public object Second
		{
			get{return _second;}
			set{_second = value;}
		}

		/// <summary>
		/// The constructor.
		/// </summary>
		public Pair()
		{
			_first = null;
			_second = null;
		}

		/// <summary>
		/// The constructor.
		/// </summary>
		/// <param name="first">The first object of the pair.</param>
		/// <param name="second">The sedond object of the pair.</param>
		public Pair(object first, object second)
		{
			_first = first;
			_second = second;
		}
	}
}
