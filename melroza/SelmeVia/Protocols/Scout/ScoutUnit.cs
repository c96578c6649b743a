/*
 * Holds a one-byte unit code with named constants for the base codes; each code between two
 * constants is a further power of ten. ToString turns the code into a quantity and unit name, and
 * since the constructor is private, values arrive through the implicit byte conversion.
 */
using System;

namespace SelmeVia.Protocols.Scout
{
	public struct ScoutUnit
	{
		public const byte Millilitre = 0;
		public const byte Centilitre = 1;
		public const byte Decilitre = 2;
		public const byte Litre = 3;
		public const byte Decalitre = 4;
		public const byte Hectolitre = 5;
		public const byte CubicMeter = 6;
		public const byte KiloWattHour = 8;
		public const byte MegaWattHour = 11;
		public const byte MegaJoule = 12;
		public const byte GigaJoule = 15;
		public const byte Unknown = 0xFF;
		private byte _Value;

		#region Implicit Methods

		private ScoutUnit(byte aValue)
		{
			_Value = aValue;
		}

		public static implicit operator byte(ScoutUnit aValue)
		{
			return aValue._Value;
		}

		public static implicit operator ScoutUnit(byte aValue)
		{
			return new ScoutUnit(aValue);
		}

		#endregion

		public override string ToString()
		{
			// Codes 0 to 2 print 1, 10 and 100 Millilitre; 7 prints 10 Cubic Meter.
			if (_Value < Millilitre + 3) {
				double tmp = Math.Pow(10, (double)_Value); 
				return tmp.ToString() + " Millilitre";
			}
			if (_Value < Millilitre + 6) {
				double tmp = Math.Pow(10, (double)(_Value - 3)); 
				return tmp.ToString() + " Litre";
			}
			if (_Value < Millilitre + 8) {
				double tmp = Math.Pow(10, (double)(_Value - 6)); 
				return tmp.ToString() + " Cubic Meter";
			}
			if (_Value < KiloWattHour + 3) {
				double tmp = Math.Pow(10, (double)(_Value - KiloWattHour)); 
				return tmp.ToString() + " kWh";
			}
			if (_Value < MegaWattHour + 1) {
				double tmp = Math.Pow(10, (double)(_Value - MegaWattHour)); 
				return tmp.ToString() + " MWh";
			}
			if (_Value < MegaJoule + 3) {
				double tmp = Math.Pow(10, (double)(_Value - MegaJoule)); 
				return tmp.ToString() + " MJ";
			}
			if (_Value == GigaJoule)
				return "1 GJ";
			// Codes 16 and above, Unknown (0xFF) included, end up here.
			return "Unknown";
		}		
	}
}
