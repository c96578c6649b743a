/*
 * Builds stacked chart series and splits point arrays at holes. interPolater sorts a series by X
 * and answers Y-at-X queries by linear or natural cubic spline interpolation. It uses a
 * forward-only cursor, so callers must call Restart before querying a lower X again. DataStacker
 * keeps the running total as an interPolater. Each StacksPoints call merges the new series' X
 * values with the base ones, adds step points where one series starts or ends at a nonzero Y, sums
 * both series at the remaining points, flags which result points belong to the new series, and
 * then replaces the base with the result. PointLists turns one point array into a list of PointD[]
 * runs by splitting at holes, dropping them or zeroing them, and can keep original indices and
 * per-point hole flags.
 */
using System;

namespace C1.Win.C1Chart
{
    //-----------------------------------
    #region -- interPolater --
    //-----------------------------------

    class interPolater
    {
        #region -- local class definition --
        //-----------------------------------------
        internal class cPointD : IComparable
        {
            public double X;
            public double Y;
            /// <summary>
            /// Original position in the input. Only the linear-mode constructors set it, so in
            /// cubic mode it is 0 for every point.
            /// </summary>
            int index;
            public cPointD(double x, double y)
            {
                X = x;
                Y = y;
            }
            public cPointD(double x, double y, int ind)
            {
                X = x;
                Y = y;
                index = ind;
            }
            public cPointD(PointD pd)
            {
                X = pd.X;
                Y = pd.Y;
            }
            public cPointD(PointD pd, int ind)
            {
                X = pd.X;
                Y = pd.Y;
                index = ind;
            }
            /// <summary>
            /// Orders by X. Among equal X, points with different indices keep their input order,
            /// and only points with the same index (as in cubic mode, where all are 0) fall back to
            /// comparing Y. Example in linear mode: (2,5) at index 3 sorts after (2,1) at index 1.
            /// </summary>
            public int CompareTo(object o)
            {
                int result = 0;
                cPointD pd = (cPointD)o;
                if (X < pd.X)
                    result = (-1);
                else if (X > pd.X)
                    result = 1;
                else
                {
                    if (index == pd.index)
                    {
                        if (Y < pd.Y)
                            result = (-1);
                        else if (Y > pd.Y)
                            result = 1;
                    }
                    else
                    {
                        if (index < pd.index)
                            result = (-1);
                        else if (index > pd.index)
                            result = 1;
                    }
                }

                return result;
            }
            public PointD getPointDData()
            {
                return new PointD(X, Y);
            }
        }
        #endregion

        // Data
        private int m_lo = -1;
        /// <summary>
        /// Input points sorted ascending by X in init; every lookup indexes this array.
        /// </summary>
        internal cPointD[] m_baseVal;
        /// <summary>
        /// Requested mode; init turns it off when X is not strictly monotonic.
        /// </summary>
        internal bool m_cubic;
        internal bool m_discontinuous;

        /// <summary>
        /// m_extrapolate is used only for linear interpolation.
        /// If true, linear interpolation will continue above the last data point (m_data[upper])
        /// and below the first data point (m_data[0]).
        /// If false, interpolations of X values above or below the range of points will
        /// return a Y value of zero.
        /// </summary>
        internal bool m_extrapolate = false;

        // Second derivatives
        internal double[] m_ypp;

        // Methods
        internal void init(PointD[] baseVals)
        {
            int nCount = baseVals.Length;
            int i = 0;

            m_baseVal = new cPointD[nCount];
            // Fewer than two points, or equal first two X values, count as discontinuous. The
            // short-circuit keeps baseVals[0] and [1] from being read when there are fewer than
            // two points.
            m_discontinuous = nCount <= 1 || baseVals[0].X == baseVals[1].X;
            if (!m_discontinuous)
            {
                i = 2;
                // Checks strict monotonicity in the direction set by the first pair. The loop
                // stops at the first pair that breaks it, so i reaches nCount only for fully
                // increasing or fully decreasing X. Example: X = 1,3,3 stops at i = 2 and marks
                // the series discontinuous.
                if (baseVals[0].X < baseVals[1].X)
                {
                    for (i = 2; i < nCount; i++)
                    {
                        if (baseVals[i - 1].X >= baseVals[i].X)
                            break;
                    }
                }
                else
                {
                    for (i = 2; i < nCount; i++)
                    {
                        if (baseVals[i - 1].X <= baseVals[i].X)
                            break;
                    }
                }
                m_discontinuous = i != nCount;
            }
            // A spline needs distinct, ordered X values, so repeated or back-and-forth X forces
            // linear mode.
            if (m_cubic && m_discontinuous)
                m_cubic = false;

            if (m_cubic)
            {
                for (i = 0; i < nCount; i++)
                {
                    m_baseVal[i] = new cPointD(baseVals[i]);
                }
            }
            else
            {
                // Linear mode stores the input position so that the sort keeps duplicate X values
                // in their original order.
                for (i = 0; i < nCount; i++)
                {
                    m_baseVal[i] = new cPointD(baseVals[i], i);
                }
            }

            // Strictly decreasing input still counts as continuous; the sort turns it ascending.
            Array.Sort(m_baseVal);
        }

