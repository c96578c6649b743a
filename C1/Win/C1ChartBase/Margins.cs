/*
 * Holds four integer edge offsets, all zero by default, with a copy method and an emptiness test.
 */
#region Using directives


#endregion

namespace C1.Win.C1ChartBase
{
	internal class Margins
	{
		private int m_bottom;
		private int m_top;
		private int m_left;
		private int m_right;

		public Margins()
		{
		}

		public Margins(int l, int r, int t, int b)
		{
			m_left = l;
			m_right = r;
			m_top = t;
			m_bottom = b;
		}

		public int Bottom 
		{
			get {
				return m_bottom;
			}
			set {
				m_bottom = value;
			}
		}

		public int Top
		{
			get {
				return m_top;
			}
			set {
				m_top = value;
			}
		}
	
		public int Left
		{
			get {
				return m_left;
			}
			set {
				m_left = value;
			}
		}

		public int Right
		{
			get {
				return m_right;
			}
			set {
				m_right = value;
			}
		}

		/// <summary>
		/// Returns a new Margins typed as object, so callers cast the result.
		/// </summary>
		public object Clone()
		{
			return new Margins(m_left, m_right, m_top, m_bottom);
		}

		/// <summary>
		/// Negative values also count as non-empty; only all four zero is empty.
		/// </summary>
		public bool IsEmpty
		{
			get{
				return (m_bottom == 0 && m_top == 0 && m_left == 0 && m_right == 0);
			}
		}
	}
}
