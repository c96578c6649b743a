/*
 * Static numeric and geometric helpers for chart layout: integer wrappers, sign-aware rounding,
 * choosing nice numbers and precision for axis scales, linear and logarithmic tick values, growing
 * one rectangle to cover another, number arrays to and from invariant-culture text,
 * point-to-segment distance, a same-side polygon test, pie slices as polygons, and clamping. The
 * only shared state is the mutable toRadian and toDegree fields read by the pie code. Float
 * overloads widen to double, call the double version and narrow the result. The tick routines
 * catch every exception and return whatever array they hold at that point.
 */
using System;
using System.Globalization;
using System.Drawing;

namespace C1.Win.C1ChartBase
{
	internal class Machine
	{
		internal class Shift
		{
			/// <summary>
			/// Halves or doubles cnt times with ordinary arithmetic, so Right truncates toward zero
			/// (Right(-3, 1) is -1, while -3 &gt;&gt; 1 is -2); a cnt of zero or less returns num
			/// unchanged.
			/// </summary>
			public static int Right(int num, int cnt)
			{
				for(;cnt>0;cnt --)
					num /=2;
				return num;
			}
			public static int Left(int num, int cnt)
			{
				for(;cnt>0;cnt --)
					num *=2;
				return num;
			}
		}
	}

	internal class baseChartUtils
	{
		public static int IntDiv(int num, int dvr)
		{
			return num / dvr;
		}
		public static int Half(int num)
		{
			// An arithmetic shift rounds toward negative infinity: Half(-3) is -2, whereas
			// IntDiv(-3, 2) is -1.
			return num >> 1;
		}
		public static int AsInt(float fval) 
		{
			return (int) (fval);
		}
		public static int AsInt(double fval) 
		{
			return (int) (fval);
		}

		public static int LogAnd(int i1, int i2)
		{
			return i1 & i2;
		}
		public static int LogOr(int i1, int i2)
		{
			return i1 | i2;
		}

		// returns the value less than or equal to val with respects to sign
		public static double SignedFloor(double val)
		{
			// In effect this rounds toward zero: 2.7 gives 2 and -2.7 gives -2.
			if(val < 0)
				return Math.Ceiling(val);
			else
				return Math.Floor(val);
		}

		// returns the value greater than or equal to val with respects to sign
		public static double SignedCeiling(double val)
		{
			// In effect this rounds away from zero: 2.1 gives 3 and -2.1 gives -3.
			if(val < 0)
				return Math.Floor(val);
			else
				return Math.Ceiling(val);
		}

		public static int NicePrecision(float range)
		{
			return NicePrecision((double)range);
		}

		public static int NicePrecision(double range)
		{
			// For 250: log10 is 2.398, the exponent 2, and fract 2.5 is under 3, so -2 + 1 = -1.
			// For 500, fract is 5 and the result is -2. For 0.05 the exponent rounds toward zero
			// to -1 and fract is 0.5, giving 2.
			if(range <= 0)
				return 0;
			double temp   = Math.Log10(range);
			int    result = (int)SignedFloor(temp);
			double fract  = range / Math.Pow(10, result);
			if(fract < 3) 
				result = -result + 1;
			else
				result = -result;
			return result;
		}
		public static float PrecCeil(int prec, float value)
		{
			return (float)PrecCeil(prec, (double)value);
		}
		public static double PrecCeil(int prec, double value)
		{
			// Rounds up to a multiple of 10^prec: prec 2 and 234 give 2.34, ceiling 3, so 300;
			// PrecFloor would give 200.
			double pw = Math.Pow(10, prec);
			double val = value / pw;
			val = Math.Ceiling(val);
			return val * pw;
		}

		public static float PrecFloor(int prec, float value)
		{
			return (float)PrecFloor(prec, (double)value);
		}
		public static double PrecFloor(int prec, double value)
		{
			double pw = Math.Pow(10, prec);
			double val = value / pw;
			val = Math.Floor(val);
			return val * pw;
		}

