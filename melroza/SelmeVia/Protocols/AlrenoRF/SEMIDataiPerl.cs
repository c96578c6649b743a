/*
 * Decodes one meter type's block of radio data by reading fixed byte offsets in the byte array
 * held by the base class. The position constants say where each field starts. The properties turn
 * those bytes into flow values, unit and status codes, alarm and parameter flags, time spans, log
 * descriptors, the meter's clock and a text field. Multi-byte integers built here are big-endian,
 * while words, time spans and strings are decoded by helper types given the array and an offset.
 * The last two time-span fields are only read when the array is long enough, and are otherwise a
 * zero span.
 */
using System;

namespace SelmeVia.Protocols.AlrenoRF
{
	public class SEMIDataiPerl : SEMIData
	{
		#region Data - Positions
		/// <summary>
		/// Byte offsets into _Data; from 16 to 50 they step by two, one slot per time-span or log
		/// field.
		/// </summary>
		public const int iUnits = 9;
		public const int iMBusStatus = 10;
		public const int iMBusTransmissionInterval = 11;
		public const int iAlarmActiveInformation = 13;
		public const int iLeakageDetectionParams = 14;
		public const int iBrokenPipeDetectionParams = 15;
		public const int iBatteryRemaining = 16;
		public const int iBatteryEndDetected = 18;
		public const int iMaximumFlow = 20;
		public const int iTimeOfMaximumFlow = 22;
		public const int iBatteryLowDetected = 24;
		public const int iLeakStart = 26;
		public const int iLeakEnd = 28;
		public const int iMagneticTamperStart = 30;
		public const int iMagneticTamperEnd = 32;
		public const int iAirInServiceStart = 34;
		public const int iAirInServiceEnd = 36;
		public const int iBackflowStart = 38;
		public const int iBackflowEnd = 40;
		public const int iBrokenPipeStart = 42;
		public const int iBrokenPipeEnd = 44;
		public const int iLogContent = 46;
		public const int iLoggingInterval = 48;

		public const int iFixedDateReadingContent = 50;
		public const int iDayOfTheMonth = 52;
		public const int iActualDateAndTime = 53;
		public const int iHistoricalErrorLimit = 57;
		public const int iCustomerSpecificText = 58;
		public const int iTimeOfFDRReset = 67;
		public const int iTimeOfLogReset = 69;

		/// <summary>
		/// Equals iTimeOfLogReset + 2 = 71, the length up to and including the log-reset slot.
		/// </summary>
		public const int DataSize = 71;
		#endregion//Data-Positions - positions of fields in the SIRT.Data

		#region Internal Properties
		#region gets from base-data-array
		public override int CurrentFlow
		{
			get
			{
				// The word at offset 3, returned without the signed cast that MaximumFlow applies.
				return SIRT.GetWord(_Data,3);
			}
		}
		#region units
		public override AlrenoRFUnit Units
		{
			get
			{
				return (AlrenoRFUnit)_Data[iUnits];
			}
		}
		#endregion

		#region mbus parameters
		public override WMBusMode MBusStatus
		{
			get
			{
				return (WMBusMode)_Data[SEMIDataiPerl.iMBusStatus];
			}
		}
		public override int MBusTransmissionInterval
		{
			get
			{
				// Big-endian 16-bit value: the bytes 0x01 0x2C at offsets 11 and 12 give 300.
				return (_Data[SEMIDataiPerl.iMBusTransmissionInterval] << 8) | _Data[SEMIDataiPerl.iMBusTransmissionInterval +1];
			}
		}
		#endregion
		#region alarms flags
		public override AlrenoRFAlarmFlag AlarmActiveInformation
		{
			get
			{
				return (AlrenoRFAlarmFlag)_Data[SEMIDataiPerl.iAlarmActiveInformation];
			}
		}
		#endregion

