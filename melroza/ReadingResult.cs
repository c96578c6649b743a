/*
 * Abstract base for the result of reading one meter. Read wraps the subclass's doReadout between
 * setup, which clears Log and hooks communicator progress messages into it, and setdown, which
 * unhooks them. Subclasses turn their raw details into a BinFile and back; LoadReadoutDetails and
 * StoreReadoutDetails open that file at a path from DataManager. FillReadout copies type, value,
 * unit and IDs into an rdt_values record. StoreReadoutEvents writes the collected events and ranks
 * them by severity. A NaN Value means no value was obtained.
 */
using System;
using System.Text;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using SelmeVia;
using SelmeVia.Communication;
using MailBee;
using MailBee.Pop3Mail;
using System.IO;

namespace melroza
{
    public abstract class ReadingResult
    {
        /// <summary>
        /// Meter type code; FillReadout derives manufacturer and counter type from it.
        /// </summary>
        public short Type;
        /// <summary>
        /// Record created by DataManager.Create_rdt_values and emptied again by Clear.
        /// </summary>
        public object[] Record;
        public int Row;
        public string Comment;
        public string ErrorMsg;
        public bool IsNew, IsValid;

        #region Log

        private StringBuilder _Log;
        
        public string Log
        {
            // Returns "" while no builder exists; the setter always replaces the builder, so
            // assigning "" empties the log.
            get { return (_Log == null) ? "" : _Log.ToString(); }
            set
            {
                _Log = new StringBuilder();
                if (value != "")
                    _Log.Append(value);
            }
        }

        #endregion
        #region MeterID & FabNo

        protected string _MeterID;
        protected string _FabNo;

        /// <summary>
        /// Identifikátor merača.
        /// </summary>
        public virtual string MeterID
        {
            get { return _MeterID; }
            set { _MeterID = value; }
        }

        public virtual string FabNo
        {
            get { return _FabNo; }
            set { _FabNo = value; }
        }

        #endregion
        #region Value & ValueUnit

        /// <summary>
        /// NaN marks a missing value; the constructor and Clear set it, ValueIsNull tests it.
        /// </summary>
        protected double _Value;
        protected string _ValueUnit;

        /// <summary>
        /// Hodnota, ktorá sa vráti ako "Value" v "Odpočet pre rdt"
        /// (v prípade jednoduchých meračov je to spotreba)
        /// </summary>
        public bool ValueIsNull { get { return Double.IsNaN(Value); } }

        public virtual double Value
        {
            get { return _Value; }
            set { _Value = value; }
        }

        public virtual string ValueUnit
        {
            get { return _ValueUnit; }
            set { _ValueUnit = value; }
        }

        #endregion

        public ReadingResult()
        {
            Comment = null;
            // Creates the builder that showRdtProgress locks on, so it is never null after
            // construction.
            Log = "";
            Record = DataManager.Create_rdt_values();
            IsValid = true;
            IsNew = false;
            _Value = Double.NaN;
        }

        protected DataManager dataManager
        {
            get { return DataManager.Instance; }
        }

        protected Communicator com
        {
            get { return DataManager.Instance.Com; }
        }

        /// <summary>
        /// Posielaná hláška logu sa zapíše aj do MeterReadLogu (v prípade kopírovania do schránky).
        /// </summary>
        private void showRdtProgress(string msg)
        {
            // Messages are kept only when ReadingManager.LogDepth is above zero.
            if ( ReadingManager.LogDepth > 0 )
                lock (_Log)
                    _Log.Append(msg + "\r\n");
        }

        #region Decoding & Encoding

        protected abstract void decodeReadout(BinFile bin);
        protected abstract bool encodeReadout(BinFile bin);

        protected virtual void encodeEvents(EventCollection aEvents)
        {
            // A comment event is added only for a non-empty comment, stamped with the record's
            // StartDate.
            if (Comment != null && Comment != "")
                aEvents.Add(new Event(EventKind.beSetupComment, EventType.evnNo, Record[(int)Column.StartDate], null, Comment));
        }

        #endregion
        #region FillResult

        /// <summary>
        /// V zdedenych priradi ticke meru z parametra, 
        /// v tejto metode je to nerobene.
        /// Kedze v k jednoduchym meradlam odpovedi neobsahuju
        /// ticke cislo, v tomto pripade potrebujeme TM prenies z reading configu (!).
        /// </summary>
        /// <param name="aMeterAddress"></param>
        public virtual void FillResult(string aMeterAddress)
        {
        }

        #endregion
        #region Reading machanism

        protected abstract bool doReadout();

