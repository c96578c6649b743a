/*
 * Copies aSize bytes out of a larger buffer and reads fields from fixed offsets: three parameter
 * bytes, a big-endian address in bytes 3 to 6, and remote commands from byte 7, parsed on first
 * request and then cached.
 */
using SelmeVia.Protocols.MBus;
using System;
using System.Collections.Generic;

namespace SelmeVia.Protocols.AlrenoRF
{
	public class PAMEntry
	{
		public const int iParam0 = 0;

		public const int iParam1 = 1;

		public const int iParam2 = 2;

		public const int iAddress = 3;

		public const int iCommand = 7;

		internal byte[] _Data;

		private AlrenoRFRemoteCommand[] _RemoteCommands;

		public byte[] Data
		{
			get
			{
				return this._Data;
			}
		}

		public byte Param0
		{
			get
			{
				return this._Data[0];
			}
		}

		public byte Param1
		{
			get
			{
				return this._Data[1];
			}
		}

		public byte Param2
		{
			get
			{
				return this._Data[2];
			}
		}

		public uint Address
		{
			get
			{
				return (uint)this._Data[3] << 24 | (uint)this._Data[4] << 16 | (uint)this._Data[5] << 8 | (uint)this._Data[6];
			}
		}

		public AlrenoRFRemoteCommand[] RemoteCommands
		{
			get
			{
				if (this._RemoteCommands == null && this._Data.Length > 9)
				{
					List<AlrenoRFRemoteCommand> list = new List<AlrenoRFRemoteCommand>();
					// The last two bytes are left out of the command run; a 13-byte entry gives
					// num 4, so commands are read from offset 7 to 11, each advancing i by its own
					// length. Entries of 9 bytes or fewer leave the list null.
					int num = this._Data.Length - 7 - 2;
					int i = 7;
					while (i < 7 + num)
					{
						AlrenoRFRemoteCommand item = AlrenoRFRemoteCommand.Create(this._Data, i);
						list.Add(item);
						i += item.Data.Length;
					}
					this._RemoteCommands = list.ToArray();
				}
				return this._RemoteCommands;
			}
		}

		public PAMEntry(byte[] aData, int aIndex, int aSize)
		{
			this._Data = new byte[aSize];
			Array.Copy(aData, aIndex, this._Data, 0, aSize);
		}
	}
}
