using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using melroza;
using SelmeVia;
using SelmeVia.Communication;
using SelmeVia.Protocols;
using SelmeVia.Protocols.Alreno;
using SelmeVia.Protocols.AlrenoRF;
using SelmeVia.Protocols.Flag;
using SelmeVia.Protocols.Ramar;
using SelmeVia.Protocols.Scout;
using Tests.Common;
using Tests.Forms;
using Xunit;

namespace Tests.Reading
{
	// The reading managers as DataManager's ReadingManagerCollection creates them: route readings
	// that land in DataManager's route tables (Manual, AlrenoRF over the SIRT receiver stand-in),
	// the licence check of the licensed channels, and below that check the reading results of those
	// channels from their device stand-ins.
	public class ReadingManagerTests : IDisposable
	{
		private const short RouteID = 1;
		private readonly string _Dir;
		private readonly DataManager _DataManager;

		public ReadingManagerTests()
		{
			_Dir = Path.Combine(Path.GetTempPath(), "reading-" + Guid.NewGuid().ToString("N").Substring(0, 12));
			Directory.CreateDirectory(_Dir);
			_DataManager = new DataManager();
			_DataManager.DataDirPath = _Dir + Path.DirectorySeparatorChar;
			ReadingManager.GetConfigByAddress = delegate { return null; };
			RouteData.DropAlrenoRFManager();
		}

		public void Dispose()
		{
			ReadingManager.GetConfigByAddress = null;
			ReadingManager.GetMeterSite = null;
			ReadingManager.GetMeterSiteByAddress = null;
			ReadingManager.InRouteReadout = false;
			Directory.Delete(_Dir, true);
		}

		// a route of aTotal meters with nothing read yet
		private void CreateRoute(short aTotal)
		{
			_DataManager.RouteID = RouteID;
			object[] rts = DataManager.Create_rts_values();
			rts[DataManager.i_rtsROUTEID] = RouteID;
			rts[DataManager.i_rtsNAME] = "Route";
			rts[DataManager.i_rtsDONE] = (short)0;
			rts[DataManager.i_rtsTOTAL] = aTotal;
			_DataManager.StoreRoute(rts, -1);
			ReadingManager.LoadRouteConfig();
			ReadingManager.InRouteReadout = true;
			ReadingManager.routeSingleReadout = false;
		}

		private short DoneCount()
		{
			object[] rts = DataManager.Create_rts_values();
			rts[DataManager.i_rtsROUTEID] = RouteID;
			int row;
			_DataManager.LoadRoute(rts, out row);
			return (short)rts[DataManager.i_rtsDONE];
		}

		// the stored reading of route site aID
		private object[] Reading(int aID)
		{
			object[] rdt = DataManager.Create_rdt_values();
			Assert.NotEqual(-1, _DataManager.LoadRouteReadout(aID, rdt));
			return rdt;
		}

