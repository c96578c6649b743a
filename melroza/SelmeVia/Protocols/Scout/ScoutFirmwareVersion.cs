/*
 * Holds a firmware version as two bytes shown as HI.LO, so bytes 3 and 12 give "3.12".
 */
namespace SelmeVia.Protocols.Scout
{
	/// <summary>
	/// Структура, представляющая версию прошивки.
	/// </summary>
	public struct ScoutFirmwareVersion
	{
		public byte HI;
		public byte LO;

		public ScoutFirmwareVersion(byte aHI, byte aLO)
		{
			HI = aHI;
			LO = aLO;
		}
		
		public override string ToString()
		{
			return HI.ToString() + '.' + LO.ToString();
		}
	}
}
