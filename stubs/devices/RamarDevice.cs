// Stand-in for the Ramar Hand Track (kind "ramar"): takes the ASCII commands the program sends,
// each ended by CR, echoes the command with CR LF and ends every answer with the prompt CR LF '>'.
// An empty command gets the prompt alone; "C nnn" sets the customer number; "RN 00000000" and
// "I RP D" read all transponders, "RN <id>" the one with that id; any other command gets "!" (syntax
// error). A transponder record is "#IIIIIIII FFF VVVVVVVV" (id, flags, value), sent with " " CR LF.
// Data file, one line each ('#' starts a comment):
//   transponder <id> <flags> <value>      e.g. transponder 00001234 0 567
//   mute                                  the Hand Track never answers
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Devices
{
	static class RamarDevice
	{
		public static void Run(FileStream aPort, string aDataFile)
		{
			List<string> records = new List<string>();
			bool mute = false;
			foreach (string[] w in DataFile.Lines(aDataFile))
			{
				if (w[0] == "mute")
					mute = true;
				else if (w[0] == "transponder" && w.Length == 4)
					records.Add("#" + int.Parse(w[1]).ToString("00000000") + " " + int.Parse(w[2]).ToString("000") + " " + int.Parse(w[3]).ToString("00000000"));
				else
					throw new FormatException("ramar data: " + string.Join(" ", w));
			}
			StringBuilder command = new StringBuilder();
			while (true)
			{
				int b = aPort.ReadByte();
				if (b < 0)
					return;
				if (mute)
					continue;
				if (b != '\r')
				{
					command.Append((char)b);
					continue;
				}
				string cmd = command.ToString().Trim();
				command.Length = 0;
				string answer;
				if (cmd.Length == 0)
					answer = "";
				else if (cmd.StartsWith("C "))
					answer = "";
				else if (cmd == "RN 00000000" || cmd == "I RP D")
					answer = Records(records, null);
				else if (cmd.StartsWith("RN "))
					answer = Records(records, int.Parse(cmd.Substring(3)).ToString("00000000"));
				else
					answer = "!\r\n";
				Send(aPort, Encoding.ASCII.GetBytes((cmd.Length > 0 ? cmd + "\r\n" : "") + answer + "\r\n>"));
			}
		}

		static string Records(List<string> aRecords, string aID)
		{
			StringBuilder sb = new StringBuilder();
			foreach (string r in aRecords)
				if (aID == null || r.Substring(1, 8) == aID)
					sb.Append(r + " \r\n");
			return sb.ToString();
		}

		static void Send(FileStream aPort, byte[] aData)
		{
			aPort.Write(aData, 0, aData.Length);
		}
	}
}