		public static float NiceNumber(float x, int exp, bool round)
		{
			return (float)NiceNumber((double)x, exp, round);
		}
		public static double NiceNumber(double x, int exp, bool round)
		{
			// The sign is dropped, so the result is never negative. With round set, val thresholds
			// 1.5, 3 and 7 pick 1, 2 or 5; otherwise the smallest of 1, 2, 5 at or above val is
			// picked; 10 is the fallback. For x 260 and exp 2, val is 2.6: rounding gives 200, not
			// rounding gives 500. A val above 10 still yields 10 × 10^exp.
			if(x == 0) 
				return x;
			if(x < 0)
				x = -x;
			double val = x / Math.Pow(10, exp);
			double res = 10;
			if(round)
			{ 
				if( val < 1.5) 
					res = 1;
				else if( val < 3) 
					res = 2;
				else if( val < 7) 
					res = 5;
			} 
			else
			{ 
				if( val <= 1.0) 
					res = 1;
				else if( val <= 2.0) 
					res = 2;
				else if( val <= 5.0) 
					res = 5;
			}

			return res * Math.Pow(10, exp);
		}
		public static float NiceTickNumber(float x)
		{
			return (float)NiceTickNumber((double)x);
		}
		public static double NiceTickNumber(double x)
		{
			// Here the exponent comes from x itself: 37 has exponent 1 and fract 3.7, giving 50.
			// For 0.03 the exponent rounds toward zero to -1, fract is 0.3, and the result is 0.1.
			if(x == 0) 
				return x;
			if(x < 0)
				x = -x;

			double temp   = Math.Log10(x);
			int    result = (int)SignedFloor(temp);
			double fract  = x / Math.Pow(10, result);

			double res = 10;
			if( fract <= 1.0) res = 1;
			else if( fract <= 2.0) res = 2;
			else if( fract <= 5.0) res = 5;

			return res * Math.Pow(10, result);
		}

		public static float[] getTickValues(float smax, float smin, float unit, int tickprec)
		{
			double[] ardbl = getTickValues((double)smax, (double)smin, (double)unit, tickprec);

			float[] ar = (float[])Array.CreateInstance(typeof(float), ardbl.Length);
			for (int i = 0; i < ardbl.Length; i++)
				ar[i] = (float)ardbl[i];

			return ar;
		}

		public static double[] getTickValues(double smax, double smin, double unit, int tickprec)
		{
			return getTickValues(smax, smin, unit, tickprec, true, smin);
		}

		public static double[] getTickValues(double smax, double smin, double unit, int tickprec, bool round, double axmin)
		{
			double[] ar = null;
			try
			{
				// A zero unit yields just the two bounds, larger first.
				if(unit == 0)
					ar = new double[] {smax, smin};
				else
				{
					// minh is smin pushed away from zero onto a unit multiple, and one unit higher
					// if below axmin; it replaces smin only when below smax.
					double minh = SignedCeiling(smin / unit) * unit;
					if(minh < axmin)
						minh += unit;
					if(minh < smax)
						smin = minh;
					
					// Rounding the quotients to 5 decimals before the truncating cast stops noise
					// such as 4.9999999 from becoming 4. Example smin 3, smax 10, unit 2: minh 4,
					// from 5, to 2, num 4, unchanged below, giving 4, 6, 8, 10.
					long from = (long)System.Math.Round(smax/unit, 5);
					long to   = (long)System.Math.Round(smin/unit, 5);
					int num = (int)(from - to + 1);
					if(num > 1)
					{
						double val = to * unit;
						// An unreplaced smin can lie above to × unit, so the first tick is dropped
						// and the start moves up; the last tick is dropped if it overshoots smax.
						if(val < smin)
						{
							num--;
							smin += unit;
						}
						val = smin + (num - 1) * unit; 
						if(val > smax)
							num --;
					}

					if (num < 1)
					{
						// With no tick inside the range, the two ends smin and smax are returned.
						num = 2;
						unit = smax-smin;	// single value
					}
				
					// Try to round
					if ( (tickprec +1) < 0 ) tickprec = -1;

					ar = (double[])Array.CreateInstance(typeof(double), num);           
					for(int i = 0; i < num; i++)
					{ 
						// tickprec is at least -1 here, so the digit count given to Math.Round is
						// 0 or more, and values from 14 up skip rounding, keeping it at most 14.
						if (round && tickprec < 14)
							ar[i] = Math.Round(smin + (i * unit), tickprec+1);
						else
							ar[i] = (smin + (i * unit));
					}
				}
			}
			catch{}
			return ar;
		}