        internal interPolater(PointD[] baseVals)
        {
            init(baseVals);
        }

        internal interPolater(PointD[] baseVals, bool cubic)
        {
            m_cubic = cubic;
            init(baseVals);
        }

        internal interPolater(PointD[] baseVals, bool cubic, bool extrapolate)
        {
            m_cubic = cubic;
            init(baseVals);
            // Assigned after init, which does not read it.
            m_extrapolate = extrapolate;
        }

        internal bool isCubic
        {
            get { return m_cubic; }
        }

        internal bool isDiscontinuous
        {
            get { return m_discontinuous; }
        }

        /// <summary>
        /// X values in sorted order, so ascending; StacksPoints merges on this.
        /// </summary>
        internal double[] getXValues()
        {
            int i;
            int nCount = m_baseVal.Length;
            double[] retVal = new double[nCount];
            for (i = 0; i < nCount; i++)
            {
                retVal[i] = m_baseVal[i].X;
            }

            return retVal;
        }
        /// <summary>
        /// Returns new PointD values built from the sorted points, so in ascending X rather than
        /// input order.
        /// </summary>
        internal PointD[] getPointDs()
        {
            int i;
            int nCount = m_baseVal.Length;
            PointD[] retVal = new PointD[nCount];
            for (i = 0; i < nCount; i++)
            {
                retVal[i] = m_baseVal[i].getPointDData();
            }

            return retVal;
        }
        /// <summary>
        /// Moves the shared cursor back before the first point so the next query may use any X.
        /// Both lookup methods only advance the cursor, so this is needed before querying an X
        /// lower than the previous one.
        /// </summary>
        internal void Restart()
        {
            m_lo = -1;
        }

        internal void Reset()
        {
            // Reset also drops the cached spline second derivatives, so the next cubic query
            // recomputes them from m_baseVal.
            m_lo = -1;
            m_ypp = null;
        }

        /// <summary>
        /// Line through p0 and p1 as y = m*x + b; p0 and p1 must have different X. Example: (0,0)
        /// and (2,4) give m = 2, b = 0.
        /// </summary>
        private void getSlopeIntercept(cPointD p0, cPointD p1, out double m, out double b)
        {
            m = (p1.Y - p0.Y) / (p1.X - p0.X);
            b = p0.Y - m * p0.X;
        }
      
        /// <summary>
        /// Piecewise-linear lookup that advances m_lo along the sorted points, so queries must come
        /// in ascending X between Restart calls. Example with (0,0),(2,4),(4,0): x=1 sets m_lo to 0
        /// and returns 2; x=3 then moves m_lo to 1 and uses the segment from (2,4) to (4,0), also
        /// giving 2.
        /// </summary>
        private double getLinearYofX(double x)
        {
            if (m_baseVal.Length > 0)
            {
                int n = m_baseVal.Length;

                // we need at least two points for linear interpolation!
                if (n < 2)
                    return 0;

                double m = 1, b = 0;

                // First query after Restart. An X below the first point returns 0, or the first
                // segment's line with m_extrapolate, and the cursor stays at -1.
                if (m_lo == -1)
                {
                    if (x <= m_baseVal[0].X)
                    {
                        if (x == m_baseVal[0].X)
                        {
                            m_lo = 0;
                            return m_baseVal[0].Y;
                        }
                        else if (m_extrapolate == false)
                            return 0;
                        else
                            getSlopeIntercept(m_baseVal[0], m_baseVal[1], out m, out b);
                    }
                    else
                        m_lo = 0;
                }

                if (m_lo >= 0)
                {
                    // Advances the cursor to the last point at or below x, but stops at n-2 so
                    // that m_lo and m_lo+1 always form a valid segment.
                    while (m_lo < n - 2 && m_baseVal[m_lo + 1].X <= x)
                    {
                        // An exact hit on the next point returns that point's Y at once, so with
                        // duplicate X the first of them answers. Near the end the loop instead
                        // finishes and the exact-match check below covers the hit.
                        if (x == m_baseVal[m_lo + 1].X)
                        {
                            if (m_lo < (n - 3) && x == m_baseVal[m_lo + 1].X)
                            {
                                m_lo += 1;
                                return m_baseVal[m_lo].Y;
                            }
                        }

                        m_lo += 1;
                    }
                    if (x == m_baseVal[m_lo].X)
                        return m_baseVal[m_lo].Y;

                    int i = m_lo;
                    // Past the last point: 0 without m_extrapolate, otherwise the line through the
                    // last two points.
                    if (i >= n - 2 && x > m_baseVal[n - 1].X)
                    {
                        if (!m_extrapolate)
                            return 0;
                        i = n - 2;
                    }
                    getSlopeIntercept(m_baseVal[i], m_baseVal[i + 1], out m, out b);
                }
                double y = m * x + b;
                return y;
            }
            return 0;
        }