        protected virtual void setup()
        {
            // Clearing first makes each reading's log hold only its own messages.
            Log = "";
            com.OnShowProgress += new ShowStrProc(showRdtProgress);
        }

        public virtual void Clear()
        {
            Type = 0;
            Log = "";
            Comment = null;
            ErrorMsg = null;
            _MeterID = null;
            _FabNo = null;
            _Value = Double.NaN;
            _ValueUnit = null;
            TextFile2.ClearValues(Record);
        }

        protected virtual void setdown()
        {
            // A new delegate with the same target and method removes the one added in setup.
            com.OnShowProgress -= new ShowStrProc(showRdtProgress);
        }

        /// <summary>
        /// Komplet naplni zaznam rdt_value na zaklade informacii z ReadingResult.
        /// </summary>
        /// <param name="rdt_values">Zaznam rdt_value, ktory ma byt naplneny.</param>
        public virtual void FillReadout(object[] rdt_values)
        {
            string manName;
            short counterType;

            SelmeVia.MeterType.GetManufacturerAndCounter(Type, out manName, out counterType);
            rdt_values[(int)Column.Manufacturer] = manName;
            rdt_values[(int)Column.CounterType] = counterType;
            rdt_values[(int)Column.StartDate] = DateTime.Now;
            // The Value column is left as it was when the value is NaN.
            if ( !ValueIsNull )
                rdt_values[(int)Column.Value] = _Value;
            rdt_values[(int)Column.ValueUnit] = _ValueUnit;
            rdt_values[(int)Column.MeterID] = _MeterID;
            rdt_values[(int)Column.FabricNo] = _FabNo;
            rdt_values[(int)Column.ConfigStr] = GetConfigStr();
        }

        #endregion
        #region Reading/Writing det & evt

        /// <summary>
        /// Otvori a spracuje subor template.val.
        /// </summary>
        /// <param name="template">Nazov suboru s udajmi o odpocte; ak subor neexistuje alebo ma zly format, vrati sa false.</param>
        /// <param name="route">Ak je true, som pri nacitavani na trase.</param>
        public bool LoadReadoutDetails(string template, bool route)
        {
            string path = dataManager.GetReadoutFilePath(template, route);

            if ( File.Exists( path ) )
            {
                try
                {
                    BinFile bin = new BinFile(path);

                    // A missing file or a FormatException while decoding gives false; other
                    // exceptions pass to the caller.
                    decodeReadout(bin);
                    return true;
                }
                catch ( FormatException )
                {
                }
            }

            return false;
        }

        public bool StoreReadoutDetails(string template, bool route)
        {
            string path = dataManager.GetReadoutFilePath(template, route);

            // The target folder is created first.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            BinFile bin = new BinFile(path);
            // The file is closed whether or not encoding succeeded.
            try
            {
                if ( encodeReadout(bin) )
                {
                    return true;
                }
            }
            finally
            {
                bin.Close();
            }
            return false;
        }

        public bool StoreReadoutEvents(string template, bool route, out MeterEventType eventType)
        {
            EventCollection events = new EventCollection();
            encodeEvents(events);
            // With no events no file is written, false is returned and the type is evnOnlyInfo.
            if ( events.Count > 0 )
            {
                string path = dataManager.GetEventsFilePath(template, route);

                Directory.CreateDirectory(Path.GetDirectoryName(path));
                BinFile bin = new BinFile(path);
                events.Store(bin);
                bin.Close();
                
                // Severity order: any error gives evnAlarm, else a comment gives
                // evnOnlyInfoAndComment, else evnOnlyInfo.
                if ( events.HasErrors )
                    eventType = MeterEventType.evnAlarm;
                else if ( events.HasComment )
                    eventType = MeterEventType.evnOnlyInfoAndComment;
                else
                    eventType = MeterEventType.evnOnlyInfo;
                return true;
            }
            else
            {
                eventType = MeterEventType.evnOnlyInfo;
                return false;
            }
        }

        #endregion

        public bool Read()
        {
            bool result = false;
            setup();
            try
            {
                result = doReadout();
            }
            finally
            {
                // finally unhooks the progress handler even when doReadout throws.
                setdown();
            }
            return result;
        }

        /// <summary>
        /// Default ID of the meter. Case of ID's that ... (YET NOT USED)
        /// Cannot be written in any meter (for example Z spiral have IDs for each registry range, so one default on is used).
        /// </summary>
        public virtual string DefaultMeterID { get { return null; } }

        public abstract string GetConfigStr();
        public abstract string GetFullReadoutInfo();
        public abstract string GetOneLineReadoutInfo();
    }
}