		#region leakage detection params
		public override AlrenoRFLeakageParameter LeakageDetectionParams
		{
			get
			{
				return (AlrenoRFLeakageParameter)_Data[SEMIDataiPerl.iLeakageDetectionParams];
			}
		}
		#endregion

		#region broken pipe detection params
		public override AlrenoRFBrokenPipeParameter BrokenPipeDetectionParams
		{
			get
			{
				return (AlrenoRFBrokenPipeParameter)_Data[SEMIDataiPerl.iBrokenPipeDetectionParams];
			}
		}
		#endregion
		#region timestamps
		public override AlrenoRFTimeSpan BatteryRemaining
		{
			get
			{
				return new AlrenoRFTimeSpan(_Data,SEMIDataiPerl.iBatteryRemaining);
			}
		}
		#endregion
		#region timestamps
		public override AlrenoRFTimeSpan BatteryEndDetected
		{
			get
			{
				return new AlrenoRFTimeSpan(_Data,SEMIDataiPerl.iBatteryEndDetected);
			}
		}
		#endregion
		#region integer-values
		public override int MaximumFlow
		{
			get
			{
				// The Int16 cast reads the word as signed, so 0xFFFE becomes -2.
				return (Int16)SIRT.GetWord(_Data, SEMIDataiPerl.iMaximumFlow);
			}
		}
		public override double ResultingMaximumFlow
		{
			get
			{
				// Scales the raw maximum flow by the multiplier of the unit code at byte 9.
				return MaximumFlow * Units.Multiplier;
			}
		}
		#endregion
		public override AlrenoRFTimeSpan TimeOfMaximumFlow
		{
			get
			{
				return new AlrenoRFTimeSpan(_Data,SEMIDataiPerl.iTimeOfMaximumFlow);
			}
		}
		#region timestamps
		public override AlrenoRFTimeSpan BatteryLowDetected
		{
			get
			{
				return new AlrenoRFTimeSpan(_Data,SEMIDataiPerl.iBatteryLowDetected);
			}
		}
		public override AlrenoRFTimeSpan LeakStart
		{
			get
			{
				return new AlrenoRFTimeSpan(_Data,SEMIDataiPerl.iLeakStart);
			}
		}
		public override AlrenoRFTimeSpan LeakEnd
		{
			get
			{
				return new AlrenoRFTimeSpan(_Data,SEMIDataiPerl.iLeakEnd);
			}
		}
		public override AlrenoRFTimeSpan MagneticTamperStart
		{
			get
			{
				return new AlrenoRFTimeSpan(_Data,SEMIDataiPerl.iMagneticTamperStart);
			}
		}
		public override AlrenoRFTimeSpan MagneticTamperEnd
		{
			get
			{
				return new AlrenoRFTimeSpan(_Data,SEMIDataiPerl.iMagneticTamperEnd);
			}
		}
		public AlrenoRFTimeSpan AirInServiceStart
		{
			get
			{
				return new AlrenoRFTimeSpan(_Data,SEMIDataiPerl.iAirInServiceStart);
			}
		}
		public AlrenoRFTimeSpan AirInServiceEnd
		{
			get
			{
				return new AlrenoRFTimeSpan(_Data,SEMIDataiPerl.iAirInServiceEnd);
			}
		}
		public override AlrenoRFTimeSpan BackflowStart
		{
			get
			{
				return new AlrenoRFTimeSpan(_Data,SEMIDataiPerl.iBackflowStart);
			}
		}
		public override AlrenoRFTimeSpan BackflowEnd
		{
			get
			{
				return new AlrenoRFTimeSpan(_Data,SEMIDataiPerl.iBackflowEnd);
			}
		}

		public override AlrenoRFTimeSpan BrokenPipeStart
		{
			get
			{
				return new AlrenoRFTimeSpan(_Data,SEMIDataiPerl.iBrokenPipeStart);
			}
		}
		public override AlrenoRFTimeSpan BrokenPipeEnd
		{
			get
			{
				return new AlrenoRFTimeSpan(_Data,SEMIDataiPerl.iBrokenPipeEnd);
			}
		}
		#endregion

