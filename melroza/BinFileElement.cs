/*
 * Writes tagged values to a binary stream and reads them back as immutable elements. Store writes
 * a 16-bit element id and then the value, encoded as a one-byte type code, an optional length
 * prefix and a payload. Load reads the id back and decodes the value through LoadValue, which
 * recurses for nested object[] values. Those nested values sit between Set and EndOfSet markers,
 * and the end marker is reported to the caller through an out flag. The typed As* accessors check
 * the exact runtime type of the decoded value. DateTime values travel as a double counting days
 * since 1899-12-30.
 */
using System;
using System.IO;
using System.Collections;

namespace melroza
{
  /// <summary>
  /// Instances come only from Load, because the constructor is private, and neither the id nor the
  /// value can change after construction.
  /// </summary>
  public class BinFileElement
  {
    private BinFileElementID _ElementID;
    /// <summary>
    /// Holds the decoded object: a boxed primitive, an array, a string, an object[] for a set, a
    /// DateTime, or null for a Null code or an EndOfSet code.
    /// </summary>
    private object _Value;

    public BinFileElementID ElementID  // id prvku
    {
      get { return _ElementID; }
    }

    public object Value // hodnota prvku
    {
      get { return _Value; }
    }

    /// <summary>
    /// An empty string written by StoreValue is encoded as Null, so after a round trip it reads
    /// back as null and this property returns true.
    /// </summary>
    public bool IsNull // je prvek Null ?
    {
      get { return _Value == null; }
    }

    public bool[] AsBools
    {
      get
      {
        // Each accessor requires the exact stored type, with no widening: an Int32 value read
        // through AsShort throws FormatException. A null value passes the check; reference-type
        // accessors then return null.
        if (_Value != null && !(_Value is bool[]))
          throw new FormatException(BinFile.rsInvalidElementType);

        return (bool[])_Value;
      }
    }

    public byte AsByte
    {
      get
      {
        // For value-type accessors such as this one, a null value passes the check, but unboxing
        // null throws NullReferenceException instead of FormatException.
        if (_Value != null && !(_Value is byte))
          throw new FormatException(BinFile.rsInvalidElementType);

        return (byte)_Value;
      }
    }

    public byte[] AsBytes
    {
      get
      {
        if (_Value != null && !(_Value is byte[]))
          throw new FormatException(BinFile.rsInvalidElementType);

        return (byte[])_Value;
      }
    }

    public short AsShort
    {
      get
      {
        if (_Value != null && !(_Value is short))
          throw new FormatException(BinFile.rsInvalidElementType);

        return (short)_Value;
      }
    }

    public int AsInt
    {
      get
      {
        if (_Value != null && !(_Value is int))
          throw new FormatException(BinFile.rsInvalidElementType);

        return (int)_Value;
      }
    }

    public uint AsUInt
    {
      get
      {
        if (_Value != null && !(_Value is uint))
          throw new FormatException(BinFile.rsInvalidElementType);

        return (uint)_Value;
      }
    }

    public uint[] AsUInts
    {
      get
      {
        if (_Value != null && !(_Value is uint[]))
          throw new FormatException(BinFile.rsInvalidElementType);

        return (uint[])_Value;
      }
    }

    public ulong[] AsULongs
    {
      get
      {
        if (_Value != null && !(_Value is ulong[]))
          throw new FormatException(BinFile.rsInvalidElementType);

        return (ulong[])_Value;
      }
    }

    public double AsDouble
    {
      get
      {
        if (_Value != null && !(_Value is double))
          throw new FormatException(BinFile.rsInvalidElementType);

        return (double)_Value;
      }
    }

    public double[] AsDoubles
    {
      get
      {
        if (_Value != null && !(_Value is double[]))
          throw new FormatException(BinFile.rsInvalidElementType);

        return (double[])_Value;
      }
    }

    public DateTime AsDateTime
    {
      get
      {
        if (_Value != null && !(_Value is DateTime))
          throw new FormatException(BinFile.rsInvalidElementType);

        return (DateTime)_Value;
      }
    }

    public string AsString
    {
      get
      {
        if (_Value != null && !(_Value is string))
          throw new FormatException(BinFile.rsInvalidElementType);

        return (string)_Value;
      }
    }

    public object[] AsObjects
    {
      get
      {
        if (_Value != null && !(_Value is object[]))
          throw new FormatException(BinFile.rsInvalidElementType);

        return (object[])_Value;
      }
    }

    private BinFileElement(BinFileElementID aElementID, object aValue)
    {
      _ElementID = aElementID;
      _Value = aValue;
    }

    // ukladani do streamu

