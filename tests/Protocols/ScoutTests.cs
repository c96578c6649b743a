using System;
using System.IO;
using System.Windows.Forms;
using melroza;
using SelmeVia;
using SelmeVia.Communication;
using SelmeVia.Protocols.Scout;
using Tests.Common;
using Tests.Forms;
using Xunit;

namespace Tests.Protocols
{
	// Scout radio readings through VelleriaProtocolScout (the Scout reading manager's protocol, below
	// its licence check) over SerialCommunicator to the modem stand-in (stubs/devices: scout) and the
	// remote modules of its data file.
	public class ScoutTests : IDisposable
	{
		private const string Modules =
			"wavecard 001A18000001 firmware 1.32\n" +
			"module 001A2B000001 waveflow rssi 30 wakeup 1 opmode 00 index 12345 param 3=0A\n" +
			"module 001A2B000002 waveflow rssi 20 wakeup 1 opmode 03 index 700,800,900,1000\n" +
			"module 001A15000009 repeater\n" +
			"module 001A2B000003 waveflow opmode 00 index 4711 relayonly\n" +
			"module 001A48000004 scoutmb\n" +
			"mbus 001A48000004 5 12345678 SEN 4A 07 0C13=12345 04FD17=0\n";

		private readonly string _Dir;
		private readonly DataManager _DataManager;

		public ScoutTests()
		{
			_Dir = Path.Combine(Path.GetTempPath(), "scout-" + Guid.NewGuid().ToString("N").Substring(0, 12));
			Directory.CreateDirectory(_Dir);
			_DataManager = new DataManager();
			_DataManager.DataDirPath = _Dir + Path.DirectorySeparatorChar;
			ReadingManager.GetConfigByAddress = delegate { return null; }; // no route table: nothing configured
		}

		public void Dispose()
		{
			ReadingManager.GetConfigByAddress = null;
			Directory.Delete(_Dir, true);
		}

		// the protocol on the modem's line (COM5) as the reading manager sets it up, the modem initialized
		private VelleriaProtocolScout Connect()
		{
			SerialCommunicator com = _DataManager.SerialCommunicator;
			ScoutProtocol.SetTypicalRS232communicator(com, 5);
			com.SleepTime = 20;
			VelleriaProtocolScout p = _DataManager.ProtocolScout;
			p.Com = com;
			_DataManager.Com = com;
			p.FastMode = false;
			com.Connect();
			Assert.Equal("00026-24-00000001", p.InitWavecard(1));
			return p;
		}

		[Fact]
		public void ScoutReadsTheIndexesOfTwoModules()
		{
			using (new DeviceLine("scout", Modules))
			{
				VelleriaProtocolScout p = Connect();
				try
				{
					ReadingResultScout[] results = p.MeterListReadout(new ScoutAddress[] {
						new ScoutAddress("001A2B000001"), new ScoutAddress("001A2B000002") });
					Assert.Equal(5, results.Length);
					Assert.True(results[0].IsValid);
					Assert.Equal(12345u, results[0].Index);
					Assert.Equal("001A2B000002", results[2].Address.AsHexString);
					Assert.Equal(ScoutModuleInputID.In2, (int)results[2].Input);
					Assert.Equal(800u, results[2].Index);
					Assert.Equal(1000u, results[4].Index);
				}
				finally
				{
					p.Com.Disconnect();
				}
			}
		}

		[Fact]
		public void ScoutReadsAModuleThroughARepeater()
		{
			using (new DeviceLine("scout", Modules))
			{
				VelleriaProtocolScout p = Connect();
				try
				{
					p.SetRelayMode("00026-21-00000009", null, null);
					ReadingResultScout[] results = p.OneMeterReadout(new ScoutAddress("001A2B000003"), ScoutModuleInputID.Unknown, 0xFE);
					Assert.Equal(4711u, results[0].Index);
					Assert.Equal("00026-21-00000009", results[0].Repeater1);
				}
				finally
				{
					p.Com.Disconnect();
				}
			}
		}

