/*
 * Keeps the legend's list of series entries, answers hit tests and rectangle queries on it, and
 * draws the small image beside each entry. GetSeriesInfo uses the base list if there is one;
 * otherwise it builds a c1SeriesList from every chart group, in group then series order, keeping
 * only series that are not excluded and have a legend entry. SetSeriesRect stores each entry's
 * on-screen rectangle, and SeriesFromCoord and RectFromSeries then scan those rectangles in list
 * order. DrawLegendImage finds its series from the entry string, which is either a plain label or
 * the label, a NUL and the series hash code, as built by GetLabelsUnique.
 */
using System;
using System.Drawing;
using System.Collections;
using C1.Win.C1ChartBase;

namespace C1.Win.C1Chart {
	/// <summary>
	/// Chart Legend
	/// </summary>
	internal class ChartLegend : baseChartLegend
	{
		public ChartLegend(baseChartStyle c1Style, C1Chart ctrl)
			: base(c1Style, ctrl)
		{
		}

		protected override IChartSeriesInfo GetSeriesInfo()
		{
			IChartSeriesInfo sil = base.GetSeriesInfo();
			if (sil == null)
			{
				sil = new c1SeriesList(((C1Chart)m_owner).ChartGroups.ChartGroupsCollection);
			}
			return sil;
		}

		private c1SeriesList getSeriesList()
		{
			return (c1SeriesList)GetSeriesInfo();
		}