    public static void Store(BinaryWriter aWriter, BinFileElementID aElementID, object aValue)
    {
      // The id is written as a signed 16-bit value, and Load reads it back with ReadInt16, so the
      // two sides must agree on this width.
      aWriter.Write((Int16)aElementID);
      StoreValue(aWriter, aValue);
    }

    private static void StoreValue(BinaryWriter aWriter, object aValue)
    {

      // Null is only the type byte, with no length and no payload.
      if (aValue == null)
      {
        aWriter.Write((byte)BinFileValueType.Null);
      }
      else
      if (aValue is Boolean)
      {
        // A boolean is carried entirely by its type code, so no payload byte follows.
        if ((bool)aValue)
          aWriter.Write((byte)BinFileValueType.True);
        else aWriter.Write((byte)BinFileValueType.False);
      }
      else
        if (aValue is Byte)
        {
          aWriter.Write((byte)BinFileValueType.Byte);
          aWriter.Write((byte)aValue);
        }
        else
          if (aValue is bool[])
          {
            bool[] arr = (bool[])aValue;

            int len = arr.Length;
            // BinaryWriter writes each bool as one byte, so this length counts both elements and
            // bytes. Arrays of 256 or more elements are rejected before anything is written.
            if (len < 256)
            {
              aWriter.Write((byte)BinFileValueType.ArrayOfBool8l);
              aWriter.Write((byte)len);

              foreach (bool v in arr)
                aWriter.Write(v);
            }
            else
              throw new ArgumentException(BinFile.rsUnsupportedElementType);
          }
          else
            if (aValue is byte[])
            {
              byte[] arr = (byte[])aValue;

              int len = arr.Length;
              // Up to 255 bytes use the one-byte length; longer arrays switch to a two-byte
              // length. For example, 300 bytes are written as ArrayOfByte16l followed by the
              // UInt16 value 300.
              if (len < 256)
              {
                aWriter.Write((byte)BinFileValueType.ArrayOfByte8l);
                aWriter.Write((byte)len);
              }
              else
              {
                if (len > UInt16.MaxValue)
                  throw new ArgumentException(BinFile.rsUnsupportedElementType);
                aWriter.Write((byte)BinFileValueType.ArrayOfByte16l);
                aWriter.Write((UInt16)len);
              }

              aWriter.Write(arr);
            }
            else
              if (aValue is Int16)
              {
                aWriter.Write((byte)BinFileValueType.Int16);
                aWriter.Write((Int16)aValue);
              }
              else
                if (aValue is Int32)
                {
                  aWriter.Write((byte)BinFileValueType.Int32);
                  aWriter.Write((Int32)aValue);
                }
                else
                  if (aValue is UInt32)
                  {
                    aWriter.Write((byte)BinFileValueType.UInt32);
                    aWriter.Write((UInt32)aValue);
                  }
                  else
                    if (aValue is uint[])
                    {
                      uint[] arr = (uint[])aValue;

                      // the short length holds no more than 255 bytes
                      int cnt = Math.Min(arr.Length, byte.MaxValue / sizeof(UInt32));
                      // The length is in bytes, not elements: 255 / 4 gives 63 elements and 252
                      // bytes, and elements past the 63rd are not written.
                      int len = cnt * sizeof(UInt32);

                      // pouze parovane 
                      aWriter.Write((byte)BinFileValueType.ArrayOfUInt32l);
                      aWriter.Write((byte)len);

                      for (int i = 0; i < cnt; i++)
                        aWriter.Write(arr[i]);
                    }
                    else
                      if (aValue is UInt64)
                      {
                        aWriter.Write((byte)BinFileValueType.UInt64);
                        aWriter.Write((UInt64)aValue);
                      }
                      else
                        if (aValue is ulong[])
                        {
                          ulong[] arr = (ulong[])aValue;

                          // the short length holds no more than 255 bytes
                          int cnt = Math.Min(arr.Length, byte.MaxValue / sizeof(UInt64));
                          int len = cnt * sizeof(UInt64);

                          // pouze parovane 
                          aWriter.Write((byte)BinFileValueType.ArrayOfUInt64l);
                          aWriter.Write((byte)len);

                          for (int i = 0; i < cnt; i++)
                            aWriter.Write(arr[i]);
                        }
                        else
                          if (aValue is double)
                          {
                            aWriter.Write((byte)BinFileValueType.Double);
                            aWriter.Write((double)aValue);
                          }
                          else
                            if (aValue is double[])
                            {
                              double[] arr = (double[])aValue;

                              // the short length holds no more than 255 bytes
                              int cnt = Math.Min(arr.Length, byte.MaxValue / sizeof(double));
                              int len = cnt * sizeof(double);

                              // pouze parovane 
                              aWriter.Write((byte)BinFileValueType.ArrayOfDouble8l);
                              aWriter.Write((byte)len);

                              for (int i = 0; i < cnt; i++)
                                aWriter.Write(arr[i]);
                            }
                            else
                              if (aValue is DateTime)
                              {
                                aWriter.Write((byte)BinFileValueType.EncodedDateTime);

                                // The DateTime is stored as a plain double of days, and LoadValue
                                // reads it back with ReadDouble.
                                aWriter.Write(EncodeDelphiDateTime((DateTime)aValue));
                              }
                              else
                                if (aValue is string)
                                {
                                  string s = (string)aValue;
                                  // The byte count matches what Encoding.Unicode produces for the
                                  // string. For example, "abc" gives 6 bytes and uses the one-byte
                                  // length. Strings of up to 127 characters fit the 8-bit form,
                                  // and up to 32767 characters the 16-bit form.
                                  int len = s.Length * 2; // pozor, znak je dvojbajtovy

                                  // pouze parovane 

                                  if (len == 0) // prazdny string ukladame jako Null value
                                    aWriter.Write((byte)BinFileValueType.Null);
                                  else
                                  {

                                    if (len < 256)
                                    {
                                      aWriter.Write((byte)BinFileValueType.UnicodeString8l);
                                      aWriter.Write((byte)len);
                                    }
                                    else
                                    {
                                      if (len > UInt16.MaxValue)
                                        throw new ArgumentException(BinFile.rsUnsupportedElementType);
                                      aWriter.Write((byte)BinFileValueType.UnicodeString16l);
                                      aWriter.Write((UInt16)len);
                                    }

                                    // GetBytes with Encoding.Unicode emits UTF-16 little-endian
                                    // with no byte order mark, which is exactly the len bytes
                                    // announced above.
                                    aWriter.Write(System.Text.Encoding.Unicode.GetBytes(s));
                                  }
                                }
                                else
                                  if (aValue is object[])
                                  {
                                    // Elements are written as bare values without ids, and an
                                    // element may itself be an object[], giving nested sets. If an
                                    // element has an unsupported type, the exception is thrown
                                    // after the Set byte and the earlier elements are already in
                                    // the stream.
                                    aWriter.Write((byte)BinFileValueType.Set);
                                    foreach (object o in (object[])aValue)
                                    {
                                      StoreValue(aWriter, o);
                                    }
                                    aWriter.Write((byte)BinFileValueType.EndOfSet);
                                  }
                                  else
                                    throw new ArgumentException(BinFile.rsUnsupportedElementType);
    }

