using System;
using System.Collections.Generic;
using System.Threading;
using SelmeVia;
using SelmeVia.Communication;
using SelmeVia.Protocols.AlrenoRF;
using Tests.Common;
using Xunit;

namespace Tests.Protocols
{
	// AlrenoRF: AlrenoRFProtocol over AlrenoRFCommunicator and the SIRT driver to the SIRT receiver
	// stand-in (stubs/devices: sirt) on a socat pty pair. The received telegrams are decrypted with
	// each meter's key as VelleriaProtocolAlrenoRF does.
	public class AlrenoRFTests
	{
		private const string Key1 = "000102030405060708090A0B0C0D0E0F";
		private const string Key2 = "F0E1D2C3B4A5968778695A4B3C2D1E0F";
		private const string Meters =
			"meter 12345678 " + Key1 + " 1234567 13 00 150\n" +
			"meter 87654321 " + Key2 + " 42000 14 80 120\n" +
			"interval 200\n";

		private static byte[] Key(string aHex)
		{
			byte[] key = new byte[16];
			for (int i = 0; i < 16; i++)
				key[i] = Convert.ToByte(aHex.Substring(2 * i, 2), 16);
			return key;
		}

		// the receiver listening: every telegram from the air in aReceived
		private static AlrenoRFProtocol Listen(List<SIRTTelegramFromAir> aReceived)
		{
			AlrenoRFCommunicator com = new AlrenoRFCommunicator();
			com.COMPort = "COM5";
			com.SIRTInterface = SIRTInterface.USB;
			com.Connect();
			AlrenoRFProtocol protocol = new AlrenoRFProtocol();
			protocol.Com = com;
			protocol.DataTelegramReceived += t => { lock (aReceived) aReceived.Add((SIRTTelegramFromAir)t); };
			protocol.Active = true;
			return protocol;
		}

		private static void Close(AlrenoRFProtocol aProtocol)
		{
			aProtocol.Active = false;
			aProtocol.Com.Disconnect();
		}

		// the first telegram of aType from aAddress received within 5 s
		private static T WaitFor<T>(List<SIRTTelegramFromAir> aReceived, uint aAddress) where T : SIRTTelegramFromAir
		{
			for (int i = 0; i < 100; i++)
			{
				lock (aReceived)
					foreach (SIRTTelegramFromAir t in aReceived)
						if (t is T && t.Address == aAddress)
							return (T)t;
				Thread.Sleep(50);
			}
			return null;
		}

		[Fact]
		public void SEMIRequestToOneMeterIsAnswered()
		{
			using (new DeviceLine("sirt", Meters.Replace("interval 200", "interval 60000")))
			{
				List<SIRTTelegramFromAir> received = new List<SIRTTelegramFromAir>();
				AlrenoRFProtocol p = Listen(received);
				try
				{
					Assert.True(p.RequestSEMI(87654321, null, Authorization.None, null, SIRTP81_1.BUPorSEMI, false));
					SIRTTelegramSEMI semi = WaitFor<SIRTTelegramSEMI>(received, 87654321);
					Assert.NotNull(semi);
					Assert.Null(WaitFor<SIRTTelegramSEMI>(received, 12345678));
					Assert.Equal(0, (int)semi.Decrypt(Key(Key2)));
					Assert.Equal(42000u, semi.Index);
					Assert.Equal(AlrenoRFMeterType.iPerl, (byte)semi.MeterType);
					// unit 14: litres times ten; the reading in the meter's unit
					Assert.Equal("litre", semi.RadioData.Units.UnitToString());
					Assert.Equal(420000, semi.Index * semi.RadioData.Units.Multiplier, 6);
					Assert.Empty(p.PAMPoolRequests);
				}
				finally
				{
					Close(p);
				}
			}
		}

		[Fact]
		public void TelegramWithWrongCRCIsRejected()
		{
			using (new DeviceLine("sirt", Meters + "meter 55555555 " + Key1 + " 777 13 00 100 badcrc\n"))
			{
				List<SIRTTelegramFromAir> received = new List<SIRTTelegramFromAir>();
				AlrenoRFProtocol p = Listen(received);
				try
				{
					SIRTTelegramBUP bad = WaitFor<SIRTTelegramBUP>(received, 55555555);
					Assert.NotNull(bad);
					Assert.Equal(SIRTError.CRC_FAILURE, (int)bad.Decrypt(Key(Key1)));
					// the right telegram with another meter's key fails the same way
					SIRTTelegramBUP good = WaitFor<SIRTTelegramBUP>(received, 12345678);
					Assert.Equal(SIRTError.CRC_FAILURE, (int)good.Decrypt(Key(Key2)));
				}
				finally
				{
					Close(p);
				}
			}
		}
	}
}
