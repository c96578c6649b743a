namespace SelmeVia.Protocols.AlrenoRF
{
  //
  // Change the radio identification value.
  //
  public class AlrenoRFRemoteCommandChangeRadioID: AlrenoRFRemoteCommand
  {
    //
    // Create command.
    //
    //   aRadioID       The new radio identification value.
    //
    public AlrenoRFRemoteCommandChangeRadioID( uint aRadioID )
    {    
      _Data = new byte[ 5 ];

      _Data[ 0 ] = 53;
      _Data[ 1 ] = (byte)((aRadioID >> 24) & 0xff);
      _Data[ 2 ] = (byte)((aRadioID >> 16) & 0xff);
      _Data[ 3 ] = (byte)((aRadioID >>  8) & 0xff);
      _Data[ 4 ] = (byte)( aRadioID        & 0xff);
    }

    //
    // Create result from received telegram. 
    //
    //   aData          Telegram bytes.
    //   aOffset        Offset of command bytes in telegram.
    // 
    internal AlrenoRFRemoteCommandChangeRadioID( byte[] aData, int aOffset ) : base( aData, aOffset, 5 )
    {
    }
  }
}
