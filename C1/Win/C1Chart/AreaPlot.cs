/*
 * Fills the area under each visible series of a chart group, either flat in 2D or as depth-offset
 * slabs in a 3D view. DrawData turns each series into point lists split at holes, with optional
 * log transform and optional stacking through a DataStacker. In 2D each list becomes a polygon
 * closed down to the baseline, or back along the previous stacked layer, and is filled at once. In
 * 3D the lists are kept per series and drawn in a second pass: a floor plane, a top surface
 * through drawLines3D, optional base planes from splitZeros, the front face and an end cap. The
 * xyCache placed on the group collects stacked points and the 3D polygons, and middlebaseline must
 * be set by DrawData before splitZeros reads it.
 */
using System;
using System.Drawing;
using System.Collections;
using C1.Win.C1Chart;
using C1.Win.C1ChartBase;

namespace C1.Win.C1Chart
{
	/// <summary>
	/// Area renderer for one chart group; the plot area, group, clipping limits and 3D helpers come
	/// from c1DataDraw.
	/// </summary>
	internal class AreaPlot : c1DataDraw
	{
		public AreaPlot(ChartPlot plotarea, ChartGroup group)
			: base(plotarea, group)
		{
		}

		/// <summary>
		/// Returns a new array holding fpts followed by newpts, for example 3 points plus 3 closure
		/// points gives 6; neither input is modified.
		/// </summary>
		private PointF[] addPoints (PointF[] fpts, PointF[] newpts)
		{
			PointF[] temp = new PointF[fpts.Length + newpts.Length];
			if (fpts == null)
			{
				Array.Copy(newpts,0,temp,0,newpts.Length);
			}
			else
			{
				Array.Copy(fpts,0,temp,0,fpts.Length);
				Array.Copy(newpts,0,temp,fpts.Length,newpts.Length);
			}
			return temp;
		}

		/// <summary>
		/// Closes an open outline down to the baseline by appending the last data point, the point
		/// below it on the baseline, and the baseline point under the first X. For example, dpts
		/// (1,5),(2,7),(3,4) with baseline 0 appends (3,4),(3,0),(1,0) in pixel space. With fewer
		/// than two points fpts comes back unchanged.
		/// </summary>
		private PointF[] addClosurePoints(PointF[] fpts, double baseline, PointD[] dpts, MatrixD mat)
		{
			if (dpts.Length > 1)
			{
				PointD[] ddpts = new PointD[3];
				ddpts[0] = new PointD(0,0);
				ddpts[1] = new PointD(0,baseline);
				ddpts[2] = new PointD(0,baseline);
				
				// Replaces the whole first entry, but the baseline Y set on entries 1 and 2 is
				// kept; only their X values are overwritten below.
				ddpts[0]   = dpts[dpts.Length-1];
				ddpts[1].X = ddpts[0].X;
				ddpts[2].X = dpts[0].X;

				PointF[] ftemp = mat.TransformDPointsToFPoints(ddpts);
				return addPoints(fpts, ftemp);
			}
			return fpts;

		}

