// Route planning (FoPlanningTable): a manual planned reading that Make routes turns into a route,
// and an off-route reading of the AlrenoRF channel from the SIRT receiver stand-in.
using System;
using System.Windows.Forms;
using melroza;
using SelmeVia;
using SelmeVia.Protocols.AlrenoRF;
using Tests.Common;
using Xunit;

namespace Tests.Forms
{
	public class PlanningTests
	{
		private static C1.Win.C1FlexGrid.C1FlexGrid Grid(FoPlanningTable aForm)
		{
			return FormDriver.Field<C1.Win.C1FlexGrid.C1FlexGrid>(aForm, "fgMeters");
		}

		[Fact]
		public void ManualPlannedReadingBecomesARouteByMakeRoutes()
		{
			DataManager lDM = RouteData.Use(RouteData.NewDir("planning"));
			int lRows = -1;
			using (FormDriver lDriver = new FormDriver()
				.Then<FoPlanningTable>(f => FormDriver.Find<Button>(f, "buRead").PerformClick())
				.Then<DiPlanningReadManual>(d =>
				{
					FormDriver.Find<TextBox>(d, "tbMeterID").Text = "M-100";
					FormDriver.Find<ComboBox>(d, "cbType").SelectedIndex = 0;
					FormDriver.Find<TextBox>(d, "tbValue").Text = (123.5).ToString();
					FormDriver.Find<ComboBox>(d, "cbUnit").Text = "m3";
					FormDriver.Find<TextBox>(d, "tbComment").Text = "gate locked";
					FormDriver.Find<ComboBox>(d, "cbRouteName").Text = "North";
					FormDriver.Find<TextBox>(d, "tbSiteID").Text = "S1";
					Assert.True(FormDriver.Find<CheckBox>(d, "chbRouteReady").Checked);
					FormDriver.Find<Button>(d, "buSave").PerformClick();
				})
				.Then<FoPlanningTable>(f =>
				{
					lRows = Grid(f).Rows.Count - Grid(f).Rows.Fixed;
					f.Close();
				}))
			{
				FoPlanningTable.Execute(Channel.Manual);
				Assert.True(lDriver.Finished && lDriver.Failure == null, lDriver.Failure);
			}
			Assert.Equal(1, lRows);

			int lMeters, lReady, lSkipped, lCopied;
			lDM.MakeRoutes(out lMeters, out lReady, out lSkipped, out lCopied);
			Assert.Equal(1, lMeters);
			Assert.Equal(1, lReady);
			Assert.Equal(1, lCopied);
			Assert.Equal("North 0/1", RouteData.Routes());
			Assert.Contains("M-100", RouteData.Sites("North"));
			Assert.Contains("S1", RouteData.Sites("North"));
		}

		[Fact]
		public void NextSequenceOfARouteWhoseMeterHasNoSequence()
		{
			DataManager lDM = RouteData.Use(RouteData.NewDir("planning-noseq"));
			lDM.ChannelID = Channel.Manual;
			object[] lReading = DataManager.Create_rdt_values();
			lReading[DataManager.i_rdtID] = 0;
			lReading[DataManager.i_rdtMTRID] = "M-1";
			object[] lPlan = DataManager.Create_pln_values();
			lPlan[DataManager.i_plnID] = 0;
			lPlan[DataManager.i_plnREADY] = true;
			lPlan[DataManager.i_plnSITEID] = "S1";
			lPlan[DataManager.i_plnROUTE] = "North";
			lDM.StoreOffRoute(lReading, lPlan, -1);
			int lMeters, lReady, lSkipped, lCopied;
			lDM.MakeRoutes(out lMeters, out lReady, out lSkipped, out lCopied);
			Assert.Equal(1, lCopied);
			// the site made from a plan without a sequence has none; the next meter of the route gets 1
			Assert.Equal(1, lDM.GetNextSeq("North"));
		}

		// a manual reading of meter aMeterID with its plan, saved
		private static void EnterManual(DiPlanningReadManual aDialog, string aMeterID)
		{
			FormDriver.Find<TextBox>(aDialog, "tbMeterID").Text = aMeterID;
			FormDriver.Find<ComboBox>(aDialog, "cbType").SelectedIndex = 0;
			FormDriver.Find<TextBox>(aDialog, "tbSiteID").Text = "S" + aMeterID;
			FormDriver.Find<Button>(aDialog, "buSave").PerformClick();
		}

