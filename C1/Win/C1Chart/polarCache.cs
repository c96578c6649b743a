/*
 * Converts between data values and pixel positions on polar and radar charts, where a value's x is
 * an angle around a center and its y is a distance from that center. polarCache copies the
 * circular settings of the chart area's X axis and the range of its Y axis once, in its
 * constructor. It then maps in both directions with them and finds the nearest point by a linear
 * search over every series. radarCache replaces the free angle with the X axis major tick values
 * spaced evenly around the circle. Once setBarPointList is called, it also reads stacked values
 * from that bar list.
 */
using System;
using System.Drawing;

namespace C1.Win.C1Chart
{
	//--------------------------------------------------------------------------
	//- POLARCACHE -----------------------------------------------------------------
	//--------------------------------------------------------------------------

	/*
	 * polarcache:
	 * contains util for finding pixel coords from chart data and vice-versa.
	 */
	
	class polarCache : noCache
	{
		//======================================================= PRIVATE FIELDS ==
		protected Circular		m_circ;
		protected PointD	m_center		= PointD.Empty;
		protected double	m_xfactor		= 1.0;
		protected double	m_yoffset;
		protected double	m_scale			= 1.0; // scalingfactor
		protected double	m_circStart;

		protected bool		m_degrees;
		protected bool		m_yrev;
		protected double	m_ymax			= double.NaN;
		protected double	m_ymin			= double.NaN;

		//===================================================== EXTERNAL FIELDS ==
		internal ChartAxis _xaxis
		{
			get
			{
				return m_plotarea._chartarea.AxisX;
			}
		}
		internal ChartAxis _yaxis
		{
			get
			{
				return m_plotarea._chartarea.AxisY;
			}
		}

		//==================================================== CLASS CONSTRUCTION ==
		internal polarCache(ChartPlot plotarea, ChartGroup group)
			: base(plotarea, group)
		{
			// m_xfactor is -1 unless the X axis is reversed. It multiplies the y pixel term, so
			// because screen y grows downward, a rising angle turns counterclockwise by default.
			ChartAxis xa = _xaxis;

			// x always reversed
			if (xa.Reversed)
				m_xfactor = 1;
			else
				m_xfactor = -1;

			// save circular/unit info
			m_circ		= xa._circular;
			m_circStart = xa._circularStart;
			m_center	= new PointD(xa._circularCenterF);
			m_degrees	= xa._circularDegrees;
			m_scale		= xa.Scaling;

			// save value axis info
			xa = _yaxis;
			// m_yoffset is the value drawn at the center: Min normally, or Max when the axis is
			// reversed.
			m_yrev		= xa.Reversed;
			if (m_yrev)
				m_yoffset = xa.Max;
			else
				m_yoffset = xa.Min;
			// The range is copied here, while getCoordFromDataCoord rereads the live axis Min and
			// Max.
			m_ymin		= xa.Min;
			m_ymax		= xa.Max;
		}

		//========================================================= PRIVATE IMPL ==
		public override Point getCoordFromDataCoord(double x, double y)
		{
			Point f = nopoint;

			// check against minumum and maximum axis value
			if (y < _yaxis.Min || y > _yaxis.Max) return f;
	
			double deg = m_circ._toRadians(x + m_circStart);

			double v;
			// v is the distance from the center in data units: with Min 10 and Max 50, y 30 gives
			// 20, and reversed it also gives 50-30 = 20; m_scale then converts v to pixels.
			if (m_yrev)
				v = m_yoffset - y;
			else
				v = y - m_yoffset;

			f.X = (int)Math.Round(v * Math.Cos(deg) * m_scale + m_center.X);
			f.Y = (int)Math.Round(v * Math.Sin(deg) * m_xfactor * m_scale + m_center.Y);

			return f;
		}
		public override PointD getDataCoordFromCoord(int x, int y)
		{
			// calc distance from center
			double dx = x - m_center.X;
			double dy = y - m_center.Y;
			double dist = Math.Sqrt(dx*dx+dy*dy);

			// Reduces the offset to a unit direction; dividing dy by m_xfactor undoes the flip
			// applied by the forward mapping. The center pixel itself gives angle 0.
			if (dist != 0.0) {
				dx /= dist;
				dy /= (dist * m_xfactor);
			}
			else {
				dx = 0.0;
				dy = 0.0;
			}

			// calc angle
			double radians = Math.Atan2(dy, dx);
			double circular = Math.PI * 2;
			// Removes the start angle and wraps the result into 0..2π, before the optional
			// conversion to degrees.
			radians -= m_circ.GetStartRadians();
			radians %= circular;
			if (radians < 0) radians += circular;
			if (m_degrees)
				radians = m_circ._degreesFromRadians(radians);
			// The pixel distance becomes data units measured from the center value, which inverts
			// the value step of getCoordFromDataCoord.
			dist /= m_scale;

			// adjust distance if reversed
			if (m_yrev)
				dist = m_yoffset - dist;
			else
				dist += m_yoffset;

			PointD pf = new PointD(radians, dist);
			return pf;
		}
		public virtual PointD getStackedChartDataValue(int seriesIndex, int pointIndex,
			PointD pf)
		{
			// Looks for the stacked entry with the same series and x value and takes its y; if
			// none matches, nopointd is returned.
			int i = 0; int len = m_stacks.Count;
			for (; i < len; i++) {
				stackedPoint spt = m_stacks[i];
				if (spt.s == seriesIndex && spt.X == pf.X) {
					pf.Y = spt.Y;
					break;
				}
			}
			if (i == len) return nopointd;
			return pf;
		}