        /// <summary>
        /// Cubic spline interpolation through the sorted points.
        /// </summary>
        private double getCubicYofX(double x)
        {
            int loc = 0;
            int i = 0;

            // Need 4 points for cubic interpolation. If there are fewer, use linear interpolation
            if (m_ypp == null && m_baseVal.Length > 0)
            {
                // Second derivatives are computed once and cached in m_ypp until Reset. With three
                // or fewer points every query takes the linear path instead.
                loc = m_baseVal.Length;
                if (loc <= 3)
                    return getLinearYofX(x);

                // Solves the tridiagonal system of a natural cubic spline. Second derivatives at
                // both ends are fixed at 0 (q[0], q[loc-1]). The forward sweep stores factors in q
                // and right-hand terms in t, and the loop below back-substitutes so q ends up
                // holding the second derivative at each point.
                double[] t = new double[loc - 1];
                double[] q = new double[loc];
                cPointD[] p = m_baseVal;
                t[0] = 0;
                q[0] = 0;
                q[loc - 1] = 0;
                for (i = 1; i < loc - 1; ++i)
                {
                    // g and k are the widths of the intervals left and right of point i, and h/g
                    // and l/k are their slopes. The change in slope over the combined width s
                    // drives the curvature at i.
                    double g = p[i].X - p[i - 1].X;
                    double h = p[i].Y - p[i - 1].Y;
                    double k = p[i + 1].X - p[i].X;
                    double l = p[i + 1].Y - p[i].Y;

                    double s = k + g;
                    double o = g / s;
                    double n = o * q[i - 1] + 2.0;
                    q[i] = (o - 1.0) / n;
                    t[i] = (6 * ((l / k) - (h / g)) / s - o * t[i - 1]) / n;
                }
                for (i = loc - 2; i >= 0; --i)
                    q[i] = q[i] * q[i + 1] + t[i];
                m_ypp = q;
                p = null;
                q = null;
            }

            if (m_ypp != null)
            {
                if (m_lo == -1)
                {
                    // Below the first point the spline is not used; the linear path returns 0 or
                    // extrapolates as configured.
                    if (x < m_baseVal[0].X)
                        return getLinearYofX(x);
                    m_lo = 0;
                }
                loc = m_baseVal.Length;
                // Moves the shared cursor forward to the interval holding x. At or past the last
                // point the linear path answers, returning the last Y on an exact hit.
                while (m_lo < loc - 1 && m_baseVal[m_lo + 1].X <= x)
                    m_lo += 1;
                if (m_lo >= loc - 1)
                    return getLinearYofX(x);
          
                // otherwise we have x >= p[lo][0], with both lo and hi well-defined and set reasonably.
                int hi;
                int lo;
                lo = m_lo;
                hi = m_lo + 1;
                double range;
                range = m_baseVal[hi].X - m_baseVal[lo].X;
                // a and b are the fractional distances of x from hi and lo and always sum to 1.
                // The cubic terms vanish at both ends, so the curve passes through each point.
                // Example: at an interval's midpoint a = b = 0.5 and the correction is
                // -0.375*(ypp[lo]+ypp[hi])*range*range/6.
                double a = ((m_baseVal[hi].X - x) / range);
                double b = ((x - m_baseVal[lo].X) / range);
                double y = a * m_baseVal[lo].Y + b * m_baseVal[hi].Y + ((a * a * a - a) * m_ypp[lo] + (b * b * b - b) * m_ypp[hi]) * (range * range) / 6.0;

                return y;
            }
            return 0;
        }

        public double YofX(double x)
        {
            double retVal;
            // Dispatches on the mode fixed by init. Both paths share the cursor, so the
            // ascending-X rule also holds for mixed calls.
            if (m_cubic)
                retVal = getCubicYofX(x);
            else
                retVal = getLinearYofX(x);

            return retVal;
        }

    }

    #endregion

    //=========================================

    #region -- DataStacker --
    //-----------------------------------------