    // cteni z bufferu
    internal static BinFileElement Load(BinaryReader reader)
    {
      // The flag is not examined here, so a stray EndOfSet code at the top level just yields an
      // element with a null value.
      bool isEOSfalg;

      // The read order (Int16 id, then the value) mirrors Store.
      BinFileElementID id = (BinFileElementID)reader.ReadInt16();

      object val = LoadValue(reader, out isEOSfalg);

      return new BinFileElement(id, val);
    }

    private static object LoadValue(BinaryReader aReader, out bool aEndOfSet)
    {
      aEndOfSet = false;

      // The type code alone decides both how the length is obtained and how the payload is
      // decoded.
      BinFileValueType vType = (BinFileValueType)aReader.ReadByte();

      int lenCount;
      // This switch consumes any length prefix before the payload switch runs. Simple kinds
      // consume nothing from the stream; they only set a fixed lenCount.
      switch (vType.LenID)
      {
        case LenID.Simple1: lenCount = 1; break;
        case LenID.Simple2: lenCount = 2; break;
        case LenID.Simple4: lenCount = 4; break;
        case LenID.Simple8: lenCount = 8; break;
        case LenID.ArrayShort: lenCount = aReader.ReadByte(); break;
        case LenID.ArrayMedium: lenCount = aReader.ReadUInt16(); break;
        case LenID.ArrayLong: lenCount = ReadLongLength(aReader); break;
        // Codes without a length kind get 0, so if one reaches the default payload branch it reads
        // zero bytes.
        default: lenCount = 0; break;
      }

