/*
 * Stand-in for the C1FlexGrid grid control (C1.Win.C1FlexGrid), written from the project's calls:
 * the enums, event arguments, delegates and hit-test result the project names.
 */
using System;

namespace C1.Win.C1FlexGrid
{
	public enum DrawModeEnum { Normal, OwnerDraw }

	/// <summary>Default selects one cell; Row selects (and highlights) whole rows.</summary>
	public enum SelectionModeEnum { Default, Row }

	public enum BorderStyleEnum { None, Solid }

	/// <summary>Free: a click on a header cell sorts by that column; None: it does not.</summary>
	public enum AllowSortingEnum { None, Free }

	/// <summary>The grid moves no columns by mouse; None is all the project sets.</summary>
	public enum AllowDraggingEnum { None }

	public enum TextAlignEnum { LeftCenter, CenterCenter }

	[Flags]
	public enum SortFlags { None = 0, Ascending = 1, Descending = 2 }

	/// <summary>Raised for every painted cell when DrawMode is OwnerDraw; the handler may replace Text.</summary>
	public class OwnerDrawCellEventArgs : EventArgs
	{
		private int _Row, _Col;
		public string Text;
		internal OwnerDrawCellEventArgs(int aRow, int aCol, string aText) { _Row = aRow; _Col = aCol; Text = aText; }
		public int Row { get { return _Row; } }
		public int Col { get { return _Col; } }
	}

	/// <summary>Sort by a header click: Cancel stops it, Handled keeps the grid from sorting its own rows.</summary>
	public class SortColEventArgs : EventArgs
	{
		private int _Col;
		private SortFlags _Order;
		public bool Cancel;
		public bool Handled;
		internal SortColEventArgs(int aCol, SortFlags aOrder) { _Col = aCol; _Order = aOrder; }
		public int Col { get { return _Col; } }
		public SortFlags Order { get { return _Order; } }
	}

	public class RowColEventArgs : EventArgs
	{
		private int _Row, _Col;
		internal RowColEventArgs(int aRow, int aCol) { _Row = aRow; _Col = aCol; }
		public int Row { get { return _Row; } }
		public int Col { get { return _Col; } }
	}

	/// <summary>Selection or scroll change (the callers read nothing from it).</summary>
	public class RangeEventArgs : EventArgs
	{
	}

	public delegate void OwnerDrawCellEventHandler(object sender, OwnerDrawCellEventArgs e);
	public delegate void SortColEventHandler(object sender, SortColEventArgs e);
	public delegate void RowColEventHandler(object sender, RowColEventArgs e);
	public delegate void RangeEventHandler(object sender, RangeEventArgs e);

	/// <summary>Cell under a point of the grid; -1 where there is none.</summary>
	public class HitTestInfo
	{
		private int _Row, _Column;
		internal HitTestInfo(int aRow, int aColumn) { _Row = aRow; _Column = aColumn; }
		public int Row { get { return _Row; } }
		public int Column { get { return _Column; } }
	}
}
