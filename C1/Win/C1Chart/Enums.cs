using System;
using System.ComponentModel;

namespace C1.Win.C1Chart
{
	#region C1Chart2D Enums

	/// <summary>
	/// Specifies the type of chart drawn by the C1Chart control.
	/// </summary>
	public enum Chart2DTypeEnum
	{
		/// <summary>
		/// The normal plotting mode of this control.  Default. (XYPlot)
		/// </summary>
		XYPlot = 0,
        /// <summary>
        /// A Pie or Pies. 
        /// </summary>
        Pie,
		/// <summary>
		/// Vertical Bars (index based series) or general Bar charts.
		/// </summary>
		Bar,
        /// <summary>
        /// A graph that resembles a plotted line of connected straight lines, 
        /// with area below the line filled. Good for showing volume over time.
        /// </summary>
		Area,
		/// <summary>
		/// A Polar chart.  Polar Angle on the X axis, and Radius along the Y axis.
		/// </summary>
        Polar,
		/// <summary>
		/// A Radar chart. Same as Polar except Polar angle is plotted sequentially as a line strip across the
		/// X axis.  Best used with Values as length along the X axis.
		/// </summary>
		Radar,
        /// <summary>
        /// A Bubble Series, which shows Size and Position of each series point as an intersecting circle.
        /// </summary>
        Bubble,
        /// <summary>
        /// Hi-Low chart, like used for stock prices.  Requires three Y values.  max, min, and the Y value
        /// should be set separately.
        /// </summary>
        HiLo,
        /// <summary>
        /// Hi-Low -like chart but with more stuff showing.  Bars with left and right triangle up and down
        /// where open and close are set.
        /// </summary>
        HiLoOpenClose,
        /// <summary>
        /// Very similar to HiLo where the high/low spans a long tick and the mid is a tiny tick in the middle.
        /// Open/close is used differently, where the fill is colored based on open vs. close, and if open
        /// is higher than close, the tiny mid tick is drawn in the fill color instead.
        /// </summary>
        Candle
	}
    /// <summary>
    /// Browsable property of the control itself, which describes how we arrange multiple charts
    /// when Chart2DType is set to Pie. 
    /// </summary>
    public enum Chart2DLayoutEnum {
        /// <summary>
        /// Pies are arranged in an array.
        /// </summary>
        ArrayLayout,
        /// <summary>
        /// General layout.
        /// </summary>
        GeneralLayout
    }
    /// <summary>
    /// Specifies the symbol shape.
    /// </summary>
    public enum SymbolShapeEnum
    {
        None,
        Box,
        Dot,
        Tri,
        Diamond,
        InvertedTri,
        Star,
        VerticalLine,
        HorizontalLine,
        Cross,
        DiagCross,
        Circle,
        Square,
        OpenTri,
        OpenDiamond,
        OpenInvertedTri,
    }
	/// <summary>
	/// Specifies the compass orientation for an object presence on a chart.  This is equal
	/// to dock, but is its own class so you don't have to use Windows.Forms.
	/// </summary>
	public enum CompassEnum
	{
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
		West,
	}

    /// <summary>
    /// Enumeration describing what aspect of mouse position should be focused in GetNearestDataPoint().
    /// </summary>
	public enum CoordinateFocusEnum
	{
        /// <summary>
        /// Only the X Coordinate matters in GetNearestDataPoint() neighbor location search.
        /// </summary>
		XCoord,
        /// <summary>
        /// Only the Y Coordinate matters in GetNearestDataPoint() search.
        /// </summary>
        YCoord,
        /// <summary>
        /// Both X and Y are used in GetNearestDataPoint()'s search.
        /// </summary>
		XandYCoord
	}

    /// <summary>
    /// Specifies how the bubble is sized, either as area or diameter.
    /// </summary>
	public enum BubbleMethodEnum 
	{
        /// <summary>
        /// As diameter proportionately, 
        /// </summary>
        Diameter,
        /// <summary>
        /// As area proportionately.
        /// </summary>
        Area
	}

