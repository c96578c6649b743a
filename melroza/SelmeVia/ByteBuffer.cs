using System;
using System.Globalization;
using System.Collections;
using System.Text;

namespace SelmeVia
{
	/// <summary>
	/// Klasa ByteBuffer jest używana do składowania i operacji na danych w formie binarnej.
	/// </summary>
	public class ByteBuffer : IEnumerable
	{
		private ArrayList data;

		/// <summary>
		/// Konstruktor.
		/// </summary>
		public ByteBuffer()
		{
			data = new ArrayList();
		}

		/// <summary>
		/// Konstruktor.
		/// </summary>
		/// <param name="a">Tablica początkowych danych.</param>
		public ByteBuffer(byte[] a)
		{
			data = new ArrayList(a);
		}

		/// <summary>
		/// Konstruktor.
		/// </summary>
		/// <param name="count">Ilość zainicjowanych bajtów.</param>
		public ByteBuffer(int count)
		{
			data = new ArrayList(new byte[count]);
		}

		/// <summary>
		/// Konstruktor.
		/// </summary>
		/// <param name="s">Inicjujący ciąg znaków.</param>
		public ByteBuffer(string s)
		{
			data = new ArrayList(Encoding.ASCII.GetBytes(s));
		}
	
		/// <summary>
		/// Konstruktor.
		/// </summary>
		/// <param name="buffer">Wektor inicjujący.</param>
		public ByteBuffer(ByteBuffer buffer)
		{
			data = new ArrayList();
			foreach(byte x in buffer)
				data.Add(x);
		}

		/// <summary>
		/// Właściwość waektora na danych.
		/// </summary>
		public string AsHexString
		{
			get
			{
				string s = "";
				for (int i=0; i < data.Count; i++)
					s += this[i].ToString("X2");
				return s;
			}

			set
			{
				if (value == null) value = ""; 
				if (value.Length%2 == 1)
					throw new Exception(rsInvalidStringRepresentation);
				data.Clear();
				int max = value.Length/2;
				for (int i=0; i < max; i++)
					data.Add(byte.Parse(value.Substring(2*i, 2), NumberStyles.AllowHexSpecifier));
			}
		}

		/// <summary>
		/// Liczba elementów wektora.
		/// </summary>
		public int Count
		{
			get	{ return data.Count; }
		}

		/// <summary>
		/// Indeksator wektora.
		/// </summary>
		public byte this[int i]
		{
			get { return (byte)data[i]; }
			set { data[i] = value; }
		}

		/// <summary>
		/// Zwraca enumerator wektora.
		/// </summary>
		/// <returns>Enumerator.</returns>
		public IEnumerator GetEnumerator()
		{
			return data.GetEnumerator();
		}

		/// <summary>
		/// Dodaje bajty do wektora.
		/// </summary>
		/// <param name="bytes">Dane do dodania.</param>
		public void Add(byte[] bytes)
		{
			data.AddRange(bytes);
		}

		/// <summary>
		/// Dodaje wybrane dane z wektora do wektora.
		/// </summary>
		/// <param name="bytes">Wektor danych.</param>
		/// <param name="offset">Numer indeksu składowej od której zaczyna się pobieranie.</param>
		/// <param name="count">Liczba składowych wektora danych.</param>
		public void Add(ByteBuffer bytes, int offset, int count)
		{
			if (offset < 0 || offset >= bytes.Count) return;
			int lastIndex = offset + count < bytes.Count ? offset + count - 1 : bytes.Count - 1;
			for (int i=offset; i <= lastIndex; i++)
				data.Add(bytes[i]);
		}

		/// <summary>
		/// Dodaje wybrane dane z tablicy do wektora.
		/// </summary>
		/// <param name="bytes">Tablica danych.</param>
		/// <param name="offset">Numer indeksu składowej od której zaczyna się pobieranie.</param>
		/// <param name="count">Liczba składowych wektora danych.</param>
		public void Add(byte[] bytes, int offset, int count)
		{
			if (offset < 0 || offset >= bytes.Length) return;
			int lastIndex = offset + count < bytes.Length ? offset + count - 1 : bytes.Length - 1;
			for (int i=offset; i <= lastIndex; i++)
				data.Add(bytes[i]);
		}

		/// <summary>
		/// Dodaje bajty do wektora.
		/// </summary>
		/// <param name="bytes">Dane do dodania.</param>
		public void Add(ByteBuffer bytes)
		{
			data.AddRange(bytes.data);
		}

		/// <summary>
		/// Dodaje ciąg znaków do wektora.
		/// </summary>
		/// <param name="s">Ciąg znaków.</param>
		public void Add(string s)
		{
			data.AddRange(Encoding.ASCII.GetBytes(s));
		}

