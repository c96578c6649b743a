/*
 * Exposes a variable-format item through its fields: the field list is parsed on first use and
 * cached, and MeterID, Value and Unit each take the first field of the matching kind from it.
 */
namespace SelmeVia.Protocols.Alreno
{
  public class AlrenoECRVariable : AlrenoMessageItem
  {
    AlrenoFieldCollection _Fields;

    public AlrenoFieldCollection Fields
    {
      get
      {
        _Fields ??= new AlrenoFieldCollection(_Message, _Offset);

        return _Fields;
      }
    }

    public override string MeterID
    {
      get
      {
        // With no identification field the lookup returns null, and so does MeterID.
        AlrenoFieldIdentification wID = (AlrenoFieldIdentification)Fields[AlrenoFieldKind.Identification];

        return wID != null ? wID.MeterID : null;
      }
    }

    public override double Value
    {
      get
      {
        AlrenoFieldReading wReading = (AlrenoFieldReading)Fields[AlrenoFieldKind.Reading];

        return wReading != null ? wReading.Value : double.NaN;
      }
    }

    public override AlrenoUnit Unit
    {
      get
      {
        AlrenoFieldReading wReading = (AlrenoFieldReading)Fields[AlrenoFieldKind.Reading];

        // Null both when no reading field exists and when the reading carried no unit section.
        return wReading?.Unit;
      }
    }

    internal AlrenoECRVariable(byte[] aData, int aOffset, int aSize) : base(aData, aOffset, aSize)
    {
    }
  }
}
