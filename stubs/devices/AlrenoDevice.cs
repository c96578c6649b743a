// Stand-in for the Alreno reading gun (kind "alreno"): plays the commanded read-all exchange the
// program sends: '(' wakes the gun (no answer), 'G' gets ACK (06) once the gun is ready, CR gets
// all items read: STX, the items separated by RS, ETX. A fixed item is 'R', a 4-digit value and an
// 8-character meter id, then CR; a variable item is ";I<meter type><id>;RB<mantissa>,<exponent>,<unit>"
// then CR.
// Data file, one item a line ('#' starts a comment):
//   fixed <value, 4 digits> <meter id, 8 characters>                 e.g. fixed 0123 12345678
//   variable <meter type letter> <meter id> <mantissa> <exponent> <unit quantity code>
//                                                                    e.g. variable B 87654321 4567 -1 8
//   mute         the gun never answers (not connected)
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Devices
{
	static class AlrenoDevice
	{
		public static void Run(FileStream aPort, string aDataFile)
		{
			List<string> items = new List<string>();
			bool mute = false;
			foreach (string[] w in DataFile.Lines(aDataFile))
			{
				if (w[0] == "mute")
					mute = true;
				else if (w[0] == "fixed" && w.Length == 3)
					items.Add("R" + w[1].PadLeft(4, '0') + w[2].PadLeft(8, '0') + "\r");
				else if (w[0] == "variable" && w.Length == 6)
					items.Add(";I" + w[1] + w[2] + ";RB" + w[3] + "," + w[4] + "," + w[5] + "\r");
				else
					throw new FormatException("alreno data: " + string.Join(" ", w));
			}
			bool ready = false;
			while (true)
			{
				int b = aPort.ReadByte();
				if (b < 0)
					return;
				if (mute)
					continue;
				if (b == '(')
					ready = false;
				else if (b == 'G')
				{
					ready = true;
					Send(aPort, new byte[] { 0x06 });
				}
				else if (b == '\r' && ready)
				{
					ready = false;
					Send(aPort, Encoding.ASCII.GetBytes("\x02" + string.Join("\x1e", items.ToArray()) + "\x03"));
				}
			}
		}

		static void Send(FileStream aPort, byte[] aData)
		{
			aPort.Write(aData, 0, aData.Length);
		}
	}
}
