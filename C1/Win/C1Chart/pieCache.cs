/*
 * Caches the geometry of pie charts laid out as a grid of pies, with one pie per data point and
 * one slice per series, and answers position and hit queries from it. The drawing code fills the
 * cache through setSlice, and for 3D through setRadiusXY and setSlice3d, before any query is made.
 * Each slice is packed into a RectangleF whose X and Y are the pie center and whose Width and
 * Height are the start and sweep angles in degrees. getRadialPosition turns a slice into a label
 * point or a unit direction. hitTest picks the pie cell under the cursor, then tests that pie's
 * slices and any 3D polygons. Once setRadiusXY is called, the cache stays in elliptical 3D mode
 * and routes angles through convertAngle.
 */
using System;
using System.Drawing;

using C1.Win.C1ChartBase;

namespace C1.Win.C1Chart
{
	//--------------------------------------------------------------------------
	//- PIECACHE -----------------------------------------------------------------
	//--------------------------------------------------------------------------

	/*
	 * pie chart cache implementation.
	 *
	 * maintains a list of pieslices and the origin rect for overall pie.
	 * is able to identify where data points plot on chart using above.
	 */

	class pieCache : noCache
	{
		//======================================================= PRIVATE FIELDS ==
		private int			m_rows;
		private int			m_cols;
		private int			m_series;
		private int			m_points;
		private double		m_xradius;
		private double		m_yradius;
		private bool		is3d;
		/// <summary>
		/// Bounds of the whole pie grid; hitTest divides it into m_rows by m_cols equal cells.
		/// </summary>
		private	RectangleF	m_origin = RectangleF.Empty;
		/// <summary>
		/// One slot per series/point pair, ordered by getIndex; a slot still equal to
		/// RectangleF.Empty means setSlice never filled it, and getRadialPosition rejects it.
		/// </summary>
		private RectangleF[]	m_slice;
		/// <summary>
		/// Pie radius in pixels for the flat layout; in 3D mode, positions use m_xradius and
		/// m_yradius instead.
		/// </summary>
		private double		m_radius = 1.0;

		/// <summary>
		/// Per-point polygon lists for 3D pies, created on the first setSlice3d call and indexed by
		/// point.
		/// </summary>
		private SortablePolyList[]	m_polylists;

		//==================================================== CLASS CONSTRUCTION ==
		internal pieCache(ChartPlot plotarea, ChartGroup group,
			RectangleF origin, int nrows, int ncols, int nseries, int npoints)
			: base(plotarea, group)
		{
			m_origin = origin;
			m_rows	 = nrows;
			m_cols	 = ncols;
			m_series = nseries;
			m_points = npoints;

			// Every slot starts empty so that unset slices can be told apart later.
			int array_size = m_series * m_points;
			m_slice = new RectangleF[array_size];
			for (int i = 0; i < array_size; i++)
				m_slice[i] = RectangleF.Empty;
		}

