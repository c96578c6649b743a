/*
 * Reads a reading and a meter ID at fixed offsets from a fixed 14-byte ECR item inside the shared
 * message buffer.
 */
using System.Text;

namespace SelmeVia.Protocols.Alreno
{
  public class AlrenoECRFixed : AlrenoMessageItem
  {
    internal const int MessageSize = 14;
    internal const int OffsetValue = 1;
    internal const int OffsetID = 5;

    internal AlrenoECRFixed(byte[] aData, int aOffset, int aSize) : base(aData, aOffset, aSize)
    {
    }

    public override double Value
    {
      get
      {
        try
        {
          // Four ASCII bytes from offset 1 are parsed with the current culture; any parse failure
          // gives NaN.
          return double.Parse(Encoding.ASCII.GetString(_Message, _Offset + OffsetValue, 4));
        }
        catch
        {
          return double.NaN;
        }
      }
    }

    /// <summary>
    /// A '?' in the first ID byte gives null; otherwise the eight bytes from offset 5 form the ID.
    /// </summary>
    public override string MeterID => _Message[_Offset + OffsetID] == 63 ? null :
      Encoding.ASCII.GetString(_Message, _Offset + OffsetID, 8);
  }
}