    class DataStacker
    {

        // Data
        private interPolater m_baseVals;
        /// <summary>
        /// Cache of m_baseVals' sorted points, built on the first read of PointDs and cleared by
        /// StacksPoints.
        /// </summary>
        private PointD[] m_points;
        /// <summary>
        /// Copy taken by SavePoints, together with the cubic and discontinuity state at that
        /// moment.
        /// </summary>
        private PointD[] m_previousPoints;
        /// <summary>
        /// One flag per stacked point, true where the point is attributed to the most recently
        /// added series; null until computed.
        /// </summary>
        private bool[] m_newFlags;
        private bool m_cubic;
        /// <summary>
        /// Set when the newer or older series starts (m_extraLo) or ends (m_extraHi) beyond the
        /// other at a nonzero Y, so the sum needs an extra step point there.
        /// </summary>
        private bool m_extraLo;
        private bool m_extraHi;
        /// <summary>
        /// Once true it stays true, since StacksPoints only ORs more conditions into it.
        /// </summary>
        private bool m_discontinuous;
        private bool m_prevDiscontinuous;
        private bool m_prevCubic;

        public DataStacker()
        {
        }
        /// <summary>
        /// Starts the stack from one series; the interpolator turns cubic off when X values are not
        /// strictly monotonic.
        /// </summary>
        public DataStacker(PointD[] pf, bool cubic)
        {
            m_baseVals = new interPolater(pf, cubic);
            m_discontinuous = m_baseVals.isDiscontinuous;
            m_cubic = m_baseVals.isCubic;
        }
        public PointD[] PointDs
        {
            get
            {
                if (m_points == null && m_baseVals != null)
                    m_points = m_baseVals.getPointDs();

                return m_points;
            }
        }
        public PointD[] PreviousPointDs
        {
            get { return m_previousPoints; }
        }
        public bool PreviousDiscontinuous
        {
            get { return m_prevDiscontinuous; }
        }
        public bool PreviousCubic
        {
            get { return m_prevCubic; }
        }
        public bool[] getNewPntFlags()
        {
            // Without computed flags every point counts as new, so a stack built from one series
            // marks all its points.
            if (m_newFlags == null)
            {
                PointD[] pA = this.PointDs;
                if (pA != null)
                {
                    int l = pA.Length;
                    m_newFlags = new bool[l];
                    for (int i = 0; i < l; i++)
                        m_newFlags[i] = true;
                }
            }

            return m_newFlags;
        }
        public bool getNewFlag(int index)
        {
            // index refers to the stacked points; with no flags any index yields true.
            if (m_newFlags == null)
            {
                return true;
            }
            return m_newFlags[index];
        }
        public bool Discontinuous
        {
            get { return m_discontinuous; }
        }

        public void ReversePointOrder()
        {
            // Reverses the cached array in place. It works on the array built by PointDs, so
            // PointDs must have been read first, and the next StacksPoints drops the reversal by
            // clearing the cache.
            int l = m_points.Length;
            PointD pt;
            for (int i1 = 0, i2 = l - 1; i2 > i1; ++i1, --i2)
            {
                pt = m_points[i1];
                m_points[i1] = m_points[i2];
                m_points[i2] = pt;
            }
        }

        public void SavePoints()
        {
            // Copies the array, so a later in-place reversal of m_points leaves the saved order
            // unchanged. As with ReversePointOrder, PointDs must have been read first.
            m_previousPoints = (PointD[])m_points.Clone();
            m_prevCubic = m_cubic;
            m_prevDiscontinuous = m_discontinuous;
        }

        //-------------------------------------------

        public void StacksPoints(PointD[] newPoints, bool cubic)
        {
            StacksPoints(newPoints, cubic, null);
        }

        private bool getNewPntFlagFromPntFlagOff(bool defval, bool[] flags, int index)
        {
            // Returns false when the new point at this index is switched off in flags, otherwise
            // defval. index is the point's position in the sorted new series.
            if (flags != null && flags[index] == true) // true means we DON'T want to markers... only exception is if default is false and there is no list (unleass parent thinks diff)
                return false;
            return defval;
        }

