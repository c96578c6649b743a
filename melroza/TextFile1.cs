/*
 * Reads and writes tables stored as UTF-16 little-endian text files that start with a byte order
 * mark, with one tab-separated row per CRLF-terminated line. Each column has a fixed .NET type,
 * and decodeValue and encodeValue convert fields using fixed date and number formats, whatever the
 * device culture is. The first group of methods (ReadLine by row, WriteLine by row, DeleteLine)
 * opens the file by name on each call. The second group keeps one stream open through Open, reads
 * it with ReadNextLine, searches it with FindLine and appends with WriteLine(values), and needs
 * Close afterwards. The lazy reader and writer properties both wrap that shared stream.
 */
using System;
using System.Text;
using System.Globalization;
using System.IO;

namespace melroza{
	public class TextFile1 {
		/// <summary>
		/// Upper bound on the buffer DeleteLine uses to scan and move bytes.
		/// </summary>
		private const int MAX_COPY_SIZE = 65536;	// 2^16
		private string fileName;
		/// <summary>
		/// One type per column; its length is the number of values in every row array.
		/// </summary>
		private Type[] valueTypes;
		private int keyColumn;
		private readonly Encoding encoding = Encoding.Unicode;
		private DateTimeFormatInfo dti;
		private NumberFormatInfo ni;
		private Stream stream;
		/// <summary>
		/// Created on first use over the current stream; Close sets it back to null so that the
		/// next stream gets a fresh reader.
		/// </summary>
		private StreamReader reader {
			get {
				if (_reader == null) _reader = new StreamReader(stream, encoding);
				return _reader;
			}
		}
		private BinaryWriter writer {
			get {
				if (_writer == null) _writer = new BinaryWriter(stream);
				return _writer;
			}
		}
		private StreamReader _reader;
		private BinaryWriter _writer;
		
