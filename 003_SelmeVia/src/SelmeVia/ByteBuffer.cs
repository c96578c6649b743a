/*
 * Growable byte sequence backed by an ArrayList of boxed bytes, used to assemble, search and cut
 * up protocol data. Bytes come in through the constructors, the Add overloads, the hex setter or
 * the implicit conversion from byte[]. They leave through the indexer, GetRange, Split or the
 * implicit conversion back to byte[], which copies into a new array. IndexOf is the search step
 * that Split builds on, and GetRange and RemoveRange stop at the end of the buffer instead of
 * throwing.
 */
using System;
using System.Collections;
using System.Text;

namespace SelmeVia
{
	public class ByteBuffer : IEnumerable
	{
		/// <summary>
		/// Holds only boxed byte values, which the indexer and the byte[] conversion cast back to
		/// byte.
		/// </summary>
		private ArrayList data = null;
		public ByteBuffer()
		{
			data = new ArrayList();
		}
		public ByteBuffer(byte[] a)
		{
			data = new ArrayList(a);
		}
		public ByteBuffer(int count)
		{
			// Starts with count zero bytes, so the indexer can write to any position below count
			// straight away.
			data = new ArrayList(new byte[count]);
		}
		public ByteBuffer(string s)
		{
			data = new ArrayList(Encoding.ASCII.GetBytes(s));
		}
		public ByteBuffer(ByteBuffer buffer)
		{
			data = new ArrayList();
			foreach (byte b in buffer)
			{
				data.Add(b);
			}
		}

		public string AsHexString
		{
			get
			{
				string rslt = "";
				for (int i = 0; i < data.Count; i++)
				{
					// Gives two uppercase hex digits per byte, so the bytes 0x0A 0xFF give "0AFF"
					// and an empty buffer gives an empty string.
					rslt += this[i].ToString("X2");
				}
				return rslt;
			}
			set
			{
				if (value == null) value = "";
				if (value.Length % 2 == 1) throw new Exception(rsInvalidStringRepresentation);
				// An odd length throws before anything changes, but the old content is cleared
				// before parsing starts. A pair that is not hex then makes byte.Parse throw,
				// leaving only the pairs before it in the buffer.
				this.data.Clear();
				int n = value.Length / 2;
				for (int i = 0; i < n; i++)
				{
					this.data.Add(byte.Parse(value.Substring(2 * i, 2), System.Globalization.NumberStyles.AllowHexSpecifier));
				}
			}
		}

		public int Count
		{
			get
			{
				return this.data.Count;
			}
		}
        
		public byte this[int i]
		{
			get
			{
				return (byte)this.data[i];
			}
			set
			{
				this.data[i] = (byte)value;
			}
		}

		// Retrieve an enumerator
		public IEnumerator GetEnumerator()
		{
			return data.GetEnumerator();
		}

		// Adds an array of Bytes
		public void Add(byte[] bytes)
		{
			this.data.AddRange(bytes);
		}

		public void Add(ByteBuffer bytes, int offset, int count)
		{
			if (offset >= 0 && offset < bytes.Count)
			{
				// This is the last index to copy, clamped to the source end. With 5 source bytes,
				// offset 3 and count 10 it is 4, so bytes 3 and 4 are added. A count of 0 gives
				// offset - 1 and copies nothing, and an offset outside the source adds nothing.
				int l = offset + count < bytes.Count ? offset + count - 1 : bytes.Count - 1;
				for (int i=offset;i<=l;i++)
				{
					data.Add(bytes[i]);
				}
			}
		}
		public void Add(byte[] bytes, int offset, int count)
		{
			if (offset >= 0 && offset < bytes.Length)
			{
				int l = offset + count < bytes.Length ? offset + count - 1 : bytes.Length - 1;
				for (int i=offset;i<=l;i++)
				{
					data.Add(bytes[i]);
				}
			}
		}
		public void Add(ByteBuffer bytes)
		{
			this.data.AddRange(bytes.data);
		}

		// Convenience method for adding the contents of a string
		public void Add(string s)
		{
			this.data.AddRange(Encoding.ASCII.GetBytes(s));
		}

		// Add a string with a fixed length/interval
		public void Add(string aString, int offset, int count)
		{
			// Add String
			int l = aString.Length;
			// Copies count characters from offset, each cut to its low byte, and pads with zero
			// bytes where the string ends before them. For "abc" with offset 0 and count 5 this
			// adds a, b, c, 0 and 0.
			for (int i = offset; i < l && i < offset + count; ++i)
				data.Add((byte)aString[i]);
			// Pad with zero bytes
			for (int i = Math.Max(l, offset); i < offset + count; ++i)
				data.Add((byte)0);		
		}

		// Add a single byte
		public void Add(byte b)
		{
			this.data.Add(b);
		}
		// Insert a single byte
		public void Insert(int index, byte b)
		{
			this.data.Insert(index, b);
		}

		// Overloaded + operator. Concatenates two Byte classes
		public static ByteBuffer operator+ (ByteBuffer l, ByteBuffer r) 
		{
			ByteBuffer result = new ByteBuffer();
			result.Add(l);
			result.Add(r);
			return result;
		}

		// Clear all the elements of the Byte class
		public void Clear()
		{
			this.data.Clear();
		}
		public void RemoveRange(int startIndex, int count)
		{
			// Removal is clamped to the end: with 5 bytes, RemoveRange(3,10) removes indices 3 and
			// 4, and a start at or past the end removes nothing.
			if (data.Count >= startIndex+count)
			{
				data.RemoveRange(startIndex,count);
			}
			else
			{
				if (startIndex < data.Count)
					data.RemoveRange(startIndex,data.Count - startIndex);
			}
		}

