/*
 * Holds one M-Bus meter reading. doReadout fetches it through the shared M-Bus protocol object,
 * and DecodeReadout rebuilds the same state from a stored binary file. Both paths fill dataHeader
 * and counterList and then derive Type; doReadout also derives the main value, meter ID and
 * fabrication number. EncodeReadout stores only Address and the raw telegram bytes, so everything
 * else is recomputed by parsing on decode. The text methods, encodeEvents and FillReadout read
 * dataHeader and counterList, so their output reflects whichever fill path ran last. setup
 * installs the baud rate and parity callback before a readout, and setdown removes the callback
 * afterwards.
 */
using System;
using System.Collections;

using SelmeVia;
using SelmeVia.Protocols.MBus;
using MBus = SelmeVia.Protocols.MBus;

namespace melroza
{
    /// <include file='Specification.xml' path='Alreno_Specification/ReadingResultMBus/Class()'/>
    public class ReadingResultMBus : ReadingResult
    {
        private const int colWidth = 20;

        /// <include file='Specification.xml' path='Alreno_Specification/ReadingResultMBus/Address/AddressField()'/>
        public byte Address = 254;
        /// <include file='Specification.xml' path='Alreno_Specification/ReadingResultMBus/Baud/Field()'/>
        public short Baud = 2400;
        /// <include file='Specification.xml' path='Alreno_Specification/ReadingResultMBus/WakeupType/Field()'/>
        public WakeupType Wakeup = WakeupType.Unknown;
        /// <include file='Specification.xml' path='Alreno_Specification/ReadingResultMBus/MaxTelegramCount/Field()'/>
        public int MaxTelegramCount;

        /// <summary>
        /// Raw received bytes. doReadout hands this buffer to ReadMeter, EncodeReadout writes it to
        /// the binary file, and DecodeReadout replaces it and parses it back into dataHeader and
        /// counterList.
        /// </summary>
        private ByteBuffer rawData = new ByteBuffer();

        /// <summary>
        /// Header parsed from the telegrams. Its HeaderType decides which lines getHeaderInfo
        /// prints, which captions GetReadoutInfoColWidth measures, and whether a manufacturer is
        /// reported.
        /// </summary>
        private DataHeader dataHeader = new DataHeader();
        /// <summary>
        /// Holds MBus.CounterResult objects in telegram order. The list positions are the 1-based
        /// counter numbers shown in GetFullReadoutInfo and in counter warning events.
        /// </summary>
        private ArrayList counterList = new ArrayList();

        #region Resource

        /// <summary>
        /// (Meter Type) to display
        /// </summary>
        /// <remarks>10-character limit</remarks>
        public static string rsMeterType
        {
            get { return Resources.ReadingResultMBus_MeterType; }
        }

        /// <summary>
        /// Caption texts come from Resources. Their lengths, not a fixed width, set the name column
        /// of the readout info.
        /// </summary>
        private static string rsMeterID
        {
            get { return Resources.ReadingResultMBus_MeterID; }
        }

        private static string rsManufacturer
        {
            get { return Resources.ReadingResultMBus_Manufacturer; }
        }

        private static string rsVersion
        {
            get { return Resources.ReadingResultMBus_MeterVersion; }
        }

        private static string rsPhysicalMedium
        {
            get { return Resources.ReadingResultMBus_MeasuredMedium; }
        }

        private static string rsAccessNo
        {
            get { return Resources.ReadingResultMBus_AccessNo; }
        }

        private static string rsStatus
        {
            get { return Resources.ReadingResultMBus_Status; }
        }

        private static string rsSignature
        {
            get { return Resources.ReadingResultMBus_Signature; }
        }

        private static string rsDeviceNo
        {
            get { return Resources.ReadingResultMBus_DeviceNo; }
        }

        private static string rsTarifNo
        {
            get { return Resources.ReadingResultMBus_TariffNo; }
        }

        private static string rsStorageNo
        {
            get { return Resources.ReadingResultMBus_StorageNo; }
        }

        private static string rsCounter
        {
            get { return Resources.ReadingResultMBus_Counter; }
        }

