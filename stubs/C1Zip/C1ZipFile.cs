// Stand-in for the C1.C1Zip zip library (C1ZipFile, its entry collection and exceptions): only
// what the project calls, for exchange files and backups (a zip of the route folder whose archive
// comment holds the file's type and processed flag). The zip work is done by SharpZipLib.
using System;
using System.IO;
using ICSharpCode.SharpZipLib;
using ICSharpCode.SharpZipLib.Zip;

namespace C1.C1Zip
{
	/// <summary>The file is no zip archive, or the archive is damaged.</summary>
	public class ZipFileException : Exception
	{
		public ZipFileException(string aMessage, Exception aInner) : base(aMessage, aInner) { }
	}

	/// <summary>A zip archive on disk, open from the constructor or Open/Create until Close.</summary>
	public class C1ZipFile
	{
		internal ZipFile _Zip;
		private ZipEntryCollection _Entries;

		public C1ZipFile()
		{
			_Entries = new ZipEntryCollection(this);
		}

		/// <summary>Opens the archive aFileName, or creates it anew when aCreate is true.</summary>
		public C1ZipFile(string aFileName, bool aCreate) : this()
		{
			if (aCreate) Create(aFileName);
			else Open(aFileName);
		}

		public C1ZipFile(string aFileName) : this(aFileName, false) { }

		public static bool IsZipFile(string aFileName)
		{
			try
			{
				using (ZipFile lZip = new ZipFile(aFileName)) return true;
			}
			catch (ZipException) { return false; }
			catch (IOException) { return false; }
		}

		public void Open(string aFileName)
		{
			Close();
			try
			{
				_Zip = new ZipFile(aFileName);
			}
			catch (ZipException e) { throw new ZipFileException(e.Message, e); }
		}

		/// <summary>Creates an empty archive aFileName (an existing file is replaced) and opens it.</summary>
		public void Create(string aFileName)
		{
			Close();
			using (ZipOutputStream lOut = new ZipOutputStream(File.Create(aFileName))) lOut.Finish();
			Open(aFileName);
		}

		public void Close()
		{
			if (_Zip != null) _Zip.Close();
			_Zip = null;
		}

		public ZipEntryCollection Entries { get { return _Entries; } }

		/// <summary>The archive comment; "" when it has none.</summary>
		public string Comment
		{
			get { return Zip.ZipFileComment ?? ""; }
			set { Update(z => z.SetComment(value)); }
		}

		internal ZipFile Zip
		{
			get
			{
				if (_Zip == null) throw new InvalidOperationException("The zip file is not open.");
				return _Zip;
			}
		}

		/// <summary>Writes one change to the archive on disk at once.</summary>
		internal void Update(Action<ZipFile> aChange)
		{
			Zip.BeginUpdate();
			try
			{
				aChange(Zip);
				Zip.CommitUpdate();
			}
			catch (ZipException e)
			{
				Zip.AbortUpdate();
				throw new ZipFileException(e.Message, e);
			}
			catch
			{
				Zip.AbortUpdate();
				throw;
			}
		}
	}
}
