/*
 * Stand-in for the C1FlexGrid grid control (C1.Win.C1FlexGrid), written from the project's calls:
 * the cell styles. An empty colour means "not set": the style under it shows through.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace C1.Win.C1FlexGrid
{
	public class CellBorder
	{
		public Color Color;
		public BorderStyleEnum Style;
	}

	public class CellStyle
	{
		private string _Name;
		private CellBorder _Border = new CellBorder();
		public Color BackColor;
		public Color ForeColor;
		public bool WordWrap;

		internal CellStyle(string aName) { _Name = aName; }

		public string Name { get { return _Name; } }
		public CellBorder Border { get { return _Border; } }
	}

	/// <summary>
	/// Normal draws the scrollable cells, Alternate every second of them, Highlight the selection,
	/// Focus the current cell, EmptyArea the space beyond the last row and column.
	/// </summary>
	public class CellStyleCollection
	{
		private List<CellStyle> _Custom = new List<CellStyle>();
		private CellStyle _Normal = new CellStyle("Normal");
		private CellStyle _Alternate = new CellStyle("Alternate");
		private CellStyle _Highlight = new CellStyle("Highlight");
		private CellStyle _Focus = new CellStyle("Focus");
		private CellStyle _EmptyArea = new CellStyle("EmptyArea");

		internal CellStyleCollection()
		{
			_Normal.BackColor = SystemColors.Window;
			_Normal.ForeColor = SystemColors.WindowText;
			_Normal.Border.Color = SystemColors.ControlLight;
			_Normal.Border.Style = BorderStyleEnum.Solid;
			_Highlight.BackColor = SystemColors.Highlight;
			_Highlight.ForeColor = SystemColors.HighlightText;
			_EmptyArea.BackColor = SystemColors.Window;
		}

		public CellStyle Normal { get { return _Normal; } }
		public CellStyle Alternate { get { return _Alternate; } }
		public CellStyle Highlight { get { return _Highlight; } }
		public CellStyle Focus { get { return _Focus; } }
		public CellStyle EmptyArea { get { return _EmptyArea; } }

		/// <summary>A new named style, to be given to columns through Column.Style.</summary>
		public CellStyle Add(string aName)
		{
			CellStyle s = new CellStyle(aName);
			_Custom.Add(s);
			return s;
		}
	}
}
