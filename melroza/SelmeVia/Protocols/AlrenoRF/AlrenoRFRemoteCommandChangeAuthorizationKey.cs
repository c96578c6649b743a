namespace SelmeVia.Protocols.AlrenoRF
{
  //
  // Change an authorization key.
  //
  public class AlrenoRFRemoteCommandChangeAuthorizationKey: AlrenoRFRemoteCommand
  {
    //
    // Create command.
    //
    //   aAuthorizationLevel Authorization level.
    //   aAuthorizationKey New authorization key.
    //
    public AlrenoRFRemoteCommandChangeAuthorizationKey( Authorization aAuthorizationLevel, uint aAuthorizationKey )
    {    
      _Data = new byte[ 6 ];

      _Data[ 0 ] = 66;
      _Data[ 1 ] = (byte) aAuthorizationLevel;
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
    internal AlrenoRFRemoteCommandChangeAuthorizationKey( byte[] aData, int aOffset ) : base( aData, aOffset, 6 )
    {
    }
  }
}