		private ChartDataSeries getSeries(string sname)
		{
			c1SeriesList sil = getSeriesList();
			// Splitting on NUL turns "Sales\0123" into ["Sales", "123"]. A plain label gives one
			// fragment and matches the first series in the list with that label.
			string[] sfrags = sname.Split(new char[] { '\0' });
			foreach (c1SeriesList.serInfo si in sil)
			{
				if (si.series.Label == sfrags[0])
				{
					// The hash-code fragment tells apart series that share the same label.
					if (sfrags.Length == 1 || (sfrags.Length > 1 && sfrags[1] == si.series.GetHashCode().ToString()))
					{
						return si.series;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Translate the coordinates values into the group and series number they reference.
		/// </summary>
		/// <param name="XCoord">The x coordinate.</param>
		/// <param name="YCoord">The y coordinate.</param>
		/// <param name="GroupIndex">The first referenced series group.</param>
		/// <param name="SeriesIndex">The first referenced series in that group.</param>
		/// <returns>True if the coordinates reference series otherwise false.</returns>
		public bool SeriesFromCoord(int XCoord, int YCoord, ref int GroupIndex, ref int SeriesIndex)
		{
			// Both outputs are set to -1 first, so a point outside every rectangle returns false
			// with -1, -1. The first rectangle in list order that contains the point wins.
			bool ret = false;
			GroupIndex = -1;
			SeriesIndex = -1;
			c1SeriesList sil = getSeriesList();
			foreach (c1SeriesList.serInfo si in sil)
			{
				if (si.rect.Contains(XCoord, YCoord))
				{
					GroupIndex = si.groupIndex;
					SeriesIndex = si.seriesIndex;
					ret = true;
					break;
				}
			}
			return ret;
		}

		/// <summary>
		/// Returns the rectangle of a series.
		/// </summary>
		/// <param name="GroupIndex">The series' series group number.</param>
		/// <param name="SeriesIndex">The series number in its group.</param>
		/// <returns>A System.Drawing.Rectangle.</returns>
		public Rectangle RectFromSeries(int GroupIndex, int SeriesIndex)
		{
			// Stays Rectangle.Empty when no entry has this group and series pair, as for a series
			// left out of the list.
			Rectangle rect = Rectangle.Empty;
			c1SeriesList sil = getSeriesList();
			foreach (c1SeriesList.serInfo si in sil)
			{
				if (GroupIndex == si.groupIndex && SeriesIndex == si.seriesIndex)
				{
					rect = si.rect;
					break;
				}
			}
			return rect;
		}

		/// <remarks>
		/// Interface. Draws the series legend image for a given series index.
		/// </remarks>
		public override void DrawLegendImage(Graphics g, Rectangle r, String s, int si)
		{
			ChartDataSeries ser = getSeries(s);
			Chart2DTypeEnum ct = ser._group.ChartType;
			// 3D XY plots on a 3D plot area, and filled radar charts, are switched to Area so they
			// get the filled swatch instead of a line and symbol.
			if (ct == Chart2DTypeEnum.XYPlot)
			{
				if (ser._group.Is3DPlot && ser._group._chart._chartarea._plotarea.Is3DPlot)
				{
					ct = Chart2DTypeEnum.Area;
				}
			}
			else if ((ct == Chart2DTypeEnum.Radar) && (ser._group.Radar.Filled))
			{
				ct = Chart2DTypeEnum.Area;
			}
			switch (ct)
			{
				case Chart2DTypeEnum.XYPlot:
				case Chart2DTypeEnum.Polar:
				case Chart2DTypeEnum.Radar:
				case Chart2DTypeEnum.Bubble:
					{
						int inset = 3;
						CFPen pen = ser.LineStyle._createCFPen(ser._group._chart.m_osBmp);
						if (pen != null)
						{
							// Capping the width at 9 keeps a thick series line from flooding the
							// small image.
							if (pen.Width > 9) pen.Width = 9;
							Point p1 = new Point(r.X + inset, r.Y + r.Height / 2);
							Point p2 = new Point(r.X + r.Width - inset, r.Y + r.Height / 2);
							CFGraphics.DrawLine(g, pen, p1, p2);
						}

						// The symbol is 60% of the legend font size, so a 10 pt font gives a size
						// of 6.
						int sSize = asInt(Style.Font.Size * 0.6);
						baseSymbolDraw symdraw = new baseSymbolDraw((C1.Win.C1ChartBase.SymbolShapeEnum)ser.SymbolStyle.Shape,
							ser.SymbolStyle.Color, sSize);
						symdraw.Draw(g, new PointF(r.X + r.Width / 2, r.Y + r.Height / 2));
						symdraw.Dispose();

						if (pen != null)
						{
							pen.Dispose();
						}

					}
					break;
				case Chart2DTypeEnum.Pie:
				case Chart2DTypeEnum.Bar:
				case Chart2DTypeEnum.Area:
				case Chart2DTypeEnum.HiLo:
				case Chart2DTypeEnum.HiLoOpenClose:
					{
						// Shrinks the rectangle by a fifth of its size on each side, so 20x10
						// becomes 12x6.
						r.Inflate(-r.Width / 5, -r.Height / 5);

						SolidBrush ba = new SolidBrush(ser.LineStyle.Color);
						Pen pe = new Pen(m_ChartStyle.ForeColor);
						g.FillRectangle(ba, r);
						g.DrawRectangle(pe, r);

						pe.Dispose();
						ba.Dispose();
					}
					break;
				case Chart2DTypeEnum.Candle:
					{
						// draw line
						int inset = 3;
						CFPen pen = new CFPen(ser.LineStyle.Color, inset);
						Point p1 = new Point(r.X + inset, r.Y + r.Height / 2);
						Point p2 = new Point(r.X + r.Width - inset, r.Y + r.Height / 2);

						CFGraphics.DrawLine(g, pen, p1, p2);

						Color c1;
						Color c2;
						// The left half of the box is filled with c1 and the right half with c2.
						// When FillFalling is false the two colours are swapped.
						if (ser._group.HiLoData.FillTransparent)
						{
							c1 = ser._group._chart.ChartArea.PlotArea._plotarea.Style.BackColor;
						}
						else
						{
							c1 = ser.SymbolStyle.Color;
						}
						c2 = pen.Color;
						if (!ser._group.HiLoData.FillFalling)
						{
							Color ctmp = c1;
							c1 = c2;
							c2 = ctmp;
						}

						// draw rectangle
						r.Inflate(-r.Width / 4, -r.Height / 4);

						SolidBrush ba = new SolidBrush(c1);
						g.FillRectangle(ba, r);
						CFGraphics.DrawRectangle(g, pen, r.X, r.Y, r.Width, r.Height);
						// Moves to the right half: X advances by half the width and the width is
						// halved before the second fill.
						r.X += r.Width / 2;
						r.Width /= 2;

						ba.Color = c2;
						g.FillRectangle(ba, r);
						CFGraphics.DrawRectangle(g, pen, r.X, r.Y, r.Width, r.Height);

						ba.Dispose();
						pen.Dispose();
					}
					break;
			}
		} //DrawLegendImage

		internal class c1SeriesList : ArrayList, IChartSeriesInfo
		{
			internal class serInfo
			{
				internal int groupIndex;
				internal int seriesIndex;
				internal ChartDataSeries series;
				internal Rectangle rect = Rectangle.Empty;
				internal serInfo(int g, int s, ChartDataSeries ser)
				{
					groupIndex = g; seriesIndex = s; series = ser;
				}
			}

			/// <summary>
			/// Group and series indexes are stored as found in the source collections, so they stay
			/// valid even when excluded series leave gaps.
			/// </summary>
			public c1SeriesList(ChartGroupsCollection cgc)
			{
				// correspond to order shown in current legend
				int gc = cgc.Count;
				for (int g = 0; g < gc; ++g)
				{
					ChartDataSeriesCollection seriesList = cgc[g].ChartData.SeriesList;
					int ssc = seriesList.Count;
					for (int s = 0; s < ssc; ++s)
					{
						ChartDataSeries ser = seriesList[s];
						if (ser.Display != SeriesDisplayEnum.Exclude && ser.LegendEntry)
						{
							serInfo si = new serInfo(g, s, ser);
							this.Add(si);
						}
					}
				}
			}
			public string[] GetLabels()
			{
				int count = this.Count;
				String[] ss = new String[count];
				for (int i = 0; i < count; ++i)
				{
					ChartDataSeries ser = ((serInfo)this[i]).series;
					ss[i] = ser.Label;
				}
				return ss;
			}
			public string[] GetLabelsUnique()
			{
				int count = this.Count;
				String[] ss = new String[count];
				for (int i = 0; i < count; ++i)
				{
					ChartDataSeries ser = ((serInfo)this[i]).series;
					// The NUL separator is what getSeries splits on to recover the label and the
					// hash code.
					ss[i] = ser.Label + '\0' + ser.GetHashCode().ToString();
				}
				return ss;
			}
			public void SetSeriesRect(int series, Rectangle rect)
			{
				// An index outside the list makes the ArrayList indexer throw. The null check only
				// guards an element that is itself null.
				serInfo si = (serInfo)this[series];
				if (si != null)
				{
					si.rect = rect;
				}
			}

			public override int Count
			{
				get
				{
					return base.Count;
				}
			}
		} //c1SeriesList

	}//ChartLegend class
} //NameSpace
