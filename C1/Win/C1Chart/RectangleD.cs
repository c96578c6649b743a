/*
 * Holds an axis-aligned rectangle as four doubles (left, top, width, height) and derives Right and
 * Bottom as sums, so every edge test works from the stored origin plus size. Constructors widen a
 * Rectangle, a RectangleF, or a PointD and SizeD, or copy another RectangleD, and ToRectangle and
 * ToRectangleF narrow back. Inflate and Offset change the value in place, and because this is a
 * struct that affects only the variable or field they are called on. Contains, IntersectsWith and
 * Intersect all compare edges inclusively, so rectangles that only touch count as overlapping, and
 * Equals compares the four doubles exactly.
 */
using System;
using System.Drawing;

using C1.Win.C1ChartBase;


namespace C1.Win.C1Chart
{
	/// <summary>
	/// Represents a rectangle in a two-dimensional plane defined by its location
	/// and size as doubles.
	/// </summary>
	internal struct RectangleD
	{
		#region Private fields

		/// <summary>
		/// Nothing keeps width or height non-negative. With a negative size Right lies left of
		/// Left, and Contains then returns false for every point.
		/// </summary>
		private double xd;
		private double yd;
		private double wd;
		private double hd;

		#endregion

		#region Constructors

		/// <summary>
		/// Create a new instance of the <see cref="RectangleD"/> class with given parameters, x and y.
		/// </summary>
		/// <param name="x">The x value.</param>
		/// <param name="y">The y value.</param>
		/// <param name="w">The w value.</param>
		/// <param name="h">The h value.</param>
		public RectangleD(double x, double y, double w, double h)
		{
			xd = x;
			yd = y;
			wd = w;
			hd = h;
		}

		/// <summary>
		/// Create a new instance of the <see cref="RectangleD"/> class from Rectangle parameter.
		/// </summary>
		/// <param name="r">The Rectangle value.</param>
		public RectangleD(Rectangle r)
		{
			// Integer coordinates widen to double without loss.
			xd = r.X;
			yd = r.Y;
			wd = r.Width;
			hd = r.Height;
		}

		/// <summary>
		/// Create a new instance of the <see cref="RectangleD"/> class from RectangleF parameter.
		/// </summary>
		/// <param name="r">The RectangleF value.</param>
		public RectangleD(RectangleF r)
		{
			// Float values widen to double without loss, and ToRectangleF narrows them back.
			xd = r.X;
			yd = r.Y;
			wd = r.Width;
			hd = r.Height;
		}

		/// <summary>
		/// Create a new instance of the <see cref="RectangleD"/> class from RectangleD parameter.
		/// </summary>
		/// <param name="r">The RectangleD value.</param>
		public RectangleD(RectangleD r)
		{
			xd = r.xd;
			yd = r.yd;
			wd = r.wd;
			hd = r.hd;
		}