		[Fact]
		public void TheSameMeterIsNotPlannedTwice()
		{
			RouteData.Use(RouteData.NewDir("planning-twice"));
			string lMessage = null;
			int lRows = -1;
			using (FormDriver lDriver = new FormDriver()
				.Then<FoPlanningTable>(f => FormDriver.Find<Button>(f, "buRead").PerformClick())
				.Then<DiPlanningReadManual>(d => EnterManual(d, "M-7"))
				.Then<FoPlanningTable>(f => FormDriver.Find<Button>(f, "buRead").PerformClick())
				.Then<DiPlanningReadManual>(d => EnterManual(d, "M-7"))
				.ThenMessageBox((c, t) => lMessage = t)
				.Then<FoPlanningTable>(f =>
				{
					lRows = Grid(f).Rows.Count - Grid(f).Rows.Fixed;
					f.Close();
				}))
			{
				FoPlanningTable.Execute(Channel.Manual);
				Assert.True(lDriver.Finished && lDriver.Failure == null, lDriver.Failure);
			}
			Assert.Contains("M-7", lMessage);
			Assert.Equal(1, lRows);
		}

		// a planned meter of aChannel with the configuration aConfig
		private static void PlanMeter(DataManager aDM, short aChannel, string aConfig)
		{
			aDM.ChannelID = aChannel;
			object[] lReading = DataManager.Create_rdt_values();
			lReading[DataManager.i_rdtID] = 0;
			lReading[DataManager.i_rdtMTRID] = "M-1";
			lReading[DataManager.i_rdtMTRCNF] = aConfig;
			object[] lPlan = DataManager.Create_pln_values();
			lPlan[DataManager.i_plnID] = 0;
			aDM.StoreOffRoute(lReading, lPlan, -1);
		}

		[Fact]
		public void ConfigureMeterShowsTheAlrenoRFSettingsAndRefusesWithoutALicence()
		{
			const string Key = "000102030405060708090A0B0C0D0E0F";
			DataManager lDM = RouteData.Use(RouteData.NewDir("planning-config"));
			LicenseInfo.Load();
			PlanMeter(lDM, Channel.AlrenoRF, "Type=960,SRFAdd=" + (AlrenoRFAddress)12345678u + ",EncKey=" + Key);
			PlanMeter(lDM, Channel.Scout, "Type=915,ScAdd=001A2B000001");
			decimal lShown = 0, lRead = 0;
			string lRefusal = null;
			using (new DeviceLine("sirt", "meter 12345678 " + Key + " 1234567 13 00 150\nreg 200000B2 64\n", "COM1"))
			using (FormDriver lDriver = new FormDriver()
				.Then<FoPlanningTable>(f => FormDriver.Field<MenuItem>(f, "miConfigMeter").PerformClick())
				.Then<DiConfigAlrenoRF>(d =>
				{
					Tests.Shell.ShellApp.Activate(d);
					NumericUpDown lInterval = FormDriver.Find<NumericUpDown>(d, "nudLoggingInterval");
					lShown = lInterval.Value;
					lInterval.Value = 120;
					FormDriver.Find<Button>(d, "buWrite").PerformClick();
				})
				.ThenMessageBox((c, t) => { }, DialogResult.Yes)
				.ThenMessageBox((c, t) => { })
				.Then<DiConfigAlrenoRF>(d =>
				{
					FormDriver.Find<NumericUpDown>(d, "nudLoggingInterval").Value = 1;
					FormDriver.Find<Button>(d, "buRead").PerformClick();
					lRead = FormDriver.Find<NumericUpDown>(d, "nudLoggingInterval").Value;
					d.Close();
				})
				.Then<FoPlanningTable>(f => f.Close()))
			{
				FoPlanningTable.Execute(Channel.AlrenoRF);
				Assert.True(lDriver.Finished && lDriver.Failure == null, lDriver.Failure);
			}
			using (new DeviceLine("scout", "wavecard 001A18000001\nmodule 001A2B000001 waveflow\n"))
			using (FormDriver lDriver = new FormDriver()
				.Then<FoPlanningTable>(f => FormDriver.Field<MenuItem>(f, "miConfigMeter").PerformClick())
				.ThenMessageBox((c, t) => lRefusal = t)
				.Then<FoPlanningTable>(f => f.Close()))
			{
				FoPlanningTable.Execute(Channel.Scout);
				Assert.True(lDriver.Finished && lDriver.Failure == null, lDriver.Failure);
			}
			Assert.Equal(60, lShown);
			Assert.Equal(120, lRead);
			Assert.Equal(Resources.FoMain_LicenseRequired, lRefusal);
		}