		//================================================== OVERRIDE meth/props ==
		public override Point getChartDataPointPosition(int seriesIndex,
			int pointIndex)
		{
			// Holes give nopoint; stacked values replace the raw y before the cached range check,
			// which can also give nopoint.
			PointD pf = getChartDataPoint(seriesIndex, pointIndex);
			if (!isPoint(pf)) return nopoint;
			if (isStacked) pf = getStackedChartDataValue(seriesIndex, pointIndex, pf);
			if (pf.Y < m_ymin || pf.Y > m_ymax) return nopoint;
			return getCoordFromDataCoord(pf.X, pf.Y);
		}
		public override PointD getUnitRadialOffsets(int seriesIndex,
			int pointIndex)
		{
			PointD pz = getChartDataPointPositionD(seriesIndex, pointIndex);
			PointD pc = m_center;
			// Direction from the center to the point's pixel position.
			return getUnitOffsets(pc.X, pc.Y, pz.X, pz.Y);
		}
		public override PointD getUnitOrthogonalOffsets(int seriesIndex,
			int pointIndex)
		{
			return getUnitRadialOffsets(seriesIndex, pointIndex);
		}

		//----------------------------------------------------------
		private double distanceToPoint(int x, int y, CoordinateFocusEnum focus,
			int seriesIndex, int pointIndex)
		{
			double d = double.MaxValue;
			PointD p1 = nopointd;
			PointD p2 = nopointd;

			// XCoord compares angles and YCoord compares values, both in data units, while
			// XandYCoord uses pixel distance; any other focus leaves d at double.MaxValue.
			switch (focus) {
			case CoordinateFocusEnum.XCoord:
				// find closest radius
				p1 = getDataCoordFromCoord(x, y);
				p2 = getChartDataPoint(seriesIndex, pointIndex);
				d = Math.Abs(p2.X - p1.X);
				break;
			case CoordinateFocusEnum.YCoord:
				// find closest value
				p1 = getDataCoordFromCoord(x, y);
				p2 = getChartDataPoint(seriesIndex, pointIndex);
				if (isStacked) p2 = getStackedChartDataValue(seriesIndex, pointIndex, p2);
				d = Math.Abs(p2.Y - p1.Y);
				break;
			case CoordinateFocusEnum.XandYCoord:
				// calc distance from point
				p2 = getChartDataPointPositionD(seriesIndex, pointIndex);
				p1.X = p2.X - x;
				p1.Y = p2.Y - y;
				d = Math.Sqrt(p1.X * p1.X + p1.Y * p1.Y);
				break;
			}
			return d;
		}
		public override bool getNearestDataPoint(int x, int y,
			CoordinateFocusEnum focus, out int seriesIndex, out int pointIndex,
			out int distance)
		{
			bool hit = false;
			seriesIndex = -1;
			pointIndex  =  -1;
			distance    =  -1;

			// linear search for closest pt
			double d = double.MaxValue;
			double cd = 0;
			for (int seriesLen = _seriesList.Count, i = 0; i < seriesLen; i++) {
				ChartDataSeries ser = _seriesList[i];
				PointD[] xy = ser.PointData.CopyDataOutPD();
				for (int pntLen = xy.Length, j = 0; j < pntLen; j++) {
					PointD pf = xy[j];
					if (ser.IsHole(pf.X) || ser.IsHole(pf.Y)) continue;

					// The strict comparison keeps the first of equally near points, in series
					// order and then point order.
					cd = distanceToPoint(x, y, focus, i, j);
					if (cd < d)
					{
						seriesIndex = i;
						pointIndex  = j;
						d = cd;
						hit = true;
					}
				}
			}
			// distance stays -1 when every point is a hole or there are no series.
			if (hit) distance = (int)Math.Round(d);
			return hit;
		}
	}

	/*
	 * radarcache:
	 * contains util for finding pixel coords from chart data and vice-versa.
	 */
	
	class radarCache : polarCache
	{
		protected double[] m_majorTickValues;
		protected barPointList m_bpl;

		internal radarCache(ChartPlot plotarea, ChartGroup group)
			: base(plotarea, group)
		{
			// Tick values are fixed at construction; they decide both where points may appear and
			// how many sectors the circle has.
			m_majorTickValues = _xaxis.getMajorTickValues();
		}

