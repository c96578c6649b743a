// Stand-in for the C1.C1Zip zip library (the entries of a C1ZipFile, C1.C1Zip.ZLib.ZStreamException):
// add a file under a path inside the archive, find, extract and remove entries. The zip work is
// done by SharpZipLib.
using System;
using System.IO;
using ICSharpCode.SharpZipLib;
using ICSharpCode.SharpZipLib.Checksum;
using ICSharpCode.SharpZipLib.Zip;

namespace C1.C1Zip.ZLib
{
	/// <summary>The compressed data of an entry cannot be read.</summary>
	public class ZStreamException : Exception
	{
		public ZStreamException(string aMessage, Exception aInner) : base(aMessage, aInner) { }
	}
}

namespace C1.C1Zip
{
	/// <summary>One entry of the archive.</summary>
	public class C1ZipEntry
	{
		private ZipEntry _Entry;

		internal C1ZipEntry(ZipEntry aEntry) { _Entry = aEntry; }

		/// <summary>Path of the entry inside the archive, with '/' between folders.</summary>
		public string FileName { get { return _Entry.Name; } }
	}

	/// <summary>The entries of a C1ZipFile; each change is written to the archive at once.</summary>
	public class ZipEntryCollection
	{
		private C1ZipFile _Owner;

		internal ZipEntryCollection(C1ZipFile aOwner) { _Owner = aOwner; }

		public int Count { get { return (int)_Owner.Zip.Count; } }

		public C1ZipEntry this[int aIndex] { get { return new C1ZipEntry(_Owner.Zip[aIndex]); } }

		public C1ZipEntry this[string aName] { get { return this[IndexOf(aName)]; } }

		/// <summary>Index of the entry named aName (case ignored), -1 when there is none.</summary>
		public int IndexOf(string aName)
		{
			return _Owner.Zip.FindEntry(aName.Replace('\\', '/'), true);
		}

		/// <summary>Adds the file aFileName as entry aEntryName (a path inside the archive); an entry of that name is replaced.</summary>
		public void Add(string aFileName, string aEntryName)
		{
			_Owner.Update(z => z.Add(aFileName, aEntryName.Replace('\\', '/')));
		}

		public void Remove(int aIndex)
		{
			ZipEntry lEntry = _Owner.Zip[aIndex];
			_Owner.Update(z => z.Delete(lEntry));
		}

		public void Remove(string aName) { Remove(IndexOf(aName)); }

		/// <summary>Writes the entry aIndex to the file aDestFile (an existing file is replaced);
		/// data that does not match the entry's CRC throws ZStreamException.</summary>
		public void Extract(int aIndex, string aDestFile)
		{
			ZipEntry lEntry = _Owner.Zip[aIndex];
			Crc32 lCrc = new Crc32();
			try
			{
				using (Stream lIn = _Owner.Zip.GetInputStream(lEntry))
				using (Stream lOut = File.Create(aDestFile))
				{
					byte[] lBuffer = new byte[8192];
					int lCount;
					while ((lCount = lIn.Read(lBuffer, 0, lBuffer.Length)) > 0)
					{
						lCrc.Update(new ArraySegment<byte>(lBuffer, 0, lCount));
						lOut.Write(lBuffer, 0, lCount);
					}
				}
			}
			catch (ZipException e) { throw new ZipFileException(e.Message, e); }
			catch (SharpZipBaseException e) { throw new ZLib.ZStreamException(e.Message, e); }
			if (lEntry.HasCrc && lCrc.Value != lEntry.Crc)
				throw new ZLib.ZStreamException("The data of entry " + lEntry.Name + " is damaged (CRC mismatch).", null);
		}

		public void Extract(string aName, string aDestFile) { Extract(IndexOf(aName), aDestFile); }
	}
}