		/// <summary>
		/// Stacked variant: closes the current layer back along the previous layer's outline
		/// instead of the baseline, so each band fills only the space between the two layers.
		/// Without a stacker it defers to the plain baseline closure.
		/// </summary>
		private PointF[] addClosurePoints(PointF[] fpts, double baseline, PointD[] dpts, DataStacker dataStack, MatrixD mat)
		{
			if (dataStack == null)
			{
				return addClosurePoints(fpts, baseline, dpts, mat);
			}

			// The previous layer is walked from preds[0] to preds[m-1], so it runs in the opposite
			// X direction to the current layer and the polygon stays closed.
			PointD[] preds = dataStack.PreviousPointDs;
			
			PointF[] retpts = fpts;
			if (preds == null)
			{
				retpts = addClosurePoints(fpts, baseline, dpts, mat);
			}
			else
			{
				int l=dpts.Length;
				int m=preds.Length;
				// When the current layer ends right of where the previous one starts, a detour
				// along the baseline bridges the gap before the previous outline is followed.
				if (l > 1 && dpts[l-1].X > preds[0].X)
				{
					PointD[] ddpts = new PointD[3];
					ddpts[0] = new PointD(dpts[l-1].X, baseline);
					ddpts[1] = new PointD(preds[0].X, baseline);
					ddpts[2] = preds[0];
					retpts = addPoints(retpts,mat.TransformDPointsToFPoints(ddpts));
				}
			
				retpts = addPoints(retpts,mat.TransformDPointsToFPoints(preds));
				// Same bridge on the other side, when the current layer starts left of where the
				// previous one ends.
				if (m > 1 && dpts[0].X < preds[m-1].X)
				{
					PointD[] ddpts = new PointD[3];
					ddpts[0] = new PointD(preds[m-1].X,baseline);
					ddpts[1] = new PointD(dpts[0].X,   baseline);
					ddpts[2] = dpts[0];
					retpts = addPoints(retpts, mat.TransformDPointsToFPoints(ddpts));
				}
			}
			
			// Runs on every call that has a stacker, even with no previous layer, so the stacker
			// state is updated for the next series in the loop.
			dataStack.ReversePointOrder();
			dataStack.SavePoints();
			return retpts;
		}

