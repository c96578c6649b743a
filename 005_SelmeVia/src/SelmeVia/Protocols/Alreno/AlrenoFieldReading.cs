/*
 * Parses a reading field made of ";R", a type byte and a mantissa, then optionally "," exponent
 * and "," unit, and reports mantissa times ten to the exponent. For example, ";RB1234,-2,0" gives
 * type 'B', mantissa 1234, exponent -2, Value 12.34 and unit quantity 0.
 */
using System;
using System.Globalization;
using System.Text;

namespace SelmeVia.Protocols.Alreno
{
  public class AlrenoFieldReading : AlrenoField
  {
    /// <summary>
    /// Sentinel stored when the exponent text fails to parse, which makes Value NaN.
    /// </summary>
    public const int InvalidExponent = int.MaxValue;

    AlrenoFieldReadingType _Type;
    double _Mantisa;
    int _Exponent;
    AlrenoUnit _Unit;

    public AlrenoFieldReadingType Type => _Type;
    public double Mantisa => _Mantisa;
    public int Exponent => _Exponent;
    public AlrenoUnit Unit => _Unit;

    public double Value
    {
      get
      {
        // Without an exponent section _Exponent stays 0, so Value equals the mantissa.
        if (double.IsNaN(_Mantisa) || _Exponent == InvalidExponent)
        {
          return double.NaN;
        }
        return _Mantisa * Math.Pow(10, _Exponent);
      }
    }

    internal AlrenoFieldReading(byte[] aData, int aOffset, int aSize) : base(aData, aOffset, aSize)
    {
      aOffset += 2;

      _Type = new AlrenoFieldReadingType(aData[aOffset]);
      aOffset++;

      int wStart = aOffset;
      while (aData[aOffset] != (byte)',' && (aData[aOffset] != (byte)';' && aData[aOffset] != (byte)'\r'))
      {
        aOffset++;
      }

      try
      {
        // Invariant culture makes '.' the decimal separator; an empty or malformed mantissa
        // becomes NaN.
        _Mantisa = double.Parse(Encoding.ASCII.GetString(aData, wStart, aOffset - wStart), CultureInfo.InvariantCulture);
      }
      catch
      {
        _Mantisa = double.NaN;
      }

      if (aData[aOffset] == (byte)',')
      {
        aOffset++;
        wStart = aOffset;
        while (aData[aOffset] != (byte)',' && (aData[aOffset] != (byte)';' && aData[aOffset] != (byte)'\r'))
        {
          aOffset++;
        }

        try
        {
          _Exponent = int.Parse(Encoding.ASCII.GetString(aData, wStart, aOffset - wStart));
        }
        catch
        {
          _Exponent = InvalidExponent;
        }

        // A unit is parsed only after a second comma; otherwise Unit stays null.
        if (aData[aOffset] == (byte)',')
        {
          _Unit = new AlrenoUnit(aData, aOffset + 1);
        }
      }
    }
  }
}
