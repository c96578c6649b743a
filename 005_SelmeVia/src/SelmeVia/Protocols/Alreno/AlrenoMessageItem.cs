/*
 * Base for one item of a message, kept as a view into the shared buffer with its offset and size,
 * a kind taken from its first byte and lazily copied raw bytes. GetLength measures an item at an
 * offset, and Create uses the same first byte to choose the subclass. The virtual MeterID, Value
 * and Unit give null, NaN and null here and are overridden by the fixed and variable ECR items.
 */
using System;

namespace SelmeVia.Protocols.Alreno
{
  public class AlrenoMessageItem
  {
    protected byte[] _Message;
    protected int _Offset;
    protected int _Size;
    protected AlrenoMessageItemKind _Kind;
    protected byte[] _Data;

    public AlrenoMessageItemKind Kind => _Kind;
    public virtual string        MeterID => null;
    public virtual double        Value => double.NaN;
    public virtual AlrenoUnit    Unit => null;
    public byte[] Data
    {
      get
      {
        if (_Data == null)
        {
          _Data = new byte[_Size];
          Array.Copy(_Message, _Offset, _Data, 0, _Size);
        }

        return _Data;
      }
    }

    internal AlrenoMessageItem(byte[] aData, int aOffset, int aSize)
    {
      _Message = aData;
      _Offset = aOffset;
      _Size = aSize;

      // 'R' and ';' set a kind at any size, while ' ' and '?' mark an unused or malfunctioning
      // port only as one-byte items; any other byte leaves the default kind.
      switch (aData[aOffset])
      {
        case (byte)'R':
          _Kind = AlrenoMessageItemKind.Fixed;
          break;

        case (byte)';':
          _Kind = AlrenoMessageItemKind.Variable;
          break;

        case (byte)' ':
        {
          if (aSize == 1)
          {
            _Kind = AlrenoMessageItemKind.NotUsedPort;
          }
          break;
        }
        case (byte)'?':
        {
          if (aSize == 1)
          {
            _Kind = AlrenoMessageItemKind.MalfunctioningPort;
          }
          break;
        }
      }
    }

    /// <summary>
    /// Returns the item length from aOffset, or 0 when the offset is past the end, the first byte
    /// is not recognised or the terminator is missing; ";IA1\r" gives 5 and "V;IA1\r" gives 6.
    /// </summary>
    internal static int GetLength(byte[] aData, int aOffset)
    {
      if (aOffset < aData.Length)
      {
        switch (aData[aOffset])
        {
          case (byte)'R':
          {
            // A fixed record is exactly 14 bytes and its last byte must be '\r'.
            if (aOffset + 14 - 1 < aData.Length && aData[aOffset + 14 - 1] == (byte)'\r')
            {
              return 14;
            }
            break;
          }
          case (byte)';':
          case (byte)'V':
          {
            int wOffset = aOffset;
            aOffset++;

            while (aOffset < aData.Length)
            {
              if (aData[aOffset] == (byte)'\r')
              {
                return aOffset + 1 - wOffset;
              }
              aOffset++;
            }
            break;
          }
          case (byte)' ':  // Not used port
          case (byte)'?':  // Malfunctioning port
          {
            return 1;
          }
        }
      }
      return 0;
    }

    internal static AlrenoMessageItem Create(byte[] aData, int aOffset, int aSize)
    {
      switch (aData[aOffset])
      {
        case (byte)'R':
        {
          return new AlrenoECRFixed(aData, aOffset, aSize);
        }
        case (byte)'V':
        {
          // The 'V' byte is not part of the variable item, so the offset and size move past it.
          return new AlrenoECRVariable(aData, aOffset + 1, aSize - 1);
        }
        case (byte)';':
        {
          return new AlrenoECRVariable(aData, aOffset, aSize);
        }
      }
      // Port markers and unrecognised bytes get the base class, whose readings are null or NaN.
      return new AlrenoMessageItem(aData, aOffset, aSize);
    }
  }
}