      switch ((byte)vType)
      {
        case (byte)BinFileValueType.Null:
          {
            return null;
          }
        case (byte)BinFileValueType.True:
          {
            return true;
          }
        case (byte)BinFileValueType.False:
          {
            return false;
          }
        case (byte)BinFileValueType.Byte:
          {
            return aReader.ReadByte();
          }
        case (byte)BinFileValueType.Int16:
          {
            return aReader.ReadInt16();
          }
        case (byte)BinFileValueType.Int32:
          {
            return aReader.ReadInt32();
          }
        case (byte)BinFileValueType.UInt32:
          {
            return aReader.ReadUInt32();
          }
        case (byte)BinFileValueType.UInt64:
          {
            return aReader.ReadUInt64();
          }
        case (byte)BinFileValueType.Double:
          {
            return aReader.ReadDouble();
          }

        // lenCount is in bytes, two per character: for example, a length of 6 yields a 3-character
        // string.
        case (byte)BinFileValueType.UnicodeString16l:
        case (byte)BinFileValueType.UnicodeString8l:
          {
            // nyt je potreba konverze z kazde dvojice byte na Unicode znak

            return System.Text.Encoding.Unicode.GetString(aReader.ReadBytes(lenCount), 0, lenCount);
          }
        // For bool arrays the length prefix is the element count, one byte per value.
        case (byte)BinFileValueType.ArrayOfBool8l:
          {
            bool[] vals = new bool[lenCount];
            for (int i = 0; i < lenCount; i++) vals[i] = aReader.ReadBoolean();

            return vals;
          }
        case (byte)BinFileValueType.ArrayOfUInt32l:
          {
            // The length is in bytes, so it is divided by the element size: 252 bytes give 63 uint
            // values.
            int i, cnt = lenCount / 4;
            uint[] vals = new uint[cnt];
            for (i = 0; i < cnt; i++) vals[i] = aReader.ReadUInt32();

            return vals;
          }
        case (byte)BinFileValueType.ArrayOfUInt64l:
          {
            int i, cnt = lenCount / 8;
            ulong[] vals = new ulong[cnt];
            for (i = 0; i < cnt; i++) vals[i] = aReader.ReadUInt64();

            return vals;
          }

        // Values are read until one reports EndOfSet. A nested Set consumes its own EndOfSet
        // inside its recursive call, so the outer loop keeps going. Null members are kept as null
        // entries, and the result is an object[], as AsObjects expects.
        case (byte)BinFileValueType.Set:
          {
            // vnitrni blok dat -> obsadime do pole
            ArrayList res = new ArrayList();
            bool endOfSetF;

            while (true)
            {
              object val = LoadValue(aReader, out endOfSetF);
              if (endOfSetF)
                break;
              else
                res.Add(val);
            }

            return res.ToArray();
          }

        // The flag, not the null return value, tells the enclosing Set loop to stop, because a
        // Null code also returns null.
        case (byte)BinFileValueType.EndOfSet:
          {
            aEndOfSet = true;
            return null;
          }

        case (byte)BinFileValueType.ArrayOfDouble8l:
          {
            int i, cnt = lenCount / 8;
            double[] vals = new double[cnt];
            for (i = 0; i < cnt; i++) vals[i] = aReader.ReadDouble();

            return vals;
          }

        // Reverses EncodeDelphiDateTime on the stored double.
        case (byte)BinFileValueType.EncodedDateTime:
          {
            return decodeDelphiDateTime(aReader.ReadDouble());
          }
        // Codes not handled above are returned as raw bytes of lenCount length, so their payload
        // is consumed whenever their length kind reads a prefix.
        default:
          {
            // neznama hodnota, prejdi rovnou na binarni block
            return aReader.ReadBytes(lenCount);
          }
      }

    }

    /// <summary>
    /// The long length is a signed Int32, and negative values are rejected as a format error.
    /// </summary>
    private static int ReadLongLength(BinaryReader aReader)
    {
      int len = aReader.ReadInt32();
      if (len < 0)
        throw new FormatException(BinFile.rsInvalidElementType);

      Stream s = aReader.BaseStream;
      // On a seekable stream, a length larger than the bytes left throws before ReadBytes
      // allocates anything. For example, with 10 bytes left a length of 1000 throws
      // EndOfStreamException.
      if (s.CanSeek && len > s.Length - s.Position)
        throw new EndOfStreamException();

      return len;
    }

    /// <summary>
    /// The double counts days from 1899-12-30 midnight, and its fraction gives the time of day: 1.5
    /// decodes to 1899-12-31 12:00. The single value 2958466 is mapped straight to
    /// DateTime.MaxValue instead of being added to that date.
    /// </summary>
    private static DateTime decodeDelphiDateTime(double d)
    {
      if (d == 2958466) return DateTime.MaxValue; // MaxValue coding
      DateTime rez = new DateTime(1899, 12, 30, 0, 0, 0, 0);
      return rez.Add(TimeSpan.FromDays(d));
    }

    private static double EncodeDelphiDateTime(DateTime dt)
    {
      // The date's Kind is ignored, and only the tick difference counts. For example, 1900-01-01
      // 06:00 encodes as 2.25.
      return dt.Subtract(new DateTime(1899, 12, 30, 0, 0, 0, 0)).TotalDays;
    }

  }

}
