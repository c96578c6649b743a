// Stand-in for the Scout radio modem (Wavecard) and the remote modules it reaches (kind "scout").
// Frames: FF 02 LEN CMD data CRC(LSB first) 03, LEN = frame length - 3, CRC-16 (polynomial 0x8408
// reflected, start 0) over LEN..data. The modem answers each request with an ACK frame and then its
// response frames; it takes the program's ACK frames and ignores them, a NAK frame resets its radio
// settings, a frame with a wrong CRC gets a NAK.
// Local requests: read/write radio parameter (0x50/0x40: wake-up length, radio address, relay route
// and its status, radio user timeout, exchange status...), firmware version (0xA0), local and remote
// RSSI (0x6A/0x68); others get an ERROR frame. Remote requests: send frame (0x20) answers with the
// send status (0x21) and then the module's answer (0x30, or 0x35 through the relay route when the
// route is on), or, when the module (or a repeater) does not answer, a reception error (0x31) if
// the exchange status asks for error frames (else nothing); broadcast (0x28) answers with one 0x34
// frame a module in direct range (index counting down to 1, total 0 when none answers).
// Applicative commands of the modules: get type (0x20), read global indexes (0x05), read/write
// internal parameters (0x10/0x11; operation mode (1) and application status (32) are those the
// indexes carry), write new indexes (0x02), read/write module date and time (0x12/0x13, the
// module's clock runs on from what was written), read/write meter ID and fabrication number
// (0x18/0x19, 0x1A/0x1B; FF bytes while not written), read datalogger (0x03/0x07: the module's time
// and logging period, no values logged), leak and backflow event tables (0x04/0x08: no events),
// send M-Bus frame (0x0C, ScoutMB: SND_NKE gets E5, REQ_UD2 the meter's RSP_UD), M-Bus meter
// detection (0x0D, ScoutMB: the meters behind it) and clear M-Bus datalogger (0x04 on a ScoutMB:
// status 0 for a meter behind it); other commands are answered with their code and status 0.
// Data file, one item a line ('#' starts a comment; addresses as 12 hex digits or PPPPP-MM-SSSSSSSS):
//   wavecard <address> [firmware <HI.LO>]
//   module <address> <type> [rssi <0..47>] [wakeup <seconds>] [opmode <hex>] [status <hex>]
//          [index <A>[,<B>,<C>,<D>]] [param <id>=<hex bytes>]... [relayonly]
//     type: waveflow, waveflowv2, scoutmb, scouts, repeater, wavecard
//     relayonly: out of direct range, reached only through a relay route of listed repeaters
//   mbus <module address> <primary address> <id, 8 digits> <manufacturer> <version hex> <medium hex> <record>...
//     record: <DIF and VIF bytes in hex>=<value>, BCD for DIF x9..xC, binary integer for x1..x4
//   e.g.  module 001A2B000001 waveflow rssi 30 wakeup 1 opmode 01 index 12345,678   (opmode: input count - 1 in bits 0-1)
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;

namespace Devices
{
	static class ScoutDevice
	{
		class Module
		{
			public byte[] Address;
			public byte Type;
			public byte Rssi = 40;
			public byte Wakeup = 1;
			public byte OpMode = 0x00;
			public byte Status;
			public uint[] Index = new uint[4];
			public Dictionary<byte, byte[]> Params = new Dictionary<byte, byte[]>();
			public bool RelayOnly;
			public List<MBusMeter> Meters = new List<MBusMeter>();
			public int Clock;
			public Dictionary<byte, byte[]> IDs = new Dictionary<byte, byte[]>();
		}

		class MBusMeter
		{
			public byte Address;
			public byte[] Header = new byte[8]; // ID (BCD, LSB first), manufacturer, version, medium
			public List<byte> Records = new List<byte>();
			public byte AccessNo;
		}