		public static double[] getTickValuesLog(double smax, double smin)
		{
			double[] ar = new double[]{smax, smin};
			try
			{
				// Lists whole powers of ten inside the range: smin 3 and smax 2000 give 10, 100,
				// 1000. With none, num is 0 and the array is empty; a negative num makes creation
				// throw and the catch keeps {smax, smin}.
				int imin = (int)(System.Math.Ceiling(System.Math.Log10(smin))),
					imax = (int)(System.Math.Floor(System.Math.Log10(smax))),
					i, num = imax - imin + 1;

				ar = (double[])Array.CreateInstance(typeof(double), num);

				double val;
				for(i = imin; i <= imax; i++)
				{
					val = Math.Pow(10, i);
					ar[i - imin] = val;
				}
			}
			catch{}
			return ar;
		}

		public static double[] getTickValuesLog(double smax, double smin, double space)
		{
			double[] ret = null;
			try
			{
				// space is the multiplier step within each decade; capping at 10 leaves only the
				// 1× value, and zero or less returns null.
				if(space > 10)
					space = 10;
				if(space <= 0)
					return null;
				int imin = AsInt(Math.Floor(System.Math.Log10(smin))),
					imax = AsInt(Math.Ceiling(System.Math.Log10(smax))),
					k, num = AsInt((imax - imin + 2) * 20 / space);
				
				// ar is an upper-bound buffer, filled up to its length and trimmed to the count
				// used. Example smin 2, smax 50, space 3: multipliers 1, 4, 7 in the decades of 1,
				// 10 and 100 leave 4, 7, 10, 40.
				double[] ar = (double[])Array.CreateInstance(typeof(double), num);

				double val;
				num = 0;
				for(int i = imin; i <= imax; i++)
				{
					double div = Math.Pow(10, i);
					k = 0;
					for(k = 0; ((k * space) < 9) && (num < ar.Length); k++)
					{
						val = div * (1 +k * space);
						if(val >= smin && val <= smax)
						{
							ar[num] = val;
							num ++;
						}
					}
				}

				ret = (double[])Array.CreateInstance(typeof(double), num);
				Array.Copy(ar, 0, ret, 0, num);
			}
			catch{}
			return ret;
		}

		public static void MaximizeExtentsF(ref System.Drawing.RectangleF r1, ref System.Drawing.RectangleF r2)
		{
			// r1 grows in place to cover r2, which is left unchanged. Widening by the amount the
			// left edge moves keeps r1's right edge fixed for the next test: X 10 width 20 with r2
			// X 5 width 40 gives X 5 width 25, then width 40.
			if (r2.X < r1.X)
			{
				r1.Width += r1.X - r2.X;
				r1.X = r2.X;
			}
			if (r2.Right > r1.Right)
				r1.Width += r2.Right - r1.Right;
            
			if (r2.Y < r1.Y)
			{
				r1.Height += r1.Y - r2.Y;
				r1.Y = r2.Y;
			}
			if (r2.Bottom > r1.Bottom)
				r1.Height += r2.Bottom - r1.Bottom;
		}
		public static void MaximizeExtents(ref Rectangle r1, ref Rectangle r2)
		{
			if (r2.X < r1.X)
			{
				r1.Width += r1.X - r2.X;
				r1.X = r2.X;
			}
			if (r2.Right > r1.Right)
				r1.Width += r2.Right - r1.Right;

			if (r2.Y < r1.Y)
			{
				r1.Height += r1.Y - r2.Y;
				r1.Y = r2.Y;
			}
			if (r2.Bottom > r1.Bottom)
				r1.Height += r2.Bottom - r1.Bottom;
		}

