/*
 * Main deletes DeviceInfo.txt next to the executable, then searches the device depth-first from
 * the root for a file matching GAC_System.Windows.Forms_v2*.dll and for melrozaCF2CE.exe, keeping
 * results in static fields. A new file is written only if either was found.
 */
using System;
using System.Reflection;
using System.IO;
using BRIVELIN;

namespace d4iutil
{
	class Program
	{
		private static StreamWriter			_DeviceInfo;
		private static bool					_CompactFramework20;
		private static FileVersionInfoCF	_VelleriaVersion;

		static void Main(string[] args)
		{
			FileInfo	vFileInfo = new FileInfo(Assembly.GetExecutingAssembly().GetName().CodeBase);
			String		vOutFileName;

			vOutFileName = vFileInfo.DirectoryName + @"\DeviceInfo.txt";
			File.Delete(vOutFileName);
			CheckVersions(vOutFileName);
		}

		private static void CheckVersions(string aFileName)
		{
			DirectoryInfo	vRootDir;

			vRootDir = new DirectoryInfo(@"\");
			CheckDirectory(vRootDir);
			// If neither was found, no output file exists after the earlier delete.
			if (_CompactFramework20 || _VelleriaVersion!=null)
			{
				_DeviceInfo = new StreamWriter(aFileName);
				// Convert.ToInt16 turns the flag into 1 or 0, e.g. "CF2.0_Installed=1".
				_DeviceInfo.WriteLine("CF2.0_Installed="+Convert.ToInt16(_CompactFramework20).ToString());
				if (_VelleriaVersion!=null)
				{
					_DeviceInfo.WriteLine("VelleriaVersion_Major="+_VelleriaVersion.FileMajorPart.ToString());														
					_DeviceInfo.WriteLine("VelleriaVersion_Minor="+_VelleriaVersion.FileMinorPart.ToString());
					_DeviceInfo.WriteLine("VelleriaVersion_Build="+_VelleriaVersion.FileBuildPart.ToString());
					_DeviceInfo.WriteLine("VelleriaVersion_Release="+_VelleriaVersion.FilePrivatePart.ToString());
				}
				_DeviceInfo.Close();
			}
		}

		private static bool CheckDirectory(DirectoryInfo aDirInfo)
		{
			FileInfo[]		vFileInfo;

			// CF 2.0 on device?
			if (!_CompactFramework20)
			{
				vFileInfo = aDirInfo.GetFiles("GAC_System.Windows.Forms_v2*.dll");
				if (vFileInfo!=null && vFileInfo.Length>0)
					_CompactFramework20 = true;
			}

			// VELLERIA VERSION?
			if (_VelleriaVersion==null)
			{
				vFileInfo = aDirInfo.GetFiles("melrozaCF2CE.exe");
				if (vFileInfo!=null && vFileInfo.Length>0)
				{
					// Only the first match is kept; once the field is set, later directories skip
					// this search.
					_VelleriaVersion = new FileVersionInfoCF(vFileInfo[0].FullName);
				}
			}
			// Once both are found, true propagates up through every recursive call and ends the
			// search early.
			if (_CompactFramework20 && _VelleriaVersion!=null)
				return true;

			// Recourse to all Folders
			foreach (DirectoryInfo vSubDirInfo in aDirInfo.GetDirectories())
				if (CheckDirectory(vSubDirInfo))
					return true;
			return false;
		}
	}
}