		static byte[] _Address = { 0x00, 0x1A, 0x18, 0x00, 0x00, 0x01 };
		static byte[] _Firmware = { 0x01, 0x20 };
		static List<Module> _Modules = new List<Module>();
		static Dictionary<byte, byte[]> _Radio = new Dictionary<byte, byte[]>();

		const byte RADIO_ADDRESS = 5, RELAY_ROUTE_STATUS = 6, RELAY_ROUTE = 7, EXCHANGE_STATUS = 14;
		const byte OPERATION_MODE = 1, APPLICATION_STATUS = 32, LOGGER_MEASUREMENT_PERIOD = 128;

		public static void Run(FileStream aPort, string aDataFile)
		{
			Load(aDataFile);
			ResetRadio();
			while (true)
			{
				int b = aPort.ReadByte();
				if (b < 0)
					return;
				if (b != 0xFF)
					continue;
				if (aPort.ReadByte() != 0x02)
					continue;
				int len = aPort.ReadByte();
				if (len < 4)
					continue;
				byte[] frame = new byte[len + 3];
				frame[0] = 0xFF;
				frame[1] = 0x02;
				frame[2] = (byte)len;
				for (int i = 3; i < frame.Length; i++)
				{
					int c = aPort.ReadByte();
					if (c < 0)
						return;
					frame[i] = (byte)c;
				}
				ushort crc = Crc(frame, 2, frame.Length - 5);
				if (frame[frame.Length - 1] != 0x03 || frame[frame.Length - 3] != (crc & 0xFF) || frame[frame.Length - 2] != (crc >> 8))
				{
					Send(aPort, 0x15, new byte[0]);
					continue;
				}
				byte cmd = frame[3];
				byte[] data = new byte[frame.Length - 7];
				Array.Copy(frame, 4, data, 0, data.Length);
				if (cmd == 0x06)
					continue; // the program's ACK
				if (cmd == 0x15)
				{
					ResetRadio();
					continue;
				}
				Send(aPort, 0x06, new byte[0]);
				Thread.Sleep(20);
				Answer(aPort, cmd, data);
			}
		}

		static void Answer(FileStream aPort, byte aCmd, byte[] aData)
		{
			switch (aCmd)
			{
				case 0x40: // write radio parameter
					_Radio[aData[0]] = Sub(aData, 1, aData.Length - 1);
					Send(aPort, 0x41, new byte[] { 0x00 });
					break;
				case 0x50: // read radio parameter
					byte[] value = _Radio.ContainsKey(aData[0]) ? _Radio[aData[0]] : new byte[] { 0x00 };
					Send(aPort, 0x51, Join(new byte[] { 0x00 }, value));
					break;
				case 0xA0: // firmware version: 'V', transmission mode, version
					Send(aPort, 0xA1, new byte[] { (byte)'V', 0x00, 0xA3, _Firmware[0], _Firmware[1] });
					break;
				case 0x68: // remote RSSI
				case 0x6A: // local RSSI
					Module m = Find(Sub(aData, 0, 6));
					Send(aPort, (byte)(aCmd + 1), new byte[] { m != null ? m.Rssi : (byte)0 });
					break;
				case 0x20: // send frame
					SendFrame(aPort, Sub(aData, 0, 6), Sub(aData, 6, aData.Length - 6));
					break;
				case 0x28: // broadcast
					Broadcast(aPort, Sub(aData, 6, aData.Length - 6));
					break;
				default:
					Send(aPort, 0x00, new byte[0]);
					break;
			}
		}

