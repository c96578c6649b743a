// Tests of the chart library (C1): drawing an XY chart, saving and loading it, the licence notice.
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1Chart;
using Xunit;

namespace Tests.Chart
{
	public class ChartTests
	{
		// A 300x200 chart, axes 0..10, one red line series through (0,0) (4,8) (10,2), no symbols.
		private static C1Chart MakeChart()
		{
			C1Chart chart = new C1Chart();
			chart.Size = new Size(300, 200);
			chart.BackColor = Color.White;
			chart.ChartArea.AxisX.Min = 0;
			chart.ChartArea.AxisX.Max = 10;
			chart.ChartArea.AxisY.Min = 0;
			chart.ChartArea.AxisY.Max = 10;
			ChartDataSeries series = new ChartDataSeries();
			series.LineStyle.Color = Color.Red;
			series.LineStyle.Thickness = 1;
			series.SymbolStyle.Shape = SymbolShapeEnum.None;
			series.PointData.CopyDataIn(new System.Drawing.PointF[] {
				new System.Drawing.PointF(0, 0), new System.Drawing.PointF(4, 8), new System.Drawing.PointF(10, 2) });
			chart.ChartGroups.Group0.ChartData.SeriesList.Add(series);
			return chart;
		}

		private static bool IsRedNear(Bitmap bmp, int x, int y)
		{
			for (int dx = -1; dx <= 1; dx++)
				for (int dy = -1; dy <= 1; dy++)
				{
					Color c = bmp.GetPixel(x + dx, y + dy);
					if (c.R > 200 && c.G < 80 && c.B < 80)
						return true;
				}
			return false;
		}

		private static Point Pixel(C1Chart chart, double x, double y)
		{
			int px = 0, py = 0;
			Assert.True(chart.ChartGroups.Group0.DataCoordToCoord(x, y, ref px, ref py));
			return new Point(px, py);
		}

		[Fact]
		public void XYSeriesIsDrawnWhereItsValuesPutIt()
		{
			C1Chart chart = MakeChart();
			Bitmap bmp = (Bitmap)chart.GetImage();

			// the points and the middle of each segment are red
			foreach (PointD d in new PointD[] { new PointD(0, 0), new PointD(2, 4), new PointD(4, 8), new PointD(7, 5), new PointD(10, 2) })
			{
				Point p = Pixel(chart, d.X, d.Y);
				Assert.True(IsRedNear(bmp, p.X, p.Y), "no line at " + d + " -> " + p);
			}
			// off the line nothing is red
			Point off = Pixel(chart, 8, 9);
			Assert.False(IsRedNear(bmp, off.X, off.Y));

			// Y grows upwards, X to the right, and the plot lies inside the image
			Point p00 = Pixel(chart, 0, 0), p10 = Pixel(chart, 10, 10);
			Assert.True(p10.X > p00.X && p10.Y < p00.Y);
			Assert.True(p00.X > 0 && p10.X < 300 && p10.Y > 0 && p00.Y < 200);
		}

		[Fact]
		public void HoleBreaksTheLine()
		{
			C1Chart chart = MakeChart();
			chart.ChartGroups.Group0.ChartData.Hole = -5;
			ChartDataSeries s = chart.ChartGroups.Group0.ChartData.SeriesList[0];
			s.Y[1] = -5.0;   // (4,8) becomes a hole: nothing between (0,0) and (10,2)
			Bitmap bmp = (Bitmap)chart.GetImage();
			Point mid = Pixel(chart, 2, 4);
			Assert.False(IsRedNear(bmp, mid.X, mid.Y));
			Assert.Equal(-5.0, s.Y[1]);
		}

