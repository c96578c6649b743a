/*
 * Builds write-to-controller telegrams that carry one or two data bytes. The constructors set the
 * base fields directly, and _Param2 records the byte count, so it must equal the payload length.
 */
using System;

namespace SelmeVia.Protocols.AlrenoRF
{
    public class SIRTTelegramWriteToCtrl : SIRTTelegram
    {
        public SIRTTelegramWriteToCtrl(
            UInt32 aAddress,
            byte aValue
            )
        {
            _Command = SIRTCommand.WriteToCtrl;
            _Param1 = 0x00;
            // Byte count 1, matching the one-byte payload below.
            _Param2 = 0x01;
            _Address = aAddress;
            _Payload = new byte[1];
            _Payload[0] = aValue;
        }
        public SIRTTelegramWriteToCtrl(
            UInt32 aAddress,
            byte aValue1,
            byte aValue2
            )
        {
            _Command = SIRTCommand.WriteToCtrl;
            _Param1 = 0x00;
            // Byte count 2, matching the two-byte payload below.
            _Param2 = 0x02;
            _Address = aAddress;
            _Payload = new byte[2];
            _Payload[0] = aValue1;
            _Payload[1] = aValue2;
        }
    }
}
