/*
 * Alert telegram that only passes its arguments through to SIRTTelegram.
 */
namespace SelmeVia.Protocols.AlrenoRF
{
	public class SIRTTelegramAlert : SIRTTelegram
	{
		public SIRTTelegramAlert(byte aParam, byte[] aData) : base(aParam, aData)
		{
		}
	}
}
