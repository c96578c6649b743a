/*
 * Reads Scout radio modules through a local wavecard and turns their answers into
 * ReadingResultScout records, building on the framing and send methods inherited from
 * ScoutProtocol. A caller sets COMPort, may set a repeater route with SetRelayMode, and then
 * starts BroadcastReadout, MeterListReadout or OneMeterReadout. Each of these passes every module
 * to SingleModuleReadout, which takes an M-Bus path for ScoutMB modules and a detail path for the
 * others, reading pulse weights, events, logger data and IDs. The answers collect in private
 * per-module fields that InitReadoutContext resets, and WriteReadingResult builds each result from
 * whatever those fields hold. Fast mode fills the same fields from stored config entries instead
 * of radio requests, and failures go into the inherited error code and message and out through
 * optional UI callbacks.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using SelmeVia;
using SelmeVia.Communication;
using SelmeVia.Protocols.Scout;
using SelmeVia.Protocols.MBus;
using melroza;

namespace melroza
{
    /// <summary>
    /// Readout state lives in instance fields shared by every readout method, so two readouts on
    /// one instance must not run at the same time. Each module's data is cleared by
    /// InitReadoutContext before that module is read.
    /// </summary>
    public class VelleriaProtocolScout : SelmeVia.Protocols.Scout.ScoutProtocol
    {
        /// <summary>
        /// 255 (0xFF) means the wakeup period is unknown. It is filled from a GetType answer, the
        /// config entry "WP" or internal parameter 3, and becomes a wakeup length of period × 1000
        /// + 100, capped at 10000.
        /// </summary>
        byte _WakeupPeriod;
        /// <summary>
        /// 0 means the type is not known yet. 910 is what GetMeterType returns for Waveflow modules
        /// when no global indexes are available, and the code refines it once indexes arrive. 919
        /// and 920 are the values for repeaters and the wavecard, which IsMeter(short) rejects.
        /// </summary>
        short _MeterType;
        /// <summary>
        /// The answers below are cached for the module being read and stay null until their request
        /// succeeds. WriteReadingResult treats null as "not read".
        /// </summary>
        ScoutAnswerGetType _GetTypeAnswer;
        ScoutAnswerReadGlobalIndexes _IndexesAnswer;
        ScoutAnswerReadDataloggerAB _LoggerABAnswer;
        ScoutAnswerReadDataloggerCD _LoggerCDAnswer;
        /// <summary>
        /// MeterID and fabrication number: null means unknown. They come from the config entry in
        /// fast mode, or from the module, and the service feature can overwrite them with read-back
        /// values.
        /// </summary>
        string _MeterID;
        string _FabNO;
        /// <summary>
        /// Cached config entry for the current module, valid only while GetConfigStr finds that its
        /// "Input" or "MBAdd" matches the request.
        /// </summary>
        ConfigStr _ConfigStr;

        /// <summary>
        /// 0xFE stands for "no particular slave" and is also the value callers pass to read all
        /// M-Bus slaves. ScoutMBMeterReadout sets the real slave address before reading so that the
        /// result carries it even on failure.
        /// </summary>
        byte _MBusAddress;
        /// <summary>
        /// Set once a first M-Bus telegram has been read. Together with error code 260,
        /// WriteReadingResult uses it to report a silent slave as "no meter detected" instead of a
        /// failed readout.
        /// </summary>
        bool _MBusMeterReply;
        /// <summary>
        /// Number of slave addresses reported in the global indexes. CorrectScoutMBLoggerFailure
        /// also uses it to choose how many logger entries to check: 12 when it is 2, otherwise 24.
        /// </summary>
        int _MBusSlavesCount;

        /// <summary>
        /// Reset to a default object before each slave. A real value is read only during
        /// stored-value readout of certain M-Bus types, and WriteLoggerScoutMB checks it to decide
        /// on logger correction.
        /// </summary>
        ScoutFirmwareVersion _FirmwareVersion;

        /// <summary>
        /// Use the ReadingManager property, which fills this field on first access.
        /// </summary>
        ReadingManagerScout _ReadingManager;

        public bool FastMode = true;//Использовать быстрый режим
        public bool EventsInFastMode = true;//Читать события в быстром режиме
        public bool ForRoute = false;//Маршрутный режим
        public bool StoredValues = false;//Читать месячные значения
        public int MaxPollingPoints = 40;//Максималное число точек опроса счетчика

        /// <summary>
        /// Holds the ComException kind whenever HandleException sees one, next to error code 257.
        /// ClearError resets it to 0.
        /// </summary>
        protected int _ComExceptionCode;
        public int ComExceptionCode { get { return _ComExceptionCode; } }



        /// <summary>
        /// Localized message texts. Each is fetched from the resources on every access rather than
        /// cached.
        /// </summary>
        private static string rsInvalidCOMName { get { return melroza.Resources.VelleriaScoutProtocol_InvalidSerialPortName; } }
        private static string rsAddress { get { return melroza.Resources.VelleriaScoutProtocol_Address; } }
        private static string rsFirmware { get { return melroza.Resources.VelleriaScoutProtocol_Firmware; } }
        private static string rsReadingAllMeters { get { return melroza.Resources.VelleriaScoutProtocol_ReadingAllMeters; } }
        private static string rsReadingMeterList { get { return melroza.Resources.VelleriaScoutProtocol_ReadingMeterList; } }
        private static string rsReadingIndex { get { return melroza.Resources.VelleriaScoutProtocol_ReadingIndex; } }
        private static string rsReadingUnit { get { return melroza.Resources.VelleriaScoutProtocol_ReadingUnit; } }
        private static string rsReadingMeterID { get { return melroza.Resources.VelleriaScoutProtocol_ReadingMeterID; } }
        private static string rsReadingFabNo { get { return melroza.Resources.VelleriaScoutProtocol_ReadingFabNo; } }
        private static string rsReadingEvents { get { return melroza.Resources.VelleriaScoutProtocol_ReadingEvents; } }
        private static string rsReadingMonthVals { get { return melroza.Resources.VelleriaScoutProtocol_ReadingMonthVals; } }
        private static string rsReadingMonthValsAB { get { return melroza.Resources.VelleriaScoutProtocol_ReadingMonthValsAB; } }
        private static string rsReadingMonthValsCD { get { return melroza.Resources.VelleriaScoutProtocol_ReadingMonthValsCD; } }
        private static string rsReadingWakeupPeriod { get { return melroza.Resources.VelleriaScoutProtocol_ReadingWakeupPeriod; } }
        private static string rsReadingAutoAdaptionMode { get { return melroza.Resources.VelleriaScoutProtocol_ReadingAutoAdaptionMode; } }
        private static string rsNoResponse { get { return melroza.Resources.VelleriaScoutProtocol_RemoteModuleDoesNotRespond; } }
        private static string rsWaveCardTestOk { get { return melroza.Resources.VelleriaScoutProtocol_WavecardTestOK; } }
        private static string rsWavecardReset { get { return melroza.Resources.VelleriaScoutProtocol_WavecardReset; } }
        private static string rsWavecardInitialization { get { return melroza.Resources.VelleriaScoutProtocol_WavecardInitialization; } }
        private static string rsWavecardInitialized { get { return melroza.Resources.VelleriaScoutProtocol_WavecardInitialized; } }
        private static string rsWavecardInitFailed { get { return melroza.Resources.VelleriaScoutProtocol_WavecardInitializationFailed; } }
        private static string rsCheckPortSettings { get { return melroza.Resources.VelleriaScoutProtocol_CheckPortSettings; } }
        private static string rsNoWavecard { get { return melroza.Resources.VelleriaScoutProtocol_NoWavecard; } }
        private static string rsCheckAddressAndRSSI { get { return melroza.Resources.VelleriaScoutProtocol_CheckAddressAndRSSI; } }
        private static string rsCheckRSSI { get { return melroza.Resources.VelleriaScoutProtocol_CheckRSSI; } }
        private static string rsReadoutFailed { get { return melroza.Resources.VelleriaScoutProtocol_ReadoutFailed; } }
        private static string rsNoRemoteAnswer { get { return melroza.Resources.VelleriaScoutProtocol_NoRemoteAnswer; } }
        private static string rsReadingMBusMeterList { get { return melroza.Resources.VelleriaScoutProtocol_ReadingMBusMeterList; } }
        private static string rsReadingMBusMeterData { get { return melroza.Resources.VelleriaScoutProtocol_ReadingMBusMeterData; } }
        private static string rsMBusMeterDoesntAnswer { get { return melroza.Resources.VelleriaScoutProtocol_MBusMeterDoesntAnswer; } }
        private static string rsCheckMBusModuleConfig { get { return melroza.Resources.VelleriaScoutProtocol_CheckMBusModuleConfig; } }
        private static string rsServiceFeatureR1Weight { get { return melroza.Resources.VelleriaScoutProtocol_ServiceFeatureR1Weight; } }
        private static string rsUpdatingPulseWeight { get { return melroza.Resources.VelleriaScoutProtocol_UpdatingPulseWeight; } }
        private static string rsPulseWeightUpdateFailed { get { return melroza.Resources.VelleriaScoutProtocol_PulseWeightUpdateFailed; } }
        private static string rsReadingLoggerSetting { get { return melroza.Resources.VelleriaScoutProtocol_ReadingLoggerSetting; } }
        private static string rsServiceFeatureR1Logger { get { return melroza.Resources.VelleriaScoutProtocol_ServiceFeatureR1Logger; } }
        private static string rsUpdatingLogger { get { return melroza.Resources.VelleriaScoutProtocol_UpdatingLogger; } }
        private static string rsLoggerUpdateFailed { get { return melroza.Resources.VelleriaScoutProtocol_LoggerUpdateFailed; } }
        private static string rsServiceFeatureMeterID { get { return melroza.Resources.VelleriaScoutProtocol_ServiceFeatureMeterID; } }
        private static string rsFeatureSkipped { get { return melroza.Resources.VelleriaScoutProtocol_FeatureSkipped; } }
        private static string rsMeterIDFabNoCorrect { get { return melroza.Resources.VelleriaScoutProtocol_MeterIDFabNoCorrect; } }
        private static string rsFeatureSkippedMeterID { get { return melroza.Resources.VelleriaScoutProtocol_FeatureSkippedMeterID; } }
        private static string rsFeatureSkippedFabNo { get { return melroza.Resources.VelleriaScoutProtocol_FeatureSkippedFabNo; } }
        private static string rsAdjustMeterID { get { return melroza.Resources.VelleriaScoutProtocol_AdjustMeterID; } }
        private static string rsAdjustFailedMeterID { get { return melroza.Resources.VelleriaScoutProtocol_AdjustFailedMeterID; } }
        private static string rsMeterIDCorrect { get { return melroza.Resources.VelleriaScoutProtocol_MeterIDCorrect; } }
        private static string rsAdjustFabNo { get { return melroza.Resources.VelleriaScoutProtocol_AdjustFabNo; } }
        private static string rsAdjustFailedFabNo { get { return melroza.Resources.VelleriaScoutProtocol_AdjustFailedFabNo; } }
        private static string rsFabNoCorrect { get { return melroza.Resources.VelleriaScoutProtocol_FabNoCorrect; } }
        private static string rsWritingMeterID { get { return melroza.Resources.VelleriaScoutProtocol_WritingMeterID; } }
        private static string rsWritingFabNo { get { return melroza.Resources.VelleriaScoutProtocol_WritingFabNo; } }
        private static string rsPolluAllTelegrams { get { return melroza.Resources.VelleriaScoutProtocol_PolluAllTelegrams; } }
        private static string rsAutoAdaptionModeOn { get { return melroza.Resources.VelleriaScoutProtocol_AutoAdaptionModeOn; } }
        private static string rsAutoAdaptionModeOff { get { return melroza.Resources.VelleriaScoutProtocol_AutoAdaptionModeOff; } }
        private static string rsWritingAutoAdaptionMode { get { return melroza.Resources.VelleriaScoutProtocol_WritingAutoAdaptionMode; } }
        private static string rsWritingAutoAdaptionFailed { get { return melroza.Resources.VelleriaScoutProtocol_WritingAutoAdaptionFailed; } }
        private static string rsReadingFirmwareVersion { get { return melroza.Resources.VelleriaScoutProtocol_ReadingFirmwareVersion; } }
        private static string rsOriginalValues { get { return melroza.Resources.VelleriaScoutProtocol_OriginalValues; } }
        private static string rsAfterCorrection { get { return melroza.Resources.VelleriaScoutProtocol_AfterCorrection; } }



        /// <summary>
        /// Receives each status line. The DoShow helpers also send the same line to
        /// com.ShowProgress, so the communicator log gets it whether or not a handler is set.
        /// </summary>
        public ShowStrProc ShowProtocolAction = null;

        /// <summary>
        /// The key identifies one display row: the module address, address-input for multi-input
        /// modules, or address-M-Bus address. A call with both arguments null (ClearActionState)
        /// means clear all rows.
        /// </summary>
        public delegate void ActionStateHandler(string aKey, string aMessage);
        public ActionStateHandler ShowActionState = null;

        /// <summary>
        /// Called with (0, 0) at the start of a broadcast, when the number of modules is not known
        /// yet.
        /// </summary>
        public delegate void ProgresHandler(int aDone, int aTotal);
        public ProgresHandler ShowProgress = null;

        /// <summary>
        /// Gets true after a module has replied to a request. It gets false from DoShowError and
        /// from a GetType request without an answer.
        /// </summary>
        public delegate void ModuleAnswersHandler(bool aValue);
        public ModuleAnswersHandler ModuleAnswers = null;

        /// <summary>
        /// Per-input counter data (type, counter, pulse weight and unit), filled from config
        /// entries, module parameters or service features and copied into each result.
        /// </summary>
        CounterInfoCollection _CounterInfo = new CounterInfoCollection();
        /// <summary>
        /// Four slots, one per input index 0 to 3. An index outside that range throws
        /// IndexOutOfRangeException from the array.
        /// </summary>
        class CounterInfoCollection
        {
            ScoutCounterInfo[] _List = new ScoutCounterInfo[4];

            public ScoutCounterInfo this[int aIndex]
            {
                get
                {
                    // A slot is created on first read, so callers can assign fields through the
                    // indexer without a null check. After Clear, the next access gives a fresh
                    // default object.
                    if (_List[aIndex] == null)
                        _List[aIndex] = new ScoutCounterInfo();

                    return _List[aIndex];
                }
            }

            public void Clear()
            {
                _List[0] = _List[1] = _List[2] = _List[3] = null;
            }
        }

        /// <summary>
        /// EventScout objects collected for the current module by ReadEventDetails.
        /// WriteReadingResult copies only those whose input matches the result's input or is
        /// Unknown.
        /// </summary>
        ArrayList _Events = new ArrayList();

        private ReadingManagerScout ReadingManager
        {
            get
            {
                // The Scout reading manager is fetched from DataManager on first use and then
                // kept. It supplies the log text and the service-feature options read throughout
                // this class.
                if (_ReadingManager == null)
                    _ReadingManager = DataManager.Instance.ReadingManagers.Scout;

                return _ReadingManager;
            }
        }

        public string COMPort
        {
            get
            {
                // Returns an empty string unless the current communicator is a serial one.
                string aResult = "";

                if (Com is SerialCommunicator)
                    aResult = ((SerialCommunicator)Com).comPort.PortName;

                return aResult;
            }

            set
            {
                // The error state is cleared first, so a stale error does not survive a successful
                // port change.
                ClearError();
                // The prefix check ignores case, and the rest must parse as an integer. For
                // example, "com7" gives port 7, while "COM" alone or "COMx" ends in InvalidCOMName
                // without touching the connection.
                try
                {
                    //? Возможно имя порта не менялось
                    if (!value.ToUpper().StartsWith("COM"))
                    {
                        SetError(ScoutActionsError.InvalidCOMName, rsInvalidCOMName);
                        return;
                    }
                    int aPortNo;
                    try
                    {
                        // Substring(3) drops the "COM" prefix. For "COM", the empty remainder
                        // makes Int32.Parse throw FormatException, which is reported as the same
                        // invalid-name error.
                        aPortNo = Int32.Parse(value.Substring(3));
                    }
                    catch (FormatException)
                    {
                        SetError(ScoutActionsError.InvalidCOMName, rsInvalidCOMName);
                        return;
                    }
                    // If the current communicator is serial on the same port (names compared
                    // ignoring case), the setter returns and keeps the open connection. Any other
                    // communicator is disconnected before the shared serial one is set up.
                    if (Com != null)
                    {
                        if (!(Com is SerialCommunicator))
                            Com.Disconnect();
                        else if (string.Compare(((SerialCommunicator)Com).comPort.PortName, value, true) != 0)
                            Com.Disconnect();
                        else
                            return;
                    }
                    // The shared DataManager serial communicator is configured for the port number
                    // and connected. Com is assigned only after Connect returns, so a throw from
                    // Connect leaves Com pointing at the communicator that was just disconnected.
                    ScoutProtocol.SetTypicalRS232communicator(DataManager.Instance.SerialCommunicator, aPortNo);
                    DataManager.Instance.SerialCommunicator.Connect();
                    Com = DataManager.Instance.SerialCommunicator;
                }
                catch (ScoutException aEx)
                {
                    // A ScoutException is recorded in the error fields instead of being rethrown,
                    // so the caller must check the error state after setting the port. Other
                    // exception types still propagate.
                    HandleException(aEx);
                }
                return;
            }
        }

        public bool DetectWavecard()
        {
            try
            {
                // Any non-null firmware answer from the local card counts as detection. Scout and
                // timeout exceptions are recorded and give false.
                ScoutResponseFirmwareVersion aResponse = (ScoutResponseFirmwareVersion)SendLocalRequest(new ScoutRequestFirmvareVersion());
                return (aResponse != null);
            }
            catch (ScoutException aEx)
            {
                HandleException(aEx);
                return false;
            }
            catch (TimeoutException aEx)
            {
                HandleException(aEx);
                return false;
            }
        }

        public string[] GetWavecardInfo()
        {
            try
            {
                // Both local requests must answer. The firmware request is sent only after the
                // radio parameter read succeeded, and any other outcome returns null with a
                // ScoutException recorded in the error fields.
                ScoutResponseReadRadioParam aRangeResponse = (ScoutResponseReadRadioParam)SendLocalRequest(new ScoutRequestReadRadioParam(5)); //пробуем узнать дальность связи
                if (aRangeResponse != null)
                {
                    ScoutResponseFirmwareVersion aFWResponse = (ScoutResponseFirmwareVersion)SendLocalRequest(new ScoutRequestFirmvareVersion());
                    if (aFWResponse != null)
                        return new string[] { aRangeResponse.Value.ToString(), aFWResponse.FirmwareVersion.ToString() };
                }
            }
            catch (ScoutException aEx)
            {
                HandleException(aEx);
            }
            return null;
        }

        public void ShowWavecardInfo(Form aOwner)
        {
            // Sets the wait cursor and pumps pending messages so the cursor shows before the
            // blocking request runs.
            Cursor.Current = Cursors.WaitCursor;
            System.Windows.Forms.Application.DoEvents();
            string[] aWavecardInfo = GetWavecardInfo();
            Cursor.Current = Cursors.Default;
            if (aWavecardInfo != null)
            {
                // Element 0 is shown under the address caption and element 1 under the firmware
                // caption.
                UIUtils.InfoBox(aOwner, rsWaveCardTestOk + "\r\n" + rsAddress + ": " + aWavecardInfo[0] + "\r\n" + rsFirmware + ": " + aWavecardInfo[1]);
            }
            else
            {
                // Error codes 1 and 16 both give the no-wavecard message, and for 16 the
                // communicator is also disconnected. Any other code shows the stored error
                // message.
                if (_ErrorCode == 1 || _ErrorCode == 16)
                {
                    if (_ErrorCode == 16)
                        com.Disconnect();
                    UIUtils.ErrorBox(aOwner, rsNoWavecard);
                }
                else
                    UIUtils.ErrorBox(aOwner, ErrorMessage);
            }
        }

        /// <summary>
        /// Returns the radio parameter 5 value as text after a successful setup, or null when all
        /// tries fail or a failure stops the loop.
        /// </summary>
        public string InitWavecard(int aWakeupLength)
        {
            string aResult = null;
            // The argument 1 selects DefaultWakeupLength and any other value is multiplied by
            // 1000. For example, 3 gives 3000 and 15 gives 15000, which the loop caps to 10000.
            if (aWakeupLength == 1)//По умолчанию
                aWakeupLength = DefaultWakeupLength;
            else
                aWakeupLength *= 1000;
            // Up to three attempts. Each one resets the card, sets the wakeup length, radio
            // timeout and exchange status, and then proves the card answers by reading a radio
            // parameter.
            for (int i = 0; i < 3; i++)
            {
                try
                {
                    // Progress runs from 0 to 4, one step per setup stage.
                    DoShowProgress(0, 4);

                    DoShowProtocolAction(rsWavecardReset);
                    ResetWavecard();
                    DoShowProgress(1, 4);

                    DoShowProtocolAction(rsWavecardInitialization);
                    if (aWakeupLength > 10000)
                        aWakeupLength = 10000;
                    WakupLength = aWakeupLength;
                    DoShowProgress(2, 4);

                    // 20 is also the value ScoutMBModuleReadout restores after using its longer
                    // M-Bus timeout.
                    RadioUserTimeout = 20;
                    DoShowProgress(3, 4);
                    
                    ExchangeStatus = ScoutExchangeStatus.ErrorFrameActivated; 
                    DoShowProgress(4, 4);

                    DoShowProtocolAction(rsWavecardInitialized);
                    ScoutResponseReadRadioParam aResponse = (ScoutResponseReadRadioParam)SendLocalRequest(
                        new ScoutRequestReadRadioParam(5)); //читаем дальность связи
                    if (aResponse != null)
                    {
                        // A successful read gives the value as the result and ends the retry loop.
                        aResult = aResponse.Value.ToString();
                        break;
                    }
                }
                catch (ScoutException aEx)
                {
                    // On the third attempt only the error box is shown. Earlier attempts
                    // disconnect, and a StrangePortRequest then stops at once with the no-wavecard
                    // message. Otherwise the code waits 500 ms, reconnects and tries again.
                    if (com.OnShowProgress != null)
                        com.OnShowProgress(aEx.Message);
                    if (i == 2)//Писать ошибку только в последний раз
                        UIUtils.ErrorBox(GetErrorDescription(rsWavecardInitFailed));
                    else
                    {
                        com.Disconnect();
                        if (aEx.Kind == ScoutExceptionKind.StrangePortRequest)
                        {
                            if (com.OnShowState != null)
                                com.OnShowState(aEx.Message);
                            UIUtils.ErrorBox(GetErrorDescription(rsNoWavecard));
                            break;
                        }
                        System.Threading.Thread.Sleep(500);
                        com.Connect();
                    }
                }
                catch (TimeoutException aEx)
                {
                    // A timeout ends the attempts at once, without reconnecting.
                    if (com.OnShowState != null)
                        com.OnShowState(aEx.Message);
                    UIUtils.ErrorBox(GetErrorDescription(rsWavecardInitFailed));
                    break;
                }
            }
            return aResult;

        }

        public void SetRelayMode(string aRepeater1, string aRepeater2, string aRepeater3)
        {
            try
            {
                // A null or empty first repeater turns relaying off and leaves RelayRoute as it
                // was.
                if (aRepeater1 == null || aRepeater1 == "")
                {
                    RelayRouteStatus = false;
                }
                else
                {
                    // Repeaters are added in order. The second counts only if the first is set,
                    // and the third only if the second is, so ("A", "", "C") gives a route with
                    // just A.
                    ScoutRoute aRoute = new ScoutRoute();
                    aRoute.Add(new ScoutAddress(aRepeater1));
                    if (aRepeater2 != null && aRepeater2 != "")
                    {
                        aRoute.Add(new ScoutAddress(aRepeater2));
                        if (aRepeater3 != null && aRepeater3 != "")
                        {
                            aRoute.Add(new ScoutAddress(aRepeater3));
                        }
                    }
                    RelayRoute = aRoute;
                    RelayRouteStatus = true;
                }
            }
            catch (ScoutException aEx)
            {
                // The failure is recorded first. The rethrown exception keeps the original kind
                // but carries the readout-failed description built by GetErrorDescription.
                HandleException(aEx);
                throw new ScoutException(aEx.Kind, GetErrorDescription(rsReadoutFailed));
            }
        }

        /// <summary>
        /// Reads one module, or one input or M-Bus slave of it, and throws a ScoutException unless
        /// at least one valid result comes back. The exception kind is the current error code.
        /// </summary>
        public ReadingResultScout[] OneMeterReadout(ScoutAddress aAddress, ScoutModuleInputID aInput, byte aMBusAddress)
        {
            ReadingResultScout[] aResults = null;

            ClearError();
            InitReadoutContext();
            ClearActionState();

            #region Определяем тип модуля
            // In fast mode IsMeterTypeAvailable also writes _MeterType from the config entry. Only
            // when that gives 0 is a GetType request sent, and a failed request throws at once.
            if (!IsMeterTypeAvailable(aAddress))
            {
                if (!ReadMeterType(aAddress))
                {
                    throw new ScoutException((ScoutExceptionKind)_ErrorCode, GetErrorDescription(rsReadoutFailed));
                }
                // Without global indexes, Waveflow modules get the placeholder 910 here, and
                // SingleModuleReadout refines it later.
                _MeterType = GetMeterType(_GetTypeAnswer.ModuleType, null);
            }
            //Не считываем из модулей неопознанных и ретрансляторов
            if (!IsMeter(_MeterType))
            {
                // Repeaters and the wavecard get one valid result with no readings, and no further
                // requests are sent.
                aResults = new ReadingResultScout[1];
                aResults[0] = WriteReadingResult(aAddress, ScoutModuleInputID.Unknown, true, null,
                    ReadingManager.Log);
                return aResults;
            }
            #endregion

            // SingleModuleReadout returns null when it caught an exception. Null, an array of only
            // invalid results and an array of nulls are all treated as failure below.
            aResults = SingleModuleReadout(aAddress, aInput, aMBusAddress);
            //Определим, есть ли у нас хоть один результат. Если все невалидны, то выдадим ошибку 
            bool aOneValidResult = false;
            if (aResults != null)
            {
                foreach (ReadingResultScout aTmpReadingResult in aResults)
                {
                    if (aTmpReadingResult != null && aTmpReadingResult.IsValid)
                    {
                        aOneValidResult = true;
                        break;
                    }
                }
            }
            if (!aOneValidResult)
            {
                throw new ScoutException((ScoutExceptionKind)_ErrorCode, GetErrorDescription(rsReadoutFailed));
            }

            return aResults;
        }

        /// <summary>
        /// Builds a user message from the current error code. Codes 1, 2, 3, 7, 8, 9 and 10 replace
        /// the caption with the generic communication error. Example: code 1 on serial port COM3
        /// gives "&lt;communication error&gt; &lt;no wavecard&gt; (COM3). &lt;check port
        /// settings&gt;".
        /// </summary>
        private string GetErrorDescription(string aCaption)
        {
            string aResult;

            switch (_ErrorCode)
            {
                case 1:
                case 2:
                case 3:
                case 7:
                case 8:
                case 9:
                case 10:
                    aResult = Communicator.rsCommunicationError;
                    break;
                default:
                    aResult = aCaption;
                    break;
            }
            if (_ErrorCode == 1 &&
                com is SerialCommunicator)
            {
                aResult += " " + rsNoWavecard + " (" +
                    ((SerialCommunicator)com).comPort.PortName + "). " +
                    rsCheckPortSettings;
            }
            else if (_ErrorCode == 2 ||
                _ErrorCode == 3)
            {
                // Codes 2 and 3, like the final else branch, just append the stored error message.
                aResult += " " + _ErrorMessage;
            }
            else if (_ErrorCode == 7 ||
                        _ErrorCode == 8 ||
                        _ErrorCode == 9)
            {
                // Codes 7, 8 and 9 add the no-remote-answer hint and the address/RSSI advice
                // before the stored message.
                aResult += " " + rsNoRemoteAnswer + ' ' + rsCheckAddressAndRSSI + ' ' + _ErrorMessage;
            }
            else
                aResult += " " + _ErrorMessage;
            return aResult;
        }

        /// <summary>
        /// Sends one GetType broadcast to every module in range and then reads each meter that
        /// answered. Results from any module already read are returned even if later modules fail.
        /// </summary>
        public ReadingResultScout[] BroadcastReadout()
        {
            ReadingResultScout[] aResult = null;

            ArrayList aResultList = new ArrayList();

            // Tracks whether the progress handler was already removed, so the catch blocks do not
            // remove it a second time.
            bool aBroadcastFrameHandlerCleared = false;
            try
            {
                ClearError();
                InitReadoutContext();
                DoShowProtocolAction(rsReadingAllMeters);
                DoShowProgress(0, 0);
                ClearActionState();

                // The handler is attached only while SendBroadcast runs, so its frame-count
                // progress appears during the broadcast and nowhere else.
                FrameReceived += new ScoutFrameReceivedHandler(BroadcastReadoutFrameReceived);
                // Relaying is turned off: the broadcast and the requests that follow go directly
                // to modules, whatever SetRelayMode set before.
                RelayRouteStatus = false;
                ScoutResponseReceivedBroadcast[] aResponseList = SendBroadcast(
                    new ScoutRequestSendBroadcast(ScoutAddress.Broadcast, new ScoutCommandGetType()));
                FrameReceived -= new ScoutFrameReceivedHandler(BroadcastReadoutFrameReceived);
                aBroadcastFrameHandlerCleared = true;

                // The log before per-module reading goes into the results for non-meter modules.
                // Meter results get their own log, because ReadingManager.Log is emptied before
                // each meter.
                string aLog = ReadingManager.Log;
                // Continues only when there is a response list whose first entry reports at least
                // one frame. Otherwise the method falls through to the final error handling.
                if (aResponseList != null && aResponseList.Length > 0 && aResponseList[0].TotalFrames > 0)
                {
                    // Second array of the same length that keeps only the meters. aInd counts how
                    // many entries are used.
                    ScoutResponseReceivedBroadcast[] aResponseList1 = new ScoutResponseReceivedBroadcast[aResponseList.Length];

                    int aInd = 0;
                    #region Сообщения об ответивших модулях
                    foreach (ScoutResponseReceivedBroadcast aTmpResponse in aResponseList)
                    {
                        // Cancellation is checked before each module, so a stop keeps the results
                        // already collected.
                        if (com.TestTerminate())
                            break;
                        _GetTypeAnswer = (ScoutAnswerGetType)(aTmpResponse.Answer);
                        if (!IsMeter(_GetTypeAnswer.ModuleType))
                        {
                            // Repeaters whose wakeup period is not known from the config entry get
                            // it read from the module, so their result carries it. Wavecards get
                            // no extra request.
                            if (_GetTypeAnswer.ModuleType == ScoutModuleType.Repeater &&
                                !IsWakeupPeriodAvailable(aTmpResponse.Address))
                            {
                                ReadWakeupPeriod(aTmpResponse.Address);
                            }

                            ReadingResultScout aReadingResult = WriteReadingResult(aTmpResponse.Address,
                                ScoutModuleInputID.Unknown, true, null, aLog);
                            aResultList.Add(aReadingResult);

                            DoShowActionState(aTmpResponse.Address, ScoutModuleInputID.Unknown, MeterType.GetName(aReadingResult.Type));
                        }
                        else
                        {
                            aResponseList1[aInd++] = aTmpResponse;
                        }
                    }
                    // Progress restarts with the number of meters as the total.
                    DoShowProgress(0, aInd);
                    #endregion
                    for (int i = 0; i < aInd; i++)
                    {
                        if (com.TestTerminate())
                            break;
                        // Each meter starts with a clean context and an empty log, so no data from
                        // the previous module leaks into its results.
                        InitReadoutContext();
                        ReadingManager.Log = "";

                        _GetTypeAnswer = (ScoutAnswerGetType)(aResponseList1[i].Answer);
                        // The wakeup period from the broadcast answer lets SingleModuleReadout set
                        // a matching wakeup length without another request.
                        _WakeupPeriod = (byte)_GetTypeAnswer.WakeUpPeriod;
                        ScoutAddress aAddress = aResponseList1[i].Address;

                        // 0xFE asks a ScoutMB module for all its M-Bus slaves.
                        ReadingResultScout[] aResults = SingleModuleReadout(aAddress, ScoutModuleInputID.Unknown, 0xFE);
                        if (aResults == null)
                            DoShowError(aResponseList1[i].Address, ScoutModuleInputID.Unknown, ErrorMessage);
                        else
                            aResultList.AddRange(aResults);
                        DoShowProgress(i + 1, aInd);
                    }
                }
            }
            catch (ComException aEx)
            {
                HandleException(aEx);
                // The handler is removed if the exception came before its normal removal. A
                // ComException is swallowed only when termination was requested, so a cancel
                // during a port error still returns the collected results.
                if (!aBroadcastFrameHandlerCleared)
                    FrameReceived -= new ScoutFrameReceivedHandler(BroadcastReadoutFrameReceived);
                if (!Com.TestTerminate())
                    throw aEx;
            }
            catch (ScoutException aEx)
            {
                HandleException(aEx);
                if (!aBroadcastFrameHandlerCleared)
                    FrameReceived -= new ScoutFrameReceivedHandler(BroadcastReadoutFrameReceived);
                throw aEx;
            }

            // Any collected results are returned. If there are none and an error was recorded, it
            // is rethrown by code: 259 as a plain Exception, 257 as ComException, anything else as
            // ScoutException. With no results and no error, null is returned.
            if (aResultList.Count > 0)
            {
                aResult = new ReadingResultScout[aResultList.Count];
                aResultList.CopyTo(aResult);
            }
            else
                if (_ErrorCode != (int)ScoutExceptionKind.None)
            {
                if (_ErrorCode == 259)
                    throw new System.Exception(_ErrorMessage);
                else
                    if (_ErrorCode == 257)
                    throw new ComException(_ErrorMessage);
                else
                    throw new ScoutException((ScoutExceptionKind)_ErrorCode, _ErrorMessage);
            }
            return aResult;
        }

        /// <summary>
        /// Only valid frames are parsed. Progress is given as done = TotalFrames - FrameIndex + 1,
        /// so with 10 frames, index 10 shows 1 of 10 and index 1 shows 10 of 10.
        /// </summary>
        private void BroadcastReadoutFrameReceived(ScoutProtocol sender, ByteBuffer aData)
        {
            if (ScoutFrame.IsValid(aData))
            {
                ScoutResponse aResponse = ScoutResponse.CreateFromBytes(aData);
                if ((byte)aResponse.Command == 52)//Принят фрейм ответа-туннеля
                {
                    ScoutResponseReceivedBroadcast aResponceReceived =
                        (ScoutResponseReceivedBroadcast)aResponse;
                    if (aResponceReceived.Status == ScoutResponseStatus.OK)
                    {
                        // Only frames with status OK move the progress bar.
                        DoShowProgress(aResponceReceived.TotalFrames - aResponceReceived.FrameIndex + 1,
                            aResponceReceived.TotalFrames);
                    }

                }
            }
        }

        /// <summary>
        /// Reads the given addresses one after another. There is no InitReadoutContext call here
        /// because the per-address loop calls it before each address.
        /// </summary>
        public ReadingResultScout[] MeterListReadout(ScoutAddress[] aAddressList)
        {
            ReadingResultScout[] aResults = null;
            ClearError();
            DoShowProtocolAction(rsReadingMeterList);
            // The total is the number of addresses; the loop reports i + 1 after each finished
            // address.
            DoShowProgress(0, aAddressList.Length);
            ClearActionState();

            aResults = MeterListReadoutPointByPoint(aAddressList);

            return aResults;
        }

        /// <summary>
        /// Returns an empty array rather than null when nothing was collected. An error code of 1
        /// while reading a module type throws out of the whole list.
        /// </summary>
        private ReadingResultScout[] MeterListReadoutPointByPoint(ScoutAddress[] aAddressList)
        {
            ArrayList aResultList = new ArrayList();

            // Relaying is turned off for list readout as well, so modules are addressed directly.
            RelayRouteStatus = false;
            #region Цикл запросов к модулям
            for (int i = 0; i < aAddressList.Length; i++)
            {
                if (com.TestTerminate())
                    break;
                // Each address starts with cleared module state and an empty log, so its results
                // do not carry the previous module's data.
                InitReadoutContext();
                ReadingManager.Log = "";

                ScoutAddress aAddress = aAddressList[i];
                #region Определяем тип модуля
                // The GetType request is skipped when fast mode finds a type in the config entry
                // for this address.
                if (!IsMeterTypeAvailable(aAddress))
                {
                    if (!ReadMeterType(aAddress))
                    {
                        // Error code 1 throws and ends the whole list. Other failures add one
                        // invalid result for the address and go on with the next.
                        if (_ErrorCode == 1)
                        {
                            throw new ScoutException((ScoutExceptionKind)_ErrorCode, GetErrorDescription(rsReadoutFailed));
                        }
                        else
                        {
                            aResultList.Add(WriteReadingResult(aAddress, ScoutModuleInputID.Unknown, false, null,
                                ReadingManager.Log));
                            DoShowError(aAddress, ScoutModuleInputID.Unknown, ErrorMessage);
                            continue;
                        }
                    }
                    // The repeater/wavecard check runs only when the type came from a live GetType
                    // answer. Non-meters get one valid result and no further requests.
                    if (!IsMeter(_GetTypeAnswer.ModuleType))
                    {
                        ReadingResultScout aReadingResult = WriteReadingResult(aAddress, ScoutModuleInputID.Unknown, true, null,
                            ReadingManager.Log);
                        aResultList.Add(aReadingResult);

                        DoShowActionState(aAddress, ScoutModuleInputID.Unknown, MeterType.GetName(aReadingResult.Type));
                        continue;
                    }
                }
                #endregion
                try
                {
                    // SingleModuleReadout catches its own ScoutExceptions and returns null, which
                    // is reported here like an error. The catch below covers exceptions thrown
                    // outside that method's try.
                    ReadingResultScout[] aResults = SingleModuleReadout(aAddress, ScoutModuleInputID.Unknown, 0xFE);
                    if (aResults == null)
                        DoShowError(aAddress, ScoutModuleInputID.Unknown, ErrorMessage);
                    else
                        aResultList.AddRange(aResults);
                }
                catch (ScoutException aEx)
                {
                    DoShowError(aAddress, ScoutModuleInputID.Unknown, aEx.Message);
                }
                DoShowProgress(i + 1, aAddressList.Length);
            }
            #endregion
            // The collected results are copied into a typed array, which may be empty.
            ReadingResultScout[] aResult1 = new ReadingResultScout[aResultList.Count];
            aResultList.CopyTo(aResult1);

            return aResult1;
        }

        /// <summary>
        /// Resets every per-module field to its "unknown" value: 0 for the meter type, null for
        /// answers and IDs, 0xFF for the wakeup period and 0xFE for the M-Bus address. Counter info
        /// and events are emptied too. It must run before each module, or WriteReadingResult would
        /// mix in the previous module's data.
        /// </summary>
        private void InitReadoutContext()
        {
            _MeterType = 0;
            _GetTypeAnswer = null;
            _IndexesAnswer = null;
            _LoggerABAnswer = null;
            _LoggerCDAnswer = null;
            _MeterID = null;
            _FabNO = null;
            _ConfigStr = null;
            _WakeupPeriod = 0xFF;

            _MBusAddress = 0xFE;
            _MBusMeterReply = false;
            _CounterInfo.Clear();
            _Events.Clear();
        }

        /// <summary>
        /// Reads one module after its type is known. It returns null if a ScoutException occurred;
        /// otherwise it returns one result per input, one per M-Bus slave, or a single invalid
        /// result when the module does not answer.
        /// </summary>
        private ReadingResultScout[] SingleModuleReadout(ScoutAddress aAddress,
            ScoutModuleInputID aInput, byte aMBusAddress)
        {
            ReadingResultScout[] aResult = null;
            try
            {
                DoShowProtocolActionWithAdd(aAddress, rsReadingIndex);
                // Unknown when the type came from the config entry, since no GetType answer exists
                // then.
                ScoutModuleType aScoutType = (_GetTypeAnswer != null) ?
                    _GetTypeAnswer.ModuleType : ScoutModuleType.Unknown;
                if (_MeterType == 0)
                    _MeterType = GetMeterType(aScoutType, null);
                // ScoutMB modules, recognised either from the stored type or from the live answer,
                // go to the M-Bus path. The type is forced to ScoutMBMBus so that results are
                // built the M-Bus way.
                if (_MeterType == DeviceType.TypeID.ScoutMBMBus ||
                    (_GetTypeAnswer != null && _GetTypeAnswer.ModuleType == ScoutModuleType.ScoutMB))
                {
                    _MeterType = DeviceType.TypeID.ScoutMBMBus;
                    aResult = ScoutMBModuleReadout(aAddress, aMBusAddress);
                }
                else
                {
                    #region Установка интервала пробуждения памяти
                    // When the period is still unknown, the config entry "WP" is tried.
                    if (_WakeupPeriod == 255)//Пробуем считать из .cfg
                    {
                        _WakeupPeriod = GetWakeupPeriodFromConfigStr(aAddress);
                    }

                    // The default length is used when the period is unknown or relaying is on.
                    // Otherwise period 5 gives 5 × 1000 + 100 = 5100, and period 12 gives 12100,
                    // capped to 10000.
                    int aWakeupLength = DefaultWakeupLength;
                    if (_WakeupPeriod != 255 && !RelayRouteStatus)
                    {
                        aWakeupLength = _WakeupPeriod * 1000 + 100;
                        if (aWakeupLength > 10000)
                            aWakeupLength = 10000;
                    }
                    // WakupLength is assigned only when the value differs from the current one.
                    if (WakupLength != aWakeupLength)
                        WakupLength = aWakeupLength;
                    #endregion
                    // For S-type modules the auto-adaptation bit is checked and set before the
                    // main request.
                    ServiceFeatureScoutSCheckAutoAdaptionMode(aAddress);

                    // The global indexes are the main reading. A missing answer gives one invalid
                    // result for the requested input.
                    ScoutResponseRemote aResponse = SendFrame(new ScoutRequestSendFrame(aAddress,
                        new ScoutCommandReadGlobalIndexes()));
                    if (aResponse == null)
                    {
                        DoShowError(aAddress, ScoutModuleInputID.Unknown, ErrorMessage);
                        aResult = new ReadingResultScout[1];
                        aResult[0] = WriteReadingResult(aAddress, aInput, false, null, ReadingManager.Log);
                    }
                    else
                    {
                        DoModuleAnswers(true);
                        _IndexesAnswer = (ScoutAnswerReadGlobalIndexes)(aResponse.Answer);
                        // The Waveflow placeholder 910 is replaced by the type decoded from the
                        // indexes just read.
                        if (_MeterType == 910)
                        {
                            _MeterType = GetMeterTypeFromGlobalIndexes(aScoutType, _IndexesAnswer);
                        }
                        // A failed wakeup-period read in the service feature turns the whole
                        // module into one invalid result.
                        if (!ServiceFeatureScoutSWakeUp(aAddress))
                        {
                            DoShowError(aAddress, ScoutModuleInputID.Unknown, ErrorMessage);
                            aResult = new ReadingResultScout[1];
                            aResult[0] = WriteReadingResult(aAddress, aInput, false, null, ReadingManager.Log);
                            return aResult;
                        }
                        aResult = SingleModuleReadoutDetails(aAddress, aInput);
                    }
                }
            }
            catch (ScoutException aEx)
            {
                // The error is shown for the module and null is returned; callers turn null into
                // an error row or an exception.
                DoShowError(aAddress, aInput, aEx.Message);
            }
            return aResult;
        }

        /// <summary>
        /// Needs _IndexesAnswer to be set. It reads the remaining data in a fixed order and writes
        /// one result per input, or one for the requested input; any failed step marks every result
        /// invalid.
        /// </summary>
        private ReadingResultScout[] SingleModuleReadoutDetails(ScoutAddress aAddress, ScoutModuleInputID aInput)
        {
            bool aAllOk = true;

            ReadingResultScout[] aResults = null;

            ScoutModuleType aScoutType = (_GetTypeAnswer != null) ?
                _GetTypeAnswer.ModuleType : ScoutModuleType.Unknown;
            // The type is refined again in case it is still 0 or the Waveflow placeholder.
            if (_MeterType == 0 || _MeterType == 910)
                _MeterType = GetMeterType(aScoutType, _IndexesAnswer);
            string aMeterTypeName = MeterType.GetName(_MeterType);
            if (aInput != ScoutModuleInputID.Unknown)
                DoShowActionState(aAddress, aInput, aMeterTypeName);
            else
            {
                // One status row per input is shown before the slower reads start.
                for (int i = 0; i < _IndexesAnswer.OperationMode.InputCount; i++)
                    DoShowActionState(aAddress, (ScoutModuleInputID)i, aMeterTypeName);
            }

            //Проверяем, можно ли упростить процесс считывания
            bool aFastModeAllowed = false;
            // Fast mode may skip the module parameter read only when the config entry holds weight
            // and unit data. For a multi-input module, every input must have it; a single input is
            // checked under the Unknown input, which GetConfigStr maps to whatever entry it finds.
            if (FastMode)
            {
                if (aInput != ScoutModuleInputID.Unknown)
                    aFastModeAllowed = IsWeightUnitAndWakeupAvailable(aAddress, aInput);
                else
                {
                    if (_IndexesAnswer.OperationMode.InputCount == 1)
                        aFastModeAllowed = IsWeightUnitAndWakeupAvailable(aAddress, ScoutModuleInputID.Unknown);
                    else
                    {
                        aFastModeAllowed = true;
                        for (int i = 0; i < _IndexesAnswer.OperationMode.InputCount; i++)
                        {
                            if (!IsWeightUnitAndWakeupAvailable(aAddress, (ScoutModuleInputID)i))
                            {
                                aFastModeAllowed = false;
                                break;
                            }
                        }
                    }
                }
            }
            // Without usable config data, the wakeup period and the pulse weights are read from
            // the module, and that outcome starts the aAllOk chain.
            if (!aFastModeAllowed)
                aAllOk = ReadPulseWeightUnitAndWakeup(aAddress, aInput);

            // Each step below is joined with &&, so once a step fails the later reads are skipped
            // rather than attempted. Events are read unless fast mode is on with EventsInFastMode
            // off.
            if (!FastMode || EventsInFastMode)
                aAllOk = aAllOk && ReadEventDetails(aAddress, aInput);

            if (StoredValues)
                aAllOk = aAllOk && ReadStoredValues(aAddress, aInput);

            // Meter ID and fabrication number are read only for the two S types.
            if (_MeterType == DeviceType.TypeID.ScoutSMB || _MeterType == DeviceType.TypeID.ScoutSLMBV2)
                aAllOk = aAllOk && ReadMeterIDAndFabNO(aAddress);

            // Type 915 gets the pulse-weight and logger service feature.
            if (_MeterType == 915)
                aAllOk = aAllOk && ServiceFeatureScoutR1(aAddress);

            // The log is captured once, so every input result of this module carries the same
            // text.
            string aLog = ReadingManager.Log;
            int iInputCount = _IndexesAnswer.OperationMode.InputCount;
            if (aInput == ScoutModuleInputID.Unknown)
            {
                // One result per input, all sharing the same validity.
                aResults = new ReadingResultScout[iInputCount];
                for (int i = 0; i < iInputCount; i++)
                {
                    aResults[i] = WriteReadingResult(aAddress, (ScoutModuleInputID)i, aAllOk, null,
                        aLog);
                    DoShowActionState(aAddress, (ScoutModuleInputID)i, MeterType.GetName(aResults[i].Type) +
                        ", " + aResults[i].Value.ToString());
                }
            }
            else if ((int)aInput < iInputCount)
            {
                // A requested input must be below the module's input count. Otherwise
                // InvalidInputSpec is recorded and null is returned.
                aResults = new ReadingResultScout[1];
                aResults[0] = WriteReadingResult(aAddress, aInput, aAllOk, null, aLog);
                DoShowActionState(aAddress, aInput, MeterType.GetName(aResults[0].Type) +
                    ", " + aResults[0].Value.ToString());
            }
            else
                SetError(ScoutActionsError.WrongCommandParameters, ScoutModuleInputID.rsInvalidInputSpec);
            return aResults;
        }

        /// <summary>
        /// For SLMBV2 modules with no "WP" in the config entry, the cached period is forced to 255.
        /// The comparison below then differs from the configured target (unless that target is 255)
        /// and the period is re-read from the module. Only a failed read returns false; the write's
        /// outcome does not change the result.
        /// </summary>
        private bool ServiceFeatureScoutSWakeUp(ScoutAddress aAddress)
        {
            if (_MeterType == DeviceType.TypeID.ScoutSLMBV2 && 
                GetWakeupPeriodFromConfigStr(aAddress) == 255)
                    _WakeupPeriod = 255;

            if (_WakeupPeriod != ReadingManager.ScoutSWakeupPeriod && ReadingManager.UpdateScoutSWakeup)
            {
                if (_MeterType == DeviceType.TypeID.ScoutSMB || _MeterType == DeviceType.TypeID.ScoutSLMBV2)
                {
                    if (!ReadWakeupPeriod(aAddress))
                        return false;
                    // The target period is written only if the value read back from the module
                    // still differs.
                    if (_WakeupPeriod != ReadingManager.ScoutSWakeupPeriod)
                        WriteWakeupPeriod(aAddress, ReadingManager.ScoutSWakeupPeriod);
                }
            }
            return true;
        }

        /// <summary>
        /// Runs only when ID updating is enabled. It skips with a notice when both expected values
        /// are empty and when both already match; otherwise it checks the meter ID first, then the
        /// fabrication number, and stops at the first false.
        /// </summary>
        private bool ServiceFeatureScoutSMeterIDFabNo(ScoutAddress aAddress)
        {
            if (ReadingManager.UpdateScoutSMeterID)
            {
                if (ReadingManager.ExMeterID == null || ReadingManager.ExMeterID == "")
                {
                    if (ReadingManager.ExFabNo == null || ReadingManager.ExFabNo == "")
                    {
                        UIUtils.InfoBox(rsFeatureSkipped, rsServiceFeatureMeterID);
                        return true;
                    }
                }
                if (_MeterID == ReadingManager.ExMeterID && _FabNO == ReadingManager.ExFabNo)
                {
                    UIUtils.InfoBox(rsMeterIDFabNoCorrect, rsServiceFeatureMeterID);
                    return true;
                }
                if (!ServiceFeatureScoutSMeterIDFabNo(aAddress, ScoutMeterIDKind.MeterID, _MeterType))
                    return false;
                if (!ServiceFeatureScoutSMeterIDFabNo(aAddress, ScoutMeterIDKind.FabricationNumber, _MeterType))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Returns false only when the module does not answer a write or a read-back. A user
        /// refusal, an empty expected value or an already matching value all give true.
        /// </summary>
        private bool ServiceFeatureScoutSMeterIDFabNo(ScoutAddress aAddress, ScoutMeterIDKind aIDKind, short aMeterType)
        {
            //определяем значения целевого ID и строки об ошибки корректирования, если она нужна
            string aExpectedValue;
            string aSkippedMessage;
            if (aIDKind == ScoutMeterIDKind.MeterID)
            {
                aExpectedValue = ReadingManager.ExMeterID;
                aSkippedMessage = rsFeatureSkippedMeterID;
            }
            else
            {
                aExpectedValue = ReadingManager.ExFabNo;
                aSkippedMessage = rsFeatureSkippedFabNo;
            }

            // An empty expected value skips this kind with a notice, so a missing meter ID does
            // not stop the fabrication number check.
            if (aExpectedValue == null || aExpectedValue == "")
            {
                UIUtils.InfoBox(aSkippedMessage, rsServiceFeatureMeterID);
                return true;
            }

            //проверяем актуальное значение ID на посуденом счетчике
            string aCurrentValue;
            if (aIDKind == ScoutMeterIDKind.MeterID)
                aCurrentValue = _MeterID;
            else
                aCurrentValue = _FabNO;
            if (aCurrentValue == aExpectedValue)
                return true;

            string aQuestionStr, aFailureStr, aSuccessStr,
                aWritingInProgress, aReadingAfterWriting;
            ScoutCommand aWriteCommand, aReadCommand;
            //Формируем сообщения о коррекции для ID, выбираем нужные функции протокола
            if (aIDKind == ScoutMeterIDKind.MeterID)
            {
                aQuestionStr = rsAdjustMeterID + ' ' + ReadingManager.ExMeterID + '?';
                aFailureStr = rsAdjustFailedMeterID;
                aSuccessStr = rsMeterIDCorrect;
                aWritingInProgress = rsWritingMeterID;
                aReadingAfterWriting = rsReadingMeterID;
                // SLMBV2 modules use the V2 write and read commands; all others use the original
                // pair.
                if (aMeterType == DeviceType.TypeID.ScoutSLMBV2)
                {
                    aWriteCommand = new ScoutCommandWriteMeterIDV2(aIDKind,
                        ReadingManager.ExMeterID);
                    aReadCommand = new ScoutCommandReadMeterIDV2(aIDKind);
                }
                else
                {
                    aWriteCommand = new ScoutCommandWriteMeterID(aIDKind,
                        ReadingManager.ExMeterID);
                    aReadCommand = new ScoutCommandReadMeterID(aIDKind);
                }
            }
            else
            {
                aQuestionStr = rsAdjustFabNo + ' ' + ReadingManager.ExFabNo + '?';
                aFailureStr = rsAdjustFailedFabNo;
                aSuccessStr = rsFabNoCorrect;
                aWritingInProgress = rsWritingFabNo;
                aReadingAfterWriting = rsReadingFabNo;
                if (aMeterType == DeviceType.TypeID.ScoutSLMBV2)
                {
                    aWriteCommand = new ScoutCommandWriteMeterIDV2(aIDKind,
    ReadingManager.ExFabNo);
                    aReadCommand = new ScoutCommandReadMeterIDV2(aIDKind);
                }
                else
                {
                    aWriteCommand = new ScoutCommandWriteMeterID(aIDKind,
                        ReadingManager.ExFabNo);
                    aReadCommand = new ScoutCommandReadMeterID(aIDKind);
                }
            }

            // Each pass asks for confirmation (default No), writes the value, reads it back and
            // compares. After a failure the user is asked to retry, with Yes as the default.
            do
            {
                if (UIUtils.YesNoBox(aQuestionStr, rsServiceFeatureMeterID,
                    DialogResult.No) != DialogResult.Yes)
                    return true;

                DoShowProtocolActionWithAdd(aAddress, aWritingInProgress);

                ScoutResponseRemote aResponse = SendFrame(new ScoutRequestSendFrame(aAddress, aWriteCommand));

                if (aResponse == null)
                {
                    DoShowError(aAddress, ScoutModuleInputID.Unknown, ErrorMessage);
                    return false;
                }

                // A write answer with status false counts as failed, and no read-back is done.
                bool aFailed = !((ScoutAnswerWriteMeterIDbase)(aResponse.Answer)).Status;
                if (!aFailed)
                {
                    DoShowProtocolActionWithAdd(aAddress, aReadingAfterWriting);

                    aResponse = SendFrame(new ScoutRequestSendFrame(aAddress, aReadCommand));
                    if (aResponse == null)
                    {
                        DoShowError(aAddress, ScoutModuleInputID.Unknown, ErrorMessage);
                        return false;
                    }
                    // The read-back value replaces the cached one even if it does not match, so
                    // the result shows what the module actually holds.
                    string aTestValue = ((ScoutAnswerReadMeterIDbase)(aResponse.Answer)).ValueAsString;
                    if (aIDKind == ScoutMeterIDKind.MeterID)
                    {
                        _MeterID = aTestValue;
                        aFailed = _MeterID != ReadingManager.ExMeterID;
                    }
                    else
                    {
                        _FabNO = aTestValue;
                        aFailed = _FabNO != ReadingManager.ExFabNo;
                    }
                }
                if (!aFailed)
                {
                    UIUtils.InfoBox(aSuccessStr, rsServiceFeatureMeterID);
                    break;
                }
            } while (UIUtils.YesNoBox(aFailureStr, rsServiceFeatureMeterID,
                DialogResult.Yes) == DialogResult.Yes);
            return true;
        }


        /// <summary>
        /// Runs only for type 915 with the option enabled. It may rewrite the first input's pulse
        /// weight and switch the logger to weekly. It returns false only when the module does not
        /// answer or refuses a write.
        /// </summary>
        private bool ServiceFeatureScoutR1(ScoutAddress aAddress)
        {
            if (_MeterType == 915 && ReadingManager.UpdateScoutR1WeightAndLogger)
            {
                // The weight offer appears only when the first input's cached weight is exactly 1
                // in unit "l", so ReadPulseWeightUnitAndWakeup or the config entry must have
                // filled it first.
                if (_CounterInfo[0].PulseWeight == 1 && _CounterInfo[0].PulseUnit == "l" &&
                    UIUtils.YesNoBox(rsServiceFeatureR1Weight, DialogResult.No) == DialogResult.Yes)
                {
                    DoShowProtocolActionWithAdd(aAddress, rsUpdatingPulseWeight);
                    //вес импульса = 10 кВтч
                    ScoutPulseWeightAndUnit aValue = new ScoutPulseWeightAndUnit(10, "kWh");
                    // Parameter 163 is the first input's weight-and-unit parameter, the same one
                    // ReadPulseWeightUnitAndWakeup reads as 163 + input.
                    ScoutCommandWriteInternalParameters aWPCommand = new
                        ScoutCommandWriteInternalParameters((ScoutInternalParameterID)163, aValue);
                    ScoutRequestSendFrame aWPRequest = new ScoutRequestSendFrame(aAddress, aWPCommand);
                    ScoutResponseRemote aWPResponse = SendFrame(aWPRequest);
                    if (aWPResponse == null)
                    {
                        DoShowError(aAddress, ScoutModuleInputID.Unknown, ErrorMessage);
                        return false;
                    }
                    ScoutAnswerWriteInternalParameters aWPResultPulseW = (ScoutAnswerWriteInternalParameters)(aWPResponse.Answer);
                    // Only the status of the single written parameter is checked.
                    if (aWPResultPulseW.ParameterStatus[0].Status != ScoutResponseStatus.OK)
                    {
                        DoShowError(aAddress, ScoutModuleInputID.Unknown, rsPulseWeightUpdateFailed);
                        return false;
                    }
                    // The cached counter info is changed to match the value just written, so
                    // results built afterwards show the new weight without a re-read.
                    _CounterInfo[0].MeterType = 258;
                    _CounterInfo[0].Counter = 8;
                    _CounterInfo[0].PulseWeight = 10;
                    _CounterInfo[0].PulseUnit = "kWh";
                }
                bool aWPShouldUpdate = true;
                // If the logger is already weekly, parameters 130 and 131 are read. Both being
                // zero means the settings this method would write are already in place, so the
                // logger offer is skipped.
                if (_IndexesAnswer.OperationMode.Datalogging == ScoutDatalogging.OnceAWeek)
                {
                    DoShowProtocolActionWithAdd(aAddress, rsReadingLoggerSetting);
                    ScoutCommandReadInternalParameters aWPCommand = new
                        ScoutCommandReadInternalParameters(new ScoutInternalParameterID[] {
                            (ScoutInternalParameterID)130, (ScoutInternalParameterID)131 });
                    ScoutRequestSendFrame aWPRequest = new ScoutRequestSendFrame(aAddress, aWPCommand);
                    ScoutResponseRemote aWPResponse = SendFrame(aWPRequest);
                    if (aWPResponse == null)
                    {
                        DoShowError(aAddress, ScoutModuleInputID.Unknown, ErrorMessage);
                        return false;
                    }
                    ScoutAnswerReadInternalParameters aWPResultLD = (ScoutAnswerReadInternalParameters)(aWPResponse.Answer);
                    if ((byte)aWPResultLD.Parameters[0].Value == 0 && (byte)aWPResultLD.Parameters[1].Value == 0)
                        aWPShouldUpdate = false;
                }
                if (aWPShouldUpdate && UIUtils.YesNoBox(rsServiceFeatureR1Logger, DialogResult.No) == DialogResult.Yes)
                {

                    DoShowProtocolActionWithAdd(aAddress, rsUpdatingLogger);
                    // Parameter 1 receives the current operation mode with weekly logging, and 130
                    // and 131 are set to zero. All three go in one command and each status must be
                    // OK.
                    ScoutOperationMode aOperationMode = _IndexesAnswer.OperationMode;
                    aOperationMode.Datalogging = ScoutDatalogging.OnceAWeek;
                    ScoutInternalParameter[] aInternalParameterSet = new ScoutInternalParameter[3];
                    aInternalParameterSet[0] = new
                            ScoutInternalParameter((ScoutInternalParameterID)1, (byte)aOperationMode);
                    aInternalParameterSet[1] = new
                            ScoutInternalParameter((ScoutInternalParameterID)130, 0);
                    aInternalParameterSet[2] = new
                            ScoutInternalParameter((ScoutInternalParameterID)131, 0);
                    ScoutCommandWriteInternalParameters aWPCommand = new
                        ScoutCommandWriteInternalParameters(aInternalParameterSet);
                    ScoutRequestSendFrame aWPRequest = new ScoutRequestSendFrame(aAddress, aWPCommand);
                    ScoutResponseRemote aWPResponse = SendFrame(aWPRequest);
                    if (aWPResponse == null)
                    {
                        DoShowError(aAddress, ScoutModuleInputID.Unknown, ErrorMessage);
                        return false;
                    }
                    ScoutAnswerWriteInternalParameters aWPResultLDWrite = (ScoutAnswerWriteInternalParameters)(aWPResponse.Answer);
                    if (aWPResultLDWrite.ParameterStatus[0].Status != ScoutResponseStatus.OK ||
                        aWPResultLDWrite.ParameterStatus[1].Status != ScoutResponseStatus.OK ||
                        aWPResultLDWrite.ParameterStatus[2].Status != ScoutResponseStatus.OK)
                    {
                        DoShowError(aAddress, ScoutModuleInputID.Unknown, rsLoggerUpdateFailed);
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Returns one result per M-Bus slave, one result for a given slave, or null when the
        /// global indexes request gets no answer.
        /// </summary>
        private ReadingResultScout[] ScoutMBModuleReadout(ScoutAddress aAddress, byte aMBusAddress)
        {
            ReadingResultScout[] aResults = null;
            // The shared M-Bus protocol is pointed at the Scout communicator, and that
            // communicator is given this instance before any M-Bus request.
            DataManager.Instance.ProtocolMBus.Com = DataManager.Instance.ScoutCom;
            DataManager.Instance.ScoutCom.Scout = this;
            string aMeterTypeName = MeterType.GetName(DeviceType.TypeID.ScoutMBMBus);
            _MBusSlavesCount = 0;
            try
            {
                // The telegram-count table is loaded here because ScoutMBReadMeter calls
                // GetMaxTelegramCount when monthly values are requested.
                if (StoredValues)
                    ReadingManagerMBus.LoadMaxTelegramCountTable(ForRoute);

                #region Установка интервала пробуждения памяти
                if (_WakeupPeriod == 255)//Пробуем считать из .cfg
                {
                    _WakeupPeriod = GetWakeupPeriodFromConfigStr(aAddress);
                }

                int aWakeupLength = DefaultWakeupLength;
                if (_WakeupPeriod != 255 && !RelayRouteStatus)
                {
                    // Same wakeup length rule as the detail path: period × 1000 + 100, capped at
                    // 10000, with the default when the period is unknown or relaying is on.
                    aWakeupLength = _WakeupPeriod * 1000 + 100;
                    if (aWakeupLength > 10000)
                        aWakeupLength = 10000;
                }
                if (WakupLength != aWakeupLength)
                    WakupLength = aWakeupLength;
                #endregion
                // M-Bus exchanges get a longer radio timeout. The finally block puts back 20 even
                // when an exception escapes.
                RadioUserTimeout = 100;
                ScoutAnswerReadGlobalIndexes aIndexesAnswer = null;
                ScoutModuleInputID aMBTestInput = ScoutModuleInputID.Unknown;
                #region Получаем список доступных по M-Bus модулей
                // The slave list is read when all slaves are wanted or stored values are needed.
                // For a single requested slave without stored values, aIndexesAnswer stays null.
                if (aMBusAddress == 0xFE || StoredValues)
                {
                    DoShowProtocolActionWithAdd(aAddress, rsReadingMBusMeterList);
                    ScoutResponseRemote aResponse = SendFrame(new ScoutRequestSendFrame(aAddress,
                        new ScoutCommandReadGlobalIndexes()));
                    if (aResponse == null)
                    {
                        // No answer gives null without a result, and the callers show ErrorMessage
                        // for that module.
                        return null;
                    }

                    DoModuleAnswers(true);

                    aIndexesAnswer = (ScoutAnswerReadGlobalIndexes)(aResponse.Answer);
                    _MBusSlavesCount = aIndexesAnswer.MBusAddressCount;
                    //Сообщения об опрашиваемых модулях
                    for (int i = 0; i < _MBusSlavesCount; i++)
                        DoShowActionState(aAddress, aIndexesAnswer.MBusAddresses[i], aMeterTypeName);
                }
                #endregion
                if (aMBusAddress == 0xFE)
                {
                    // A module with no slaves still gives one valid result, carrying a
                    // NoMeterDetected event so the row is not lost.
                    if (_MBusSlavesCount == 0 || aIndexesAnswer == null)
                    {
                        aResults = new ReadingResultScout[1];
                        aResults[0] = WriteReadingResult(aAddress, ScoutModuleInputID.Unknown, true, new ReadingResultMBus(),
                            ReadingManager.Log);
                        aResults[0].Events.Add(new EventScoutNoMeterDetected());
                    }
                    else
                    {
                        aResults = new ReadingResultScout[_MBusSlavesCount];
                        for (int i = 0; i < _MBusSlavesCount; i++)
                        {
                            // With several slaves the first is labelled In1 and every later one
                            // In2. A single slave keeps Unknown, so its result has one row.
                            if (_MBusSlavesCount > 1)
                            {
                                if (i == 0)
                                    aMBTestInput = ScoutModuleInputID.In1;
                                else
                                    aMBTestInput = ScoutModuleInputID.In2;
                            }
                            else
                                aMBTestInput = ScoutModuleInputID.Unknown;
                            aResults[i] = ScoutMBMeterReadout(aAddress, aIndexesAnswer.MBusAddresses[i], 0, aMBTestInput);
                        }
                    }
                }
                else
                {
                    // For a given slave, its meter type comes from the config entry with a
                    // matching "MBAdd". The In1/In2 label is decided only when the slave list was
                    // read, that is, with stored values.
                    DoShowActionState(aAddress, aMBusAddress, aMeterTypeName);
                    short aMBType = GetMBusTypeFromConfigStr(aAddress, aMBusAddress);
                    aResults = new ReadingResultScout[1];
                    if (_MBusSlavesCount > 1 && aIndexesAnswer != null)
                    {
                        if (aMBusAddress == aIndexesAnswer.MBusAddresses[0])
                            aMBTestInput = ScoutModuleInputID.In1;
                        else
                            aMBTestInput = ScoutModuleInputID.In2;
                    }
                    else
                        aMBTestInput = ScoutModuleInputID.Unknown;
                    aResults[0] = ScoutMBMeterReadout(aAddress, aMBusAddress, aMBType, aMBTestInput);
                }
            }
            finally
            {
                RadioUserTimeout = 20;
            }
            return aResults;
        }

        /// <summary>
        /// Always returns a result. Exceptions from either protocol become error codes, and the
        /// result is invalid unless the M-Bus readout produced data.
        /// </summary>
        private ReadingResultScout ScoutMBMeterReadout(ScoutAddress aAddress, byte aMBAddress,
            short aMBType, ScoutModuleInputID mbInput)
        {
            ReadingResultMBus aResultMBus = null;
            try
            {
                // Set before reading so WriteReadingResult stamps this slave's address even on
                // failure.
                _MBusAddress = aMBAddress;

                // Firmware data is reset so that a version read for the previous slave is not used
                // for this one's logger correction.
                _FirmwareVersion = new ScoutFirmwareVersion();
                ServiceFeatureScoutMB(aAddress, aMBAddress, aMBType);

                DoShowProtocolActionWithAdd(aAddress, rsReadingMBusMeterData);

                aResultMBus = ScoutMBReadMeter(aAddress, aMBAddress, aMBType, StoredValues);
                DoShowActionState(aAddress, aMBAddress, MeterType.GetName(DeviceType.TypeID.ScoutMBMBus) +
                    ", " + aResultMBus.GetMainCounterValue().ToString());
            }
            catch (ScoutException aEx)
            {
                // The Scout exception kind is kept as the error code, which WriteReadingResult
                // compares against 260.
                SetError((ScoutActionsError)(int)aEx.Kind, aEx.Message);
            }
            catch (MBusException aEx)
            {
                SetError(ScoutActionsError.MBusException, aEx.Message);
            }
            catch (ComException aEx)
            {
                // A ComException is recorded only if no error was set yet, so an earlier, more
                // specific cause is kept. A timeout without data becomes "M-Bus meter does not
                // answer".
                if (_ErrorCode == (int)ScoutActionsError.NoError)
                {
                    if (aEx.Kind == ComException.ComExceptionKind.TimeoutWithoutData)
                        SetError(ScoutActionsError.MBusMeterDoesntAnswer, rsMBusMeterDoesntAnswer);
                    else
                        SetError(ScoutActionsError.COMException, aEx.Message);
                }
            }

            return WriteReadingResult(aAddress, mbInput, aResultMBus != null, aResultMBus, ReadingManager.Log);
        }

        private void ServiceFeatureScoutMB(ScoutAddress aAddress, byte aMBAddress, short aMBType)
        {
            // Runs only with the option on and for types MeterType.IsHeatMeaterFW2010 accepts.
            // MBusModuleAddress is set first so the M-Bus protocol call reaches this module.
            if (ReadingManager.PolluAllTelegrams && MeterType.IsHeatMeaterFW2010(aMBType))
            {
                DoShowProtocolActionWithAdd(aAddress, rsPolluAllTelegrams);
                MBusModuleAddress = aAddress;
                DataManager.Instance.ProtocolMBus.HeatMeter2SetAllTelegramms(aMBAddress);
            }
        }

        /// <summary>
        /// For S-type modules with the check enabled, the parameter read as SecretParametrE6 is
        /// inspected. If its AutoAdaptionModeOff bit is clear, the bit is set and the value read
        /// again to display the new state. Failed reads or writes are only reported.
        /// </summary>
        private void ServiceFeatureScoutSCheckAutoAdaptionMode(ScoutAddress aAddress)
        {
            if (_MeterType == DeviceType.TypeID.ScoutSMB || _MeterType == DeviceType.TypeID.ScoutSLMBV2)
            {
                if (ReadingManager.CheckAutoAdaptionMode)
                {
                    SecretParametrE6 aAutoAdaptionMode;
                    if (ReadAutoAdaptionMode(aAddress, out aAutoAdaptionMode))
                    {
                        if ((aAutoAdaptionMode & SecretParametrE6.AutoAdaptionModeOff) == 0)
                        {
                            if (WriteAutoAdaptionMode(aAddress, aAutoAdaptionMode | SecretParametrE6.AutoAdaptionModeOff))
                                ReadAutoAdaptionMode(aAddress, out aAutoAdaptionMode);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads internal parameter 0xE6. It returns false with SecretParametrE6.None when there is
        /// no answer, and otherwise shows whether the off bit is set.
        /// </summary>
        private bool ReadAutoAdaptionMode(ScoutAddress aAddress, out SecretParametrE6 aAutoAdaptionMode)
        {
            DoShowProtocolActionWithAdd(aAddress, rsReadingAutoAdaptionMode);
            ScoutInternalParameter[] aInternalParameters = ReadInternalParameters(aAddress,
                                                    new ScoutInternalParameterID[] { (ScoutInternalParameterID)0xE6 });
            if (aInternalParameters == null)
            {
                DoShowError(aAddress, ScoutModuleInputID.Unknown, ErrorMessage);
                aAutoAdaptionMode = SecretParametrE6.None;
                return false;
            }
            DoModuleAnswers(true);
            aAutoAdaptionMode = (SecretParametrE6)aInternalParameters[0].Value;
            DoShowProtocolActionWithAdd(aAddress, ((aAutoAdaptionMode & SecretParametrE6.AutoAdaptionModeOff) != 0) ? rsAutoAdaptionModeOff
                : rsAutoAdaptionModeOn);
            return true;
        }

        /// <summary>
        /// Returns false when there is no answer, the answer has no parameter status, or the first
        /// status is not OK. Each case is reported as a protocol action.
        /// </summary>
        private bool WriteAutoAdaptionMode(ScoutAddress aAddress, SecretParametrE6 aAutoAdaptionMode)
        {
            DoShowProtocolActionWithAdd(aAddress, rsWritingAutoAdaptionMode);
            ScoutResponseRemote aResponse = SendFrame(new ScoutRequestSendFrame(aAddress,
                            new ScoutCommandWriteSecretInternalParameters((ScoutInternalParameterID)0xE6, aAutoAdaptionMode)));
            if (aResponse == null)
            {
                DoShowProtocolActionWithAdd(aAddress, ErrorMessage);
                return false;
            }
            ScoutAnswerWriteSecretInternalParameters aInternalAnswer = (ScoutAnswerWriteSecretInternalParameters)aResponse.Answer;
            if (aInternalAnswer.ParameterStatus.Length == 0)
            {
                DoShowProtocolActionWithAdd(aAddress, ErrorMessage);
                return false;
            }
            ScoutWriteInternalParameterStatus aParameterStatus = aInternalAnswer.ParameterStatus[0];
            if (aParameterStatus.Status != ScoutResponseStatus.OK)
            {
                DoShowProtocolActionWithAdd(aAddress, rsWritingAutoAdaptionFailed);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads one M-Bus slave behind a ScoutMB module. A non-null ErrorMsg from any read throws
        /// ErrorInMBusReading, and a valid result with stored values for types 101, 15 or 25 also
        /// pulls the logger and firmware version.
        /// </summary>
        public ReadingResultMBus ScoutMBReadMeter(ScoutAddress aAddress, byte aMBAddress,
            short aMBType, bool aMonthlyValues)
        {
            // Later M-Bus requests are routed to this module.
            MBusModuleAddress = aAddress;

            ReadingResultMBus aResult = new
                ReadingResultMBus();
            aResult.Address = (byte)(aMBAddress);
            aResult.Type = aMBType;
            aResult.Wakeup = WakeupType.None;
            bool aFirstTelegramOk = false;

            // MBusFrame.TrimmedData is a type-level flag, turned on only for this readout and
            // switched back off in finally even when a read throws.
            MBusFrame.TrimmedData = true;
            try
            {
                // When fast mode is off or the type is unknown, one telegram is read first, to
                // identify the meter and to prove it answers.
                if (!FastMode || aMBType == 0)
                {
                    aResult.MaxTelegramCount = 1;
                    aResult.Read();
                    if (aResult.ErrorMsg != null)
                    {
                        throw new ScoutException(ScoutExceptionKind.ErrorInMBusReading, aResult.ErrorMsg);
                    }
                    _MBusMeterReply = true;
                    aFirstTelegramOk = true;
                }
                DoModuleAnswers(true);
                bool aSpecialReading = VelleriaProtocolMBus.IsMeterWithSpecialReading(aResult.Type);
                // A second read happens when the first was skipped, when monthly values are wanted
                // (with the type's maximum telegram count) or for special-reading meters. Example:
                // fast mode, type known from config, no monthly values and no special reading
                // gives exactly one read, limited to one telegram.
                if (!aFirstTelegramOk || aMonthlyValues || aSpecialReading) //при специальном считывании снова считываем первую телеграмму
                {
                    aResult.MaxTelegramCount = aMonthlyValues ? ReadingManagerMBus.GetMaxTelegramCount(aResult.Type) : 1;
                    aResult.Read();
                    if (aResult.ErrorMsg != null)
                    {
                        throw new ScoutException(ScoutExceptionKind.ErrorInMBusReading, aResult.ErrorMsg);
                    }
                }
                if (StoredValues && aResult.IsValid)
                {
                    if (aResult.Type == 101 || aResult.Type == 15 || aResult.Type == 25)
                    {
                        // The logger is read under In1. Only if that succeeds is the firmware
                        // version fetched, which WriteLoggerScoutMB needs to decide on correction.
                        if (ReadStoredValues(aAddress, ScoutModuleInputID.In1))
                        {
                            DoShowProtocolActionWithAdd(aAddress, rsReadingFirmwareVersion);
                            ScoutResponseRemote aResponse = SendFrame(new ScoutRequestSendFrame(aAddress,
                                new ScoutCommandGetFirmwareVersion()));
                            if (aResponse == null)
                                DoShowError(aAddress, ScoutModuleInputID.Unknown, ErrorMessage);
                            else
                                _FirmwareVersion = ((ScoutAnswerGetFirmwareVersion)(aResponse.Answer)).FirmwareVersion;
                        }
                    }
                }
            }
            finally
            {
                MBusFrame.TrimmedData = false;
            }
            return aResult;
        }

        /// <summary>
        /// Only in fast mode. It writes _MeterType from the config entry as a side effect and
        /// reports whether that value is non-zero.
        /// </summary>
        private bool IsMeterTypeAvailable(ScoutAddress aAddress)
        {
            if (FastMode)
            {
                _MeterType = GetModuleTypeFromConfigStr(aAddress);
                return (_MeterType != 0);
            }
            return false;
        }

        /// <summary>
        /// The cached entry is dropped when a specific input is requested and the cached entry
        /// belongs to another input. Requests for Unknown reuse whatever is cached for the module.
        /// </summary>
        private ConfigStr GetConfigStr(ScoutAddress aAddress, ScoutModuleInputID aInput)
        {
            if (_ConfigStr != null && aInput != ScoutModuleInputID.Unknown)
            {
                if (_ConfigStr["Input"] == null && aInput != ScoutModuleInputID.In1 ||
                    ScoutModuleInputID.Parse(_ConfigStr["Input"]) != aInput)
                {
                    _ConfigStr = null;
                }
            }
            if (_ConfigStr == null)
                _ConfigStr = melroza.ReadingManager.GetConfigByAddress(DataManager.Instance.ReadingManagers.Scout,
                    aAddress.ToString(), aInput.ToString());
            return _ConfigStr;
        }

        /// <summary>
        /// The cached entry is dropped when a specific slave is requested and its "MBAdd" is
        /// missing or different. The value 0xFE reuses whatever is cached.
        /// </summary>
        private ConfigStr GetConfigStr(ScoutAddress aAddress, byte aMBusAddress)
        {
            if (_ConfigStr != null && aMBusAddress != 0xFE)
            {
                if (_ConfigStr["MBAdd"] == null || byte.Parse(_ConfigStr["MBAdd"]) != aMBusAddress)
                {
                    _ConfigStr = null;
                }
            }
            if (_ConfigStr == null)
                _ConfigStr = melroza.ReadingManager.GetConfigByAddress(DataManager.Instance.ReadingManagers.Scout,
                    aAddress.ToString(), aMBusAddress.ToString());
            return _ConfigStr;
        }

        private short GetModuleTypeFromConfigStr(ScoutAddress aAddress)
        {
            ConfigStr aConfigStr = GetConfigStr(aAddress, ScoutModuleInputID.Unknown);
            if (aConfigStr != null)
            {
                // The "Type" key. The parsed value is whatever Utils.TryParse writes, and 0 is
                // returned when the entry or key is missing.
                string aStrValue = aConfigStr["Type"];
                if (aStrValue != null)
                {
                    short aValue;
                    Utils.TryParse(aStrValue, out aValue);
                    return aValue;
                }
            }
            return 0;
        }

        private short GetMBusTypeFromConfigStr(ScoutAddress aAddress, byte aMBusAddress)
        {
            ConfigStr aConfigStr = GetConfigStr(aAddress, aMBusAddress);
            if (aConfigStr != null)
            {
                // The "MeterType" key is parsed with short.Parse, which throws on text that is not
                // a number; a missing key gives 0.
                object aValue = aConfigStr["MeterType"];
                if (aValue != null)
                    return short.Parse((string)aValue);
            }
            return 0;
        }

        /// <summary>
        /// Fills one _CounterInfo slot from the config entry, with Unknown mapped to In1. Keys are
        /// read in order ("MeterType", then "Weight", then "Unit"), so a false return can leave the
        /// earlier fields already written.
        /// </summary>
        private bool GetCounterInfoFromConfigStr(ScoutAddress aAddress, ScoutModuleInputID aInput)
        {
            ConfigStr aConfigStr = GetConfigStr(aAddress, aInput);
            if (aConfigStr == null)
                return false;
            ScoutModuleInputID rInput = aInput;
            if (rInput == ScoutModuleInputID.Unknown)
                rInput = ScoutModuleInputID.In1;
            string aStrValue = aConfigStr["MeterType"];
            if (aStrValue == null)
                return false;
            // The counter number is derived from the parsed meter type, not stored in the entry.
            if (!Utils.TryParse(aStrValue, out _CounterInfo[(int)rInput].MeterType))
                return false;
            string dummy;
            MeterType.GetManufacturerAndCounter(_CounterInfo[(int)rInput].MeterType,
                out dummy, out _CounterInfo[(int)rInput].Counter);

            aStrValue = aConfigStr["Weight"];
            if (aStrValue == null)
                return false;
            // The weight is parsed with the invariant format, so "0.5" means one half regardless
            // of locale.
            if (!Utils.TryParseInvariant(aStrValue, out _CounterInfo[(int)rInput].PulseWeight))
                return false;
            aStrValue = aConfigStr["Unit"];
            int dummyCounter;
            // A unit that is empty or parses as a number is rejected, so "l" passes and "5" fails.
            if (aStrValue == null || aStrValue == "" || Utils.TryParse(aStrValue, out dummyCounter))
                return false;
            _CounterInfo[(int)rInput].PulseUnit = aStrValue;

            return true;
        }

        private byte GetWakeupPeriodFromConfigStr(ScoutAddress aAddress)
        {
            ConfigStr aConfigStr = GetConfigStr(aAddress, ScoutModuleInputID.Unknown);
            if (aConfigStr != null)
            {
                // The "WP" key, parsed with byte.Parse. 255 means no period stored, matching the
                // sentinel used in _WakeupPeriod.
                object aValue = aConfigStr["WP"];
                if (aValue != null)
                    return byte.Parse((string)aValue);
            }
            return 255;
        }

        private string GetMeterIDFromConfigStr(ScoutAddress aAddress, ScoutModuleInputID aInput)
        {
            ConfigStr aConfigStr = GetConfigStr(aAddress, aInput);
            if (aConfigStr != null)
            {
                // Returns null for a missing or empty "ID", so callers treat both the same.
                object aValue = aConfigStr["ID"];
                if (aValue != null)
                {
                    string aStrValue = (string)aValue;
                    if (aStrValue != "")
                        return aStrValue;
                }
            }
            return null;
        }

        private string GetFabNoFromConfigStr(ScoutAddress aAddress, ScoutModuleInputID aInput)
        {
            ConfigStr aConfigStr = GetConfigStr(aAddress, aInput);
            if (aConfigStr != null)
            {
                // Same rule as for "ID", applied to the "FN" key.
                object aValue = aConfigStr["FN"];
                if (aValue != null)
                {
                    string aStrValue = (string)aValue;
                    if (aStrValue != "")
                        return aStrValue;
                }
            }
            return null;
        }

        /// <summary>
        /// Fast mode only. It fills the wakeup period from the config entry when unknown, but the
        /// return depends only on whether counter info could be read from the config entry.
        /// </summary>
        private bool IsWeightUnitAndWakeupAvailable(ScoutAddress aAddress, ScoutModuleInputID aInput)
        {
            if (FastMode)
            {
                if (_WakeupPeriod == 255)//Пробуем считать из .cfg
                {
                    _WakeupPeriod = GetWakeupPeriodFromConfigStr(aAddress);
                }
                return GetCounterInfoFromConfigStr(aAddress, aInput);
            }
            return false;
        }

        private bool IsWakeupPeriodAvailable(ScoutAddress aAddress)
        {
            // True when the period was already known or the config entry supplies one; always
            // false outside fast mode.
            if (FastMode)
            {
                if (_WakeupPeriod == 255)//Пробуем считать из .cfg
                {
                    _WakeupPeriod = GetWakeupPeriodFromConfigStr(aAddress);
                    if (_WakeupPeriod == 255)
                        return false;
                }
                return true;

            }
            return false;
        }

        /// <summary>
        /// Sends GetType and keeps the answer and its wakeup period. Without an answer it reports
        /// that the module did not answer and returns false.
        /// </summary>
        private bool ReadMeterType(ScoutAddress aAddress)
        {
            ScoutResponseRemote aResponse = SendFrame(new ScoutRequestSendFrame(aAddress, new ScoutCommandGetType()));
            if (aResponse == null)
            {
                DoModuleAnswers(false);
                return false;
            }
            DoModuleAnswers(true);
            _GetTypeAnswer = (ScoutAnswerGetType)(aResponse.Answer);
            _WakeupPeriod = (Byte)_GetTypeAnswer.WakeUpPeriod;
            return true;
        }



        /// <summary>
        /// Module types: repeaters and the wavecard are not meters.
        /// </summary>
        private bool IsMeter(ScoutModuleType aModuleType)
        {
            return (aModuleType != ScoutModuleType.Repeater &&
                aModuleType != ScoutModuleType.Wavecard);
        }

        /// <summary>
        /// Stored type numbers: 919 (repeater) and 920 (wavecard), as returned by GetMeterType, are
        /// not meters.
        /// </summary>
        private bool IsMeter(short aModuleType)
        {
            return aModuleType != 919 && aModuleType != 920;
        }

        /// <summary>
        /// Reads parameter 3 (the wakeup period) together with the weight-and-unit parameters 163 +
        /// input in one request. Example: a two-input module with input Unknown asks for [3, 163,
        /// 164], and a request for In2 asks for [3, 163 + (int)In2].
        /// </summary>
        private bool ReadPulseWeightUnitAndWakeup(ScoutAddress aAddress, ScoutModuleInputID aInput)
        {
            DoShowProtocolActionWithAdd(aAddress, rsReadingUnit);
            ScoutInternalParameterID[] aParameterList;
            if (aInput == ScoutModuleInputID.Unknown)
            {
                ScoutOperationMode aOperationMode = _IndexesAnswer.OperationMode;
                aParameterList = new ScoutInternalParameterID[aOperationMode.InputCount + 1];
                aParameterList[0] = (ScoutInternalParameterID)3;
                for (int i = 0; i < _IndexesAnswer.OperationMode.InputCount; i++)
                    aParameterList[1 + i] = (ScoutInternalParameterID)(163 + i);
            }
            else
            {
                aParameterList = new ScoutInternalParameterID[2];
                aParameterList[0] = (ScoutInternalParameterID)3;
                aParameterList[1] = (ScoutInternalParameterID)(163 + (int)aInput);
            }
            ScoutInternalParameter[] aInternalParameterSet = ReadInternalParameters(aAddress, aParameterList);
            if (aInternalParameterSet == null)
            {
                DoShowError(aAddress, aInput, ErrorMessage);
                return false;
            }
            // The first parameter is always the wakeup period, because it was placed first in the
            // request.
            _WakeupPeriod = (byte)aInternalParameterSet[0].Value;
            for (int i = 1; i < aInternalParameterSet.Length; i++)
            {
                // Entries with size 0 are skipped. The input is recovered from the parameter
                // number by subtracting 163.
                if (aInternalParameterSet[i].Size != 0)
                {
                    ScoutModuleInputID aInputID = (ScoutModuleInputID)
                        ((byte)aInternalParameterSet[i].ParameterNO - 163);
                    // When the weight byte is not 0xFF, the config entry fills the slot first and
                    // the module's weight and unit then overwrite weight and unit. With 0xFF, only
                    // the config entry is used, and only outside fast mode.
                    if ((byte)(ScoutPulseWeightAndUnit)aInternalParameterSet[i].Value != 0xFF)
                    {
                        GetCounterInfoFromConfigStr(aAddress, aInputID);
                        GetCounterInfoFromPulseAndWeight(
                            _CounterInfo[(int)aInputID], (ScoutPulseWeightAndUnit)aInternalParameterSet[i].Value);
                    }
                    else if (!FastMode)
                    {
                        GetCounterInfoFromConfigStr(aAddress, aInputID);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Decodes a weight-and-unit parameter into the counter info, as 10 to a power set by the
        /// unit code, divided by PulseWeightFraction. Code 3 with fraction 1 gives 1 l, code 6 with
        /// fraction 2 gives 0.5 m3, and code 10 gives 100 kWh.
        /// </summary>
        public static void GetCounterInfoFromPulseAndWeight(ScoutCounterInfo aCounterInfo,
            ScoutPulseWeightAndUnit aWeightAndUnit)
        {
            // Codes 0 to 5 give litres, 10^(code - 3). A counter of 11 or 21 is kept; anything
            // else is reset to Digits9l with counter 11.
            if ((byte)aWeightAndUnit.PulseUnit < 6)
            {
                if (aCounterInfo.Counter != 11 && aCounterInfo.Counter != 21)
                {
                    aCounterInfo.MeterType = DeviceType.TypeID.Digits9l;
                    aCounterInfo.Counter = 11;
                }
                aCounterInfo.PulseWeight = Math.Pow(10, (byte)aWeightAndUnit.PulseUnit - 3) /
                    aWeightAndUnit.PulseWeightFraction;
                aCounterInfo.PulseUnit = "l";
            }
            else if ((byte)aWeightAndUnit.PulseUnit < 8)
            {
                if (aCounterInfo.Counter != 11 && aCounterInfo.Counter != 21)
                {
                    aCounterInfo.MeterType = DeviceType.TypeID.Digits9l;
                    aCounterInfo.Counter = 11;
                }
                aCounterInfo.PulseWeight = Math.Pow(10, (byte)aWeightAndUnit.PulseUnit - 6) /
                    aWeightAndUnit.PulseWeightFraction;
                aCounterInfo.PulseUnit = "m3";
            }
            else if ((byte)aWeightAndUnit.PulseUnit < 11)
            {
                if (aCounterInfo.Counter != 7 && aCounterInfo.Counter != 8)
                {
                    aCounterInfo.MeterType = 259;
                    aCounterInfo.Counter = 7;
                }
                aCounterInfo.PulseWeight = Math.Pow(10, (byte)aWeightAndUnit.PulseUnit - 8) /
                    aWeightAndUnit.PulseWeightFraction;
                aCounterInfo.PulseUnit = "kWh";
            }
            else if ((byte)aWeightAndUnit.PulseUnit < 12)
            {
                if (aCounterInfo.Counter != 7 && aCounterInfo.Counter != 8)
                {
                    aCounterInfo.MeterType = 259;
                    aCounterInfo.Counter = 7;
                }
                aCounterInfo.PulseWeight = Math.Pow(10, (byte)aWeightAndUnit.PulseUnit - 11) /
                    aWeightAndUnit.PulseWeightFraction;
                aCounterInfo.PulseUnit = "MWh";
            }
            else if ((byte)aWeightAndUnit.PulseUnit < 15)
            {
                if (aCounterInfo.Counter != 7 && aCounterInfo.Counter != 8)
                {
                    aCounterInfo.MeterType = 259;
                    aCounterInfo.Counter = 7;
                }
                aCounterInfo.PulseWeight = Math.Pow(10, (byte)aWeightAndUnit.PulseUnit - 12) /
                    aWeightAndUnit.PulseWeightFraction;
                aCounterInfo.PulseUnit = "MJ";
            }
            else
            {
                if (aCounterInfo.Counter != 7 && aCounterInfo.Counter != 8)
                {
                    aCounterInfo.MeterType = 259;
                    aCounterInfo.Counter = 7;
                }
                aCounterInfo.PulseWeight = 1d / aWeightAndUnit.PulseWeightFraction;
                aCounterInfo.PulseUnit = "GJ";
            }
        }



        /// <summary>
        /// Reads internal parameter 3 and stores it as the cached wakeup period. A missing answer
        /// is shown as an error and gives false.
        /// </summary>
        private bool ReadWakeupPeriod(ScoutAddress aAddress)
        {
            DoShowProtocolActionWithAdd(aAddress, rsReadingWakeupPeriod);
            ScoutInternalParameter[] aInternalParameterSet = ReadInternalParameters(aAddress,
                                                    new ScoutInternalParameterID[] { (ScoutInternalParameterID)0x03 });
            if (aInternalParameterSet == null)
            {
                DoShowError(aAddress, ScoutModuleInputID.Unknown, ErrorMessage);
                return false;
            }
            DoModuleAnswers(true);

            _WakeupPeriod = (byte)aInternalParameterSet[0].Value;
            return true;
        }

        /// <summary>
        /// The cache is updated only after an OK status. A refused write gives false without
        /// showing an error.
        /// </summary>
        private bool WriteWakeupPeriod(ScoutAddress aAddress, byte aValue)
        {
            ScoutWriteInternalParameterStatus aParameterStatus = WriteInternalParameter(aAddress,
                                (ScoutInternalParameterID)0x03, aValue);
            if (aParameterStatus == null)
            {
                DoShowError(aAddress, ScoutModuleInputID.Unknown, ErrorMessage);
                return false;
            }
            if (aParameterStatus.Status != ScoutResponseStatus.OK)
                return false;

            _WakeupPeriod = aValue;

            return true;
        }



        /// <summary>
        /// Turns the status flags from the global indexes into event objects in _Events. All needed
        /// parameters are asked for in one request, and extra requests follow for the leak and
        /// backflow tables. Any missing answer returns false, keeping the events added so far.
        /// </summary>
        private bool ReadEventDetails(ScoutAddress aAddress, ScoutModuleInputID aInput)
        {
            bool aIsLowBattery = false;
            bool aTampering_InputA = false;
            bool aTampering_InputB = false;
            bool aReadFault_InputA = false;
            bool aReadFault_InputB = false;
            bool aBackflowMethod_ByFlowRate = false;
            DoShowProtocolActionWithAdd(aAddress, rsReadingEvents);
            ArrayList aParameterSet = new ArrayList();
            if ((_IndexesAnswer.ApplicationStatus & ScoutApplicationStatus.EndOfBateryLife) != 0)
            {
                aParameterSet.Add((ScoutInternalParameterID)0x90);
                aParameterSet.Add((ScoutInternalParameterID)0xA2);
                aIsLowBattery = true;
            }
            if ((_IndexesAnswer.ApplicationStatus & ScoutApplicationStatus.WireCutDetectedA) != 0)
            {
                // Input filtering: A-side data is requested for In1 or Unknown, and B-side data
                // for In2 or Unknown.
                if (aInput == ScoutModuleInputID.In1 || aInput == ScoutModuleInputID.Unknown)
                {
                    aParameterSet.Add((ScoutInternalParameterID)0x91);
                    aTampering_InputA = true;
                }
            }
            if ((_IndexesAnswer.ApplicationStatus & ScoutApplicationStatus.WireCutDetectedB) != 0)
            {
                if (aInput == ScoutModuleInputID.In2 || aInput == ScoutModuleInputID.Unknown)
                {
                    aParameterSet.Add((ScoutInternalParameterID)0x92);
                    aTampering_InputB = true;
                }
            }
            // The C and D wire-cut flags are reported as read faults on inputs A and B, and only
            // on modules with at most two inputs.
            if (_IndexesAnswer.OperationMode.InputCount <= 2 &&
                (_IndexesAnswer.ApplicationStatus & ScoutApplicationStatus.WireCutDetectedC) != 0)
            {
                if (aInput == ScoutModuleInputID.In1 || aInput == ScoutModuleInputID.Unknown)
                {
                    aParameterSet.Add((ScoutInternalParameterID)0x93);
                    aReadFault_InputA = true;
                }
            }
            if (_IndexesAnswer.OperationMode.InputCount <= 2 &&
                (_IndexesAnswer.ApplicationStatus & ScoutApplicationStatus.WireCutDetectedD) != 0)
            {
                if (aInput == ScoutModuleInputID.In2 || aInput == ScoutModuleInputID.Unknown)
                {
                    aParameterSet.Add((ScoutInternalParameterID)0x94);
                    aReadFault_InputB = true;
                }
            }
            // Parameter 0x0A is fetched only to learn which backflow detection method is used.
            if ((_IndexesAnswer.ApplicationStatus & ScoutApplicationStatus.BackFlowDetected) != 0)
                aParameterSet.Add((ScoutInternalParameterID)0x0A);

            // Dates stay at DateTime.MinValue when the module returns a parameter with size 0, and
            // the event is still added with that date.
            int aLowBatteryIA = 0;
            DateTime aLowBatteryDate = DateTime.MinValue;
            DateTime aTamperingIA = DateTime.MinValue;
            DateTime aTamperingIB = DateTime.MinValue;
            DateTime aReadFaultIA = DateTime.MinValue;
            DateTime aReadFaultIB = DateTime.MinValue;
            if (aParameterSet.Count > 0)
            {
                ScoutInternalParameterID[] aParameterList = (ScoutInternalParameterID[])aParameterSet.ToArray(typeof(ScoutInternalParameterID));
                ScoutInternalParameter[] aInternalParameterSet = ReadInternalParameters(aAddress, aParameterList);
                if (aInternalParameterSet == null)
                {
                    DoShowError(aAddress, aInput, ErrorMessage);
                    return false;
                }
                for (int i = 0; i < aInternalParameterSet.Length; i++)
                {
                    ScoutInternalParameter aParameter = aInternalParameterSet[i];
                    if (aParameter.Size != 0)
                    {
                        switch ((byte)aParameter.ParameterNO)
                        {
                            case 0x90://Low battery date
                                aLowBatteryDate = (DateTime)aParameter.Value;
                                break;
                            case 0xA2://Low battery value
                                aLowBatteryIA = (int)aParameter.Value;
                                break;
                            case 0x91://Tampering, input A
                                aTamperingIA = (DateTime)aParameter.Value;
                                break;
                            case 0x92://Tampering, input B
                                aTamperingIB = (DateTime)aParameter.Value;
                                break;
                            case 0x93://Read fault, input A
                                aReadFaultIA = (DateTime)aParameter.Value;
                                break;
                            case 0x94://Read fault, input B
                                aReadFaultIB = (DateTime)aParameter.Value;
                                break;
                            case 0x0A://Backflow detection method
                                aBackflowMethod_ByFlowRate = (((ScoutExtendedOperationMode)aParameter.Value).BackflowDetectionMethod ==
                                                              ScoutBackFlowDetectionMethod.ByFlowRate);
                                break;
                        }
                    }
                }
            }
            if (aIsLowBattery)
                _Events.Add(new EventScoutLowBattery(aLowBatteryDate,
                    aLowBatteryIA));
            if (aTampering_InputA)
                _Events.Add(new EventScoutTampering(ScoutModuleInputID.In1, aTamperingIA));
            if (aTampering_InputB)
                _Events.Add(new EventScoutTampering(ScoutModuleInputID.In2, aTamperingIB));
            if (aReadFault_InputA)
                _Events.Add(new EventScoutReadFault(ScoutModuleInputID.In1, aReadFaultIA));
            if (aReadFault_InputB)
                _Events.Add(new EventScoutReadFault(ScoutModuleInputID.In2, aReadFaultIB));
            #region Events_Leak
            //Leak events
            if ((_IndexesAnswer.ApplicationStatus & ScoutApplicationStatus.ResidualLeakDetected) != 0 ||
                (_IndexesAnswer.ApplicationStatus & ScoutApplicationStatus.ExtremeLeakDetected) != 0)
            {
                // Leak values are scaled by the polling period (parameter 0xC4), so a missing
                // answer for it abandons event reading.
                ScoutInternalParameter aPoolingPeriod = ReadInternalParameter(aAddress,
                    (ScoutInternalParameterID)0xC4);

                if (aPoolingPeriod == null)
                {
                    DoShowError(aAddress, aInput, ErrorMessage);
                    return false;
                }
                //Read Leak event table
                ScoutResponseRemote aResponse = SendFrame(new ScoutRequestSendFrame(aAddress,
                    new ScoutCommandReadLeakEventTable()));
                if (aResponse == null)
                {
                    DoShowError(aAddress, aInput, ErrorMessage);
                    return false;
                }
                ScoutAnswerReadLeakEventTable aLeakAwnser =
                    (ScoutAnswerReadLeakEventTable)aResponse.Answer;
                foreach (ScoutLeakEvent aLeakEvent in aLeakAwnser.Events)
                {
                    if (aLeakEvent.Valid)
                    {
                        // The flow rate is converted to SI units and scaled by 60 / polling
                        // period. With a polling period of 15, the SI value is multiplied by 4.
                        double aLeakValue =
                            GetValueInSI(aLeakEvent.FlowRate, aLeakEvent.Status.Input) * 60 / (byte)aPoolingPeriod.Value;
                        // A residual leak is passed as 3 and any other leak type as 2. The flag is
                        // true for occurrence events.
                        _Events.Add(new EventScoutLeak(aLeakEvent.Status.Input, (aLeakEvent.Status.LeakType == ScoutLeakType.Residual) ?
                            (short)3 : (short)2, aLeakEvent.TimeStamp,
                            (aLeakEvent.Status.EventType == ScoutLeakEventType.Occurence), aLeakValue));
                    }
                }
            }
            #endregion
            #region Events_Backflow
            //Backflow events.
            if ((_IndexesAnswer.ApplicationStatus & ScoutApplicationStatus.BackFlowDetected) != 0)
            {
                ScoutResponseRemote aResponse = SendFrame(new ScoutRequestSendFrame(aAddress,
                                new ScoutCommandReadBackflowEventTable()));
                if (aResponse == null)
                {
                    DoShowError(aAddress, aInput, ErrorMessage);
                    return false;
                }
                ScoutAnswerReadBackFlowEventTable aAnswer = (ScoutAnswerReadBackFlowEventTable)aResponse.Answer;
                // The table is read once, and its by-flow-rate or by-volume list is used according
                // to the method found in parameter 0x0A.
                if (aBackflowMethod_ByFlowRate)
                {
                    byte[] aPulseWeight = null;
                    foreach (ScoutBackFlowEventByFlowRate aBackflowEvenByFlowRate in aAnswer.EventsByFlowRate)
                    {
                        if (aBackflowEvenByFlowRate.Valid)
                        {
                            // The pulse-weight parameters 0xCB and 0xCD are read at most once, on
                            // the first valid event. Missing or zero values default to 6.
                            if (aPulseWeight == null)
                            {
                                ScoutInternalParameter[] aInternalParameterSet = ReadInternalParameters(aAddress,
                                    new ScoutInternalParameterID[] { (ScoutInternalParameterID)0xCB, (ScoutInternalParameterID)0xCD });
                                aPulseWeight = new byte[2];
                                if (aInternalParameterSet != null)
                                {
                                    if (aInternalParameterSet[0].Size > 0)
                                        aPulseWeight[0] = (byte)aInternalParameterSet[0].Value;
                                    if (aInternalParameterSet[1].Size > 0)
                                        aPulseWeight[1] = (byte)aInternalParameterSet[1].Value;
                                }
                                if (aPulseWeight[0] == 0)
                                    aPulseWeight[0] = 6;
                                if (aPulseWeight[1] == 0)
                                    aPulseWeight[1] = 6;
                            }
                            // The SI flow rate is scaled by 6 / weight of that input, so the
                            // default 6 leaves it unchanged and a weight of 3 doubles it.
                            double aBackFlowByRate = GetValueInSI(aBackflowEvenByFlowRate.FlowRate,
                                        aBackflowEvenByFlowRate.Input) * 6 / aPulseWeight[(int)aBackflowEvenByFlowRate.Input];
                            _Events.Add(new EventScoutBackFlowByRate((ScoutModuleInputID)(int)aBackflowEvenByFlowRate.Input,
                                aBackflowEvenByFlowRate.EndDetectionDate, (UInt16)aBackflowEvenByFlowRate.DetectionDuration,
                                (UInt16)aBackflowEvenByFlowRate.BackflowDuration, aBackFlowByRate));
                        }
                    }
                }
                else
                {
                    foreach (ScoutBackFlowEventByVolume aBackflowEvenByVolume in aAnswer.EventsByVolume)
                    {
                        if (aBackflowEvenByVolume.Valid)
                        {
                            ScoutModuleInputID aInput1 = aBackflowEvenByVolume.Input;
                            // On single-input modules the event is stored under Unknown, so
                            // WriteReadingResult attaches it to that module's only result.
                            if (_IndexesAnswer.OperationMode.InputCount == 1)
                                aInput1 = ScoutModuleInputID.Unknown;
                            double aBackflowByVolume =
                                GetValueInSI(aBackflowEvenByVolume.Volume, aBackflowEvenByVolume.Input);
                            _Events.Add(new EventScoutBackFlowByVolume(aInput1,
                                aBackflowEvenByVolume.DetectionDate, aBackflowEvenByVolume.EndDetectionDate,
                                aBackflowByVolume));
                        }
                    }
                }
            }
            #endregion
            return true;

        }

        /// <summary>
        /// Multiplies the index by the input's pulse weight and converts from the pulse unit to the
        /// SI unit of its counter, giving NaN when Unit.Transform fails. Example: 250 pulses at 10
        /// l give 2500 l before conversion. _CounterInfo must be filled beforehand, or the weight
        /// is 0.
        /// </summary>
        private double GetValueInSI(int aIndex, ScoutModuleInputID aInput)
        {
            double aResult = (aIndex) * _CounterInfo[(int)aInput].PulseWeight;
            string strSIUnit = Unit.GetSIUnit(_CounterInfo[(int)aInput].Counter);
            if (_CounterInfo[(int)aInput].PulseUnit != strSIUnit &&
                !Unit.Transform(aResult, _CounterInfo[(int)aInput].PulseUnit, strSIUnit, out aResult))
                return double.NaN;
            return aResult;
        }


        private bool ReadStoredValues(ScoutAddress aAddress, ScoutModuleInputID aInput)
        {
            ScoutResponseRemote aResponse;
            // The A/B logger is read for In1, In2 and Unknown, and its answer is cached for
            // WriteLogger.
            if (aInput == ScoutModuleInputID.In1 || aInput == ScoutModuleInputID.In2 ||
                aInput == ScoutModuleInputID.Unknown)
            {
                DoShowProtocolActionWithAdd(aAddress,
                    (_IndexesAnswer != null && _IndexesAnswer.OperationMode.InputCount > 1) ?
                    rsReadingMonthValsAB : rsReadingMonthVals);
                aResponse = SendFrame(new ScoutRequestSendFrame(aAddress, new ScoutCommandReadDataloggerAB()));
                if (aResponse == null)
                {
                    DoShowError(aAddress, ScoutModuleInputID.Unknown, ErrorMessage);
                    return false;
                }
                _LoggerABAnswer = (ScoutAnswerReadDataloggerAB)(aResponse.Answer);
            }
            // The C/D logger is read for In3 and In4, or for Unknown when the A/B answer just read
            // reports more than two inputs.
            if (aInput == ScoutModuleInputID.In3 || aInput == ScoutModuleInputID.In4 ||
                (aInput == ScoutModuleInputID.Unknown && _LoggerABAnswer.OperationMode.InputCount > 2))
            {
                DoShowProtocolActionWithAdd(aAddress, rsReadingMonthValsCD);
                aResponse = SendFrame(new ScoutRequestSendFrame(aAddress, new ScoutCommandReadDataloggerCD()));
                if (aResponse == null)
                {
                    DoShowError(aAddress, ScoutModuleInputID.Unknown, ErrorMessage);
                    return false;
                }
                _LoggerCDAnswer = (ScoutAnswerReadDataloggerCD)(aResponse.Answer);
            }
            return true;
        }


        /// <summary>
        /// In fast mode without ID updating, the IDs come from the config entry. Any still missing
        /// are read from the module. The service-feature result is not used, so only a failed read
        /// returns false.
        /// </summary>
        private bool ReadMeterIDAndFabNO(ScoutAddress aAddress)
        {
            if (FastMode && !ReadingManager.UpdateScoutSMeterID)
            {
                _MeterID = GetMeterIDFromConfigStr(aAddress, ScoutModuleInputID.Unknown);
                _FabNO = GetFabNoFromConfigStr(aAddress, ScoutModuleInputID.Unknown);
            }
            if (_MeterID == null)
            {
                string aMeterID = ReadMeterID(aAddress, ScoutMeterIDKind.MeterID, _MeterType);
                if (aMeterID == null)
                    return false;
                // An empty string means the module answered without a value, and the cached ID
                // stays null.
                if (aMeterID != "")
                    _MeterID = aMeterID;
            }
            if (_FabNO == null)
            {
                string aFabNO = ReadMeterID(aAddress, ScoutMeterIDKind.FabricationNumber, _MeterType);
                if (aFabNO == null)
                    return false;
                if (aFabNO != "")
                    _FabNO = aFabNO;
            }

            ServiceFeatureScoutSMeterIDFabNo(aAddress);

            return true;
        }

        /// <summary>
        /// Returns null when there is no answer and an empty string when the answer holds no value.
        /// </summary>
        private string ReadMeterID(ScoutAddress aAddress, ScoutMeterIDKind aIDKind, short aMeterType)
        {
            DoShowProtocolActionWithAdd(aAddress, aIDKind == ScoutMeterIDKind.MeterID ?
                                                        rsReadingMeterID : rsReadingFabNo);
            ScoutCommand aReadCommand;
            // SLMBV2 modules use the V2 read command.
            if (aMeterType == DeviceType.TypeID.ScoutSLMBV2)
            {
                aReadCommand = new ScoutCommandReadMeterIDV2(aIDKind);
            }
            else
            {
                aReadCommand = new ScoutCommandReadMeterID(aIDKind);
            }

            ScoutResponseRemote aResponse = SendFrame(new ScoutRequestSendFrame(aAddress, aReadCommand));
            if (aResponse == null)
            {
                DoShowError(aAddress, ScoutModuleInputID.Unknown, ErrorMessage);
                return null;
            }
            ScoutAnswer aAnswer = aResponse.Answer;
            // An answer of type ScoutAnswerReadInternalParametersV2 causes a second read with the
            // V2 command. If that succeeds, the cached type becomes SLMBV2.
            if (aAnswer is ScoutAnswerReadMeterIDbase)
            {
                string aValue = ((ScoutAnswerReadMeterIDbase)aAnswer).ValueAsString;
                if (aValue == null)
                    return "";
                return aValue;
            }
            else if (aAnswer is ScoutAnswerReadInternalParametersV2)
            {
                string aValue = ReadMeterID(aAddress, aIDKind, DeviceType.TypeID.ScoutSLMBV2);
                if (aValue != null)
                {
                    _MeterType = DeviceType.TypeID.ScoutSLMBV2;
                    return aValue;
                }
            }
            return null;
        }

        /// <summary>
        /// Maps a module type to a stored type number. Waveflow types are decoded from the global
        /// indexes when present, otherwise they get the placeholder 910; unknown module types give
        /// 0.
        /// </summary>
        public short GetMeterType(ScoutModuleType aModuleType, ScoutAnswerReadGlobalIndexes aGlobalIndexes)
        {
            switch (aModuleType)
            {
                case ScoutModuleType.Wavecard:
                    return 920;
                case ScoutModuleType.Repeater:
                case ScoutModuleType.RepeaterV2:
                    return 919;
                case ScoutModuleType.ScoutMB:
                    return DeviceType.TypeID.ScoutMBMBus;
                case ScoutModuleType.ScoutS:
                    return DeviceType.TypeID.ScoutSMB;
                case ScoutModuleType.Waveflow:
                case ScoutModuleType.WaveflowV2:
                    if (aGlobalIndexes != null)
                        return GetMeterTypeFromGlobalIndexes(aModuleType, aGlobalIndexes);
                    return 910;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// A single-input module whose IndexD equals one of two marker values is classed by that
        /// value. For 0xFFFFFFFE, WaveflowV2 gives SLMBV2 and other module types give ScoutSMB;
        /// anything else is decoded from the operation mode byte.
        /// </summary>
        private short GetMeterTypeFromGlobalIndexes(ScoutModuleType aModuleType, ScoutAnswerReadGlobalIndexes aGlobalIndexes)
        {
            if (aGlobalIndexes.OperationMode.InputCount == 1 && aGlobalIndexes.IndexD == 0xFFFFFFFF)
                return DeviceType.TypeID.ScoutMBMBus;
            else if (aGlobalIndexes.OperationMode.InputCount == 1 && aGlobalIndexes.IndexD == 0xFFFFFFFE)
            {
                if (aModuleType == ScoutModuleType.WaveflowV2)
                    return DeviceType.TypeID.ScoutSLMBV2;
                return DeviceType.TypeID.ScoutSMB;
            }
            else
                return GetMeterTypeFromOperationMode((byte)aGlobalIndexes.OperationMode);
        }

        /// <summary>
        /// Masks are tested in order and the first match wins. Examples: 0x90 gives 914, 0x80 gives
        /// 913, 0x00 gives 915, 0x01 gives 911, 0x03 gives 912, and 0x02 falls through to 910.
        /// </summary>
        private short GetMeterTypeFromOperationMode(byte aOperationMode)
        {
            if ((aOperationMode & 0x93) == 0x90)
                return 914;
            if ((aOperationMode & 0x93) == 0x80)
                return 913;
            if ((aOperationMode & 0x83) == 0)
                return 915;
            if ((aOperationMode & 0x83) == 1)
                return 911;
            if ((aOperationMode & 0x83) == 3)
                return 912;
            return 910;


        }





        /// <summary>
        /// Builds one result from the current per-module fields, so it must run before the next
        /// InitReadoutContext. The Unknown input uses counter slot 0 and index 0.
        /// </summary>
        private ReadingResultScout WriteReadingResult(ScoutAddress aAddress,
            ScoutModuleInputID aInput, bool aValid, ReadingResultMBus aResultMBus, string aLog)
        {
            ReadingResultScout aResult = new ReadingResultScout();

            aResult.Address = aAddress;
            // Up to three repeater addresses are copied from the active route.
            if (this._RelayRouteStatus && this._RelayRoute.Count > 0)
            {
                aResult.Repeater1 = ((ScoutAddress)(this._RelayRoute[0])).ToString();
                if (this._RelayRoute.Count > 1)
                {
                    aResult.Repeater2 = ((ScoutAddress)(this._RelayRoute[1])).ToString();
                    if (this._RelayRoute.Count > 2)
                    {
                        aResult.Repeater3 = ((ScoutAddress)(this._RelayRoute[2])).ToString();
                    }
                }
            }
            aResult.IsValid = aValid;
            int aInputNo = (int)aInput;
            if (aInput == ScoutModuleInputID.Unknown)
                aInputNo = 0;
            aResult.ConMeterType = _CounterInfo[aInputNo].MeterType;
            aResult.MainCounter = _CounterInfo[aInputNo].Counter;
            aResult.PulseWeight = _CounterInfo[aInputNo].PulseWeight;
            aResult.PulseUnit = _CounterInfo[aInputNo].PulseUnit;
            if (_IndexesAnswer != null)
            {
                // The input is stored only for multi-input modules; single-input results leave it
                // at its default.
                if (_IndexesAnswer.OperationMode.InputCount > 1)
                    aResult.Input = aInput;
                aResult.Index = _IndexesAnswer.Indexes[aInputNo];
            }
            // The type comes from the live GetType answer when there is one. Otherwise a type
            // still 0 or 910 is derived from the indexes as for a Waveflow, and in any other case
            // the cached type is used.
            if (_GetTypeAnswer != null)
            {
                aResult.Type = GetMeterType(_GetTypeAnswer.ModuleType, _IndexesAnswer);
                aResult.RSSILevel = (short)_GetTypeAnswer.RSSILevel.InPercents;
            }
            else
            {
                if (_IndexesAnswer != null &&
                    (_MeterType == 0 || _MeterType == 910))
                {
                    aResult.Type = GetMeterType(ScoutModuleType.Waveflow, _IndexesAnswer);
                }
                else
                    aResult.Type = _MeterType;
            }
            //Пока не поддерживаем устройства, на которых нет показаний
            if (_IndexesAnswer != null)
            {
                // Which index serves as the backward index depends on the type and, for 911, on
                // the input.
                if (aResult.Type == DeviceType.TypeID.ScoutSMB || aResult.Type == DeviceType.TypeID.ScoutSLMBV2 || //P4
                    aResult.Type == 913 || aResult.Type == 915 || //P2/P3
                    (aResult.Type == 911 && aInput == ScoutModuleInputID.In1))             //P1(A)
                {
                    aResult.BackwardIndex = _IndexesAnswer.IndexC;//IndexD недоступен
                }
                else if (aResult.Type == 911 && aInput == ScoutModuleInputID.In2)     //P1(B)
                {
                    aResult.BackwardIndex = _IndexesAnswer.IndexD;//IndexC недоступен
                }
            }
            // For meter types other than ScoutMB, the repeater and the wavecard, a zero weight or
            // a missing unit adds an invalid-pulse-weight event without making the result invalid.
            if (aResult.Type != DeviceType.TypeID.ScoutMBMBus && aResult.Type != 920
                && aResult.Type != 919)
            {
                if (aResult.PulseWeight == 0 || aResult.PulseUnit == null ||
                                aResult.PulseUnit == "")
                    aResult.Events.Add(new EventScoutInvalidPulseWeight());
            }
            aResult.WakeupPeriod = _WakeupPeriod;
            // M-Bus results carry the slave's telegram data, and the main counter is taken from it
            // when present.
            if (aResult.Type == DeviceType.TypeID.ScoutMBMBus)
            {
                aResult.ReadingResultMBus = aResultMBus;
                aResult.MBusAddress = _MBusAddress;
                if (aResultMBus != null)
                {
                    aResult.MainCounter = aResultMBus.maincounter;
                }
                if (!aValid)
                {
                    // A failed slave that never answered a telegram and has error code 260 becomes
                    // a valid result with a NoMeterDetected event. Any other failure gets the
                    // readout-failed message.
                    if (!_MBusMeterReply && _ErrorCode == 260)
                    {
                        aResult.Events.Add(new EventScoutNoMeterDetected(_MBusAddress));
                        aResult.IsValid = true;
                    }
                    else
                        aResult.ErrorMsg = rsReadoutFailed;
                }
                else
                {
                    WriteLoggerScoutMB(aResult, _LoggerABAnswer, aInput);
                    // The log is read again from ReadingManager after logger processing, instead
                    // of the passed value.
                    aLog = ReadingManager.Log;
                }
            }
            else
            {
                // The logger answer is chosen by the numeric input: 0 and 1 use A/B, 2 and 3 use
                // C/D. Other values attach no logger data.
                switch ((int)aInput)
                {
                    case 0:
                        WriteLogger(aResult, _LoggerABAnswer, true);
                        break;
                    case 1:
                        WriteLogger(aResult, _LoggerABAnswer, false);
                        break;
                    case 2:
                        WriteLogger(aResult, _LoggerCDAnswer, true);
                        break;
                    case 3:
                        WriteLogger(aResult, _LoggerCDAnswer, false);
                        break;
                }
                // Events for this input, plus those stored under Unknown, are attached.
                for (int i = 0; i < _Events.Count; i++)
                {
                    EventScout aEvent = (EventScout)_Events[i];
                    if (aEvent.Input == aInput || aEvent.Input == ScoutModuleInputID.Unknown)
                        aResult.Events.Add(aEvent);
                }
            }
            // Fallback order for meter ID and fabrication number: the cached value, then the M-Bus
            // telegram for ScoutMB results, then the config entry.
            aResult.MeterID = _MeterID;
            if (aResult.MeterID == null)
            {
                if (aResult.Type == DeviceType.TypeID.ScoutMBMBus && aResultMBus != null)
                    aResult.MeterID = aResultMBus.MeterID;
                if (aResult.MeterID == null)
                    aResult.MeterID = GetMeterIDFromConfigStr(aAddress, aInput);
            }
            aResult.FabNo = _FabNO;
            if (aResult.FabNo == null)
            {
                if (aResult.Type == DeviceType.TypeID.ScoutMBMBus && aResultMBus != null)
                    aResult.FabNo = aResultMBus.FabNo;
                if (aResult.FabNo == null)
                    aResult.FabNo = GetFabNoFromConfigStr(aAddress, aInput);
            }
            aResult.Log = aLog;
            return aResult;
        }

        /// <summary>
        /// Needs both the chosen answer and the A/B answer, since the period for weekly and
        /// periodic logging is always taken from the A/B answer.
        /// </summary>
        private void WriteLogger(ReadingResultScout aResult, ScoutAnswerReadDatalogger aAnswer, bool aFirstInput)
        {
            if (aAnswer == null || _LoggerABAnswer == null)
                return;
            aResult.LoggerLastTimestamp = aAnswer.LastLoggedValueTimeStamp;
            // A last timestamp of DateTime.MaxValue leaves the result without indexes or period.
            if (aResult.LoggerLastTimestamp == DateTime.MaxValue)
                return;
            aResult.LoggerIndexes = aAnswer.GetIndexes(aFirstInput);
            ScoutOperationMode aOM = aAnswer.OperationMode;
            // Monthly is decided by the chosen answer's mode, weekly by the A/B mode, and anything
            // else uses the A/B logger period as a TimeSpan.
            if (aOM.Datalogging == ScoutDatalogging.OnceAMonth)
                aResult.LoggerPeriod = ReadingResultScout.LoggingOnceAMonth;
            else if (_LoggerABAnswer.OperationMode.Datalogging == ScoutDatalogging.OnceAWeek)
                aResult.LoggerPeriod = ReadingResultScout.LoggingOnceAWeek;
            else
                aResult.LoggerPeriod = _LoggerABAnswer.DataloggerPeriod.AsTimeSpan;
        }

        private void WriteLoggerScoutMB(ReadingResultScout aResult, ScoutAnswerReadDatalogger aAnswer, ScoutModuleInputID aInput)
        {
            if (aAnswer == null || _LoggerABAnswer == null)
                return;
            aResult.LoggerLastTimestamp = aAnswer.LastLoggedValueTimeStamp;
            if (aResult.LoggerLastTimestamp == DateTime.MaxValue)
                return;
            // Logger indexes are passed through CorrectScoutMBLoggerFailure when the firmware
            // major version is 1 and the minor version below 4. Otherwise they are used as read.
            if (_FirmwareVersion.HI == 1 && _FirmwareVersion.LO < 4)
                aResult.LoggerIndexes = CorrectScoutMBLoggerFailure(
                    aAnswer.GetIndexesScoutMB(aInput), aResult.ReadingResultMBus);
            else
                aResult.LoggerIndexes = aAnswer.GetIndexesScoutMB(aInput);
            ScoutOperationMode aOM = aAnswer.OperationMode;
            if (aOM.Datalogging == ScoutDatalogging.OnceAMonth)
                aResult.LoggerPeriod = ReadingResultScout.LoggingOnceAMonth;
            else if (_LoggerABAnswer.OperationMode.Datalogging == ScoutDatalogging.OnceAWeek)
                aResult.LoggerPeriod = ReadingResultScout.LoggingOnceAWeek;
            else
                aResult.LoggerPeriod = _LoggerABAnswer.DataloggerPeriod.AsTimeSpan;
        }

        /// <summary>
        /// Returns the corrected logger values. When they differ from the originals in the checked
        /// range, both columns are printed to the communicator log.
        /// </summary>
        private ulong[] CorrectScoutMBLoggerFailure(ulong[] aLoggerIndexes, ReadingResultMBus aResultMBus)
        {
            ulong aCurrentIndex; //текущее показание счетчика
            // The current index is scaled to the logger's integer form. A BCD8 value of 1234.5678
            // becomes 12345678, a value of another data type is truncated, and a missing or
            // non-Double index gives 0.
            if (aResultMBus.MainIndex == null || !(aResultMBus.MainIndex is Double))
            {
                aCurrentIndex = 0;
            }
            //вычитываем тип данных из телеграммы (0x0C- текущее показание в BCD формате, 
            //0x4С- число без плавающей точки)
            else if (aResultMBus.MBusDataType == MBusFrame.MBusDataType.BCD8)
            {
                aCurrentIndex = (ulong)((Double)aResultMBus.MainIndex * 10000);//считаем с учетом дробной части
            }
            //работаем с числом без точки
            else
            {
                aCurrentIndex = (ulong)((Double)aResultMBus.MainIndex);//все работает автоматически без шага с дробной частью
            }


            // 12 entries are checked when the module has exactly two slaves, and 24 otherwise.
            Int32 aRepeat = (_MBusSlavesCount == 2) ? 12 : 24;

            ulong[] aResultIndexes = ScoutMBDataLoggerCorrection.CorrectValues(aCurrentIndex,
                aLoggerIndexes, 0, aRepeat);

            bool aLoggerFailureDetected = false;
            for (int j = 0; j < aRepeat; j++)
            {
                if (aResultIndexes[j] != aLoggerIndexes[j])
                {
                    aLoggerFailureDetected = true;
                    break;
                }
            }
            if (aLoggerFailureDetected)
            {
                int aRepeat1 = 0;
                // Only rows up to the last original value that is not 0xFFFFFFFFFF are printed.
                for (int j = 0; j < aRepeat; j++)
                {
                    if (aLoggerIndexes[j] != 0xFFFFFFFFFF)
                        aRepeat1 = j + 1;
                }
                String sHeader1 = rsOriginalValues;
                // Column widths: the first header is padded to at least 13 characters, and the
                // second to its length plus 2, with a minimum of 15.
                if (sHeader1.Length < 13)
                    sHeader1 = sHeader1.PadLeft(13);

                int aLength2 = sHeader1.Length;

                String sHeader2 = rsAfterCorrection;
                int aN = sHeader2.Length + 2;
                if (aN < 15)
                    aN = 15;
                sHeader2 = sHeader2.PadLeft(aN);

                com.ShowProgress("Data logger values damage detected, values may be not correct");
                com.ShowProgress(sHeader1 + sHeader2);



                for (int j = 0; j < aRepeat1; j++)
                {
                    string s1, s2;
                    ulong aValue1 = aLoggerIndexes[j];
                    ulong aValue2 = aResultIndexes[j];
                    // The two values 0xffffffffff and 0xffffffff00 are printed as ten hex digits
                    // and all others in decimal.
                    if (aValue1 != 0xffffffffff && aValue1 != 0xffffffff00)
                        s1 = aValue1.ToString();
                    else
                        s1 = aValue1.ToString("X10");
                    if (aValue2 != 0xffffffffff && aValue2 != 0xffffffff00)
                        s2 = aValue2.ToString();
                    else
                        s2 = aValue2.ToString("X10");
                    com.ShowProgress(s1.PadLeft(aLength2) + s2.PadLeft(aN));
                }
            }
            return aResultIndexes;
        }

        /// <summary>
        /// Resets the error code, the ComException kind and the message. Each public readout entry
        /// point calls it first.
        /// </summary>
        protected void ClearError()
        {
            _ErrorCode = 0;
            _ComExceptionCode = 0;
            _ErrorMessage = "";
        }

        protected void SetError(ScoutActionsError aErrorCode, String aErrorMessage)
        {
            _ErrorCode = (int)aErrorCode;
            _ErrorMessage = aErrorMessage;
        }

        /// <summary>
        /// Records an exception as an error code: the kind for ScoutException, 257 with the kind
        /// kept separately for ComException, and 259 for anything else. BroadcastReadout turns
        /// these codes back into exceptions.
        /// </summary>
        protected void HandleException(Exception aException)
        {
            if (aException is ScoutException)
                _ErrorCode = (int)((ScoutException)aException).Kind;
            else if (aException is ComException)
            {
                _ErrorCode = 257;
                _ComExceptionCode = (int)((ComException)aException).Kind;
            }
            else
                _ErrorCode = 259;
            _ErrorMessage = aException.Message;

            // The exception type name and message also go to the communicator log.
            com.ShowProgress(aException.GetType().ToString() + ": " + _ErrorMessage);
        }

        #region UI Callbacs
        protected void DoShowProtocolAction(string aMessage)
        {
            if (ShowProtocolAction != null)
                ShowProtocolAction(aMessage);
            com.ShowProgress(aMessage);
        }

        protected void DoShowProtocolActionWithAdd(ScoutAddress aAddress, string aMessage)
        {
            // The module's short address (GetShortFormat(8)) is put before the message, so log
            // lines show which module they belong to.
            aMessage = aAddress.GetShortFormat(8) + " " + aMessage;
            if (ShowProtocolAction != null)
                ShowProtocolAction(aMessage);
            com.ShowProgress(aMessage);
        }

        protected void DoShowProgress(int aDone, int aTotal)
        {
            if (ShowProgress != null)
                ShowProgress(aDone, aTotal);
        }

        protected void ClearActionState()
        {
            // A (null, null) call tells the handler to clear every row.
            if (ShowActionState != null)
                ShowActionState(null, null);
        }

        protected void DoShowActionState(ScoutAddress aAddress, ScoutModuleInputID aInput, string aMessage)
        {
            if (ShowActionState != null)
            {
                string aKey = aAddress.ToString();
                string aAddressShortStr = aAddress.GetShortFormat(8);
                // On multi-input modules the key and label get "-input", with Unknown shown as
                // In1, so each input has its own row.
                if (_IndexesAnswer != null)
                {
                    if (_IndexesAnswer.OperationMode.InputCount > 1)
                    {
                        if (aInput == ScoutModuleInputID.Unknown)
                            aInput = ScoutModuleInputID.In1;
                        aKey += '-' + aInput.ToString();
                        aAddressShortStr += '-' + aInput.ToString();
                    }
                }
                ShowActionState(aKey, aAddressShortStr + ": " + aMessage);
            }
        }

        protected void DoShowActionState(ScoutAddress aAddress, byte aMBusAddress, string aMessage)
        {
            if (ShowActionState != null)
            {
                string aKey = aAddress.ToString();
                string aAddressShortStr = aAddress.GetShortFormat(8);
                // M-Bus rows are keyed by module address plus slave address, so each slave has its
                // own row.
                aKey += '-' + aMBusAddress.ToString();
                aAddressShortStr += '-' + aMBusAddress.ToString();
                ShowActionState(aKey, aAddressShortStr + ": " + aMessage);
            }
        }

        private void DoShowError(ScoutAddress aAddress, ScoutModuleInputID aInput, string aMessage)
        {
            // Reports the module as not answering, updates its row and writes the address with the
            // message to the communicator log.
            DoModuleAnswers(false);
            DoShowActionState(aAddress, aInput, aMessage);
            com.ShowProgress(aAddress.ToString() + ": " + aMessage);
        }

        private void DoModuleAnswers(bool aValue)
        {
            if (ModuleAnswers != null)
                ModuleAnswers(aValue);
        }
        #endregion
    }


}
