using System;

namespace SelmeVia.Protocols.AlrenoRF
{
  //
  // Encodes date and time as 4-byte number (seconds since 2000-01-01 00:00:00).
  //
  public struct AlrenoRFDateTime
  {
    //
    // Beginning of Alreno RF time.
    //
    private static DateTime _AlrenoRFEra = new DateTime( 2000, 1, 1 );

    //
    // Stored value.
    //
    private DateTime _Value;

    //
    // Create from Alreno RF (4-byte).
    //
    public AlrenoRFDateTime( byte[] aData, int aOffset )
    {
      _Value = _AlrenoRFEra.AddSeconds( (uint) aData[ aOffset ] << 24 | (uint) aData[ aOffset + 1 ] << 16 | (uint) aData[ aOffset + 2 ] << 8 | (uint) aData[ aOffset + 3 ] );
    }

    //
    // Value based constructor.
    //
    public AlrenoRFDateTime( uint aSecondCount )
    {
      _Value = _AlrenoRFEra.AddSeconds( aSecondCount );
    }

    //
    // Value based constructor.
    //
    public AlrenoRFDateTime( DateTime aValue )
    {
      _Value = aValue;
    }

    //
    // Conversion to DateTime.
    //
    public static implicit operator DateTime( AlrenoRFDateTime aValue )
    {
      return aValue._Value;
    }

    //
    // Return text representation of object.
    //
    public override string ToString()
    {
      return _Value.ToString();
    }

    //
    // Return formatted text representation of object.
    //
    //   aFormat        Format string per DateTime.ToString().
    //
    public string ToString( string aFormat )
    {
      return _Value.ToString( aFormat );
    }

    //
    // Copy DateTime to tar array as Alreno RF date time.
    //
    //   aValue         Date time.
    //   aArray         Target array.
    //   aOffset        Offset in target array.
    //
    public static void ToArray( DateTime aValue, byte[] aArray, int aOffset )
    {
      TimeSpan span = aValue - _AlrenoRFEra;
      uint SecondCount = (uint) span.TotalSeconds;

      aArray[ aOffset ]     = (byte) (SecondCount >> 24);
      aArray[ aOffset + 1 ] = (byte) (SecondCount >> 16 & 0xff);
      aArray[ aOffset + 2 ] = (byte) (SecondCount >>  8 & 0xff);
      aArray[ aOffset + 3 ] = (byte) (SecondCount       & 0xff);
    }
  }
}