		//========================================================= PRIVATE IMPL ==
		internal int getIndex(int series, int point)
		{
			// Slices of one point are contiguous: with 3 series, point 2 and series 1 map to 2*3+1
			// = 7.
			if (series < 0 || series >= m_series)
				throw new ArgumentException("Invalid series index specified");
			if (point < 0 || point >= m_points)
				throw new ArgumentException("Invalid point index specified");
			return (point * m_series + series);
		}
		internal int getPoint(int index, out int series)
		{
			if (index < 0 || index >= m_series * m_points)
				throw new ArgumentException("Invalid index specified");

			// Undoes getIndex: series is what remains of index after taking away point whole
			// multiples of m_series.
			int point = intDiv(index, m_series);
			series = index - (point * m_series);
			return point;
		}
		internal void setRadius(double radius)
		{
			m_radius = radius;
		}
		internal void setRadiusXY(double xrad, double yrad)
		{
			m_xradius = xrad;
			m_yradius = yrad;
			// Switches the cache into elliptical mode for good; nothing here clears is3d.
			is3d = true;
		}
		internal void setSlice(int series, int point, double x, double y,
			double start, double angle)
		{
			int index = getIndex(series, point);
			// Packs the center and the angles rather than a real rectangle: X and Y hold the
			// center, Width the start angle and Height the sweep.
			m_slice[index] = new RectangleD(x, y, start, angle).ToRectangleF();
		}
		private PointD getRadialPosition(int series, int point, bool unitOffsets)
		{
			int index = getIndex(series, point);
			RectangleF rect = m_slice[index];
			if (rect.Equals(RectangleF.Empty))
				throw new ArgumentException("Pie slice does not exist");

			double rad;
			PointD ret;
			// Unit mode returns only a direction of length 1 from the origin; otherwise the result
			// is an absolute point at m_radius from the slice center.
			if (unitOffsets)
			{
				rad = 1;
				ret = new PointD(0, 0);
			}
			else
			{
				rad = m_radius;
				ret = new PointD(rect.X, rect.Y);

				// round to reduce imprecision incurred by MapGraphics.cs, GetPoints()
				ret.X = CFTools.Round(ret.X);
				ret.Y = CFTools.Round(ret.Y);
			}

			if (is3d)
			{
				double nang = rect.Width;
				nang *= Math.PI / 180.0;
				double xang = rect.Width + rect.Height;
				xang *= Math.PI / 180.0;
				nang = convertAngle(nang);
				xang = convertAngle(xang);
				// Wraps a slice that crosses 0 so the midpoint is right: with equal radii, start
				// 350 and sweep 20 give an end of 10, which becomes 370, so the middle is 360
				// rather than 180.
				if (xang < nang)
					xang += Math.PI * 2.0;

				double ang = (nang + xang) / 2.0;

				if (unitOffsets)
				{
					ret.X += Math.Cos(ang);
					// The y part is scaled by the radius ratio so the direction follows the shape
					// of the ellipse.
					ret.Y += m_yradius / m_xradius * Math.Sin(ang);
				}
				else
				{
					ret.X += m_xradius * Math.Cos(ang);
					ret.Y += m_yradius * Math.Sin(ang);
				}
			}
			else
			{
				// Flat pies aim at the middle of the sweep, which is the start plus half the
				// sweep, in degrees before conversion to radians.
				double ang = rect.Width + (rect.Height / 2);
				ang *= Math.PI / 180.0;
				ret.X += rad * Math.Cos(ang);
				ret.Y += rad * Math.Sin(ang);
			}

			return ret;
		}

		//================================================== OVERRIDE meth/props ==
		public override Point getChartDataPointPosition(int seriesIndex, int pointIndex)
		{
			return getRadialPosition(seriesIndex, pointIndex, false).ToPoint();
		}
		public override PointD getUnitRadialOffsets(int seriesIndex, int pointIndex)
		{
			return getRadialPosition(seriesIndex, pointIndex, true);
		}
		public override PointD getUnitOrthogonalOffsets(int seriesIndex, int pointIndex)
		{
			return getUnitRadialOffsets(seriesIndex, pointIndex);
		}
		public override bool getNearestDataPoint(int x, int y,
			CoordinateFocusEnum focus, out int seriesIndex, out int pointIndex,
			out int distance)
		{
			seriesIndex = -1;
			pointIndex  =  -1;
			distance    =  -1;
			// ===================================================
			// not sure why we get a zero-point or series situation...
			// ===================================================
			if (m_series <= 0 || m_points <= 0)
				return false;

			double d = double.MaxValue;
			// The focus argument is not consulted; hitTest works on pixel distance only.
			int postion = hitTest(x, y, out d);
			if (postion >= 0)
			{
				distance = (int)Math.Round(d);
				// hitTest returns a flat slice index, which is split back into point and series
				// here.
				pointIndex = getPoint(postion, out seriesIndex);
			}
			return postion >= 0;
		}