    /// <summary>
    /// Specifies the method for specifying the location of series annotations.
    /// </summary>
    public enum AnnotationMethodEnum {
        /// <summary>
        /// Location match the data values
        /// </summary>
        Values,
        /// <summary>
        /// Value labels are used for the annotation.
        /// </summary>
        ValueLabels,
        /// <summary>
        /// Only the major tick values are annotated.
        /// </summary>
        ShowOnlyMajor
    }

    /// <summary>
    /// Specifies attachment method of annotation.
    /// </summary>
	public enum AttachMethodEnum
	{
		/// <summary>
		/// Attach relative to an exact coordinate on the control.
		/// </summary>
		Coordinate,
		/// <summary>
		/// Relative to the data coordinates of the current plot.
		/// </summary>
		DataCoordinate,
		/// <summary>
		/// Relative to the data but in index mode.
		/// </summary>
		DataIndex,
		/// <summary>
        /// Relative to the data index, with the Y value given as data coordinate.
		/// </summary>
		DataIndexY
	}

    /// <summary>
    /// Specifies the style of formatting the value being displayed on the chart.
    /// </summary>
    public enum FormatEnum
    {
        /// <summary>
        /// Uses the format specified in the <see cref="C1.Win.C1Chart.C1Annotation"/> object. 
        /// </summary>
        /// <remarks>
        /// Setting this value has no effect, in order to preserve the format specified in the 
        /// C1Annotation.
        /// </remarks>
        NumericManual,
        /// <summary>
        /// The value is formatted as a currency value based on locale settings.
        /// </summary>
        NumericCurrency,
        /// <summary>
        /// The value is formatted as a whole number.  
        /// </summary>
        NumericGeneral,
        /// <summary>
        /// The value is formatted as configured to display exponential representation.
        /// </summary>
        NumericExponential,
        /// <summary>
        /// The value is formatted as a percentage.
        /// </summary>
        NumericPercentage,
        /// <summary>
        /// The value is formatted as configured to display roundtrip values.
        /// </summary>
        NumericRoundtrip,
        /// <summary>
        /// The value is formatted as a hexadecimal value.
        /// </summary>
        NumericHexadecimal,
        /// <summary>
        /// Uses the format specified in the <see cref="C1.Win.C1Chart.C1Annotation"/> object. 
        /// </summary>
        /// <remarks>
        /// Setting this value has no effect, in order to preserve the format specified in the 
        /// C1Annotation.
        /// </remarks>
        DateManual,
        /// <summary>
        /// The value is formatted as a short date.
        /// </summary>
        DateShort,
        /// <summary>
        /// The value is formatted as a long date.
        /// </summary>
        DateLong,
        /// <summary>
        /// The value is formatted as a full short time.
        /// </summary>
        DateFullShortTime,
        /// <summary>
        /// The value is formatted as a full date.
        /// </summary>
        DateFull,
        /// <summary>
        /// The value is formatted as a general short time.
        /// </summary>
        DateGeneralShortTime,
        /// <summary>
        /// The value is formatted as a general date.
        /// </summary>
        DateGeneral,
        /// <summary>
        /// The value is formatted as a Month of a specified Date.
        /// </summary>
        DateMonth,
        /// <summary>
        /// The value is formatted according to the RFC1123 pattern.
        /// </summary>
        DateRFC1123,
        /// <summary>
        /// The value is formatted as a sortable date.
        /// </summary>
        DateSortable,
        /// <summary>
        /// The value is formatted as a short time.
        /// </summary>
        DateShortTime,
        /// <summary>
        /// The value is formatted as a long time.
        /// </summary>
        DateLongTime,
        /// <summary>
        /// The value is formatted as a universal short sortable date.
        /// </summary>
        DateUniversalSortable,
        /// <summary>
        /// The value is formatted as a universal long date.
        /// </summary>
        DateUniversal,
        /// <summary>
        /// The value is formatted as a Year of a specified Date.
        /// </summary>
        DateYear
    }

