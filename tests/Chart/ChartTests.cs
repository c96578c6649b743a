// Tests of the chart library (001_C1): drawing an XY chart, saving and loading it, the licence notice.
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
			Assert.Equal(1, NoticeCount());

			C1Chart second = MakeChart();
			Bitmap bmp2 = (Bitmap)second.GetImage();
			Application.DoEvents();
			Assert.Equal(1, NoticeCount());

			Point p = Pixel(second, 4, 8);
			Assert.True(IsRedNear(bmp2, p.X, p.Y));
		}
	}
}
