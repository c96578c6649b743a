/*
 * Wraps the operation-mode byte: bits 0 and 1 hold the input count minus one, bits 2 and 3 the
 * data-logging mode, and bits 4 to 7 four detection flags. Each setter changes only its own bits,
 * and implicit byte conversions pass the whole byte to and from ScoutInternalParameter.
 */
namespace SelmeVia.Protocols.Scout
{
	public struct ScoutOperationMode
	{
		public const byte WireCutBit				= 0x10;
		public const byte ResidualLeakBit		= 0x20;
		public const byte ExtremeLeakBit			= 0x40;
		public const byte ReadFaultBit				= 0x80;
		public const byte DataLoggingBits		= 0x0C;
		public const byte InputBits					= 0x03;
		private byte _Data;

		#region Properties

		public bool ReadFaultDetection
		{
			get { return (_Data & ReadFaultBit) != 0; }
			// The ~ operator promotes the byte constant to int, so the masked result is cast back
			// to byte.
			set { if (value) _Data |= ReadFaultBit; 
						else _Data = (byte)(_Data & ~ReadFaultBit); }
		}

		public bool ExtremeLeakDetection
		{
			get { return (_Data & ExtremeLeakBit) != 0; }
			set { if (value) _Data |= ExtremeLeakBit; 
				else _Data = (byte)(_Data & ~ExtremeLeakBit); }
		}

		public bool ResidualLeakDetection
		{
			get { return (_Data & ResidualLeakBit) != 0; }
			set { if (value) _Data |= ResidualLeakBit; 
				else _Data = (byte)(_Data & ~ResidualLeakBit); }
		}

		public bool WireCutDetection
		{
			get { return (_Data & WireCutBit) != 0; }
			set { if (value) _Data |= WireCutBit; 
				else _Data = (byte)(_Data & ~WireCutBit); }
		}

		public ScoutDatalogging Datalogging
		{
			get { return (ScoutDatalogging)((_Data & DataLoggingBits) >> 2); }
			// Clears bits 2 and 3, then shifts the mode into them, leaving the other bits as they
			// were.
			set { _Data = (byte)((_Data & ~DataLoggingBits) | ((int)value << 2)); }
		}

		public int InputCount
		{
			// Two bits give 1 to 4 inputs: 0x03 reads as 4.
			get { return (_Data & InputBits) + 1; }
			// Subtracts 1 and masks to two bits, so 5 is stored as 1 input and 0 as 4.
			set { _Data = (byte)((_Data & ~InputBits) | ((value - 1) & InputBits)); }
		}

		#endregion

		#region Constructors

		public ScoutOperationMode(byte aData)
		{
			this._Data = aData;
		}

		public override string ToString()
		{
			string Result = this.InputCount.ToString();
			if (this.InputCount == 1) Result += " Input"; else Result += " Inputs";
			Result += @", Datalogging ";
			// No default branch: a mode outside the four listed appends nothing after the
			// Datalogging label.
			switch (this.Datalogging)
			{
				case ScoutDatalogging.Deactivated:
					Result += @"deactivated";
					break;
				case ScoutDatalogging.ByTimeSteps:
					Result += @"by time steps";
					break;
				case ScoutDatalogging.OnceAWeek:
					Result += @"once a week";
					break;
				case ScoutDatalogging.OnceAMonth:
					Result += @"once a month";
					break;
			}
			if (this.WireCutDetection) Result += @", WireCut detection ON";
			if (this.ResidualLeakDetection) Result += @", Residual bitLeak detection ON";
			if (this.ExtremeLeakDetection) Result += @", Extreme bitLeak detection ON";
			if (this.ReadFaultDetection) Result += @", Read Fault detection ON";

			return Result;
		}
		#endregion

		#region Implicit Methods
		public static implicit operator byte(ScoutOperationMode aValue)
		{
			return aValue._Data;
		}

		public static implicit operator ScoutOperationMode(byte aValue)
		{
			return new ScoutOperationMode(aValue);
		}
		#endregion
	}
}