		private static T Field<T>(object aObject, string aName)
		{
			return (T)aObject.GetType().GetField(aName, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(aObject);
		}

		// types the next value into each manual reading dialog and confirms it
		private static Timer EnterValues(Queue<double> aValues)
		{
			Timer timer = new Timer();
			timer.Interval = 100;
			timer.Tick += delegate
			{
				DiRouteReadManual dialog = UIUtils.CurrentForm as DiRouteReadManual;
				if (dialog == null || !dialog.Visible || aValues.Count == 0)
					return;
				Field<TextBox>(dialog, "tbValue").Text = aValues.Dequeue().ToString();
				dialog.DialogResult = DialogResult.OK;
			};
			timer.Start();
			return timer;
		}

		// closes the dialogs still open after aSeconds (an error box of a failed reading), so the
		// test fails instead of waiting for a user
		private static Timer Watchdog(int aSeconds)
		{
			Timer timer = new Timer();
			timer.Interval = aSeconds * 1000;
			timer.Tick += delegate
			{
				foreach (Form form in new List<Form>(Application.OpenForms.Cast<Form>()))
					form.Close();
			};
			timer.Start();
			return timer;
		}

		[Fact]
		public void ManualRouteOfTwoMetersLandsBothValuesInTheRouteTables()
		{
			CreateRoute(2);
			ReadingManager manager = _DataManager.ReadingManagers[Channel.Manual];
			List<object[]> shown = new List<object[]>();
			Queue<double> values = new Queue<double>(new double[] { 12.5, 7.25 });
			PrepareRouteSite prepare = delegate(int aID, out string aConfigStr, out string aMeterID, out PlausibilityCheck aCheck)
			{
				aConfigStr = ReadingResultManual.GetConfigStr(MeterType.WaterMeter);
				aMeterID = "M" + aID;
				aCheck = new PlausibilityCheck();
				aCheck.LastMeterID = aMeterID;
				aCheck.LastType = MeterType.WaterMeter;
			};
			Timer timer = EnterValues(values);
			Timer watchdog = Watchdog(30);
			try
			{
				Assert.True(manager.Connect());
				Assert.True(manager.ReadRoute(new int[] { 0, 1 }, prepare, r => shown.Add(r), null));
			}
			finally
			{
				timer.Stop();
				watchdog.Stop();
				manager.Disconnect();
			}

			object[] first = Reading(0);
			object[] second = Reading(1);
			Assert.Equal(12.5, (double)first[DataManager.i_rdtVALUE]);
			Assert.Equal(7.25, (double)second[DataManager.i_rdtVALUE]);
			Assert.Equal("M0", first[DataManager.i_rdtMTRID]);
			Assert.Equal("M1", second[DataManager.i_rdtMTRID]);
			Assert.Equal(RdtStatus.OK, (byte)first[DataManager.i_rdtSTATUS]);
			Assert.True((bool)second[DataManager.i_rdtMANUAL]);
			Assert.Equal(2, DoneCount());
			Assert.Equal(2, shown.Count);
		}

		[Fact]
		public void EditingAnUnreadSiteStoresTheEnteredValueAsAManualReading()
		{
			CreateRoute(2);
			PlausibilityCheck check = new PlausibilityCheck();
			check.LastMeterID = "M1";
			check.LastType = MeterType.WaterMeter;
			object[] shown = null;
			Timer timer = EnterValues(new Queue<double>(new double[] { 3.25 }));
			Timer watchdog = Watchdog(30);
			try
			{
				_DataManager.ReadingManagers[Channel.Manual].EditRoute(RouteID, 1, check, r => shown = r, null);
			}
			finally
			{
				timer.Stop();
				watchdog.Stop();
			}

			object[] reading = Reading(1);
			Assert.Equal(3.25, (double)reading[DataManager.i_rdtVALUE]);
			Assert.Equal("M1", reading[DataManager.i_rdtMTRID]);
			Assert.True((bool)reading[DataManager.i_rdtMANUAL]);
			Assert.Equal(RdtStatus.OK, (byte)reading[DataManager.i_rdtSTATUS]);
			Assert.Equal(1, DoneCount());
			Assert.Equal(1, shown[DataManager.i_rdtID]);
		}

		[Fact]
		public void TheConfigurationOfAManualMeterNamesItsZPAMeterType()
		{
			string text = _DataManager.ReadingManagers[Channel.Manual].GetConfigDescription("Type=" + MeterType.ZPAelmer3phaseStat);
			Assert.Contains(MeterType.rsZPAelmer3phaseStat, text);
			Assert.Equal(MeterType.ZPAelmer3phaseStat, MeterType.Parse(MeterType.GetName(MeterType.ZPAelmer3phaseStat)));
		}

		[Fact]
		public void ASiteTableOpenForReadingTakesAnAppendedRow()
		{
			TextFile1 sites = DataManager.Create_site(DataManager.i_steSITEID);
			sites.FileName = Path.Combine(_Dir, "site.tx1");
			object[] site = DataManager.Create_ste_values();
			site[DataManager.i_steID] = 0;
			site[DataManager.i_steSITEID] = "S1";
			sites.WriteLine(site);
			sites.Open();
			site[DataManager.i_steID] = 1;
			site[DataManager.i_steSITEID] = "S2";
			sites.WriteLine(site);
			sites.Close();
			Assert.Equal(1, sites.FindLine("S2"));
		}

		[Fact]
		public void DeletingARouteReadingRemovesItAndLowersTheDoneCount()
		{
			CreateRoute(2);
			object[] rdt = DataManager.Create_rdt_values();
			rdt[DataManager.i_rdtID] = 0;
			rdt[DataManager.i_rdtVALUE] = 3.5;
			_DataManager.StoreRouteReadout(rdt);
			object[] rts = DataManager.Create_rts_values();
			rts[DataManager.i_rtsROUTEID] = RouteID;
			int row;
			_DataManager.LoadRoute(rts, out row);
			rts[DataManager.i_rtsDONE] = (short)1;
			_DataManager.StoreRoute(rts, row);
			object[] shown = null;

			ReadingManager.DeleteRouteReading(RouteID, 0, r => shown = r, null);

			Assert.Equal(-1, _DataManager.LoadRouteReadout(0, DataManager.Create_rdt_values()));
			Assert.Equal(0, DoneCount());
			Assert.Equal(0, shown[DataManager.i_rdtID]);
			Assert.Null(shown[DataManager.i_rdtVALUE]);
		}

		// the Manual channel as a channel whose new-meter dialog the user cancels
		private class CancelledNewMeter : ReadingManagerManual
		{
			protected override bool getNewMeterConfig(ReadingResult rdt)
			{
				return false;
			}
		}

		[Fact]
		public void OffRouteReadingLeavesOutANewMeterWhoseDialogIsCancelled()
		{
			int stored = 0;
			using (new FormDriver().Then<DiOffrouteResults>(d => FormDriver.Find<Button>(d, "buOK").PerformClick()))
				Assert.True(new CancelledNewMeter().ReadOffRoute(null, delegate { stored++; }));
			Assert.Equal(0, stored);
		}

		[Fact]
		public void ALicensedChannelWithoutALicenceRefusesAndAsksForIt()
		{
			string dir = Path.GetDirectoryName(typeof(LicenseInfo).Assembly.Location);
			LicenseInfo.Load();
			ReadingManager manager = _DataManager.ReadingManagers[Channel.Alreno];
			using (new DeviceLine("alreno", "fixed 0123 12345678\n", "COM1"))
			{
				try
				{
					Assert.False(manager.Connect());
					Assert.True(manager.LicenseRequired);
				}
				finally
				{
					manager.Disconnect();
				}
			}
			Assert.False(File.Exists(Path.Combine(dir, LicenseInfo.LicenseFileName)));
			Assert.False(File.Exists(Path.Combine(dir, LicenseInfo.TrialFileName)));
		}

		// route sites of the AlrenoRF channel (7) with their configuration (column MTRCNF), not read
		// (STATUS empty)
		private static SimpleTable AlrenoRFSites(params string[] aConfigs)
		{
			SimpleTable sites = new SimpleTable();
			for (int i = 0; i < 28; i++)
				sites.AddColumn(i == 6 ? FoRouteTable.cnMTRCNF : i == 27 ? FoRouteTable.cnSTATUS : "c" + i);
			for (int i = 0; i < aConfigs.Length; i++)
			{
				SimpleRow row = sites.Append();
				row[0] = i;
				row[5] = Channel.AlrenoRF;
				row[6] = aConfigs[i];
			}
			return sites;
		}

		// the third meter of the route is not heard by the receiver; the second counts 10 l pulses
		[Fact]
		public void AlrenoRFReadsARouteOfThreeMetersFromTheReceiverOnce()
		{
			const string Key1 = "000102030405060708090A0B0C0D0E0F";
			const string Key2 = "F0E1D2C3B4A5968778695A4B3C2D1E0F";
			string config1 = "Type=" + MeterType.iPERL + ",SRFAdd=" + ((AlrenoRFAddress)12345678u).ToString() + ",EncKey=" + Key1;
			string config2 = "Type=" + MeterType.iPERL + ",SRFAdd=" + ((AlrenoRFAddress)87654321u).ToString() + ",EncKey=" + Key2;
			string config3 = "Type=" + MeterType.iPERL + ",SRFAdd=" + ((AlrenoRFAddress)11223344u).ToString() + ",EncKey=" + Key1;
			CreateRoute(3);
			ReadingManager manager = _DataManager.ReadingManagers[Channel.AlrenoRF];
			SimpleTable sites = AlrenoRFSites(config1, config2, config3);
			ReadingManager.GetMeterSite = aRow => aRow < sites.RowCount ? sites[aRow] : null;
			// the hooks a route table sets (other tests leave theirs behind)
			ReadingManager.GetConfigByAddress = delegate(ReadingManager aManager, string aAddress, object aDetail)
			{
				for (int i = 0; i < sites.RowCount; i++)
					if (aManager.IsThatConfig(new ConfigStr((string)sites[i, 6]), aAddress, aDetail))
						return new ConfigStr((string)sites[i, 6]);
				return null;
			};
			ReadingManager.BeforeReadout = ReadingManager.AfterReadout = null;
			int read = 0, processed = 0, errors = 0;
			ReadingManager.UpdateRouteProgress = delegate(RouteReadingError aError, string aMessage, int aRead, int aProcessed)
			{
				read += aRead;
				processed += aProcessed;
				if (aError != RouteReadingError.None)
					errors++;
			};
			ReadingManager.GetMeterSiteByAddress = delegate(ReadingManager aManager, string aAddress, object aDetail)
			{
				for (int i = 0; i < sites.RowCount; i++)
					if (aManager.IsThatConfig(new ConfigStr((string)sites[i, 6]), aAddress, aDetail))
						return sites[i];
				return null;
			};
			PrepareRouteSite prepare = delegate(int aID, out string aConfigStr, out string aMeterID, out PlausibilityCheck aCheck)
			{
				aConfigStr = (string)sites[aID, 6];
				aMeterID = null;
				aCheck = new PlausibilityCheck();
			};
			// not fast: each meter is asked for its SEMI (with its pulse weight); the meter not heard
			// ends its wait after two BUP intervals (1 s) and is skipped in the error dialog
			ConfigurationFileXml rdtConfig = _DataManager.RdtConfig;
			rdtConfig.SetValue(DataManager.rdtRoute + "\\" + DataManager.rdtAlrenoRF, DataManager.rdtAlrenoRFFastMode, false);
			rdtConfig.SetValue(DataManager.rdtAlrenoRF, DataManager.rdtAlrenoRFexpBUPInterval, 1);
			Timer skip = new Timer();
			skip.Interval = 100;
			skip.Tick += delegate
			{
				DiRouteReadoutError dialog = UIUtils.CurrentForm as DiRouteReadoutError;
				if (dialog != null && dialog.Visible)
					dialog.DialogResult = DialogResult.Ignore;
			};
			using (new DeviceLine("sirt", "meter 12345678 " + Key1 + " 1234567 13 00 150\nmeter 87654321 " + Key2 + " 42000 14 00 120\ninterval 200\n" +
				"reg 200000B2 64\n", "COM1"))
			{
				Timer watchdog = Watchdog(60);
				skip.Start();
				try
				{
					Assert.True(manager.Connect());
					Assert.True(manager.ReadRoute(new int[] { 0, 1, 2 }, prepare, null, null));
				}
				finally
				{
					skip.Stop();
					watchdog.Stop();
					manager.Disconnect();
					rdtConfig.SetValue(DataManager.rdtRoute + "\\" + DataManager.rdtAlrenoRF, DataManager.rdtAlrenoRFFastMode, null);
					rdtConfig.SetValue(DataManager.rdtAlrenoRF, DataManager.rdtAlrenoRFexpBUPInterval, null);
				}
			}

			object[] first = Reading(0);
			object[] second = Reading(1);
			Assert.NotNull(first[DataManager.i_rdtVALUE]);
			Assert.NotNull(second[DataManager.i_rdtVALUE]);
			Assert.Contains(((AlrenoRFAddress)12345678u).ToString(), (string)first[DataManager.i_rdtMTRCNF]);
			Assert.Contains(((AlrenoRFAddress)87654321u).ToString(), (string)second[DataManager.i_rdtMTRCNF]);
			// 42000 pulses of 10 l
			Assert.Equal(420.0, (double)second[DataManager.i_rdtVALUE], 9);
			Assert.Equal("m3", second[DataManager.i_rdtUNIT]);
			Assert.Equal(-1, _DataManager.LoadRouteReadout(2, DataManager.Create_rdt_values()));
			Assert.Equal(2, DoneCount());
			// one readout: two read, the third reported as not read
			Assert.Equal(2, read);
			Assert.Equal(3, processed);
			Assert.Equal(1, errors);
			// each reading with its log file
			string log;
			_DataManager.LoadLog((string)second[DataManager.i_rdtTEMPLATE], true, out log);
			Assert.Contains(((AlrenoRFAddress)87654321u).ToString(), log);
		}

		// below the licence check: the channel's line set up as its manager does, connected
		private SerialCommunicator Line(Protocol aProtocol, Action<SerialCommunicator> aTypical)
		{
			SerialCommunicator com = _DataManager.SerialCommunicator;
			aTypical(com);
			_DataManager.Com = com;
			aProtocol.Com = com;
			com.Connect();
			return com;
		}

		[Fact]
		public void RamarResultsOfTwoTranspondersComeFromOneReadout()
		{
			using (new DeviceLine("ramar", "transponder 00001234 0 567\ntransponder 00004321 0 89\n"))
			{
				ReadingManager manager = _DataManager.ReadingManagers[Channel.Ramar];
				SerialCommunicator com = Line(_DataManager.ProtocolRamar, c => ProtocolRamar.SetTypicalRS232communicator(c, 5));
				try
				{
					Assert.True(_DataManager.ProtocolRamar.InitHandTrack());
					ReadingResultRamar first = (ReadingResultRamar)manager.CreateReadingResult();
					ReadingResultRamar second = (ReadingResultRamar)manager.CreateReadingResult();
					first.TransponderID = "00001234";
					second.TransponderID = "00004321";
					Assert.True(first.Read());
					Assert.True(second.Read());
					Assert.Equal(567.0, first.Value);
					Assert.Equal(89.0, second.Value);
				}
				finally
				{
					com.Disconnect();
				}
			}
		}

		[Fact]
		public void MBusResultsOfTwoMetersByPrimaryAddress()
		{
			using (new DeviceLine("mbus", "meter 5 12345678 SEN 4A 07 0C13=12345 04FD17=0\nmeter 7 87654321 SPX 0B 07 0C13=4711 04FD17=0\n"))
			{
				ReadingManager manager = _DataManager.ReadingManagers[Channel.MBus];
				SerialCommunicator com = Line(_DataManager.ProtocolMBus, c =>
				{
					string[] values = { "5", "2400", "E", "8", "1", "False", "False", "800" };
					for (int i = 0; i < values.Length; i++)
						c.ConnectionParams[SerialCommunicator.SerialParamNames[i]] = values[i];
					c.ReplyDelay = 0;
					c.TimeoutScale = 0.1;
					c.SleepTime = 20;
				});
				try
				{
					ReadingResultMBus first = (ReadingResultMBus)manager.CreateReadingResult();
					ReadingResultMBus second = (ReadingResultMBus)manager.CreateReadingResult();
					first.Address = 5;
					second.Address = 7;
					Assert.True(first.Read());
					Assert.True(second.Read());
					Assert.Equal("12345678", first.MeterID);
					Assert.Equal(12.345, first.Value, 9);
					Assert.Equal("87654321", second.MeterID);
					Assert.Equal(4.711, second.Value, 9);
					// off route the first is a new meter: its readout, then the configuration of its dialog
					first.FillReadout(first.Record);
					using (new FormDriver().Then<DiNewConfigMBus>(d =>
					{
						FormDriver.Find<ComboBox>(d, "cbType").SelectedIndex = 1;
						FormDriver.Find<NumericUpDown>(d, "nudAddress").Value = 5;
						FormDriver.Find<ComboBox>(d, "cbBaud").Text = "2400";
						FormDriver.Find<TextBox>(d, "tbMeterID").Text = "MB-HEAT-5";
						FormDriver.Find<Button>(d, "buOK").PerformClick();
					}))
						Assert.True((bool)typeof(ReadingManager).GetMethod("getNewMeterConfig", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(manager, new object[] { first }));
					Assert.Equal(ReadingResultMBus.GetConfigStr(5, 2400, MeterType.AccuPuls), first.Record[(int)Column.ConfigStr]);
					Assert.Equal("MB-HEAT-5", first.Record[(int)Column.MeterID]);
				}
				finally
				{
					com.Disconnect();
				}
			}
		}

		[Fact]
		public void FlagResultsOfTwoMetersWithTheirMainCounters()
		{
			const string Meters =
				"meter 11111111 /ABC5WATER\n0.0(11111111)\n6.8(0001234.567*m3)\n" +
				"meter 22222222 /XYZ4\\2HEAT\n9.20(22222222)\n6.8(0000042.125*GJ)\n";
			using (new DeviceLine("flag", Meters))
			{
				ReadingManager manager = _DataManager.ReadingManagers[Channel.Flag];
				SerialCommunicator com = Line(_DataManager.ProtocolFlag, c => ProtocolFlag.SetTypicalRS232communicator(c, 5));
				try
				{
					ReadingResultFlag first = (ReadingResultFlag)manager.CreateReadingResult();
					ReadingResultFlag second = (ReadingResultFlag)manager.CreateReadingResult();
					first.Address = "11111111";
					second.Address = "22222222";
					Assert.True(first.Read());
					Assert.True(second.Read());
					Assert.Equal(1234.567, first.Value, 9);
					Assert.Equal("m3", first.ValueUnit);
					Assert.Equal("11111111", first.MeterID);
					Assert.Equal(42.125, second.Value, 9);
					Assert.Equal("22222222", second.MeterID);
				}
				finally
				{
					if (com.Connected)
						com.Disconnect();
				}
			}
		}

		[Fact]
		public void AlrenoResultsOfTwoMetersFromOneReadAll()
		{
			using (new DeviceLine("alreno", "fixed 0123 12345678\nvariable B 87654321 4567 -1 8\n"))
			{
				ReadingManager manager = _DataManager.ReadingManagers[Channel.Alreno];
				SerialCommunicator com = Line(_DataManager.ProtocolAlreno, c => AlrenoProtocol.SetTypicalRS232communicator(c, 5));
				try
				{
					ReadingResult first = manager.CreateReadingResult();
					ReadingResult second = manager.CreateReadingResult();
					first.MeterID = "12345678";
					second.MeterID = "87654321";
					Assert.True(first.Read());
					Assert.True(second.Read());
					Assert.Equal(123.0, first.Value);
					// 456.7 l of the gun in the cubic metres of the result
					Assert.Equal(0.4567, second.Value, 9);
					Assert.Equal("m3", second.ValueUnit);
				}
				finally
				{
					com.Disconnect();
				}
			}
		}

		[Fact]
		public void ScoutResultsOfTwoModulesComeOverTheRadio()
		{
			const string Modules =
				"wavecard 001A18000001 firmware 1.32\n" +
				"module 001A2B000001 waveflow rssi 30 wakeup 1 opmode 00 index 12345\n" +
				"module 001A2B000002 waveflow rssi 20 wakeup 1 opmode 00 index 678\n";
			using (new DeviceLine("scout", Modules))
			{
				ReadingManager manager = _DataManager.ReadingManagers[Channel.Scout];
				VelleriaProtocolScout protocol = _DataManager.ProtocolScout;
				SerialCommunicator com = Line(protocol, c =>
				{
					ScoutProtocol.SetTypicalRS232communicator(c, 5);
					c.SleepTime = 20;
				});
				try
				{
					protocol.FastMode = false;
					Assert.NotNull(protocol.InitWavecard(1));
					ReadingResultScout first = (ReadingResultScout)manager.CreateReadingResult();
					ReadingResultScout second = (ReadingResultScout)manager.CreateReadingResult();
					first.Address = new ScoutAddress("001A2B000001");
					second.Address = new ScoutAddress("001A2B000002");
					first.Input = second.Input = ScoutModuleInputID.Unknown;
					first.MBusAddress = second.MBusAddress = 0xFE;
					Assert.True(first.Read(), first.ErrorMsg);
					Assert.True(second.Read(), second.ErrorMsg);
					Assert.Equal(12345u, first.Index);
					Assert.Equal(678u, second.Index);
				}
				finally
				{
					com.Disconnect();
				}
			}
		}
	}
}
