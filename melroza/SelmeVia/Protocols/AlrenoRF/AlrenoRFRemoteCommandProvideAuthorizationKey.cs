namespace SelmeVia.Protocols.AlrenoRF
{
  //
  // Provide an authorization key.
  //
  public class AlrenoRFRemoteCommandProvideAuthorizationKey: AlrenoRFRemoteCommand
  {
    //
    // Create command.
    //
    //   aAuthorizationLevel Authorization level.
    //   aAuthorizationKey Authorization key.
    //
    public AlrenoRFRemoteCommandProvideAuthorizationKey( byte aAuthorizationLevel, uint aAuthorizationKey )
    {    
      _Data = new byte[ 6 ];

      _Data[ 0 ] = 67;
      _Data[ 1 ] = aAuthorizationLevel;
      _Data[ 2 ] = (byte) ((aAuthorizationKey >> 24) & 0xff);
      _Data[ 3 ] = (byte) ((aAuthorizationKey >> 16) & 0xff);
      _Data[ 4 ] = (byte) ((aAuthorizationKey >>  8) & 0xff);
      _Data[ 5 ] = (byte)  (aAuthorizationKey        & 0xff);
    }

    //
    // Create result from received telegram. 
    //
    //   aData          Telegram bytes.
    //   aOffset        Offset of command bytes in telegram.
    // 
    internal AlrenoRFRemoteCommandProvideAuthorizationKey( byte[] aData, int aOffset ) : base( aData, aOffset, 6 )
    {
    }
  }
}
