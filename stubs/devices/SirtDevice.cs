// Stand-in for the AlrenoRF SIRT radio receiver (kind "sirt") on its USB/Bluetooth virtual COM port.
// It answers the receiver commands the SIRT driver sends (telegrams: command, P1, P2, address 4,
// length, payload; write to / read from PAM end in a CRC-16 over the telegram) with CommandResponse
// telegrams (0x12, P12), and while its radio is on (CTRL_02 written with a mode) it sends the
// telegrams "received from the air" (0x11) of the meters of the data file: a BUP reading of every
// meter each interval, a SEMI answer (and the data logger when asked for it or for the fixed-date
// values) after a write to PAM for a meter. The payload from the module address on is CRC-checked
// and encrypted with the meter's key, as the meter does (SIRTTelegram.Encrypt).
//
// Data file, one item a line (# starts a comment):
//   meter <address> <key: 32 hex digits, or - for none> <index> <unit byte hex> <alarm byte hex> <rssi> [badcrc]
//   reg <controller address hex> <value bytes hex>      value of a receiver register (others read 0)
//   interval <ms>                                         BUP period (default 1000)
// e.g. meter 12345678 000102030405060708090A0B0C0D0E0F 1234567 13 00 150
// "badcrc" sends that meter's telegrams with a damaged CRC.
// Each meter holds its settings (the iPerl radio data of its SEMI: LAT windows, BUP interval, unit,
// wM-Bus mode and interval, alarms on, leakage and broken pipe limits, data logger and fixed-date
// content and interval, error limit, customer text; its clock runs from the start), starting with
// 1 LAT window, 30 s, the unit of the data file, 15 min, logger every 60 min, fixed date on day 1.
// The remote commands of a write to PAM the meter hears change them (unknown ones: PAM status
// "command not supported"), so the SEMI it answers with shows what was written.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;

namespace Devices
{
	static class SirtDevice
	{
		class Meter
		{
			public uint Address;
			public byte[] Key;
			public uint Index;
			public byte Unit;
			public byte Alarm;
			public byte RSSI;
			public bool BadCRC;
			public byte Counter;
			public byte[] Settings;
			public int Clock;
			public byte PAMStatus;
		}

		const byte TelegramFromAir = 0x11, CommandResponse = 0x12;
		const byte WriteToPAM = 0x81, ReadFromPAM = 0x82, WriteToCtrl = 0x84, ReadFromCtrl = 0x87;
		const byte P12WrongCRC = 0x04, P12PAMPoolFull = 0x01, P12CmdUnknown = 0x10;
		const byte ClearPamAll = 0x80, ClearPamAddress = 0x40, DeletePamNever = 0x08;
		const uint CTRL00 = 0x20000000, CTRL02 = 0x20000002;
		const byte RequestFixedDateReading = 64, RequestLoggingData = 65;

		static readonly List<Meter> _Meters = new List<Meter>();
		static readonly Dictionary<uint, byte> _Registers = new Dictionary<uint, byte>();
		static readonly List<uint> _PAM = new List<uint>();
		static readonly List<byte> _In = new List<byte>();
		static int _Interval = 1000;
		static Stream _Out;

		public static void Run(FileStream aPort, string aDataFile)
		{
			Load(aDataFile);
			_Out = new FileStream(aPort.Name, FileMode.Open, FileAccess.Write, FileShare.ReadWrite, 1);
			Thread reader = new Thread(() =>
			{
				byte[] buf = new byte[256];
				int n;
				while ((n = aPort.Read(buf, 0, buf.Length)) > 0)
					lock (_In)
						for (int i = 0; i < n; i++)
							_In.Add(buf[i]);
			});
			reader.IsBackground = true;
			reader.Start();
			int nextBUP = Environment.TickCount;
			while (reader.IsAlive)
			{
				byte[] request = NextRequest();
				if (request != null)
				{
					Answer(request);
					continue;
				}
				if (RadioOn() && Environment.TickCount - nextBUP >= 0)
				{
					foreach (Meter m in _Meters)
						Send(FromAir(m, BUP(m)));
					nextBUP = Environment.TickCount + _Interval;
				}
				Thread.Sleep(10);
			}
		}