        public void StacksPoints(PointD[] newPoints, bool cubic, bool[] newPntsOff)
        {
            // interpolater over the new points
            interPolater zeroVals;
            // arrays of the XValues of the base points and of the new points
            double[] baseX;
            double[] zeroX;
            // lenghts of above
            int zeroCount, baseCount;
            // various index pointers for below
            int z, b, n;

            // Adds newPoints on top of the current stack. The result has a point at every X of
            // either series, plus a duplicated X wherever a series starts or ends at a nonzero Y,
            // so the outline steps vertically there.
            if (m_baseVals != null)
            {
                // clear the local cache so it gets rebuilt when needed;
                m_points = null;
                // Drops the cached point array so PointDs rebuilds it from the new stack.
                m_newFlags = null;

                // create a new one for the new points (sorted)
                zeroVals = new interPolater(newPoints, cubic);

                z = 0; b = 0; n = 0;
                // compare each X value of each array until 1) we hit the end of either, and 2) we reach a point where the arrays match in value.
                zeroX = zeroVals.getXValues();
                baseX = m_baseVals.getXValues();
                zeroCount = zeroX.Length;
                baseCount = baseX.Length;
                // A low-end step is needed when the series that starts later begins at a nonzero
                // Y; there the outline jumps from the earlier series alone to the sum.
                if (baseCount > 0 && zeroCount > 0)
                    m_extraLo = ((zeroX[0] < baseX[0]) && m_baseVals.m_baseVal[0].Y != 0 || (baseX[0] < zeroX[0])
                            && (zeroVals.m_baseVal[0].Y != 0));
                else
                    m_extraLo = false;
                // Likewise at the high end, when the series that ends earlier ends at a nonzero Y.
                if (baseCount > 0 && zeroCount > 0)
                    m_extraHi = (zeroX[zeroCount - 1] > baseX[baseCount - 1]) && m_baseVals.m_baseVal[baseCount - 1].Y != 0 || (baseX[baseCount - 1] > zeroX[zeroCount - 1])
                            && (zeroVals.m_baseVal[zeroCount - 1].Y != 0);
                else
                    m_extraHi = false;

                // Steps and non-monotonic X rule out a spline for the stacked result.
                m_discontinuous = m_discontinuous || m_extraLo || m_extraHi || zeroVals.isDiscontinuous;
                cubic = cubic && !m_discontinuous;
                m_cubic = cubic;

                // Counts X values present in both sorted arrays by walking them in step, as in a
                // merge.
                while ((z < zeroCount) && (b < baseCount))
                {
                    if (zeroX[z] < baseX[b])
                        z = z + 1;
                    else if (zeroX[z] > baseX[b])
                        b = b + 1;
                    else
                    {
                        z = z + 1;
                        b = b + 1;
                        n = n + 1;
                    }
                }
                // Union size plus one duplicate X per step. Example: base X 0,2 and new X 1,3
                // share no X, so n = 2 + 2 - 0 = 4; with both extra flags set this becomes 6.
                n = zeroCount + baseCount - n;
                if (m_extraLo)
                    n = n + 1;
                if (m_extraHi)
                    n = n + 1;
                // we now have n equal to the number of points in the combined X[], that is, the inclusive union of X[] and zeroX[]
                newPoints = new PointD[n];

                // Flags start false; the passes below set them per point.
                m_newFlags = new bool[newPoints.Length];
                m_newFlags.Initialize();

                b = 0;
                z = 0;
                n = 0;

                // Low-end step. Copies the points of the earlier-starting series below the other's
                // first X, with that series' own Y. It then adds one point at the other's first X
                // carrying the earlier series alone, and the main loop adds the same X again with
                // the summed value.
                if (m_extraLo)
                {
                    if (zeroX[0] < baseX[0])
                    {
                        while (z < zeroCount)
                        {
                            if (zeroX[z] < baseX[0])
                            {
                                m_newFlags[n] = getNewPntFlagFromPntFlagOff(true, newPntsOff, z);
                                newPoints[n] = new PointD(zeroX[z], zeroVals.m_baseVal[z].Y);
                                n++;
                                z++;
                            }
                            else if (zeroX[z] == baseX[0])
                            {
                                m_newFlags[n] = false;
                                newPoints[n] = new PointD(zeroX[z], zeroVals.m_baseVal[z].Y);
                                n++;
                                break;
                            }
                            else
                            {
                                m_newFlags[n] = false;
                                newPoints[n] = new PointD(baseX[0], zeroVals.YofX(baseX[0]));
                                n++;
                                // The interpolation advanced the cursor; Restart lets the final
                                // pass query from the lowest X again.
                                zeroVals.Restart();
                                break;
                            }
                        }
                    }
                    else
                    {
                        while (b < baseCount)
                        {
                            if (baseX[b] < zeroX[0])
                            {
                                m_newFlags[n] = false;
                                newPoints[n] = new PointD(baseX[b], m_baseVals.m_baseVal[b].Y);
                                n++;
                                b++;
                            }
                            else if (baseX[b] == zeroX[0])
                            {
                                m_newFlags[n] = false;
                                newPoints[n] = new PointD(baseX[b], m_baseVals.m_baseVal[b].Y);
                                n++;
                                break;
                            }
                            else
                            {
                                m_newFlags[n] = false;
                                newPoints[n] = new PointD(zeroX[0], m_baseVals.YofX(zeroX[0]));
                                n++;
                                m_baseVals.Restart();
                                break;
                            }
                        }
                    }
                    m_extraLo = false;
                }

                // Merged points get only their X here; their Y stays as taken from PointD.nopointd
                // until the final pass.
                PointD newPD = PointD.nopointd;
                while ((z < zeroCount) && (b < baseCount))
                {
                    PointD tempPD = newPD;
                    bool bVal = true;
                    if (zeroX[z] < baseX[b])
                    {
                        // X only in the new series: flagged as new unless newPntsOff switches it
                        // off.
                        bVal = getNewPntFlagFromPntFlagOff(true, newPntsOff, z);
                        tempPD.X = zeroX[z];
                        z++;
                    }
                    else if (zeroX[z] > baseX[b])
                    {
                        tempPD.X = baseX[b];
                        // X only in the base: flagged only as the upper point of a vertical step
                        // already in the base, that is, the second of two equal X values whose Y
                        // rises.
                        bVal = m_discontinuous && b > 0 && (baseX[b - 1] == baseX[b]) && m_baseVals.m_baseVal[b - 1].Y < m_baseVals.m_baseVal[b].Y;
                        b++;
                    }
                    else
                    {
                        tempPD.X = zeroX[z];
                        // Shared X: flagged as new unless switched off, or unless the base steps
                        // upward at this X, in which case the following base-only point at the
                        // same X takes the flag.
                        bVal = getNewPntFlagFromPntFlagOff(true, newPntsOff, z);
                        if (bVal && m_discontinuous && b < baseCount - 1 && baseX[b + 1] == baseX[b] && m_baseVals.m_baseVal[b].Y < m_baseVals.m_baseVal[b + 1].Y)
                            bVal = false;
                        z++;
                        b++;
                    }
                    m_newFlags[n] = bVal;
                    newPoints[n] = tempPD;
                    n++;
                }
                if (z < zeroCount)
                {
                    // The new series extends past the base. At a high-end step, a point at the
                    // base's last X carries the new series alone, next to the summed point the
                    // loop wrote. The remaining new points keep their own Y.
                    if (m_extraHi)
                    {
                        double xval = baseX[baseCount - 1];
                        m_newFlags[n] = false;
                        newPoints[n] = new PointD(xval, zeroVals.YofX(xval));
                        n++;
                        zeroVals.Restart();
                        m_extraHi = false;
                    }
                    while (z < zeroCount)
                    {
                        m_newFlags[n] = getNewPntFlagFromPntFlagOff(true, newPntsOff, z);
                        newPoints[n] = zeroVals.m_baseVal[z].getPointDData();
                        n++;
                        z++;
                    }
                }
                if (b < baseCount)
                {
                    // The base extends past the new series: same step at the new series' last X
                    // using the base alone. The remaining base points are copied and never flagged
                    // as new.
                    if (m_extraHi)
                    {
                        double xval = zeroX[zeroCount - 1];
                        m_newFlags[n] = false;
                        newPoints[n] = new PointD(xval, m_baseVals.YofX(xval));
                        n++;
                        m_baseVals.Restart();
                        m_extraHi = false;
                    }
                    while (b < baseCount)
                    {
                        m_newFlags[n] = false;
                        newPoints[n] = m_baseVals.m_baseVal[b].getPointDData();
                        n++;
                        b++;
                    }
                }
                // If fewer points were written than counted, the next slot gets a copy of the last
                // written point.
                if (n < newPoints.Length)
                    if (n > 0)
                        newPoints[n] = newPoints[n - 1];

                // Final pass: each point still holding a NaN Y becomes the sum of both series at
                // its X. Points are visited in ascending X, which suits the forward-only cursors
                // reset above.
                n = newPoints.Length;
                for (z = 0; z < n; z++) 
                {
                    double xval = newPoints[z].X;
                    if (double.IsNaN(newPoints[z].Y))
                    {
                        newPoints[z].Y = m_baseVals.YofX(xval) + zeroVals.YofX(xval);
                    }
                }
            }
            else if(newPntsOff != null)
            {
                // First series with no base: flags are the inverse of newPntsOff, and points
                // beyond its length stay false.
                m_newFlags = new bool[newPoints.Length];
                m_newFlags.Initialize();
                for (int i = 0; i < newPoints.Length; ++i)
                {
                    if (i < newPntsOff.Length)
                        m_newFlags[i] = !newPntsOff[i];
                }

            }

            // create a new one
                m_baseVals = new interPolater(newPoints, cubic);
                // The stacked points become the base for the next call. Duplicated step X values
                // make this interpolator discontinuous and therefore linear.
                m_cubic = m_baseVals.isCubic;
                m_discontinuous = m_discontinuous || m_baseVals.isDiscontinuous;
        }
    }