		/// <summary>
		/// Draws all series of the group into the clipped plot rectangle and rebuilds the group's
		/// plot cache. The first pass prepares point lists, filling 2D areas immediately; the
		/// second pass, run only in 3D, draws the stored lists with per-series depth offsets.
		/// </summary>
		public override void DrawData(Graphics g, Rectangle r)
		{
			// The old cache is dropped first so it is cleared even when the plot area is hidden.
			m_group._plotCache = null;
			if (m_plotarea.Visible)
			{
				bool isView3d = m_plotarea.m_view3d.Is3D && m_group.Use3D;
				Rectangle rr = _chartarea.adjustedRect(m_plotarea._rect);
				// Widening the clip by one pixel on each side keeps outlines on the plot edge from
				// being cut off.
				rr.Inflate(1,1);
				Region oldClip = g.Clip;
				g.SetClip(rr);
			
				ChartData cd = m_group.ChartData;
			
				ChartAxis axx = _chartarea.AxisX;
				ChartAxis axy;
				if (m_group.DrawingOrder == 0)
				{
					axy = _chartarea.AxisY;
				}
				else
				{
					axy = _chartarea.AxisY2;
				}

				double axzeroy = 0;
				// The baseline is 0 when the Y axis crosses zero; if min and max share a sign, the
				// area is closed to axis minimum instead, for example min 10 and max 50 gives a
				// baseline of 10.
				if (Math.Sign(axy.Min) == Math.Sign(axy.Max))
				{
					axzeroy = axy.Min;
				}
			
				bool xlog = axx.IsLogarithmic;
				bool ylog = axy.IsLogarithmic;
				
				if (ylog)
				{
					// For a log axis the baseline is moved into log space; a baseline of 0 is left
					// unchanged.
					if (axzeroy > 0)
					{
						axzeroy = Math.Log10(axzeroy);
					}
				}

				xyCache xcache = new xyCache(m_plotarea, m_group);
				m_group._plotCache = xcache;

				int cnt = cd.SeriesList.Count;
				if (cnt > 0)
				{
					double xsc = axx.Scaling;
					double ysc = axy.Scaling;
					double xtr = axx.Translation;
					double ytr = axy.Translation;
					xcache.setScaling(_inverted, xsc, ysc, xtr, ytr);
				
					// One data-to-pixel matrix serves every series and is disposed only after both
					// passes.
					MatrixD mat = getNewMatrixD(xsc,ysc,xtr,ytr);
					DataStacker dataStack = null;
					if (m_group.Stacked)
					{
						dataStack = new DataStacker();
					}

					int xcnt = cd.SeriesList.Count;
					PointLists[] fullpl = null;
					// fullpl is indexed by the series' position in SeriesList, so excluded or
					// skipped series leave null entries that the 3D pass tests for.
					if (isView3d)
					{
						fullpl = new PointLists[xcnt];
					}
				
					int cntser = -1;

					int i = 0;
					foreach (ChartDataSeries cds in cd.SeriesList)
					{
						cntser++;
						if (cds.PointData.Length > 0)
						{
							if (cds.Display == SeriesDisplayEnum.Show || cds.Display == SeriesDisplayEnum.ExcludeHoles)
							{
								// Series lying wholly left or right of the X axis range are
								// skipped.
								if (!(cds.MaxX < axx.Min) && !(cds.MinX > axx.Max))
								{
									FitTypeEnum yft = cds.FitType;
									// Bezier fits are not drawn when stacking.
									if (dataStack == null || yft != FitTypeEnum.Beziers)
									{
										PointD[] ydpts = null;
										if (isView3d)
										{
											// The 3D pass reads the first and last entries of each
											// list as the X extent of the slab, which relies on
											// this X-sorted copy.
											ydpts = cds.PointData.CopyDataOutPDXSorted();
										}
										else
										{
											ydpts = cds.PointData.CopyDataOutPD();
										}

										if (xlog || ylog)
										{
											if (dataStack == null)
											{
												ydpts = LogTransform(ydpts, cd.Hole, xlog, ylog);
											}
											else
											{
												// With stacking the values are only prepared here;
												// the log transform is applied after stacking so
												// sums are formed on raw values.
												ydpts = LogPrepare(ydpts, cd.Hole, xlog, ylog);
											}
										}

										PointLists ypl = new PointLists(cd.Hole,ydpts);
										ypl.ExcludeHoles = (cds.Display == SeriesDisplayEnum.ExcludeHoles);

										if (dataStack != null)
										{
											ypl.ZeroHolesEx = true;
											ypl.makeLists();
											bool save_exclude = ypl.ExcludeHoles;
											if (ypl.Count > 0)
											{
												// Only the first list of a stacked series is added
												// to the stack; the lists are then rebuilt from the
												// stacker's accumulated points.
												dataStack.StacksPoints(ypl[0],(yft == FitTypeEnum.Spline));
											}
											if (dataStack.Discontinuous)
											{
												yft = FitTypeEnum.Line;
											}
															
											if (xlog || ylog)
											{
												ydpts = LogTransform(dataStack.PointDs, axzeroy, xlog, ylog);
											}
											else
											{
												ydpts = dataStack.PointDs;
											}
											ypl = new PointLists(cd.Hole,ydpts);
											ypl.ExcludeHoles = save_exclude;
										}

										// makeLists splits the points into runs separated by
										// holes; each run is filled as its own polygon below.
										ypl.makeLists();
										if (isView3d)
										{
											fullpl[cntser] = ypl;
										}
								
										Brush linebrush = new SolidBrush(cds.LineStyle.Color);
										Pen linepen = null;
										if (_outline)
										{
											linepen = new Pen(_outlineColor);
										}
										foreach (PointD[] ddpts in ypl)
										{
											PointF[] fpts = mat.TransformDPointsToFPoints(ddpts);
											if (fpts.Length > 1)
											{
												if (!isView3d)
												{
													// Outline and closure share one polygon, so the
													// border follows the baseline or the lower stacked
													// layer too.
													PointF[] fptscomp = addClosurePoints(fpts,axzeroy,ddpts,dataStack,mat);
													CFGraphics.FillPolygon(g, linebrush, fptscomp);
													if (linepen != null)
													{
														CFGraphics.DrawPolygon(g, linepen, fptscomp);
													}
												}
										
												if (dataStack != null)
												{
													int cntgp = ddpts.Length;
													// Only points flagged as new by the stacker are
													// recorded as stacked points for this series; the
													// loop reuses the outer counter i.
													bool[] flgs = dataStack.getNewPntFlags();
													for (i=0;i<cntgp;i++)
													{
														if(flgs[i])
														{
															xcache.addStackedPoint(cntser, ddpts[i]);
														}
													}
												}
											}
										}
										if (linepen != null)
										{
											linepen.Dispose();
										}
										linebrush.Dispose();
									}
								}
							}
						}
					}
					if (isView3d)
					{
						// project each series into 3D environment;
						// draw from back to front
						int pos3d = m_plotarea.Pos3D;
						int num3dgps = m_plotarea.m_view3d.Num3DGroups;
						float xsm = 0;
						float ysm = 0;
						float xbs = 0;
						float ybs = 0;
						Pen linepen = null;
						SolidBrush brush = null;

						IndexedPoly ipoly = null;
						double x1, x2, y1, y2;

						if (xlog)
						{
							x1 = Math.Log10(axx.Min);
							x2 = Math.Log10(axx.Max);
						}
						else
						{
							x1 = axx.Min;
							x2 = axx.Max;
						}
						if (ylog)
						{
							y1 = Math.Log10(axy.Min);
							y2 = Math.Log10(axy.Max);
						}
						else
						{
							y1 = axy.Min;
							y2 = axy.Max;
						}
						calculatePixelLimits(x1,y1,x2,y2,mat);
						// True when the baseline lies strictly inside the Y range; in that case
						// base planes are not drawn.
						middlebaseline =  (axzeroy > y1 && axzeroy < y2);
						// Counts series that are not Exclude so the total depth is shared among
						// them.
						int cnter=0;
						foreach (ChartDataSeries ccs in cd.SeriesList)
						{
							if (ccs.Display != SeriesDisplayEnum.Exclude)
							{
								cnter++;
							}
						}

						if (xcache.polyList == null)
						{
							xcache.polyList = new IndexedPolyList();
						}
						// Each counted series gets an equal slice of the 3D depth, and xbs/ybs
						// shift the whole group by its position among the 3D groups.
						xsm = m_plotarea.m_view3d.DeltaXG/cnter;
						ysm = m_plotarea.m_view3d.DeltaYG/cnter;
						xbs = m_plotarea.m_view3d.DeltaXG*(num3dgps-pos3d);
						ybs = m_plotarea.m_view3d.DeltaYG*(num3dgps-pos3d);
						if (_outline)
						{
							linepen = new Pen(_outlineColor);
						}
						else
						{
							linepen = new Pen(Color.Empty);
						}
						brush = new SolidBrush(Color.Empty);
						// Reverse decides whether point lists and slab ends are taken from the
						// right instead of the left, depending on the depth direction.
						bool reverse = isReverseDrawing(-xsm,-ysm);

						PointF[] fullpts  = new PointF[4];
						PointF[] fullptse = new PointF[4];
						int seriesNum = -1;
						cntser = 0;
						PointD ddpt = new PointD(0,0);
						for (cntser=0;cntser<xcnt;cntser++)
						{
							int seriesNum2 = cntser;
							// Stacked series are walked last to first, so the top layer is drawn
							// before the ones beneath it.
							if (dataStack != null)
							{
								seriesNum2 = xcnt-1-cntser;
							}
							ChartDataSeries se = cd.SeriesList[seriesNum2];
							// seriesNum advances for every non-excluded series, even one with no
							// stored list, so depth slots stay aligned with the count in cnter.
							if (se.Display != SeriesDisplayEnum.Exclude)
							{
								seriesNum++;
							}
							if (fullpl[seriesNum2] != null)
							{
								brush.Color = se.LineStyle.Color;
								if (!_outline)
								{
									linepen.Color = se.LineStyle.Color;
								}
								if (reverse)
								{
									fullpl[seriesNum2].Reverse();
								}
								foreach (PointD[] ddpts in fullpl[seriesNum2])
								{
									if (ddpts.Length > 1)
									{
										int cntd;
										if (m_group.Stacked)
										{
											// For three consecutive points sharing one X, the
											// middle Y is set to the preceding Y; for
											// (1,2),(1,5),(1,9) the middle becomes (1,2).
											for (cntd=1;cntd<ddpts.Length-1;cntd++)
											{
												if (ddpts[cntd].X == ddpts[cntd-1].X && ddpts[cntd].X == ddpts[cntd+1].X)
													ddpts[cntd].Y = ddpts[cntd-1].Y;
											}
										}
										PointF[] fpts = mat.TransformDPointsToFPoints(ddpts);
										int cntf = fpts.Length;
										// Offset of this series' front in depth; each later series
										// sits one slice further toward the viewer.
										float xms = xbs - (xsm*seriesNum);
										float yms = ybs - (ysm*seriesNum);
										PointF[] fptscomp = addClosurePoints(fpts,axzeroy,ddpts,mat);
                                        if (reverse)
                                        {
                                            ddpt.X = ddpts[0].X;
                                        } else {
                                            ddpt.X = ddpts[cntf-1].X;                                    
                                        }                                            
										ddpt.Y = axzeroy;

										// Pixel values are clamped to the plot limits so slab
										// edges never leave the plot rectangle.
										float xbf = baseChartUtils.AdjustToLimits(fpts[0].Y, pymin, pymax);
										float xef = baseChartUtils.AdjustToLimits(fpts[cntf-1].Y, pymin, pymax);
										float xbs0 = baseChartUtils.AdjustToLimits(fpts[0].X, pxmin, pxmax);
										float xes0 = baseChartUtils.AdjustToLimits(fpts[cntf-1].X, pxmin, pxmax);
										
										if (reverse)
										{
											fullptse[0].X = xbs0+xms;
											fullptse[0].Y = xbf+yms;
										}
										else
										{
											fullptse[0].X = xes0+xms;
											fullptse[0].Y = xef+yms;
										}
										fullptse[1].X = fullptse[0].X-xsm;
										fullptse[1].Y = fullptse[0].Y-ysm;

										fullptse[3] = mat.TransformDPointToFPoint(ddpt);
										fullptse[3].X = baseChartUtils.AdjustToLimits(fullptse[3].X, pxmin, pxmax);
										fullptse[3].Y = baseChartUtils.AdjustToLimits(fullptse[3].Y, pymin, pymax);
										fullptse[3].X = fullptse[3].X + xms;
										fullptse[3].Y = fullptse[3].Y + yms;
										fullptse[2].X = fullptse[3].X-xsm;
										fullptse[2].Y = fullptse[3].Y-ysm;

										// The floor runs along the baseline from the first to the
										// last X of the list, clamped and then shifted to this
										// series' depth slice.
										ddpt.X = ddpts[0].X;										
										ddpt.Y = axzeroy;

										fullpts[0] = mat.TransformDPointToFPoint(ddpt);
										fullpts[0].X = baseChartUtils.AdjustToLimits(fullpts[0].X, pxmin, pxmax);
										fullpts[0].Y = baseChartUtils.AdjustToLimits(fullpts[0].Y, pymin, pymax);

										// The floor and base planes are visible only when the
										// depth offset points below the data, taking axis reversal
										// and inverted layout into account.
										bool lowerZeroPlanes = 
											(!_inverted && ybs > 0 && !yrev) ||
											(!_inverted && ybs < 0 && yrev)  ||
											(_inverted && xbs < 0 && !xrev) ||
											(_inverted && xbs > 0 && xrev);
																				
										ddpt.X = ddpts[cntf-1].X;										
										ddpt.Y = axzeroy;

										fullpts[3] = mat.TransformDPointToFPoint(ddpt);
										fullpts[3].X = baseChartUtils.AdjustToLimits(fullpts[3].X, pxmin, pxmax);
										fullpts[3].Y = baseChartUtils.AdjustToLimits(fullpts[3].Y, pymin, pymax);
										fullpts[0].X += xms;
										fullpts[0].Y += yms;
										fullpts[1].X = fullpts[0].X-xsm;
										fullpts[1].Y = fullpts[0].Y-ysm;
										fullpts[3].X += xms;
										fullpts[3].Y += yms;
										fullpts[2].X = fullpts[3].X-xsm;
										fullpts[2].Y = fullpts[3].Y-ysm;
										
										brush.Color = m_plotarea.m_view3d.ShadeColor(se.LineStyle.Color,PlaneEnum.Horizontal);
										// The floor polygon is copied into the cache because
										// fullpts is reused for every list.
										ipoly = new IndexedPoly(seriesNum2, -1, (PointF[])fullpts.Clone());
										xcache.polyList.Add(ipoly);
										if (lowerZeroPlanes)
										{
											drawLines3D(g, brush, linepen, fpts, xms, yms, (-xsm), (-ysm), reverse, seriesNum2, null, xcache.polyList, true);
											if (!middlebaseline)
											{
												drawBasePlanes(g, brush, linepen, mat, ddpts, axzeroy, 
													xms, yms, xsm, ysm, lowerZeroPlanes);
											}
										}
										else
										{
											drawLines3D(g,brush, linepen, fpts, xms, yms, (-xsm), (-ysm), reverse, seriesNum2, null, xcache.polyList, true);
										}
										// The front face sits one slice past the series offset.
										xms = xms-xsm;
										yms = yms-ysm;
										if (xms!=0 || yms!=0)
										{
											for (int en=0;en<fptscomp.Length;en++)
											{
												fptscomp[en].X = fptscomp[en].X+xms;
												fptscomp[en].Y = fptscomp[en].Y+yms;
											}
										}

										// The clip is narrowed to the plot rectangle shifted by
										// the front face offset, then reset after drawing.
										Rectangle rf = new Rectangle((int)(Math.Round(pxmin+xms)),(int)(Math.Round(pymin+yms)),(int)(Math.Round(pxmax-pxmin))+1,(int)(Math.Round(pymax-pymin))+1);
										g.SetClip(rf);


										brush.Color = se.LineStyle.Color;
										CFGraphics.FillPolygon(g, brush, fptscomp);
										if (linepen != null)
										{
											CFGraphics.DrawPolygon(g, linepen, fptscomp);
										}
										g.ResetClip();

										// lpoly supplies the end cap: its corners on the reverse
										// side become the top edge of the vertical face, and the
										// other two corners are dropped to the baseline along the
										// value axis.
										if (lpoly != null)
										{
											if (reverse)
											{
												fullptse[0] = lpoly[0];
												fullptse[1] = lpoly[3];
											}
											else
											{
												fullptse[0] = lpoly[1];
												fullptse[1] = lpoly[2];
											}
											if (_inverted)
											{
												fullptse[2].Y = fullptse[1].Y;
												fullptse[3].Y = fullptse[0].Y;
											}
											else
											{
												fullptse[2].X = fullptse[1].X;
												fullptse[3].X = fullptse[0].X;
											}
											brush.Color = m_plotarea.m_view3d.ShadeColor(se.LineStyle.Color,PlaneEnum.Vertical);
											CFGraphics.FillPolygon(g, brush, fullptse);
											if (linepen != null)
											{
												CFGraphics.DrawPolygon(g, linepen, fullptse);
											}
											ipoly = new IndexedPoly(seriesNum2, -1, (PointF[])fullptse.Clone());
											xcache.polyList.Add(ipoly);
										}

									}
								}
							}
						}
						if (linepen != null)
						{
							linepen.Dispose();
						}
						if (brush != null)
						{
							brush.Dispose();
						}
						// Reversing the list puts the polygons in front-to-back order.
						xcache.polyList.Reverse();
					}
					mat.Dispose();
				}
				
				g.Clip = oldClip;
			}
		}
		
