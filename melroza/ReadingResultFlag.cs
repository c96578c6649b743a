/*
 * Reading result for meters read with the Flag protocol. doReadout calls
 * VelleriaProtocolFlag.ReadMeter at _Address and copies the ident, the raw byte blocks and the
 * counters from the protocol. It takes the part of the Flag manager's log written during this
 * call, and derives Value, unit and MeterID from the counters. Only the raw ident and data bytes
 * go to the detail file; decodeReadout restores just those, so a loaded result keeps its value
 * only through Record. setup is overridden to do nothing, so Log comes from the reading manager,
 * not from communicator progress.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using SelmeVia.Communication;
using SelmeVia.Protocols.Flag;

namespace melroza
{
    public class ReadingResultFlag : ReadingResult
    {
        #region Fields

        string _Address; // nema sa legovat s _MeterID, kedze sa bere inokedy ako zo zdrojov/ktore sa nedaju obratit
        bool _WakeUp;
        FlagIdent _Ident;
        byte[] _RawIdent;
        byte[] _RawData;
        FlagCounterCollection _Counters;
        FlagMeterInfo _MeterInfo;

        /// <summary>
        /// Fallback register names tried in this order by GetMeterID; the first non-empty value
        /// wins.
        /// </summary>
        static string[] _RegMeterIDs = new string[] { "9.20", 
                                                      "9.21", 
                                                      "C.1.0", 
                                                      "0.0.0",
                                                      "0.1",
                                                      "C.1",
                                                      "0.0"};

        #endregion
        #region Properties

        public string Address { set { _Address = value; } }

        public bool WakeUp { set { _WakeUp = value; } }

        /// <summary>
        /// Built from Type on first access and cached, so it reflects Type at that moment.
        /// </summary>
        private FlagMeterInfo MeterInfo
        {
            get
            {
                if ( _MeterInfo == null )
                    _MeterInfo = new FlagMeterInfo(Type);
                return _MeterInfo;
            }
        }

        #endregion
        #region Constructors

        public ReadingResultFlag() { }

        public ReadingResultFlag(string aAddress, short aMeterType, bool aWakeUp)
        {
            Type = aMeterType;
            _Address = aAddress;
            _WakeUp = aWakeUp;
        }

        #endregion
        #region DecodeReadout Encode Readout

        /// <summary>
        /// Does not clear Log or hook progress messages; doReadout sets Log itself. The base
        /// setdown still runs and removes a handler that was never added.
        /// </summary>
        protected override void setup()
        {
        }

        protected override void decodeReadout(BinFile bin)
        {
            foreach (BinFileElement element in bin.Values)
            {
                // Unknown element IDs are skipped.
                switch ((short)element.ElementID)
                {
                    case BinFileElementID.FlagIdent: 
                        _RawIdent = element.AsBytes;
                        break;

                    case BinFileElementID.FlagRawData:
                        _RawData = element.AsBytes;
                        break;

                    default:
                        break;
                }
            }
        }
        
        /// <summary>
        /// Always reports success.
        /// </summary>
        protected override bool encodeReadout(BinFile bin)
        {
            bin.Add(BinFileElementID.FlagIdent, _RawIdent);
            bin.Add(BinFileElementID.FlagRawData, _RawData);

            return true;
        }

        protected override void encodeEvents(EventCollection aEvents)
        {
            base.encodeEvents(aEvents);
        }

        public override string GetFullReadoutInfo()
        {
            return ProtocolFlag.DataToString(_RawIdent, false) + ProtocolFlag.DataToString(_RawData, false);
        }

        public override string GetOneLineReadoutInfo()
        {
            return _Address + " - " + SelmeVia.MeterType.GetName(Type);
        }

        #endregion
        #region Reading

        protected override bool doReadout()
        {
            try
            {
                VelleriaProtocolFlag protocol = dataManager.ProtocolFlag;
                // Log length before the read; Substring below keeps only text added during it,
                // e.g. 120 chars before and 180 after gives a 60-char slice.
                int logLength = dataManager.ReadingManagers.Flag.LogLength;
                
                bool running = protocol.ReadMeter(_Address, Type, _WakeUp);

                this._Ident = protocol.Ident;
                this._RawIdent = protocol.RawIdent;
                this._RawData = protocol.RawData;
                this._Counters = protocol.Counters;
                ErrorMsg = protocol.ErrorMessage;
                Log = dataManager.ReadingManagers.Flag.Log.Substring(logLength);
                // Type is replaced by the type found in the ident only when ReadMeter returned
                // true.
                if ( running )
                    Type = VelleriaProtocolFlag.GetMeterTypeFromIdent(_Ident.MeterType);

                FlagCounter mainCounter = this.GetMainCounter();
                if ( mainCounter != null )
                {
                    // Parsed with the invariant culture, so "12.5" reads as twelve and a half
                    // whatever the device locale.
                    _Value = Double.Parse(mainCounter.Value, CultureInfo.InvariantCulture);
                    _ValueUnit = ToVelleriaUnit(mainCounter.Unit);
                }
                _MeterID = GetMeterID();

                return running;
            }
            catch ( FlagException de )
            {
                // On a protocol error only ErrorMsg is set; fields copied earlier keep their
                // values.
                ErrorMsg = de.Message;
                return false;
            }
        }

        /// <summary>
        /// Naplni vyrobcu z identifikacie meraca.
        /// </summary>
        public override void FillReadout(object[] rdt_values)
        {
            base.FillReadout (rdt_values);
            // The manufacturer from the ident replaces the one derived from Type.
            if(this._Ident != null)
                rdt_values[(int)Column.Manufacturer] = this._Ident.Manufacturer;
        }

        public override string GetConfigStr()
        {
            ConfigStr cs = new ConfigStr();

            cs["Type"] = Type.ToString();
            // FGAddr is written only for a non-empty address; Type is always written.
            if ( _Address != null && _Address != "" )
                cs["FGAddr"] = _Address;
            return cs.ToString();
        }

        #endregion
        #region Helpers

        #region values and registers

        private double GetValue()
        {
            FlagCounter counter = this.GetMainCounter();
            // NaN when no main counter is found.
            if ( counter == null )
                return Double.NaN;
            return Double.Parse(counter.Value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Uses the register named by MeterInfo; if that is empty or absent, takes the first
        /// counter that has a unit. Returns null when there are no counters.
        /// </summary>
        private FlagCounter GetMainCounter()
        {
            FlagCounter counter = null;
            if ( _Counters != null )
            {
                if ( (MeterInfo.RegMainCounter != null) && (MeterInfo.RegMainCounter != "") )
                    counter = _Counters[_MeterInfo.RegMainCounter];
                if ( counter == null )
                {
                    foreach (FlagCounter cnt in _Counters)
                    {
                        if ( cnt.Unit != null )
                        {
                            counter = cnt;
                            break;
                        }
                    }
                }
            }
            return counter;
        }

        private string GetMeterID()
        {
            if ( _Counters != null )
            {
                FlagCounter counter;
                if ( (MeterInfo.RegMeterID != null) && (MeterInfo.RegMeterID != null) )
                {
                    counter = _Counters[_MeterInfo.RegMeterID];
                    if ( (counter != null) && (counter.Value != "") )
                        return counter.Value;
                }
                // Empty counter values are skipped, so the next name is tried.
                foreach (string idName in _RegMeterIDs)
                {
                    counter = _Counters[idName];
                    if ( (counter != null) && (counter.Value != "") )
                        return counter.Value;
                }
            }

            return null;

        }

        #endregion

        /// <summary>
        /// Maps protocol unit codes to display units, e.g. "m3ph" becomes "m3/h" and "D" becomes
        /// "day"; other codes, including null, pass unchanged.
        /// </summary>
        private string ToVelleriaUnit(string aUnit)
        {
            switch ( aUnit )
            {
                case "m3ph": return "m3/h";
                case "m" : return "min";
                case "d": case "D": return "day";
                default : return aUnit;
            }
        }

        #endregion
    }
}