		public void RemoveRange(int count)
		{
			RemoveRange(0,count);
		}

		// Return the index at which a Byte element occured, computed from startIndex, -1 if not found
		public int IndexOf(ByteBuffer bytes, int startIndex)
		{
			if (bytes == null) return -1;
			if (bytes.Count == 0) return -1;
			int i = startIndex;
			// On a partial match the scan resumes one byte further on. Searching for 01 02 03 in
			// 01 02 01 02 03 fails at index 0, skips index 1 and returns 2. A match that would run
			// past the end is rejected by the bounds check.
			while (i < this.data.Count)
			{
				if (bytes[0] == (byte)this.data[i])
				{
					int j = 0;
					for (; j < bytes.Count; j++)
					{
						if (i + j >= this.data.Count) break; 
						if (bytes[j] != (byte)this.data[i + j]) break;
					}
					if (j == bytes.Count) return i;
					i++;
				}
				else
				{
					i++;
				}
			}
			return -1;
		}
		public int IndexOf(ByteBuffer bytes)
		{
			return IndexOf(bytes, 0);
		}
		public int IndexOf(byte b)
		{
			byte[] bytes = new byte[1]; bytes[0] = b;
			// The array converts implicitly to a one-byte ByteBuffer.
			return IndexOf(bytes);
		}
		public int IndexOf(string s)
		{
			return IndexOf(Parse(s));
		}
		public int IndexOf(char ch)
		{
			return IndexOf((byte)ch);
		}

		public ByteBuffer GetRange(int startIndex, int count)
		{
			ByteBuffer rslt = new ByteBuffer();
			for (int i = startIndex; i < startIndex + count; i++)
			{
				if (i >= this.Count) break;
				rslt.Add(this[i]);
			}
			return rslt;
		}

		public ByteBuffer[] Split(ByteBuffer separator, bool IncludeSeparator)
		{
			ArrayList tmp = new ArrayList();
			int n;
			int start = 0;
			// Each pass searches from just after the previous separator, and the remaining tail is
			// always added. There is therefore one more piece than there are separators. For
			// example, "a,b," split on "," gives "a", "b" and an empty piece, or "a,", "b," and an
			// empty piece when the separator is included.
			while ((n = IndexOf(separator, start)) != -1)
			{
				int l = 0;
				if (IncludeSeparator)
				{
					l = n - start + separator.Count;
				}
				else
				{
					l = n - start;
				}
				tmp.Add(GetRange(start, l));
				start = n + separator.Count;
			}
			tmp.Add(GetRange(start, this.Count - start));
			ByteBuffer[] rslt = new ByteBuffer[tmp.Count];
			for (int i = 0; i < tmp.Count; i++)
			{
				rslt[i] = (ByteBuffer)tmp[i];
			}
			return rslt;
		}

		public ByteBuffer[] Split(int length)
		{
			// The chunk count rounds up: 10 bytes with length 4 give n = 3 and m = 2, so the
			// chunks hold 4, 4 and 2 bytes.
			int n = this.Count / length;
			int m = this.Count % length;
			if (m != 0) n++;
			ByteBuffer[] rslt = new ByteBuffer[n];
			if (n == 0) return rslt;
			for (int i = 0; i < n - 1; i++)
			{
				rslt[i] = GetRange(i * length, length);
			}
			if (m != 0)
				rslt[n - 1] = GetRange((n - 1) * length, m);
			else
				rslt[n - 1] = GetRange((n - 1) * length, length);
			return rslt;
		}

		public void Swap()
		{
			// Reverses the whole buffer in place by swapping mirrored positions; with an odd count
			// the middle byte stays where it is.
			for (int i = 0; i < this.Count / 2; ++i)
			{
				byte b;
				// Swap Byte Order
				b = this[i];		
				this.data[i] = this.data[this.Count - 1 - i];
				this.data[this.Count - 1  - i] = b;		

			}
		}

		public static ByteBuffer Parse(string s)
		{
			if (s == null) s = "";
			byte[] rslt = new byte[s.Length];
			for (int i = 0; i < s.Length; i++)
			{
				// Each character keeps only its low 8 bits, unlike the ASCII encoding used by the
				// string constructor and Add(string); ToString turns the bytes back into
				// characters.
				rslt[i] = (byte)s[i];
			}
			return rslt;
		}

		public override string ToString()
		{
			string rslt = "";
			for (int i = 0; i < this.Count; i++)
			{
				rslt += (char)this[i];
			}
			return rslt;
		}

		public static string ToHexString(byte[] aData)
		{
			string rslt = "";
			for (int i = 0; i < aData.Length; i++)
			{
				rslt += aData[i].ToString("X2");
			}
			return rslt;
		}
		public static byte[] FromHexString(string aHexString)
		{
			if (aHexString == null) aHexString = "";
			if (aHexString.Length % 2 == 1) throw new Exception(rsInvalidStringRepresentation);
			int n = aHexString.Length / 2;
			byte[] rslt = new byte[n];
			for (int i = 0; i < n; i++)
			{
				rslt[i] = byte.Parse(aHexString.Substring(2 * i, 2), System.Globalization.NumberStyles.AllowHexSpecifier);
			}
			return rslt;
		}

		static public implicit operator ByteBuffer (byte[] a)
		{
			return new ByteBuffer(a);
		}

		static public implicit operator byte[] (ByteBuffer a)
		{
			// null converts to null. Otherwise the elements are copied into a new array, so later
			// changes to the buffer do not reach it.
			if (a == null) return null;
			byte[] rslt = new byte[a.Count];
			a.data.CopyTo(rslt);
			return rslt;
		}

		static private string rsInvalidStringRepresentation = "Invalid string representation.";		
	}
}