		[Fact]
		public void AlrenoRFOffRouteReadingAddsTheMetersFound()
		{
			const string Key1 = "000102030405060708090A0B0C0D0E0F";
			const string Key2 = "F0E1D2C3B4A5968778695A4B3C2D1E0F";
			DataManager lDM = RouteData.Use(RouteData.NewDir("planning-rf"));
			ConfigurationFileXml lRdt = lDM.RdtConfig;
			string lSection = DataManager.rdtOffRoute + "\\" + DataManager.rdtAlrenoRF;
			lRdt.SetValue(lSection, DataManager.rdtAlrenoRFShowOptionDialog, false);
			lRdt.SetValue(lSection, DataManager.rdtAlrenoRFRdtMode, true);
			lRdt.SetValue(DataManager.rdtAlrenoRF, DataManager.rdtAlrenoRFexpBUPInterval, 2);
			lRdt.SetValue(DataManager.rdtAlrenoRF, DataManager.rdtAlrenoRFexpLATInterval, 1);
			int lResults = -1, lRows = -1;
			try
			{
				using (new DeviceLine("sirt", "meter 12345678 " + Key1 + " 1234567 13 00 150\nmeter 87654321 " + Key2 + " 42000 14 00 120\nreg 200000B2 64\ninterval 200\n", "COM1"))
				using (FormDriver lDriver = new FormDriver()
					.Then<FoPlanningTable>(f => FormDriver.Find<Button>(f, "buRead").PerformClick())
					.Then<DiOffrouteResults>(d =>
					{
						lResults = FormDriver.Field<CheckBox[]>(d, "boxes").Length;
						FormDriver.Find<Button>(d, "buOK").PerformClick();
					})
					.Then<DiPlanningReadManual>(d =>
					{
						FormDriver.Find<ComboBox>(d, "cbRouteName").Text = "East";
						FormDriver.Find<Button>(d, "buSaveAll").PerformClick();
					})
					.Then<FoPlanningTable>(f =>
					{
						lRows = Grid(f).Rows.Count - Grid(f).Rows.Fixed;
						f.Close();
					}))
				{
					FoPlanningTable.Execute(Channel.AlrenoRF);
					Assert.True(lDriver.Finished && lDriver.Failure == null, lDriver.Failure);
				}
			}
			finally
			{
				lRdt.SetValue(lSection, DataManager.rdtAlrenoRFShowOptionDialog, null);
				lRdt.SetValue(lSection, DataManager.rdtAlrenoRFRdtMode, null);
				lRdt.SetValue(DataManager.rdtAlrenoRF, DataManager.rdtAlrenoRFexpBUPInterval, null);
				lRdt.SetValue(DataManager.rdtAlrenoRF, DataManager.rdtAlrenoRFexpLATInterval, null);
			}
			Assert.Equal(2, lResults);
			Assert.Equal(2, lRows);
			// both stored in the channel's tables with the plan given (Save all) for the route East
			string lPlan = System.IO.File.ReadAllText(lDM.GetOffRouteDirPath(Channel.AlrenoRF) + DataManager.PlanFileName);
			Assert.Equal(2, lPlan.Split(new string[] { "East" }, StringSplitOptions.None).Length - 1);
			string lReadings = System.IO.File.ReadAllText(lDM.GetOffRouteDirPath(Channel.AlrenoRF) + DataManager.ReadingFileName);
			Assert.Contains(((AlrenoRFAddress)12345678u).ToString(), lReadings);
			Assert.Contains(((AlrenoRFAddress)87654321u).ToString(), lReadings);
		}
	}
}