		static void SendFrame(FileStream aPort, byte[] aAddress, byte[] aCommand)
		{
			Send(aPort, 0x21, new byte[] { 0x00 });
			bool relay = Radio(RELAY_ROUTE_STATUS) != 0;
			byte[] route = _Radio.ContainsKey(RELAY_ROUTE) ? _Radio[RELAY_ROUTE] : new byte[] { 0 };
			int hops = relay ? route[0] : 0;
			for (int i = 0; i < hops; i++)
			{
				Module repeater = Find(Sub(route, 1 + i * 6, 6));
				if (repeater == null || repeater.RelayOnly || (repeater.Type != 21 && repeater.Type != 0x66))
				{
					ReceptionError(aPort, 0x02, (byte)i);
					return;
				}
			}
			Module module = Find(aAddress);
			if (module == null || (module.RelayOnly && hops == 0))
			{
				ReceptionError(aPort, relay ? (byte)0x02 : (byte)0x01, (byte)hops);
				return;
			}
			byte[] answer = Execute(module, aCommand);
			if (relay)
				Send(aPort, 0x35, Join(Join(aAddress, Sub(route, 0, 1 + hops * 6)), answer));
			else
				Send(aPort, 0x30, Join(aAddress, answer));
		}

		static void ReceptionError(FileStream aPort, byte aExchangeMode, byte aRelayCounter)
		{
			if ((Radio(EXCHANGE_STATUS) & 0x01) != 0)
				Send(aPort, 0x31, new byte[] { aExchangeMode, 0x02, aRelayCounter });
		}

		static void Broadcast(FileStream aPort, byte[] aCommand)
		{
			List<Module> reached = new List<Module>();
			foreach (Module m in _Modules)
				if (!m.RelayOnly)
					reached.Add(m);
			if (reached.Count == 0)
				Send(aPort, 0x34, new byte[] { 0x00, 0x00, 0x00 });
			for (int i = 0; i < reached.Count; i++)
			{
				byte[] head = { 0x00, (byte)reached.Count, (byte)(reached.Count - i) };
				Send(aPort, 0x34, Join(Join(head, reached[i].Address), Execute(reached[i], aCommand)));
				Thread.Sleep(20);
			}
		}