		[Fact]
		public void ScoutReadsAnMBusMeterOverTheRadio()
		{
			using (new DeviceLine("scout", Modules))
			{
				VelleriaProtocolScout p = Connect();
				try
				{
					ReadingResultScout[] results = p.OneMeterReadout(new ScoutAddress("001A48000004"), ScoutModuleInputID.Unknown, 0xFE);
					Assert.Single(results);
					Assert.True(results[0].IsValid, results[0].ErrorMsg);
					Assert.Equal(MeterType.ScoutMB, results[0].Type);
					Assert.Equal(5, results[0].MBusAddress);
					Assert.Equal("12345678", results[0].ReadingResultMBus.MeterID);
					Assert.Equal(12.345, results[0].ReadingResultMBus.GetMainCounterValue(), 9);
				}
				finally
				{
					p.Com.Disconnect();
				}
			}
		}

		[Fact]
		public void ScoutRepeaterThatDoesNotAnswerGivesRepeaterNoResponse()
		{
			using (new DeviceLine("scout", Modules))
			{
				VelleriaProtocolScout p = Connect();
				try
				{
					p.SetRelayMode("00026-21-00000009", "00026-21-00000099", null);
					ScoutException ex = Assert.Throws<ScoutException>(() =>
						p.OneMeterReadout(new ScoutAddress("001A2B000003"), ScoutModuleInputID.Unknown, 0xFE));
					Assert.Equal(ScoutExceptionKind.RepeaterNoResponse, ex.Kind);
					Assert.Contains("Repeater 2 does not respond.", ex.Message);
				}
				finally
				{
					p.Com.Disconnect();
				}
			}
		}

		[Fact]
		public void ScoutExpertModeReadsAndWritesAnInternalParameter()
		{
			using (new DeviceLine("scout", Modules))
			{
				VelleriaProtocolScout p = Connect();
				string before = null, status = null, after = null, weight = null;
				try
				{
					using (FormDriver driver = new FormDriver().Then<DiExpertModeScout>(f =>
					{
						FormDriver.Find<NumericUpDown>(f, "nudParameter").Value = 3; // default wake-up period
						FormDriver.Find<Button>(f, "buRead").PerformClick();
						before = FormDriver.Find<TextBox>(f, "tbValue").Text;
						FormDriver.Find<TextBox>(f, "tbValue").Text = "20";
						FormDriver.Find<Button>(f, "buWrite").PerformClick();
						status = FormDriver.Find<Label>(f, "laStatus").Text;
						FormDriver.Find<TextBox>(f, "tbValue").Text = "";
						FormDriver.Find<Button>(f, "buRead").PerformClick();
						after = FormDriver.Find<TextBox>(f, "tbValue").Text;
						// pulse weight A: read as the number written
						FormDriver.Find<NumericUpDown>(f, "nudParameter").Value = 163;
						FormDriver.Find<TextBox>(f, "tbValue").Text = "49";
						FormDriver.Find<Button>(f, "buWrite").PerformClick();
						FormDriver.Find<Button>(f, "buRead").PerformClick();
						weight = FormDriver.Find<TextBox>(f, "tbValue").Text;
						f.Close();
					}))
					{
						DiExpertModeScout.Execute(new ScoutAddress("001A2B000001"), 915);
						Assert.True(driver.Finished, driver.Failure);
					}
					Assert.Equal("10", before);
					Assert.Equal("DEFAULT_WAKEUP_PERIOD: OK", status);
					Assert.Equal("20", after);
					Assert.Equal("49", weight);
				}
				finally
				{
					p.Com.Disconnect();
				}
			}
		}

		// address, manufacturer and version of each row of the M-Bus meter list
		private static string Meters(C1.Win.C1FlexGrid.C1FlexGrid aGrid)
		{
			string rows = "";
			for (int r = aGrid.Rows.Fixed; r < aGrid.Rows.Count; r++)
				rows += aGrid[r, 0] + " " + aGrid[r, 2] + " " + aGrid[r, 3] + "; ";
			return rows;
		}

