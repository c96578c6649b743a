/*
 * Exposes the fields of a register debug record as read-only typed properties over the byte data
 * held by the DebugData base class. Each property reads at a fixed index from _Data. Single-byte
 * fields are read directly, and 16-bit and 32-bit fields go through SIRT.GetWord and
 * SIRT.GetDWord. Nothing is cached or checked, so every read reflects _Data at that moment.
 * Instances can only be created inside this assembly, through the internal constructor.
 */
using System;

namespace SelmeVia.Protocols.AlrenoRF
{
    public class DebugDataeRegister : DebugData
    {
        #region Constant

        /// <summary>
        /// These are indices into _Data, and the gaps between them match field widths. For example,
        /// iPCBID is 6 and the next used index is 10, which is four bytes for the GetDWord read.
        /// iBatteryVoltage is 11 with 13 next, which is two bytes for GetWord. No property here
        /// reads bytes 0 to 4.
        /// </summary>
        public const int iFactoryState = 5;
        public const int iPCBID = 6;
        public const int iTemperature = 10;
        public const int iBatteryVoltage = 11;
        public const int iWakeUpInterval = 13;
        public const int iPowerLevelAlrenoRF = 14;
        public const int iPowerLevelFlexNet = 15;
        public const int iFrequencyOffset = 16;
        public const int iRebootCount = 18;
        public const int iWatchdogCount = 19;
        /// <summary>
        /// iBatterySeconds, iVolumePerLEDPulse, iVolumePerPulse and iOffsetFactor each start four
        /// past the previous 32-bit field: 20, then 30, 34 and 38.
        /// </summary>
        public const int iBatterySeconds = 20;
        public const int iMeterSampleRate = 24;
        public const int iHistoryScale = 25;
        public const int iRegisterMode = 26;
        public const int iHistorySize = 27;
        public const int iFactoryCalibration = 28;
        public const int iMeterSize = 29;
        public const int iVolumePerLEDPulse = 30;
        public const int iVolumePerPulse = 34;
        public const int iOffsetFactor = 38;
        /// <summary>
        /// iOffsetTime is the highest index, so reading OffsetTime needs _Data to reach index 42.
        /// </summary>
        public const int iOffsetTime = 42;

        #endregion
        #region Properties

        /// <summary>
        /// Every property returns the stored value raw, with no scaling, sign handling or unit
        /// conversion applied.
        /// </summary>
        public byte FactoryState
        {
            get
            {
                return _Data[iFactoryState];
            }
        }

        public uint PCBID
        {
            get
            {
                return SIRT.GetDWord(_Data, iPCBID);
            }
        }

        /// <summary>
        /// Read as one unsigned byte, so the value is always in 0 to 255.
        /// </summary>
        public byte Temperature
        {
            get
            {
                return _Data[iTemperature];
            }
        }

        /// <summary>
        /// A two-byte read starting at 11, so it also covers byte 12, which has no property of its
        /// own.
        /// </summary>
        public UInt16 BatteryVoltage
        {
            get
            {
                return SIRT.GetWord(_Data, iBatteryVoltage);
            }
        }

        public byte WakeUpInterval
        {
            get
            {
                return _Data[iWakeUpInterval];
            }
        }

        public byte PowerLevelAlrenoRF
        {
            get
            {
                return _Data[iPowerLevelAlrenoRF];
            }
        }

        public byte PowerLevelFlexNet
        {
            get
            {
                return _Data[iPowerLevelFlexNet];
            }
        }

        /// <summary>
        /// Covers bytes 16 and 17. The next field, RebootCount, starts at 18.
        /// </summary>
        public UInt16 FrequencyOffset
        {
            get
            {
                return SIRT.GetWord(_Data, iFrequencyOffset);
            }
        }

        public byte RebootCount
        {
            get
            {
                return _Data[iRebootCount];
            }
        }

        public byte WatchdogCount
        {
            get
            {
                return _Data[iWatchdogCount];
            }
        }

        public uint BatterySeconds
        {
            get
            {
                return SIRT.GetDWord(_Data, iBatterySeconds);
            }
        }

        public byte MeterSampleRate
        {
            get
            {
                return _Data[iMeterSampleRate];
            }
        }

        public byte HistoryScale
        {
            get
            {
                return _Data[iHistoryScale];
            }
        }

        public byte RegisterMode
        {
            get
            {
                return _Data[iRegisterMode];
            }
        }

        public byte HistorySize
        {
            get
            {
                return _Data[iHistorySize];
            }
        }

        public byte FactoryCalibration
        {
            get
            {
                return _Data[iFactoryCalibration];
            }
        }

        public byte MeterSize
        {
            get
            {
                return _Data[iMeterSize];
            }
        }

        public uint VolumePerLEDPulse
        {
            get
            {
                return SIRT.GetDWord(_Data, iVolumePerLEDPulse);
            }
        }

        public uint VolumePerPulse
        {
            get
            {
                return SIRT.GetDWord(_Data, iVolumePerPulse);
            }
        }

        public uint OffsetFactor
        {
            get
            {
                return SIRT.GetDWord(_Data, iOffsetFactor);
            }
        }

        /// <summary>
        /// Read as a single byte, even though it sits right after the four-byte OffsetFactor at 38
        /// to 41.
        /// </summary>
        public byte OffsetTime
        {
            get
            {
                return _Data[iOffsetTime];
            }
        }

        #endregion
        #region Implementation

        /// <summary>
        /// Passes the buffer, offset and size unchanged to DebugData and does no checks of its own.
        /// </summary>
        internal DebugDataeRegister(byte[] aData, int aOffset, int aSize)
            : base(aData, aOffset, aSize)
        { }

        #endregion
    }
}