		// the module's answer to an applicative command
		static byte[] Execute(Module aModule, byte[] aCommand)
		{
			byte cmd = aCommand[0];
			List<byte> a = new List<byte>();
			a.Add(cmd);
			switch (cmd)
			{
				case 0x20: // get type
					a.AddRange(new byte[] { aModule.Type, aModule.Rssi, aModule.Wakeup, aModule.Type });
					break;
				case 0x05: // read global indexes
					a.Add(aModule.OpMode);
					a.Add(aModule.Status);
					if (aModule.Type == 0x48)
					{
						byte[] slots = new byte[12];
						slots[0] = (byte)aModule.Meters.Count;
						for (int i = 0; i < aModule.Meters.Count && i < 11; i++)
							slots[1 + i] = aModule.Meters[i].Address;
						a.AddRange(slots);
						a.AddRange(new byte[] { 0xFF, 0xFF, 0xFF, 0xFF });
					}
					else
						foreach (uint index in aModule.Index)
							a.AddRange(new byte[] { (byte)(index >> 24), (byte)(index >> 16), (byte)(index >> 8), (byte)index });
					break;
				case 0x10: // read internal parameters: count, (id, size)...
					a.Add(aCommand[1]);
					for (int i = 0; i < aCommand[1]; i++)
					{
						byte id = aCommand[2 + i * 2], size = aCommand[3 + i * 2];
						byte[] value = aModule.Params.ContainsKey(id) ? aModule.Params[id] : new byte[size];
						if (id == OPERATION_MODE)
							value = new byte[] { aModule.OpMode };
						else if (id == APPLICATION_STATUS)
							value = new byte[] { aModule.Status };
						a.Add(id);
						a.Add((byte)value.Length);
						a.AddRange(value);
					}
					break;
				case 0x11: // write internal parameters: count, (id, size, value)...
					a.Add(aCommand[1]);
					for (int i = 0, o = 2; i < aCommand[1]; i++)
					{
						byte id = aCommand[o], size = aCommand[o + 1];
						aModule.Params[id] = Sub(aCommand, o + 2, size);
						if (id == OPERATION_MODE)
							aModule.OpMode = aCommand[o + 2];
						else if (id == APPLICATION_STATUS)
							aModule.Status = aCommand[o + 2];
						o += 2 + size;
						a.Add(id);
						a.Add(0x00);
					}
					break;
				case 0x02: // write new indexes: the inputs written (bits 0-3), their values
					for (int i = 0; i < 4; i++)
						if ((aCommand[1] & (1 << i)) != 0)
							aModule.Index[i] = (uint)(aCommand[2 + i * 4] << 24 | aCommand[3 + i * 4] << 16 | aCommand[4 + i * 4] << 8 | aCommand[5 + i * 4]);
					a.Add(0x00);
					break;
				case 0x12: // read module date and time
					a.AddRange(DateTimeBytes(DateTime.Now.AddSeconds(aModule.Clock)));
					break;
				case 0x13: // write module date and time
					aModule.Clock = (int)(new DateTime(2000 + aCommand[3], aCommand[2], aCommand[1], aCommand[5], aCommand[6], 0) - DateTime.Now).TotalSeconds;
					a.Add(0x00);
					break;
				case 0x18: // read meter ID / fabrication number
				case 0x1A:
					a.Add(0x00);
					a.AddRange(aModule.IDs.ContainsKey(aCommand[1]) ? aModule.IDs[aCommand[1]] : new byte[] { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF });
					break;
				case 0x19: // write meter ID / fabrication number
				case 0x1B:
					aModule.IDs[aCommand[1]] = Sub(aCommand, 2, 16);
					a.Add(0x00);
					break;
				case 0x03: // read datalogger A/B, C/D
				case 0x07:
					a.Add(aModule.OpMode);
					a.Add(aModule.Status);
					a.AddRange(DateTimeBytes(DateTime.Now.AddSeconds(aModule.Clock)));
					a.Add(aModule.Params.ContainsKey(LOGGER_MEASUREMENT_PERIOD) ? aModule.Params[LOGGER_MEASUREMENT_PERIOD][0] : (byte)0);
					break;
				case 0x04: // leak event table, on a ScoutMB clear M-Bus datalogger
					if (aModule.Type == 0x48)
						a.Add(FindMeter(aModule, aCommand[1]) != null ? (byte)0x00 : (byte)0x01);
					break;
				case 0x08: // backflow event table
					break;
				case 0x0D: // M-Bus meter detection: address, baud rate (2400), manufacturer, version, medium
					a.Add((byte)aModule.Meters.Count);
					foreach (MBusMeter meter in aModule.Meters)
						a.AddRange(new byte[] { meter.Address, 0x00, 0x00, meter.Header[4], meter.Header[5], meter.Header[6], meter.Header[7] });
					break;
				case 0x0C: // send M-Bus frame
					byte[] reply = MBus(aModule, Sub(aCommand, 1, aCommand.Length - 1));
					a.Add(reply == null ? (byte)0xFF : (byte)0x00);
					if (reply != null)
						a.AddRange(reply);
					break;
				default:
					a.Add(0x00);
					break;
			}
			return a.ToArray();
		}

		// the M-Bus meters behind a ScoutMB module: SND_NKE -> E5, REQ_UD2 -> RSP_UD, else none
		static byte[] MBus(Module aModule, byte[] aFrame)
		{
			byte c, address;
			if (aFrame.Length == 5 && aFrame[0] == 0x10)
			{
				c = aFrame[1];
				address = aFrame[2];
			}
			else if (aFrame.Length > 8 && aFrame[0] == 0x68)
			{
				c = aFrame[4];
				address = aFrame[5];
			}
			else
				return null;
			foreach (MBusMeter meter in aModule.Meters)
			{
				if (meter.Address != address && address != 0xFE)
					continue;
				if (c == 0x40 || c == 0x53 || c == 0x73)
					return new byte[] { 0xE5 };
				if (c == 0x5B || c == 0x7B)
					return RspUd(meter);
			}
			return null;
		}

