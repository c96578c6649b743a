using System;
using System.Drawing;

namespace C1.Win.C1ChartBase
{
	#region Enums present in both C1Chart2D and C1Chart3D controls
		
	/// <summary>
	/// Containing rectangle regions for the BorderEvents.
	/// </summary>
	internal enum baseChartRegionEnum
	{
        /// <summary>
        /// In none of the items.
        /// </summary>
		None,
        /// <summary>
        /// In the control area.
        /// </summary>
		Control,
        /// <summary>
        /// In the header area.
        /// </summary>
		Header,
        /// <summary>
        /// In the footer area.
        /// </summary>
		Footer,
        /// <summary>
        /// In the legend area.
        /// </summary>
		Legend,
        /// <summary>
        /// In the chart area.
        /// </summary>
		ChartArea
	}

    /// <summary>
    /// Specifies how the legend is arranged relative to the main chart.
    /// </summary>
    internal enum LegendOrientationEnum {
        /// <summary>
        /// Determined by the dimensions of the chart.
        /// </summary>
        Auto,
        /// <summary>
        /// The Legend is arranged vertically.
        /// </summary>
        Vertical,
        /// <summary>
        /// The Legend is arranged horizontally.
        /// </summary>
        Horizontal
    }
    /// <summary>
    /// Specifies the shape of a Symbol to use in Legend.
    /// </summary>
    public enum SymbolShapeEnum {
        /// <summary>
        /// No shape
        /// </summary>
        None,
        /// <summary>
        /// Rectangle
        /// </summary>
        Box,
        /// <summary>
        /// Circle
        /// </summary>
        Dot,
        /// <summary>
        /// Upward triangle
        /// </summary>
        Tri,
        /// <summary>
        /// Diamond
        /// </summary>
        Diamond,
        /// <summary>
        /// Inverted triangle
        /// </summary>
        InvertedTri,
        /// <summary>
        /// Star
        /// </summary>
        Star,
        /// <summary>
        /// Vertical Line
        /// </summary>
        VerticalLine,
        /// <summary>
        /// Horizontal Line
        /// </summary>
        HorizontalLine,
        /// <summary>
        /// Cross
        /// </summary>
        Cross,
        /// <summary>
        /// Diagonal Cross
        /// </summary>
        DiagCross,
        /// <summary>
        /// Larger circle
        /// </summary>
        Circle,
        /// <summary>
        /// Larger box
        /// </summary>
        Square,
        /// <summary>
        /// Empty upward triangle
        /// </summary>
        OpenTri,
        /// <summary>
        /// Empty diamond
        /// </summary>
        OpenDiamond,
        /// <summary>
        /// Empty inverted triangle
        /// </summary>
        OpenInvertedTri,
    }

    /// <summary>
    /// Specifies the format of annotation values.
    /// </summary>
    public enum AnnotationFormatEnum {
        /// <summary>
        /// Manual numeric format.
        /// </summary>
        NumericManual,
        /// <summary>
        /// Currency format.
        /// </summary>
        NumericCurrency,
        /// <summary>
        /// General numeric format.
        /// </summary>
        NumericGeneral,
        /// <summary>
        /// Exponential format.
        /// </summary>
        NumericExponential,
        /// <summary>
        /// Percentage format.
        /// </summary>
        NumericPercentage,
        /// <summary>
        /// Roundtrip format.
        /// </summary>
        NumericRoundtrip,
        /// <summary>
        /// Hexadecimal format.
        /// </summary>
        NumericHexadecimal,
        /// <summary>
        /// Manual date format.
        /// </summary>
        DateManual,
        /// <summary>
        /// Short date.
        /// </summary>
        DateShort,
        /// <summary>
        /// Long date.
        /// </summary>
        DateLong,
        /// <summary>
        /// Full date with short time.
        /// </summary>
        DateFullShortTime,
        /// <summary>
        /// Full date.
        /// </summary>
        DateFull,
        /// <summary>
        /// General date with short time.
        /// </summary>
        DateGeneralShortTime,
        /// <summary>
        /// General date.
        /// </summary>
        DateGeneral,
        /// <summary>
        /// Month of a date.
        /// </summary>
        DateMonth,
        /// <summary>
        /// RFC1123 pattern.
        /// </summary>
        DateRFC1123,
        /// <summary>
        /// Sortable date.
        /// </summary>
        DateSortable,
        /// <summary>
        /// Short time.
        /// </summary>
        DateShortTime,
        /// <summary>
        /// Long time.
        /// </summary>
        DateLongTime,
        /// <summary>
        /// Universal sortable date.
        /// </summary>
        DateUniversalSortable,
        /// <summary>
        /// Universal date.
        /// </summary>
        DateUniversal,
        /// <summary>
        /// Year of a date.
        /// </summary>
        DateYear
    }

    /// <summary>
    /// Specifies the style of a border.
    /// </summary>
    public enum BorderStyleEnum {
        /// <summary>
        /// Style not set.
        /// </summary>
        NotSet = 0,
        /// <summary>
        /// No border.
        /// </summary>
        None = 1,
        /// <summary>
        /// Empty border.
        /// </summary>
        Empty = 2,
        /// <summary>
        /// Solid border.
        /// </summary>
        Solid = 3,
        /// <summary>
        /// Raised border.
        /// </summary>
        Raised = 4,
        /// <summary>
        /// Inset border.
        /// </summary>
        Inset = 5,
        /// <summary>
        /// Raised bevel border.
        /// </summary>
        RaisedBevel = 6,
        /// <summary>
        /// Inset bevel border.
        /// </summary>
        InsetBevel = 7,
        /// <summary>
        /// Groove border.
        /// </summary>
        Groove = 8,
        /// <summary>
        /// Fillet border.
        /// </summary>
        Fillet = 9,
        /// <summary>
        /// Double border.
        /// </summary>
        Double = 10,
        /// <summary>
        /// Dashed border.
        /// </summary>
        Dashed = 11
    }

    /// <summary>
    /// Specifies a compass direction.
    /// </summary>
    public enum CompassEnum {
        /// <summary>
        /// North
        /// </summary>
        North,
        /// <summary>
        /// South
        /// </summary>
        South,
        /// <summary>
        /// East
        /// </summary>
        East,
        /// <summary>
        /// West
        /// </summary>
        West
    }

    /// <summary>
    /// Specifies the dash style of a line.
    /// </summary>
    public enum DashStyle {
        /// <summary>
        /// Solid line.
        /// </summary>
        Solid,
        /// <summary>
        /// Dashes.
        /// </summary>
        Dash,
        /// <summary>
        /// Dots.
        /// </summary>
        Dot,
        /// <summary>
        /// Dash then dot.
        /// </summary>
        DashDot,
        /// <summary>
        /// Dash then dot dot.
        /// </summary>
        DashDotDot
    }

    /// <summary>
    /// Specifies how a property is serialized by the designer.
    /// </summary>
    internal enum DesignerSerializationVisibility {
        Hidden,
        Visible,
        Content
    }

    /// <summary>
    /// Specifies the order of matrix operations.
    /// </summary>
    internal enum MatrixOrder {
        Prepend,
        Append
    }
	#endregion
}