        /// <summary>
        /// Received data is damaged
        /// </summary>
        /// <remarks>16-character limit</remarks>
        private static string rsReceivedDataDamaged
        {
            get { return Resources.ReadingResultMBus_ReceivedDataDamaged; }
        }


        /// <summary>
        /// (Primary) Address
        /// </summary>
        /// <remarks>16-character limit</remarks>
        public static string rsPrimaryAddress
        {
            get { return Resources.ReadingResultMBus_PrimaryAddress; }
        }

        /// <summary>
        /// (Baud Rate)
        /// </summary>
        /// <remarks>17-character limit</remarks>
        public static string rsBaudRate
        {
            get { return Resources.ReadingResultMBus_BaudRate; }
        }

        #endregion

        /// <include file='Specification.xml' path='Alreno_Specification/ReadingResultMBus/Protocol/Constructors()'/>
        public ReadingResultMBus()
        {
            // Type 0 makes getHeaderInfo skip the meter type line. doReadout and DecodeReadout
            // overwrite it with the type derived from header and counters, and ReadMeter receives
            // the current value.
            Type = 0;
        }

        /// <summary>
        /// M-Bus protocol
        /// </summary>
        protected VelleriaProtocolMBus protocol
        {
            // Each access goes through DataManager.Instance, so setup, setdown and doReadout all
            // act on the one shared protocol object.
            get { return DataManager.Instance.ProtocolMBus; }
        }

        /// <see cref="ReadingResult.setup()"/>
        protected override void setup()
        {
            // The base setup runs first, then the baud rate and parity callback are applied to the
            // protocol.
            base.setup();
            protocol.ChangeBaudRate(Baud);
            protocol.ChangeParityProc = new ChangeParityProc(changeParity);
        }

        /// <see cref="ReadingResult.setdown()"/>
        protected override void setdown()
        {
            // The callback is cleared before the base teardown, so the shared protocol no longer
            // calls changeParity on this instance after setdown.
            protocol.ChangeParityProc = null;
            base.setdown();
        }

        /// <summary>
        /// Change parity
        /// </summary>
        /// <param name="parity">"N", "O", "E", or "M"</param>
        private void changeParity(string parity)
        {
            ((SelmeVia.Communication.SerialCommunicator)com).ChangeParity(parity);
        }

        /// <summary>
        /// Return a picture information of the meter
        /// </summary>
        /// <param name="type">Meter type</param>
        /// <param name="address">Primary address</param>
        /// <param name="dataHeader">Data header</param>
        /// <returns>A picture information is returned</returns>
        private string getHeaderInfo(short type, byte address, DataHeader dataHeader)
        {
            string s = "";
            string str;

            // The column width uses the instance's Type, Address and dataHeader. The conditions
            // below mirror GetReadoutInfoColWidth, so every caption printed here was counted in
            // that width.
            int nameColWidth = GetReadoutInfoColWidth();
            // Header type 0 is the fixed structure; it shows ID, access number and status. VarFull
            // adds manufacturer, version and medium, and VarReduced shows access number, status
            // and signature without the ID.
            if (type != 0)
            {
                str = rsMeterType + ": ";
                str = str.PadRight(nameColWidth);
                s += str + MeterType.GetName(type) + "\r\n";
            }

            if (address != 254)
            {
                str = rsPrimaryAddress + ": ";
                str = str.PadRight(nameColWidth);
                s += str + address.ToString() + "\r\n";
            }

            if (dataHeader.HeaderType == 0 || dataHeader.HeaderType == DataHeaderType.VarFull)
            {
                str = rsMeterID + ": ";
                str = str.PadRight(nameColWidth);
                s += str + dataHeader.SecondaryAddress.IDHex + "\r\n";
            }

            if (dataHeader.HeaderType == DataHeaderType.VarFull)
            {
                str = rsManufacturer + ": ";
                str = str.PadRight(nameColWidth);
                // The manufacturer is shown both as text and as its code in four hex digits, for
                // example "ABC (0443)".
                s += str + dataHeader.SecondaryAddress.ManufacturerStr + " (" + dataHeader.SecondaryAddress.Manufacturer.ToString("X4") + ")\r\n";

                str = rsVersion + ": ";
                str = str.PadRight(nameColWidth);
                s += str + dataHeader.SecondaryAddress.Version.ToString() + "\r\n";

                str = rsPhysicalMedium + ": ";
                str = str.PadRight(nameColWidth);
                s += str + MBusStrings.GetPhysicalMediumStr(dataHeader.SecondaryAddress.PhysicalMedium) + " (" + dataHeader.SecondaryAddress.PhysicalMedium.ToString() + ")\r\n";
            }

            if (dataHeader.HeaderType == 0 || dataHeader.HeaderType == DataHeaderType.VarFull || dataHeader.HeaderType == DataHeaderType.VarReduced)
            {
                str = rsAccessNo + ": ";
                str = str.PadRight(nameColWidth);
                s += str + dataHeader.AccessNo.ToString() + "\r\n";

                str = rsStatus + ": ";
                str = str.PadRight(nameColWidth);
                s += str + dataHeader.Status.ToString() + "\r\n";
            }

            if (dataHeader.HeaderType == DataHeaderType.VarFull || dataHeader.HeaderType == DataHeaderType.VarReduced)
            {
                str = rsSignature + ": ";
                str = str.PadRight(nameColWidth);
                s += str + dataHeader.Signature.ToString() + "\r\n";
            }

            return s;
        }

