using System;

namespace C1.Win.C1ChartBase
{
	/// <summary>
	/// Event Argument for rectangles.
	/// </summary>
	public class baseChartRectEventArgs : EventArgs
	{
		/// <summary>The involved rectangle.</summary>
		public readonly baseChartRect rect;

		/// <summary>Constructor.</summary>
		/// <param name="l">The rectangle. This cannot be null</param>
		public baseChartRectEventArgs(baseChartRect l)
		{
			rect = l;
		}
	}

	/// <summary>
	/// Class for a rectangle margin.
	/// </summary>
	internal class baseChartMargin
	{
		private baseChartRect m_owner = null;

		// -1 indicates that a margin is not set. 0 indicates a 0 margin.
		private int m_top = -1;
		private int m_left = -1;
		private int m_bottom = -1;
		private int m_right = -1;

		public baseChartMargin() { }
		internal baseChartMargin(baseChartRect owner)
		{
			m_owner = owner;
		}

		/// <summary>Construct with all of the same margin.</summary>
		/// <param name="all">Set the margin.</param>
		public baseChartMargin(int all)
		{
			m_top = all;
			m_left = all;
			m_bottom = all;
			m_right = all;
		}

		/// <summary>Construct with all specified arguments.</summary>
		/// <param name="top">Top margin.</param>
		/// <param name="left">Left margin.</param>
		/// <param name="bottom">Bottom margin.</param>
		/// <param name="right">Right margin.</param>
		public baseChartMargin(int top, int left, int bottom, int right)
		{
			m_top = top;
			m_left = left;
			m_bottom = bottom;
			m_right = right;
		}

		internal void setOwner(baseChartRect owner)
		{
			m_owner = owner;
		}

		/// <summary>Top margin.</summary>
		public int Top
		{
			get { return m_top; }
			set { m_top = value; NotifyChanges(); }
		}

		/// <summary>Left margin.</summary>
		public int Left
		{
			get { return m_left; }
			set { m_left = value; NotifyChanges(); }
		}

		/// <summary>Bottom margin.</summary>
		public int Bottom
		{
			get { return m_bottom; }
			set { m_bottom = value; NotifyChanges(); }
		}

		/// <summary>Right margin.</summary>
		public int Right
		{
			get { return m_right; }
			set { m_right = value; NotifyChanges(); }
		}

		public bool isDefault
		{
			get
			{
				return m_top < 0 && m_bottom < 0 && m_left < 0 && m_right < 0;
			}
		}

		public void Merge(baseChartMargin other)
		{
			// performed when specialization occurs
			if (other.m_top >= 0) m_top = other.m_top;
			if (other.m_bottom >= 0) m_bottom = other.m_bottom;
			if (other.m_left >= 0) m_left = other.m_left;
			if (other.m_right >= 0) m_right = other.m_right;
		}

		public void fromOther(baseChartMargin other)
		{
			m_top = other.m_top;
			m_left = other.m_left;
			m_bottom = other.m_bottom;
			m_right = other.m_right;
		}

		public void NotifyChanges()
		{
			if (m_owner != null) m_owner.NotifyChanges();
		}

		/// <summary>Reset all margins to default values.</summary>
		public void Reset()
		{
			// resets to defaults
			m_top = -1;
			m_left = -1;
			m_bottom = -1;
			m_right = -1;
			NotifyChanges();
		}

	} // class baseChartMargin
}
