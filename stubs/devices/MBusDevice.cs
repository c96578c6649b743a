// Stand-in for M-Bus meters behind a level converter (kind "mbus"): answers the M-Bus frames the
// program sends (EN 13757-2/-3): SND_NKE (C=40) with E5, SND_UD (C=53/73) with E5 (CI 52 to address
// FD selects a meter by its secondary address, F nibbles and FF bytes are wildcards), REQ_UD2
// (C=5B/7B) with RSP_UD (CI 72: ID, manufacturer, version, medium, access no, status, signature,
// then the meter's data records). Address FE reaches every meter, FD the selected one; each meter
// addressed answers, so two meters on one address collide. A frame no meter is addressed by, a
// broken frame and other bytes (wake-up sequences) get no answer.
// Data file, one meter a line ('#' starts a comment):
//   meter <primary address> <id, 8 digits> <manufacturer, 3 letters> <version hex> <medium hex> <record>... [badchecksum]
//   record: <DIF and VIF bytes in hex>=<value>, the value encoded as the DIF's data field says:
//   BCD (DIF x9..xC, xE), binary integer (x1..x4, x6, x7), real (x5) or text (xD).
//   e.g.  meter 5 12345678 SEN 4A 07 0C13=12345 04FD17=0
//   badchecksum: the meter sends its RSP_UD with a wrong check sum.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace Devices
{
	static class MBusDevice
	{
		class Meter
		{
			public byte Address;
			public byte[] SecondaryAddress = new byte[8]; // ID (BCD, LSB first), manufacturer, version, medium
			public List<byte> Records = new List<byte>();
			public bool BadChecksum;
			public byte AccessNo;
		}

		public static void Run(FileStream aPort, string aDataFile)
		{
			List<Meter> meters = Load(aDataFile);
			Meter selected = null;
			while (true)
			{
				int b = aPort.ReadByte();
				if (b < 0)
					return;
				byte[] frame;
				if (b == 0x10)
					frame = Read(aPort, b, 4);
				else if (b == 0x68)
				{
					byte[] head = Read(aPort, b, 3);
					if (head == null || head[1] != head[2] || head[3] != 0x68)
						continue;
					byte[] rest = Read(aPort, -1, head[1] + 2);
					if (rest == null)
						return;
					frame = new byte[head.Length + rest.Length];
					head.CopyTo(frame, 0);
					rest.CopyTo(frame, head.Length);
				}
				else
					continue; // wake-up bytes and the like
				if (frame == null)
					return;
				int start = frame[0] == 0x10 ? 1 : 4;
				int end = frame.Length - 2; // check sum
				byte sum = 0;
				for (int i = start; i < end; i++)
					sum += frame[i];
				if (frame[end] != sum || frame[end + 1] != 0x16)
					continue;
				byte c = frame[start], a = frame[start + 1];
				List<Meter> addressed = new List<Meter>();
				foreach (Meter m in meters)
					if (a == 0xFE || m.Address == a || (a == 0xFD && m == selected))
						addressed.Add(m);
				if (c == 0x53 || c == 0x73)
				{
					if (a == 0xFD && frame.Length == 17 && frame[6] == 0x52)
					{
						selected = null;
						addressed.Clear();
						foreach (Meter m in meters)
							if (Matches(m, frame, 7))
							{
								selected = m;
								addressed.Add(m); // more than one answer collide
							}
					}
					foreach (Meter m in addressed)
						Send(aPort, new byte[] { 0xE5 });
				}
				else if (c == 0x40)
				{
					foreach (Meter m in addressed)
						Send(aPort, new byte[] { 0xE5 });
					if (a == 0xFD)
						selected = null;
				}
				else if (c == 0x5B || c == 0x7B)
				{
					foreach (Meter m in addressed)
						Send(aPort, RspUd(m));
				}
			}
		}

		static bool Matches(Meter aMeter, byte[] aFrame, int aOffset)
		{
			for (int i = 0; i < 8; i++)
			{
				byte want = aFrame[aOffset + i], have = aMeter.SecondaryAddress[i];
				if (i < 4)
				{
					if ((want & 0x0F) != 0x0F && (want & 0x0F) != (have & 0x0F))
						return false;
					if ((want & 0xF0) != 0xF0 && (want & 0xF0) != (have & 0xF0))
						return false;
				}
				else if (want != 0xFF && want != have)
					return false;
			}
			return true;
		}

		static byte[] RspUd(Meter aMeter)
		{
			List<byte> data = new List<byte>();
			data.Add(0x08); // C: RSP_UD
			data.Add(aMeter.Address);
			data.Add(0x72); // CI: variable data structure, long header
			data.AddRange(aMeter.SecondaryAddress);
			data.Add(aMeter.AccessNo++);
			data.Add(0x00); // status
			data.Add(0x00); // signature
			data.Add(0x00);
			data.AddRange(aMeter.Records);
			byte sum = 0;
			foreach (byte b in data)
				sum += b;
			if (aMeter.BadChecksum)
				sum++;
			List<byte> frame = new List<byte>();
			frame.Add(0x68);
			frame.Add((byte)data.Count);
			frame.Add((byte)data.Count);
			frame.Add(0x68);
			frame.AddRange(data);
			frame.Add(sum);
			frame.Add(0x16);
			return frame.ToArray();
		}

		static List<Meter> Load(string aDataFile)
		{
			List<Meter> meters = new List<Meter>();
			foreach (string[] w in DataFile.Lines(aDataFile))
			{
				if (w[0] != "meter" || w.Length < 6)
					throw new FormatException("mbus data: " + string.Join(" ", w));
				Meter m = new Meter();
				m.Address = byte.Parse(w[1]);
				DataFile.Bcd(ulong.Parse(w[2]), 4).CopyTo(m.SecondaryAddress, 0);
				string man = w[3].ToUpperInvariant();
				int code = ((man[0] - 64) << 10) | ((man[1] - 64) << 5) | (man[2] - 64);
				m.SecondaryAddress[4] = (byte)code;
				m.SecondaryAddress[5] = (byte)(code >> 8);
				m.SecondaryAddress[6] = byte.Parse(w[4], NumberStyles.HexNumber);
				m.SecondaryAddress[7] = byte.Parse(w[5], NumberStyles.HexNumber);
				for (int i = 6; i < w.Length; i++)
				{
					if (w[i] == "badchecksum")
					{
						m.BadChecksum = true;
						continue;
					}
					string[] kv = w[i].Split(new char[] { '=' }, 2);
					for (int j = 0; j + 1 < kv[0].Length; j += 2)
						m.Records.Add(byte.Parse(kv[0].Substring(j, 2), NumberStyles.HexNumber));
					m.Records.AddRange(Encode(byte.Parse(kv[0].Substring(0, 2), NumberStyles.HexNumber), kv[1]));
				}
				meters.Add(m);
			}
			return meters;
		}

		// the data field of a record as its DIF says
		static byte[] Encode(byte aDif, string aValue)
		{
			int[] lengths = { 0, 1, 2, 3, 4, 4, 6, 8, 0, 1, 2, 3, 4, 0, 6, 0 };
			int kind = aDif & 0x0F;
			if (kind == 0x05)
				return BitConverter.GetBytes(float.Parse(aValue, CultureInfo.InvariantCulture));
			if (kind == 0x0D)
			{
				byte[] text = Encoding.ASCII.GetBytes(aValue);
				Array.Reverse(text); // sent last character first
				byte[] field = new byte[text.Length + 1];
				field[0] = (byte)text.Length;
				text.CopyTo(field, 1);
				return field;
			}
			if (kind >= 0x09)
				return DataFile.Bcd(ulong.Parse(aValue), lengths[kind]);
			byte[] bin = BitConverter.GetBytes(long.Parse(aValue));
			byte[] result = new byte[lengths[kind]];
			Array.Copy(bin, result, result.Length);
			return result;
		}


		// aFirst (when >= 0) and then aCount more bytes
		static byte[] Read(FileStream aPort, int aFirst, int aCount)
		{
			int n = aFirst >= 0 ? 1 : 0;
			byte[] result = new byte[aCount + n];
			if (n == 1)
				result[0] = (byte)aFirst;
			for (int i = n; i < result.Length; i++)
			{
				int b = aPort.ReadByte();
				if (b < 0)
					return null;
				result[i] = (byte)b;
			}
			return result;
		}

		static void Send(FileStream aPort, byte[] aData)
		{
			aPort.Write(aData, 0, aData.Length);
		}
	}
}
