/*
 * Builds a read-from-controller telegram by passing 0x00 as the first parameter and the requested
 * length as the second to the base constructor.
 */
using System;

namespace SelmeVia.Protocols.AlrenoRF
{
    public class SIRTTelegramReadFromCtrl : SIRTTelegram
    {
        public SIRTTelegramReadFromCtrl(byte aRequestedLength, UInt32 aCtrlAddress)
            : base(
                SIRTCommand.ReadFromCtrl,
                0x00,
                aRequestedLength,
                aCtrlAddress
                )
        {
        }
    }
}