		static MBusMeter FindMeter(Module aModule, byte aAddress)
		{
			foreach (MBusMeter meter in aModule.Meters)
				if (meter.Address == aAddress)
					return meter;
			return null;
		}

		// day, month, year - 2000, day of week, hour, minute
		static byte[] DateTimeBytes(DateTime aTime)
		{
			return new byte[] { (byte)aTime.Day, (byte)aTime.Month, (byte)(aTime.Year - 2000), (byte)aTime.DayOfWeek, (byte)aTime.Hour, (byte)aTime.Minute };
		}

		static byte[] RspUd(MBusMeter aMeter)
		{
			List<byte> data = new List<byte>();
			data.Add(0x08);
			data.Add(aMeter.Address);
			data.Add(0x72);
			data.AddRange(aMeter.Header);
			data.Add(aMeter.AccessNo++);
			data.AddRange(new byte[] { 0x00, 0x00, 0x00 }); // status, signature
			data.AddRange(aMeter.Records);
			byte sum = 0;
			foreach (byte b in data)
				sum += b;
			List<byte> frame = new List<byte>();
			frame.AddRange(new byte[] { 0x68, (byte)data.Count, (byte)data.Count, 0x68 });
			frame.AddRange(data);
			frame.Add(sum);
			frame.Add(0x16);
			return frame.ToArray();
		}

		static void ResetRadio()
		{
			_Radio.Clear();
			_Radio[RADIO_ADDRESS] = _Address;
			_Radio[2] = new byte[] { 0x10, 0x27 }; // wake-up length 10000 ms
		}

		static int Radio(byte aParam)
		{
			return _Radio.ContainsKey(aParam) && _Radio[aParam].Length > 0 ? _Radio[aParam][0] : 0;
		}

		static Module Find(byte[] aAddress)
		{
			foreach (Module m in _Modules)
				if (Same(m.Address, aAddress))
					return m;
			return null;
		}

		static bool Same(byte[] a, byte[] b)
		{
			for (int i = 0; i < 6; i++)
				if (a[i] != b[i])
					return false;
			return true;
		}

		static void Send(FileStream aPort, byte aCmd, byte[] aData)
		{
			byte[] frame = new byte[aData.Length + 7];
			frame[0] = 0xFF;
			frame[1] = 0x02;
			frame[2] = (byte)(frame.Length - 3);
			frame[3] = aCmd;
			aData.CopyTo(frame, 4);
			ushort crc = Crc(frame, 2, frame.Length - 5);
			frame[frame.Length - 3] = (byte)crc;
			frame[frame.Length - 2] = (byte)(crc >> 8);
			frame[frame.Length - 1] = 0x03;
			aPort.Flush(); // Mono's FileStream would write back what it read
			aPort.Write(frame, 0, frame.Length);
			aPort.Flush();
		}

		static ushort Crc(byte[] aData, int aStart, int aCount)
		{
			ushort sum = 0;
			for (int i = aStart; i < aStart + aCount; i++)
			{
				sum ^= aData[i];
				for (int bit = 0; bit < 8; bit++)
					sum = (sum & 1) != 0 ? (ushort)((sum >> 1) ^ 0x8408) : (ushort)(sum >> 1);
			}
			return sum;
		}

		static byte[] Sub(byte[] a, int aOffset, int aCount)
		{
			byte[] r = new byte[Math.Max(0, Math.Min(aCount, a.Length - aOffset))];
			Array.Copy(a, aOffset, r, 0, r.Length);
			return r;
		}

		static byte[] Join(byte[] a, byte[] b)
		{
			byte[] r = new byte[a.Length + b.Length];
			a.CopyTo(r, 0);
			b.CopyTo(r, a.Length);
			return r;
		}

