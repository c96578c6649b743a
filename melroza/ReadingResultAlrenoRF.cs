/*
 * Holds and interprets one AlrenoRF radio readout: the module address, a raw meter index, the raw
 * telegram bytes and any data-logger telegrams. decodeReadout and encodeReadout move these through
 * a BinFile under the same element IDs, and decoding passes the parsed BUP telegram on to
 * VelleriaProtocolAlrenoRF.ProcessReadout. Shown values are derived lazily: pulse weight, pulse
 * unit and meter ID come from the configuration string stored for the address, with fixed
 * defaults, and GetValue scales and converts the index. Several getters cache into backing fields,
 * so the RawData and LoggerTelegrams setters and Clear reset the caches that depend on them.
 * LoggerValue and AlrenoRFLoggerData are small helpers over logger data.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Collections.Generic;

using SelmeVia;
using SelmeVia.Protocols.AlrenoRF;

namespace melroza
{
    /// <summary>
    /// AlrenoRF readout result
    /// </summary>
    public class ReadingResultAlrenoRF : ReadingResult
    {
        /// <summary>
        /// Sentinel for an unknown index; GetValue turns it into NaN, and the text output shows it
        /// as the unknown label.
        /// </summary>
        public const uint NoIndex = 0xffffffff;

        /// <summary>
        /// Resource texts are fetched on each access rather than stored in fields.
        /// </summary>
        private static string rsError { get { return Resources.ReadingResultScout_Error; } }
        public  static string rsAddress { get { return Resources.ReadingResultScout_Address; } }
        public  static string rsModuleType { get { return Resources.ReadingResultScout_ModuleType; } }
        public  static string rsMeterID { get { return Resources.ReadingResultScout_MeterID; } }
        private static string rsRSSILevel { get { return Resources.ReadingResultScout_RSSILevel; } }
        private static string rsIndex { get { return Resources.ReadingResultScout_Index; } }
        public  static string rsMeterType { get { return Resources.ReadingResultScout_MeterType; } }
        private static string rsValue { get { return Resources.ReadingResultScout_Value; } }
        private static string rsUnknown { get { return Resources.ReadingResultScout_Unknown; } }
        private static string rsConnectedMeter { get { return Resources.ReadingResultScout_ConnectedMeter; } }
        private static string rsBackwardIndex { get { return Resources.EventScout_BackwardIndex; } }
        private static string rsStoredValues { get { return Resources.ReadingResultScout_LogValues; } }

        /// <summary>
        /// Width to which each label is padded in GetFullReadoutInfo, so the values line up in one
        /// column.
        /// </summary>
        private const int defaultColWidth = 20; 

        internal uint _Index = 0xffffffff;
        /// <summary>
        /// NaN means not yet loaded; the PulseWeight getter fills it from the configuration or sets
        /// it to 1.
        /// </summary>
        internal double _PulseWeight = double.NaN;
        /// <summary>
        /// Cached result of GetValue(_BackwardIndex); NaN until BackwardVolume first computes it.
        /// </summary>
        private double _BackwardVolume = double.NaN;

        public ReadingResultAlrenoRF()
        {
        }

        /// <summary>
        /// Only address and key are set here; the configuration string is loaded later, on first
        /// use, by address.
        /// </summary>
        public ReadingResultAlrenoRF(AlrenoRFAddress aAddress, byte[] aEncryptionKey)
        {
            _Address = aAddress;
            _EncryptionKey = aEncryptionKey;
        }

        private static ReadingManagerAlrenoRF _ReadingManager;
        private static ReadingManagerAlrenoRF ReadingManager
        {
            get
            {
                // Lazily cached reference to the AlrenoRF reading manager; it is fetched again as
                // long as it is still null.
                if (_ReadingManager == null)
                {
                    _ReadingManager = DataManager.Instance.ReadingManagers.AlrenoRF;
                }
                return _ReadingManager;
            }
        }

        private ConfigStr _ConfigStr;
        internal ConfigStr ConfigStr
        {
            get
            {
                // Loaded once per address. Address 0 means no address, so nothing is looked up,
                // and a null result is looked up again on the next access.
                if (_ConfigStr == null && _Address != 0)
                {
                    // The fully qualified melroza.ReadingManager names the static class and its
                    // GetConfigByAddress, not this type's private ReadingManager property, which
                    // is passed as the first argument.
                    _ConfigStr = melroza.ReadingManager.GetConfigByAddress(ReadingManager, _Address.ToString(), null);
                }
                return _ConfigStr;
            }
            set
            {
                _ConfigStr = value;
            }
        }


        internal AlrenoRFReadoutStatus _Status;
        public AlrenoRFReadoutStatus Status
        {
            get { return _Status; }
            set { _Status = value; }
        }
        internal PAMStatus _PAMStatus;
        public PAMStatus PAMStatus
        {
            get { return _PAMStatus; }
        }
        private int _Timeout;
        public int Timeout
        {
            get { return _Timeout; }
            set { _Timeout = value; }
        }
        private SimpleRow _MeterSite;
        public SimpleRow MeterSite
        {
            get { return _MeterSite; }
            set { _MeterSite = value; }
        }
        internal DateTime _TimeStamp;
        public DateTime TimeStamp
        {
            get { return _TimeStamp; }
        }

        public override string MeterID
        {
            get
            {
                // The meter ID comes first from the stored configuration's "ID" entry and
                // otherwise from the address as a fabrication number. An empty result is
                // recomputed on the next access.
                if (string.IsNullOrEmpty(_MeterID))
                {
                    ConfigStr config = ConfigStr;
                    if (config != null)
                    {
                        _MeterID = config["ID"];
                    }
                    if (string.IsNullOrEmpty(_MeterID))
                    {
                        _MeterID = _Address.ToFabNo();
                    }
                }
                return _MeterID;
            }
        }
        public override string FabNo
        {
            get
            {
                if (string.IsNullOrEmpty(_FabNo))
                {
                    _FabNo = _Address.ToFabNo();
                }
                return _FabNo;
            }
        }

        internal AlrenoRFAddress _Address;
        public AlrenoRFAddress Address
        {
            get { return _Address; }
            set { _Address = value; }
        }
        internal AlrenoRFEncryption _Encryption;
        public AlrenoRFEncryption Encryption
        {
            get { return _Encryption; }
        }
        internal byte[] _EncryptionKey;
        public byte[] EncryptionKey
        {
            get { return _EncryptionKey; }
            set { _EncryptionKey = value; }
        }
        internal int _BUPSeq;
        public int BUPSeq
        {
            get { return _BUPSeq; }
        }
        internal int _RSSILevel;
        public int RSSILevel
        {
            get { return _RSSILevel; }
        }
        public uint Index
        {
            get { return _Index; }
        }
        public double PulseWeight
        {
            get
            {
                // Computed once: the configured "PWeight", parsed with invariant culture so "0.5"
                // reads the same in every locale, or 1 if none. double.Parse throws on text that
                // is not a number.
                if (double.IsNaN(_PulseWeight))
                {
                    ConfigStr config = ConfigStr;
                    if (config != null)
                    {
                        string weight = config["PWeight"];
                        if (!string.IsNullOrEmpty(weight))
                        {
                            _PulseWeight = double.Parse(weight, CultureInfo.InvariantCulture);
                        }
                    }
                    if (double.IsNaN(_PulseWeight))
                    {
                        _PulseWeight = 1;
                    }
                }
                return _PulseWeight;
            }
        }
        internal string _PulseUnit;
        public string PulseUnit
        {
            get
            {
                // A configured "PUnit" wins. An absent or empty entry falls back to litres ("l"),
                // and that value is then cached.
                if (_PulseUnit == null)
                {
                    ConfigStr config = ConfigStr;
                    if (config != null)
                    {
                        _PulseUnit = config["PUnit"];
                    }
                    if (string.IsNullOrEmpty(_PulseUnit))
                    {
                        _PulseUnit = "l";
                    }
                }
                return _PulseUnit;
            }
        }
        public override double Value
        {
            get
            {
                // Scales the index by the pulse weight and converts it from the pulse unit to
                // ValueUnit; NaN when the index is NoIndex.
                return GetValue(_Index);
            }
        }
        public override string ValueUnit
        {
            get
            {
                // With a known index and no explicit unit, the value is given in "m3", the same
                // default GetValue uses. This default is returned without being stored.
                if (_ValueUnit == null && _Index != NoIndex)
                {
                    return "m3";
                }
                return _ValueUnit;
            }
        }
        public LoggerPeriod LoggingInterval
        {
            get
            {
                LoggerPeriod period = 0;
                // The SEMI property is read first so that it builds _SEMI from the raw data; the
                // field is used afterwards. Returns 0 when there is no SEMI telegram.
                if (SEMI != null)
                {
                    period = (LoggerPeriod)_SEMI.RadioData.LoggingInterval;
                }
                return period;
            }
        }
        public int DayOfTheMonth
        {
            get
            {
                int dayOfTheMonth = -1;
                // Returns -1 unless a SEMI telegram exists and its meter type is iPerl, because
                // only that radio data type is cast to SEMIDataiPerl.
                if (SEMI != null && _SEMI.MeterType == AlrenoRFMeterType.iPerl)
                {
                    dayOfTheMonth = ((SEMIDataiPerl)_SEMI.RadioData).DayOfTheMonth;
                }
                return dayOfTheMonth;
            }
        }
        public DateTime ActualTime
        {
            get
            {
                DateTime actualTime = DateTime.MinValue;
                if (SEMI != null)
                {
                    actualTime = _SEMI.RadioData.ActualDateAndTime;
                }
                return actualTime;
            }
        }
        public bool Alive
        {
            get
            {
                // True when the Alive flag is set in _Status; the double negation is equivalent to
                // a non-zero mask test.
                return ((_Status & AlrenoRFReadoutStatus.Alive) == 0) == false;
            }
        }
        public bool SEMIRequested
        {
            get
            {
                return ((_Status & AlrenoRFReadoutStatus.PAMSent) == 0) == false;
            }
        }
        public bool IsSEMI
        {
            get
            {
                return ((_Status & AlrenoRFReadoutStatus.SEMIReceived) == 0) == false;
            }
        }
        public bool IsDataLogger
        {
            get
            {
                // Compares the byte at offset 8 of the raw telegram with a fixed type value; false
                // when there is no raw data.
                return (_RawData != null && _RawData[8] == 0x09);
            }
        }
        internal bool _Decrypted;
        internal int _DecryptFailedCount;
        internal bool _DecryptFailed;
        public bool DecryptFailed
        {
            get { return _DecryptFailed; }
        }
        internal uint _UndecryptedIndex;
        internal uint _BackwardIndex;
        public uint BackwardIndex
        {
            get { return _BackwardIndex; }
        }
        public double BackwardVolume
        {
            get
            {
                // Computed once, through the same scaling as Value, and only when a backward index
                // is known; otherwise it stays NaN.
                if (double.IsNaN(_BackwardVolume) && BackwardIndex != NoIndex)
                {
                    _BackwardVolume = GetValue(_BackwardIndex);
                }
                return _BackwardVolume;
            }
        }
        internal short _ConnnectedMeterType;
        public short ConnnectedMeterType
        {
            get { return _ConnnectedMeterType; }
        }

        private LoggerValue[] _MonthlyVolumes;
        public LoggerValue[] MonthlyVolumes
        {
            get
            {
                // Only the first logger telegram is used, and only when its content is
                // BilMza19FibMza1 with logging interval 0; otherwise the result stays null and the
                // check runs again on the next access.
                if (_MonthlyVolumes == null && _LoggerTelegrams != null)
                {
                    try
                    {
                        SIRTTelegramDataLogger telegram = _LoggerTelegrams[0];
                        if (telegram.LogContent == AlrenoRFLogContent.BilMza19FibMza1 &&
                            telegram.LoggingInterval == 0)
                        {
                            List<LoggerValue> list = new List<LoggerValue>();
                            foreach (AlrenoRFLoggerValue alrenoRFValue in telegram.Values)
                            {
                                // Each logged raw count is scaled and converted like the current
                                // index, using this meter's pulse weight and units, and stored as
                                // a Volume counter value.
                                list.Add(new LoggerValue(alrenoRFValue.TimeStamp, (short)Counter.Volume,
                                    GetValue((uint)alrenoRFValue.Value, PulseWeight, PulseUnit, ValueUnit)));
                                if (list.Count >= 24)
                                {
                                    // The MZA19 & Fusion MZA1 sends the volumes as well
                                    // as other register values. We only need the 
                                    // Volumes (remove alarms).
                                    break;
                                }
                            }
                            // Sometimes the loggerd returns the current date multiple times.
                            if (list.Count >= 2 && list[list.Count - 1].TimeStamp == list[list.Count - 2].TimeStamp)
                            {
                                // If the last two entries have the same timestamp, only the last
                                // one is dropped. For example, stamps Jan, Feb, Feb become Jan,
                                // Feb.
                                list.RemoveAt(list.Count - 1);
                            }
                            _MonthlyVolumes = list.ToArray();
                        }
                    }
                    catch (Exception ex)
                    {
                        // On failure the message is shown in an error box and _MonthlyVolumes
                        // stays null, so the next access tries again.
                        UIUtils.ErrorBox(ex.Message);
                    }
                }
                return _MonthlyVolumes;
            }
        }

        private ArrayList _Events;
        public ArrayList Events
        {
            get
            {
                // The getter never returns null: an empty list is created on first access.
                if (_Events == null)
                {
                    _Events = new ArrayList();
                }
                return _Events;
            }
            set
            {
                // Assigning null changes nothing. A non-null list is merged by event type, not put
                // in place of the current one.
                if (value != null)
                {
                    if (_Events == null)
                    {
                        _Events = new ArrayList();
                    }
                    Event oldEvent;
                    foreach (Event newEvent in value)
                    {
                        oldEvent = GetEvent(newEvent.Type);
                        // A new event replaces an existing event of the same type only if it
                        // carries an occurrence; otherwise the old one is kept. When no event of
                        // that type exists, Remove(null) finds nothing and the new event is just
                        // added.
                        if (oldEvent == null || newEvent.Occurence != null)
                        {
                            _Events.Remove(oldEvent);
                            _Events.Add(newEvent);
                        }
                    }
                }
            }
        }

        private bool _RequestedLoggerRegisterNotAvailable;
        public bool RequestedLoggerRegisterNotAvailable
        {
            get { return _RequestedLoggerRegisterNotAvailable; }
        }
        internal List<SIRTTelegramDataLogger> _LoggerTelegrams;
        public List<SIRTTelegramDataLogger> LoggerTelegrams
        {
            get { return _LoggerTelegrams; }
            set
            {
                _LoggerTelegrams = value;
                // The cached logger view is dropped so that LoggerData builds it again from the
                // new list.
                _LoggerData = null;
            }
        }
        internal AlrenoRFLoggerData _LoggerData;
        public AlrenoRFLoggerData LoggerData
        {
            get
            {
                // Built only from a non-empty telegram list, because AlrenoRFLoggerData reads the
                // first and last telegram.
                if (_LoggerData == null && _LoggerTelegrams != null && 
                    _LoggerTelegrams.Count > 0)
                {
                    _LoggerData = new AlrenoRFLoggerData(_LoggerTelegrams);
                }
                return _LoggerData;
            }
        }

        internal byte[] _RawData;
        public byte[] RawData
        {
            get { return _RawData; }
            set
            {
                _RawData = value;
                // The parsed SEMI telegram depends on these bytes, so it is dropped and rebuilt on
                // the next access of SEMI.
                _SEMI = null;
            }
        }
        internal SIRTTelegramSEMI _SEMI;
        public SIRTTelegramSEMI SEMI
        {
            get
            {
                // Parsed only when the status says a SEMI telegram was received; otherwise it
                // stays null and callers fall back to their defaults.
                if (_SEMI == null && IsSEMI)
                {
                    _SEMI = new SIRTTelegramSEMI(0, _RawData);
                }
                return _SEMI;
            }
        }

        public bool WasRead
        {
            get
            {
                // A result without a meter site counts as read; otherwise the site's status column
                // decides.
                return (_MeterSite == null || RdtStatus.IsRead(_MeterSite[FoRouteTable.cnSTATUS]));
            }
        }

        protected override void setup()
        {
        }

        public override void  Clear()
        {
            base.Clear();
            // Resetting the lazy fields to null or NaN makes ConfigStr, MeterID, PulseWeight,
            // PulseUnit, SEMI and the logger views load again after a new address or new data is
            // set.
            _ConfigStr = null;
            _RawData = null;
            _Address = 0;
            // Both indexes go back to the unknown sentinel, so Value and BackwardVolume give NaN
            // until new data arrives.
            _Index = NoIndex;
            _RSSILevel = 0;
            _MeterID = null;
            _Status = 0;
            _BackwardIndex = NoIndex;
            _Encryption = AlrenoRFEncryption.OK;
            _EncryptionKey = null;
            _Decrypted = false;
            _DecryptFailed = false;
            _SEMI = null;
            _LoggerTelegrams = null;
            _LoggerData = null;
            _MonthlyVolumes = null;
            _BackwardVolume = double.NaN;
            _Events = null;
            _PulseWeight = double.NaN;
            _PulseUnit = null;
            _ConnnectedMeterType = 0;
            Type = 0;
        }

        public override string GetConfigStr()
        {
            // Starts from the stored configuration when there is one. That object is the cached
            // _ConfigStr itself, so the entries written below also change the cache.
            ConfigStr config = ConfigStr;
            if (config == null)
            {
                config = new ConfigStr();
            }
            config["Type"] = Type.ToString();
            config["SRFAdd"] = Address.ToString();
            if (_EncryptionKey != null)
            {
                // The key is stored as hex text; with no key, any key stored before is removed
                // from the configuration.
                config["EncKey"] = HexString.ToString(_EncryptionKey);
            }
            else
            {
                config.Delete("EncKey");
            }
            if (_ConnnectedMeterType != 0)
            {
                config["ConType"] = _ConnnectedMeterType.ToString();
            }
            if (IsSEMI)
            {
                // ID, pulse weight and pulse unit are written only once a SEMI telegram has been
                // received, taken from the backing fields as they stand.
                config["ID"] = _MeterID;
                config["PWeight"] = _PulseWeight.ToString(CultureInfo.InvariantCulture);
                config["PUnit"] = _PulseUnit;
            }
            return config.ToString();
        }

        protected override void decodeReadout(BinFile bin) 
        {
            foreach (BinFileElement element in bin.Values)
            {
                // Each element is recognised by its ID: 0x800 address, 0x803 index, 0x801 raw
                // telegram, 0x802 one logger telegram (may repeat). Other IDs are ignored.
                switch ((short)element.ElementID)
                {
                    case 0x800:
                        _Address = (AlrenoRFAddress)element.AsUInt;
                        break;
                    case 0x803:
                        _Index = element.AsUInt;
                        break;
                    case 0x801:
                        _RawData = element.AsBytes;
                        break;
                    case 0x802:
                        if (_LoggerTelegrams == null)
                        {
                            _LoggerTelegrams = new List<SIRTTelegramDataLogger>();
                        }
                        // Logger telegrams are appended in the order they appear in the file,
                        // which is the order encodeReadout wrote them.
                        _LoggerTelegrams.Add(new SIRTTelegramDataLogger(0, element.AsBytes));
                        break;
                }
            }
            if (_RawData != null)
            {
                // The raw bytes are always parsed and cast to a BUP telegram. They are handed to
                // protocol processing only when an index was read, since the index is what that
                // processing works from.
                SIRTTelegramBUP bup = (SIRTTelegramBUP)SIRTTelegram.Create(_RawData);
                if (_Index != NoIndex)
                {
                    VelleriaProtocolAlrenoRF.ProcessReadout(bup, this);
                }
            }
        }

        protected override bool encodeReadout(BinFile bin)
        {
            // Writes the same element IDs that decodeReadout reads, so a readout survives a round
            // trip through the file.
            bin.Add((BinFileElementID)0x800, (uint)Address);
            bin.Add((BinFileElementID)0x803, _Index);
            bin.Add((BinFileElementID)0x801, _RawData);
            if (_LoggerTelegrams != null)
            {
                foreach (SIRTTelegramDataLogger telegram in _LoggerTelegrams)
                {
                    bin.Add((BinFileElementID)0x802, telegram.Data);
                }
            }
            return true;
        }

        protected override void encodeEvents(EventCollection aEvents)
        {
            // The base events come first, then this readout's own events are appended.
            base.encodeEvents(aEvents);
            if (_Events != null)
            {
                foreach (Event oneEvent in _Events)
                {
                    aEvents.Add(oneEvent);
                }
            }
        }

        public override string GetFullReadoutInfo()
        {
            string info = "";
            // Address
            string label = rsAddress + ":";
            label = label.PadRight(defaultColWidth);
            info += label + Address.ToString() + "\r\n";
            // Module type
            label = rsModuleType + ":";
            label = label.PadRight(defaultColWidth);
            info += label + MeterType.GetName(Type) + "\r\n";
            // RSSI level 
            label = rsRSSILevel + ":";
            label = label.PadRight(defaultColWidth);
            // An RSSI level of 0 is shown as unknown; any other value is shown as a percentage.
            info += label + (RSSILevel == 0 ? rsUnknown : RSSILevel.ToString() + " %") + "\r\n";
            // Meter ID
            label = rsMeterID + ":";
            label = label.PadRight(defaultColWidth);
            info += label + (MeterID != null ? MeterID : rsUnknown) + "\r\n";
            // Index
            label = rsIndex + ":";
            label = label.PadRight(defaultColWidth);
            info += label + (Index == NoIndex ? rsUnknown : Index.ToString()) + "\r\n";
            // Value
            label = Counter.GetName((short)Counter.Volume) + ":";
            label = label.PadRight(defaultColWidth);
            // Value is printed with three decimals, followed by ValueUnit.
            info += label + Value.ToString("0.000") + " " + ValueUnit + "\r\n";
            // The backflow line appears only when a SEMI telegram was received and a backward
            // index is known.
            if (IsSEMI && BackwardIndex != NoIndex)
            {
                label = Counter.GetName((short)Counter.BackflowVolume) + ":";
                label = label.PadRight(defaultColWidth);
                info += label + BackwardVolume.ToString("0.000") + " " + ValueUnit + "\r\n";
            }
            // Monthly volumes
            if (MonthlyVolumes != null)
            {
                info += rsStoredValues + ":\r\n";
                foreach (LoggerValue value in _MonthlyVolumes)
                {
                    info += value.TimeStamp.ToShortDateString().PadRight(defaultColWidth) +
                        ((double)value.Value).ToString("0.000") + " " + ValueUnit + "\r\n";
                }
            }
            return info;
        }

        public override string GetOneLineReadoutInfo()
        {
            // Builds "<address>: <type name>, <value>, <note>", leaving out the type when Type is
            // 0 and the value when it is NaN.
            string info = Address.ToString();
            if (Type != 0)
            {
                info += ": " + MeterType.GetName(Type);
            }
            if (!double.IsNaN(Value))
            {
                info += ", " + Value.ToString();
            }
            // An invalid-key note takes precedence: the BUP-only note appears only when decryption
            // did not fail and no SEMI telegram was received.
            if (DecryptFailed)
            {
                info += ", " + Resources.ReadingManagerAlrenoRF_InvalidKey;
            }
            else if (!IsSEMI)
            {
                info += ", " + Resources.ReadingManagerAlrenoRF_BUPOnly;
            }
            return info;
        }

        protected override bool doReadout()
        {
            try
            {
                // The reading manager performs the readout for this result. Any exception is
                // turned into ErrorMsg and a false return, so it never reaches the caller.
                return DataManager.Instance.ReadingManagers.AlrenoRF.getRoute(this);
            }
            catch (Exception ex)
            {
                ErrorMsg = ex.Message;
                return false;
            }
        }

        public override void FillReadout(object[] rdt_values)
        {
            // Fills fixed slots of the caller's row array, which must have at least 11 elements;
            // slot 9 gets null instead of NaN when no value is known.
            rdt_values[2] = DataManager.ManufacturerUnknown;
            rdt_values[3] = (short)11;
            rdt_values[8] = TimeStamp;
            rdt_values[9] = double.IsNaN(Value) ? null : (object)Value;
            rdt_values[10] = ValueUnit;
            rdt_values[4] = MeterID;
            rdt_values[5] = FabNo;
            rdt_values[7] = GetConfigStr();
        }

        /// <summary>
        /// Default meter ID is null. The meter ID is ussually derived from radio telegram.
        /// </summary>
        public override string DefaultMeterID
        {
            get { return null; }
        }

        private double GetValue(uint aIndex)
        {
            // Uses this meter's lazily loaded pulse weight and units.
            return GetValue(aIndex, PulseWeight, PulseUnit, ValueUnit);
        }

        public static double GetValue(uint aIndex, double aPulseWeight, string aPulseUnit, string aValueUnit)
        {
            // An unknown index gives NaN, so callers can test with double.IsNaN.
            if (aIndex == NoIndex)
            {
                return double.NaN;
            }
            // A zero or NaN pulse weight is treated as 1, and empty units default to "l" and "m3",
            // the same defaults the instance getters use.
            if (aPulseWeight == 0 || double.IsNaN(aPulseWeight))
            {
                aPulseWeight = 1;
            }
            if (string.IsNullOrEmpty(aPulseUnit))
            {
                aPulseUnit = "l";
            }
            if (string.IsNullOrEmpty(aValueUnit))
            {
                aValueUnit = "m3";
            }
            // The uint index is promoted to double, so large counts cannot overflow. Example:
            // index 250 with pulse weight 10 gives 2500 in the pulse unit, which Unit.Transform
            // then converts to the value unit whenever the two unit strings differ.
            double value = aIndex * aPulseWeight;
            if (aPulseUnit != aValueUnit)
            {
                Unit.Transform(value, aPulseUnit, aValueUnit, out value);
            }
            return value;
        }

        /// <summary>
        /// Same scaling for int indexes, such as raw logger values; there is no sentinel check
        /// here, and a negative index gives a negative value.
        /// </summary>
        public static double GetValue(int aIndex, double aPulseWeight, string aPulseUnit, string aValueUnit)
        {
            if (aPulseWeight == 0 || double.IsNaN(aPulseWeight))
            {
                aPulseWeight = 1;
            }
            if (string.IsNullOrEmpty(aPulseUnit))
            {
                aPulseUnit = "l";
            }
            if (string.IsNullOrEmpty(aValueUnit))
            {
                aValueUnit = "m3";
            }
            double value = aIndex * aPulseWeight;
            if (aPulseUnit != aValueUnit)
            {
                Unit.Transform(value, aPulseUnit, aValueUnit, out value);
            }
            return value;
        }

        public void IncludeLoggerTelegram(SIRTTelegramDataLogger aLoggerTelegram)
        {
            // The flag is updated from the telegram's log content before the empty check, so even
            // an empty reply records whether the requested registers were unavailable.
            _RequestedLoggerRegisterNotAvailable = GetRequestedLoggerRegisterNotAvailable(aLoggerTelegram.LogContent);
            if (aLoggerTelegram.IsEmpty)
            {
                return;
            }
            if (_LoggerTelegrams == null)
            {
                _LoggerTelegrams = new List<SIRTTelegramDataLogger>();
            }
            AlrenoRFLogContent logContent = aLoggerTelegram.LogContent;
            int startIndex = aLoggerTelegram.StartIndex;
            // Within each log content, telegrams stay sorted by ascending start index, and a
            // telegram whose start index is already present is dropped. Example: with content A at
            // 0 and 20, a new A at 10 is inserted at position 1.
            for (int i = 0; i < _LoggerTelegrams.Count; i++)
            {
                SIRTTelegramDataLogger telegram = _LoggerTelegrams[i];
                if (telegram.LogContent == logContent)
                {
                    if (telegram.StartIndex == startIndex)
                    {
                        return;
                    }
                    if (telegram.StartIndex > startIndex)
                    {
                        _LoggerTelegrams.Insert(i, aLoggerTelegram);
                        return;
                    }
                }
            }
            _LoggerTelegrams.Add(aLoggerTelegram);
        }

        private bool GetRequestedLoggerRegisterNotAvailable(AlrenoRFLogContent aLogContent)
        {
            int clearedBits = 0;
            int setBits = 0;
            // Walks the content bits from the lowest up and stops once no set bits remain. A
            // second set bit seen before a second clear bit gives true: 0b0011 and 0b0101 give
            // true, while 0b1001, 0b0010 and 0 give false.
            for (ushort bits = (ushort)aLogContent; bits != 0; bits >>= 1)
            {
                if ((bits & 1) == 0)
                {
                    clearedBits++;
                    if (clearedBits > 1)
                    {
                        return false;
                    }
                }
                else
                {
                    setBits++;
                    if (setBits > 1)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        internal void CopyTo(ReadingResultAlrenoRF aResult)
        {
            // Reference-type fields (raw bytes, key, event list, logger telegram list) are
            // assigned, not duplicated, so both results share the same objects afterwards.
            aResult._RawData = _RawData;
            aResult._Address = _Address;
            aResult._TimeStamp = _TimeStamp;
            aResult._Index = _Index;
            aResult._PulseWeight = _PulseWeight;
            aResult._PulseUnit = _PulseUnit;
            aResult._PAMStatus = _PAMStatus;
            aResult._RSSILevel = _RSSILevel;
            aResult._MeterID = _MeterID;
            aResult._Status = _Status;
            aResult._BackwardIndex = _BackwardIndex;
            aResult._Encryption = _Encryption;
            aResult._EncryptionKey = _EncryptionKey;
            aResult._Decrypted = _Decrypted;
            aResult._DecryptFailed = _DecryptFailed;
            aResult._Events = _Events;
            aResult._LoggerTelegrams = _LoggerTelegrams;
            aResult._RequestedLoggerRegisterNotAvailable = _RequestedLoggerRegisterNotAvailable;
            aResult.Type = Type;
        }

        private Event GetEvent(EventType aEventType)
        {
            // Returns the first stored event of the given type, or null when there is none.
            if (_Events == null)
            {
                return null;
            }
            foreach (Event oneEvent in _Events)
            {
                if (oneEvent.Type == aEventType)
                {
                    return oneEvent;
                }
            }
            return null;
        }

        private byte GetStatus()
        {
            // Events take precedence over values: any stored event gives NotReadWithEvent, then a
            // known value gives ReadEnd, and otherwise NotRead.
            if (_Events != null && _Events.Count > 0)
            {
                return (byte)RdtStatus.NotReadWithEvent;
            }
            else if (!double.IsNaN(Value))
            {
                return (byte)RdtStatus.ReadEnd;
            }
            else
            {
                return (byte)RdtStatus.NotRead;
            }
        }

        internal void UpdateStatus()
        {
            if (_MeterSite != null)
            {
                // Writes the status byte into column 27 of the meter site row; nothing happens
                // when there is no meter site.
                _MeterSite[27] = GetStatus();
            }
        }
    }

    /// <summary>
    /// Immutable holder for one logged value: its timestamp, a counter code and the value boxed as
    /// object.
    /// </summary>
    public class LoggerValue
    {
        internal DateTime _TimeStamp;
        public DateTime TimeStamp
        {
            get { return _TimeStamp; }
        }
        internal short _Counter;
        public short Counter
        {
            get { return _Counter; }
        }
        internal object _Value;
        public object Value
        {
            get { return _Value; }
        }
        public LoggerValue(DateTime aTimeStamp, short aCounter, object aValue)
        {
            _TimeStamp = aTimeStamp;
            _Counter = aCounter;
            _Value = aValue;
        }
    }

    /// <summary>
    /// Read-only view over logger telegrams that holds a reference to the caller's list, not a
    /// copy, so telegrams later added to that list are seen here as well.
    /// </summary>
    public class AlrenoRFLoggerData
    {
        private List<SIRTTelegramDataLogger> _Telegrams;
        public AlrenoRFLoggerData(List<SIRTTelegramDataLogger> aTelegrams)
        {
            _Telegrams = aTelegrams;
        }

        /// <summary>
        /// Jungest TimeStamp.
        /// </summary>
        public DateTime JungestTimeStamp
        {
            get
            {
                // Taken from the first telegram, which in a list kept by IncludeLoggerTelegram has
                // the lowest start index. An empty list throws here.
                return _Telegrams[0].JungestTimeStamp;
            }
        }
        /// <summary>
        /// Oldest TimeStamp.
        /// </summary>
        public DateTime OldestTimeStamp
        {
            get
            {
                // Taken from the last telegram, the one with the highest start index. An empty
                // list throws here.
                return _Telegrams[_Telegrams.Count - 1].OldestTimeStamp;
            }
        }
        public int OldestIndex
        {
            get
            {
                return _Telegrams[_Telegrams.Count - 1].EndIndex;
            }
        }

        /// <summary>
        /// No member of this type sets it; other code in the assembly may set it through the
        /// internal field.
        /// </summary>
        internal bool _NoMoreData;
        public bool NoMoreData
        {
            get { return _NoMoreData; }
        }

        /// <summary>
        /// Returns the logger index of the first value dated at or before aTimeStamp, scanning the
        /// telegrams in list order and counting up from each telegram's StartIndex. Example:
        /// StartIndex 5 with values for Mar, Feb, Jan and a search for mid-Feb gives 6. Returns -1
        /// when no value qualifies.
        /// </summary>
        public int IndexOf(DateTime aTimeStamp)
        {
            int index;
            foreach (SIRTTelegramDataLogger telegram in _Telegrams)
            {
                index = telegram.StartIndex;
                foreach (AlrenoRFLoggerValue value in telegram.Values)
                {
                    if (value.TimeStamp <= aTimeStamp)
                    {
                        return index;
                    }
                    index++;
                }
            }
            return -1;
        }
    }
}