		private static string rsInvalidLine {
			get { return "Invalid tx1 file. Invalid count of values."; }
		}
		private static string rsInvalidRow {
			get { return "Invalid tx1 file. Invalid count of rows."; }
		}
		#region Ctor
		public string FileName {
			get { return this.fileName; }
			set { this.fileName = value; }
		}
		public int KeyColumn {
			get { return this.keyColumn;	}
		}
		public int ColumnCount {
			get { return valueTypes.Length; }
		}
		/// <summary>
		/// keyColumn must index valueTypes, e.g. with three types only 0 to 2 are accepted.
		/// </summary>
		public TextFile1(Type[] valueTypes, int keyColumn) {
			this.valueTypes = valueTypes;
			if (keyColumn < 0 || keyColumn >= valueTypes.Length)
				throw new ArgumentException("Invalid keyColumn.");
			this.keyColumn = keyColumn;

			// Fixed formats keep files portable across cultures: 1234.5 is always written as
			// "1234.5", with no grouping.
			dti = new DateTimeFormatInfo();
			dti.ShortDatePattern = "dd.MM.yyyy";
			dti.LongTimePattern = "HH:mm:ss";
			ni = new NumberFormatInfo();
			ni.NumberDecimalSeparator = ".";
			ni.NumberGroupSeparator = "";
		}
		#endregion
		#region Help methods
		/// <summary>
		/// Vytvori prazdne pole hodnot platne pro tuto tabulku.
		/// </summary>
		public object[] CreateValues() {
			return new object[valueTypes.Length];
		}
		#endregion
		#region Decode and code methods
		private object decodeValue(string str, Type type) {
			// An empty field becomes null for every type, so an empty string column reads back as
			// null.
			if (str == "") return null;
			if (type == typeof(DateTime)) {
				return DateTime.Parse(str, dti);
			} else if (type == typeof(double)) {
				// Decimal separator must be . (dot).
				return double.Parse(str, ni);
			} else if (type == typeof(int)) {
				return int.Parse(str, ni);
			} else if (type == typeof(short)) {
				return short.Parse(str, NumberStyles.Integer, ni);
			} else if (type == typeof(byte)) {
				return byte.Parse(str, NumberStyles.Integer, ni);
			} else if (type == typeof(bool)) {
				// Only the text "1" becomes true; anything else becomes false.
				return (str == "1" ? 1 : 0) != 0;
			} else if (type == typeof(decimal)) {
				return decimal.Parse(str, ni);
			} else {
				return str;
			}
		}
		private string encodeValue(object value) {
			if (value == null) return "";
			// Matches exact runtime types only, so a value of a type not listed here, such as
			// long, throws FormatException.
			if (value.GetType() == typeof(DateTime)) {
				return ((DateTime) value).ToString(dti);
			} else if (value.GetType() == typeof(double)) {
				return ((double) value).ToString(ni);
			} else if (value.GetType() == typeof(int)) {
				return ((int) value).ToString(ni);
			} else if (value.GetType() == typeof(short)) {
				return ((short) value).ToString(ni);
			} else if (value.GetType() == typeof(byte)) {
				return ((byte) value).ToString(ni);
			} else if (value.GetType() == typeof(bool)) {
				return ((bool) value) == false ? "0" : "1";
			} else if (value.GetType() == typeof(string)) {
				return ((string) value);
			} else if (value.GetType() == typeof(decimal)) {
				return ((decimal) value).ToString(ni);
			} else  throw new FormatException("Unknown data type.");
		}
		#endregion
		#region Character encoding helper methods
		/// <summary>
		/// Writes bytes FF FE, the UTF-16 little-endian byte order mark that matches encoding;
		/// readers skip these 2 bytes.
		/// </summary>
		private void writeBOM(BinaryWriter writer) {
			byte b = 0xFF;
			writer.Write(b);
			b = 0xFE;
			writer.Write(b);
		}
		private void writeCRLF(BinaryWriter writer) {
			string crlf = "\r\n";
			writer.Write(encoding.GetBytes(crlf));
		}
		private static int indexOfLF(byte[] buff, int start, int readCount) {
			int idx = Array.IndexOf(buff, (byte)10, start);
			while (idx >= 0 && idx < readCount && (idx % 2 != 0 || (idx + 1 < readCount && buff[idx + 1] != 0)))
				idx = Array.IndexOf(buff, (byte)10, idx + 1);
			return idx;
		}
		#endregion
		#region First interface
		/// <summary>
		/// Reads the first row+1 lines and keeps the last one, so row 0 is the first data line. The
		/// file is opened and closed on every call.
		/// </summary>
		public void ReadLine(int row, object[] values) {
			if (values == null || values.Length != valueTypes.Length) throw new ArgumentException("Invalid count of values.");
			
			string line = null;
			FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read);
			StreamReader reader = new StreamReader(stream, encoding);
			try {
				for (int i = 0; i <= row; i++) {
					line = reader.ReadLine();
				}
			} finally {
				if (reader != null) reader.Close();
			}
			// Fewer than row+1 lines in the file is reported as a bad row count.
			if (line == null) throw new FormatException(rsInvalidRow);
			string[] valuesStrs = line.Split('\t');
			// A line may have fewer fields than columns, but not more. With 5 columns, "a\tb"
			// fills values 0 and 1 and sets 2 to 4 to null.
			if (valuesStrs.Length > values.Length) throw new FormatException(rsInvalidLine);
			// V TX1 souboru jsou ulozeny hodnoty jen do dlazdice(posledni sloupec) s nejvyssim indexem.
			for (int i = 0; i < valuesStrs.Length; i++) {
				values[i] = decodeValue(valuesStrs[i], valueTypes[i]);
			}
			// Dopocitame zbytek valoues.
			for (int i = valuesStrs.Length; i < valueTypes.Length; i++)  {
				values[i] = null;
			}
		}
		#endregion
		#region Second interface
		/// <summary>
		/// Opens the file for reading and appending.
		/// </summary>
		public void Open() {
			stream = new FileStream(fileName, FileMode.Open, FileAccess.ReadWrite);
		}
		public void Open(string aFileName) {
			this.fileName = aFileName;
			this.Open();
		}
		/// <summary>
		/// Uses the caller's stream; Close will close it.
		/// </summary>
		public void Open(Stream aStream) {
			this.stream = aStream;
		}
		/// <summary>
		/// Closes the reader, the writer and then the stream, and clears each one so later calls
		/// create new ones.
		/// </summary>
		public void Close() {
			if (_reader != null) {
				_reader.Close();
				_reader = null;
			}
			if (_writer != null) {
				_writer.Close();
				_writer = null;
			}
			if (stream != null) {
				stream.Close();
				stream = null;
			}
 		}
		public bool ReadNextLine(object[] values) {
			if (values == null || values.Length != valueTypes.Length) throw new ArgumentException("Invalid count of values.");
			// Position 0 means nothing has been read yet, so the 2-byte byte order mark is skipped
			// before the reader is first used.
			if (stream.Position == 0) {
				stream.Seek(2, SeekOrigin.Begin);
			}
			string line = reader.ReadLine();
			if (line == null) return false;
			string[] valuesStrs = line.Split('\t');
			if (valuesStrs.Length > values.Length) throw new FormatException(rsInvalidLine);
			// V TX1 souboru jsou ulozeny hodnoty jen do dlazdice(posledni sloupec) s nejvyssim indexem.
			for (int i = 0; i < valuesStrs.Length; i++) {
				values[i] = decodeValue(valuesStrs[i], valueTypes[i]);
			}
			// Dopocitame zbytek valoues.
			for (int i = valuesStrs.Length; i < valueTypes.Length; i++)  {
				values[i] = null;
			}
			return true;
		}
		/// <summary>
		/// Returns the zero-based index of the first row whose key field equals key, or -1.
		/// Comparison uses Equals on boxed values, so the key must have the column's exact type: an
		/// int column never matches a short key.
		/// </summary>
		public int FindLine(object key) {
			if (key == null) throw new ArgumentException("Key is null.");

			Stream stream = null;
			StreamReader reader = null;

			if (this.stream == null) {
				// With no open stream, a missing file gives -1 instead of an exception.
				if (!File.Exists(fileName)) return -1;
				stream = new FileStream(fileName, FileMode.Open, FileAccess.Read);
				reader = new StreamReader(stream, encoding);
			} else {
				stream = this.stream;
				reader = this.reader;
			}

			int rowIndex = -1;
			try {
				int curRow = 0;
				// Buffered text is dropped before the seek so the reader restarts just after the
				// byte order mark. On the shared stream, a later ReadNextLine continues after the
				// found row.
				reader.DiscardBufferedData();
				stream.Seek(2, SeekOrigin.Begin);
				while(!reader.EndOfStream) {
					string line = reader.ReadLine();
					string[] linearr = line.Split('\t');
					if (linearr.Length > valueTypes.Length) {
						throw new FormatException(rsInvalidLine);
					}
					if (linearr.Length <= keyColumn) {
						curRow++;
						continue;
					}
					object keyVal = decodeValue(linearr[keyColumn], valueTypes[keyColumn]);
					if (keyVal != null && keyVal.Equals(key)) {
						rowIndex = curRow;
						break;
					}
					curRow++;
				}
			} finally {
				// Only a reader created here is closed; the shared reader stays open for the
				// second interface.
				if (reader != null && reader != _reader) reader.Close();
			}
			return rowIndex;
		}
		/// <summary>
		/// Replaces one row by writing the whole table to a temporary file and then swapping it in.
		/// If anything fails, the temporary file is deleted and the exception rethrown.
		/// </summary>
		public void WriteLine(int row, object[] values) {
			FileStream inStream = null;
			FileStream outStream = null;
			string outStreamName = System.IO.Path.GetTempFileName();
			try {
				inStream = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
				outStream = new System.IO.FileStream(outStreamName, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.Write);
				this.WriteLine(inStream, outStream, row, values);
				System.IO.File.Delete(fileName);
				System.IO.File.Move(outStreamName, fileName);
			} catch (Exception e) {
				if (inStream != null) inStream.Close();
				if (outStream != null) outStream.Close();
				System.IO.File.Delete(outStreamName);
				throw e;
			}
		}
		/// <summary>
		/// Copies the first row lines of the input unchanged, skips one input line, writes the new
		/// row and copies the rest. With row 2, rows 0 and 1 are copied, input row 2 is dropped and
		/// the remaining rows follow. A row of -1, or one past the end, appends the new row.
		/// </summary>
		public void WriteLine(Stream aInStream, Stream aOutStream, int row, object[] values) {
			if (values == null || values.Length != valueTypes.Length) throw new ArgumentException("Invalid count of values.");
			
			string line = "";
			string value;
			for (int i = 0; i < values.Length; i++) {
				value = encodeValue(values[i]);
				line += value + '\t';
			}
			// Drops the tab that follows the last field.
			line = line.Remove(line.Length - 1, 1);

			StreamReader reader = new StreamReader(aInStream, this.encoding);
			BinaryWriter bw = new BinaryWriter(aOutStream);
			try {
				this.writeBOM(bw);
				// int.MaxValue makes the copy loop run until the input ends, so the new line goes
				// last.
				if (row == -1) row = int.MaxValue;
				// Kopirovani radku mezi vstupnim a vystupnim souborem.
				for (int i = 0; i < row; i++) {
					string valuesStr = reader.ReadLine();
					if (valuesStr == null) break;
					bw.Write(encoding.GetBytes(valuesStr));
					writeCRLF(bw);
				}
				// Preskoceni radky na vstupu.
				reader.ReadLine();
				// Zapsani vstupu na vystup.
				bw.Write(encoding.GetBytes(line));
				writeCRLF(bw);
				// Doplneni radek ze vstupu na vystup.
				string valuesStr2;
				while ((valuesStr2 = reader.ReadLine()) != null) {
					bw.Write(encoding.GetBytes(valuesStr2));
					writeCRLF(bw);
				}
				reader.Close();
				bw.Close();
			} catch (Exception e) {
				if (reader != null) reader.Close();
				if (bw != null) bw.Close();
				throw e;
			}
		}
		/// <summary>
		/// Appends one row. With no open stream, the file is opened or created by name and closed
		/// again afterwards; an open stream is used and left open.
		/// </summary>
		public void WriteLine(object[] values) {
			bool streamWasNull;
			Stream aStream;
			if (stream == null) {
				aStream = new FileStream(fileName, FileMode.OpenOrCreate, FileAccess.Write);
				streamWasNull = true;
			}
			else {
				aStream = this.stream;
				streamWasNull = false;
			}
			this.WriteLine(aStream, values, streamWasNull);
		}
		public void WriteLine(Stream aStream, object[] values, bool aCloseAfter){
			if (values == null || values.Length != valueTypes.Length)
				throw new ArgumentException("Invalid count of values.");
			
			string line = "";
			{
				string value;
				for (int i = 0; i < values.Length; i++) {
					value = encodeValue(values[i]);
					line += value + '\t';
				}
			}
			line = line.Remove(line.Length - 1, 1);

			try {
				// The given stream becomes the shared stream, which Close later closes.
				this.stream = aStream;
				// The byte order mark is written only to an empty stream; writing always starts at
				// the end, so existing rows are kept.
				if (stream.Length == 0) writeBOM(this.writer);
				stream.Seek(0, SeekOrigin.End);
				this.writer.Write(encoding.GetBytes(line));
				writeCRLF(this.writer);
				if (aCloseAfter) Close();
			} catch (Exception e) {
				// On failure the reader, writer and stream are all closed before the exception is
				// rethrown.
				Close();
				throw e;
			}
		}
		/// <summary>
		/// Removes a row in place: bytes after the row are moved down over it in chunks of at most
		/// MAX_COPY_SIZE, and the file is then cut short. If the row is not found, the method
		/// returns without changing the file.
		/// </summary>
		public void DeleteLine(int row) {
			FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.ReadWrite);
			try {
				long fro = 0;
				long to = 0;
				int count = (int)stream.Length;
				if (count > MAX_COPY_SIZE) count = MAX_COPY_SIZE;
				byte[] buff = new byte[count];
				int idx = 0;
				int readCount = stream.Read(buff, 0, count);
				for (int i = 0; i < row; i++) {
					// Line ends are found by searching for bytes 10 and 0 at an even offset, the
					// UTF-16 line feed; adding 2 moves past that 2-byte character.
					idx = indexOfLF(buff, idx + 2, readCount);
					while (idx < 0 || idx >= readCount) {
						if (stream.Position >= stream.Length) return;
						fro = stream.Position;
						to = stream.Position;
						readCount = stream.Read(buff, 0, count);
						idx = indexOfLF(buff, 0, readCount);
					}
				}
				// For row 0 idx is still 0, so fro becomes 2 and the byte order mark is kept in
				// front of the deleted line.
				fro += idx + 2;
				while (true) {
					idx = indexOfLF(buff, idx + 2, readCount);
					if (idx >= 0 && idx < readCount) break;
					// If no line end follows, the row runs to the end of the file and the file is
					// cut at its start.
					if (stream.Position >= stream.Length) {
						stream.SetLength(fro);
						return;
					}
					to = stream.Position;
					readCount = stream.Read(buff, 0, count);
					idx = -2;
				}
				// to now points just past the deleted line's line feed; everything from there to
				// the end moves down to fro.
				to += idx + 2;
				long count2 = stream.Length - to;
				do {
					stream.Seek(to, SeekOrigin.Begin);
					readCount = stream.Read(buff, 0, count);
					stream.Seek(fro, SeekOrigin.Begin);
					stream.Write(buff, 0, readCount);
					fro += readCount;
					to += readCount;
					count2 -= readCount;
				} while (count2 > 0);
				stream.SetLength(fro);
			} finally {
				if (stream != null) stream.Close();
			}
		}
		#endregion
	}
}
