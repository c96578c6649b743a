// Stand-in for Flag meters (optical interface, IEC 62056-21, mode C) read through an optical head.
// Data file (plain text lines; empty lines and lines starting with '#' are skipped):
//   meter ADDRESS IDENT [badbcc]   a meter answering the sign-on "/?ADDRESS!" (the sign-on "/?!"
//                                  without address is answered by the first meter) with the
//                                  identification IDENT, e.g. /ABC5WATER (manufacturer ABC, baud
//                                  rate char 5 = 9600 Bd, type WATER); badbcc gives its data
//                                  blocks a wrong block check character
//   REGISTER(VALUE*UNIT)           a data line of the meter above it, e.g. 6.8(0001234.567*m3)
// Exchange: sign-on /?ADDRESS!CR LF -> IDENT CR LF; option select ACK 0 Z 0 CR LF -> data block
// STX lines "!" CR LF ETX BCC (BCC = XOR of the bytes after STX up to ETX); option select
// ACK 0 Z 1 CR LF (programming mode) -> SOH P0 STX (IDENT) ETX BCC, then each command
// SOH C D ETX BCC -> the data block, until the break SOH B0 ETX BCC. Leading NULs (wake-up) and
// other bytes are skipped. The line has no bit timing, so the baud rate changes need nothing here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;

namespace Devices
{
	static class FlagDevice
	{
		private const byte SOH = 1, STX = 2, ETX = 3, ACK = 6;

		private class Meter
		{
			public string Address, Ident;
			public bool BadBcc;
			public StringBuilder Lines = new StringBuilder();
		}

		public static void Run(FileStream aPort, string aDataFile)
		{
			List<Meter> meters = new List<Meter>();
			foreach (string raw in File.ReadAllLines(aDataFile))
			{
				string line = raw.Trim();
				if (line.Length == 0 || line.StartsWith("#"))
					continue;
				string[] f = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
				if (f[0] == "meter")
					meters.Add(new Meter { Address = f[1], Ident = f[2], BadBcc = f.Length > 3 && f[3] == "badbcc" });
				else
					meters[meters.Count - 1].Lines.Append(line + "\r\n");
			}

			Meter meter = null;
			int b;
			while ((b = aPort.ReadByte()) >= 0)
			{
				if (b == '/')
				{
					string signOn = ReadTo(aPort, '\n');           // ?ADDRESS!CR LF
					string address = signOn.Length >= 4 ? signOn.Substring(1, signOn.Length - 4) : "";
					meter = address == "" && meters.Count > 0 ? meters[0] : meters.Find(m => m.Address == address);
					if (meter != null)
						Write(aPort, Encoding.ASCII.GetBytes(meter.Ident + "\r\n"));
				}
				else if (b == ACK && meter != null)
				{
					string option = ReadTo(aPort, '\n');           // 0 Z Y CR LF
					Thread.Sleep(200); // the meter switches to the baud rate Z
					if (option.Length > 2 && option[2] == '1')
						Write(aPort, Block(SOH, "P0\u0002(" + meter.Ident.Substring(1) + ")", false));
					else
						Write(aPort, Block(STX, meter.Lines + "!\r\n", meter.BadBcc));
				}
				else if (b == SOH && meter != null)
				{
					string command = ReadTo(aPort, (char)ETX);
					aPort.ReadByte();                              // BCC
					if (command.StartsWith("B"))
						meter = null;                              // break
					else
						Write(aPort, Block(STX, meter.Lines + "!\r\n", meter.BadBcc));
				}
			}
		}

		// reads up to and including aEnd
		private static string ReadTo(FileStream aPort, char aEnd)
		{
			StringBuilder s = new StringBuilder();
			int b;
			while ((b = aPort.ReadByte()) >= 0)
			{
				s.Append((char)b);
				if (b == aEnd)
					break;
			}
			return s.ToString();
		}

		// aStart text ETX BCC; the BCC is the XOR of the bytes after aStart up to ETX
		private static byte[] Block(byte aStart, string aText, bool aBadBcc)
		{
			byte[] text = Encoding.ASCII.GetBytes(aText);
			byte[] block = new byte[text.Length + 3];
			block[0] = aStart;
			text.CopyTo(block, 1);
			block[text.Length + 1] = ETX;
			byte bcc = 0;
			for (int i = 1; i <= text.Length + 1; i++)
				bcc ^= block[i];
			block[text.Length + 2] = aBadBcc ? (byte)(bcc ^ 0x55) : bcc;
			return block;
		}

		private static void Write(FileStream aPort, byte[] aData)
		{
			aPort.Write(aData, 0, aData.Length);
		}
	}
}