		//----------------------------------------------------------
		internal int hitTest(double x, double y, out double distance)
		{
			// find hit
			int hit = -1;
			distance = double.MaxValue;
			// Picks the grid cell under the cursor, clamped to the grid so that clicks outside it
			// still map to an edge pie.
			double w = m_origin.Width / m_cols;
			double h = m_origin.Height / m_rows;
			int i = asInt((x - m_origin.X) / w);
			if (i < 0) i = 0;
			if (i >= m_cols) i = m_cols - 1;
			int j = asInt((y - m_origin.Y) / h);
			if (j < 0) j = 0;
			if (j >= m_rows) j = m_rows - 1;
			int p = j * m_cols + i;
			// A cell past the last point lies in a partly filled last row. If the cell to its left
			// is also empty, the search moves up a row; otherwise it moves up when the click is in
			// the cell's upper-right half and left when it is not. For example, with 2 rows of 3
			// and 5 points, a click in cell 5 goes to point 2 above or point 4 to the left.
			if (p >= m_points)
			{
				if (p - 1 >= m_points)
					p -= m_cols;
				else
				{
					if (y - (m_origin.Top + j * h) <= x - (m_origin.Left + i * w))
						p -= m_cols;
					else
						p--;
				}
			}

			double r2 = m_radius * m_radius;

			// test slice at point
			int s = getIndex(0, p);
			// Tests only the slices of the chosen pie, from slot p*m_series up to the first slot
			// of the next point.
			int lastS = s + m_series;
			double d;
			while (s < lastS)
			{
				if (is3d)
				{
					d = testSlice3d(s, x, y);
					if (d < distance)
					{
						distance = d;
						hit = s;
					}
					// An exact hit cannot be improved on, so the scan stops.
					if (distance == 0)
						break;
				}
				else
				{
					RectangleF rect = m_slice[s];
					if (!_data.IsHole(rect.X) && !_data.IsHole(rect.Y))
					{
						// check within pie given center, radius2, and angles
						double dx = x - rect.X;
						double dy = y - rect.Y;
						double r2xy = (dx * dx) + (dy * dy);
						// Screen y grows downward, so dy is negated to get a counterclockwise
						// angle, which is then normalized to 0..360.
						double a = Math.Atan2(-dy, dx) * 180 / Math.PI % 360;
						if (a < 0)
							a += 360;
						// Stored angles are negated to compare with the click angle; the second
						// clause accepts an end angle beyond 360 for slices that cross the 0
						// direction.
						double sanga = -rect.Width;
						double xanga = -(rect.Width + rect.Height);
						if ((a >= sanga && a <= xanga)
							|| (xanga >= 360 && (a + 360) <= xanga))
						{
							// A click inside the angles and within the radius is an exact hit and
							// ends the scan; beyond the rim, the distance to the rim is kept
							// instead.
							if (r2xy <= r2)
							{
								distance = 0;
								hit = s;
								break;
							}

							d = Math.Sqrt(r2xy) - m_radius;
							if (d < distance)
							{
								distance = d;
								hit = s;
							}
						}
						else
						{
							// check distance between radii lines and x,y
							sanga *= Math.PI / 180.0;
							xanga *= Math.PI / 180.0;
							// Edge end points use minus Sin, again because screen y runs downward.
							double fsx = rect.X + m_radius * Math.Cos(sanga);
							double fsy = rect.Y - m_radius * Math.Sin(sanga);
							double fex = rect.X + m_radius * Math.Cos(xanga);
							double fey = rect.Y - m_radius * Math.Sin(xanga);
							d = minDistanceToSegment(rect.X, rect.Y, fsx, fsy, x, y);
							if (d < distance)
							{
								distance = d;
								hit = s;
							}
							d = minDistanceToSegment(rect.X, rect.Y, fex, fey, x, y);
							if (d < distance)
							{
								distance = d;
								hit = s;
							}
						}
					}
				}

				s++;
			}

			// When no slice was hit exactly, the 3D polygons of the same pie may supply a closer
			// point, which replaces the slice result.
			if (m_polylists != null && distance != 0.0 && p < m_polylists.Length)
			{
				int series, point;
				double polyDist;
				if (m_polylists[p].GetNearestDataPoint(x, y, distance, out series,
					out point, out polyDist))
				{
					hit = getIndex(series, point);
					distance = polyDist;
				}
			}

			return hit;
		}

		//==================================================== OVERRIDE methods ==
		public override Rectangle getRectFromDataIndex(int seriesIndex,
			int pointIndex)
		{
			Rectangle ret = Rectangle.Empty;
			int index = getIndex(seriesIndex, pointIndex);
			RectangleF rect = m_slice[index];
			// The result packs the center and the angles: Width is the start angle and Height is
			// start plus sweep, the end angle, each passed through asInt. A hole gives
			// Rectangle.Empty.
			if (!_data.IsHole(rect.X) && !_data.IsHole(rect.Y))
			{
				ret.X = asInt(rect.X);
				ret.Y = asInt(rect.Y);
				ret.Width  = asInt(rect.Width);
				ret.Height = ret.Width + asInt(rect.Height);
			}
			return ret;
		}

