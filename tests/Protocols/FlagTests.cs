using SelmeVia.Communication;
using SelmeVia.Protocols.Flag;
using Tests.Common;
using Xunit;

namespace Tests.Protocols
{
	// Flag (IEC 62056-21) readout through ProtocolFlag and SerialCommunicator to the flag device
	// stand-in on a pty (COM5).
	public class FlagTests
	{
		private const string Meters =
			"meter 11111111 /ABC5WATER\n" +
			"0.0(11111111)\n" +
			"6.8(0001234.567*m3)\n" +
			"meter 33333333 /ABC5WATER badbcc\n" +
			"6.8(0000001.000*m3)\n";

		private static void Read(System.Action<ProtocolFlag, SerialCommunicator> aTest)
		{
			SerialCommunicator com = new SerialCommunicator();
			ProtocolFlag.SetTypicalRS232communicator(com, 5);
			ProtocolFlag flag = new ProtocolFlag();
			flag.Com = com;
			using (new DeviceLine("flag", Meters))
			{
				try
				{
					aTest(flag, com);
				}
				finally
				{
					if (com.Connected)
						com.Disconnect();
				}
			}
		}

		private static string Baudrate(SerialCommunicator aCom)
		{
			return aCom.ConnectionParams[SerialCommunicator.SerialParamNames[1]];
		}

		[Fact]
		public void ADataBlockWithAWrongBlockCheckGivesTheBCCError()
		{
			Read((flag, com) =>
			{
				Assert.False(flag.ReadMeter("33333333", OperBaudRate.bd300));
				Assert.Equal("300", Baudrate(com));
				Assert.Equal(FlagError.InvalidBCC, flag.ErrorCode);
				Assert.Equal("The block check character (BCC) of the meter's data is invalid.", flag.ErrorMessage);
				Assert.Null(flag.Counters);
				Assert.NotNull(flag.RawData);
			});
		}

		[Fact]
		public void TheSiemensCommandReadsTheMeterInProgrammingModeAfterTheWakeUp()
		{
			Read((flag, com) =>
			{
				flag.WakeUp();
				Assert.True(flag.SendCommandSiemens("L1", OperBaudRate.bd2400));
				Assert.Equal("2400", Baudrate(com));
				Assert.Equal("ABC", flag.Ident.Manufacturer);
				Assert.Equal("0001234.567", flag.Counters["6.8"].Value);
				Assert.Equal("m3", flag.Counters["6.8"].Unit);
			});
		}
	}
}
