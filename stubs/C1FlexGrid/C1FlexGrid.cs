/*
 * Stand-in for the C1FlexGrid grid control (C1.Win.C1FlexGrid), written from the project's calls:
 * the grid itself, painted on a Control with its own scroll bars. Fixed rows and columns stay in
 * place while the rest scrolls by pixels; positions (Column.Left, Row.Top) are grid coordinates
 * and ScrollPosition is the negative scroll offset, so Left + ScrollPosition.X is on screen.
 * A click selects a cell (a whole row in Row mode), a click on a header cell sorts by that column
 * (BeforeSort/AfterSort), dragging a header's right edge resizes the column (AfterResizeColumn).
 * There is no in-place editor: every caller sets AllowEditing = false. StyleInfo is kept, not read.
 * SupportInfo is the licence token: no token is valid, setting it shows the chart library's
 * not-licensed notice once per process (non-modal) and the grid goes on working.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1FlexGrid
{
	public class C1FlexGrid : Control
	{
		private const int DefaultColWidth = 64;

		private RowCollection _Rows;
		private ColumnCollection _Cols;
		private CellStyleCollection _Styles = new CellStyleCollection();
		private VScrollBar _VBar = new VScrollBar();
		private HScrollBar _HBar = new HScrollBar();
		private int _ScrollX, _ScrollY;
		private int _Row = -1, _Col = -1;
		private bool _Redraw = true;
		private Column _SortCol;
		private SortFlags _SortOrder;
		private Column _SizingCol, _PressedCol;
		private int _SizingX, _SizingW;
		private C1.Util.Licensing.LicenseProvider _Licence;
		private bool _AllowEditing = true;
		private AllowSortingEnum _AllowSorting = AllowSortingEnum.Free;
		private AllowDraggingEnum _AllowDragging = AllowDraggingEnum.None;
		private SelectionModeEnum _SelectionMode = SelectionModeEnum.Default;
		private DrawModeEnum _DrawMode = DrawModeEnum.Normal;
		private string _StyleInfo;

		public bool AllowEditing
		{
			get { return _AllowEditing; }
			set { _AllowEditing = value; }
		}
		public AllowSortingEnum AllowSorting
		{
			get { return _AllowSorting; }
			set { _AllowSorting = value; }
		}
		public AllowDraggingEnum AllowDragging
		{
			get { return _AllowDragging; }
			set { _AllowDragging = value; }
		}
		public SelectionModeEnum SelectionMode
		{
			get { return _SelectionMode; }
			set { _SelectionMode = value; }
		}
		public DrawModeEnum DrawMode
		{
			get { return _DrawMode; }
			set { _DrawMode = value; }
		}
		public string StyleInfo
		{
			get { return _StyleInfo; }
			set { _StyleInfo = value; }
		}

		public event OwnerDrawCellEventHandler OwnerDrawCell;
		public event SortColEventHandler BeforeSort;
		public event SortColEventHandler AfterSort;
		public event RangeEventHandler AfterSelChange;
		public event RangeEventHandler BeforeScroll;
		public event RowColEventHandler AfterResizeColumn;
		public event EventHandler SelChange;

		public C1FlexGrid()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
				ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
			_Licence = new C1.Util.Licensing.LicenseProvider(this, "C1FlexGrid", "C1FlexGrid", null);
			_Rows = new RowCollection(this);
			_Cols = new ColumnCollection(this);
			_Rows.Count = 50;
			_Cols.Count = 10;
			_Rows.Fixed = 1;
			_Cols.Fixed = 1;
			_VBar.Visible = false;
			_HBar.Visible = false;
			_VBar.Scroll += new ScrollEventHandler(Bar_Scroll);
			_HBar.Scroll += new ScrollEventHandler(Bar_Scroll);
			Controls.Add(_VBar);
			Controls.Add(_HBar);
		}

		#region properties
		public RowCollection Rows { get { return _Rows; } }
		public ColumnCollection Cols { get { return _Cols; } }
		public CellStyleCollection Styles { get { return _Styles; } }

		/// <summary>Licence token. No token is valid: setting it shows the not-licensed notice (once per process).</summary>
		public string SupportInfo {
			get { return _Licence.LicenseToken; }
			set {
				_Licence.LicenseToken = value;
				_Licence.Validate();
			}
		}

		/// <summary>False stops all painting (and scroll bar updates) until it is set back to true.</summary>
		public bool Redraw {
			get { return _Redraw; }
			set {
				_Redraw = value;
				if (value) Changed(true);
			}
		}

		/// <summary>Current row; setting it to another row selects it, scrolls it into view and raises SelChange/AfterSelChange.</summary>
		public int Row {
			get { return _Row; }
			set {
				int col = _Col;
				if (value >= 0 && col < 0) col = Math.Min(_Cols.Fixed, _Cols.Count - 1);
				Select(value, col);
			}
		}

		public int Col {
			get { return _Col; }
			set {
				Select(_Row, value);
				ShowCol(value);
			}
		}

		/// <summary>First scrollable row in view (-1 if none); setting it scrolls that row to the top.</summary>
		public int TopRow {
			get {
				int t = RowTop(_Rows.Fixed), fh = FixedHeight;
				for (int r = _Rows.Fixed; r < _Rows.Count; r++) {
					int h = RowHeight(_Rows.List[r]);
					if (h > 0 && t + h - _ScrollY > fh) return r;
					t += h;
				}
				return -1;
			}
			set {
				if (value >= _Rows.Fixed && value < _Rows.Count) SetScroll(_ScrollX, RowTop(value) - FixedHeight);
			}
		}

		/// <summary>Last row wholly in view (TopRow when not even that one fits).</summary>
		public int BottomRow {
			get {
				int top = TopRow, bottom = top, vh = ViewHeight;
				if (top < 0) return -1;
				int t = RowTop(top);
				for (int r = top; r < _Rows.Count; r++) {
					int h = RowHeight(_Rows.List[r]);
					if (t + h - _ScrollY > vh) break;
					if (h > 0) bottom = r;
					t += h;
				}
				return bottom;
			}
		}

		/// <summary>First scrollable column in view (-1 if none); setting it scrolls that column to the left edge.</summary>
		public int LeftCol {
			get {
				int l = ColLeft(_Cols.Fixed), fw = FixedWidth;
				for (int c = _Cols.Fixed; c < _Cols.Count; c++) {
					int w = ColWidth(_Cols.List[c]);
					if (w > 0 && l + w - _ScrollX > fw) return c;
					l += w;
				}
				return -1;
			}
			set {
				if (value >= _Cols.Fixed && value < _Cols.Count) SetScroll(ColLeft(value) - FixedWidth, _ScrollY);
			}
		}

		/// <summary>Scroll offset as a point that is zero or negative (grid coordinate + ScrollPosition = client coordinate).</summary>
		public Point ScrollPosition {
			get { return new Point(-_ScrollX, -_ScrollY); }
			set { SetScroll(-value.X, -value.Y); }
		}

		public object this[int aRow, int aCol] {
			get { return _Rows.List[aRow][_Cols.List[aCol]]; }
			set {
				_Rows.List[aRow][_Cols.List[aCol]] = value;
				Changed(false);
			}
		}

		public object this[int aRow, string aColName] {
			get { return this[aRow, ColIndex(aColName)]; }
			set { this[aRow, ColIndex(aColName)] = value; }
		}
		#endregion

		#region methods
		/// <summary>Appends a row holding the given values from the first column on.</summary>
		public Row AddItem(object[] aItems)
		{
			Row r = _Rows.Add();
			for (int i = 0; i < aItems.Length && i < _Cols.Count; i++) r[_Cols.List[i]] = aItems[i];
			return r;
		}

		/// <summary>Sorts the scrollable rows by the values of a column (stable; empty cells first when ascending).</summary>
		public void Sort(SortFlags aOrder, int aCol)
		{
			Column col = _Cols.List[aCol];
			int f = Math.Min(_Rows.Fixed, _Rows.Count);
			List<Row> body = _Rows.List.GetRange(f, _Rows.Count - f);
			bool descending = (aOrder & SortFlags.Descending) != 0;
			// insertion sort: rows of equal values keep their order
			for (int i = 1; i < body.Count; i++) {
				Row row = body[i];
				int j = i - 1;
				while (j >= 0 && (descending ? ValueComparer.Instance.Compare(row[col], body[j][col]) : ValueComparer.Instance.Compare(body[j][col], row[col])) > 0) {
					body[j + 1] = body[j];
					j--;
				}
				body[j + 1] = row;
			}
			_Rows.List.RemoveRange(f, body.Count);
			_Rows.List.InsertRange(f, body);
			_SortCol = col;
			_SortOrder = aOrder;
			Changed(true);
		}

		/// <summary>Sets the row's height to fit its values (wrapped to the column width where the style wraps).</summary>
		public void AutoSizeRow(int aRow)
		{
			if (aRow < 0 || aRow >= _Rows.Count) return;
			Row row = _Rows.List[aRow];
			int h = DefaultRowHeight;
			using (Bitmap bm = new Bitmap(1, 1))
			using (Graphics g = Graphics.FromImage(bm)) {
				foreach (Column col in _Cols.List) {
					object v = row[col];
					if (v == null || !col.Visible) continue;
					SizeF s = IsWrapped(col) ?
						g.MeasureString(v.ToString(), Font, Math.Max(1, ColWidth(col) - 4)) : g.MeasureString(v.ToString(), Font);
					h = Math.Max(h, (int)Math.Ceiling(s.Height) + 4);
				}
			}
			row.Height = h;
		}

		public HitTestInfo HitTest(int x, int y)
		{
			return new HitTestInfo(RowAt(y), ColAt(x));
		}
		#endregion

		#region layout
		private int DefaultRowHeight { get { return Font.Height + 4; } }

		internal int ColWidth(Column aCol)
		{
			return aCol.Visible ? (aCol.Width < 0 ? DefaultColWidth : aCol.Width) : 0;
		}

		internal int RowHeight(Row aRow)
		{
			return aRow.Visible ? (aRow.Height < 0 ? DefaultRowHeight : aRow.Height) : 0;
		}

		internal int ColLeft(int aIndex)
		{
			int x = 0;
			for (int i = 0; i < aIndex && i < _Cols.Count; i++) x += ColWidth(_Cols.List[i]);
			return x;
		}

		internal int RowTop(int aIndex)
		{
			int y = 0;
			for (int i = 0; i < aIndex && i < _Rows.Count; i++) y += RowHeight(_Rows.List[i]);
			return y;
		}

		private int FixedWidth { get { return ColLeft(_Cols.Fixed); } }
		private int FixedHeight { get { return RowTop(_Rows.Fixed); } }
		private int ViewWidth { get { return ClientSize.Width - (_VBar.Visible ? _VBar.Width : 0); } }
		private int ViewHeight { get { return ClientSize.Height - (_HBar.Visible ? _HBar.Height : 0); } }

		private int ColIndex(string aName)
		{
			Column c = _Cols[aName];
			if (c == null) throw new ArgumentException("No column named " + aName);
			return c.Index;
		}

		private bool IsWrapped(Column aCol)
		{
			return _Styles.Normal.WordWrap || (aCol.Style != null && aCol.Style.WordWrap);
		}

		/// <summary>Called on every change of rows, columns or cells: keeps the selection in range, the scroll bars right, and repaints.</summary>
		internal void Changed(bool aLayout)
		{
			if (_Rows == null || _Cols == null) return;
			if (aLayout) {
				if (_Row >= _Rows.Count) _Row = _Rows.Count > _Rows.Fixed ? _Rows.Count - 1 : -1;
				if (_Col >= _Cols.Count) _Col = _Cols.Count - 1;
				if (_Redraw) UpdateScrollBars();
			}
			if (_Redraw) Invalidate();
		}

		private void UpdateScrollBars()
		{
			int tw = ColLeft(_Cols.Count), th = RowTop(_Rows.Count);
			int w = ClientSize.Width, h = ClientSize.Height, vbw = _VBar.Width, hbh = _HBar.Height;
			bool v = false, hz = false;
			for (int i = 0; i < 2; i++) {
				v = th > h - (hz ? hbh : 0);
				hz = tw > w - (v ? vbw : 0);
			}
			_VBar.Visible = v;
			_HBar.Visible = hz;
			_VBar.SetBounds(w - vbw, 0, vbw, h - (hz ? hbh : 0));
			_HBar.SetBounds(0, h - hbh, w - (v ? vbw : 0), hbh);
			SetBar(_VBar, th - FixedHeight, ViewHeight - FixedHeight, DefaultRowHeight);
			SetBar(_HBar, tw - FixedWidth, ViewWidth - FixedWidth, DefaultColWidth);
			SetScroll(_ScrollX, _ScrollY);
		}

		private static void SetBar(ScrollBar aBar, int aContent, int aPage, int aStep)
		{
			aBar.Minimum = 0;
			aBar.Maximum = Math.Max(0, aContent - 1);
			aBar.LargeChange = Math.Max(1, aPage);
			aBar.SmallChange = aStep;
		}

		/// <summary>Scrolls to the given offsets (clamped); raises BeforeScroll when they change.</summary>
		private void SetScroll(int x, int y)
		{
			x = Math.Max(0, Math.Min(x, ColLeft(_Cols.Count) - ViewWidth));
			y = Math.Max(0, Math.Min(y, RowTop(_Rows.Count) - ViewHeight));
			if (x != _ScrollX || y != _ScrollY) {
				if (BeforeScroll != null) BeforeScroll(this, new RangeEventArgs());
				_ScrollX = x;
				_ScrollY = y;
				Invalidate();
			}
			if (_HBar.Visible) _HBar.Value = Math.Min(_ScrollX, _HBar.Maximum);
			if (_VBar.Visible) _VBar.Value = Math.Min(_ScrollY, _VBar.Maximum);
		}

		private void Bar_Scroll(object sender, ScrollEventArgs e)
		{
			if (sender == _VBar) SetScroll(_ScrollX, e.NewValue); else SetScroll(e.NewValue, _ScrollY);
		}

		private void Select(int aRow, int aCol)
		{
			if (aRow == _Row && aCol == _Col) return;
			_Row = aRow;
			_Col = aCol;
			ShowRow(aRow);
			Invalidate();
			if (SelChange != null) SelChange(this, EventArgs.Empty);
			if (AfterSelChange != null) AfterSelChange(this, new RangeEventArgs());
		}

		private void ShowRow(int aRow)
		{
			if (aRow < _Rows.Fixed || aRow >= _Rows.Count) return;
			int t = RowTop(aRow), b = t + RowHeight(_Rows.List[aRow]);
			if (t - _ScrollY < FixedHeight) SetScroll(_ScrollX, t - FixedHeight);
			else if (b - _ScrollY > ViewHeight) SetScroll(_ScrollX, Math.Min(b - ViewHeight, t - FixedHeight));
		}

		private void ShowCol(int aCol)
		{
			if (aCol < _Cols.Fixed || aCol >= _Cols.Count) return;
			int l = ColLeft(aCol), r = l + ColWidth(_Cols.List[aCol]);
			if (l - _ScrollX < FixedWidth) SetScroll(l - FixedWidth, _ScrollY);
			else if (r - _ScrollX > ViewWidth) SetScroll(Math.Min(r - ViewWidth, l - FixedWidth), _ScrollY);
		}

		/// <summary>Row under a client y (-1 if none).</summary>
		private int RowAt(int y)
		{
			if (y < 0 || y >= ViewHeight) return -1;
			bool fix = y < FixedHeight;
			int cy = fix ? y : y + _ScrollY, t = 0;
			int end = fix ? Math.Min(_Rows.Fixed, _Rows.Count) : _Rows.Count;
			for (int r = 0; r < end; r++) {
				int h = RowHeight(_Rows.List[r]);
				if (r >= (fix ? 0 : _Rows.Fixed) && cy >= t && cy < t + h) return r;
				t += h;
			}
			return -1;
		}

		/// <summary>Column under a client x (-1 if none).</summary>
		private int ColAt(int x)
		{
			if (x < 0 || x >= ViewWidth) return -1;
			bool fix = x < FixedWidth;
			int cx = fix ? x : x + _ScrollX, l = 0;
			int end = fix ? Math.Min(_Cols.Fixed, _Cols.Count) : _Cols.Count;
			for (int c = 0; c < end; c++) {
				int w = ColWidth(_Cols.List[c]);
				if (c >= (fix ? 0 : _Cols.Fixed) && cx >= l && cx < l + w) return c;
				l += w;
			}
			return -1;
		}

		/// <summary>Column whose right edge lies within 3 pixels of a client x (for resizing in a header row).</summary>
		private Column ColEdgeAt(int x)
		{
			for (int c = _Cols.Count - 1; c >= 0; c--) {
				Column col = _Cols.List[c];
				if (!col.Visible) continue;
				int right = col.Right - (c < _Cols.Fixed ? 0 : _ScrollX);
				if (Math.Abs(x - right) <= 3) return col;
			}
			return null;
		}
		#endregion

		#region painting
		protected override void OnPaint(PaintEventArgs e)
		{
			if (!_Redraw) return;
			Graphics g = e.Graphics;
			g.Clear(_Styles.EmptyArea.BackColor);
			int vw = ViewWidth, vh = ViewHeight, fw = FixedWidth, fh = FixedHeight;
			PaintPart(g, false, false, new Rectangle(fw, fh, vw - fw, vh - fh));
			PaintPart(g, false, true, new Rectangle(0, fh, fw, vh - fh));
			PaintPart(g, true, false, new Rectangle(fw, 0, vw - fw, fh));
			PaintPart(g, true, true, new Rectangle(0, 0, fw, fh));
			g.ResetClip();
			base.OnPaint(e);
		}

		/// <summary>Paints the cells of one quarter: fixed or scrollable rows by fixed or scrollable columns.</summary>
		private void PaintPart(Graphics g, bool aFixedRows, bool aFixedCols, Rectangle aClip)
		{
			if (aClip.Width <= 0 || aClip.Height <= 0) return;
			g.SetClip(aClip);
			int r0 = aFixedRows ? 0 : _Rows.Fixed, r1 = aFixedRows ? Math.Min(_Rows.Fixed, _Rows.Count) : _Rows.Count;
			int c0 = aFixedCols ? 0 : _Cols.Fixed, c1 = aFixedCols ? Math.Min(_Cols.Fixed, _Cols.Count) : _Cols.Count;
			int y = RowTop(r0) - (aFixedRows ? 0 : _ScrollY), x0 = ColLeft(c0) - (aFixedCols ? 0 : _ScrollX);
			int shown = 0; // visible rows before r, for the alternate style
			for (int r = r0; r < r1 && y < aClip.Bottom; r++) {
				int h = RowHeight(_Rows.List[r]);
				if (h > 0 && y + h > aClip.Top) {
					int x = x0;
					for (int c = c0; c < c1 && x < aClip.Right; c++) {
						int w = ColWidth(_Cols.List[c]);
						if (w > 0 && x + w > aClip.Left) PaintCell(g, r, c, new Rectangle(x, y, w, h), (shown & 1) == 1);
						x += w;
					}
				}
				if (h > 0) shown++;
				y += h;
			}
		}

		private void PaintCell(Graphics g, int r, int c, Rectangle aRect, bool aAlternate)
		{
			Row row = _Rows.List[r];
			Column col = _Cols.List[c];
			bool fixedCell = r < _Rows.Fixed || c < _Cols.Fixed;
			bool focus = !fixedCell && r == _Row && c == _Col;
			object v = row[col];
			string text = v != null ? v.ToString() : (r == 0 && r < _Rows.Fixed && col.Caption != null ? col.Caption : "");
			Color back, fore, line;
			bool wrap = false;
			if (fixedCell) {
				back = SystemColors.Control;
				fore = SystemColors.ControlText;
				line = SystemColors.ControlDark;
			} else {
				back = _Styles.Normal.BackColor;
				fore = _Styles.Normal.ForeColor;
				line = _Styles.Normal.Border.Color;
				wrap = IsWrapped(col);
				if (aAlternate) ApplyStyle(_Styles.Alternate, ref back, ref fore);
				if (col.Style != null) ApplyStyle(col.Style, ref back, ref fore);
				if (r == _Row && (SelectionMode == SelectionModeEnum.Row || c == _Col)) ApplyStyle(_Styles.Highlight, ref back, ref fore);
				if (focus) ApplyStyle(_Styles.Focus, ref back, ref fore);
			}
			if (DrawMode == DrawModeEnum.OwnerDraw && OwnerDrawCell != null) {
				OwnerDrawCellEventArgs e = new OwnerDrawCellEventArgs(r, c, text);
				OwnerDrawCell(this, e);
				text = e.Text;
			}
			using (SolidBrush b = new SolidBrush(back)) g.FillRectangle(b, aRect);
			if (!line.IsEmpty && (fixedCell || _Styles.Normal.Border.Style != BorderStyleEnum.None)) {
				using (Pen p = new Pen(line)) {
					g.DrawLine(p, aRect.Right - 1, aRect.Top, aRect.Right - 1, aRect.Bottom - 1);
					g.DrawLine(p, aRect.Left, aRect.Bottom - 1, aRect.Right - 1, aRect.Bottom - 1);
				}
			}
			if (focus && _Styles.Focus.Border.Style == BorderStyleEnum.Solid && !_Styles.Focus.Border.Color.IsEmpty) {
				using (Pen p = new Pen(_Styles.Focus.Border.Color)) g.DrawRectangle(p, aRect.X, aRect.Y, aRect.Width - 2, aRect.Height - 2);
			}
			Rectangle tr = new Rectangle(aRect.X + 2, aRect.Y, aRect.Width - 5, aRect.Height - 1);
			if (fixedCell && r == _Rows.Fixed - 1 && col == _SortCol && c >= _Cols.Fixed) {
				int mx = aRect.Right - 9, my = aRect.Y + aRect.Height / 2;
				Point[] tri = (_SortOrder & SortFlags.Descending) != 0 ?
					new Point[] { new Point(mx - 4, my - 2), new Point(mx + 4, my - 2), new Point(mx, my + 2) } :
					new Point[] { new Point(mx - 4, my + 2), new Point(mx + 4, my + 2), new Point(mx, my - 2) };
				using (SolidBrush b = new SolidBrush(SystemColors.ControlDark)) g.FillPolygon(b, tri);
				tr.Width -= 14;
			}
			if (string.IsNullOrEmpty(text) || tr.Width <= 0) return;
			using (StringFormat sf = new StringFormat())
			using (SolidBrush b = new SolidBrush(fore)) {
				sf.Alignment = col.TextAlign == TextAlignEnum.CenterCenter ? StringAlignment.Center : StringAlignment.Near;
				sf.LineAlignment = StringAlignment.Center;
				sf.Trimming = StringTrimming.EllipsisCharacter;
				if (!wrap) sf.FormatFlags |= StringFormatFlags.NoWrap;
				g.DrawString(text, Font, b, tr, sf);
			}
		}

		private static void ApplyStyle(CellStyle s, ref Color aBack, ref Color aFore)
		{
			if (!s.BackColor.IsEmpty) aBack = s.BackColor;
			if (!s.ForeColor.IsEmpty) aFore = s.ForeColor;
		}
		#endregion

		#region input
		protected override void OnResize(EventArgs e)
		{
			if (_Redraw) UpdateScrollBars();
			base.OnResize(e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left) {
				Focus();
				int r = RowAt(e.Y), c = ColAt(e.X);
				_SizingCol = null;
				_PressedCol = null;
				if (r >= 0 && r < _Rows.Fixed) {
					_SizingCol = ColEdgeAt(e.X);
					if (_SizingCol != null) {
						_SizingX = e.X;
						_SizingW = ColWidth(_SizingCol);
					} else if (c >= 0) _PressedCol = _Cols.List[c];
				} else if (r >= 0) {
					Select(r, c >= _Cols.Fixed ? c : (_Col >= 0 ? _Col : Math.Min(_Cols.Fixed, _Cols.Count - 1)));
				}
			}
			base.OnMouseDown(e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (_SizingCol != null) {
				_SizingCol.Width = Math.Max(4, _SizingW + e.X - _SizingX);
			} else {
				int r = RowAt(e.Y);
				Cursor = r >= 0 && r < _Rows.Fixed && ColEdgeAt(e.X) != null ? Cursors.VSplit : Cursors.Default;
			}
			base.OnMouseMove(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (_SizingCol != null) {
				Column col = _SizingCol;
				_SizingCol = null;
				if (ColWidth(col) != _SizingW && AfterResizeColumn != null) AfterResizeColumn(this, new RowColEventArgs(-1, col.Index));
			} else if (_PressedCol != null) {
				int r = RowAt(e.Y), c = ColAt(e.X);
				if (AllowSorting != AllowSortingEnum.None && r >= 0 && r < _Rows.Fixed && c == _PressedCol.Index) SortByUser(c);
			}
			_PressedCol = null;
			base.OnMouseUp(e);
		}

		/// <summary>Header click: ascending, or descending when the column is already sorted ascending.</summary>
		private void SortByUser(int aCol)
		{
			Column col = _Cols.List[aCol];
			SortFlags order = col == _SortCol && _SortOrder == SortFlags.Ascending ? SortFlags.Descending : SortFlags.Ascending;
			SortColEventArgs e = new SortColEventArgs(aCol, order);
			if (BeforeSort != null) BeforeSort(this, e);
			if (e.Cancel) return;
			if (!e.Handled) Sort(order, aCol);
			_SortCol = col;
			_SortOrder = order;
			Invalidate();
			if (AfterSort != null) AfterSort(this, e);
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			SetScroll(_ScrollX, _ScrollY - e.Delta / 120 * 3 * DefaultRowHeight);
			base.OnMouseWheel(e);
		}

		protected override bool IsInputKey(Keys keyData)
		{
			switch (keyData & Keys.KeyCode) {
				case Keys.Up: case Keys.Down: case Keys.Left: case Keys.Right:
				case Keys.PageUp: case Keys.PageDown: case Keys.Home: case Keys.End:
					return true;
			}
			return base.IsInputKey(keyData);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (e.Handled || _Rows.Count <= _Rows.Fixed) return;
			int r = Math.Max(_Row, _Rows.Fixed), c = Math.Max(_Col, Math.Min(_Cols.Fixed, _Cols.Count - 1));
			int page = Math.Max(1, BottomRow - TopRow);
			switch (e.KeyCode) {
				case Keys.Up: r = NextVisibleRow(r, -1); break;
				case Keys.Down: r = NextVisibleRow(r, 1); break;
				case Keys.PageUp: r -= page; break;
				case Keys.PageDown: r += page; break;
				case Keys.Home: r = _Rows.Fixed; break;
				case Keys.End: r = _Rows.Count - 1; break;
				case Keys.Left: c--; break;
				case Keys.Right: c++; break;
				default: return;
			}
			r = Math.Max(_Rows.Fixed, Math.Min(r, _Rows.Count - 1));
			c = Math.Max(Math.Min(_Cols.Fixed, _Cols.Count - 1), Math.Min(c, _Cols.Count - 1));
			bool colMoved = c != _Col;
			Select(r, c);
			if (colMoved) ShowCol(c);
			e.Handled = true;
		}

		private int NextVisibleRow(int aRow, int aStep)
		{
			for (int r = aRow + aStep; r >= _Rows.Fixed && r < _Rows.Count; r += aStep)
				if (_Rows.List[r].Visible) return r;
			return aRow;
		}
		#endregion

		/// <summary>Orders cell values: empty first, same-typed comparable values by their own order, the rest by text.</summary>
		private class ValueComparer : IComparer<object>
		{
			internal static readonly ValueComparer Instance = new ValueComparer();

			public int Compare(object a, object b)
			{
				if (a == null) return b == null ? 0 : -1;
				if (b == null) return 1;
				if (a.GetType() == b.GetType() && a is IComparable) return ((IComparable)a).CompareTo(b);
				return string.Compare(a.ToString(), b.ToString(), StringComparison.CurrentCulture);
			}
		}
	}
}
