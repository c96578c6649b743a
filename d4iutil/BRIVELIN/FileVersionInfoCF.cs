using System;
using System.Runtime.InteropServices;

namespace BRIVELIN
{
	public class FileVersionInfoCF
	{
		[DllImport("Coredll.dll",EntryPoint="GetFileVersionInfoSizeW",CharSet=CharSet.Unicode)]
		private static extern int GetFileVersionInfoSize(String lptstrFilename,				// s. MSDN For GetFileVersionInfoSize
			int lpdwHandle);														
		[DllImport("Coredll.dll",EntryPoint="GetFileVersionInfoW",CharSet=CharSet.Unicode)]
		private static extern bool GetFileVersionInfo(String lptstrFilename,				// s.MSDN for GetFileVersionInfo
			int dwHandle,
			int dwLen,
			[In, Out] byte[] lpData);
		[DllImport("Coredll.dll",CharSet=CharSet.Auto)]
		private static extern bool VerQueryValue([In, Out] byte[] pBlock,					// s.MSDN for VerQueryValue
			String lpSubBlock,
			ref IntPtr lplpBuffer,
			ref int puLen);

		#region Attributes		

		int[]	_FixedFileInfo;
		byte[]	_VersionInfo;
			
		/// <summary> Zuerst der Versionsinfo Block nach FixedFileInfos abfragen (falls noch nicht geschehen)
		/// Dann kann in FixedFileInfo die Version gelesen werden
		/// </summary>
		public int FileMajorPart 
		{ 
			get {LoadFixedFileInfo();return(_FixedFileInfo[2]>>16);}
		}

		public int FileMinorPart 
		{ 
			get {LoadFixedFileInfo();return(_FixedFileInfo[2]&0xFFFF);}
		}

		public int FileBuildPart 
		{ 
			get {LoadFixedFileInfo();return(_FixedFileInfo[3]>>16);}
		}

		public int FilePrivatePart 
		{ 
			get {LoadFixedFileInfo();return(_FixedFileInfo[3]&0xFFFF);}
		}
		#endregion

		public FileVersionInfoCF(string aFileName)
		{
			// übersetzt aus PlatformInvoke (MS)
			int							vSize;
			
			vSize = GetFileVersionInfoSize(aFileName,0);							// Größe fuer Versions-Infos holen
			if (vSize==0) throw new Win32ErrorException();							// falls gescheitert internen Wind32-Fehler-Code auslesen
			_VersionInfo = new byte[vSize];											// Speicher zum Puffern Versions-Infos allozieren

			if (!GetFileVersionInfo(aFileName, 0, vSize, _VersionInfo))				// Alle Versions-Infos versuchen in den Puffer zu laden
				throw new Win32ErrorException();										// falls gescheitert internen Wind32-Fehler-Code auslesen
		}

		public static FileVersionInfoCF GetVersionInfo(String aFileName)
		{
			return new FileVersionInfoCF(aFileName);
		}

		private  void LoadFixedFileInfo()
		{
			// Versionsinfo Block nach FixedFileInfos abfragen, was die Struktur ergibt
			IntPtr vSubVersionPointer	= IntPtr.Zero;
			int    vSubVersionLen		= 0;

			if (_FixedFileInfo==null)												// nur wenn akt. _FixedFileInfo=null ist auf FixedFileInfo zugreiffen
			{
				if (!VerQueryValue(_VersionInfo, @"\", ref vSubVersionPointer, ref vSubVersionLen))	// einen Interpreter über den Versionsinfopuffer bekommen
					throw new Win32ErrorException();									// falls gescheitert internen Wind32-Fehler-Code auslesen
				_FixedFileInfo = new int[vSubVersionLen/4];							// _FixedFileStruct mit der nötigen Größe allozieren
				System.Runtime.InteropServices.Marshal.Copy(vSubVersionPointer,_FixedFileInfo,0,vSubVersionLen/4);
			}
		}
	}
}
