// The routes screen: its list of routes and opening one in the route table; in the route table a
// meter read by hand, its Readout and Log tabs, the monthly values of an AlrenoRF meter
// and its locate options closed by Enter.
using System;
using System.Windows.Forms;
using melroza;
using SelmeVia;
using Xunit;

namespace Tests.Forms
{
	public class FoRoutesTests
	{
		// selects the row of the site aSiteID in the route table's sites grid
		private static void SelectSite(FoRouteTable aForm, string aSiteID)
		{
			C1.Win.C1FlexGrid.C1FlexGrid lGrid = FormDriver.Field<C1.Win.C1FlexGrid.C1FlexGrid>(aForm, "fgSites");
			SimpleTable lSites = FormDriver.Field<SimpleTable>(aForm, "_DataSource");
			for (int i = 0; i < lSites.RowCount; i++)
				if ((string)lSites[i, 10] == aSiteID)
					lGrid.Row = i + lGrid.Rows.Fixed;
		}

		// the unread meter is then read by hand, its readout shown in the Readout tab, and the
		// route opened a second time
		[Fact]
		public void RouteOfTwoMetersIsListedAndOpensInTheRouteTable()
		{
			RouteData.Use(RouteData.NewDir("routes"));
			RouteData.AddRoute(2, "Main street", new string[] { "A1", "A2" }, 1);

			string lName = null, lMeters = null;
			int lCount = -1, lRows = -1;
			string lTitle = null, lReadout = null, lSecondTitle = null;
			System.Drawing.Size lReadoutSize = System.Drawing.Size.Empty, lLogSize = System.Drawing.Size.Empty;
			System.Drawing.Size lReadoutPage = System.Drawing.Size.Empty, lLogPage = System.Drawing.Size.Empty;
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
					SelectSite(f, "A2");
					FormDriver.Find<Button>(f, "buStart").PerformClick();
				})
				.Then<DiRouteReadManual>(d =>
				{
					FormDriver.Find<TextBox>(d, "tbValue").Text = "3.25";
					d.DialogResult = DialogResult.OK;
				})
				.Then<FoRouteTable>(f =>
				{
					// tabs switched on and off while the grid has the focus
					FormDriver.Field<C1.Win.C1FlexGrid.C1FlexGrid>(f, "fgSites").Focus();
					foreach (string lTab in new string[] { "miTabReadout", "miTabLog", "miTabEvents" })
						FormDriver.Field<MenuItem>(f, lTab).PerformClick();
					foreach (string lTab in new string[] { "miTabReadout", "miTabLog" })
						if (!FormDriver.Field<MenuItem>(f, lTab).Checked)
							FormDriver.Field<MenuItem>(f, lTab).PerformClick();
					TabControl lTabs = FormDriver.Field<TabControl>(f, "tcMain");
					lTabs.SelectedTab = FormDriver.Field<TabPage>(f, "tpLog");
					lTabs.SelectedTab = FormDriver.Field<TabPage>(f, "tpReadout");
					Application.DoEvents();
					TextBox lBox = FormDriver.Field<TextBox>(f, "tbReadout");
					lReadout = lBox.Text;
					lReadoutSize = lBox.Size;
					lReadoutPage = lBox.Parent.ClientSize;
					lBox = FormDriver.Field<TextBox>(f, "tbLog");
					lLogSize = lBox.Size;
					lLogPage = lBox.Parent.ClientSize;
					f.Close();
				})
				.Then<FoRoutes>(f => FormDriver.Find<Button>(f, "buOpen").PerformClick())
				.Then<FoRouteTable>(f =>
				{
					lSecondTitle = f.Text;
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
			Assert.Contains("MA2", lReadout);
			Assert.Contains("3.25", lReadout);
			Assert.Equal(lReadoutPage, lReadoutSize);
			Assert.Equal(lLogPage, lLogSize);
			Assert.StartsWith("Main street - 2/2", lSecondTitle);
		}

		// File > Read monthly values of an AlrenoRF route meter, from the SIRT receiver stand-in; a
		// meter the receiver does not hear ends in an error box
		[Fact]
		public void AlrenoRFMonthlyValuesAreReadAndStoredAndANoAnswerIsAnErrorBox()
		{
			const string Key = "000102030405060708090A0B0C0D0E0F";
			DataManager lDM = RouteData.Use(RouteData.NewDir("routes-rf"));
			object[] lRoute = DataManager.Create_rts_values();
			lRoute[DataManager.i_rtsROUTEID] = (short)3;
			lRoute[DataManager.i_rtsNAME] = "Radio street";
			lRoute[DataManager.i_rtsDONE] = (short)0;
			lRoute[DataManager.i_rtsTOTAL] = (short)2;
			lDM.StoreRoute(lRoute, -1);
			uint[] lAddresses = { 12345678u, 11223344u };
			for (int i = 0; i < lAddresses.Length; i++)
			{
				object[] lSite = DataManager.Create_ste_values();
				lSite[DataManager.i_steCHANNEL] = Channel.AlrenoRF;
				lSite[DataManager.i_steMTRCNF] = "Type=" + MeterType.iPERL + ",SRFAdd=" + ((SelmeVia.Protocols.AlrenoRF.AlrenoRFAddress)lAddresses[i]).ToString() + ",EncKey=" + Key;
				lSite[DataManager.i_steSITEID] = "R" + i;
				lDM.StoreMeterToRoute(3, lSite, "Radio street");
			}
			// the LAT interval as the connection options store it: each of the three requests to the
			// meter not heard waits 1 + 3 s
			lDM.RdtConfig.SetValue(DataManager.rdtAlrenoRF, DataManager.rdtAlrenoRFexpLATInterval, 1);
			string lStatistics = null, lError = null;
			object lPreselected = null;
			Action<FoRouteTable, string> lRead = (f, aSite) =>
			{
				SelectSite(f, aSite);
				FormDriver.Field<MenuItem>(f, "miReadMonthlyValues").PerformClick();
			};
			try
			{
				using (new Tests.Common.DeviceLine("sirt", "meter 12345678 " + Key + " 1234567 13 00 150\ninterval 200\nreg 200000B2 64\n", "COM1"))
				using (FormDriver lDriver = new FormDriver()
					.Then<FoRouteTable>(f => lRead(f, "R0"))
					.Then<DiLoggerReadOptionsAlrenoRF>(d =>
					{
						lPreselected = FormDriver.Find<ComboBox>(d, "cbModuleAddress").SelectedItem;
						FormDriver.Find<Button>(d, "buOK").PerformClick();
					})
					.Then<DiStoredValuesReadoutStatistics>(d =>
					{
						lStatistics = FormDriver.Find<TextBox>(d, "tbStatistics").Text;
						d.DialogResult = DialogResult.OK;
					})
					.Then<FoRouteTable>(f => lRead(f, "R1"))
					.Then<DiLoggerReadOptionsAlrenoRF>(d => FormDriver.Find<Button>(d, "buOK").PerformClick())
					.ThenMessageBox((c, t) => lError = t)
					.Then<FoRouteTable>(f => f.Close()))
				{
					FoRouteTable.Execute(3, "Radio street", null);
					Assert.True(lDriver.Finished && lDriver.Failure == null, lDriver.Failure);
				}
			}
			finally
			{
				lDM.RdtConfig.SetValue(DataManager.rdtAlrenoRF, DataManager.rdtAlrenoRFexpLATInterval, null);
				if (FoRouteTable.Instance != null)
				{
					FoRouteTable.Instance.Dispose();
					FoRouteTable.Instance = null;
				}
			}
			Assert.Equal(((SelmeVia.Protocols.AlrenoRF.AlrenoRFAddress)12345678u).ToString(), lPreselected);
			Assert.StartsWith("Counter", lStatistics);
			Assert.Contains(((SelmeVia.Protocols.AlrenoRF.AlrenoRFAddress)12345678u).ToString(), System.IO.File.ReadAllText(lDM.MonthlyValuesDirPath + DataManager.StoredValuesFileName, System.Text.Encoding.Unicode));
			Assert.Equal("Timeout expired", lError);
		}

		// Enter in the ignored-characters box closes the route table's locate options with OK and
		// stores what was typed
		[Fact]
		public void LocateOptionsClosedByEnterStoreTheIgnoredCharacters()
		{
			DataManager lDM = RouteData.Use(RouteData.NewDir("locate"));
			try
			{
				using (FormDriver lDriver = new FormDriver()
					.Then<DiLocateOptions>(d =>
					{
						TextBox lIgnored = FormDriver.Find<TextBox>(d, "tbIgnoredChars");
						lIgnored.Focus();
						lIgnored.Text = "-/";
						typeof(Control).GetMethod("OnKeyPress", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
							.Invoke(d, new object[] { new KeyPressEventArgs('\r') });
					}))
				{
					Assert.True(DiLocateOptions.Execute(true));
					Assert.True(lDriver.Finished, lDriver.Failure);
				}
				Assert.Equal("-/", (string)lDM.RdtConfig.GetValue(DataManager.rdtRoute, DataManager.rdtLocOptIgnoredChars, typeof(string), "#"));
			}
			finally
			{
				lDM.RdtConfig.SetValue(DataManager.rdtRoute, DataManager.rdtLocOptIgnoredChars, null);
				lDM.RdtConfig.SetValue(DataManager.rdtRoute, DataManager.rdtLocOptTargetColumn, null);
				lDM.RdtConfig.SetValue(DataManager.rdtRoute, DataManager.rdtLocOptStartRdtScanner, null);
				lDM.RdtConfig.SetValue(DataManager.rdtRoute, DataManager.rdtLocOptStartRdtKeyboard, null);
				lDM.RdtConfig.Save();
			}
		}

		// the monthly values last stored for a meter are the latest ones whose file is there
		[Fact]
		public void RecentMonthlyValuesSkipAnIndexRowWithoutItsFile()
		{
			DataManager lDM = RouteData.Use(RouteData.NewDir("routes-recent"));
			System.IO.Directory.CreateDirectory(lDM.MonthlyValuesDirPath);
			TextFile2 lIndex = DataManager.Create_storedvalues();
			lIndex.FileName = lDM.MonthlyValuesFilePath;
			// row 2 is the later one, but its file is gone; row 1 has its file
			foreach (int lID in new int[] { 2, 1 })
			{
				object[] lValues = DataManager.Create_str_values();
				lValues[DataManager.i_strID] = lID;
				lValues[DataManager.i_strTIMESTAMP] = new DateTime(2024, lID, 1);
				lValues[DataManager.i_strCHANNELID] = Channel.AlrenoRF;
				lValues[DataManager.i_strADDRESS] = "12345678";
				lValues[DataManager.i_strTIMEFROM] = new DateTime(2024, lID, 1);
				lValues[DataManager.i_strTIMETO] = new DateTime(2024, lID + 1, 1);
				lIndex.WriteLine(lValues);
			}
			lIndex.Close();
			System.IO.File.WriteAllBytes(lDM.GetStoredValuesBinFileName(1, false), new byte[0]);
			DateTime lTime;
			Assert.Equal(lDM.GetStoredValuesBinFileName(1, false), lDM.GetStoredValuesRecentFileName(Channel.AlrenoRF, "12345678", false, out lTime));
			Assert.Equal(new DateTime(2024, 2, 1), lTime);
		}
	}
}