		public static string FloatArrayToString(float[] fArray, char delim)
		{
			return FloatArrayToString(fArray, delim, "r");
		}

		public static string FloatArrayToString(float[] fArray, char delim, string fmt)
		{
			// Null or empty input gives an empty string; the "r" default and invariant culture
			// write round-trip text with a dot separator, so {1.5, 2} with ',' gives "1.5,2".
			System.Text.StringBuilder bld = new System.Text.StringBuilder();
			if(fArray != null && fArray.Length > 0)
			{
				int num = fArray.Length;
				bld.Append(fArray[0].ToString(
							fmt, System.Globalization.CultureInfo.InvariantCulture));
				for(int i = 1; i < num; i++)
				{
					bld.Append(delim);
					bld.Append(fArray[i].ToString(
							fmt, System.Globalization.CultureInfo.InvariantCulture));
				}
			}
			return bld.ToString();
		}

		public static float[] StringToFloatArray(string dataString, char delim)
		{
			float[] newArray = null;
			// Null or empty text returns null. A piece that fails to parse stays 0, so "1,x,3"
			// gives {1, 0, 3}.
			if(dataString != null && dataString.Length > 0)
			{
				string[] ar = dataString.Split(delim);
				int num = ar.Length;
				newArray = (float[])Array.CreateInstance(typeof(float), num);
				for(int i = 0; i < num; i++)
				{
					try
					{
						newArray[i] = float.Parse(ar[i], System.Globalization.CultureInfo.InvariantCulture);
					}catch{;}
				}
			}
			return newArray;
		}

		public static string DoubleArrayToString(double[] dArray, char delim)
		{
			return DoubleArrayToString(dArray, delim, "r");
		}

		public static string DoubleArrayToString(double[] dArray, char delim, string fmt)
		{
			System.Text.StringBuilder bld = new System.Text.StringBuilder();
			if(dArray != null && dArray.Length > 0)
			{
				int num = dArray.Length;
				bld.Append(dArray[0].ToString(
					fmt, System.Globalization.CultureInfo.InvariantCulture));
				for(int i = 1; i < num; i++)
				{
					bld.Append(delim);
					bld.Append(dArray[i].ToString(
						fmt, System.Globalization.CultureInfo.InvariantCulture));
				}
			}
			return bld.ToString();
		}
		
		public static double[] StringToDoubleArray(string dataString, char delim)
		{
			// Same rules as StringToFloatArray, parsing doubles.
			double[] newArray = null;
			if(dataString != null && dataString.Length > 0)
			{				
				string[] ar = dataString.Split(delim);
				int num = ar.Length;
				newArray = (double[])Array.CreateInstance(typeof(double), num);
				for(int i = 0; i < num; i++)
				{
					try
					{
						newArray[i] = double.Parse(ar[i], System.Globalization.CultureInfo.InvariantCulture);
					}catch {;}
				}
			}
			return newArray;
		}

		public static bool IsOnPolygon(int n, C1.Win.C1Chart.PointF[] points, float x, float y)
		{
			// c is the negated cross product of edge p[i]→p[i+1] with the vector to (x, y); the
			// test needs one sign on every edge, which matches containment for a convex outline.
			// Only consecutive entries form edges, so the outline closes only if the last entry
			// repeats the first.
			int iSign = 0;
			float c;
			for(int i = 0; i < n-1; i++)
			{
				c = (points[i].X * y) + (x*points[i+1].Y) +
					((points[i+1].X * points[i].Y) - (points[i+1].X * y) - (x*points[i].Y) -
					 (points[i].X * points[i+1].Y)); 
				if (i==0)
					iSign = Math.Sign(c);
				else if (iSign != Math.Sign(c)) 
					return false;
			}
			return true;
		}

