using SelmeVia.Protocols.AlrenoRF;

namespace melroza
{
	/// <summary>
	/// Unit codes of an AlrenoRF meter (AlrenoRFUnit.Unit) by the names VelleriaProtocolAlrenoRF uses.
	/// </summary>
	public enum iPerlUnit
	{
		dNDm3 = AlrenoRFUnit.AcreFoot,
		dNDl = AlrenoRFUnit.Litre,
		dNDgal = AlrenoRFUnit.USGallon,
		dNDft3 = AlrenoRFUnit.CubicFoot,
		dNDELEkWh = AlrenoRFUnit.WattHour,
		dNDHEATkJ = AlrenoRFUnit.Joule,
		dNDffm3 = AlrenoRFUnit.ImperialGallon
	}
}
