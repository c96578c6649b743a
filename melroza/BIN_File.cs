/*
 * Keeps in-memory tables of route points and their sequence numbers, reads and writes fixed-width
 * UTF-16 text tables, and writes binary element files. RouteCollection holds RoutePointCollection
 * objects looked up by case-insensitive name, and each of those holds PointSeqPair name/sequence
 * entries; looking up a name that is missing adds it. TextFile2 stores rows as fixed-width columns
 * after a two-byte byte-order mark, so each row sits at a computed byte offset and can be read,
 * overwritten, found by key or removed without parsing the rest of the file. Its methods share one
 * stream with a reader and writer made on first use; when no stream is open, several methods open
 * the file by name for a single call and close it again. BinFile writes elements through one
 * writer created on the first Add and reads them all back in Values.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using SelmeVia;

namespace melroza
{
	#region PointSeqPair
	/// <summary>
	/// One named point and its position (Seq) in a route; Seq stays 0 until a caller sets it.
	/// </summary>
	public class PointSeqPair
	{
		public string	Name;
		public short	Seq;

		public PointSeqPair(string aName, short aSeq)
		{
			Name = aName;
			Seq = aSeq;
		}

	}

	#endregion

	#region RoutePointCollection
	/// <summary>
	/// Point list of one route; MaxSeq is kept apart from the points' Seq values and is raised by
	/// RouteCollection.Update.
	/// </summary>
	public class RoutePointCollection
	{
		public string Name;
		public short  MaxSeq;
		
		/// <summary>
		/// PointSeqPair items in insertion order; the positions returned by IndexOf and Update
		/// index into this list.
		/// </summary>
		ArrayList _Points;

		public short this[string aPointName]
		{
			get
			{
				// Reading an unknown name adds it with Seq 0, so a plain lookup grows the list and
				// the name then shows up in Names.
				int i = IndexOf(aPointName);
				if ( i == -1 )
				{
					i = _Points.Add(new PointSeqPair(aPointName, 0));
				}

				return ((PointSeqPair)_Points[i]).Seq;
			}

			set
			{
				// Setting an unknown name adds it first; unlike Update, no other point's Seq is
				// shifted.
				int i = IndexOf(aPointName);
				if ( i == -1 )
				{
					i = _Points.Add(new PointSeqPair(aPointName, 0));
				}

				((PointSeqPair)_Points[i]).Seq = value;
			}
		}

		public short this[int aIndex]
		{
			get { return ((PointSeqPair)_Points[aIndex]).Seq; }
		}

		public string[] Names
		{
			get 
			{
				// Names come out in list order, so p[i] pairs with this[i].
				string[] p = new string[_Points.Count];

				for ( int i = 0; i < _Points.Count; i++ )
				{
					p[i] = ((PointSeqPair)_Points[i]).Name;
				}
				
				return p;
			}
		}

		public RoutePointCollection(string aName)
		{
			Name = aName;
			_Points = new ArrayList();
		}

		public int IndexOf(string aPointName)
		{
			// Linear scan using a case-insensitive comparison; returns the first match or -1.
			for ( int i = 0; i < _Points.Count; i++ )
			{
				if ( string.Compare(((PointSeqPair)_Points[i]).Name, aPointName, true) == 0 )
				{
					return i;
				}
			}
			
			return -1;
		}

        // V promenných aSeq a aPointSeq se očekává typ short, pokud budou mít hodnotu null, node s námi nepracuje
		public int Update(string aPointName, object aPointSeq)
		{
			// Sets the Seq of aPointName and makes room for it: when another point already holds
			// that Seq, every point with Seq >= it moves up by one before the assignment. Example:
			// with A=1, B=2, C=3, Update("D", 2) gives A=1, B=3, C=4, D=2. A non-null aPointSeq
			// must be a boxed short, because unboxing any other numeric type throws
			// InvalidCastException. Null only makes sure the point exists. Returns the point's
			// list index.
			if ( aPointSeq != null )
			{
				short seq = (short)aPointSeq;

				for (int i = 0; i < _Points.Count; i++)
				{
					PointSeqPair point = (PointSeqPair)_Points[i];
					if ( point.Seq == seq && point.Name != aPointName )
					{
						// Only the first clash triggers a shift; the break below ends the scan
						// after it.
						for (int o = 0; o < _Points.Count; o++)
						{
							PointSeqPair otherPoint = (PointSeqPair)_Points[o];
							if ( otherPoint.Seq >= seq )
							{
								otherPoint.Seq += 1;
							}
						}
						aPointSeq = seq;
						seq++;

						break;
					}
				}
			}

			// The point is looked up or added after the shift, so a newly added point is not
			// itself shifted.
			int index = IndexOf(aPointName);
			if ( index == -1 )
			{
				index = _Points.Add(new PointSeqPair(aPointName, 0));
			}

			if ( aPointSeq != null )
			{
				((PointSeqPair)_Points[index]).Seq = (short)aPointSeq;
			}

			return index;
		}

	}
	#endregion

	#region RouteCollection
	public class RouteCollection
	{
		/// <summary>
		/// RoutePointCollection items in insertion order; this class has no way to remove a route.
		/// </summary>
		ArrayList _Routes = new ArrayList();
		
		public RoutePointCollection this[string aRouteName]
		{
			get
			{
				// Like the point indexer, an unknown name creates and stores an empty route, so
				// this getter never returns null.
				int index = IndexOf(aRouteName);
				if ( index != -1 )
				{
					return (RoutePointCollection)_Routes[index];
				}
				
				RoutePointCollection coll = new RoutePointCollection(aRouteName);
				_Routes.Add(coll);

				return coll;
			}
		}

		public RoutePointCollection this[int aIndex]
		{
			get { return (RoutePointCollection)_Routes[aIndex]; }
		}

        // V promenných aSeq a aPointSeq se očekává typ short, pokud budou mít hodnotu null, node s námi nepracuje
		public void Update(string aRouteName, object aSeq, string aPointName, object aPointSeq)
		{
			// Fetching the route creates it if it is missing. MaxSeq only grows: an aSeq of 5
			// raises a MaxSeq of 3 to 5, while an aSeq of 2 leaves it. A point's Seq is set only
			// when aPointSeq is non-null and non-zero, and it goes through the indexer, which
			// shifts no other points; with 0 or null the point is not added at all. Both objects
			// must be boxed shorts when they are non-null.
			RoutePointCollection route = this[aRouteName];

			if ( aSeq != null && (short)aSeq > route.MaxSeq )
			{
				route.MaxSeq = (short)aSeq;
			}

			if ( aPointSeq != null && (short)aPointSeq != 0 )
			{
				route[aPointName] = (short)aPointSeq;
			}
		}

		public int IndexOf(string aRouteName)
		{
			// Case-insensitive linear search that returns the position of the first matching
			// route, or -1.
			for ( int i=0; i < _Routes.Count; i++ )
			{
				if ( string.Compare(((RoutePointCollection)_Routes[i]).Name, aRouteName, true) == 0 )
				{
					return i;
				}
			}
			
			return -1;
		}
		
		public string[] Names
		{
			get 
			{
				// Route names in list order, matching this[int].
				string[] r = new string[_Routes.Count];

				for ( int i = 0; i < _Routes.Count; i++ )
				{
					r[i] = ((RoutePointCollection)_Routes[i]).Name;
				}
				
				return r;
			}
		}

	}
	
	#endregion

	/// <summary>
	/// Fixed-width table in a UTF-16 little-endian file: two BOM bytes, then rows of lineSize
	/// characters, which is all column widths plus CR LF. Row r starts at byte 2 + r*lineSize*2.
	/// With widths {10, 5, 8}, lineSize is 25 and row 3 starts at byte 152. Values use fixed date
	/// and number formats, so a file reads the same under any culture.
	/// </summary>
	public class TextFile2
	{
		// Velikost jednoho znaku v souboru. Rozsah se zmìòuje podle Encoding
		private const int charSize = 2; // In bytes

		/// <summary>
		/// Largest block that DeleteLine moves at a time, which limits its buffer to 64 KiB.
		/// </summary>
		private const int MAX_COPY_SIZE = 65536;

		private string fileName;
		private int[] columnSizes;
		private Type[] valueTypes;
		private int keyColumn;

		/// <summary>
		/// Each UTF-16 code unit is two bytes, which matches charSize and lets row offsets be
		/// computed.
		/// </summary>
		private readonly Encoding encoding = Encoding.Unicode;
		/// <summary>
		/// Culture-independent formats set up in the constructor and used by both encodeValue and
		/// decodeValue.
		/// </summary>
		private DateTimeFormatInfo dti;
		private NumberFormatInfo ni;

		/* Velikost øádku v souboru v designovaných jednotkách.*/
		protected int lineSize;

		/// <summary>
		/// Number of characters in front of the key column in a row; GetKey adds it to the row
		/// start.
		/// </summary>
		private int keyOffset;

		/// <summary>
		/// The shared stream, or null when nothing is open; several methods then open the file by
		/// name for one call.
		/// </summary>
		private Stream stream;
		private StreamReader _reader;
		private BinaryWriter _writer;
		/// <summary>
		/// Made on first use over the current stream; Close drops it, so a later stream gets a new
		/// reader.
		/// </summary>
		protected StreamReader reader
		{
			get 
			{
				if ( _reader == null )
				{
					_reader = new StreamReader(stream, encoding);
				}
				return _reader;
			}
		}
		/// <summary>
		/// Made on first use over the current stream, like reader; Create sets it directly.
		/// </summary>
		protected BinaryWriter writer
		{
			get 
			{
				if ( _writer == null )
				{
					_writer = new BinaryWriter(stream);
				}
				return _writer;
			}
		}

        /// <summary>
        /// Message texts for the FormatException and ArgumentException that the row methods throw.
        /// </summary>
        private static string rsOutOfLine
        {
            get { return "Invalid tx2 file. Out of line."; }
        }
        private static string rsInvalidReadRow
        {
            get { return "Invalid tx2 file. Invalid count of rows."; }
        }
        private static string rsInvalidWriteRow
        {
            get { return "Error writing to tx2 file. Invalid row."; }
        }

        // Název otevøeného souboru
		public string FileName
		{
			get { return fileName; }
		    set
		    {
		        fileName = value;
		    }
		}

        // Index klíèového sloupce
		public int KeyColumn
		{
			get { return keyColumn; }
		}
		
		// Get count of lines
		public int LineCount
		{
			// Uses the size on disk when a file name is set, otherwise the open stream's length,
			// and returns -1 when there is neither. It drops the 2 BOM bytes and divides by the
			// bytes per row: 202 bytes with lineSize 25 gives (202-2)/50 = 4 rows. Integer
			// division drops a partial last row.
			get
			{
				long fileSize;
				if ( fileName != null && fileName != "" )
				{
					FileInfo fi = new FileInfo(fileName);
					fileSize = fi.Length;
				}
				else if ( stream != null )
				{
					fileSize = stream.Length;
				}
				else
				{
					return -1;
				}

				return (int)(fileSize - charSize)/(lineSize*charSize);
			}
		}
		
		public int ColumnCount
		{
			get { return valueTypes.Length; }
		}

		public int[] ColumnSizes
		{
			get { return columnSizes; }
		}

        // Metoda, je se bude pøi naètení øádku kontrolovat skuteènost, že jsou øádky stejnì dlouhé, pokud jsou odlišné, je vyhozena výjimka
		private bool _Strict;
		/// <summary>
		/// When true, ReadLine and ReadNextLine throw on a row shorter than the columns; when
		/// false, the missing columns read as null.
		/// </summary>
		public bool Strict
		{
			get { return _Strict; }
			set { _Strict = value; }
		}


        // columnSizes - pole dìlek jednotlivých sloupcù
        // valueTypes - pole typù jednotlivých sloupcù
        // keyColumn - index sloupce pro vyhledávání
		public TextFile2(int[] columnSizes, Type[] valueTypes, int keyColumn)
		{
			// Widths and types must pair up and keyColumn must name one of the columns, otherwise
			// ArgumentException is thrown. Example: widths {10, 5, 8} with keyColumn 2 give
			// lineSize 25 and keyOffset 15. The arrays are stored as given and lineSize and
			// keyOffset are computed once, so the widths must not change afterwards.
			if ( valueTypes.Length != columnSizes.Length )
			{
				throw new ArgumentException("Invalid count of values.");
			}

			this.columnSizes = columnSizes;
			this.valueTypes = valueTypes;

			if ( keyColumn < 0 || keyColumn >= valueTypes.Length )
			{
				throw new ArgumentException("Invalid keyColumn.");
			}

			this.keyColumn = keyColumn;

			lineSize = 0;
			foreach (int size in columnSizes)
			{
				lineSize += size;
			}
			lineSize+=2;  // CrLf

			keyOffset = 0;
			for (int i=0; i < keyColumn; i++)
			{
				keyOffset += columnSizes[i];
			}

			// DateTime.ToString(dti) uses the general pattern, short date plus long time, which
			// comes to dd.MM.yyyy HH:mm:ss, 19 characters; a narrower column cuts the value when
			// it is written.
			dti = new DateTimeFormatInfo();
			dti.ShortDatePattern = "dd.MM.yyyy";
			dti.LongTimePattern = "HH:mm:ss";

			ni = new NumberFormatInfo();
			ni.NumberDecimalSeparator = ".";
			ni.NumberGroupSeparator = "";
		}

		/*----------------------------------- Public methods -------------------------------------
		 * 
		 *  **************************
		 *  Prace s obsahem soboru
		 * 
		 * ----------------------------------------------------------------------------------------*/
		public object[] CreateValues()
		{
			// Empty row array of the right length for the read and write methods.
			return new object[columnSizes.Length];
		}

		/// <summary>
		/// Resets every slot to null, so a reused row writes as blank columns.
		/// </summary>
		public static void ClearValues(object[] values)
		{
			for (int i=0; i < values.Length; i++)
			{
				values[i] = null;
			}
		}

		/// <summary>
		/// Matches exact types only, so a boxed long, float, decimal or any other type throws
		/// FormatException. Null becomes an empty string, which is written as an all-space column;
		/// bool is stored as "1" or "0".
		/// </summary>
		private string encodeValue(object value)
		{
			if ( value == null )
			{
				return "";
			}

			if ( value.GetType() == typeof(DateTime) )
			{
				return ((DateTime)value).ToString(dti);
			}
			if ( value.GetType() == typeof(double) )
			{
				return ((double)value).ToString(ni);
			}
			else if ( value.GetType() == typeof(int) )
			{
				return ((int)value).ToString(ni);
			}
			else if ( value.GetType() == typeof(short) )
			{
				return ((short)value).ToString(ni);
			}
			else if ( value.GetType() == typeof(ushort) )
			{
				return ((ushort)value).ToString(ni);
			}
			else if ( value.GetType() == typeof(byte) )
			{
				return ((byte)value).ToString(ni);
			}
			else if ( value.GetType() == typeof(bool) )
			{
				return ((bool)value) ? "1" : "0";
			}
			else if ( value.GetType() == typeof(string) )
			{
				return value.ToString();
			} 
			else
			{
				throw new FormatException("Unknown data type.");
			}
		}

		/// <summary>
		/// Reverses encodeValue for a column type. The input is already right-trimmed, so an
		/// all-space column decodes as null for every type, string included. A bool is true only
		/// for "1". Bad text surfaces as the FormatException or OverflowException of the Parse
		/// methods.
		/// </summary>
		private object decodeValue(string str, Type type)
		{
			if ( str == "" )
			{
				return null;
			}
			
			if ( type == typeof(DateTime) )
			{
				return DateTime.Parse(str, dti);
			}
			if ( type == typeof(double) )
			{
				return double.Parse(str, ni);
			}
			if ( type == typeof(int) )
			{
				return int.Parse(str, ni);
			}
			else if ( type == typeof(short) )
			{
				return short.Parse(str, NumberStyles.Integer, ni);
			}
			else if ( type == typeof(ushort) )
			{
				return ushort.Parse(str, NumberStyles.Integer, ni);
			}
			else if ( type == typeof(byte) )
			{
				return byte.Parse(str, NumberStyles.Integer, ni);
			}
			else if ( type == typeof(bool) )
			{
				return (str == "1" ? true : false);
			}
			else if ( type == typeof(string) )
			{
				return str;
			} 
			else
			{
				throw new FormatException("Unknown data type.");
			}
		}

		/// <summary>
		/// Writes FF FE, the UTF-16 little-endian byte-order mark, as two single bytes.
		/// </summary>
		private void writeBOM(BinaryWriter writer)
		{
			byte BOM = 0xFF;
			writer.Write(BOM);
			BOM = 0xFE;
			writer.Write(BOM);
		}

		private void writeCRLF(BinaryWriter writer)
		{
			// Encoded with the file encoding, so CR LF takes the 4 bytes that the +2 in lineSize
			// accounts for.
			const string crlf = "\r\n";
			writer.Write(encoding.GetBytes(crlf));
		}

        /*
         * Metody pro zapis dat v tx2 souboru
         * 
         * WriteLine()  ... zapise ridek tx2 souboru az na konec souboru
         * 
         * Parametry: row ... je specifikovano cislo radku od kterho se ma zapisvat, pokud je 0, zapisuje se prvni radek
         *                    a pokud je tento parametr -1, budou se data zapisovat na konce souboru 
         *            values .... hodnoty, ktere se maji do ridku zapsat, v poradi sloupcu
         * 
        */

		public void WriteLine(Stream aStream, int row, object[] values)
		{
			// Writes through the given stream; Close then disposes it together with any reader or
			// writer, so the caller cannot use it again.
			stream = aStream;
			try 
			{ 
				writeLine(row, values);
			}
			finally
			{ 
				Close(); 
			}
		}

		/// <summary>
		/// Opens the named file for writing when nothing is open. OpenOrCreate keeps existing rows,
		/// and a new empty file gets its BOM on the first append. The stream is closed afterwards
		/// in every case.
		/// </summary>
		public void WriteLine(int row, object[] values)
		{
			if ( stream == null )
			{
				stream = new FileStream(fileName, FileMode.OpenOrCreate, FileAccess.Write);
			}
				
			try
			{ 
				writeLine(row, values);
			}
			finally
			{ 
				Close(); 
			}
		}

		/// <summary>
		/// Appends one row to the file and closes it again.
		/// </summary>
		public void WriteLine(object[] values)
		{
			WriteLine(-1, values);
		}

		/// <summary>
		/// Appends to the stream left open by Create without closing it, so a run of rows costs one
		/// open; it needs that open stream, and Close must be called at the end.
		/// </summary>
		public void WriteNextLine(object[] values)
		{
			writeLine(-1, values);
		}

		private void writeLine(int row, object[] values)
		{
			// Kontrola pole hodnot
			if ( values == null || values.Length != columnSizes.Length )
			{
				throw new ArgumentException("Invalid count of values.");
			}

			// Vytvoreni radku
			string str = "";
			string stv;
			for (int i=0; i < values.Length; i++)
			{
				stv = encodeValue(values[i]);
				// Pads and then cuts each value to its width: with width 5, 12 becomes "12   " and
				// "abcdefg" becomes "abcde", so every row has exactly lineSize-2 characters.
				stv = stv.PadRight(columnSizes[i]);

				// Nechci prekroceni rozsahu 
				stv = stv.Substring(0, columnSizes[i]);

				str += stv;
			}

			// Test neplatnych znaku
			foreach (char ch in str)
			{
				// A CR or LF inside a value would split the row when it is read back with
				// ReadLine, so it is rejected before anything is written.
				if ( ch == '\r' || ch == '\n' )
				{
					throw new FormatException("Invalid character.");
				}
			}
			
            // Zapis
			if ( row == -1 )
			{
                // Ci pripojeni na konec souboru
				if ( stream.Length == 0 )
				{
					// An empty stream gets its BOM before the first appended row.
					stream.Position = 0;
					writeBOM(writer);
				}
				stream.Seek(0, SeekOrigin.End);
			}
			else
			{
				// An explicit row is overwritten in place at 2 + row*lineSize*2. A start past the
				// end throws, while a start exactly at the end appends. Example: with lineSize 25
				// and 4 rows (202 bytes), row 4 starts at 202 and appends, and row 5 at 252
				// throws.
				int seek = row*lineSize*charSize;
				seek += charSize;
				if ( seek > stream.Length )
				{
					throw new ArgumentException(TextFile2.rsInvalidWriteRow);
				}

				stream.Seek(seek, SeekOrigin.Begin);
			}
			

			// GetBytes adds no BOM, so only the row's 2*(lineSize-2) bytes are written, followed
			// by CR LF.
			writer.Write(encoding.GetBytes(str));
			writeCRLF(writer);
		}

        /*
         * Metoda vrati hodnotu z tx2 souboru z daneho radku
        */


		public void ReadLine(int row, object[] values)
		{

			// Kontrola pole hodnot
			if ( values == null || values.Length != columnSizes.Length )
			{
				throw new ArgumentException("Invalid count of values.");
			}

			// Uses the shared stream and reader when they are open; otherwise it uses a private
			// read-only pair that the finally block closes, while the shared pair stays open.
			string line;
			Stream stream;
			StreamReader reader;
			
			if ( this.stream == null )
			{
				stream = new FileStream(fileName, FileMode.Open, FileAccess.Read);
				reader = new StreamReader(stream, encoding);
			}
			else
			{
				stream = this.stream;
				reader = this.reader;
			}

			try
			{
				int skip = row*lineSize*charSize;
				skip += charSize;

				// The reader buffers ahead, so its buffer is dropped before seeking; otherwise
				// ReadLine would return characters from the old position.
				reader.DiscardBufferedData();

				stream.Seek(skip, SeekOrigin.Begin);
				line = reader.ReadLine();
			}
			finally
			{
				if ( reader != null && reader != _reader ) 
				{
					reader.Close();
				}
			}
			
			// No line at that offset means the row lies past the end of the file.
			if ( line == null )
			{
				throw new FormatException(TextFile2.rsInvalidReadRow + " (" + this.FileName + ", row: " + row + ")");
			}

			int seek = 0;
			for (int i=0; i < columnSizes.Length; i++)
			{
				// For a row shorter than the columns, Strict throws; otherwise this column and,
				// because seek only grows, every later one read as null.
				if ( seek + (columnSizes[i]) > line.Length )
				{
					if ( _Strict == true )
						throw new FormatException(rsOutOfLine);
					else
						values[i] = null;
				}
				else
				{
					string stv;
					stv = line.Substring(seek, columnSizes[i]);
					// TrimEnd with an empty array trims trailing white space, which removes the
					// padding and also any trailing spaces a string value had.
					stv = stv.TrimEnd(new Char[0]);
					values[i] = decodeValue(stv, valueTypes[i]);
				}

				seek += columnSizes[i];
			}
		}

        /*
         * Metody pro vymazání dat v tx2 souboru
         * 
         * DeleteLine()  ... vymaze celý øádek podle zvoleného klíèe nebo jeho pozice
         * 
         * Parametry: row ... pozice øádku, který se má vymazat
         *            key .... klíè daného øádku, podle kterého se má identifikovat daný øádek
         * 
        */

		public void DeleteLine(object key)
		{
			// Deletes the first row whose key column equals key; does nothing when no row matches.
			DeleteLine(key, keyColumn);
		}

		public void DeleteLine(object key, int keyCol)
		{
			int row;

			row = FindLine(key, keyCol);
			if ( row != -1 )
			{
				DeleteLine(row);
			}
		}

        // Delete line by row index value
		public void DeleteLine(int row)
		{
			// Removes a row by moving every later byte back one row and then shortening the file
			// by one row; negative rows are ignored. Example: with 4 rows of 50 bytes (202 bytes),
			// deleting row 1 gives skip 52 and len 100, moves the 100 bytes at 102 to 52, and sets
			// the length to 152. Deleting the last row moves nothing and only truncates. The
			// stream is closed afterwards, including one opened by Open.
			if ( row < 0 ) 
				return;
			
			if ( stream == null )
			{
				stream = new FileStream(fileName, FileMode.Open, FileAccess.ReadWrite);
			}

			try
			{
				int skip = row*lineSize*charSize + charSize;
				int lineLen = lineSize*charSize;
				int len = (int)(stream.Length - skip) - lineLen;

				if ( skip > 0 )
				{
					if ( len > 0 )
					{
						int copySize = len;
						if ( copySize > MAX_COPY_SIZE )
						{
							copySize = MAX_COPY_SIZE;
						}
						byte[] buffer = new byte[copySize];

						// Each pass reads from one row ahead of skip and writes at skip, then both
						// move forward by the bytes read.
						while ( len > 0 )
						{
							stream.Seek(skip+lineLen, SeekOrigin.Begin);
							copySize = stream.Read(buffer, 0, copySize);
							stream.Seek(skip, SeekOrigin.Begin);
							stream.Write(buffer, 0, copySize);
							skip += copySize;
							len -= copySize;
						}
					}
					// After the loop, skip is the new end of the data, one row shorter than
					// before.
					stream.SetLength(skip);
				}
			}
			finally
			{
				Close();
			}

		}

		/*
         *
         * Metody pro vyhledání daného øádku v tx2 souboru
         * 
         * FindLine()  ... metoda pro vyhledání daného øádku v souboru podle zvoleného klíèe
         * 
         * Parametry: key .... klíè daného øádku, podle kterého se má identifikovat daný øádek
         * 
        */

		public int FindLine(object key, int keyCol)
		{
			// Scans rows from the top and returns the index of the first row whose column keyCol
			// matches key, or -1; a missing file also gives -1. String keys match
			// case-insensitively. Other keys use Equals on the decoded value, so they must be
			// boxed as the column's type: an int 5 does not equal a short 5. Rows with an empty
			// key column never match.
			if ( key == null )
			{
				throw new ArgumentException("Key is null.");
			}

			Stream stream;
			StreamReader reader = null;

			if ( this.stream == null )
			{
				if ( !File.Exists(fileName) )
				{
					return -1;
				}
				stream = new FileStream(fileName, FileMode.Open, FileAccess.Read);
				reader = new StreamReader(stream, encoding);
			}
			else
			{
				stream = this.stream;
				reader = this.reader;
			}

			// Z kolika znaku sestava klic
			int keyLength = 0;
			// Sums the widths before keyCol, which gives the key's character offset within the
			// row.
			for (int i=0; i < keyCol; i++)
			{
				keyLength += columnSizes[i];
			}

			// Search
			int row = -1;
			try
			{
				int i = 0;

				reader.DiscardBufferedData();

				// Skips the 2 BOM bytes; the reader buffer was dropped first, so reading starts
				// here.
				stream.Seek(2, SeekOrigin.Begin);
				while ( !reader.EndOfStream )
				{
					string line = reader.ReadLine();
					string str = line.Substring(keyLength, columnSizes[keyCol]);
					str = str.TrimEnd(new Char[0]);

					object value = decodeValue(str, valueTypes[keyCol]);
					if ( value != null )
					{
						if ( key is string )
						{
							if ( string.Compare((string)value, (string)key, true) == 0 )
							{
								row = i;
								break;
							}
						}
						else if ( value.Equals(key) )
						{
							row = i;
							break;
						}
					}
					i++;
				}
			}
			finally
			{
				if ( reader != null && reader != _reader ) 
				{
					reader.Close();
				}
			}

			return row;
		}

		/// <summary>
		/// Searches the key column given to the constructor.
		/// </summary>
		public int FindLine(object key)
		{
			return FindLine(key, keyColumn);
		}

        /*
         * 
         * Metody pro získání klíèe daného øádku v tx2 souboru
         * 
         * GetKey()  ... metoda pro vyhledání daného klíèe v daném souboru podle zvoleného øádku
         * 
         * Parametry: row .... daný øádek, podle kterého se má vyhledat daný klíè
         * 
        */

		public object GetKey(int row)
		{
			// Reads only the key column of a row, straight from the file by name, even when a
			// stream is open. The offset is 2 + (row*lineSize + keyOffset)*2, so row 3 with
			// lineSize 25 and keyOffset 15 gives 182. Returns null for a missing file, a blank key
			// or a row past the end.
			if ( !File.Exists(fileName) )
			{
				return null;
			}

			object key=null;
			FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read);
			StreamReader reader = new StreamReader(stream, encoding);
			try
			{
				int seek = (row*lineSize + keyOffset)*charSize;
				seek += charSize;
				stream.Seek(seek, SeekOrigin.Begin);
				
				char[] buffer = new char[columnSizes[keyColumn]];
				if ( reader.Read(buffer, 0, buffer.Length) == buffer.Length )
				{
					string str = new System.String(buffer);
					str = str.TrimEnd(new Char[0]);
					key = decodeValue(str, valueTypes[keyColumn]);
				}
			}
			finally
			{
				if ( reader != null ) 
				{
					reader.Close();
				}
			}
			
			return key;
		}

        /*
         * Metody pro otevreni tx2 souboru pro zapisovani i cteni
        */

		public void Open()
		{
			// Opens the named file read-only with a reader for ReadNextLine, ReadLine and
			// FindLine. The write and delete methods close this stream when they finish.
			stream = new FileStream(fileName, FileMode.Open, FileAccess.Read);
			_reader = new StreamReader(stream, encoding);
		}

		public void Open(string aFileName)
		{
			fileName = aFileName;
			Open();
		}

		/// <summary>
		/// Takes the caller's stream; the reader or writer is made on first use, and Close will
		/// dispose the stream.
		/// </summary>
		public void Open(Stream aStream)
		{
			this.stream = aStream;
		}

        /*
         * Metody pro vytvoreni tx2 souboru pro zapisovani
        */
		public void Create()
		{
			// FileMode.Create empties an existing file; the first appended row writes the BOM,
			// since the length is then 0.
			stream = new FileStream(fileName, FileMode.Create, FileAccess.Write);
			_writer = new BinaryWriter(stream);
		}

		public void Create(Stream aStream)
		{
			this.stream = aStream;
		}

        /*
         * Metoda pro uzavreni tx2 souboru
        */
		public void Close()
		{
			// Closing the reader or writer also closes the stream under it; all three are cleared
			// so the object can be opened again.
			if ( _reader != null )
			{
				_reader.Close();
			}

			if ( _writer != null )
			{
				_writer.Close();
			}

			if ( stream != null )
			{
				stream.Close();
			}

			_reader = null;
			_writer = null;
			stream = null;
		}


		/*----------------------------------------- Cteni v prubehu -----------------------------------------*/
		/*
         * ReadNextLine() ... Metoda precte dalsi radek z tx2 souboru
         * 
         * Parametry: values - hodnoty v nich se vrati daný øádek
         *             Pokud metoda vrati TRUE, je øádek platný, pokud FALSE, je konec souboru !!!
        */


		public bool ReadNextLine(object[] values)
		{
			// Kontrola pole hodnot
			if ( values == null || values.Length != columnSizes.Length )
			{
				throw new ArgumentException("Invalid count of values.");
			}

			// Position is 0 only before the first read, so the BOM is skipped once; afterwards the
			// reader's read-ahead has moved Position past 0. Returns false at end of file, and
			// Open must have been called first.
			if ( stream.Position == 0 )
			{
				stream.Seek(2, SeekOrigin.Begin);
			}
			
			string line;
			line = reader.ReadLine();
			if ( line == null )
			{
				return false;
			}

			int seek = 0;
			for (int i=0; i < columnSizes.Length; i++)
			{
				// Same column parsing and Strict rule as ReadLine.
				if ( seek + (columnSizes[i]) > line.Length )
				{
					if ( _Strict == true )
						throw new FormatException(rsOutOfLine);
					else
						values[i] = null;
				}
				else
				{
					string str = line.Substring(seek, columnSizes[i]);
					str = str.TrimEnd(new Char[0]);
					values[i] = decodeValue(str, valueTypes[i]);
				}

				seek += columnSizes[i];
			}

			return true;
		}

        // Metoda pro kontrolu zmìny struktury souboru
		public bool CheckStructureChange()
		{
			// Returns true when the first row's length fits the column layout and false when it
			// differs. A missing file, or a file holding only its BOM, also gives true. The stream
			// position is restored afterwards. Example: with lineSize 25, a first row of 23
			// characters gives true and one of 20 gives false.
			Stream stream;
			StreamReader reader = null;

			if ( this.stream == null )
			{
				if ( !File.Exists(fileName) )
				{
					return true;
				}
				stream = new FileStream(fileName, FileMode.Open, FileAccess.Read);
				reader = new StreamReader(stream, encoding);
			}
			else
			{
				stream = this.stream;
				reader = this.reader;
			}
			
			bool sizeChange = true;
			try
			{
				long pos = stream.Position;

				long skip = stream.Seek(2, SeekOrigin.Begin);
				if ( skip != 0 )
				{
					// Reads at most one row of bytes. If there is no CR or LF among them, the line
					// is lineSize characters long, so length+2 cannot match and the result is
					// false.
					byte[] buffer = new byte[lineSize*charSize];
					int count = stream.Read(buffer, 0, buffer.Length);
					if ( count > 0 )
					{
						// count - count % 2 drops an odd trailing byte, so decoding sees whole
						// characters.
						string line = encoding.GetString(buffer, 0, count - count % charSize);
						int end = line.IndexOfAny(new char[] { '\r', '\n' });
						if ( end != -1 )
						{
							line = line.Substring(0, end);
						}
						sizeChange = (line.Length+2) == lineSize;
					}
				}

				stream.Seek(pos, SeekOrigin.Begin);
			}
			finally
			{
				if ( reader != null && reader != _reader ) 
				{
					reader.Close();
				}
			}

			return sizeChange;
		}
	}
	#region BinFile
	/// <summary>
	/// File of BinFileElement items (Int16 element id, typed value). The first Add after opening
	/// starts the file anew; Values reads all elements from the file as it is on disk.
	/// </summary>
	public class BinFile
	{
		/// <summary>
		/// Message texts; the invalid-type text is also used when the file ends inside an element.
		/// </summary>
		public static string rsInvalidElementType { get { return "Invalid element type."; } }
		public static string rsUnsupportedElementType { get { return "Unsupported element type."; } }

		private string _FileName;
		private BinaryWriter _Writer;

		public BinFile(string aFileName)
		{
			_FileName = aFileName;
		}

		public string FileName
		{
			get { return _FileName; }
		}

		/// <summary>
		/// The first call after construction or Close creates the file anew with FileMode.Create;
		/// later calls append through the same writer until Close.
		/// </summary>
		public void Add(BinFileElementID aElementID, object aValue)
		{
			if ( _Writer == null )
				_Writer = new BinaryWriter(new FileStream(_FileName, FileMode.Create, FileAccess.Write));
			BinFileElement.Store(_Writer, aElementID, aValue);
		}

		/// <summary>
		/// Disposes the writer; the next Add starts a new file.
		/// </summary>
		public void Close()
		{
			if ( _Writer != null )
			{
				_Writer.Close();
				_Writer = null;
			}
		}

		/// <summary>
		/// Opens its own read stream and loads elements in file order until the position reaches
		/// the length. An element cut short by the end of the file is reported as FormatException.
		/// </summary>
		public BinFileElement[] Values
		{
			get
			{
				ArrayList list = new ArrayList();
				using ( BinaryReader reader = new BinaryReader(new FileStream(_FileName, FileMode.Open, FileAccess.Read)) )
				{
					try
					{
						while ( reader.BaseStream.Position < reader.BaseStream.Length )
							list.Add(BinFileElement.Load(reader));
					}
					catch ( EndOfStreamException )
					{
						throw new FormatException(rsInvalidElementType);
					}
				}
				return (BinFileElement[])list.ToArray(typeof(BinFileElement));
			}
		}
	}
	#endregion
}