        /// <summary>
        /// Returns the longest applicable caption length plus 2. For example, if the longest
        /// caption is 14 characters, the width is 16, and "caption: " padded to 16 puts every value
        /// in column 17. For the longest caption the ": " fills the padding exactly, so its value
        /// follows directly.
        /// </summary>
        internal int GetReadoutInfoColWidth()
        {
            int width = 0;
            // Each condition matches one in getHeaderInfo; changing a line there without changing
            // it here misaligns the columns.
            if (Type != 0)
                UpdateColWidth(rsMeterType, ref width);

            if (Address != 254)
                UpdateColWidth(rsPrimaryAddress, ref width);

            if (dataHeader.HeaderType == 0 || dataHeader.HeaderType == DataHeaderType.VarFull)
                UpdateColWidth(rsMeterID, ref width);

            if (dataHeader.HeaderType == DataHeaderType.VarFull)
            {
                UpdateColWidth(rsManufacturer, ref width);
                UpdateColWidth(rsVersion, ref width);
                UpdateColWidth(rsPhysicalMedium, ref width);
            }

            if (dataHeader.HeaderType == 0 || dataHeader.HeaderType == DataHeaderType.VarFull || dataHeader.HeaderType == DataHeaderType.VarReduced)
            {
                UpdateColWidth(rsAccessNo, ref width);
                UpdateColWidth(rsStatus, ref width);
            }

            if (dataHeader.HeaderType == DataHeaderType.VarFull || dataHeader.HeaderType == DataHeaderType.VarReduced)
            {
                UpdateColWidth(rsSignature, ref width);
            }

            return width + 2;
        }

        /// <summary>
        /// Keeps a running maximum: it raises aWidth to the caption length only when the caption is
        /// longer.
        /// </summary>
        private void UpdateColWidth(string aCaption, ref int aWidth)
        {
            int w = aCaption.Length;
            if (w > aWidth)
                aWidth = w;
        }

        /// <summary>
        /// Return a counter header information
        /// </summary>
        /// <param name="index">Index number</param>
        /// <param name="counter">Counter information</param>
        /// <param name="dataHeader">Data header</param>
        /// <returns>A counter header information is returned</returns>
        private static string getCounterHeader(int index, MBus.CounterResult counter, DataHeader dataHeader)
        {
            string s = "";

            // Pads the 1-based index to three digits, so index 7 becomes "007: ".
            string str = index.ToString();
            str = str.PadLeft(3, '0');
            s += str + ": ";

            s += MBusStrings.GetValueTypeStr(counter.ResultValueType) + " - ";

            // Fixed-structure telegrams identify counters by physical medium. Variable ones use
            // device, tariff and storage numbers instead.
            if (dataHeader.HeaderType == 0)
                s += rsPhysicalMedium + ": " + MBusStrings.GetPhysicalMediumStr(counter.PhysicalMedium);
            else
            {
                s += rsDeviceNo + ": " + counter.DeviceNo.ToString() + ", ";
                s += rsTarifNo + ": " + counter.TariffNo.ToString() + ", ";
                s += rsStorageNo + ": " + counter.StorageNo.ToString();
            }
            s += "\r\n";

            return s;
        }