		[Fact]
		public void ScoutMBConfigurationListsTheMBusMetersBehindTheModule()
		{
			using (new DeviceLine("scout", "wavecard 001A18000001\nmodule 001A48000004 scoutmb\n" +
				"mbus 001A48000004 5 12345678 SEN 4A 07 0C13=12345\nmbus 001A48000004 7 87654321 ABB 02 04 0C06=5\n"))
			{
				VelleriaProtocolScout p = Connect();
				string detected = null, read = null, box = null;
				try
				{
					// one step: a step of its own would start while the one before still waits for the
					// modem; a message box in place of the list fails the test
					using (FormDriver driver = new FormDriver().Then<DiConfigScoutMB>(f =>
					{
						C1.Win.C1FlexGrid.C1FlexGrid grid = FormDriver.Find<C1.Win.C1FlexGrid.C1FlexGrid>(f, "fgMeters");
						FormDriver.Find<Button>(f, "buDetect").PerformClick();
						detected = Meters(grid);
						FormDriver.Find<Button>(f, "buRead").PerformClick();
						read = Meters(grid);
						f.Close();
					}).ThenMessageBox((c, t) => box = t))
					{
						string config = "Type=916,ScAdd=001A48000004";
						FoProgress.Create(true); // as the planning table, from which the dialog comes
						try
						{
							DiConfigScoutMB.Execute(ref config);
						}
						finally
						{
							FoProgress.Destroy();
						}
						Assert.True(driver.Failure == null, driver.Failure);
					}
				}
				finally
				{
					p.Com.Disconnect();
				}
				Assert.Null(box);
				Assert.Equal("5 SEN 74; 7 ABB 2; ", detected);
				Assert.Equal(detected, read);
			}
		}

		[Fact]
		public void ScoutModuleThatDoesNotAnswerGivesRemoteNoResponse()
		{
			using (new DeviceLine("scout", Modules))
			{
				VelleriaProtocolScout p = Connect();
				try
				{
					// out of direct range: only a relay route reaches it
					ScoutException ex = Assert.Throws<ScoutException>(() =>
						p.OneMeterReadout(new ScoutAddress("001A2B000003"), ScoutModuleInputID.Unknown, 0xFE));
					Assert.Equal(ScoutExceptionKind.RemoteNoResponse, ex.Kind);
					Assert.Contains("The remote module does not respond.", ex.Message);
				}
				finally
				{
					p.Com.Disconnect();
				}
			}
		}

		[Fact]
		public void ScoutProtocolMovedToTheModemsPortTalksThere()
		{
			using (new DeviceLine("scout", Modules, "COM6"))
			{
				VelleriaProtocolScout p = _DataManager.ProtocolScout;
				p.Com = _DataManager.SerialCommunicator;
				p.COMPort = "COM6";
				try
				{
					Assert.Equal("COM6", p.COMPort);
					Assert.Equal("00026-24-00000001", p.InitWavecard(1));
				}
				finally
				{
					p.Com.Disconnect();
				}
			}
		}

		[Fact]
		public void ScoutTamperingDetectionSwitchedOffKeepsTheDetectedWireCut()
		{
			// wire-cut detection on (operation mode bit 4), wire cut on input A detected (status bit 1)
			using (new DeviceLine("scout", "wavecard 001A18000001 firmware 1.32\nmodule 001A2B000001 waveflow opmode 10 status 02\n"))
			{
				VelleriaProtocolScout p = Connect();
				bool before = false, after = true;
				try
				{
					using (FormDriver driver = new FormDriver().Then<DiConfigScout>(f =>
					{
						FormDriver.Find<TabControl>(f, "tcConfigure").SelectedTab = FormDriver.Find<TabPage>(f, "tpAlarms");
						FormDriver.Find<TabControl>(f, "tcAlarms").SelectedTab = FormDriver.Find<TabPage>(f, "tpTampering");
						FormDriver.Find<Button>(f, "buRead").PerformClick();
						before = FormDriver.Find<CheckBox>(f, "chbTampering").Checked;
						FormDriver.Find<CheckBox>(f, "chbTamperingEnabled").Checked = false;
						FormDriver.Find<Button>(f, "buWrite").PerformClick();
						FormDriver.Find<Button>(f, "buRead").PerformClick();
						after = FormDriver.Find<CheckBox>(f, "chbTampering").Checked;
						f.Close();
					}))
					{
						string config = "Type=915,ScAdd=001A2B000001";
						FoProgress.Create(true);
						try
						{
							DiConfigScout.Execute(ref config);
						}
						finally
						{
							FoProgress.Destroy();
						}
						Assert.True(driver.Failure == null, driver.Failure);
					}
				}
				finally
				{
					p.Com.Disconnect();
				}
				Assert.True(before);
				Assert.True(after);
			}
		}
	}
}