		/// <summary>
		/// Dodaje ciąg łańcuch znaków do wektora.
		/// </summary>
		/// <param name="aString">Łańcuch znaków.</param>
		/// <param name="offset">Początek pobierania.</param>
		/// <param name="count">Liczba kodów do pobrania.</param>
		public void Add(string aString, int offset, int count)
		{
			int max = aString.Length;
			for (int i=offset; i < max && i < offset + count; i++) data.Add((byte)(char)aString[i]);
			for (int i=Math.Max(max, offset); i < offset + count; i++) data.Add((byte)0x00);
		}

		/// <summary>
		/// Dodaje jeden bajt do wektora.
		/// </summary>
		/// <param name="b">Bajt danych.</param>
		public void Add(byte b)
		{
			data.Add(b);
		}

		/// <summary>
		/// Wstawia dane do wektora.
		/// </summary>
		/// <param name="index">Miejsce gdzie mają być dane wstawione.</param>
		/// <param name="b">Dane.</param>
		public void Insert(int index, byte b)
		{
			data.Insert(index, b);
		}

		/// <summary>
		/// Operator konkatenacji.
		/// </summary>
		/// <param name="l">Lewy operand.</param>
		/// <param name="r">Prawy operand.</param>
		/// <returns>Wynikowy wektor.</returns>
		public static ByteBuffer operator + (ByteBuffer l, ByteBuffer r)
		{
			ByteBuffer buffer = new ByteBuffer();
			buffer.Add(l);
			buffer.Add(r);
			return buffer;
		}

		/// <summary>
		/// Czyści wektor.
		/// </summary>
		public void Clear()
		{
			data.Clear();
		}

		/// <summary>
		/// Usuwa fragment danych z wektora.
		/// </summary>
		/// <param name="startIndex">Początek usuwania.</param>
		/// <param name="count">Liczba usuwnaych bajtów.</param>
		public void RemoveRange(int startIndex, int count)
		{
			if (data.Count >= startIndex+count) data.RemoveRange(startIndex, count);
			else if (startIndex < data.Count) data.RemoveRange(startIndex, data.Count-startIndex);
		}

		public void RemoveRange(int count)
		{
			RemoveRange(0, count);
		}

		/// <summary>
		/// Przeszukuje wektow w poszukiwaniu danego ciągu znaków zaczynając od wskazanego indeksu.
		/// </summary>
		/// <param name="bytes">Szukany wektor danych.</param>
		/// <param name="startIndex">Indeks od którego ma się zacząć przeszukwanie.</param>
		/// <returns>Indeks pierwszej składowej wektora znalezionego w wektorze.</returns>
		public int IndexOf(ByteBuffer bytes, int startIndex)
		{
			if (bytes == null || bytes.Count == 0)
				return -1;
			int index = startIndex;
			while (index < data.Count)
			{
				if (bytes[0] == (byte)data[index])
				{
					int i;
					for (i=0; i < bytes.Count; i++)
						if (index + i >= data.Count || bytes[i] != (byte)data[index+i])
							break;
					if (i == bytes.Count)
						return index;
					index++;
				}
				else
					index++;
			}
			return -1;			   
		}

		/// <summary>
		/// Przeszukuje wektor w poszukiwaniu danego ciągu znaków.
		/// </summary>
		/// <param name="bytes">Szukany wektor danych.</param>
		/// <returns>Indeks pierwszej składowej wektora znalezionego w wektorze.</returns>
		public int IndexOf(ByteBuffer bytes)
		{
			return IndexOf(bytes, 0);
		}

		/// <summary>
		/// Przeszukuje wektor w poszukiwaniu danego bajtu danych.
		/// </summary>
		/// <param name="b">Szukany bajt.</param>
		/// <returns>Indeks pierwszej składowej wektora znalezionego w wektorze.</returns>
		public int IndexOf(byte b)
		{
			return IndexOf(new byte[] { b } );
		}

		/// <summary>
		/// Przeszukuje wektor w poszukiwaniu danego ciągu znaków.
		/// </summary>
		/// <param name="s">Szukany ciąg znaków.</param>
		/// <returns>Indeks pierwszej składowej wektora znalezionego w wektorze.</returns>
		public int IndexOf(string s)
		{
			return IndexOf(Parse(s));
		}

		/// <summary>
		/// Przeszukuje wektor w poszukiwaniu danego ciągu znaków.
		/// </summary>
		/// <param name="ch">Szukany znak.</param>
		/// <returns>Indeks pierwszej składowej wektora znalezionego w wektorze.</returns>
		public int IndexOf(char ch)
		{
			return IndexOf((byte)ch);
		}

		/// <summary>
		/// Wydobywa wybrany fragment wektora.
		/// </summary>
		/// <param name="startIndex">Początek wydobywania indeksu.</param>
		/// <param name="count">Liczba wydobywanych komórek wektora.</param>
		/// <returns></returns>
		public ByteBuffer GetRange(int startIndex, int count)
		{
			ByteBuffer result = new ByteBuffer();
			for (int i=startIndex; i < startIndex+count; i++)
			{
				if (i >= Count) break;
				result.Add(this[i]);
			}
			return result;
		}