    #endregion

    //=========================================

    #region -- PointLists --
    //-----------------------------------------

    internal class PointLists : System.Collections.ArrayList
    {

        /// <summary>
        /// A coordinate equal to this value counts as a hole, in addition to NaN and infinities.
        /// </summary>
        private double m_hole = double.NaN;

        /// <summary>
        /// When set, holes are dropped into one list instead of splitting the points.
        /// </summary>
        private bool m_excludeHoles;
        /// <summary>
        /// Like m_excludeHoles, but a point whose only hole is Y is kept, with Y set to 0.
        /// </summary>
        private bool m_zeroHolesEx;
        /// <summary>
        /// When splitting, a point whose only hole is Y stays in its run, with Y set to 0.
        /// </summary>
        private bool m_zeroHoles;
        /// <summary>
        /// One int[] per list holding each point's position in m_refPoints; null unless WithIndex.
        /// </summary>
        private System.Collections.ArrayList m_indices;
        /// <summary>
        /// One bool[] per list marking points whose Y was zeroed; null unless FlagHoles.
        /// </summary>
        private System.Collections.ArrayList m_holeFlags;
        private PointD[] m_refPoints;

        /// <summary>
        /// Example with m_hole = -1: NaN, either infinity and -1 are holes. With m_hole NaN only
        /// NaN and infinities are, since NaN never compares equal.
        /// </summary>
        internal bool isHole(double x)
        {
            return double.IsNaN(x) || double.IsInfinity(x) || x == m_hole;
        }

