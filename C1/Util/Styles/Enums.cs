namespace C1.Util.Styles
{
	/// <summary>
	/// StyleAttributesEnum controls what parts of style are inherited from a
	/// parent style      
	/// </summary>
	public enum StyleAttributesEnum
	{
		/// <summary>
		/// BackColor value of the style is inherited from the parent style
		/// </summary>
        BackColor = 0,
		/// <summary>
		/// ForeColor value of the style is inherited from the parent style
		/// </summary>
        ForeColor = 1,
		/// <summary>
		/// Opaque value of the style is inherited from the parent style
		/// </summary>
        Opaque = 2,
		/// <summary>
		/// Font value of the style is inherited from the parent style
		/// </summary>
        Font = 3,
		/// <summary>
		/// Trimming value of the style is inherited from the parent style
		/// </summary>
        Trimming = 4,
		/// <summary>
		/// Wrap value of the style is inherited from the parent style
		/// </summary>
        Wrap = 5,
		/// <summary>
		/// Margins value of the style is inherited from the parent style
		/// </summary>
        Margins = 6,
		/// <summary>
		/// Padding value of the style is inherited from the parent style
		/// </summary>
        Padding = 7,
		/// <summary>
		/// Border value of the style is inherited from the parent style
		/// </summary>
        Border = 8,
		/// <summary>
		/// AlignHorz value of the style is inherited from the parent style
		/// </summary>
        AlignHorz = 9,
		/// <summary>
		/// AlignVert value of the style is inherited from the parent style
		/// </summary>
        AlignVert = 10,
		/// <summary>
		/// AlignImage value of the style is inherited from the parent style
		/// </summary>
        AlignImage = 11,
		/// <summary>
		/// Spacing value of the style is inherited from the parent style
		/// </summary>
        Spacing = 12,
		/// <summary>
		/// Rotation value of the style is inherited from the parent style
		/// </summary>
        Rotation = 13,
		/// <summary>
		/// BackColor2 value of the style is inherited from the parent style
		/// </summary>
		BackColor2 = 14,
		/// <summary>
		/// GradientStyle value of the style is inherited from the parent style
		/// </summary>
		GradientStyle = 15,
		/// <summary>
		/// HatchStyle value of the style is inherited from the parent style
		/// </summary>
		HatchStyle = 16
	}

	/// <summary>
	/// AlignHorzEnum controls horizontal alignment of the text inside
	/// the style.     
	/// </summary>
	public enum AlignHorzEnum
	{
		/// <summary>
		/// General alignment of the text in style
		/// </summary>
        General,
 		/// <summary>
		/// The text is horizontally aligned at the "near" edge of style
		/// </summary>
        Near,
		/// <summary>
		/// The text is horizontally centered in style
		/// </summary>
        Center,
		/// <summary>
		/// The text is horizontally aligned at the "far" edge of style
		/// </summary>
        Far,
		/// <summary>
		/// The text is horizontally justified (full) in style
		/// </summary>
        Justify
	}


	/// <summary>
	/// AlignVert controls vertical alignment of the text inside
	/// the style.
	/// </summary>
	public enum AlignVertEnum
	{
		/// <summary>
		/// The text is vertically aligned at the "near" edge of style
		/// </summary>
        Top,
		/// <summary>
		/// The text is vertically centered in style
		/// </summary>
        Center,
		/// <summary>
		/// The text is vertically aligned at the "far" edge of style
		/// </summary>
        Bottom
	}

	/// <summary>
	/// AlignImage controls alignment and size of the image inside style.
	/// </summary>
	public enum AlignImageEnum
	{
        /// <summary>
        /// If an image is present, it will not be shown.  Allows you to suppress images temporarily.
        /// </summary>
        Hide = 0,
		/// <summary>
		/// The image is aligned at the left edge of style
		/// </summary>
        Left = 1,
		/// <summary>
		/// The image is aligned at the right edge of style
		/// </summary>
        Right = 2,
		/// <summary>
		/// The image is aligned at the top edge of style
		/// </summary>
        Top = 3,
		/// <summary>
		/// The image is aligned at the bottom edge of style
		/// </summary>
        Bottom = 4,
		/// <summary>
		/// The image is centered in style
		/// </summary>
        Center = 5,
		/// <summary>
		/// Image is scaled down, if necessary maintaining aspect ratio
		/// </summary>
        Scale = 6,
		/// <summary>
		/// Image is stretched to fill entire style, not maintaining aspect ratio
		/// </summary>
        Stretch = 7,
		/// <summary>
		/// Image is tiled to fit entire area of the style
		/// </summary>
        Tile = 8
	}
   

	/// <summary>
	/// GradientStyleEnum - determines the style of the gradient that fills the
	/// Style area.
	/// </summary>
	public enum GradientStyleEnum
	{
		/// <summary>
		/// No gradient.  Background Drawn solid with BackColor.
		/// </summary>
		None,
		/// <summary>
		/// Horizontal fade from left to right.
		/// </summary>
		Horizontal,
		/// <summary>
		/// Like horizontal but the BackColor2 fades in again on the Right
		/// </summary>
		HorizontalCenter,
		/// <summary>
		/// Vertical fade from top to bottom.
		/// </summary>
		Vertical,
		/// <summary>
		/// Like vertical but the BackColor2 fades in again at the bottom.
		/// </summary>
		VerticalCenter,
		/// <summary>
		/// Diagonal gradient  runs from top/left to the bottom/right
		/// </summary>
		Diagonal,
		/// <summary>
		/// Like diagonal but the BackColor2 fades in again toward the bottom/right
		/// </summary>
		DiagonalCenter,
		/// <summary>
		/// like Diagonal but backdiagonal
		/// </summary>
		DiagonalBack,
		/// <summary>
		/// like diagonalCenter, but backdiagonal
		/// </summary>
		DiagonalBackCenter,
		/// <summary>
		/// Radial gradient circles radiate around a center with equidistance.
		/// </summary>
		Radial,
		/// <summary>
		/// Inverse of Radial gradient, which has the BackColor2 in center and
		/// BackColor around the edges and fading in gradually.
		/// </summary>
		FromCenter
	}


	/// <summary>
	/// RotationEnum - specifies the rotation performed when the text is drawn
	/// </summary>
	public enum RotationEnum
	{
		/// <summary>
		/// No rotation is to be performed by when the text is drawn
		/// </summary>
        Rotate0,
		/// <summary>
		/// 90 degree rotation is to be performed when the text is drawn
		/// </summary>
        Rotate90,
		/// <summary>
		/// 180 degree rotation is to be performed when the text is drawn
		/// </summary>
        Rotate180,
		/// <summary>
		/// 270 degree rotation is to be performed when the text is drawn
		/// </summary>
        Rotate270
	}
}