		/// <summary>
		/// Dzieli wektor na kilka wektorów używając w charakterze separatora daną kolumnę bajtów.
		/// </summary>
		/// <param name="separator">Separator.</param>
		/// <param name="IncludeSeparator">Czy separator należy włączać w pola</param>
		/// <returns></returns>
		public ByteBuffer[] Split(ByteBuffer separator, bool IncludeSeparator)
		{
			ArrayList items = new ArrayList();
			
			int index;
			int prevIndex = 0;
			int itemLen;
			
			while ((index=IndexOf(separator, prevIndex)) != -1)
			{
				if (IncludeSeparator)
					itemLen = index - prevIndex + separator.Count;
				else
					itemLen = index - prevIndex;

				items.Add(GetRange(prevIndex, itemLen));
				prevIndex = index + separator.Count;
			}
			items.Add(GetRange(prevIndex, this.Count - prevIndex));

			ByteBuffer[] result = new ByteBuffer[items.Count];
			for (index = 0; index < items.Count; index++)
				result[index] = (ByteBuffer)items[index];

			return result;
		}

		/// <summary>
		/// Dzieli wektor na podwektory o wielkości length bajtów.
		/// </summary>
		/// <param name="length">Długość pola.</param>
		/// <returns>Wektor wyznaczający podwektory.</returns>
		public ByteBuffer[] Split(int length)
		{
			int count = this.Count / length;
			int rest = this.Count % length;
			if (rest != 0) count++;

			ByteBuffer[] result = new ByteBuffer[count];
			if (count == 0) return result;
			for (int i=0; i < count-1; i++)
				result[i] = GetRange(i*length, length);
			if (rest != 0)
				result[count-1] = GetRange((count-1)*length, rest);
			else
				result[count-1] = GetRange((count-1)*length, length);
			return result;
		}

		/// <summary>
		/// Odwraca kolejność bajtów w wektorze.
		/// </summary>
		public void Swap()
		{
			byte tmp;
			for (int i=0; i < this.Count/2; i++)
			{
				tmp = this[i];
				data[i] = data[this.Count-1-i];
				data[this.Count-1-i] = tmp;
			}
		}

		/// <summary>
		/// Konwertuje dane ze ciągu znaków do wektora bajtów danych.
		/// </summary>
		/// <param name="s">Ciąg znaków.</param>
		/// <returns>Wektor bajtów danych.</returns>
		public static ByteBuffer Parse(string s)
		{
			if (s == null) s = "";
			byte[] data = new byte[s.Length];
			
			for (int i=0; i < s.Length; i++)
				data[i] = (byte)s[i];

			return data;
		}

		/// <summary>
		/// Konwersja wektora do postaci tekstowej.
		/// </summary>
		/// <returns>Ciąg znaków reprezenujący wektor.</returns>
		public override string ToString()
		{
			string s = "";
			for (int i=0; i < Count; i++)
				s += (char)this[i];
			return s;
		}

		/// <summary>
		/// Konwersja danej tablicy bajtów do reprezentacji szesnastkowej.
		/// </summary>
		/// <param name="aData">Tablica bajtów do konwersji.</param>
		/// <returns>Wynikowa reprezentacja szesnastkowa.</returns>
		public static string ToHexString(byte[] aData)
		{
			string result = "";
			for (int i=0; i < aData.Length; i++)
				result += aData[i].ToString("X2");
			return result;
		}

		/// <summary>
		/// Konwersja reprezenatcji szesnastkowej do tablicy bajtów.
		/// </summary>
		/// <param name="aHexString">Reprezentacja szesnastkowa wejściowych danych.</param>
		/// <returns>Tablica bajtów.</returns>
		public static byte[] FromHexString(string aHexString)
		{
			if (aHexString == null)
				aHexString = "";
			if (aHexString.Length%2 == 1)
				throw new Exception(rsInvalidStringRepresentation);
			int max = aHexString.Length/2;
			
			byte[] result = new byte[max];


			for (int i=0; i < max; i++)
				result[i] = byte.Parse(aHexString.Substring(2*i, 2), NumberStyles.AllowHexSpecifier);

			return result;
		}

		/// <summary>
		/// Konwertuje tablicę bajtów na wektor bajtów danych.
		/// </summary>
		/// <param name="a">Tablica bajtów.</param>
		/// <returns>Wektor bajtów danych.</returns>
		public static implicit operator ByteBuffer(byte[] a)
		{
			return new ByteBuffer(a);
		}

		/// <summary>
		/// Konwertuje wektor bajtów danych na tablicę bajtów.
		/// </summary>
		/// <param name="a">Wektor bajtów.</param>
		/// <returns>Tablica bajtów.</returns>
		public static implicit operator byte[](ByteBuffer a)
		{
			if (a == null) return null;
			byte[] result = new byte[a.Count];
			a.data.CopyTo(result);
			return result;
		}

		private static string rsInvalidStringRepresentation = "Invalid string representation.";
	}
}