		[Fact]
		public void SavedChartLoadsWithAxesGroupsStylesAndData()
		{
			C1Chart chart = MakeChart();
			chart.ChartArea.AxisY.Max = 50;
			chart.ChartArea.AxisX.Text = "Reads";
			chart.ChartArea.AxisY.GridMajor.Visible = true;
			chart.ChartArea.AxisX.Compass = CompassEnum.North;
			chart.ChartGroups.Group1.ChartType = Chart2DTypeEnum.Bar;
			chart.Header.Text = "RSSI";
			chart.Header.Style.ForeColor = Color.Blue;
			string xml = chart.SaveChartToString();

			C1Chart copy = new C1Chart();
			copy.LoadChartFromString(xml);
			Assert.Equal(50.0, copy.ChartArea.AxisY.Max);
			Assert.False(copy.ChartArea.AxisY.AutoMax);
			Assert.Equal("Reads", copy.ChartArea.AxisX.Text);
			Assert.True(copy.ChartArea.AxisY.GridMajor.Visible);
			Assert.Equal(Chart2DTypeEnum.Bar, copy.ChartGroups.Group1.ChartType);
			Assert.Equal("RSSI", copy.Header.Text);
			Assert.Equal(Color.Blue.ToArgb(), copy.Header.Style.ForeColor.ToArgb());
			ChartDataSeries s = copy.ChartGroups.Group0.ChartData.SeriesList[0];
			Assert.Equal(3, s.Length);
			Assert.Equal(8.0, s.Y.GetElementAsDouble(1));
			Assert.Equal(10.0, s.X.GetElementAsDouble(2));
			Assert.Equal(Color.Red.ToArgb(), s.LineStyle.Color.ToArgb());
			// the axes stand where they stood: X on top as set, Y on the west side (its default)
			Assert.Equal(CompassEnum.North, copy.ChartArea.AxisX.Compass);
			Assert.Equal(CompassEnum.West, copy.ChartArea.AxisY.Compass);
			copy.Size = chart.Size;
			chart.GetImage();
			copy.GetImage();
			Assert.Equal(Pixel(chart, 0, 0), Pixel(copy, 0, 0));
			Assert.Equal(Pixel(chart, 10, 50), Pixel(copy, 10, 50));
		}

		// The HiLo family: X 2, 5, 8; high 8, 9, 7; low 2, 3, 1; open 3, 7, 2; close 7, 4, 6 (red lines, size 10).
		private static C1Chart MakeHiLoChart(Chart2DTypeEnum type)
		{
			C1Chart chart = MakeChart();
			chart.ChartGroups.Group0.ChartType = type;
			ChartDataSeries s = chart.ChartGroups.Group0.ChartData.SeriesList[0];
			s.SymbolStyle.Size = 10;
			s.X.CopyDataIn(new double[] { 2, 5, 8 });
			s.Y.CopyDataIn(new double[] { 8, 9, 7 });
			s.Y1.CopyDataIn(new double[] { 2, 3, 1 });
			s.Y2.CopyDataIn(new double[] { 3, 7, 2 });
			s.Y3.CopyDataIn(new double[] { 7, 4, 6 });
			return chart;
		}

		[Fact]
		public void HiLoLineRunsFromLowToHigh()
		{
			C1Chart chart = MakeHiLoChart(Chart2DTypeEnum.HiLo);
			Bitmap bmp = (Bitmap)chart.GetImage();
			Point mid = Pixel(chart, 5, 6), above = Pixel(chart, 5, 9.7), below = Pixel(chart, 5, 2.3);
			Assert.True(IsRedNear(bmp, mid.X, mid.Y));
			Assert.False(IsRedNear(bmp, above.X, above.Y));
			Assert.False(IsRedNear(bmp, below.X, below.Y));
		}

		[Fact]
		public void HiLoOpenCloseTicksOpenLeftCloseRight()
		{
			C1Chart chart = MakeHiLoChart(Chart2DTypeEnum.HiLoOpenClose);
			Bitmap bmp = (Bitmap)chart.GetImage();
			Point open = Pixel(chart, 5, 7), close = Pixel(chart, 5, 4);
			Assert.True(IsRedNear(bmp, open.X - 6, open.Y));
			Assert.False(IsRedNear(bmp, open.X + 6, open.Y));
			Assert.True(IsRedNear(bmp, close.X + 6, close.Y));
			Assert.False(IsRedNear(bmp, close.X - 6, close.Y));
		}

		[Fact]
		public void CandleFillsFallingBoxesOnly()
		{
			C1Chart chart = MakeHiLoChart(Chart2DTypeEnum.Candle);
			Bitmap bmp = (Bitmap)chart.GetImage();
			Point rising = Pixel(chart, 2, 5), wick = Pixel(chart, 2, 7.5), falling = Pixel(chart, 5, 5.5);
			Assert.False(IsRedNear(bmp, rising.X + 3, rising.Y));
			Assert.True(IsRedNear(bmp, wick.X, wick.Y));
			Assert.True(IsRedNear(bmp, falling.X + 3, falling.Y));
		}

		// Mid point of the pixels of two data points.
		private static Point Between(C1Chart chart, double x1, double y1, double x2, double y2)
		{
			Point a = Pixel(chart, x1, y1), b = Pixel(chart, x2, y2);
			return new Point((a.X + b.X) / 2, (a.Y + b.Y) / 2);
		}