        internal bool WithIndex
        {
            get { return (m_indices != null); }
            // Turning it off discards indices already collected; indices are recorded only for
            // lists built while it is on.
            set
            {
                if (value && m_indices == null)
                    m_indices = new System.Collections.ArrayList();
                else if (!value && m_indices != null)
                    m_indices = null;
            }
        }
        internal bool FlagHoles
        {
            get { return (m_holeFlags != null); }
            set
            {
                if (value && m_holeFlags == null)
                    m_holeFlags = new System.Collections.ArrayList();
                else if (!value && m_holeFlags != null)
                    m_holeFlags = null;
            }
        }

        /// <summary>
        /// Hides the ArrayList indexer to return each list as a PointD[].
        /// </summary>
        public new PointD[] this[int index]
        {
            get
            {
                return (PointD[])((System.Collections.ArrayList)this)[index];
            }
        }
 
        /// <summary>
        /// Adds points ista to iend-1 as a new list. With m_zeroHoles a hole Y is replaced by 0 and
        /// flagged when FlagHoles is on.
        /// </summary>
        internal void _addPList(int ista, int iend, PointD[] pts)
        {
            int l = iend - ista;
            PointD[] retVal = new PointD[l];
            bool[] holeFlags = null;
            if (m_holeFlags != null)
            {
                holeFlags = new bool[l];
                holeFlags.Initialize();
            }
            
            if (WithIndex)
            {
                int[] inds = new int[l];
                for (int i = 0; i < l; ++i)
                {
                    inds[i] = ista + i;
                    retVal[i] = pts[ista + i];
                    if (m_zeroHoles && isHole(retVal[i].Y))
                    {
                        retVal[i].Y = 0.0;
                        if (holeFlags != null)
                            holeFlags[i] = true;
                    }
                }
                // The index array is added alongside the list, so m_indices and this collection
                // stay parallel.
                m_indices.Add(inds);
            }
            else
            {
                for (int i = 0; i < l; ++i)
                {
                    retVal[i] = pts[ista + i];
                    if (m_zeroHoles && isHole(retVal[i].Y))
                    {
                        retVal[i].Y = 0.0;
                        if (holeFlags != null)
                            holeFlags[i] = true;
                    }
                }
            }
            this.Add(retVal);
            if (m_holeFlags != null)
                m_holeFlags.Add(holeFlags);
        }

