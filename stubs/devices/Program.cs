// Stand-in for the meter-reading devices: plays one device (chosen by the first argument) on the
// device end of a pty pair, answering the requests the protocol code sends from a data file the
// tester writes. Usage: Devices <kind> <device-end-of-pty> <data-file>
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace Devices
{
	static class Program
	{
		static int Main(string[] args)
		{
			if (args.Length < 3)
			{
				Console.Error.WriteLine("usage: Devices <kind> <port> <data-file>");
				return 2;
			}
			using (FileStream port = new DevicePort(args[1]))
			{
				switch (args[0].ToLowerInvariant())
				{
					// one case a device kind: case "kind": KindDevice.Run(port, args[2]); break;
					case "mbus": MBusDevice.Run(port, args[2]); break;
					case "alreno": AlrenoDevice.Run(port, args[2]); break;
					case "ramar": RamarDevice.Run(port, args[2]); break;
					case "flag": FlagDevice.Run(port, args[2]); break;
					case "sirt": SirtDevice.Run(port, args[2]); break;
					case "scout": ScoutDevice.Run(port, args[2]); break;
					default:
						Console.Error.WriteLine("unknown device kind: " + args[0]);
						return 2;
				}
			}
			return 0;
		}
	}

	/// <summary>What the devices share: their data files and value encodings.</summary>
	static class DataFile
	{
		/// <summary>The words of each line of a data file; '#' starts a comment, empty lines are skipped.</summary>
		public static IEnumerable<string[]> Lines(string aDataFile)
		{
			foreach (string raw in File.ReadAllLines(aDataFile))
			{
				string line = raw.Split('#')[0].Trim();
				if (line.Length > 0)
					yield return line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			}
		}

		public static byte[] Hex(string aText)
		{
			byte[] result = new byte[aText.Length / 2];
			for (int i = 0; i < result.Length; i++)
				result[i] = byte.Parse(aText.Substring(2 * i, 2), NumberStyles.HexNumber);
			return result;
		}

		/// <summary>aValue in BCD, least significant byte first.</summary>
		public static byte[] Bcd(ulong aValue, int aBytes)
		{
			byte[] result = new byte[aBytes];
			for (int i = 0; i < aBytes; i++)
			{
				result[i] = (byte)(aValue % 10 | (aValue / 10 % 10) << 4);
				aValue /= 100;
			}
			return result;
		}
	}

	/// <summary>The device end of the pty. Mono's FileStream sends back what it has just read
	/// on its next write unless its read buffer is dropped first: each write flushes.</summary>
	sealed class DevicePort : FileStream
	{
		public DevicePort(string aPath) : base(aPath, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1) { }

		public override void Write(byte[] aBuffer, int aOffset, int aCount)
		{
			Flush();
			base.Write(aBuffer, aOffset, aCount);
			Flush();
		}

		public override void WriteByte(byte aValue)
		{
			Flush();
			base.WriteByte(aValue);
			Flush();
		}
	}
}
