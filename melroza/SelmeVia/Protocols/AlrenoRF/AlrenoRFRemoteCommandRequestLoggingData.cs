using System.Resources;

namespace SelmeVia.Protocols.AlrenoRF
{
  //
  // Request logging data.
  //
  public class AlrenoRFRemoteCommandRequestLoggingData: AlrenoRFRemoteCommand
  {
    //
    // Create command.
    //
    //   aStartIndex    Data record index.
    //   aTelegramCount Data record count (exclusive max: 13).
    //   aLogContent    Which value should logged to log record. 
    //
    public AlrenoRFRemoteCommandRequestLoggingData( int aStartIndex, byte aTelegramCount, AlrenoRFLogContent aLogContent )
    {    
      _Data = new byte[ 6 ];

      _Data[ 0 ] = 65;
      _Data[ 1 ] = (byte)(aStartIndex >> 8 & 0xff);
      _Data[ 2 ] = (byte)(aStartIndex & 0xff);
      _Data[ 3 ] = aTelegramCount;
      _Data[ 4 ] = (byte)((ushort) aLogContent >> 8 & 0xff);
      _Data[ 5 ] = (byte)((ushort) aLogContent      & 0xff);
    }

    //
    // Create result from received telegram. 
    //
    //   aData          Telegram bytes.
    //   aOffset        Offset of command bytes in telegram.
    // 
    internal AlrenoRFRemoteCommandRequestLoggingData( byte[] aData, int aOffset ) : base( aData, aOffset, 6 )
    {
    }
  }
}
