using System;

namespace SelmeVia.Protocols.AlrenoRF
{
  //
  // Receive test telegrams (repetition until end of RF-Quality-Control).
  //
  public class AlrenoRFRemoteCommandRecvTestTelegramsSequence: AlrenoRFRemoteCommand
  {
    //
    // Create command.
    //
    //   aBERRepetitionCount Count until a BER notification is sent.
    //   aClearBERStatistic  If true clear BER statistic.
    //   aPacketLength       0: 1 packet 1-100 Byte max. (random length)
    //                       1: 1 packet (with length and offsets as for setting an address)
    //                       2-5 packets with fixed length 1-30 Byte each.
    //   aTelegramCount      Telegram count, min. 16
    //   aBreak              Approximate break between telegrams in 10 s = 100 ms steps = 0-2550 ms (A)
    //   aBandSelector       Frequency band selector. Value 0 or 1
    //   aCarrierSelect      Carrier selection. Value 0..299
    //
    public AlrenoRFRemoteCommandRecvTestTelegramsSequence( byte aBERRepetitionCount, bool aClearBERStatistic, byte aPacketLength, byte aTelegramCount, byte aBreak, byte aBandSelector, ushort aCarrierSelect )
    {    
      byte _RepetitionCount = (byte) (aBERRepetitionCount & 0x7f);

      if ( aClearBERStatistic )
      {
        _RepetitionCount |= 0x80;
      }

      _Data = new byte[ 8 ];

      _Data[ 0 ] = 73;
      _Data[ 1 ] = _RepetitionCount;
      _Data[ 2 ] = aPacketLength;
      _Data[ 3 ] = aTelegramCount;
      _Data[ 4 ] = aBreak;
      _Data[ 5 ] = aBandSelector;
      _Data[ 6 ] = (byte) (aCarrierSelect >> 8 & 0xff);
      _Data[ 7 ] = (byte) (aCarrierSelect & 0xff);
    }

    //
    // Create result from received telegram. 
    //
    //   aData          Telegram bytes.
    //   aOffset        Offset of command bytes in telegram.
    // 
    internal AlrenoRFRemoteCommandRecvTestTelegramsSequence( byte[] aData, int aOffset ) : base( aData, aOffset, 8 )
    {
    }
  }
}
