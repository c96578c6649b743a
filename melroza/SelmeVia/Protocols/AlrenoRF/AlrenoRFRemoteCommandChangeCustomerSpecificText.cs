namespace SelmeVia.Protocols.AlrenoRF
{
  //
  // Change the customer specific string.
  //
  public class AlrenoRFRemoteCommandChangeCustomerSpecificText: AlrenoRFRemoteCommand
  {
    //
    // Create command.
    //
    //   aText          Text (8 bytes).
    //
    public AlrenoRFRemoteCommandChangeCustomerSpecificText( string aText )
    {    
      _Data = new byte[ 10 ];

      _Data[ 0 ] = 80;

      SIRTTelegram.PutString( aText, _Data, 1, 9 );
    }

    //
    // Create result from received telegram. 
    //
    //   aData          Telegram bytes.
    //   aOffset        Offset of command bytes in telegram.
    // 
    internal AlrenoRFRemoteCommandChangeCustomerSpecificText( byte[] aData, int aOffset ) : base( aData, aOffset, 10 )
    {
    }

    //
    // Get string value.
    //
    public string Value
    {
      get
      {
        return SIRT.GetString( _Data, 1, 9 );
      }
    }
  }
}