		//==================================================================
		internal double convertAngle(double angle, bool dir)
		{
			// Maps an angle on a circle to the matching angle on the ellipse with radii m_xradius
			// and m_yradius; dir chooses y/x or x/y as the ratio, and flat mode returns the angle
			// unchanged.
			if (!is3d)
				return angle;

			double ratio;
			if (dir)
				ratio = m_yradius / m_xradius;
			else
				ratio = m_xradius / m_yradius;

			while (angle < 0)
				angle += Math.PI * 2;
			while (angle > Math.PI * 2)
				angle -= Math.PI * 2;
			// Atan returns only -90..90 degrees, so angles in the second and third quadrants get
			// 180 added and negative results get 360; with a ratio of 0.5, 45 degrees becomes
			// about 26.6.
			double xang = Math.Atan(ratio * Math.Tan(angle));
			if (angle > Math.PI / 2 && angle <= Math.PI * 3 / 2)
				xang += Math.PI;
			if (xang < 0)
				xang += Math.PI * 2;
			return xang;
		}
		internal double convertAngle(double angle)
		{
			return convertAngle(angle, false);
		}
		private double testSlice3d(int i, double x, double y)
		{
			double dist = double.MaxValue;

			RectangleF rect = m_slice[i];
			if (!_data.IsHole(rect.X) && !_data.IsHole(rect.Y))
			{
				double dx = x - rect.X;
				double dy = y - rect.Y;
				double r2xy = (dx * dx) + (dy * dy);
				// Unlike the flat test, dy is not negated here, which matches the y direction
				// getRadialPosition uses in 3D.
				double angx = Math.Atan2(dy, dx) * 180 / Math.PI;
				if (angx < 0)
					angx += 360;
				double sanga = rect.Width;
				double xanga = rect.Width + rect.Height;
				double angn = convertAngle(angx * Math.PI / 180);

				// calculate distance to point between radii lines
				if ((angx >= sanga && angx <= xanga)
					|| (xanga >= 360 && (angx + 360) <= xanga))
				{
					// The rim distance at this angle comes from the ellipse point at the converted
					// angle, so the effective radius changes with direction.
					double xr = m_xradius * Math.Cos(angn);
					double yr = m_yradius * Math.Sin(angn);
					double rdist2 = (xr * xr) + (yr * yr);

					if (r2xy <= rdist2)
					{
						dist = 0;
					}
					else
					{
						double d = Math.Sqrt(r2xy) - Math.Sqrt(rdist2);
						if (d < dist)
							dist = d;
					}
				}
				else
				{
					// Outside the sweep, the distance is to the nearer of the two edge segments,
					// whose end points also lie on the ellipse.
					sanga *= Math.PI / 180.0;
					xanga *= Math.PI / 180.0;
					sanga = convertAngle(sanga);
					xanga = convertAngle(xanga);
					double fsx = rect.X + m_xradius * Math.Cos(sanga);
					double fsy = rect.Y + m_yradius * Math.Sin(sanga);
					double fex = rect.X + m_xradius * Math.Cos(xanga);
					double fey = rect.Y + m_yradius * Math.Sin(xanga);
					double d = minDistanceToSegment(rect.X, rect.Y, fsx, fsy, x, y);
					if (d < dist)
						dist = d;
					d = minDistanceToSegment(rect.X, rect.Y, fex, fey, x, y);
					if (d < dist)
						dist = d;
				}

			}

			return dist;
		}

		internal void setSlice3d(int pnt, SortablePolyList plist)
		{
			// The array is sized by the point count on first use; a point beyond it is ignored.
			if (m_polylists == null)
				m_polylists = new SortablePolyList[m_points];
			if (pnt < m_points)
				m_polylists[pnt] = plist;
		}

		private SortablePolyList _polyList;
		public override int get3DPolyCount()
		{
			// Rebuilds the flattened polygon list on each call. get3DPolyDataIndex and get3DPoly
			// read the list built by the latest call, so they return Point.Empty or null until
			// this has run.
			if (m_polylists != null)
			{
				if (_polyList == null)
					_polyList = new SortablePolyList();
				else
					_polyList.Clear();
				for (int i=0; i<m_polylists.Length; i++)
					if (m_polylists[i] != null)
						_polyList.AddRange(
							m_polylists[i].ToArray(typeof(SortablePoly)));
				return _polyList.Count;
			}
			else
				return 0;
		}
		public override Point get3DPolyDataIndex(int i)
		{
			if (_polyList != null && i >= 0 && i < _polyList.Count)
				return _polyList[i].GetIndex();
			return Point.Empty;
		}
		public override PointF[] get3DPoly(int i)
		{
			if (_polyList != null && i >= 0 && i < _polyList.Count)
				return _polyList[i].GetPointsOfPoly();
			return null;
		}
	}
}