		static void Load(string aDataFile)
		{
			foreach (string[] f in DataFile.Lines(aDataFile))
			{
				switch (f[0])
				{
					case "meter":
						Meter m = new Meter();
						m.Address = uint.Parse(f[1]);
						m.Key = f[2] == "-" ? null : DataFile.Hex(f[2]);
						m.Index = uint.Parse(f[3]);
						m.Unit = byte.Parse(f[4], NumberStyles.HexNumber);
						m.Alarm = byte.Parse(f[5], NumberStyles.HexNumber);
						m.RSSI = byte.Parse(f[6]);
						m.BadCRC = f.Length > 7 && f[7] == "badcrc";
						m.Settings = Settings(m.Unit);
						_Meters.Add(m);
						break;
					case "reg":
						uint address = uint.Parse(f[1], NumberStyles.HexNumber);
						byte[] value = DataFile.Hex(f[2]);
						for (int i = 0; i < value.Length; i++)
							_Registers[address + (uint)i] = value[i];
						break;
					case "interval":
						_Interval = int.Parse(f[1]);
						break;
				}
			}
		}


		static bool RadioOn()
		{
			return (Register(CTRL02) & 0x0F) != 0 || (Register(CTRL02 + 1) & 0x0F) != 0;
		}

		static byte Register(uint aAddress)
		{
			byte value;
			return _Registers.TryGetValue(aAddress, out value) ? value : (byte)0;
		}

		// a whole request telegram from the host, or null
		static byte[] NextRequest()
		{
			lock (_In)
			{
				if (_In.Count < 8)
					return null;
				int length = 8 + _In[7];
				if (_In[0] == WriteToPAM || _In[0] == ReadFromPAM)
					length += 2;
				if (_In.Count < length)
					return null;
				byte[] request = _In.GetRange(0, length).ToArray();
				_In.RemoveRange(0, length);
				return request;
			}
		}

		static void Answer(byte[] aRequest)
		{
			uint address = DWord(aRequest, 3);
			byte[] payload = new byte[0];
			byte p12 = 0;
			Meter answering = null;
			bool logger = false;
			switch (aRequest[0])
			{
				case WriteToCtrl:
					for (int i = 0; i < aRequest[7]; i++)
						_Registers[address + (uint)i] = aRequest[8 + i];
					if (address == CTRL00)
						_PAM.Clear();
					break;
				case ReadFromCtrl:
					payload = new byte[aRequest[2]];
					for (int i = 0; i < payload.Length; i++)
						payload[i] = Register(address + (uint)i);
					break;
				case WriteToPAM:
					if (!CRCOk(aRequest))
					{
						p12 = P12WrongCRC;
						break;
					}
					byte p1 = aRequest[1];
					if ((p1 & ClearPamAll) != 0)
						_PAM.Clear();
					else if ((p1 & ClearPamAddress) != 0)
						_PAM.Remove(address);
					else if (_PAM.Count >= 5)
						p12 = P12PAMPoolFull;
					else
					{
						_PAM.Add(address);
						answering = _Meters.Find(m => m.Address == address);
						logger = aRequest[7] > 0 && (aRequest[8] == RequestLoggingData || aRequest[8] == RequestFixedDateReading);
						if (answering != null && (p1 & DeletePamNever) == 0)
							_PAM.Remove(address);
					}
					break;
				case ReadFromPAM:
					if (!CRCOk(aRequest))
					{
						p12 = P12WrongCRC;
						break;
					}
					payload = new byte[20];
					for (int i = 0; i < 5; i++)
						PutDWord(payload, 4 * i, i < _PAM.Count ? _PAM[i] : uint.MaxValue);
					break;
				default:
					p12 = P12CmdUnknown;
					break;
			}
			byte[] answer = new byte[8 + payload.Length];
			answer[0] = CommandResponse;
			answer[1] = p12;
			answer[2] = aRequest[0];
			PutDWord(answer, 3, address);
			answer[7] = (byte)payload.Length;
			Array.Copy(payload, 0, answer, 8, payload.Length);
			Send(answer);
			// the meter hears its PAM entry with the radio on and answers in its LAT window, after the
			// host has taken the command response (a host that clears its stack then keeps the answer)
			if (answering != null && RadioOn())
			{
				Thread.Sleep(500);
				answering.PAMStatus = Configure(answering, aRequest);
				Send(FromAir(answering, SEMI(answering)));
				if (logger)
					Send(FromAir(answering, DataLogger(answering)));
			}
		}

		static bool CRCOk(byte[] aTelegram)
		{
			int n = aTelegram.Length - 2;
			ushort crc = CRC(aTelegram, 0, n);
			return aTelegram[n] == (byte)(crc >> 8) && aTelegram[n + 1] == (byte)crc;
		}