	/// <summary>
	/// Specifies how a series is displayed.
	/// </summary>
	public enum SeriesDisplayEnum
	{
        /// <summary>
        /// Draws the series
        /// </summary>
		Show,
        /// <summary>
        /// Hides the series
        /// </summary>
        Hide,
        /// <summary>
        /// Excludes the series.
        /// </summary>
        Exclude,
        /// <summary>
        /// Excludes the series, leaving holes in its place.
        /// </summary>
        ExcludeHoles
	}

    /// <summary>
    /// Specifies the areas within the Chart that may be enclosed by a border.
    /// </summary>
    public enum ChartRegionEnum
    {
        /// <summary>
        /// Not in any area.
        /// </summary>
        None,
        /// <summary>
        /// Within the control area.
        /// </summary>
        Control,
        /// <summary>
        /// Within the Header area, if specified.
        /// </summary>
        Header,
        /// <summary>
        /// Within the footer area, if specified.
        /// </summary>
        Footer,
        /// <summary>
        /// Within the legend area, if specified.
        /// </summary>
        Legend,
        /// <summary>
        /// Within the chart area.
        /// </summary>
        ChartArea,
        /// <summary>
        /// Within the XAxis area (parent of Title, scale, tick marks, etc)
        /// </summary>
        XAxis,
        /// <summary>
        /// Within the YAxis area (parent of Title, scale, tick marks, etc)
        /// </summary>
        YAxis,
        /// <summary>
        /// Within the Y2Axis area (parent of Title, scale, tick marks, etc)
        /// </summary>
        Y2Axis,
        /// <summary>
        /// Within the raw PlotArea (just what you see when you turn off all the grids, axes, etc)
        /// </summary>
        PlotArea,
        /// <summary>
        /// Within the "Chart label area".
        /// </summary>
        ChartLabel
    }

	/// <summary>
	/// Specifies how the annotations are located in the Axis scaling.
	/// </summary>
	public enum TickLabelsEnum{
        /// <summary>
        /// No ticklabels.
        /// </summary>
        None,
        /// <summary>
        /// Annotation text is located on the same side of the scale as the tick marks are located.
        /// </summary>
		High,
        /// <summary>
        /// Annotation text is located on the opposite side of the scale as the tick marks are located.
        /// </summary>
		Low,
        /// <summary>
        /// Annotation text is located near to the scale but still on the outside of the plot area.
        /// </summary>
		NextToAxis
	}

    /// <summary>
    /// Specifies the axis.
    /// </summary>
    public enum AxisIdEnum {
        /// <summary>
        /// X = Bottom
        /// </summary>
        X,
        /// <summary>
        /// Y = Left
        /// </summary>
        Y,
        /// <summary>
        /// Y2 Axis
        /// </summary>
        Y2
    }
	/// <summary>
	/// How to attach the TickMarks to the axis.
	/// </summary>
	public enum TickMarksEnum
	{
        /// <summary>
        /// No TickMarks.
        /// </summary>
        None,
        /// <summary>
        /// TickMarks are drawn inside the chart area.
        /// </summary>
		Inside,
        /// <summary>
        /// TickMarks are drawn outside the chart area.
        /// </summary>
		Outside,
        /// <summary>
        /// TickMarks are drawn inside and outside the chart area.
        /// </summary>
		Cross
	}

    /// <summary>
    /// Specifies how the legend is arranged relative to the chart.
    /// If set to Auto, the arrangement is decided by the control dimensions.
    /// </summary>
    public enum LegendOrientationEnum {
        /// <summary>
        /// Options Automatically decided based on longer control dimension (vert/horiz).
        /// </summary>
        Auto,
        /// <summary>
        /// Legend is arranged vertically.
        /// </summary>
        Vertical,
        /// <summary>
        /// Legend is arranged horizontally.
        /// </summary>
        Horizontal
    }


