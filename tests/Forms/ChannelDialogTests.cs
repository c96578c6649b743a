// The per-channel option dialogs: the connection options of Alreno and M-Bus store the port their
// manager's setup then puts on the line, and their Test button reaches the device stand-in; the
// off-route options of AlrenoRF store what the manager's loadChannelOffRouteConfig loads for
// getOffRoute; those of Ramar and AlrenoRF refuse a missing transponder and a wrong key length; the
// connection options of AlrenoRF open with any stored transmit interval; those of Flag keep the stored
// read point.
using System;
using System.Reflection;
using System.Windows.Forms;
using melroza;
using SelmeVia;
using SelmeVia.Communication;
using SelmeVia.Protocols.AlrenoRF;
using Tests.Common;
using Xunit;

namespace Tests.Forms
{
	public class ChannelDialogTests
	{
		private readonly DataManager _DataManager;

		public ChannelDialogTests()
		{
			new DataManager();
			_DataManager = RouteData.Use(RouteData.NewDir("channel-dialogs"));
		}

		// a protected step of the channel's reading manager
		private ReadingManager Run(short aChannel, string aStep)
		{
			ReadingManager lManager = _DataManager.ReadingManagers[aChannel];
			typeof(ReadingManager).GetMethod(aStep, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(lManager, null);
			return lManager;
		}

		/// <summary>
		/// Picks COM5 in the dialog T, presses Test (its message box is kept in aBox) and OK.
		/// </summary>
		private static void ConnectionOptions<T>(string aKind, string aData, Func<bool> aExecute, string[] aBox) where T : Form
		{
			using (new DeviceLine(aKind, aData, "COM5"))
			using (FormDriver lDriver = new FormDriver()
				.Then<T>(d =>
				{
					ComboBox lPorts = FormDriver.Find<ComboBox>(d, "cbComPort");
					lPorts.SelectedIndex = lPorts.FindStringExact("COM5");
					FormDriver.Find<Button>(d, "buTest").PerformClick();
				})
				.ThenMessageBox((c, t) => { aBox[0] = c; aBox[1] = t; })
				.Then<T>(d => FormDriver.Find<Button>(d, "buOK").PerformClick()))
			{
				Assert.True(aExecute());
				Assert.True(lDriver.Finished, lDriver.Failure);
			}
		}

		private string Port()
		{
			return _DataManager.SerialCommunicator.ConnectionParams[SerialCommunicator.SerialParamNames[0]];
		}

		[Fact]
		public void AlrenoConnectionOptionsStoreThePortTheReadingUsesAndTestReachesTheGun()
		{
			string[] lBox = new string[2];
			try
			{
				ConnectionOptions<DiConnectionOptionsAlreno>("alreno", "fixed 0123 12345678\n", DiConnectionOptionsAlreno.Execute, lBox);
				Assert.Equal(Resources.DiConnectionOptionsAlreno_DeviceDetected, lBox[1]);
				Run(Channel.Alreno, "setup");
				Assert.Equal("5", Port());
			}
			finally
			{
				_DataManager.RdtConfig.SetValue(DataManager.rdtAlreno, DataManager.rdtAlrenoComNumber, null);
				_DataManager.RdtConfig.Save();
			}
		}

		[Fact]
		public void MBusConnectionOptionsStoreThePortTheReadingUsesAndTestReachesTheMeters()
		{
			string[] lBox = new string[2];
			try
			{
				ConnectionOptions<DiConnectionOptionsMBus>("mbus", "meter 5 12345678 SEN 4A 07 0C13=12345\n", DiConnectionOptionsMBus.Execute, lBox);
				Assert.Equal(Resources.DiConnectionOptionsMBus_MeterDetected, lBox[1]);
				Run(Channel.MBus, "setup");
				Assert.Equal("5", Port());
				Assert.Equal("2400", _DataManager.SerialCommunicator.ConnectionParams[SerialCommunicator.SerialParamNames[1]]);
			}
			finally
			{
				_DataManager.RdtConfig.SetValue(DataManager.rdtMBus, DataManager.rdtMBusComNumber, null);
				_DataManager.RdtConfig.Save();
			}
		}

		[Fact]
		public void AlrenoRFConnectionOptionsOpenWithTheLeastTransmitIntervalStored()
		{
			decimal lBUP = 0, lLAT = 0;
			_DataManager.RdtConfig.SetValue(DataManager.rdtAlrenoRF, DataManager.rdtAlrenoRFexpBUPInterval, 5);
			_DataManager.RdtConfig.SetValue(DataManager.rdtAlrenoRF, DataManager.rdtAlrenoRFexpLATInterval, 20);
			try
			{
				using (FormDriver lDriver = new FormDriver()
					.Then<DiConnectionOptionsAlrenoRF>(d =>
					{
						lBUP = FormDriver.Find<NumericUpDown>(d, "nudBUPInterval").Value;
						lLAT = FormDriver.Find<NumericUpDown>(d, "nudLATInterval").Value;
						d.DialogResult = DialogResult.Cancel;
					}))
				{
					DiConnectionOptionsAlrenoRF.Execute(false);
					Assert.True(lDriver.Finished, lDriver.Failure);
				}
			}
			finally
			{
				_DataManager.RdtConfig.SetValue(DataManager.rdtAlrenoRF, DataManager.rdtAlrenoRFexpBUPInterval, null);
				_DataManager.RdtConfig.SetValue(DataManager.rdtAlrenoRF, DataManager.rdtAlrenoRFexpLATInterval, null);
			}
			Assert.Equal(5m, lBUP);
			Assert.Equal(20m, lLAT);
		}

		[Fact]
		public void RamarOffRouteOptionsNeedATransponder()
		{
			string lRefused = null;
			using (FormDriver lDriver = new FormDriver()
				.Then<DiOffrouteReadOptionsRamar>(d =>
				{
					FormDriver.Find<RadioButton>(d, "rbOneMeter").Checked = true;
					FormDriver.Find<ComboBox>(d, "cbTranspID").Text = " ";
					FormDriver.Find<Button>(d, "buOK").PerformClick();
				})
				.ThenMessageBox((c, t) => lRefused = t)
				.Then<DiOffrouteReadOptionsRamar>(d => FormDriver.Find<Button>(d, "buCancel").PerformClick()))
			{
				Assert.False(DiOffrouteReadOptionsRamar.Execute(null));
				Assert.True(lDriver.Finished, lDriver.Failure);
			}
			Assert.Equal(Resources.DiNewConfigRamar_EmptyTranspID, lRefused);
		}

		[Fact]
		public void AlrenoRFOffRouteOptionsNeedA16ByteKeyAndAreWhatTheManagerLoads()
		{
			const string Key = "000102030405060708090A0B0C0D0E0F";
			string lSection = DataManager.rdtOffRoute + "\\" + DataManager.rdtAlrenoRF;
			string lRefused = null;
			try
			{
				using (FormDriver lDriver = new FormDriver()
					.Then<DiOffrouteReadOptionsAlrenoRF>(d =>
					{
						FormDriver.Find<RadioButton>(d, "rbOneMeter").Checked = true;
						FormDriver.Find<TextBox>(d, "tbAddress").Text = ((AlrenoRFAddress)12345678u).ToString();
						FormDriver.Find<TextBox>(d, "tbEncryptionKey").Text = "0001";
						FormDriver.Find<Button>(d, "buOK").PerformClick();
					})
					.ThenMessageBox((c, t) => lRefused = t)
					.Then<DiOffrouteReadOptionsAlrenoRF>(d =>
					{
						FormDriver.Find<TextBox>(d, "tbEncryptionKey").Text = Key;
						FormDriver.Find<CheckBox>(d, "chbStoredValues").Checked = true;
						FormDriver.Find<CheckBox>(d, "chbWakeUp").Checked = true;
						FormDriver.Find<CheckBox>(d, "chbDontStopSIRT").Checked = true;
						FormDriver.Find<ComboBox>(d, "cbRouteName").Text = "East";
						FormDriver.Find<ComboBox>(d, "cbReadPoint").Text = "Gate";
						FormDriver.Find<Button>(d, "buOK").PerformClick();
					}))
				{
					Assert.True(DiOffrouteReadOptionsAlrenoRF.Execute(null));
					Assert.True(lDriver.Finished, lDriver.Failure);
				}
				Assert.Equal(Resources.ReadingManagerAlrenoRF_InvalidEncryptionKey, lRefused);
				ReadingManager lManager = Run(Channel.AlrenoRF, "loadChannelOffRouteConfig");
				Assert.False(FormDriver.Field<bool>(lManager, "_AllMeters"));
				Assert.Equal(12345678u, (uint)FormDriver.Field<AlrenoRFAddress>(lManager, "_Address"));
				Assert.Equal(Key, HexString.ToString(FormDriver.Field<byte[]>(lManager, "_EncryptionKey")));
				Assert.True(FormDriver.Field<bool>(lManager, "_StoredValues"));
				Assert.True(FormDriver.Field<bool>(lManager, "_WakeUpMeter"));
				Assert.True(FormDriver.Field<bool>(lManager, "_DontStopSIRT"));
				Assert.Equal("East", FormDriver.Field<string>(lManager, "route"));
				Assert.Equal("Gate", FormDriver.Field<string>(lManager, "point"));
			}
			finally
			{
				_DataManager.RdtConfig.DeleteSection(lSection);
				_DataManager.RdtConfig.Save();
			}
		}

		// OK without touching the read point keeps the point stored before
		[Fact]
		public void FlagOffRouteOptionsKeepTheStoredReadPoint()
		{
			string lSection = DataManager.rdtOffRoute + "\\" + DataManager.rdtFlag;
			_DataManager.RdtConfig.SetValue(lSection, DataManager.rdtPointName, "Gate");
			try
			{
				using (FormDriver lDriver = new FormDriver()
					.Then<DiOffrouteReadOptionsFlag>(d => FormDriver.Find<Button>(d, "buOK").PerformClick()))
				{
					Assert.True(DiOffrouteReadOptionsFlag.Execute(null));
					Assert.True(lDriver.Finished, lDriver.Failure);
				}
				ReadingManager lManager = Run(Channel.Flag, "loadChannelOffRouteConfig");
				Assert.Equal("Gate", FormDriver.Field<string>(lManager, "point"));
			}
			finally
			{
				_DataManager.RdtConfig.DeleteSection(lSection);
				_DataManager.RdtConfig.Save();
			}
		}
	}
}
