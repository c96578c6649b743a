using System.Collections;
using SelmeVia;
using SelmeVia.Communication;
using SelmeVia.Protocols.Alreno;
using SelmeVia.Protocols.MBus;
using SelmeVia.Protocols.Ramar;
using Tests.Common;
using Xunit;

namespace Tests.Protocols
{
	// The M-Bus, Alreno and Ramar protocols over SerialCommunicator to their device stand-ins
	// (stubs/devices: mbus, alreno, ramar) on a socat pty pair.
	public class MBusAlrenoRamarTests
	{
		private const string Meters =
			"meter 7 87654321 SPX 0B 04 0406=4711 0A5A=654\n" +
			"meter 9 11112222 SEN 4A 07 0C13=1 badchecksum\n";

		// the line settings of the M-Bus reading manager, with short timeouts
		private static SerialCommunicator MBusCom()
		{
			SerialCommunicator com = new SerialCommunicator();
			string[] values = { "5", "2400", "E", "8", "1", "False", "False", "800" };
			for (int i = 0; i < values.Length; i++)
				com.ConnectionParams[SerialCommunicator.SerialParamNames[i]] = values[i];
			com.ReplyDelay = 0;
			com.TimeoutScale = 0.1;
			com.SleepTime = 20;
			return com;
		}

		private static MBusProtocol Connect(MBusProtocol aProtocol)
		{
			aProtocol.Com = MBusCom();
			aProtocol.Com.Connect();
			return aProtocol;
		}

		[Fact]
		public void MBusReadsAMeterBySecondaryAddress()
		{
			using (new DeviceLine("mbus", Meters))
			{
				MBusProtocol p = Connect(new MBusProtocol());
				try
				{
					byte address;
					DataHeader header = new DataHeader();
					ArrayList counters = new ArrayList();
					SecondaryAddress secondary = new SecondaryAddress();
					secondary.IDHex = "87654321";
					secondary.ManufacturerStr = "SPX";
					secondary.Version = 0x0B;
					secondary.PhysicalMedium = 0x04;
					p.ReadMeter(secondary, out address, ref header, counters, null, false);
					Assert.Equal("87654321", header.SecondaryAddress.IDHex);
					Assert.Equal(7, address);
					Assert.Equal(2, counters.Count);
					CounterResult energy = (CounterResult)counters[0];
					Assert.Equal(CounterResultMedium.Energy, energy.Medium);
					Assert.Equal(4711000.0, (double)energy.Value);
					Assert.Equal("Wh", energy.Unit);
					CounterResult flow = (CounterResult)counters[1];
					Assert.Equal(CounterResultMedium.FlowTemperature, flow.Medium);
					Assert.Equal(65.4, (double)flow.Value, 9);
					Assert.Equal("C", flow.Unit);
				}
				finally
				{
					p.Com.Disconnect();
				}
			}
		}

		[Fact]
		public void MBusFindsAMeterByAddressAndNoneOnAnEmptyAddress()
		{
			using (new DeviceLine("mbus", Meters))
			{
				MBusProtocol p = Connect(new MBusProtocol());
				try
				{
					Assert.Equal(MeterResponse.OneMeter, p.FindMeter(7));
					Assert.Equal(MeterResponse.None, p.FindMeter(8));
				}
				finally
				{
					p.Com.Disconnect();
				}
			}
		}

		[Fact]
		public void MBusTelegramWithABadChecksumIsAnInvalidLongFrame()
		{
			using (new DeviceLine("mbus", Meters))
			{
				MBusProtocol p = Connect(new MBusProtocol());
				try
				{
					byte address = 9;
					DataHeader header = new DataHeader();
					MBusException ex = Assert.Throws<MBusException>(() => p.ReadMeter(ref address, ref header, new ArrayList(), null, false));
					Assert.Equal(MBusExceptionKind.InvalidLongFrame, ex.Kind);
				}
				finally
				{
					p.Com.Disconnect();
				}
			}
		}

		[Fact]
		public void MBusMeterTimeWithATwoDigitYearIsInThisCentury()
		{
			// a date and time of type I (DIF 06, VIF 6D), bytes 00 1E 0C 0F 36 00: 15.06.(20)24 12:30:00
			using (new DeviceLine("mbus", "meter 5 12345678 SEN 4A 07 066D=" + 0x00360F0C1E00L + "\n"))
			{
				MBusProtocol p = Connect(new MBusProtocol());
				try
				{
					byte address = 5;
					DataHeader header = new DataHeader();
					ArrayList counters = new ArrayList();
					p.ReadMeter(ref address, ref header, counters, null, false);
					CounterResult time = (CounterResult)counters[0];
					Assert.Equal(CounterResultMedium.TimePoint, time.Medium);
					Assert.Equal(new System.DateTime(2024, 6, 15, 12, 30, 0), time.Value);
				}
				finally
				{
					p.Com.Disconnect();
				}
			}
		}

		[Fact]
		public void MBusSendUserDataWithoutDataIsAnEmptyLongFrame()
		{
			Assert.Equal(new byte[] { 0x68, 3, 3, 0x68, 0x53, 5, 0x50, 0xA8, 0x16 }, (byte[])MBusProtocol.SND_UD(5, 0x50));
		}

		private static AlrenoProtocol Alreno()
		{
			AlrenoProtocol p = new AlrenoProtocol();
			p.Com = AlrenoProtocol.MakeTypicalRS232communicator(5);
			return p;
		}

		[Fact]
		public void AlrenoGunThatDoesNotAnswerIsNotConnected()
		{
			using (new DeviceLine("alreno", "mute\n"))
			{
				AlrenoProtocol p = Alreno();
				try
				{
					Assert.Null(p.CommandedRead());
					Assert.Equal(AlrenoError.ReadingDeviceNotConnected, p.ErrorCode);
				}
				finally
				{
					p.Com.Disconnect();
				}
			}
		}

		[Fact]
		public void AlrenoReadingInAcreFeetShowsThatUnit()
		{
			AlrenoMessage message = new AlrenoMessage(System.Text.Encoding.ASCII.GetBytes(";IB87654321;RB12,0,6\r"));
			Assert.Equal("acre-ft", message.Items[0].Unit.ToString());
		}

		[Fact]
		public void AlrenoRateUnitFollowedByAnotherFieldKeepsItsDivisor()
		{
			AlrenoMessage message = new AlrenoMessage(System.Text.Encoding.ASCII.GetBytes(";RB12,0,4:3;IB87654321\r"));
			Assert.Equal("(US) gal/h", message.Items[0].Unit.ToString());
		}

		private static ProtocolRamar Ramar()
		{
			ProtocolRamar p = new ProtocolRamar();
			p.Com = ProtocolRamar.MakeTypicalRS232communicator(5);
			p.Com.Timeout = 5000;
			return p;
		}

		[Fact]
		public void RamarHandTrackThatDoesNotAnswerIsNotPresent()
		{
			using (new DeviceLine("ramar", "mute\n"))
			{
				ProtocolRamar p = Ramar();
				try
				{
					Assert.False(p.CheckHandtrackPresence());
					Assert.Equal(RamarError.HandTrackNotPresent, p.ErrorCode);
				}
				finally
				{
					p.Com.Disconnect();
				}
			}
		}
	}
}
