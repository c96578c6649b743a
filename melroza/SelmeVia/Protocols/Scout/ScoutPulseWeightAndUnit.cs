/*
 * Packs a pulse weight into one byte: the low nibble is a divisor and the high nibble a ScoutUnit
 * code whose power of ten gives the numerator. Weight and Unit decode it into a number and its
 * unit text, while the decimal and string constructor maps a fixed set of weights back to a byte.
 * Implicit byte conversions move it in and out of parameter records.
 */
using System;

namespace SelmeVia.Protocols.Scout
{
	public struct ScoutPulseWeightAndUnit
	{
		public const byte UserDefined = 0xFF;
		private byte _Value;

		#region Properties

		public Int32 PulseWeightFraction
		{
			get { return _Value & 0x0F; }
			set { _Value = (byte)((_Value & 0xF0) | (value & 0x0F)); }
		}
		public ScoutUnit PulseUnit
		{
			get { return (ScoutUnit)(byte)(_Value >> 4); }
			set { _Value = (byte)((_Value & 0x0F) | ((byte)value << 4)); }
		}
		public decimal Weight
		{
			get
			{
				// The numerator is 10 raised to the code's step within its unit group, and codes 0
				// to 15 are all covered, so MaxValue is never reached from a nibble. For 0x44,
				// code 4 gives 10, divided by 4 gives 2.5, in litres per Unit.
				decimal tmp = decimal.MaxValue;
				ScoutUnit Unit = PulseUnit;
				if (Unit < ScoutUnit.Millilitre + 3)
					tmp = (decimal)System.Math.Pow(10, (byte)Unit);
				else if (Unit < ScoutUnit.Millilitre + 6)
					tmp = (decimal)System.Math.Pow(10, (byte)Unit - 3);
				else if (Unit < ScoutUnit.Millilitre + 8)
					tmp = (decimal)System.Math.Pow(10, (byte)Unit - 6);
				else if (Unit < ScoutUnit.KiloWattHour + 3)
					tmp = (decimal)System.Math.Pow(10, (byte)Unit - (byte)ScoutUnit.KiloWattHour);
				else if (Unit < ScoutUnit.MegaWattHour + 1)
					tmp = (decimal)System.Math.Pow(10, (byte)Unit - (byte)ScoutUnit.MegaWattHour);
				else if (Unit < ScoutUnit.MegaJoule + 3)
					tmp = (decimal)System.Math.Pow(10, (byte)Unit - (byte)ScoutUnit.MegaJoule);
				else if (Unit == ScoutUnit.GigaJoule)
					tmp = 1;
				// A zero fraction nibble makes this decimal division throw DivideByZeroException.
				return tmp / PulseWeightFraction;
			}
		}
		public string Unit
		{
			get
			{
				// Group bounds match those in Weight, so the number there is in this unit.
				byte Unit = (byte)PulseUnit;
				if (Unit < 3)
					return "ml";
				if (Unit < 6)
					return "l";
				if (Unit < 8)
					return "m3";
				if (Unit < 11)
					return "kWh";
				if (Unit < 12)
					return "MWh";
				if (Unit < 15)
					return "MJ";
				if (Unit == 15)
					return "GJ";
				return "";
			}
		}

		#endregion

		#region Implicit Methods

		public ScoutPulseWeightAndUnit(byte aValue)
		{
			_Value = aValue;
		}

		public static implicit operator byte(ScoutPulseWeightAndUnit aValue)
		{
			return aValue._Value;
		}

		public static implicit operator ScoutPulseWeightAndUnit(byte aValue)
		{
			return new ScoutPulseWeightAndUnit(aValue);
		}

		// creates an instance using frame value
		public ScoutPulseWeightAndUnit(Int32 aPulseWeightFraction, ScoutUnit aPulseUnit)
		{
			// Fraction is masked to four bits; unit codes above 15 lose their high bits in the
			// byte cast.
			_Value = (byte)((aPulseWeightFraction & 0x0F) | ((byte)aPulseUnit << 4));
		}

		// creates an instance using NON-DERIVED values
		public ScoutPulseWeightAndUnit(decimal aPulseWeight, string aUnit)
		{
			// Only the listed weight and unit pairs set a non-zero fraction, always 1 or 4;
			// decimal equality ignores scale, so 1 and 1.0 both match.
			byte Fraction = 0;
			byte Unit = 0;

			switch(aUnit)
			{
				case "l":
					if (aPulseWeight == (decimal)0.25)
					{
						Unit = 3;
						Fraction = 4;
					}
					else if (aPulseWeight == (decimal)1.0)
					{
						Unit = 3;
						Fraction = 1;
					}
					else if (aPulseWeight == (decimal)2.5)
					{
						Unit = 4;
						Fraction = 4;
					}
					else if (aPulseWeight == (decimal)10)
					{
						Unit = 4;
						Fraction = 1;
					}
					else if (aPulseWeight == (decimal)25)
					{
						Unit = 5;
						Fraction = 4;
					}
					else if (aPulseWeight == (decimal)100)
					{
						Unit = 5;
						Fraction = 1;
					}
					else if (aPulseWeight == (decimal)250)
					{
						// 250 l is stored as code 6 with fraction 4, so it reads back as 0.25 m3.
						Unit = 6;
						Fraction = 4;
					}
					break;

				case "m3":
				// Both spellings of cubic metre are accepted.
				case "m³":
					if (aPulseWeight == (decimal)0.25)
					{
						Unit = 6;
						Fraction = 4;
					}
					else if (aPulseWeight == (decimal)1.0)
					{
						Unit = 6;
						Fraction = 1;
					}
					else if (aPulseWeight == (decimal)2.5)
					{
						Unit = 7;
						Fraction = 4;
					}
					else if (aPulseWeight == (decimal)10)
					{
						Unit = 7;
						Fraction = 1;
					}
					break;

				case "kWh":
					if (aPulseWeight == (decimal)1)
					{
						Unit = 8;
						Fraction = 1;
					}
					else if (aPulseWeight == (decimal)10.0)
					{
						Unit = 9;
						Fraction = 1;
					}
					else if (aPulseWeight == (decimal)100.0)
					{
						Unit = 10;
						Fraction = 1;
					}
					break;

				case "MWh":
					if (aPulseWeight == (decimal)1.0)
					{
						Unit = 11;
						Fraction = 1;
					}
					break;

				case "MJ":
					if (aPulseWeight == (decimal)1.0)
					{
						Unit = 12;
						Fraction = 1;
					}
					else if (aPulseWeight == (decimal)10.0)
					{
						Unit = 13;
						Fraction = 1;
					}
					else if (aPulseWeight == (decimal)100.0)
					{
						Unit = 14;
						Fraction = 1;
					}
					break;

				case "GJ":
					if (aPulseWeight == (decimal)1.0)
					{
						Unit = 15;
						Fraction = 1;
					}
					break;
			}

			// A fraction still at 0 means the pair matched nothing, an unknown unit string
			// included.
			if (Fraction == 0)
				throw(new ScoutException(ScoutExceptionKind.InvalidPulseWeight, "Specified pulse weight is not valid"));

			_Value = (byte)((Fraction & 0x0F) | (Unit << 4));
		}

		#endregion
	}
}