		 public static double MinDistanceToSegment(double x1, double y1, double x2, double y2, double xp, double yp)
		{
			// Comparing with double.Epsilon is in effect an exact test for vertical and horizontal
			// segments. A foot of perpendicular inside the segment gives the perpendicular
			// distance; outside, the nearer endpoint's distance is used.
			double res = double.MaxValue, dx= 0, dy = 0; 
			if (Math.Abs(x2 - x1) < double.Epsilon) 
			{
				if (Math.Abs(y2 - y1) < double.Epsilon) 
				{
					dx = x1 - xp;
					dy = y1 - yp;
				}
				else 
				{
					dx = Math.Abs(x1 - xp);
					//perpendicular to segment
					if ( (y1 <= yp && yp <= y2) || (y1 >= yp && yp >= y2) ) 
						return dx;
					dy = Math.Abs(y1 - yp);
					double f = Math.Abs(y2 - yp);
					if (f < dy) 
						dy = f;
				}
			}
    		else if (Math.Abs(y2 - y1) < double.Epsilon) 
            {
				dy = Math.Abs(y1 - yp);
				//perpendicular to segment
				if ( (x1 <= xp && xp <= x2) || (x1 >= xp && xp >= x2) ) 
					return dy;

				dx = Math.Abs(x1 - xp);
				double f = Math.Abs(x2 - xp);
				if (f < dx) 
					dx = f;
			}
			else 
			{
				// Intersects the line y = kx + b with the perpendicular through the point. For
				// (0,0)–(4,4) and point (0,4): foot (2, 2), distance √8 ≈ 2.83.
				double k = (y2-y1)/(x2-x1);
				double b = y1 - k * x1;
				double kp = - 1/k;
				double bp = yp - kp *xp;
				double xx = (bp - b)/(k - kp);
				double yy = kp * xx + bp;
				
				// if perpendicular to segment
				if ( (x1 <= xx && xx <= x2) || (x1 >= xx && xx >= x2) ) 
				{
					dx = xx - xp;
					dy = yy - yp;
				}
				// distance to end points
				else 
				{
					dx = x1 -xp;
					dy = y1 - yp;
					double d1 = Math.Sqrt(dx * dx + dy * dy);
					dx = x2 -xp;
					dy = y2 - yp;
					double d2 = Math.Sqrt(dx * dx + dy * dy);
					if (d1 < d2) d2 = d1;
					return d2;

				}
			}
     		res = Math.Sqrt(dx * dx + dy * dy);
			return res;
		}
        
