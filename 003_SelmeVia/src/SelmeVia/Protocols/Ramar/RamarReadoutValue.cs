/*
 * Splits one 22-character readout record into a transponder ID, a flag byte and a value, and keeps
 * the raw record as Data.
 */
namespace SelmeVia.Protocols.Ramar
{
	public class RamarReadoutValue
	{
		public const byte MinibusCommunicationFailed = 128;

		private string _TransponderID;
		public string TransponderID
		{
			get { return _TransponderID; }
		}
		public int TransponderIDAsInt
		{
			// Parsed on every call, so leading zeros in the ID drop out.
			get { return int.Parse(_TransponderID); }
		}

		private byte _Flags;
		public byte Flags
		{
			get { return _Flags; }
		}//Flags

		private int _Value;
		public int Value
		{
			get { return _Value; }
		}//Value

		private string _Data;
		public string Data
		{
			get { return _Data; }
		}//Data

		public RamarReadoutValue(string aSource, int aOffset) : this(aSource.Substring(aOffset, 22))
		{
		}
		public RamarReadoutValue(string aSource)
		{
			// Fixed offsets: ID at 1-8, flags at 10-12, value at 14-21; characters 0, 9 and 13 are
			// not read.
			_TransponderID = aSource.Substring(1, 8);
			_Flags = byte.Parse(aSource.Substring(10, 3));
			_Value = int.Parse(aSource.Substring(14, 8));

			_Data = aSource;
		}
	}//RamarReadoutValue


}//SelmeVia.Protocols.Ramar