        /// <summary>
        /// Return a counter value information
        /// </summary>
        /// <param name="counter">Counter information</param>
        /// <returns>A counter value information is returned</returns>
        private static string getCounterValue(MBus.CounterResult counter)
        {
            // A warning replaces value, unit and remark entirely. Otherwise each part is appended
            // only when present, for example " Volume = 12.5 [m3] (remark)".
            string s = " ";
            s += MBusStrings.GetMediumStr(counter.Medium, counter.ExtendedNo) + " = ";
            if (counter.Warning != null)
                s += counter.Warning;
            else
            {
                if (counter.Value != null)
                    s += counter.Value.ToString() + " ";

                if (counter.Unit != null)
                    s += "[" + counter.Unit + "]";

                if (counter.Remark != null)
                    s += " (" + counter.Remark + ")";
            }
            s += "\r\n";

            return s;
        }

        /// <summary>
        /// Return the index of main counter
        /// </summary>
        /// <param name="counterList">Counter List</param>
        /// <returns>Return the index of main counter [-1: not found]</returns>
        private static int getMainCounter(ArrayList counterList)
        {
            // Returns the first counter whose medium is Energy, Volume or Power. For the media
            // [Temperature, Volume, Energy] it returns 1. Without such a counter it falls back to
            // index 0, and only an empty list gives -1.
            for (int i = 0; i < counterList.Count; i++)
            {
                MBus.CounterResultMedium medium = (counterList[i] as MBus.CounterResult).Medium;
                if (medium == MBus.CounterResultMedium.Energy ||
                    medium == MBus.CounterResultMedium.Volume ||
                    medium == MBus.CounterResultMedium.Power)
                {
                    return i;
                }
            }
            if (counterList.Count > 0)
                return 0;

            return -1;
        }