		static byte[] Address(string aText)
		{
			if (aText.Length == 12)
				return DataFile.Hex(aText);
			string[] p = aText.Split('-');
			uint prefix = uint.Parse(p[0]), serial = uint.Parse(p[2]);
			return new byte[] { (byte)(prefix >> 8), (byte)prefix, byte.Parse(p[1]), (byte)(serial >> 16), (byte)(serial >> 8), (byte)serial };
		}



		static void Load(string aDataFile)
		{
			Dictionary<string, byte> types = new Dictionary<string, byte>();
			types["wavecard"] = 18;
			types["repeater"] = 21;
			types["waveflow"] = 22;
			types["scoutmb"] = 0x48;
			types["scouts"] = 0x49;
			types["waveflowv2"] = 0x60;
			foreach (string[] w in DataFile.Lines(aDataFile))
			{
				if (w[0] == "wavecard")
				{
					_Address = Address(w[1]);
					if (w.Length > 3 && w[2] == "firmware")
					{
						string[] v = w[3].Split('.');
						_Firmware = new byte[] { byte.Parse(v[0]), byte.Parse(v[1]) };
					}
				}
				else if (w[0] == "module")
				{
					Module m = new Module();
					m.Address = Address(w[1]);
					m.Type = types[w[2]];
					for (int i = 3; i < w.Length; i++)
					{
						switch (w[i])
						{
							case "rssi": m.Rssi = byte.Parse(w[++i]); break;
							case "wakeup": m.Wakeup = byte.Parse(w[++i]); break;
							case "opmode": m.OpMode = byte.Parse(w[++i], NumberStyles.HexNumber); break;
							case "status": m.Status = byte.Parse(w[++i], NumberStyles.HexNumber); break;
							case "relayonly": m.RelayOnly = true; break;
							case "index":
								string[] v = w[++i].Split(',');
								for (int j = 0; j < v.Length && j < 4; j++)
									m.Index[j] = uint.Parse(v[j]);
								break;
							case "param":
								string[] kv = w[++i].Split('=');
								m.Params[byte.Parse(kv[0])] = DataFile.Hex(kv[1]);
								break;
							default:
								throw new FormatException("scout data: " + string.Join(" ", w));
						}
					}
					_Modules.Add(m);
				}
				else if (w[0] == "mbus" && w.Length >= 7)
				{
					Module m = Find(Address(w[1]));
					MBusMeter meter = new MBusMeter();
					meter.Address = byte.Parse(w[2]);
					DataFile.Bcd(ulong.Parse(w[3]), 4).CopyTo(meter.Header, 0);
					string man = w[4].ToUpperInvariant();
					int code = ((man[0] - 64) << 10) | ((man[1] - 64) << 5) | (man[2] - 64);
					meter.Header[4] = (byte)code;
					meter.Header[5] = (byte)(code >> 8);
					meter.Header[6] = byte.Parse(w[5], NumberStyles.HexNumber);
					meter.Header[7] = byte.Parse(w[6], NumberStyles.HexNumber);
					for (int i = 7; i < w.Length; i++)
					{
						string[] kv = w[i].Split('=');
						byte[] head = DataFile.Hex(kv[0]);
						meter.Records.AddRange(head);
						int kind = head[0] & 0x0F;
						int[] lengths = { 0, 1, 2, 3, 4, 4, 6, 8, 0, 1, 2, 3, 4, 0, 6, 0 };
						if (kind >= 0x09)
							meter.Records.AddRange(DataFile.Bcd(ulong.Parse(kv[1]), lengths[kind]));
						else
						{
							byte[] bin = BitConverter.GetBytes(long.Parse(kv[1]));
							for (int j = 0; j < lengths[kind]; j++)
								meter.Records.Add(bin[j]);
						}
					}
					m.Meters.Add(meter);
				}
				else
					throw new FormatException("scout data: " + string.Join(" ", w));
			}
		}
	}
}
