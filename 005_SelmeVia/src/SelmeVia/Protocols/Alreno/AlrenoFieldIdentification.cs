/*
 * Decodes an identification field: the byte after 'I' is the meter type, and the bytes after it up
 * to the next ';' or '\r' form the meter ID.
 */
namespace SelmeVia.Protocols.Alreno
{
  public class AlrenoFieldIdentification : AlrenoField
  {
    AlrenoMeterType _MeterType;
    string _MeterID;

    public AlrenoMeterType MeterType => _MeterType;
    public string MeterID => _MeterID;

    internal AlrenoFieldIdentification(byte[] aData, int aOffset, int aSize) : base(aData, aOffset, aSize)
    {
      _MeterType = new AlrenoMeterType(aData[aOffset + 2]);

      aOffset += 3;
      // A '?' or an immediate '\r' leaves MeterID null rather than empty; ";IA12345;" gives
      // "12345".
      if (aData[aOffset] != (byte)'\r' && aData[aOffset] != (byte)'?')
      {
        _MeterID = "";
        while (aData[aOffset] != (byte)'\r' && aData[aOffset] != (byte)';')
        {
          _MeterID += (char)aData[aOffset++];
        }
      }
    }
  }
}
