/*
 * Wraps one byte of device settings and reads two flags from it, bit 0 as the backflow detection
 * method and bit 3 as bubble-up management; the implicit byte conversions pass the whole byte,
 * other bits included, through unchanged.
 */
namespace SelmeVia.Protocols.Scout
{
	public struct ScoutExtendedOperationMode
	{
		private byte _Data;

		#region Properties

		public ScoutBackFlowDetectionMethod BackflowDetectionMethod
		{
			// Only bit 0 is kept, so the enum cast sees 0 or 1.
			get { return (ScoutBackFlowDetectionMethod)(_Data & 0x01); }
		}

		public bool BubbleUpManagement
		{
			get { return (_Data & 0x08) != 0; }
		}

		#endregion

		#region Constructors

		public ScoutExtendedOperationMode(byte aData)
		{
			_Data = aData;
		}

		#endregion

		#region Implicit Methods

		public static implicit operator byte(ScoutExtendedOperationMode aValue)
		{
			return aValue._Data;
		}

		public static implicit operator ScoutExtendedOperationMode(byte aValue)
		{
			return new ScoutExtendedOperationMode(aValue);
		}

		#endregion

		public override string ToString()
		{
			return @"ScoutBackFlowDetectionMethod = " + BackflowDetectionMethod.ToString() +
				@", BubbleUpManagement = " + BubbleUpManagement.ToString();
		}
	}
}