		[Fact]
		public void PolarSeriesIsDrawnAtItsAnglesAndRadii()
		{
			C1Chart chart = MakeChart();
			chart.ChartGroups.Group0.ChartType = Chart2DTypeEnum.Polar;
			chart.ChartGroups.Group0.ChartData.SeriesList[0].PointData.CopyDataIn(new System.Drawing.PointF[] {
				new System.Drawing.PointF(0, 5), new System.Drawing.PointF(90, 8), new System.Drawing.PointF(180, 5) });
			Bitmap bmp = (Bitmap)chart.GetImage();
			Point p90 = Pixel(chart, 90, 8), p270 = Pixel(chart, 270, 8), mid = Between(chart, 0, 5, 90, 8);
			Assert.True(IsRedNear(bmp, p90.X, p90.Y));
			Assert.True(IsRedNear(bmp, mid.X, mid.Y));
			Assert.False(IsRedNear(bmp, p270.X, p270.Y));
			Point c = Pixel(chart, 0, 0);
			Assert.True(Math.Abs(p90.Y - c.Y) > 20 || Math.Abs(p90.X - c.X) > 20);
		}

		[Fact]
		public void RadarLineClosesOverItsSpokes()
		{
			C1Chart chart = MakeChart();   // X 0, 4, 10 lie on the X axis major ticks (0, 2, .. 10)
			chart.ChartGroups.Group0.ChartType = Chart2DTypeEnum.Radar;
			Bitmap bmp = (Bitmap)chart.GetImage();
			Point p4 = Pixel(chart, 4, 8), closing = Between(chart, 10, 2, 0, 0), off = Pixel(chart, 6, 8);
			Assert.True(IsRedNear(bmp, p4.X, p4.Y));
			Assert.True(IsRedNear(bmp, closing.X, closing.Y));
			Assert.False(IsRedNear(bmp, off.X, off.Y));
		}

		[Fact]
		public void RadarWithStartAnglePixelMapsBackToItsPoint()
		{
			C1Chart chart = MakeChart();
			chart.ChartGroups.Group0.ChartType = Chart2DTypeEnum.Radar;
			chart.ChartGroups.Group0.Radar.Start = 90;
			chart.GetImage();
			// the point's pixel maps back to the same spoke and radius
			Point p4 = Pixel(chart, 4, 8);
			double x = 0, y = 0;
			Assert.True(chart.ChartGroups.Group0.CoordToDataCoord(p4.X, p4.Y, ref x, ref y));
			Assert.Equal(4.0, x);
			Assert.Equal(8.0, y, 0);
		}

		[Fact]
		public void PolarStartGivenInDegreesIsKeptInRadians()
		{
			C1Chart chart = MakeChart();
			chart.ChartGroups.Group0.ChartType = Chart2DTypeEnum.Polar;
			Polar polar = chart.ChartGroups.Group0.Polar;
			polar.Degrees = false;
			polar.SetStartDegrees(90);
			Assert.Equal(Math.PI / 2, polar.Start, 6);
			Assert.Equal(90.0, polar.GetStartDegrees(), 6);
		}

		[Fact]
		public void BubbleSizeFollowsY1()
		{
			C1Chart chart = MakeChart();
			chart.ChartGroups.Group0.ChartType = Chart2DTypeEnum.Bubble;   // sizes 5..20 pixels
			ChartDataSeries s = chart.ChartGroups.Group0.ChartData.SeriesList[0];
			s.SymbolStyle.Shape = SymbolShapeEnum.Dot;
			s.SymbolStyle.Color = Color.Red;
			s.Y1.CopyDataIn(new double[] { 1, 1, 3 });
			Bitmap bmp = (Bitmap)chart.GetImage();
			Point small = Pixel(chart, 4, 8), big = Pixel(chart, 10, 2);
			Assert.True(IsRedNear(bmp, small.X, small.Y));
			Assert.False(IsRedNear(bmp, small.X, small.Y + 8));
			Assert.True(IsRedNear(bmp, big.X - 6, big.Y + 6));
		}

		private static int NoticeCount()
		{
			int n = 0;
			foreach (Form f in Application.OpenForms)
				foreach (Control c in f.Controls)
					if (c.Text.IndexOf("does not have a valid license") >= 0)
						n++;
			return n;
		}

		[Fact]
		public void LicenceNoticeComesOnceAndDrawingGoesOn()
		{
			C1Chart chart = MakeChart();
			chart.SupportInfo = "not-a-token";
			Bitmap bmp = (Bitmap)chart.GetImage();
			Application.DoEvents();
			// the grid shows the same notice once when a grid test ran before in this process
			int shown = NoticeCount();
			Assert.True(shown >= 1);

			C1Chart second = MakeChart();
			Bitmap bmp2 = (Bitmap)second.GetImage();
			Application.DoEvents();
			Assert.Equal(shown, NoticeCount());

			Point p = Pixel(second, 4, 8);
			Assert.True(IsRedNear(bmp2, p.X, p.Y));
		}
	}
}
