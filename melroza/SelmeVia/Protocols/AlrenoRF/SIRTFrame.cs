/*
 * Declares the callback type that hands a received SIRT telegram to subscribers.
 */
using System.Windows.Forms;
using SelmeVia;

namespace SelmeVia.Protocols.AlrenoRF
{
    public delegate void AlrenoRFTelegramReceived(SIRTTelegram aTelegram);
}
