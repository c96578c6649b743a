/*
 * Holds the 3D view settings for a chart plot and turns them into a pixel offset for depth, then
 * draws the shaded top and side faces of bars using that offset. The public Elevation, Rotation,
 * Depth and Shading setters clamp their values and notify the chart area and legend.
 * CalculateDeltas must run after the settings and the plot size are known, because DrawBar3D, the
 * ordering properties and the Delta getters all read the offsets it stores. For pie charts the
 * elevation range and the 3D test differ from other chart types, decided by the type of the first
 * chart group.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Win.C1ChartBase;

namespace C1.Win.C1Chart
{
	public class View3D
	{
		// routines
		internal bool Is3D
		{
			// Pie charts ignore rotation, so a pie with zero elevation counts as flat even when
			// rotation is set.
			get
			{
				if(m_plotarea._chart.ChartGroups[0].ChartType == Chart2DTypeEnum.Pie)
					return m_depth > 0 && m_elevation != 0;
				else
					return m_depth > 0 && 
						   (m_elevation != 0 || m_rotation != 0);
			}
		}

		internal bool IsReverseOrder
		{
			get
			{
				// Ordering follows the sign of the X offset, or of the Y offset when the chart
				// area is inverted, and a reversed X axis flips the result.
				if(!Is3D)
					return false;
				if(m_plotarea._chartarea.Inverted)
				{
					if(m_plotarea._chartarea.AxisX.Reversed)
						return m_dy < 0;
					else
						return m_dy > 0;
				}
				else
				{
					if(m_plotarea._chartarea.AxisX.Reversed)
						return m_dx > 0;
					else
						return m_dx < 0;
				}
			}
		}

		internal bool IsReverseOrderStacked(ChartAxis  yaxis)
		{
			// Same rule as IsReverseOrder, but it uses the opposite offset and the given Y axis's
			// Reversed flag, as used for stacking.
			if(!Is3D)
				return false;
			if(m_plotarea._chartarea.Inverted)
			{
				if(yaxis.Reversed)
					return m_dx > 0;
				else
					return m_dx < 0;
			}
			else
			{
				if(yaxis.Reversed)
					return m_dy < 0;
				else
					return m_dy > 0;
			}
		}

		internal float DeltaX 
		{
			get
			{
				return m_dx;
			}
		}

		internal float DeltaY 
		{
			get
			{
				return m_dy;
			}
		}

		internal float DeltaXG 
		{
			get
			{
				return m_dxg;
			}
		}

		internal float DeltaYG
		{
			get
			{
				return m_dyg;
			}
		}
	
		internal int Num3DGroups  
		{
			get
			{
				return m_n3d;
			}
		}
		

		/// <summary>
		/// Settings are kept already clamped: depth 0..100, rotation -45..45, and elevation 5..85
		/// for pies or -45..45 otherwise.
		/// </summary>
		private int			m_elevation;
		private int			m_rotation;
		private int			m_depth;
		private float		m_dx;
		private float		m_dy;
		/// <summary>
		/// Per-group share of the depth offset: the total offset divided by the number of 3D chart
		/// groups.
		/// </summary>
		private float		m_dxg;
		private float		m_dyg;
		private int			m_n3d;
		/// <summary>
		/// Brightness factors for the shaded faces: vertical faces change by 30 percent, horizontal
		/// faces by 10 percent.
		/// </summary>
		private float		shadeVert = 0.3f;
		private float		shadeHor = 0.1f;
		
		private	ShadingEnum	m_shading = ShadingEnum.ColorDark;


		internal ChartPlot	m_plotarea;

		// ctor
		internal View3D (ChartPlot plotarea)
		{
			m_plotarea = plotarea;
		}

		internal void ClearDeltas()
		{
			// Only the total offsets are reset here; the per-group offsets and group count keep
			// their last values.
			m_dx = 0;
			m_dy = 0;
		}

		internal void CalculateDeltas()
		{
			double d, r;
			float horiz, vert;
			ChartGroups groups;
			int n3d;
		
			Size size = m_plotarea.Size;
			
			// Width 400, depth 20, rotation 30, elevation 30 gives d = 400 / (1 + 0.5 * 0.866 *
			// 0.2) ≈ 368.1, r ≈ 73.6, dx ≈ 31.9, dy ≈ -36.8. The divisor keeps the plot front plus
			// the X offset within the plot width.
			d = ( size.Width / (1 + Math.Abs(Math.Sin(m_rotation * Math.PI / 180)) * 
				Math.Cos(m_elevation * Math.PI / 180) * m_depth * 0.01) ) ;
			r = d * m_depth * 0.01;
			m_dx = (float)(r * Math.Sin(m_rotation * Math.PI / 180) * Math.Cos(m_elevation * Math.PI / 180));
			m_dy = -(float)(r * Math.Sin(m_elevation * Math.PI / 180));
			vert = (float)Math.Abs(m_dy);

			if (m_plotarea.Size.Height > 0)
			{
				// The vertical offset is capped at three quarters of the plot height, and dx is
				// scaled by the same factor. With height 40, the cap is 30, so dy = -36.8 is
				// scaled by about 0.815 to -30 and dx to about 26.0.
				if (vert > m_plotarea.Size.Height * 0.75f)
				{
					horiz = m_plotarea.Size.Height * 0.75f / vert;
					m_dy *= horiz;
					m_dx *= horiz;			
				}
			}

			groups = (m_plotarea._chart.ChartGroups as ChartGroups);

			n3d = 0;

			foreach(ChartGroup grp in groups.ChartGroupsCollection)
			{			
				if(grp.Is3DPlot)
					n3d++;
			}

			// With no 3D groups, every offset is zeroed, so bars are drawn flat.
			if(n3d == 0)
			{
				m_dxg = 0;
				m_dyg = 0;
				m_dy = 0;
				m_dx = 0;
			}
			else
			{
				m_dxg = (float)m_dx / (float)n3d;
				m_dyg = (float)m_dy / (float)n3d;
			}

			m_n3d = n3d;

		}

		internal IndexedPoly[] DrawBar3D(Graphics g, Pen pen, Brush brush, Rectangle rf)
		{
			// The signs of the offsets choose which bar corner the faces grow from. For example,
			// dx ≥ 0 and dy < 0 selects code 0, and the faces start at the top-right corner.
			if(m_dx >=0 && m_dy < 0)
			{ // visible sides bottom-left of the bar 	
				return Draw3DBarInternal(g, pen, brush, rf, 0);
			}
				
			if(m_dx < 0 && m_dy < 0) 
			{
			// visible sides bottom-right
				return Draw3DBarInternal(g, pen, brush, rf, 1);
			}
		
			if(m_dx >= 0 && m_dy >=0) 
			{ // visible sides top-left
				return Draw3DBarInternal(g, pen, brush, rf, 2);
			}

			if (m_dx < 0 && m_dy >= 0)
			{ // visible sides top-right
				return Draw3DBarInternal(g, pen, brush, rf, 3);
			}
			return null;			
		}

		private IndexedPoly[] Draw3DBarInternal(Graphics g, Pen pen, Brush brush, Rectangle rf, int code)
		{
			Point[] cpn = new Point[5];
			Point fpoint, epoint;
			IndexedPoly[] indexedpoly;
			int polycount;
			SolidBrush sbrush;
			Color clr;
			bool drawline;

			fpoint = Point.Empty;
			epoint = Point.Empty;

			switch(code)
			{
				case 0:
					fpoint = new Point(rf.Right, rf.Top);
					epoint = new Point(rf.Left, rf.Bottom);
					break;
				case 1:
					fpoint = new Point(rf.Left, rf.Top);
					epoint = new Point(rf.Right, rf.Bottom);
					break;
				case 2:
					fpoint = new Point(rf.Right, rf.Bottom);
					epoint = new Point(rf.Left, rf.Top);
					break;
				case 3:
					fpoint = new Point(rf.Left, rf.Bottom);
					epoint = new Point(rf.Right, rf.Top);
					break;
			}

			indexedpoly = null;
			// Slot 1 gets the horizontal face and slot 0 gets the vertical face.
			polycount = 2;
			indexedpoly = new IndexedPoly[polycount];

			sbrush = null;
			clr = Color.Empty;
			drawline = false;
			// Only a solid brush is shaded. Its colour is changed in place while the faces are
			// drawn and restored at the end, so the caller's brush shows the shaded colour during
			// this call.
			if(brush is SolidBrush)
			{
				sbrush = (SolidBrush)brush;
				clr = sbrush.Color;
				sbrush.Color = ShadeColor(clr, PlaneEnum.Horizontal);
				if(clr.A != 255)
					drawline = true;
			}
			

			// For a brush that is not fully opaque, the three edges meeting at the far back corner
			// are drawn first. They start at the corner opposite the faces and move by the group
			// offset, so they show through the see-through faces.
			if(drawline)
			{				
				g.DrawLine(pen, epoint.X, epoint.Y, epoint.X + C1.Win.C1ChartBase.CFTools.Round((double)m_dxg),
						epoint.Y + C1.Win.C1ChartBase.CFTools.Round((double)m_dyg));
				epoint.X += C1.Win.C1ChartBase.CFTools.Round((double)m_dxg);
				epoint.Y += C1.Win.C1ChartBase.CFTools.Round((double)m_dyg);

				int larg, altz;
				larg = rf.Width;
				altz = rf.Height;
				if(m_dxg < 0)
					larg = -larg;
				if(m_dyg >=0 )
					altz = -altz;
				
				g.DrawLine(pen, epoint.X, epoint.Y, epoint.X + larg, epoint.Y);
				g.DrawLine(pen, epoint.X, epoint.Y, epoint.X, epoint.Y - altz);

			}

			cpn[0].X = fpoint.X;
			cpn[0].Y = fpoint.Y;
			cpn[4].X = fpoint.X;
			cpn[4].Y = fpoint.Y;
			// The horizontal face runs from the front corner to that corner shifted by the group
			// offset, then across the bar width, back toward the bar.
			cpn[1].X = fpoint.X + C1.Win.C1ChartBase.CFTools.Round((double)m_dxg);
			cpn[1].Y = fpoint.Y + C1.Win.C1ChartBase.CFTools.Round((double)m_dyg);
			if(m_dx >= 0)
			{
				cpn[2].X = cpn[1].X  - rf.Width;
				cpn[3].X = cpn[0].X - rf.Width;
			}
			else
			{
				cpn[2].X = cpn[1].X  + rf.Width;
				cpn[3].X = cpn[0].X + rf.Width;
			}
			cpn[2].Y = cpn[1].Y;
			cpn[3].Y = cpn[0].Y;				
			g.FillPolygon(brush, cpn);
			g.DrawPolygon(pen, cpn);
			indexedpoly[polycount-1] = new IndexedPoly(cpn);

			// The vertical face reuses the first two points and runs down or up by the bar height,
			// depending on the sign of dy.
			if(m_dy >= 0)
			{
				cpn[2].Y = cpn[1].Y  - rf.Height;
				cpn[3].Y = cpn[0].Y - rf.Height;
			}
			else
			{
				cpn[2].Y = cpn[1].Y  + rf.Height;
				cpn[3].Y = cpn[0].Y + rf.Height;
			}
			cpn[2].X = cpn[1].X;
			cpn[3].X = cpn[0].X;
			if(!clr.IsEmpty)
				sbrush.Color = ShadeColor(clr, PlaneEnum.Vertical);

        		g.FillPolygon(brush, cpn);
			g.DrawPolygon(pen, cpn);
			indexedpoly[0] = new IndexedPoly(cpn); 

			if(!clr.IsEmpty)
				sbrush.Color = clr;

			return indexedpoly;
		}

		private Color ChangeBrightness(Color clr, float val)
		{
			// Each channel is scaled and clamped to 0..255. For example, a red of 200 times 1.3
			// gives 260, which becomes 255.
			return Color.FromArgb(clr.A, AdjustToLimits((int)(clr.R * val), 0, 255), 
								  AdjustToLimits((int)(clr.G * val), 0, 255), 
								  AdjustToLimits((int)(clr.B * val), 0, 255)); 
		}

		private int AdjustToLimits(int val, int minv, int maxv)
		{
			if(val < minv)
				return minv;
			if(val > maxv)
				return maxv;
			return val;
		}

		internal Color ShadeColor(Color clr, PlaneEnum plane)
		{
			if(m_shading == ShadingEnum.None)
				return clr;
			switch(plane)
			{
				case PlaneEnum.Horizontal:
					// ColorDark darkens faces by 0.9 (horizontal) and 0.7 (vertical). Any other
					// shading except None brightens them by 1.1 and 1.3.
					if(m_shading == ShadingEnum.ColorDark)
						return ChangeBrightness(clr, 1 - shadeHor);
					else
						return ChangeBrightness(clr, 1 + shadeHor);

				case PlaneEnum.Vertical:
					if(m_shading == ShadingEnum.ColorDark)
						return ChangeBrightness(clr, 1 - shadeVert);
					else
						return ChangeBrightness(clr, 1 + shadeVert);
				default:
					return clr;
			}
		}

		internal void SetValues(int depth, int elev, int rot, ShadingEnum sh)
		{
			// necessary to initialize before assign values
			m_depth = AdjustToLimits(depth, 0, 100);
			m_elevation = elev;
			m_rotation = AdjustToLimits(rot, -45, 45);
			m_shading = sh;
			adjustElevation();
		}

		private	void NotifyChanges()
		{
			if( m_plotarea != null )
			{
				// The chart area and the legend are both told to refresh. Nothing happens when
				// there is no plot.
				m_plotarea._chartarea.NotifyChanges();
				m_plotarea._chart.m_legend.NotifyChanges();
			}
		}

		private void adjustElevation()
		{
			// The range depends on the type of the first chart group only.
			if(m_plotarea._chart.ChartGroups[0].ChartType == Chart2DTypeEnum.Pie)
				m_elevation = AdjustToLimits(m_elevation, 5, 85);
			else
				m_elevation = AdjustToLimits(m_elevation, -45, 45);
		}


		public int Elevation
		{
			set
			{
				// The raw value is compared before clamping, so the stored elevation can differ
				// from the value just assigned.
				if( m_elevation != value ) 
				{
					m_elevation = value;
					adjustElevation();
					NotifyChanges();
				}
			}

			get
			{
				return m_elevation;
			}
		}

		public int Rotation
		{
			set
			{
				if( m_rotation != value ) 
				{
					m_rotation = AdjustToLimits(value, -45, 45);
					NotifyChanges();
				}
			}

			get
			{
				return m_rotation;
			}
		}

		public int Depth
		{
			set
			{
				if( m_depth != value ) 
				{
					m_depth = AdjustToLimits(value, 0, 100);
					adjustElevation();
					NotifyChanges();
				}
			}

			get
			{
				return m_depth;
			}
		}

		public ShadingEnum Shading
		{
			set
			{
				if( m_shading != value ) 
				{
					m_shading = value;
					NotifyChanges();
				}
			}

			get
			{
				return m_shading;
			}
		}
	}
}
