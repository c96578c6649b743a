// The routes screen: its list of routes and opening one in the route table.
using System;
using System.Windows.Forms;
using melroza;
using Xunit;

namespace Tests.Forms
{
	public class FoRoutesTests
	{
		[Fact]
		public void RouteOfTwoMetersIsListedAndOpensInTheRouteTable()
		{
			RouteData.Use(RouteData.NewDir("routes"));
			RouteData.AddRoute(2, "Main street", new string[] { "A1", "A2" }, 1);

			string lName = null, lMeters = null;
			int lCount = -1, lRows = -1;
			string lTitle = null;
			using (FormDriver lDriver = new FormDriver()
				.Then<FoRoutes>(f =>
				{
					ListView lList = FormDriver.Find<ListView>(f, "lvRoutes");
					lCount = lList.Items.Count;
					lName = lList.Items[0].Text;
					lMeters = lList.Items[0].SubItems[1].Text;
					FormDriver.Find<Button>(f, "buOpen").PerformClick();
				})
				.Then<FoRouteTable>(f =>
				{
					C1.Win.C1FlexGrid.C1FlexGrid lGrid = FormDriver.Field<C1.Win.C1FlexGrid.C1FlexGrid>(f, "fgSites");
					lRows = lGrid.Rows.Count - lGrid.Rows.Fixed;
					lTitle = f.Text;
					f.Close();
				})
				.Then<FoRoutes>(f => f.Close()))
			{
				FoRoutes.Execute();
				Assert.True(lDriver.Finished, lDriver.Failure);
			}
			if (FoRouteTable.Instance != null)
			{
				FoRouteTable.Instance.Dispose();
				FoRouteTable.Instance = null;
			}
			Assert.Equal(1, lCount);
			Assert.Equal("Main street", lName);
			Assert.Equal("1/2", lMeters);
			Assert.Equal(2, lRows);
			Assert.StartsWith("Main street", lTitle);
		}
	}
}