    /// <summary>
    /// Specifies the line pattern.
    /// </summary>
    public enum LinePatternEnum {
        /// <summary>
        /// Solid Line.
        /// </summary>
        Solid,
        /// <summary>
        /// Dash.
        /// </summary>
        Dash,
        /// <summary>
        /// Dot.
        /// </summary>
        Dot,
        /// <summary>
        /// Dash Then Dot.
        /// </summary>
        DashDot,
        /// <summary>
        /// Dash Then Dot Dot.
        /// </summary>
        DashDotDot,
        /// <summary>
        /// No Line.
        /// </summary>
        None
    }
	
	/// <summary>
	/// Specifies the model of 3D shading to use with the bodies of a chart.
	/// </summary>
	public enum ShadingEnum
	{
        /// <summary>
        /// None
        /// </summary>
		None=0,
        /// <summary>
        /// Lighten Color
        /// </summary>
		ColorLight,
        /// <summary>
        /// Darken Color
        /// </summary>
        ColorDark
	}
    /// <summary>
    /// Specifies the type of chart data fitting to use.
    /// </summary>
    internal enum FitTypeEnum { 
        /// <summary>
        /// Draw Lines between data points.
        /// </summary>
        Line,
        /// <summary>
        /// Draw a spline that describes the data.
        /// </summary>
        Spline,
        /// <summary>
        /// Draw a bezier curve that describes the data.
        /// </summary>
        Beziers 
    }

    /// <summary>
    /// The axis to use in a particular operation.
    /// </summary>
    internal enum PlaneEnum {
        /// <summary>
        /// Up and Down
        /// </summary>
        Vertical,
        /// <summary>
        /// Left and Right
        /// </summary>
        Horizontal
    }

    /// <summary>
    /// Specifies the horizontal alignment of text.
    /// </summary>
    public enum AlignHorzEnum {
        /// <summary>
        /// General alignment.
        /// </summary>
        General,
        /// <summary>
        /// Aligned at the near edge.
        /// </summary>
        Near,
        /// <summary>
        /// Centered.
        /// </summary>
        Center,
        /// <summary>
        /// Aligned at the far edge.
        /// </summary>
        Far,
        /// <summary>
        /// Justified.
        /// </summary>
        Justify
    }

    /// <summary>
    /// Specifies the alignment and size of an image.
    /// </summary>
    internal enum AlignImageEnum {
        Hide = 0,
        Left = 1,
        Right = 2,
        Top = 3,
        Bottom = 4,
        Center = 5,
        Scale = 6,
        Stretch = 7,
        Tile = 8
    }

    /// <summary>
    /// Specifies the vertical alignment of text.
    /// </summary>
    public enum AlignVertEnum {
        /// <summary>
        /// Aligned at the top edge.
        /// </summary>
        Top,
        /// <summary>
        /// Centered.
        /// </summary>
        Center,
        /// <summary>
        /// Aligned at the bottom edge.
        /// </summary>
        Bottom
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
    /// Specifies the style of a gradient fill.
    /// </summary>
    internal enum GradientStyleEnum {
        None,
        Horizontal,
        HorizontalCenter,
        Vertical,
        VerticalCenter,
        Diagonal,
        DiagonalCenter,
        DiagonalBack,
        DiagonalBackCenter,
        Radial,
        FromCenter
    }

    /// <summary>
    /// Specifies the rotation of text.
    /// </summary>
    internal enum RotationEnum {
        Rotate0,
        Rotate90,
        Rotate180,
        Rotate270
    }

    /// <summary>
    /// Handler for chart data events.
    /// </summary>
    public delegate void ChartDataEventHandler(object sender, ChartDataEventArgs e);

    /// <summary>
    /// Handler for chart data series events.
    /// </summary>
    public delegate void ChartDataSeriesEventHandler(object sender, ChartDataSeriesEventArgs e);

    #endregion

}