		public static Point[] PieToPolygon(Point center, double angle1, double angle2, int radius)
		{
			return PieToPolygon(center, angle1, angle2, radius, radius, 15);
		}
		public static Point[] PieToPolygon(Point center, double angle1, double angle2, int radius, int radiusy)
		{
			return PieToPolygon(center, angle1, angle2, radius, radiusy, 15);
		}
  		// minAngle of 15 gives 360 / 15 = 24 points in case of full circle 
		//if arc is less than minAngle only two points 
		public static Point[] PieToPolygon(Point center, double angle1, double angle2, int radius, int radiusy, int minAngle)
		{
			if (minAngle <= 0)
				throw new ArgumentException("Minimal angle should be positive");

			// A span that is a multiple of 360, including equal angles, becomes a full circle with
			// no centre point. shift counts slots beyond count: 2 for a slice, 1 for a circle.
			bool fullCircle = false;
			int shift = 2;
			// full circle
			if ( ((angle2 - angle1) % 360) == 0) 
			{
				angle1 = 0;
				angle2 = 360;
				fullCircle = true;
				shift = 1;
			}
			else if (angle2 < angle1) 
			{
				double t = angle2;
				angle2 = angle1;
				angle1 = t;
			}

			if (fullCircle == false)
				angle2 = angle1 + ((angle2 - angle1)%360);

			// For 30° to 90° with minAngle 15: count 5, 7 slots, step 12, centre then 30, 42, 54,
			// 66, 78, 90. A full circle gives count 25, 26 slots, step 14.4.
			int count = AsInt((angle2 - angle1) / minAngle + 1);
			if (count == 0)
				count = 1;

			Point[] res = (Point[])Array.CreateInstance(typeof(Point), count + shift);
			double step = (angle2 - angle1) / count;
		
			int index = 0;
			// add center point
			if (fullCircle ==false)
			{
				res[0] = center;
				index = 1;
			}
			if (radius != radiusy) 
			{
				// With unequal radii, each end is mapped to the ellipse parameter whose point lies
				// on the ray at that angle; the step is recomputed afterwards.
				double k = (double)radius / (double)radiusy;
				// convert Pye circle to the ellipsoid
				angle1 = convertAngle(angle1 * toRadian, k) * toDegree;
				angle2 = convertAngle(angle2 * toRadian, k) * toDegree;

				if (angle2 < angle1)
					angle2+= 360;

				step = (angle2 - angle1) / count;
			}
			for (double angle = angle1; angle <= angle2; angle= angle + step) 
			{
				if (index >= res.Length)
					break;
				res[index].X = center.X + CFTools.Round(radius * Math.Cos(angle * toRadian));
				res[index].Y = center.Y + CFTools.Round(radiusy * Math.Sin(angle * toRadian));
		
				index++;
			}
			// Accumulated floating error can end the loop one step short, so the last slot is then
			// set from angle2 exactly.
			if (index == res.Length - 1) 
			{
				res[index].X = center.X + CFTools.Round(radius * Math.Cos(angle2 * toRadian));
				res[index].Y = center.Y + CFTools.Round(radiusy * Math.Sin(angle2 * toRadian));
			}
			return res;
		}

		public static double toRadian = 0.017453292519943295; //System.Math.PI / 180.0;
		public static double toDegree = 57.29577951308232; //  180 / System.Math.PI;
		
		/// <summary>
		/// Normalises by whole turns; Atan only returns -π/2..π/2, so second and third quadrant
		/// angles get π added. Example 120° with k 2: atan(-3.464) is -73.9°, plus 180 gives
		/// 106.1°.
		/// </summary>
		private static double convertAngle(double angle, double k)
		{
			while (angle < 0)
				angle += 2 * System.Math.PI;
			while (angle > 2 * System.Math.PI)
				angle -= 2 * System.Math.PI;
			
			double angle1 = System.Math.Atan(k * System.Math.Tan(angle));
			
			if (angle > System.Math.PI / 2.0 &&
				angle <= 3.0 * System.Math.PI / 2.0)
				angle1 += System.Math.PI;

			if (angle1 < 0)
				angle1 += 2 *System.Math.PI;

			return angle1;
		}

		public static double AdjustToLimits(double val, double minv, double maxv)
		{
			// The lower bound is tested first, so if minv exceeds maxv a value below minv returns
			// minv.
			if(val < minv)
				return minv;
			if(val > maxv)
				return maxv;
			return val;
		}
		public static float AdjustToLimits(float val, float minv, float maxv)
		{
			if(val < minv)
				return minv;
			if(val > maxv)
				return maxv;
			return val;
		}
		public static System.Drawing.Font ClampFont(System.Drawing.Font font)
		{
			// A font above size 10000 becomes a new font of the same name and style at 10000 and
			// the argument is disposed, so callers must keep only the returned font.
			if (font != null && font.Size > 10000)
			{
				System.Drawing.Font clampedFont = new System.Drawing.Font(font.Name, 10000, font.Style);
				font.Dispose();
				font = clampedFont;
			}
			return font;
		}
	}
}