		//----------------------------------------------------------
		internal void setBarPointList(barPointList bpl)
		{
			m_bpl = bpl;
		}
		protected override bool isStacked
		{
			get
			{
				// Stacking is judged only by whether a bar list was supplied.
				return (m_bpl != null);
			}
		}

		//----------------------------------------------------------
		public override Point getCoordFromDataCoord(double x, double y)
		{
			Point f = nopoint;

			// check against minumum and maximum axis value
			if (y < _yaxis.Min || y > _yaxis.Max) return f;

			// find the x value within tick range
			int ss = m_majorTickValues.Length;
			int xx = 0;
			for (xx = 0; xx < ss; xx++) {
				// Only an exact match to a tick value is placed; any other x yields nopoint.
				if (x == m_majorTickValues[xx]) break;
			}
			if (xx >= ss) return f;

			// compensate for raditions and flip
			x = m_circ._circularMax;
			// Tick index xx sits at fraction xx/ss of the full circle, after a quarter turn and
			// the start offset; with 4 ticks, index 1 lands at half of _circularMax plus
			// m_circStart.
			x = 0.25 * x + xx * x / ss + m_circStart;
			double deg = m_circ._toRadians(x);

			// find value
			double v;
			if (m_yrev)
				v = m_yoffset - y;
			else
				v = y - m_yoffset;

			// figure out x and y based on angle of value
			f.X = (int)Math.Round(-m_xfactor * v * Math.Cos(deg) * m_scale + m_center.X);
			// Both terms are negated relative to polarCache, so the direction of travel and the
			// flip differ from the plain polar mapping.
			f.Y = (int)Math.Round(-v * Math.Sin(deg) * m_scale + m_center.Y);
			return f;
		}
		public override PointD getDataCoordFromCoord(int x, int y)
		{
			// calc distance from center
			double dx = x - m_center.X;
			double dy = y - m_center.Y;
			double dist = Math.Sqrt(dx*dx+dy*dy);

			if (dist != 0.0) {
				// The divisors carry the same negations as the forward mapping, so the direction
				// is undone.
				dx /= -dist * m_xfactor;
				dy /= -dist;
			}
			else {
				dx = 0.0;
				dy = 0.0;
			}

			// calc angle
			double radians = Math.Atan2(dy, dx);
			double circular = Math.PI * 2;
			radians -= m_circ.GetStartRadians();
			// The quarter turn added when placing ticks is taken back off here.
			radians -= Math.PI/2;
			radians %= circular;
			if (radians < 0) radians += circular;

			// find out which tick val they clicked on
			int len = m_majorTickValues.Length;
			// Snaps to the nearest tick. Each of the len sectors spans 2π/len; with 4 ticks and
			// 1.4 radians, tick 1 at about 1.57 is nearer than tick 0. In the last sector, the
			// result wraps to tick 0 when the angle is closer to the full turn.
			double rnge = circular / len;
			x = asInt(radians / rnge);
			if (x < len-1) {
				if (Math.Abs(radians - x * rnge)
					> Math.Abs((x+1) * rnge - radians)) x += 1;
			}
			else {
				if (Math.Abs(radians - x * rnge)
					> Math.Abs(circular - radians)) x = 0;
			}

			// convert distance to y value
			dist /= m_scale;
			if (m_yrev)
				dist = m_yoffset - dist;
			else
				dist += m_yoffset;

			PointD pf = new PointD(m_majorTickValues[x], dist);
			return pf;
		}
		public override PointD getStackedChartDataValue(int seriesIndex, int pointIndex,
			PointD pf)
		{
			// Finds the bar spec for this x and the series' entry in it; a missing spec, or an
			// entry for a different point, gives nopointd.
			barPointList.xSpec xs = m_bpl.getSpecWithValue(pf.X);
			if (xs == null) return nopointd;
			barPointList.pSpec ps = xs.getSeriesPSpec(seriesIndex);
			if (ps == null || ps.point != pointIndex) return nopointd;
			pf.Y = ps.yval;
			return pf;
		}

		//================================================== OVERRIDE meth/props ==
		public override Point getChartDataPointPosition(int seriesIndex,
			int pointIndex)
		{
			// Without a bar list, the polar path applies; with one, isStacked is true, so every
			// position uses the stacked value.
			if (m_bpl == null) return base.getChartDataPointPosition(seriesIndex, pointIndex);
			PointD pf = getChartDataPoint(seriesIndex, pointIndex);
			if (!isPoint(pf)) return nopoint;
			if (isStacked) pf = getStackedChartDataValue(seriesIndex, pointIndex, pf);
			if (pf.Y < m_ymin || pf.Y > m_ymax) return nopoint;
			return getCoordFromDataCoord(pf.X, pf.Y);
		}
	}
}