		/// <summary>
		/// Create a new instance of the <see cref="RectangleD"/> class from PointD and SizeD parameters.
		/// </summary>
		/// <param name="p">The PointD value.</param>
		/// <param name="s">The SizeD value.</param>
		public RectangleD(PointD p, SizeD s)
		{
			xd = p.X;
			yd = p.Y;
			wd = s.Width;
			hd = s.Height;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets a Rectangle structure that has X, Y, Width, and Height values of 0.
		/// </summary>
		public static RectangleD	Empty			{ get{ return new RectangleD(0,0,0,0);							} }
		/// <summary>
		/// Gets or sets x-coordinate of point.
		/// </summary>
		public double			X					{ get{ return xd;			} set { xd = value;					} }
		/// <summary>
		/// Gets or sets y-coordinate of point.
		/// </summary>
		public double			Y					{ get{ return yd;			} set { yd = value;					} }
		/// <summary>
		/// Gets or sets width coordinate of rectangle.
		/// </summary>
		public double			Width				{ get{ return wd;			} set { wd = value;					} }
		/// <summary>
		/// Gets or sets heioght coordinate of rectangle.
		/// </summary>
		public double			Height				{ get{ return hd;			} set { hd = value;					} }
		/// <summary>
		/// Gets left x-coordinate of rectangle.
		/// </summary>
		public double			Left				{ get{ return xd;						} }
		/// <summary>
		/// Gets top y-coordinate of rectangle.
		/// </summary>
		public double			Top					{ get{ return yd;						} }
		/// <summary>
		/// Gets right x-coordinate of rectangle.
		/// </summary>
		public double			Right				{ get{ return xd + wd;					} }
		/// <summary>
		/// Gets bottom y-coordinate of rectangle.
		/// </summary>
		public double			Bottom				{ get{ return yd + hd;					} }
		/// <summary>
		/// Gets whether location and size of the rectangle are all 0.
		/// </summary>
		public bool				IsEmpty				{ get{ return (xd == 0 && yd == 0 && wd == 0 && hd == 0);	} }
		/// <summary>
		/// Gets PointD value of left top point.
		/// </summary>
		public PointD			Location			{ get{ return new PointD(xd,yd);			} }
		/// <summary>
		/// Gets SizeD value of the rectangle.
		/// </summary>
		public SizeD			Size				{ get{ return new SizeD(wd,hd);				} }


		#endregion

		#region Public Methods

		/// <summary>
		/// Inflates the rectangle by the specified amounts on each side.
		/// </summary>
		/// <param name="x">The amount to inflate horizontally.</param>
		/// <param name="y">The amount to inflate vertically.</param>
		public void Inflate(double x, double y)
		{
			// Each side moves outward by the given amount, so the width grows by twice x. For
			// example, (0,0,10,10) inflated by (2,3) becomes (-2,-3,14,16). Negative amounts
			// shrink the rectangle the same way and can push width or height below zero.
			xd -= x;
			wd += x + x;
			yd -= y;
			hd += y + y;
		}

		/// <summary>
		/// Increase widht and height of rectangle on specified amounts.
		/// </summary>
		/// <param name="s">Value to contain width and height for increase.</param>
		public void Inflate(SizeD s) { Inflate(s.Width, s.Height); }

		/// <summary>
		/// Offsets rectangle with specified values.
		/// </summary>
		/// <param name="x">Value to offset x value.</param>
		/// <param name="y">Value to offset y value.</param>
		public void Offset(double x, double y)
		{
			// Only the origin moves and the size is unchanged, so Right and Bottom shift by the
			// same amounts.
			xd += x;
			yd += y;
		}

		/// <summary>
		/// Offsets rectangle with the x and y values of PointD structure specified by point.
		/// </summary>
		/// <param name="p">The PointD structure that specifies the amounts to offset this rectangle.</param>
		public void Offset(PointD p) { Offset(p.X, p.Y); }

		/// <summary>
		/// Determines whether this rectangle structure is equal with specified by r.
		/// </summary>
		/// <param name="r">The RectangleD structure to Compare.</param>
		/// <returns>Type bool. True - if structures are equal, false - if not.</returns>
		public bool Equals(RectangleD r){ return (xd==r.xd && yd==r.yd && wd==r.wd && hd==r.hd ); }

		/// <summary>
		/// Determines whether the specified object is a RectangleD equal to this RectangleD value.
		/// </summary>
		/// <param name="o">The specified object.</param>
		/// <returns>Type bool. True - if rectangle is equal, false - if not.</returns>
		public override bool Equals(Object o){ return (o is RectangleD) && Equals((RectangleD)o); }

		/// <summary>
		/// Converts current RectangleD instance to Rectangle.
		/// </summary>
		/// <returns>New Rectangle structure corresponding to current RectangleD object.</returns>
		public Rectangle		ToRectangle()	{ return new Rectangle(CFTools.Round(X), CFTools.Round(Y), CFTools.Round(Width), CFTools.Round(Height)); }
		/// <summary>
		/// Converts current RecangleD instance to RectangleF.
		/// </summary>
		/// <returns>New RectangeleF structure corresponding to current RectangleD object.</returns>
		public RectangleF		ToRectangleF()	{ return new RectangleF((float)X, (float)Y, (float)Width, (float)Height);		}

		/// <summary>
		/// Determines whether a specified location is contained within this rectangle.
		/// </summary>
		/// <param name="x">x-coordinate of point.</param>
		/// <param name="y">y-coordinate of point.</param>
		/// <returns>Type bool. True - if points is contained in rectangle, false - if not.</returns>
		public bool		Contains(double x, double y)	{return (x >= Left && x <= Right && y >= Top && y <= Bottom);	}
		/// <summary>
		/// Determines whether a specified location is contained within this rectangle.
		/// </summary>
		/// <param name="p">PointD structure to test.</param>
		/// <returns>Type bool. True - if points is contained in rectangle, false - if not.</returns>
		public bool		Contains(PointD p)	{ return Contains(p.X, p.Y);	}

		/// <summary>
		/// Determines whether a specified rectangle is contained within this rectangle.
		/// </summary>
		/// <param name="r">RectangleD structure to test.</param>
		/// <returns>Type bool. True - if rectangle is contained in another rectangle, false - if not.</returns>
		public bool		Contains(RectangleD r){ return	Contains(r.xd ,r.yd) && Contains(r.Right ,r.Top)
													 && Contains(r.Left ,r.Bottom) && Contains(r.Right ,r.Bottom); }
		/// <summary>
		/// Determines whether rectangle specified by r overlaps or touches this rectangle.
		/// </summary>
		/// <param name="r">RectangleD structure for test.</param>
		/// <returns>Type bool. True - if intersects, false - if not.</returns>
		public bool IntersectsWith(RectangleD r){ return r.Left <= Right && r.Right >= Left
														&&  r.Top <= Bottom && r.Bottom >= Top; }
		/// <summary>
		/// Returns the intersection of this rectangle with rectangle specified by r.
		/// </summary>
		/// <param name="r">The RectangleD to intersect with current RectangleD.</param>
		/// <returns>The RectangleD representing the intersection of current RectangleD and r.</returns>
		public RectangleD Intersect(RectangleD r)
		{
			// Starting from Empty means any layout that matches no branch below returns (0,0,0,0),
			// for which IsEmpty is true. That happens when r starts right of Right, ends left of
			// Left, starts below Bottom or ends above Top.
			RectangleD rd = RectangleD.Empty;
			// The outer split is on whether r's left edge lies inside this rectangle or to its
			// left. In every branch the result's left edge is the larger of the two left edges and
			// its right edge the smaller of the two right edges.
			if(r.xd >= xd)
			{
				if(r.xd <= Right)
				{
					// The vertical split mirrors the horizontal one: if r's top lies inside this
					// rectangle, r.yd is kept as the top, otherwise the top is clipped to yd.
					if( r.yd >= yd )
					{
						if(r.yd <= Bottom)
						{
							// For this (0,0,10,10) and r (5,5,10,10), the top-left becomes (5,5).
							// r.Right is 15, which exceeds Right 10, so the width is 10-5=5, the
							// height is 5 the same way, and the result is (5,5,5,5).
							rd.xd = r.xd;
							rd.yd = r.yd;
							if(r.Right <= Right)
								rd.wd = r.wd;
							else
								rd.wd = Right - rd.xd;
							if(r.Bottom <= Bottom)
								rd.hd = r.hd;
							else
								rd.hd = Bottom - rd.yd;
						}
					}
					else
						if(r.Bottom >= yd)
						{
							// Here r starts above this rectangle but reaches into it, so the top
							// is clipped to yd and the height runs from yd down to the smaller of
							// the two bottoms.
							rd.xd = r.xd;
							rd.yd = yd;
							if(r.Right <= Right)
								rd.wd = r.wd;
							else
								rd.wd = Right - rd.xd;
							if(r.Bottom <= Bottom)
								rd.hd = r.Bottom - rd.yd;
							else
								rd.hd = Bottom - rd.yd;
						}
				}
			}
			else
				if(r.Right >= xd)
				{
					// Here r starts left of this rectangle but reaches it, so the left edge is
					// clipped to xd, and the width runs to the smaller right edge.
					if(r.yd >= yd )
					{
						if(r.yd <= Bottom)
						{
							rd.xd = xd;
							rd.yd = r.yd;
							if(r.Right >= Right)
								rd.wd = wd;
							else
								rd.wd = r.Right - rd.xd;
							if(r.Bottom >= Bottom)
								rd.hd = Bottom - rd.yd;
							else
								rd.hd = r.Bottom - rd.yd;
						}
					}
					else
						if(r.Bottom >= yd)
						{
							rd.xd = xd;
							rd.yd = yd;
							// When r covers this rectangle on both axes, every edge comes from
							// this rectangle and the result equals it.
							if(r.Right >= Right)
								rd.wd = wd;
							else
								rd.wd = r.Right - rd.xd;
							if(r.Bottom >= Bottom)
								rd.hd = hd;
							else
								rd.hd = r.Bottom - rd.yd;
						}
				}
			return rd;
		}

		/// <summary>
		/// Returns has code of this object instance.
		/// </summary>
		/// <returns>Type <see cref="Int32"/>. Hash code of this object.</returns>
		public override int GetHashCode()
		{
			return base.GetHashCode ();	
		}

		#endregion
	}
}
