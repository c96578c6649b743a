/*
 * Wraps a raw RSSI byte, convertible implicitly to and from byte, and shows it as a rounded
 * percentage of a raw full scale of 32.
 */
namespace SelmeVia.Protocols.Scout
{
	public struct ScoutRSSILevel
	{
		public const byte MinValue = 0;		
		public const byte MaxValue = 47;
		private const byte FullValue = 32;
		
		#region Private
				
		private byte _Value;
		
		#endregion
		
		#region Properties

		public int InPercents
		{
			get
			{
				byte value = _Value;
				// Values above 32, up to MaxValue 47 and beyond, clamp so the result is 100 %.
				if (value > FullValue)
				{
					value = FullValue;
				}
				// Adding 16 rounds to nearest: raw 10 gives (1000 + 16) / 32 = 31.
				return (value*100 + FullValue/2)/FullValue;
			} 
		}
		
		#endregion
		
		#region Methods
		
		public override string ToString()
		{
			return InPercents.ToString() + " %";
		}
		
		#endregion
		
		#region Constructors

		private ScoutRSSILevel(byte aValue)
		{
			_Value = aValue;
		}

		#endregion
		
		#region Conversion
		
		public static implicit operator byte(ScoutRSSILevel aValue)
		{
			return aValue._Value; 
		}
		
		public static implicit operator ScoutRSSILevel(byte aValue)
		{
			return new ScoutRSSILevel(aValue);
		}
		
		#endregion
	}
}