        /// <summary>
        /// Return Counter Type
        /// </summary>
        /// <param name="counter">Counter information</param>
        /// <returns>Returns Counter Type</returns>
        private static short getCounterType(MBus.CounterResult counter)
        {
            // Maps the counter medium to a short counter type code. Extended media are decided by
            // ExtendedNo, for example ExtendedNo 35 returns 19. Any medium or ExtendedNo not
            // listed returns 0.
            switch (counter.Medium)
            {
                case MBus.CounterResultMedium.Energy:
                    return 7;
                case MBus.CounterResultMedium.Volume:
                    return 11;
                case MBus.CounterResultMedium.Mass:
                    return 15;
                case MBus.CounterResultMedium.OnTime:
                    return 5;
                case MBus.CounterResultMedium.OperatingTime:
                    return 6;
                case MBus.CounterResultMedium.Power:
                    return 9;
                case MBus.CounterResultMedium.VolumeFlow:
                    return 12;
                case MBus.CounterResultMedium.MassFlow:
                    return 16;
                case MBus.CounterResultMedium.FlowTemperature:
                    return 13;
                case MBus.CounterResultMedium.ReturnTemperature:
                    return 13;
                case MBus.CounterResultMedium.TemperatureDifference:
                    return 14;
                case MBus.CounterResultMedium.ExternalTemperature:
                    return 13;
                case MBus.CounterResultMedium.Pressure:
                    return 17;
                case MBus.CounterResultMedium.TimePoint:
                    return 5;
                case MBus.CounterResultMedium.UnitsForHCA:
                    return 2;
                case MBus.CounterResultMedium.AveragingDuration:
                    return 6;
                case MBus.CounterResultMedium.ActualityDuration:
                    return 6;
                case MBus.CounterResultMedium.FabricationNo:
                    return 2;
                case MBus.CounterResultMedium.EnhancedID:
                    return 2;
                case MBus.CounterResultMedium.BussAddress:
                    return 18;
                case MBus.CounterResultMedium.Temperature:
                    return 13;
                case MBus.CounterResultMedium.Extended:
                    switch (counter.ExtendedNo)
                    {
                        case 0:
                            return 18;
                        case 1:
                            return 18;
                        case 2:
                            return 18;
                        case 3:
                            return 18;
                        case 4:
                            return 18;
                        case 5:
                            return 2;
                        case 6:
                            return 2;
                        case 7:
                            return 2;
                        case 8:
                            return 2;
                        case 9:
                            return 2;
                        case 10:
                            return 2;
                        case 11:
                            return 2;
                        case 12:
                            return 2;
                        case 13:
                            return 2;
                        case 14:
                            return 2;
                        case 15:
                            return 2;
                        case 16:
                            return 2;
                        case 17:
                            return 18;
                        case 18:
                            return 18;
                        case 19:
                            return 18;
                        case 20:
                            return 18;
                        case 21:
                            return 18;
                        case 22:
                            return 18;
                        case 23:
                            return 18;
                        case 24:
                            return 2;
                        case 25:
                            return 18;
                        case 26:
                            return 18;
                        case 27:
                            return 18;
                        case 28:
                            return 6;
                        case 29:
                            return 5;
                        case 30:
                            return 6;
                        case 31:
                            return 5;
                        case 32:
                            return 6;
                        case 33:
                            return 6;
                        case 34:
                            return 2;
                        case 35:
                            return 19;
                        case 36:
                            return 20;
                        case 37:
                            return 18;
                        case 38:
                            return 18;
                        case 39:
                            return 18;
                        case 40:
                            return 18;
                        case 41:
                            return 18;
                        case 42:
                            return 5;
                        case 43:
                            return 18;
                        case 44:
                            return 2;
                        case 45:
                            return 6;
                        case 46:
                            return 6;
                        case 47:
                            return 3;
                        case 48:
                            return 18;
                        case 49:
                            return 2;
                        case 50:
                            return 6;
                        case 51:
                            return 18;
                        case 52:
                            return 13;
                        case 53:
                            return 7;
                        case 54:
                            return 9;
                        default:
                            return 0;
                    }
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Returns the value text of the first FabricationNo counter, or null when the list has
        /// none.
        /// </summary>
        private static string getFabNo(ArrayList counterList)
        {
            for (int i = 0; i < counterList.Count; i++)
            {
                if ((counterList[i] as MBus.CounterResult).Medium == MBus.CounterResultMedium.FabricationNo)
                    return (counterList[i] as MBus.CounterResult).Value.ToString();
            }
            return null;
        }

        /// <see cref="ReadingResult.encodeReadout(BinFile)"/>
        /// <remarks>True is returned always.</remarks>
        protected override bool encodeReadout(BinFile bin)
        {
            // Encoding cannot report failure here, so the override always reports success.
            EncodeReadout(bin);
            return true;
        }

        /// <see cref="ReadingResult.decodeReadout(BinFile)"/>
        protected override void decodeReadout(BinFile bin)
        {
            // A stored readout is decoded with trimmed false, so the static TrimmedData flag stays
            // off for normal files.
            DecodeReadout(bin, false);
        }

        /// <summary>
        /// Encode data of the instance into a binary-file
        /// </summary>
        /// <param name="bin">Binary file</param>
        /// <remarks>This method throws no exceptions.</remarks>
        public void EncodeReadout(BinFile bin)
        {
            // Only the address and raw bytes are written. Header, counters and Type are rebuilt by
            // parsing rawData in DecodeReadout.
            bin.Add(BinFileElementID.MBusAddress, Address);
            bin.Add(BinFileElementID.MBusRawData, (byte[])rawData);
        }

        /// <summary>
        /// Decode data of binary file into the instance
        /// </summary>
        /// <param name="bin">Binary file</param>
        /// <param name="trimmed">Trimmed data flag (if True, meter data is unknown meter.)</param>
        /// <exception cref="System.Exception"><paramref name="bin"/> is invalid.</exception>
        public void DecodeReadout(BinFile bin, bool trimmed)
        {
            // Elements other than address and raw data are ignored. If an ID occurs twice, the
            // later element wins.
            foreach (BinFileElement elm in bin.Values)
            {
                switch ((BinFileElementID)elm.ElementID)
                {
                    case BinFileElementID.MBusAddress:
                        Address = elm.AsByte;
                        break;
                    case BinFileElementID.MBusRawData:
                        rawData = (ByteBuffer)elm.AsBytes;
                        break;
                }
            }

            ByteBuffer rd;

            try
            {
                rd = new ByteBuffer(rawData);

                // Process data header
                bool isLongFrame;
                DataHeaderType dataHeaderType;
                // Clears the list so decoding into a reused instance does not append to counters
                // from an earlier readout.
                counterList.Clear();

                // TrimmedData is a static setting on MBusFrame. It is set for this parse and reset
                // in the finally block, so a failed parse does not leave it set for later callers.
                MBus.MBusFrame.TrimmedData = trimmed;
                try
                {
                    // The loop ends only once rd.Count reaches 0, so each GetNextFrame call has to
                    // take its frame out of rd. Counters from all frames accumulate in one list,
                    // and Address keeps the value from the last frame.
                    while (rd.Count > 0)
                    {

                        // Get next frame
                        ByteBuffer frame = MBus.MBusFrame.GetNextFrame(rd);
                        // Process long-frame
                        MBus.MBusFrame.ProcessLongFrame(frame, out isLongFrame, out Address, out dataHeaderType);

                        // Header type 0 selects fixed-structure parsing. Every other header type
                        // goes through variable-structure parsing, which also receives the header
                        // type.
                        if (dataHeaderType == 0)
                            MBus.MBusFrame.ProcessFixedStructure(frame, isLongFrame, ref dataHeader, counterList);
                        else
                        {
                            bool eoy;

                            MBus.MBusFrame.ProcessVarStructure(frame, isLongFrame, dataHeaderType, ref dataHeader, out eoy, counterList);
                        }
                    }
                }
                finally
                {
                    MBus.MBusFrame.TrimmedData = false;
                }
            }
            catch (MBus.MBusException MBe)
            {
                // Only M-Bus parse errors become FormatException, keeping their message. Other
                // exceptions pass through unchanged.
                throw new FormatException(MBe.Message);
            }
            // Runs only after a successful parse, deriving Type from the rebuilt header and
            // counters.
            this.Type = VelleriaProtocolMBus.GetMeterType(dataHeader, counterList);
        }

        /// <see cref="ReadingResult.doReadout()"/>
        protected override bool doReadout()
        {
            try
            {
                // Address and dataHeader are passed by reference and counterList and rawData by
                // object, so the meter's answer lands directly in this instance's fields.
                protocol.ReadMeter(ref Address, Type, Baud, Wakeup, ref dataHeader, counterList, rawData, MaxTelegramCount, resetMinMax);

                Type = VelleriaProtocolMBus.GetMeterType(dataHeader, counterList);
                _MeterID = dataHeader.SecondaryAddress.IDHex;
                _FabNo = ReadingResultMBus.getFabNo(counterList);

                // Resets the value first, so a readout without a usable main counter leaves NaN
                // and null rather than the values of an earlier readout.
                _Value = double.NaN;
                _ValueUnit = null;
                int k = getMainCounter(counterList);
                if (k != -1)
                {
                    maincounter = getCounterType((counterList[k] as MBus.CounterResult));

                    object o = (counterList[k] as MBus.CounterResult).Value;
                    // Only a double value is taken over. Unit, MainIndex, MBusDataType and
                    // CorrectionFactor are copied only in that case, so they keep earlier values
                    // otherwise.
                    if (o is double)
                    {
                        _Value = (double)o;
                        _ValueUnit = (counterList[k] as MBus.CounterResult).Unit;
                        MainIndex = (counterList[k] as MBus.CounterResult).ReturnedValue;
                        MBusDataType = (counterList[k] as MBus.CounterResult).MBusDataType;
                        CorrectionFactor = (counterList[k] as MBus.CounterResult).CorrectionFactor;
                    }
                }
                else
                {
                    // With no counters at all, the main counter type comes from the meter type
                    // table for Type; the manufacturer output is not used.
                    string mf;
                    MeterType.GetManufacturerAndCounter(Type, out mf, out maincounter);
                }

                return true;
            }
            catch (MBus.MBusException MBe)
            {
                // A damaged long frame is reported with the localized short text, and other M-Bus
                // errors keep their own message. The result is shown as progress and false is
                // returned; other exception types propagate.
                if (MBe.Kind == MBus.MBusExceptionKind.InvalidLongFrame)
                {
                    ErrorMsg = rsReceivedDataDamaged;
                }
                else
                {
                    ErrorMsg = MBe.Message;
                }
                protocol.Com.ShowProgress(ErrorMsg);
                return false;
            }
        }

        /// <see cref="ReadingResult.encodeEvents(EventCollection)"/>
        protected override void encodeEvents(EventCollection aEvents)
        {
            base.encodeEvents(aEvents);

            // Status bits 3, 4 and 5 are tested independently, so one status byte can add up to
            // three events after the base events.
            if (MBus.MBusFrame.Bit(dataHeader.Status, 3) == true)	  // Application busy
            {
                aEvents.Add(new Event(EventKind.Error, EventType.ReadingError_BusyError, DateTime.Now, null, null));
            }

            if (MBus.MBusFrame.Bit(dataHeader.Status, 4) == true)	  // Any application error
            {
                aEvents.Add(new Event(EventKind.Alert, EventType.ReadingError_ApplicationError, DateTime.Now, null, null));
            }

            if (MBus.MBusFrame.Bit(dataHeader.Status, 5) == true)	  // Power low
            {
                aEvents.Add(new Event(EventKind.Alert, EventType.ReadingError_PowerError, DateTime.Now, null, null));
            }

            // Each counter with a warning adds one error event numbered from 1, for example
            // "Counter 2 - warning text".
            for (int i = 0; i < counterList.Count; i++)
            {
                if ((counterList[i] as MBus.CounterResult).Warning != null)
                {
                    aEvents.Add(new Event(EventKind.Error, EventType.ReadingError_ReceivedDataIsIllegal, DateTime.Now, null, rsCounter + " " + (i + 1).ToString() + " - " + (counterList[i] as MBus.CounterResult).Warning));
                }
            }
        }

        /// <include file='Specification.xml' path='Alreno_Specification/ReadingResultMBus/GetFullReadoutInfo()'/>
        public override string GetFullReadoutInfo()
        {
            // Header lines come first, then a header line and a value line for each counter in
            // list order.
            string s = getHeaderInfo(this.Type, this.Address, this.dataHeader);
            for (int i = 0; i < counterList.Count; i++)
            {
                s += getCounterHeader(i + 1, counterList[i] as MBus.CounterResult, dataHeader);
                s += getCounterValue(counterList[i] as MBus.CounterResult);
            }
            return s;
        }

        /// <include file='Specification.xml' path='Alreno_Specification/ReadingResultMBus/GetOneLineReadoutInfo()'/>
        public override string GetOneLineReadoutInfo()
        {
            // Recomputes the meter type from header and counters instead of using the Type field.
            // The address is padded to three digits, for example "005 - name".
            short t = VelleriaProtocolMBus.GetMeterType(dataHeader, counterList);
            return Address.ToString().PadLeft(3, '0') + " - " + MeterType.GetName(t);
        }

        /// <include file='Specification.xml' path='Alreno_Specification/ReadingResultMBus/GetConfigStr(byte,int,short)()'/>
        public static string GetConfigStr(byte address, int baud, short type)
        {
            // Writes keys MBAdd, Baud and Type; FillReadout stores the result in the ConfigStr
            // column.
            ConfigStr cs = new ConfigStr();

            cs["MBAdd"] = address.ToString();
            cs["Baud"] = baud.ToString();
            cs["Type"] = type.ToString();

            return cs.ToString();
        }

        /// <see cref="ReadingResult.GetConfigStr()"/>
        public override string GetConfigStr()
        {
            return ReadingResultMBus.GetConfigStr(Address, Baud, Type);
        }

        /// <include file='Specification.xml' path='Alreno_Specification/ReadingResultMBus/FillReadout(object[])()'/>
        public override void FillReadout(object[] rdt_values)
        {
            // A manufacturer is known only from a VarFull header. Every other header type stores
            // DataManager.ManufacturerUnknown.
            if (dataHeader.HeaderType == DataHeaderType.VarFull)
                rdt_values[(int)Column.Manufacturer] = dataHeader.SecondaryAddress.ManufacturerStr;
            else
                rdt_values[(int)Column.Manufacturer] = DataManager.ManufacturerUnknown;

            rdt_values[(int)Column.CounterType] = maincounter;

            // When the value is null, the Value and ValueUnit columns are left untouched.
            if (ValueIsNull == false)
            {
                double newValue;
                // Converts the value to the unit configured for the main counter type. If
                // Unit.Transform returns false, the meter's own value and unit are stored instead.
                string newUnit = DataManager.UnitSet.GetUnitByCounterID(maincounter);
                if (SelmeVia.Unit.Transform(_Value, _ValueUnit, newUnit, out newValue))
                {
                    rdt_values[(int)Column.Value] = newValue;
                    rdt_values[(int)Column.ValueUnit] = newUnit;
                }
                else
                {
                    rdt_values[(int)Column.Value] = _Value;
                    rdt_values[(int)Column.ValueUnit] = _ValueUnit;
                }
            }

            rdt_values[(int)Column.MeterID] = _MeterID;
            rdt_values[(int)Column.FabricNo] = _FabNo;
            // The start date is the time FillReadout runs, not a time taken from the meter.
            rdt_values[(int)Column.StartDate] = DateTime.Now;
            rdt_values[(int)Column.ConfigStr] = ReadingResultMBus.GetConfigStr(Address, Baud, Type);
        }

        /// <include file='Specification.xml' path='Alreno_Specification/ReadingResultMBus/GetMainCounterValue()'/>
        public double GetMainCounterValue()
        {
            // Uses the same selection as doReadout, but reads counterList directly, so it also
            // works after DecodeReadout, which does not set _Value. Returns NaN for an empty list
            // or a non-double value.
            int k = getMainCounter(counterList);
            if (k != -1)
            {
                object o = (counterList[k] as MBus.CounterResult).Value;
                if (o is double)
                {
                    return (double)o;
                }
            }

            return double.NaN;
        }

        /// <include file='Specification.xml' path='Alreno_Specification/ReadingResultMBus/GetMeterInfo/Method()'/>
        public void GetMeterInfo(out string manufacturer, out byte medium, out byte version)
        {
            // Defaults of "" and 0xFF are returned unless the header is VarFull, the only header
            // type that carries these fields here.
            manufacturer = "";
            medium = 0xFF;
            version = 0xFF;

            if (dataHeader.HeaderType == MBus.DataHeaderType.VarFull)
            {
                manufacturer = dataHeader.SecondaryAddress.ManufacturerStr;
                medium = dataHeader.SecondaryAddress.PhysicalMedium;
                version = dataHeader.SecondaryAddress.Version;
            }
        }

        /// <summary>
        /// Counter type code of the main counter, set by doReadout from getCounterType or from the
        /// meter type table. FillReadout writes it to the CounterType column and uses it to pick
        /// the target unit.
        /// </summary>
        public short maincounter;

        /// <summary>
        /// Specifies whether max and min are redefined
        /// </summary>
        internal bool resetMinMax = false;

        /// <summary>
        /// Main Index
        /// </summary>
        public object MainIndex;

        /// <summary>
        /// Copied from the main counter only when its value is a double.
        /// </summary>
        public MBus.MBusFrame.MBusDataType MBusDataType;

        /// <summary>
        /// Rounding Factor
        /// </summary>
        public double CorrectionFactor;
    }
}