		// CRC-16 CCITT (polynomial 0x1021, start 0xFFFF), most significant byte first
		static ushort CRC(byte[] aData, int aOffset, int aLength)
		{
			ushort value = 0xffff;
			for (int i = aOffset; i < aOffset + aLength; i++)
			{
				value ^= (ushort)(aData[i] << 8);
				for (int j = 0; j < 8; j++)
					value = (value & 0x8000) != 0 ? (ushort)((value << 1) ^ 0x1021) : (ushort)(value << 1);
			}
			return value;
		}

		// payload: app code, counter, address, index, alarm, ... ; 2 bytes for the CRC are added by FromAir
		static List<byte> Head(Meter aMeter, byte aAppCode)
		{
			List<byte> p = new List<byte>();
			p.Add(aAppCode);
			p.Add((byte)(aMeter.Counter++ & 0x0F));
			AddDWord(p, aMeter.Address);
			return p;
		}

		static List<byte> BUP(Meter aMeter)
		{
			List<byte> p = Head(aMeter, 0);
			AddDWord(p, aMeter.Index);
			p.Add(aMeter.Alarm);
			return p;
		}

		static List<byte> SEMI(Meter aMeter)
		{
			List<byte> p = Head(aMeter, 8);
			AddDWord(p, aMeter.Index);
			p.Add(aMeter.Alarm);
			p.Add(aMeter.PAMStatus);
			p.Add(aMeter.RSSI);    // RSSI of the PAM at the meter
			p.Add(0x08);           // meter type iPerl
			byte[] radio = (byte[])aMeter.Settings.Clone();
			PutDWord(radio, ClockAt, (uint)(Seconds() + aMeter.Clock));
			p.AddRange(radio);
			return p;
		}

		// offsets in the iPerl radio data of a SEMI
		const int LATWindows = 0, BUPInterval = 1, Unit = 9, WMBusMode = 10, WMBusInterval = 11, AlarmsOn = 13,
			Leakage = 14, BrokenPipe = 15, LogContent = 46, LogInterval = 48, FixedDateContent = 50, FixedDateDay = 52,
			ClockAt = 53, ErrorLimit = 57, CustomerText = 58, SettingsSize = 71;

		static byte[] Settings(byte aUnit)
		{
			byte[] s = new byte[SettingsSize];
			s[LATWindows] = 1;
			s[BUPInterval + 1] = 30;
			s[Unit] = aUnit;
			s[WMBusInterval] = 900 >> 8;
			s[WMBusInterval + 1] = 900 & 0xFF;
			s[LogContent + 1] = 0x03;
			s[LogInterval + 1] = 60;
			s[FixedDateContent + 1] = 0x03;
			s[FixedDateDay] = 1;
			return s;
		}

		static int Seconds()
		{
			return (int)(DateTime.Now - new DateTime(2000, 1, 1)).TotalSeconds;
		}

		// applies the remote commands of a write to PAM (before their authorization and CRC) to the
		// meter's settings; returns the PAM status
		static byte Configure(Meter aMeter, byte[] aRequest)
		{
			byte[] s = aMeter.Settings;
			int end = 8 + aRequest[7] - 2;
			for (int i = 8; i < end; )
			{
				byte id = aRequest[i];
				int length = CommandLength(id);
				if (length == 0)
					return 0x01;
				switch (id)
				{
					case 0x03: aMeter.Alarm &= (byte)~aRequest[i + 1]; break;
					case 0x05: s[WMBusMode] = aRequest[i + 1]; break;
					case 0x06: s[AlarmsOn] = aRequest[i + 1]; break;
					case 0x0A: s[Leakage] = aRequest[i + 1]; break;
					case 0x0B: s[BrokenPipe] = aRequest[i + 1]; break;
					case 0x0C: s[ErrorLimit] = aRequest[i + 1]; break;
					case 0x11: Array.Copy(aRequest, i + 1, s, WMBusInterval, 2); break;
					case 0x20:
						s[FixedDateDay] = aRequest[i + 1];
						Array.Copy(aRequest, i + 2, s, FixedDateContent, 2);
						break;
					case 0x32: aMeter.Clock = (int)DWord(aRequest, i + 1) - Seconds(); break;
					case 0x33:
						Array.Copy(aRequest, i + 1, s, LogInterval, 2);
						Array.Copy(aRequest, i + 3, s, LogContent, 2);
						break;
					case 0x50: Array.Copy(aRequest, i + 1, s, CustomerText, 9); break;
				}
				i += length;
			}
			return 0;
		}