		#region log content and interval
		public override AlrenoRFLogContent LogContent
		{
			get
			{
				return new AlrenoRFLogContent(_Data,SEMIDataiPerl.iLogContent);
			}
		}
		public override int LoggingInterval
		{
			get
			{
				// Same big-endian layout as the transmission interval, over bytes 48 and 49.
				return (_Data[SEMIDataiPerl.iLoggingInterval] << 8) | _Data[SEMIDataiPerl.iLoggingInterval +1];
			}
		}
		#endregion

		#region fixed date reading and dat of the month
		public override AlrenoRFLogContent FixedDateReadingContent
		{
			get
			{
				return new AlrenoRFLogContent(_Data,SEMIDataiPerl.iFixedDateReadingContent);
			}
		}
		public int DayOfTheMonth
		{
			get
			{
				// A single byte at offset 52, between the fixed-date content and the clock.
				return _Data[SEMIDataiPerl.iDayOfTheMonth];
			}
		}
		#endregion

		#region datetime
		public override System.DateTime ActualDateAndTime
		{
			get
			{
				// The four bytes at 53 to 56, most significant first, count seconds from the start
				// of 2000 as built below. For example, 00 01 51 80 is 86400 and gives one day
				// after that base. A first byte of 0x80 or more makes the int negative, and the
				// result falls before the base.
				int sec = (_Data[SEMIDataiPerl.iActualDateAndTime] << 24)
					| (_Data[SEMIDataiPerl.iActualDateAndTime + 1] << 16) 
					| (_Data[SEMIDataiPerl.iActualDateAndTime + 2] << 8 )
					| (_Data[SEMIDataiPerl.iActualDateAndTime + 3] );
				return new DateTime(2000,1,1).AddSeconds(sec);
			}
		}
		#endregion
		#region Integers
		public override int HistoricalErrorLimit
		{
			get
			{
				// A single byte at offset 57, right after the four clock bytes.
				return _Data[iHistoricalErrorLimit];
			}
		}
		public override string CustomerSpecificText
		{
			get
			{
				// A leading zero byte means no text. Otherwise nine bytes from offset 58, up to
				// 66, are handed to GetSafeString.
				if (_Data[iCustomerSpecificText] == 0x00) 
					return "";
				return SIRTTelegram.GetSafeString(_Data, SEMIDataiPerl.iCustomerSpecificText, 9);
			}
		}
		#endregion
		#region timestamps
		public override AlrenoRFTimeSpan TimeOfFDRReset
		{
			get
			{
				// Arrays shorter than DataSize give a zero span without reading offset 67.
				if (_Data.Length < SEMIDataiPerl.DataSize) 
					return new AlrenoRFTimeSpan(0);
				else
					return new AlrenoRFTimeSpan(_Data,SEMIDataiPerl.iTimeOfFDRReset);
			}
		}
		#endregion
		#endregion

		#region From SEMIData
		public override string CustomMeterID
		{
			get
			{
				// Same value as CustomerSpecificText, so it is empty when that field's first byte
				// is zero.
				return CustomerSpecificText;
			}
		}

		public override AlrenoRFTimeSpan TimeOfLogReset
		{
			get
			{
				// This check requires DataSize + 2 = 73 bytes, two more than TimeOfFDRReset needs;
				// shorter arrays give a zero span.
				if(_Data.Length < SEMIDataiPerl.DataSize + 2)
					return new AlrenoRFTimeSpan(0);
				else
					return new AlrenoRFTimeSpan(_Data,iTimeOfLogReset);
			}
		}
		#endregion

		#endregion

		/// <summary>
		/// All arguments go straight to the base constructor; being internal, it can only be called
		/// from code in this assembly.
		/// </summary>
		internal SEMIDataiPerl(byte[] aData, int aOffset, int aSize) : base(aData, aOffset, aSize)
		{
		}
	}
}