        /// <summary>
        /// Builds lists from m_refPoints according to the hole options. It appends without
        /// clearing, so each call adds another set of lists. The (hole, points) constructor does
        /// not call it, which lets options be set first.
        /// </summary>
        internal void makeLists()
        {
            if (m_refPoints == null)
                return;
            PointD[] points = m_refPoints;
            int l = points.Length;
            int istart = 0;

            if (l == 0)
                return;

            // Single-list mode: a hole X always drops the point, and a hole Y drops it unless
            // m_zeroHolesEx keeps it with Y 0. The first loop counts survivors so the arrays are
            // sized exactly.
            if (m_excludeHoles || m_zeroHolesEx)
            {
                int newlen = l;
                int oldlen = l;
                for (int i = 0; i < oldlen; ++i)
                    if(isHole(points[i].X) || !m_zeroHolesEx && isHole(points[i].Y) )
                        newlen--;
                
                PointD[] retVal = new PointD[newlen];
                int newi = 0;
                bool[] holeFlags = null;
                if (m_holeFlags != null)
                {
                    holeFlags = new bool[newlen];
                    holeFlags.Initialize();
                }
                if (WithIndex)
                {
                    int[] oldinds = new int[newlen];
                    for (int i = 0; i < oldlen; ++i)
                        if (!isHole(points[i].X) && (m_zeroHolesEx || !isHole(points[i].Y)))
                        {
                            oldinds[newi] = i;
                            retVal[newi] = points[i];
                            if (m_zeroHolesEx && isHole(retVal[newi].Y))
                            {
                                retVal[newi].Y = 0.0;
                                if (holeFlags != null)
                                    holeFlags[newi] = true;
                            }
                            ++newi;
                        }
                    m_indices.Add(oldinds);
                }
                else
                    for (int i = 0; i < oldlen; ++i)
                        if (!isHole( points[i].X) && (m_zeroHolesEx || !isHole(points[i].Y)))
                        {
                            retVal[newi] = points[i];
                            if (m_zeroHolesEx && isHole(retVal[newi].Y))
                            {
                                retVal[newi].Y = 0.0;
                                if (holeFlags != null)
                                    holeFlags[newi] = true;
                            }
                            ++newi;
                        }

                this.Add(retVal);
                if (m_holeFlags != null)
                    m_holeFlags.Add(holeFlags);
            }
            else
            {
                // Split mode: each hole X, or a hole Y unless m_zeroHoles, ends the current run.
                // Example: Y = 1, NaN, 2, 3, NaN gives runs [0] and [2,3]. Leading or consecutive
                // holes only move istart forward, so no empty lists are made.
                int i;
                for (i = 0; i < l; ++i)
                {
                    if (isHole(points[i].X) || isHole(points[i].Y) && !m_zeroHoles)
                    {
                        if (i <= istart)
                            ++istart;
                        else if (i > istart)
                        {
                            _addPList(istart, i, points);
                            istart = i + 1;
                        }
                    }
                }
                // add the last pointlist
                if (i > istart && istart < l)
                {
                    _addPList(istart, i, points);
                }
            }
        }

        internal PointLists(double hole, PointD[] points)
        {
            m_hole = hole;
            m_refPoints = points;
        }
        internal PointLists(double hole, PointD[] points, bool excludeHoles)
        {
            m_hole = hole;
            m_refPoints = points;
            m_excludeHoles = excludeHoles;
            makeLists();
        }
        internal PointLists(double hole, PointD[] points, bool excludeHoles, bool saveIndices)
        {
            m_hole = hole;
            m_refPoints = points;
            m_excludeHoles = excludeHoles;
            // saveIndices sets WithIndex before the lists are built.
            if (saveIndices)
                m_indices = new System.Collections.ArrayList();
            else
                m_indices = null;
            makeLists();
        }

        internal int[] getDataIndices(PointD[] pa)
        {
            // Finds pa among the stored lists and returns its original-position array. Arrays
            // compare by reference, so pa must be a list from this collection, and WithIndex must
            // be on.
            int i = this.IndexOf(pa);
            int[] retVal = (int[])m_indices[i];
            return retVal;
        }

        internal int getDataIndex(PointD[] pa, int offset)
        {
            // Maps position offset within list pa back to its position in the source points.
            int[] idxs = getDataIndices(pa);
            return idxs[offset];
        }

        internal bool[] getHoleFlags(int index)
        {
            // index is the list's position in this collection; returns null when FlagHoles is off.
            if (m_holeFlags != null)
                return (bool[])m_holeFlags[index];

            return null;
        }

        internal bool ExcludeHoles
        {
            // The option setters only affect later makeLists calls; existing lists are not
            // rebuilt.
            get { return m_excludeHoles; }
            set { m_excludeHoles = value; }
        }

        internal bool ZeroHoles
        {
            get { return m_zeroHoles; }
            set { m_zeroHoles = value; }
        }

        internal bool ZeroHolesEx
        {
            get { return m_zeroHolesEx; }
            set { m_zeroHolesEx = value; }
        }

        internal double Hole
        {
            get { return m_hole; }
            set { m_hole = value; }
        }
    }

    #endregion
}