		/// <summary>
		/// Returns X values in pairs, each pair bounding an interval of the series lying on one
		/// side of basevalue. Crossings are found by linear interpolation, and an odd count is
		/// padded with the last X. For (0,2),(2,-2),(4,2) with base 0 and middlebaseline false it
		/// gives 0, then crossings 1 and 3, then 4, so the intervals are [0,1] and [3,4].
		/// </summary>
		private double[] splitZeros(PointD[] ddpts, double basevalue, bool reverse)
		{
			ArrayList zarr = new ArrayList();
			double xf;
			int ddi = ddpts.Length;
			if (middlebaseline)
			{
				// When the baseline is mid-range, the flag decides whether the first interval
				// opens below or at-and-above the baseline.
				if ((ddpts[0].Y < basevalue && !reverse) || (ddpts[0].Y >= basevalue && reverse != false))
				{
					xf = ddpts[0].X;
					zarr.Add(xf);
				}
			}
			else if (ddpts[0].Y >= basevalue)
			{
				xf = ddpts[0].X;
				zarr.Add(xf);
			}
			for (int cnt=0;cnt<ddi-1;cnt++)
			{
				// Only strict crossings count; a point lying exactly on the baseline adds no X of
				// its own.
				if (ddpts[cnt].Y > basevalue && ddpts[cnt+1].Y < basevalue)
				{
					xf = ddpts[cnt].X + (ddpts[cnt+1].X-ddpts[cnt].X)*(basevalue-ddpts[cnt].Y)/(ddpts[cnt+1].Y-ddpts[cnt].Y);
					zarr.Add(xf);
				}
				if (ddpts[cnt].Y < basevalue && ddpts[cnt+1].Y > basevalue)
				{
					xf = ddpts[cnt].X + (ddpts[cnt+1].X-ddpts[cnt].X)*(basevalue-ddpts[cnt].Y)/(ddpts[cnt+1].Y-ddpts[cnt].Y);
					zarr.Add(xf);
				}
			}

			if (zarr.Count%2 != 0)
			{
				xf = ddpts[ddi-1].X;
				zarr.Add(xf);
			}
			// The boxed values in the ArrayList come back as a double array.
			return (double[])zarr.ToArray(System.Type.GetType("System.Double"));
		}		

