/*
 * Stand-in for the C1FlexGrid grid control (C1.Win.C1FlexGrid), written from the project's calls:
 * rows and columns and their collections. A row holds its cell values keyed by column, so values
 * travel with their row when the grid sorts and with their column when a column moves.
 * Width and Height are -1 until set, which draws the grid's default size.
 */
using System;
using System.Collections.Generic;

namespace C1.Win.C1FlexGrid
{
	public class Column
	{
		private C1FlexGrid _Grid;
		private int _Width = -1;
		private bool _Visible = true;
		private TextAlignEnum _TextAlign;
		private CellStyle _Style;
		private string _Caption;
		public string Name;
		public object UserData;

		internal Column(C1FlexGrid aGrid) { _Grid = aGrid; }

		/// <summary>Header text, drawn in the first fixed row where that row has no value of its own.</summary>
		public string Caption {
			get { return _Caption; }
			set { _Caption = value; _Grid.Changed(false); }
		}
		public int Width {
			get { return _Width; }
			set { _Width = value; _Grid.Changed(true); }
		}
		public bool Visible {
			get { return _Visible; }
			set { _Visible = value; _Grid.Changed(true); }
		}
		public TextAlignEnum TextAlign {
			get { return _TextAlign; }
			set { _TextAlign = value; _Grid.Changed(false); }
		}
		public CellStyle Style {
			get { return _Style; }
			set { _Style = value; _Grid.Changed(false); }
		}
		public int Index { get { return _Grid.Cols.List.IndexOf(this); } }
		/// <summary>Left edge in grid coordinates (not scrolled): the widths of the visible columns before it.</summary>
		public int Left { get { return _Grid.ColLeft(Index); } }
		public int Right { get { return Left + _Grid.ColWidth(this); } }
	}

	public class Row
	{
		private C1FlexGrid _Grid;
		private int _Height = -1;
		private bool _Visible = true;
		private Dictionary<Column, object> _Data;

		internal Row(C1FlexGrid aGrid) { _Grid = aGrid; }

		internal object this[Column aCol] {
			get {
				object v;
				if (_Data != null && _Data.TryGetValue(aCol, out v)) return v;
				return null;
			}
			set {
				if (_Data == null) _Data = new Dictionary<Column, object>();
				_Data[aCol] = value;
			}
		}

		public int Height {
			get { return _Height; }
			set { _Height = value; _Grid.Changed(true); }
		}
		public bool Visible {
			get { return _Visible; }
			set { _Visible = value; _Grid.Changed(true); }
		}
		/// <summary>Top edge in grid coordinates (not scrolled): the heights of the visible rows before it.</summary>
		public int Top { get { return _Grid.RowTop(_Grid.Rows.List.IndexOf(this)); } }
	}

	public class ColumnCollection
	{
		private C1FlexGrid _Grid;
		private int _Fixed;
		internal List<Column> List = new List<Column>();

		internal ColumnCollection(C1FlexGrid aGrid) { _Grid = aGrid; }

		public int Count {
			get { return List.Count; }
			set {
				while (List.Count < value) List.Add(new Column(_Grid));
				if (List.Count > value) List.RemoveRange(value, List.Count - value);
				_Grid.Changed(true);
			}
		}
		/// <summary>Number of columns at the left that do not scroll and cannot be selected.</summary>
		public int Fixed {
			get { return _Fixed; }
			set { _Fixed = value; _Grid.Changed(true); }
		}
		public Column this[int aIndex] { get { return List[aIndex]; } }
		/// <summary>The column of that Name, or null.</summary>
		public Column this[string aName] {
			get {
				foreach (Column c in List) if (c.Name == aName) return c;
				return null;
			}
		}
		/// <summary>Takes the column at aFrom out and puts it in at aTo; the columns between shift by one.</summary>
		public void Move(int aFrom, int aTo)
		{
			Column c = List[aFrom];
			List.RemoveAt(aFrom);
			List.Insert(aTo, c);
			_Grid.Changed(true);
		}
	}

	public class RowCollection
	{
		private C1FlexGrid _Grid;
		private int _Fixed;
		internal List<Row> List = new List<Row>();

		internal RowCollection(C1FlexGrid aGrid) { _Grid = aGrid; }

		/// <summary>Rows added get empty cells; rows cut off lose theirs.</summary>
		public int Count {
			get { return List.Count; }
			set {
				while (List.Count < value) List.Add(new Row(_Grid));
				if (List.Count > value) List.RemoveRange(value, List.Count - value);
				_Grid.Changed(true);
			}
		}
		/// <summary>Number of header rows at the top that do not scroll and cannot be selected.</summary>
		public int Fixed {
			get { return _Fixed; }
			set { _Fixed = value; _Grid.Changed(true); }
		}
		public Row this[int aIndex] { get { return List[aIndex]; } }
		/// <summary>Appends an empty row.</summary>
		public Row Add()
		{
			Row r = new Row(_Grid);
			List.Add(r);
			_Grid.Changed(true);
			return r;
		}
	}
}
