/*
 * A view of one field of a variable item inside the shared buffer: the kind comes from the byte
 * after the leading separator, and the raw bytes are copied out only on the first Data read.
 */
using System;

namespace SelmeVia.Protocols.Alreno
{
  public class AlrenoField
  {
    byte[] _Message;
    int _Offset;
    int _Size;
    protected AlrenoFieldKind _Kind;
    protected byte[] _Data;

    public AlrenoFieldKind Kind => _Kind;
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
    /// <summary>
    /// False only for a field of at most three bytes whose third byte is '?', as in ";I?".
    /// </summary>
    public bool Available => _Size > 3 || _Message[_Offset + 2] != 63;

    internal AlrenoField(byte[] aData, int aOffset, int aSize)
    {
      _Message = aData;
      _Offset = aOffset;
      _Size = aSize;
      // A field shorter than two bytes keeps the default kind, value 0, which equals
      // AlrenoFieldKind.Unknown.
      if (aSize >= 2)
      {
        _Kind = new AlrenoFieldKind(aData[aOffset + 1]);
      }
    }
  }
}