		/// <summary>
		/// Fills one baseline quad for each interval from splitZeros, offset into depth by dx/dy
		/// with the back edge shifted by dxser/dyser. The reverse argument is passed straight to
		/// splitZeros.
		/// </summary>
		private void drawBasePlanes(Graphics g, Brush brush, 
			Pen pen, MatrixD matrix,
			PointD[] ddpts, double basevalue,
			float dx, float dy, float dxser, float dyser, bool reverse)
		{
			double[] dd = splitZeros(ddpts, basevalue, reverse);
			// An odd leftover value cannot occur, because splitZeros always returns an even count.
			int zn = dd.Length/2;
			PointF[] fpts = new PointF[4];
			PointD ddpt = new PointD(0,0);
			for (int i=0; i<zn; i++)
			{
				ddpt.X = dd[i*2];
				ddpt.Y = basevalue;
				fpts[0] = matrix.TransformDPointToFPoint(ddpt);
				fpts[0].X = baseChartUtils.AdjustToLimits(fpts[0].X, pxmin, pxmax);
				fpts[0].Y = baseChartUtils.AdjustToLimits(fpts[0].Y, pymin, pymax);
				
				ddpt.X = dd[i*2+1];
				ddpt.Y = basevalue;
				fpts[3] = matrix.TransformDPointToFPoint(ddpt);
				fpts[3].X = baseChartUtils.AdjustToLimits(fpts[3].X, pxmin, pxmax);
				fpts[3].Y = baseChartUtils.AdjustToLimits(fpts[3].Y, pymin, pymax);

				// Corner order 0,1,2,3 runs front-start, back-start, back-end, front-end, so the
				// quad is drawn without crossing edges.
				fpts[0].X = fpts[0].X + dx;
				fpts[0].Y = fpts[0].Y + dy;
				fpts[1].X = fpts[0].X-dxser;
				fpts[1].Y = fpts[0].Y-dyser;
				fpts[3].X = fpts[3].X + dx;
				fpts[3].Y = fpts[3].Y + dy;
				fpts[2].X = fpts[3].X-dxser;
				fpts[2].Y = fpts[3].Y-dyser;

				CFGraphics.FillPolygon(g, brush, fpts);
				if (pen != null)
				{
					CFGraphics.DrawPolygon(g, pen, fpts);
				}
			}

		}
	}
}
