namespace SelmeVia.Protocols.AlrenoRF
{
  //
  // Send a test pattern.
  //
  public class AlrenoRFRemoteCommandSendTestPattern: AlrenoRFRemoteCommand
  {
    //
    // Create command.
    //
    //   aPseudoNoise   If true output of random bytes.
    //   aSweep         If true walk through channels.
    //   aPowerLevel    Transmitter power level TxP0..TxP3, value 0 (= lowest) to 3
    //   aBandWidth     Transmitter band width. Value 1 or 2
    //   aBandSelector  Frequency band selector. Value 0 or 1
    //   aCarrierSelect Carrier index. Value 0 to 299
    //   aReserved      Reserved. Must be 0.
    //
    public AlrenoRFRemoteCommandSendTestPattern( bool aPseudoNoise, bool aSweep, byte aPowerLevel, byte aBandWidth, byte aBandSelector, ushort aCarrierSelect, byte aReserved )
    {    
      byte _PowerLevel = (byte) (aPowerLevel & 7);

      if ( aPseudoNoise )
      {
        _PowerLevel |= 0x80;
      }

      if ( aSweep )
      {
        _PowerLevel |= 0x40;
      }

      _Data = new byte[ 7 ];

      _Data[ 0 ] = 68;                              // Command code
      _Data[ 1 ] = _PowerLevel;
      _Data[ 2 ] = aBandWidth;
      _Data[ 3 ] = aBandSelector;
      _Data[ 4 ] = (byte) (aCarrierSelect >> 8 & 0xff);
      _Data[ 5 ] = (byte) (aCarrierSelect & 0xff);
      _Data[ 6 ] = aReserved;
    }

    //
    // Create result from received telegram. 
    //
    //   aData          Telegram bytes.
    //   aOffset        Offset of command bytes in telegram.
    // 
    internal AlrenoRFRemoteCommandSendTestPattern( byte[] aData, int aOffset ) : base( aData, aOffset, 7 )
    {
    }
  }
}
