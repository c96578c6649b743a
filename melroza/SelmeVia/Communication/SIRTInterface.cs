/*
 * Wraps an interface name string with implicit conversions to and from string; None is null, so a
 * default instance converts to the same value as None.
 */
namespace SelmeVia.Communication
{
	public struct SIRTInterface
	{
		public const string None = null;
		public const string USB = "USB";
		public const string Bluetooth = "Bluetooth";

		private string _Value;

		private SIRTInterface(string aValue)
		{
			_Value = aValue;
		}

		public static implicit operator string(SIRTInterface aValue)
		{
			return aValue._Value;
		}

		public static implicit operator SIRTInterface(string aValue)
		{
			return new SIRTInterface(aValue);
		}

		public override string ToString()
		{
			return _Value;
		}
	}
}