		// length of a remote command with its code (67 = 0x43 is the authorization too), 0 when unknown
		static int CommandLength(byte aID)
		{
			if (aID <= 12)
				return 2;
			switch (aID)
			{
				case 16: case 17: case 19: case 20: case 21: case 31: return 3;
				case 32: return 4;
				case 48: case 49: case 50: case 51: case 53: return 5;
				case 64: case 65: case 66: case 67: return 6;
				case 68: return 7;
				case 72: case 73: return 8;
				case 80: return 10;
				case 108: return 17;
			}
			return 0;
		}

		// logger: content (counter), interval 60 min, start index 0; the index now (4-byte absolute value
		// with its time stamp, seconds since 2000), one value 10 lower an interval before, then values
		// without consumption (0 bits) up to the byte end
		static List<byte> DataLogger(Meter aMeter)
		{
			List<byte> p = Head(aMeter, 9);
			p.Add(0x00); p.Add(0x02);
			p.Add(0x00); p.Add(60);
			p.Add(0x00); p.Add(0x00);
			List<bool> bits = new List<bool>();
			Action<uint, int> put = (v, n) => { for (int i = n - 1; i >= 0; i--) bits.Add(((v >> i) & 1) != 0); };
			uint now = (uint)Seconds();
			put(0x3E, 6); put(3, 2); put(2, 2); put(aMeter.Index, 32); put(now, 32);
			put(0xE, 4); put(10, 8);
			while (bits.Count % 8 != 0)
				bits.Add(false);
			byte[] all = new byte[bits.Count / 8];
			for (int i = 0; i < bits.Count; i++)
				if (bits[i])
					all[i / 8] |= (byte)(0x80 >> (i % 8));
			p.AddRange(all);
			return p;
		}

		// 0x11 telegram of the payload, CRC from the address on, encrypted with the meter's key
		static byte[] FromAir(Meter aMeter, List<byte> aPayload)
		{
			aPayload.Add(0);
			aPayload.Add(0);
			byte[] t = new byte[8 + aPayload.Count];
			t[0] = TelegramFromAir;
			t[1] = 0x00;
			t[2] = aMeter.RSSI;
			PutDWord(t, 3, aMeter.Address);
			t[7] = (byte)aPayload.Count;
			aPayload.CopyTo(t, 8);
			int i0 = 10, i1 = t.Length;
			ushort crc = CRC(t, i0 + 1, i1 - i0 - 3);
			if (aMeter.BadCRC)
				crc ^= 0x5A5A;
			t[i1 - 2] = (byte)(crc >> 8);
			t[i1 - 1] = (byte)crc;
			if (aMeter.Key != null)
				Encrypt(t, i0, i1, aMeter.Key);
			return t;
		}

		// the meter's cipher: a running key index from the 4 bytes before each byte, then XOR and inversion
		static void Encrypt(byte[] aData, int i0, int i1, byte[] aKey)
		{
			int ric = 0;
			byte rkc = 0xff;
			for (int i = 0; i < 4; i++)
				ric = (ric << 8) + aData[i0++];
			for (; i0 < i1; i0++)
			{
				rkc += (byte)((((ric >> ((rkc & 0x3) << 3)) & 255) >> (rkc >> 6 & 1)));
				ric = (ric << 8) + aData[i0];
				aData[i0] ^= aKey[(rkc >> 2) & 0x0F];
				if ((rkc & 0x80) != 0)
					aData[i0] = (byte)~aData[i0];
			}
		}

		static void Send(byte[] aTelegram)
		{
			_Out.Write(aTelegram, 0, aTelegram.Length);
			_Out.Flush();
		}

		static uint DWord(byte[] aData, int aOffset)
		{
			return (uint)(aData[aOffset] << 24 | aData[aOffset + 1] << 16 | aData[aOffset + 2] << 8 | aData[aOffset + 3]);
		}

		static void PutDWord(byte[] aData, int aOffset, uint aValue)
		{
			aData[aOffset] = (byte)(aValue >> 24);
			aData[aOffset + 1] = (byte)(aValue >> 16);
			aData[aOffset + 2] = (byte)(aValue >> 8);
			aData[aOffset + 3] = (byte)aValue;
		}

		static void AddDWord(List<byte> aList, uint aValue)
		{
			aList.Add((byte)(aValue >> 24));
			aList.Add((byte)(aValue >> 16));
			aList.Add((byte)(aValue >> 8));
			aList.Add((byte)aValue);
		}
	}
}
