using System;

namespace SelmeVia.Protocols.AlrenoRF
{
  //
  // Change the 16-byte encryption key.
  //
  public class AlrenoRFRemoteCommandChangeEncryptionKey: AlrenoRFRemoteCommand
  {
    //
    // Create command.
    //
    //   aEncryptionKey 16 byte array.
    //
    public AlrenoRFRemoteCommandChangeEncryptionKey( byte[] aEncryptionKey )
    {    
      _Data = new byte[ 17 ];

      _Data[ 0 ] = 108;

      Array.Copy( aEncryptionKey, 0, _Data, 1, 16 );
    }

    //
    // Create result from received telegram. 
    //
    //   aData          Telegram bytes.
    //   aOffset        Offset of command bytes in telegram.
    // 
    internal AlrenoRFRemoteCommandChangeEncryptionKey( byte[] aData, int aOffset ) : base( aData, aOffset, 17 )
    {
    }
  }
}
