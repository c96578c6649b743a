/*
 * Modal dialog that reads a radio meter's configuration telegram through the shared AlrenoRF
 * protocol, shows it across tabbed pages, and writes back only the settings the user changed.
 * Execute builds the form and fillValues loads the address, type and key from the config string.
 * The first Activated event reads the telegram via ReadSEMI, which fills the controls with
 * SEMIToControls and adjusts them with InitControls. On Write, the Add...Change methods compare
 * each control with the cached telegram and queue commands in two lists, which WriteChanges sends
 * as two protocol writes before reloading from the reply. Closing releases the SIRT and the
 * protocol, and a set Changed flag makes Execute copy the meter ID into the config string.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using SelmeVia;
using SelmeVia.Communication;
using SelmeVia.Protocols.AlrenoRF;

namespace melroza
{
    public class DiConfigAlrenoRF : System.Windows.Forms.Form
    {
        private delegate void ExecuteProc();
        private const byte DefaultBackFlowPeriod = 1;

        private enum ChangeStatus
        {
            None,
            Invalid,
            Valid
        }
        
        /// <summary>
        /// Allowed logging intervals in ascending order. nudLoggingInterval_ValueChanged scans this
        /// array forward when the value rises and backward when it falls, so a new entry must keep
        /// the order or a step would snap to the wrong neighbour.
        /// </summary>
        private static decimal[] _AllowedLoggingIntervals = new decimal[] {1, 2, 3, 5, 6, 10, 15, 30, 60, 120, 180, 300, 360, 720, 1440};
        /// <summary>
        /// Config string passed to Execute. fillValues reads SRFAdd, Type and EncKey from it, and
        /// getValues writes ID back into it.
        /// </summary>
        private ConfigStr _ConfigStr;
        private short _MeterType;
        /// <summary>
        /// Address parsed from SRFAdd. Cast to uint, it identifies the meter in every WritePAM and
        /// RequestSEMI call.
        /// </summary>
        private SelmeVia.Protocols.AlrenoRF.AlrenoRFAddress _Address;
        private string _MeterID;
        private VelleriaProtocolAlrenoRF _Protocol;
        private ReadingManagerAlrenoRF _ReadingManager;
        /// <summary>
        /// Read once in the Activated handler. InitControls, CheckOMSInterval and AddOMSChange
        /// branch on it, so it must be set before ReadSEMI runs.
        /// </summary>
        private SIRTFirmwareInfo _SIRTFirmwareInfo;
        /// <summary>
        /// The 13 logger-content boxes built by CreateLogContentCheckBoxes; each Tag holds one
        /// ushort content bit.
        /// </summary>
        private CheckBox[] _LogContentCheckBoxes;
        private CheckBox[] _FixedDateReadingCheckBoxes;
        /// <summary>
        /// Last telegram read, or returned by a write. The properties below derive typed views from
        /// it lazily, and its setter clears them.
        /// </summary>
        private SIRTTelegramSEMI _CurrentSEMI;
        private SEMIData _CurrentSEMIData;
        private SEMIDataiPerl _CurrentiPerl;
        private SEMIDataeRegister _CurrenteRegister;
        /// <summary>
        /// Null when the config string has no EncKey. It is passed as is to the level-1 and level-2
        /// writes, while the plain read passes null.
        /// </summary>
        private byte[] _EncryptionKey;
        

        /// <summary>
        /// Set when AddMeterIDChange queues a meter ID command. Execute checks it after the dialog
        /// closes to decide whether to copy the ID back and return true.
        /// </summary>
        public bool Changed;
        /// <summary>
        /// Guards the Activated handler so the SIRT setup and first read happen once, even though
        /// the form is activated again whenever focus returns from another window such as a message
        /// box.
        /// </summary>
        bool _Activated;
        /// <summary>
        /// Last accepted OMS interval in the units shown by nudOMSInterval. The ValueChanged
        /// handler compares the control against it to tell a one-step spin from a typed value.
        /// </summary>
        decimal _OMSInterval;
        /// <summary>
        /// Last accepted logging interval, compared against the control to find the step direction.
        /// It starts at 0, so it must be assigned before the control's Value when loading from the
        /// meter.
        /// </summary>
        decimal _LoggingInterval;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TextBox tbAddress;
        private System.Windows.Forms.Label laAddress;
        private System.Windows.Forms.TextBox tbMeterType;
        private System.Windows.Forms.Button buRead;
        private System.Windows.Forms.Button buWrite;
        private System.Windows.Forms.Button buClose;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TabControl tcConfigure;
        private System.Windows.Forms.TabPage tpGeneral;
        private System.Windows.Forms.Label laMeterID;
        private System.Windows.Forms.TextBox tbMeterID;
        private System.Windows.Forms.TabPage tpBasic;
        private System.Windows.Forms.ComboBox cbMeterType;
        private System.Windows.Forms.Label laMeterType;
        private System.Windows.Forms.TextBox tbUnit;
        private System.Windows.Forms.TextBox tbValue;
        private System.Windows.Forms.Label laBattery;
        private System.Windows.Forms.TextBox tbCurrentFlow;
        private System.Windows.Forms.Label laDialCount;
        private System.Windows.Forms.Label laMeterIndex;
        private System.Windows.Forms.ComboBox cbPointerUnit;
        private System.Windows.Forms.ComboBox cbPointerValue;
        private System.Windows.Forms.Label laPointerUnit;
        private System.Windows.Forms.Label laPointerValue;
        private System.Windows.Forms.TabPage tpLogger;
        private System.Windows.Forms.NumericUpDown nudLoggingInterval;
        private System.Windows.Forms.Label laLoggingInterval;
        private System.Windows.Forms.TabPage tpAlarms;
        private System.Windows.Forms.TabControl tcAlarms;
        private System.Windows.Forms.TabPage tpTampering;
        private System.Windows.Forms.CheckBox chbRemovedEnabled;
        private System.Windows.Forms.CheckBox chbRemovedReset;
        private System.Windows.Forms.TextBox tbRemovedDetected;
        private System.Windows.Forms.CheckBox chbRemovedDetected;
        private System.Windows.Forms.TabPage tpLeakage;
        private System.Windows.Forms.CheckBox chbLeakageEnabled;
        private System.Windows.Forms.Label laLeakageEnabled;
        private System.Windows.Forms.CheckBox chbLeakageReset;
        private System.Windows.Forms.Label laLeakageReset;
        private System.Windows.Forms.Label laLeakageLimitUnit;
        private System.Windows.Forms.Label laLeakagePeriod;
        private System.Windows.Forms.TextBox tbLeakageLimit;
        private System.Windows.Forms.Label laLeakageLimit;
        private System.Windows.Forms.TextBox tbLeakageStopped;
        private System.Windows.Forms.Label laLeakageStop;
        private System.Windows.Forms.TextBox tbLeakageDetected;
        private System.Windows.Forms.Label laLeakageStart;
        private System.Windows.Forms.TabPage tpBrokenPipe;
        private System.Windows.Forms.CheckBox chbBrokenPipeEnabled;
        private System.Windows.Forms.Label laBrokenPipeEnabled;
        private System.Windows.Forms.CheckBox chbBrokenPipeReset;
        private System.Windows.Forms.Label laBrokenPipeReset;
        private System.Windows.Forms.Label laBrokenPipeLimitUnit;
        private System.Windows.Forms.Label laBrokenPipePeriod;
        private System.Windows.Forms.Label laBrokenPipeLimit;
        private System.Windows.Forms.TextBox tbBrokenPipeStopped;
        private System.Windows.Forms.Label laBrokenPipeStop;
        private System.Windows.Forms.TextBox tbBrokenPipeDetected;
        private System.Windows.Forms.Label laBrokenPipeStart;
        private System.Windows.Forms.TabPage tpBackFlow;
        private System.Windows.Forms.CheckBox chbBackFlowDetected;
        private System.Windows.Forms.Label laBackFlowEnabled;
        private System.Windows.Forms.CheckBox chbBackFlowEnabled;
        private System.Windows.Forms.Label laBackFlowReset;
        private System.Windows.Forms.CheckBox chbBackFlowReset;
        private System.Windows.Forms.Label laBackFlowDetected;
        private System.Windows.Forms.Label laTInterval;
        private System.Windows.Forms.Label laLATFrequency;
        private System.Windows.Forms.Label laCurrentFlow;
        private System.Windows.Forms.NumericUpDown nudDialCount;
        private System.Windows.Forms.TabPage tpMaxFlow;
        private System.Windows.Forms.TextBox tbMaxFlowValue;
        private System.Windows.Forms.CheckBox chbMaxFlowReset;
        private System.Windows.Forms.Label laMaxFlowReset;
        private System.Windows.Forms.Label laMaxFlow;
        private System.Windows.Forms.TextBox tbMaxFlowDateTime;
        private System.Windows.Forms.Label laRemovedEnd;
        private System.Windows.Forms.TextBox tbRemovedStopped;
        private System.Windows.Forms.Label laMagnet;
        private System.Windows.Forms.TextBox tbMagnetStopped;
        private System.Windows.Forms.Label laMagnetStopped;
        private System.Windows.Forms.CheckBox chbMagnetEnabled;
        private System.Windows.Forms.CheckBox chbMagnetReset;
        private System.Windows.Forms.TextBox tbMagnetDetected;
        private System.Windows.Forms.CheckBox chbMagnetDetected;
        private System.Windows.Forms.Label laRemoved;
        private System.Windows.Forms.Label laResetVolume;
        private System.Windows.Forms.CheckBox chbBackFlowResetVolume;
        private System.Windows.Forms.TabPage tpLowBattery;
        private System.Windows.Forms.CheckBox chbLowBatteryDetected;
        private System.Windows.Forms.Label laLowBatteryEnabled;
        private System.Windows.Forms.CheckBox chbLowBatteryEnabled;
        private System.Windows.Forms.Label laLowBatteryReset;
        private System.Windows.Forms.CheckBox chbLowBatteryReset;
        private System.Windows.Forms.Label laLowBatteryDetected;
        private System.Windows.Forms.TextBox tbLowBatteryDateTime;
        private System.Windows.Forms.Label laBackwardVolume;
        private System.Windows.Forms.TextBox tbBackwardVolume;
        private System.Windows.Forms.DateTimePicker dtpDateTime;
        private System.Windows.Forms.Label laDateTime;
        private System.Windows.Forms.ComboBox cbLeakagePeriod;
        private System.Windows.Forms.ComboBox cbBrokenPipePeriod;
        private System.Windows.Forms.TextBox tbBackFlowStopped;
        private System.Windows.Forms.Label laBackFlowStop;
        private System.Windows.Forms.TextBox tbBackFlowDetected;
        private System.Windows.Forms.Panel paLogContent;
        private System.Windows.Forms.TabPage tpwMBus;
        private System.Windows.Forms.CheckBox chbwMBusActive;
        private System.Windows.Forms.Label lawMBusActive;
        private System.Windows.Forms.CheckBox chbInstallationMode;
        private System.Windows.Forms.Label laInstallationMode;
        private System.Windows.Forms.Label laOMSMode;
        private System.Windows.Forms.Label laTMode;
        private System.Windows.Forms.RadioButton rbOMSMode;
        private System.Windows.Forms.RadioButton rbTMode;
        private System.Windows.Forms.Label laFabNo;
        private System.Windows.Forms.TextBox tbFabNo;
        private System.Windows.Forms.TabPage tpFixedDateReading;
        private System.Windows.Forms.Panel paFixedDateReading;
        private System.Windows.Forms.NumericUpDown nudDayOfTheMonth;
        private System.Windows.Forms.Label laDayOfTheMonth;
        private System.Windows.Forms.NumericUpDown nudOMSInterval;
        private System.Windows.Forms.Label laOMSInterval;
        private System.Windows.Forms.TextBox tbMediumAbsentStop;
        private System.Windows.Forms.Label laMediumAbsentStop;
        private System.Windows.Forms.TextBox tbMediumAbsentStart;
        private System.Windows.Forms.Label laMediumAbsentStart;
        private System.Windows.Forms.CheckBox chbMediumAbsentDetected;
        private System.Windows.Forms.Label laMediumAbsentEnabled;
        private System.Windows.Forms.CheckBox chbMediumAbsentEnabled;
        private System.Windows.Forms.Label laMediumAbsentDetected;
        private System.Windows.Forms.TabPage tpMediumAbsent;
        private System.Windows.Forms.Label laLoggingIntervalUnit;
        private System.Windows.Forms.ComboBox cbBrokenPipeLimit;
        private System.Windows.Forms.CheckBox chbLeakageDetected;
        private System.Windows.Forms.Label laLeakageDetected;
        private System.Windows.Forms.CheckBox chbBrokenPipeDetected;
        private System.Windows.Forms.Label laBrokenPipeDetected;
        private System.Windows.Forms.CheckBox chbMediumAbsentReset;
        private System.Windows.Forms.Label laMediumAbsentReset;
        private System.Windows.Forms.TextBox tbLATFrequency;
        private System.Windows.Forms.TextBox tbTxInterval;
        private System.Windows.Forms.RadioButton rbHydraulicTestModeOn;
        private System.Windows.Forms.Label laHydraulicTestMode;
        private System.Windows.Forms.RadioButton rbHydraulicTestModeOff;
        private System.Windows.Forms.NumericUpDown nudHydraulicTimeout;
        private System.Windows.Forms.Label laHydraulicTimeout;
        private System.Windows.Forms.Label laBackFlowStart;
        private System.Windows.Forms.TabPage tpAutoReset;
        private System.Windows.Forms.CheckBox chbAutoResetEnabled;
        private System.Windows.Forms.Label laAutoResetEnabled;
        private System.Windows.Forms.NumericUpDown nudAutoReset;
        private System.Windows.Forms.Label laAutoReset;
        private System.Windows.Forms.Label laAutoResetDays;

        /// <summary>
        /// Localised message texts, read from Resources on each access.
        /// </summary>
        private static string rsUnsupportedMeterType { get { return Resources.ReadingResultAlreno_UnsupportedMeterType; } }

        private static string rsRemainingBatteryCapacity { get { return Resources.DiConfigAlrenoRF_RemainingBatteryCapacity; } }
        private static string rsOneYear { get { return Resources.DiConfigAlrenoRF_OneYear; } }
        private static string rsDays { get { return Resources.DiConfigAlrenoRF_Days; } }
        private static string rsHours { get { return Resources.DiConfigAlrenoRF_Hours; } }
        private static string rsMinutes { get { return Resources.DiConfigAlrenoRF_Minutes; } }
        private static string rsNoChangeDetected { get { return Resources.DiConfigAlrenoRF_NoChangeDetected; } }
        private static string rsAreYouSureWriteChanges { get { return Resources.DiConfigAlrenoRF_AreYouSureWriteChanges; } }
        private static string rsReadConfigurationFailed { get { return Resources.DiConfigAlrenoRF_ReadConfigurationFailed; } }
        private static string rsWriteChangesFailed { get { return Resources.DiConfigAlrenoRF_WriteChangesFailed; } }
        private static string rsMeterIDInvalid { get { return Resources.DiConfigAlrenoRF_MeterIDInvalid; } }
        private static string rsDateTimeTooDifferent { get { return Resources.DiConfigAlrenoRF_DateTimeTooDifferent; } }
        private static string rsTxIntervalOrLatFrequencyInvalid { get { return Resources.DiConfigAlrenoRF_TxIntervalOrLatFrequencyInvalid; } }
        private static string rsLeakageLimitInvalid { get { return Resources.DiConfigAlrenoRF_LeakageLimitInvalid; } }
        private static string rsBrokenPipeLimitInvalid { get { return Resources.DiConfigAlrenoRF_BrokenPipeLimitInvalid; } }
        private static string rsWriteSuccessfull { get { return Resources.DiConfigAlrenoRF_WriteSuccessfull; } }
        private static string rsCommandNotSupported { get { return Resources.DiConfigAlrenoRF_CommandNotSupported; } }
        private static string rsInvalidAccessLevel { get { return Resources.DiConfigAlrenoRF_InvalidAccessLevel; } }
        private static string rsPINAccessLocked { get { return Resources.DiConfigAlrenoRF_PINAccessLocked; } }
        private static string rsCommandMixed { get { return Resources.DiConfigAlrenoRF_CommandMixed; } }
        private static string rsValueOutOfRange { get { return Resources.DiConfigAlrenoRF_ValueOutOfRange; } }
        private static string rsReadingConfig { get { return Resources.DiConfigAlrenoRF_ReadingConfig; } }
        private static string rsWritingConfig1 { get { return Resources.DiConfigAlrenoRF_WritingConfig1; } }
        private static string rsWritingConfig2 { get { return Resources.DiConfigAlrenoRF_WritingConfig2; } }
        private static string rsReadingConfiguration { get { return Resources.DiConfigAlrenoRF_ReadingConfiguration; } }
        private static string rsReadingConfigurationSuccessful { get { return Resources.DiConfigAlrenoRF_ReadingConfigurationSuccessful; } }
        private static string rsWritingConfiguration { get { return Resources.DiConfigAlrenoRF_WritingConfiguration; } }
        private static string rsWritingConfigurationSuccessful { get { return Resources.DiConfigAlrenoRF_WritingConfigurationSuccessful; } }
        private static string rsFDRDayOfMonthInvalid { get { return Resources.DiConfigAlrenoRF_FixedDateInvalid; } }
        private static string rsOMSIntervalOutOfRange { get { return Resources.DiConfigAlrenoRF_OMSIntervalOutOfRange; } }

        /// <summary>
        /// Setting a new telegram clears the three cached views, so the next read of
        /// CurrentSEMIData, CurrentiPerl or CurrenteRegister re-derives them from this telegram
        /// instead of returning data from the previous one.
        /// </summary>
        private SIRTTelegramSEMI CurrentSEMI
        {
            get { return _CurrentSEMI; }
            set
            {
                _CurrentSEMI = value;
                _CurrentSEMIData = null;
                _CurrentiPerl = null;
                _CurrenteRegister = null;
            }
        }

        /// <summary>
        /// Lazily caches RadioData. SEMIToControls calls this property before reading
        /// _CurrentSEMIData directly, and that call is what fills the field those direct reads rely
        /// on.
        /// </summary>
        private SEMIData CurrentSEMIData
        {
            get
            {
                if (_CurrentSEMIData == null)
                {
                    _CurrentSEMIData = _CurrentSEMI.RadioData;
                }
                return _CurrentSEMIData;
            }
        }

        /// <summary>
        /// Returns RadioData cast to SEMIDataiPerl only when the telegram's meter type is iPerl,
        /// otherwise null. getValues uses the null result to fall through to the eRegister branch.
        /// </summary>
        private SEMIDataiPerl CurrentiPerl
        {
            get
            {
                if (_CurrentiPerl == null &&
                    (byte)(_CurrentSEMI.MeterType) == (byte)AlrenoRFMeterType.iPerl)
                {
                    _CurrentiPerl = (SEMIDataiPerl)_CurrentSEMI.RadioData;
                }
                return _CurrentiPerl;
            }
        }

        /// <summary>
        /// Same pattern for eRegister telegrams; null for any other meter type.
        /// </summary>
        private SEMIDataeRegister CurrenteRegister
        {
            get
            {
                if (_CurrenteRegister == null &&
                    (byte)(_CurrentSEMI.MeterType) == (byte)AlrenoRFMeterType.eRegister)
                {
                    _CurrenteRegister = (SEMIDataeRegister)_CurrentSEMI.RadioData;
                }
                return _CurrenteRegister;
            }
        }

        /// <summary>
        /// Shows the dialog for one config entry and returns true only when Changed was set, after
        /// getValues has written the meter ID into aConfigStr in place. Any exception, including a
        /// malformed Type entry in fillValues, is shown in an error box and yields false. The form
        /// is disposed on both paths.
        /// </summary>
        public static bool Execute(ConfigStr aConfigStr)
        {
            DiConfigAlrenoRF diConfigAlrenoRF = null;
            try
            {
                diConfigAlrenoRF = new DiConfigAlrenoRF();
                // fillValues must run before the dialog is shown, because the Activated handler
                // uses _Address to read the meter.
                diConfigAlrenoRF.fillValues(aConfigStr);
                
                UIUtils.ShowDialog(diConfigAlrenoRF);
                if (diConfigAlrenoRF.Changed)
                {
                    // getValues updates aConfigStr in place; its returned string is not needed
                    // here.
                    diConfigAlrenoRF.getValues();
                    diConfigAlrenoRF.Dispose();
                    return true;
                }
            }
            catch (Exception e)
            {
                UIUtils.ErrorBox(e.Message);
            }
            if (diConfigAlrenoRF != null) diConfigAlrenoRF.Dispose();
            return false;
        }

        /// <summary>
        /// Builds the controls, fills the fixed combo lists, hooks the protocol's progress callback
        /// and, on PocketPC, resizes fields to their tab width. The wait cursor set here is reset
        /// in DiConfigAlrenoRF_Load.
        /// </summary>
        public DiConfigAlrenoRF()
        {
            InitializeComponent();

            Cursor.Current = Cursors.WaitCursor;

            // The type combo is filled from the general list, set to its first entry and disabled,
            // so it only displays; the real type is shown in tbMeterType.
            foreach (short type in MeterType.GetGeneralList())
            {
                cbMeterType.Items.Add(MeterType.GetName(type));
            }
            cbMeterType.SelectedIndex = 0;
            cbMeterType.Enabled = false;
            cbPointerUnit.DropDownStyle = ComboBoxStyle.DropDownList;

            _Protocol = DataManager.Instance.ProtocolAlrenoRF;
            _ReadingManager = DataManager.Instance.ReadingManagers.AlrenoRF;
            // Protocol progress messages go to ShowProtocolAction; Dispose sets this back to null.
            _Protocol.ShowProtocolAction = new ShowStrProc(ShowProtocolAction);
            cbLeakagePeriod.DropDownStyle = ComboBoxStyle.DropDownList;
            // Items are added for period values 0 to 7 in order, so a combo index equals the
            // period value. SEMIToControls and AddLeakageParamsChange rely on this when casting
            // between the two.
            for (byte i = 0; i <= 7; i++)
            {
                cbLeakagePeriod.Items.Add(LeakageDetectionPeriod.ToString(i));
            }
            cbBrokenPipeLimit.DropDownStyle = ComboBoxStyle.DropDownList;
            // Fixed limit choices. With DropDownList the user picks one of these, and
            // AddBrokenPipeParamsChange parses the selected text back to a number checked against
            // 1.25..10000.
            foreach (double limit in new double[] { 1.25, 2.5, 3.75, 5, 6.25, 7.5, 8.75, 10, 12.5, 25 })
            {
                cbBrokenPipeLimit.Items.Add(limit.ToString());
            }
            cbBrokenPipePeriod.DropDownStyle = ComboBoxStyle.DropDownList;
            // Same index-equals-value order as the leakage periods, relied on by SEMIToControls
            // and AddBrokenPipeParamsChange.
            for (byte i = 0; i <= 7; i++)
            {
                cbBrokenPipePeriod.Items.Add(BrokenPipeDetectionPeriod.ToString(i));
            }

            // Clears any result text still held by the progress form.
            FoProgress.ClearResult();
            // The same builder fills both panels, so logger content and fixed-date content use the
            // same 13 bits.
            _LogContentCheckBoxes = CreateLogContentCheckBoxes(paLogContent);
            _FixedDateReadingCheckBoxes = CreateLogContentCheckBoxes(paFixedDateReading);

            // Only on PocketPC, an empty menu is attached and fields are stretched to the client
            // width of their tab page, each leaving a right margin equal to its label's left
            // offset. For example, tbMeterID.Width becomes the page width minus tbMeterID.Left
            // minus laMeterID.Left.
            if (MobileDevicePlatform.Type == MobileDevicePlatformType.PocketPC)
            {
                this.Menu = new MainMenu();
                // Width left free at the right edge of the alarm pages' fields.
                int scrollBarWidth = UIUtils.ScaleSize(1, this.CurrentAutoScaleDimensions.Width);
                tbMeterID.Width = tpGeneral.ClientSize.Width - tbMeterID.Left - laMeterID.Left;
                tbFabNo.Width = tpGeneral.ClientSize.Width - tbFabNo.Left - laFabNo.Left;
                tbTxInterval.Width = tpGeneral.ClientSize.Width - tbTxInterval.Left - laTInterval.Left;
                tbLATFrequency.Width = tpGeneral.ClientSize.Width - tbLATFrequency.Left - laLATFrequency.Left;
                nudHydraulicTimeout.Width = tbLATFrequency.Width;
                dtpDateTime.Width = tpGeneral.ClientSize.Width - dtpDateTime.Left - laDateTime.Left;
                dtpDateTime.Height = tbMeterID.Height;
				
                nudOMSInterval.Width = tpGeneral.ClientSize.Width - nudOMSInterval.Left - laOMSInterval.Left;
                nudOMSInterval.Height = tbMeterID.Height;

                //tpBasic
                cbMeterType.Width = tpBasic.ClientSize.Width - 2 * cbMeterType.Left;
                cbMeterType.Height = tbValue.Height;
                cbPointerValue.Height = tbValue.Height;
                cbPointerUnit.Width = tpBasic.ClientSize.Width - cbPointerUnit.Left - cbMeterType.Left;
                cbPointerUnit.Height = tbValue.Height;
                tbUnit.Width = tpBasic.ClientSize.Width - tbUnit.Left - cbMeterType.Left;
                tbCurrentFlow.Width = cbPointerUnit.Width;
                nudDialCount.Width = cbPointerUnit.Width;
                nudDialCount.Height = tbValue.Height;
                laBattery.Width = tpBasic.ClientSize.Width - 2 * laBattery.Left;

                //tpLogger
                laLoggingIntervalUnit.Left = tpLogger.ClientSize.Width - paLogContent.Left - laLoggingIntervalUnit.Width;
                // Placed left of the unit label, which has just been right-aligned. The unit label
                // used the panel's old left offset, because paLogContent.Left is rescaled only
                // afterwards.
                nudLoggingInterval.Left = laLoggingIntervalUnit.Left - nudLoggingInterval.Width - paLogContent.Left;
                nudLoggingInterval.Height = tbValue.Height;
                paLogContent.Left = UIUtils.ScaleSize(2, this.CurrentAutoScaleDimensions.Width);
                paLogContent.Width = tpLogger.ClientSize.Width - 2 * paLogContent.Left;
                paLogContent.Height = tpLogger.ClientSize.Height - paLogContent.Top - UIUtils.ScaleSize(2, this.CurrentAutoScaleDimensions.Height);

                //tpFixedDateReading
                nudDayOfTheMonth.Width = tpFixedDateReading.ClientSize.Width - nudDayOfTheMonth.Left - laDayOfTheMonth.Left;
                nudDayOfTheMonth.Height = tbValue.Height;
                paFixedDateReading.Left = UIUtils.ScaleSize(2, this.CurrentAutoScaleDimensions.Width);
                paFixedDateReading.Width = tpFixedDateReading.ClientSize.Width - 2 * paFixedDateReading.Left;
                paFixedDateReading.Height = tpFixedDateReading.ClientSize.Height - paFixedDateReading.Top - UIUtils.ScaleSize(2, this.CurrentAutoScaleDimensions.Height);

                //tpMaxFlow
                tbMaxFlowDateTime.Left = laMaxFlow.Right + laMaxFlow.Left;
                tbMaxFlowDateTime.Width = tpMaxFlow.ClientSize.Width - tbMaxFlowValue.Left - laMaxFlow.Left;
                tbMaxFlowValue.Left = tbMaxFlowDateTime.Left;
                tbMaxFlowValue.Width = tbMaxFlowDateTime.Width;
                chbMaxFlowReset.Left = tbMaxFlowDateTime.Left;

                //tpAlarms
                //tpAutoReset
                laAutoResetDays.Left = tpAutoReset.ClientSize.Width - laAutoResetDays.Width;
                // The days label sits at the page's right edge and the numeric field two scaled
                // units left of it; the checkbox is then aligned with the field.
                nudAutoReset.Left = laAutoResetDays.Left - UIUtils.ScaleSize(2, this.CurrentAutoScaleDimensions.Width) - nudAutoReset.Width;
                chbAutoResetEnabled.Left = nudAutoReset.Left;
                //tpTampering
                chbRemovedEnabled.Left = UIUtils.ScaleSize(2, this.CurrentAutoScaleDimensions.Width);
                chbRemovedDetected.Left = chbRemovedEnabled.Left;
                tbRemovedDetected.Width = tpTampering.ClientSize.Width - tbRemovedDetected.Left - scrollBarWidth;
                tbRemovedStopped.Width = tbRemovedDetected.Width;
                chbMagnetEnabled.Left = chbRemovedEnabled.Left;
                chbMagnetDetected.Left = chbRemovedEnabled.Left;
                tbMagnetDetected.Width = tbRemovedDetected.Width;
                tbMagnetStopped.Width = tbRemovedDetected.Width;
                //tpLeakage
                tbLeakageDetected.Width = tpLeakage.ClientSize.Width - tbLeakageDetected.Left - scrollBarWidth;
                tbLeakageStopped.Width = tbLeakageDetected.Width;
                // The unit label is right-aligned to the text fields' right edge, and the limit
                // field is narrowed by the label's width so the two do not overlap.
                laLeakageLimitUnit.Left = tbLeakageStopped.Right - laLeakageLimitUnit.Width;
                tbLeakageLimit.Width = tbLeakageDetected.Width - laLeakageLimitUnit.Width - scrollBarWidth;
                cbLeakagePeriod.Width = tbLeakageDetected.Width;
                //tpBrokenPipe
                tbBrokenPipeDetected.Width = tpBrokenPipe.ClientSize.Width - tbBrokenPipeDetected.Left - scrollBarWidth;
                tbBrokenPipeStopped.Width = tbBrokenPipeDetected.Width;
                laBrokenPipeLimitUnit.Left = tbBrokenPipeStopped.Right - laBrokenPipeLimitUnit.Width;
                cbBrokenPipeLimit.Width = tbBrokenPipeDetected.Width - laBrokenPipeLimitUnit.Width - scrollBarWidth;
                cbBrokenPipePeriod.Width = tbBrokenPipeDetected.Width;
                //tpMediumAbsent
                tbMediumAbsentStart.Width = tpMediumAbsent.ClientSize.Width - tbMediumAbsentStart.Left - scrollBarWidth;
                tbMediumAbsentStop.Width = tbMediumAbsentStart.Width;
                //tpBackFlow
                tbBackFlowDetected.Width = tpBackFlow.ClientSize.Width - tbBackFlowDetected.Left - scrollBarWidth;
                tbBackFlowStopped.Width = tbBackFlowDetected.Width;
                tbBackwardVolume.Width = tbBackFlowDetected.Width;
                //tpLowBattery
                tbLowBatteryDateTime.Left = tpLowBattery.ClientSize.Width - tbLowBatteryDateTime.Width - scrollBarWidth;
                // The low-battery checkboxes share the left edge of the date field, which is
                // right-aligned above.
                chbLowBatteryEnabled.Left = tbLowBatteryDateTime.Left;
                chbLowBatteryDetected.Left = tbLowBatteryDateTime.Left;
                chbLowBatteryReset.Left = tbLowBatteryDateTime.Left;
            }
        }

        /// <summary>
        /// Builds 13 checkboxes stacked from a top offset of 2, each given the text and Tag of one
        /// bit from 0x0001 through 0x1000, so the array order matches the bit order. Height is 17
        /// pixels scaled by AutoScaleDimensions, for example 34 at 192 dpi. On PocketPC the width
        /// leaves a scaled margin of 10, elsewhere 25 pixels.
        /// </summary>
        private CheckBox[] CreateLogContentCheckBoxes(Panel aParent)
        {
            CheckBox[] checkBoxes = new CheckBox[13];
            int top = 2;
            int width;
            if (MobileDevicePlatform.Type == MobileDevicePlatformType.PocketPC)
            {
                width = aParent.Width - UIUtils.ScaleSize(10, this.CurrentAutoScaleDimensions.Width);
            }
            else
            {
                width = aParent.Width - 25;
            }

            ushort bitMask = 1;
            for (int i = 0; i < 13; i++)
            {
                CheckBox checkBox = new CheckBox();
                checkBox.Parent = aParent;
                checkBox.Top = top;
                checkBox.Left = 5;
                checkBox.Width = width;
                checkBox.Height = (int)(17.0f * this.AutoScaleDimensions.Height / 96.0f);
                checkBox.Text = AlrenoRFLogContent.ToString(bitMask);
                // Tag is a boxed ushort. SetLoggingContent and GetLogContent unbox it with
                // (ushort), so storing any other type here would make those casts throw.
                checkBox.Tag = bitMask;
                // The shift comes after use, so box 0 gets 1, box 1 gets 2 and box 12 gets 0x1000.
                bitMask <<= 1;
                top += checkBox.Height;

                checkBoxes[i] = checkBox;
            }
            return checkBoxes;
        }

        /// <summary>
        /// Releases the SIRT hold taken in the Activated handler and deactivates the protocol.
        /// Failures are swallowed, so a communication error never blocks closing the form.
        /// </summary>
        private void DiConfigAlrenoRF_Closing(object sender, CancelEventArgs e)
        {
            try
            {
                _ReadingManager.KeepSIRTOn = false;
                _Protocol.Active = false;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Takes the meter address, type and optional key from the config string before the form is
        /// shown. short.Parse throws on a missing or non-numeric Type, which Execute catches and
        /// reports. The type set here is replaced by the telegram's type once SEMIToControls runs.
        /// </summary>
        private void fillValues(ConfigStr aConfigStr)
        {
            _ConfigStr = aConfigStr;
            _Address = new AlrenoRFAddress(_ConfigStr["SRFAdd"]);
            tbAddress.Text = _Address.ToString();
            tbFabNo.Text = _Address.ToFabNo();
            _MeterType = short.Parse(_ConfigStr["Type"]);
            tbMeterType.Text = MeterType.GetName(_MeterType);
            string encryptionKey = _ConfigStr["EncKey"];
            // An empty or missing EncKey leaves the key null rather than an empty array; otherwise
            // the hex text is converted to bytes.
            if (string.IsNullOrEmpty(encryptionKey))
            {
                _EncryptionKey = null;
            }
            else
            {
                _EncryptionKey = HexString.ToByteArray(encryptionKey);
            }
        }

        /// <summary>
        /// Runs once: it keeps the SIRT powered, reads the firmware info, then reads the meter. The
        /// firmware info must come first because InitControls and CheckOMSInterval, both reached
        /// through ReadSEMI, branch on it. If the read fails or the meter type is unsupported, the
        /// form closes at once.
        /// </summary>
        private void DiConfigAlrenoRF_Activated(object sender, System.EventArgs e)
        {
            if (!_Activated)
            {
                _Activated = true;
                _ReadingManager.KeepSIRTOn = true;
                _SIRTFirmwareInfo = (SIRTFirmwareInfo)_Protocol.ReadFromCtrlRegister(SIRTCtrlAddress.SIRTFirmwareInfo);
                if (!ReadSEMI())
                {
                    this.Close();
                }
            }
        }

        /// <summary>
        /// Adjusts editability per meter type after a telegram is loaded; with no telegram the
        /// Write button stays off. For type 962 the logger and fixed-date tabs are disabled and the
        /// medium-absent alarm tab is removed. IndexOf guards against a second removal when a later
        /// read or write reloads the controls. FW433Mhz firmware disables the wM-Bus tab.
        /// </summary>
        private void InitControls()
        {
            if (_CurrentSEMI != null)
            {
                switch ((int)_MeterType)
                {
                    case 960:
                        cbPointerValue.SelectedIndex = 0;
                        cbPointerValue.Enabled = false;
                        cbPointerUnit.SelectedIndex = 0;
                        cbPointerUnit.Enabled = false;
                        tbValue.ReadOnly = true;
                        tbUnit.ReadOnly = true;
                        nudDialCount.Enabled = false;
                        break;

                    case 962:
                        cbPointerValue.SelectedIndex = 0;
                        cbPointerValue.Enabled = false;
                        cbPointerUnit.SelectedIndex = 0;
                        cbPointerUnit.Enabled = false;
                        tbValue.ReadOnly = true;
                        tbUnit.ReadOnly = true;
                        nudDialCount.Enabled = false;

                        tpLogger.Enabled = false;
                        tpFixedDateReading.Enabled = false;
                        int index = tcAlarms.TabPages.IndexOf(tpMediumAbsent);
                        if (index >= 0) tcAlarms.TabPages.RemoveAt(index);
                        break;

                    case 961:
                        cbPointerValue.Enabled = true;
                        cbPointerUnit.Enabled = true;
                        tbValue.ReadOnly = false;
                        tbUnit.ReadOnly = false;
                        nudDialCount.Enabled = true;
                        break;
                }
                buWrite.Enabled = true;
                if (_SIRTFirmwareInfo == SIRTFirmwareInfo.FW433Mhz)
                {
                    tpwMBus.Enabled = false;
                }
            }
            else
            {
                buWrite.Enabled = false;
            }
        }

        /// <summary>
        /// Copies the meter ID from the loaded telegram into the config string's ID entry. It uses
        /// the custom text for iPerl telegrams and the ID string for eRegister ones; other types
        /// leave ID unchanged. Returns the serialized config string.
        /// </summary>
        private string getValues()
        {
            if (CurrentiPerl != null)
            {
                _ConfigStr["ID"] = CurrentiPerl.CustomerSpecificText;
            }
            else if (CurrenteRegister != null)
            {
                _ConfigStr["ID"] = CurrenteRegister.MeterIDAsString;
            }

            return _ConfigStr.ToString();
        }

        /// <summary>
        /// Draws a one-pixel black frame just outside the content panel, which is given no border
        /// of its own; the pen is disposed after drawing.
        /// </summary>
        private void tpLogger_Paint(object sender, PaintEventArgs e)
        {
            Pen p = new Pen(Color.Black, 1);
            e.Graphics.DrawRectangle(p, paLogContent.Left - 1, paLogContent.Top - 1, paLogContent.Width + 1,
                paLogContent.ClientSize.Height + 1);
            p.Dispose();
        }

        /// <summary>
        /// Same frame around the fixed-date content panel.
        /// </summary>
        private void tpFixedDateReading_Paint(object sender, PaintEventArgs e)
        {
            Pen p = new Pen(Color.Black, 1);
            e.Graphics.DrawRectangle(p, paFixedDateReading.Left - 1, paFixedDateReading.Top - 1,
                paFixedDateReading.Width + 1, paFixedDateReading.ClientSize.Height + 1);
            p.Dispose();
        }

        /// <summary>
        /// Centers the form on its owner and clears the wait cursor set in the constructor.
        /// </summary>
        private void DiConfigAlrenoRF_Load(object sender, System.EventArgs e)
        {
            UIUtils.CenterParent(this, Owner);
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// The limit and period controls follow the enabled box. While it is cleared,
        /// AddLeakageParamsChange also skips both validation and sending.
        /// </summary>
        private void chbLeakageEnabled_CheckStateChanged(object sender, System.EventArgs e)
        {
            bool enabled = chbLeakageEnabled.Checked;
            laLeakageLimit.Enabled = enabled;
            tbLeakageLimit.Enabled = enabled;
            laLeakageLimitUnit.Enabled = enabled;
            laLeakagePeriod.Enabled = enabled;
            cbLeakagePeriod.Enabled = enabled;
        }

        /// <summary>
        /// The timeout matters only with test mode on; AddHydraulicTestModeChange sends 0 for off.
        /// </summary>
        private void rbHydraulicTestModeOn_CheckedChanged(object sender, System.EventArgs e)
        {
            bool enabled = rbHydraulicTestModeOn.Checked;
            laHydraulicTimeout.Enabled = enabled;
            nudHydraulicTimeout.Enabled = enabled;
        }

        /// <summary>
        /// When enabled with a value of 0, the value is raised to 29 before Minimum becomes 1, so
        /// raising the minimum does not force it to 1. Disabling keeps the value, and
        /// AddAutoResetSettingChange then sends 0. SEMIToControls calls this with null arguments to
        /// sync the dependent controls.
        /// </summary>
        private void chbAutoResetEnabled_CheckStateChanged(object sender, System.EventArgs e)
        {
            bool enabled = chbAutoResetEnabled.Checked;
            laAutoReset.Enabled = enabled;
            nudAutoReset.Enabled = enabled;
            laAutoResetDays.Enabled = enabled;
            if (enabled)
            {
                if (nudAutoReset.Value == 0) nudAutoReset.Value = 29;
                nudAutoReset.Minimum = 1;
            }
        }

        private void chbBrokenPipeEnabled_CheckStateChanged(object sender, System.EventArgs e)
        {
            bool enabled = chbBrokenPipeEnabled.Checked;
            laBrokenPipeLimit.Enabled = enabled;
            cbBrokenPipeLimit.Enabled = enabled;
            laBrokenPipeLimitUnit.Enabled = enabled;
            laBrokenPipePeriod.Enabled = enabled;
            cbBrokenPipePeriod.Enabled = enabled;
        }

        /// <summary>
        /// KeyPreview is on, so Escape reaches the form first. Setting DialogResult closes the
        /// modal dialog the same way as the Close button, whose DialogResult is also OK.
        /// </summary>
        private void DiConfigAlrenoRF_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                e.Handled = true;
                DialogResult = DialogResult.OK;
            }
        }
        
        /// <summary>
        /// Re-reads on demand and ignores the result, unlike the first read, which closes the form
        /// on failure.
        /// </summary>
        private void buRead_Click(object sender, System.EventArgs e)
        {
            ReadSEMI();
        }

        /// <summary>
        /// Checks run in order: OMS range first, then level-1 changes, then level-2 changes. A null
        /// list means a check failed and has already shown a message and focused the control; two
        /// empty lists mean nothing changed. Writing needs a Yes in the confirm box, which defaults
        /// to No.
        /// </summary>
        private void buWrite_Click(object sender, System.EventArgs e)
        {
            if (!CheckOMSInterval()) return;

            AlrenoRFRemoteCommand[] commands1 = GetChangesAtLevel1();
            if (commands1 == null) return;
            AlrenoRFRemoteCommand[] commands2 = GetChangesAtLevel2();
            if (commands2 == null) return;

            if (commands1.Length == 0 && commands2.Length == 0)
            {
                UIUtils.InfoBox(this, rsNoChangeDetected);
                return;
            }
            if (UIUtils.YesNoBox(this, rsAreYouSureWriteChanges, DialogResult.No) == DialogResult.Yes)
            {
                WriteChanges(commands1, commands2);
            }
        }

        /// <summary>
        /// Keeps the OMS interval a multiple of 15. A spin of +1 or −1 moves to the next or
        /// previous multiple: spinning up from 15 gives 15+7=22, then 22/15*15=15, then +15 → 30,
        /// and spinning down from 30 gives 37 → 30 → 15. Any other change rounds the typed value to
        /// the nearest multiple, so 52 → 59 → 45 and 53 → 60 → 60. Writing the result back raises
        /// ValueChanged again with delta 0, which ends the recursion.
        /// </summary>
        private void nudOMSInterval_ValueChanged(object sender, EventArgs e)
        {
            decimal delta = nudOMSInterval.Value - _OMSInterval;
            if (delta != 0)
            {
                if (delta == 1)
                {
                    _OMSInterval = (int)_OMSInterval + 7;
                    _OMSInterval = (int)_OMSInterval / 15 * 15 + 15;
                }
                else if (delta == -1)
                {
                    _OMSInterval = (int)_OMSInterval + 7;
                    _OMSInterval = (int)_OMSInterval / 15 * 15 - 15;
                }
                else
                {
                    _OMSInterval = ((int)nudOMSInterval.Value) + 7;
                    _OMSInterval = (int)_OMSInterval / 15 * 15;
                }

                // The clamp comes after rounding, so typing 5 gives 12 → 0 → 15 and typing 300
                // gives 300 → 240.
                if (_OMSInterval < 15)
                {
                    _OMSInterval = 15;
                }
                else if (_OMSInterval > 240)
                {
                    _OMSInterval = 240;
                }

                nudOMSInterval.Value = _OMSInterval;
            }
        }

        /// <summary>
        /// Snaps the logging interval to _AllowedLoggingIntervals. Going up takes the smallest
        /// allowed value not below the new one, going down the largest not above it: 5 to 6 keeps
        /// 6, 6 to 7 gives 10, 10 to 9 gives 6. A zero delta writes the stored value back
        /// unchanged, which lets SEMIToControls show a device interval that is not in the list.
        /// Values outside 1..1440 are clamped.
        /// </summary>
        private void nudLoggingInterval_ValueChanged(object sender, EventArgs e)
        {
            decimal newValue = nudLoggingInterval.Value;
            decimal delta = newValue - _LoggingInterval;
            if (delta > 0)
            {
                if (newValue > 1440)
                {
                    _LoggingInterval = 1440;
                }
                else
                {
                    for (int i = 0; i < _AllowedLoggingIntervals.Length; i++)
                    {
                        if (newValue <= _AllowedLoggingIntervals[i])
                        {
                            _LoggingInterval = _AllowedLoggingIntervals[i];
                            break;
                        }
                    }
                }
            }
            else if (delta < 0)
            {
                if (newValue < 1)
                {
                    _LoggingInterval = 1;
                }
                else
                {
                    for (int i = _AllowedLoggingIntervals.Length - 1; i >= 0; i--)
                    {
                        if (newValue >= _AllowedLoggingIntervals[i])
                        {
                            _LoggingInterval = _AllowedLoggingIntervals[i];
                            break;
                        }
                    }
                }
            }
            nudLoggingInterval.Value = _LoggingInterval;
        }

        /// <summary>
        /// Clamps the day to 1..28. The control's minimum is left at 0, so typing 0 lands here and
        /// becomes 1.
        /// </summary>
        private void nudDayOfTheMonth_ValueChanged(object sender, EventArgs e)
        {
            if (nudDayOfTheMonth.Value <= 0)
                nudDayOfTheMonth.Value = 1;
            else if (nudDayOfTheMonth.Value > 28)
                nudDayOfTheMonth.Value = 28;
        }

        private void ReadMeterIDFabNoFromConfig()
        {
            tbMeterID.Text = _ConfigStr["SRFAdd"];
        }

        private void WriteMeterIDFabNoToConfig()
        {
            _MeterID = tbMeterID.Text.Trim();
            Changed = true;
        }

        /// <summary>
        /// Reads the configuration telegram by calling WritePAM with no commands and no key. While
        /// it runs, the form is disabled and the progress form shown; both are restored on every
        /// path. Returns true only when a telegram arrived with meter type iPerl or eRegister and
        /// the controls have been refilled and adjusted. A user cancel (ComException of kind
        /// UserTerminate) is logged without an error box.
        /// </summary>
        private bool ReadSEMI()
        {
            bool result = false;
            SIRTTelegramSEMI siRTTelegramSEMI = null;
            try
            {
                _ReadingManager.LogWrite(rsReadingConfiguration);
                this.Enabled = false;
                _ReadingManager.ClearTerminated();
                FoProgress.TotalCount = 1;
                FoProgress.DoneCount = 0;
                FoProgress.Show(this);
                // EnsureActive is tried only when the protocol is not already active. If it fails,
                // the method returns false without a message of its own.
                if (!_Protocol.Active && !_ReadingManager.EnsureActive())
                {
                    this.Enabled = true;
                    FoProgress.Hide();
                    return false;
                }

                FoProgress.ProtocolAction = rsReadingConfig;
                siRTTelegramSEMI = _Protocol.WritePAM((uint)_Address, null, null, (SIRTP81_1)0);
                _ReadingManager.LogWrite(rsReadingConfigurationSuccessful);
            }
            catch (Exception ex)
            {
                if (!(ex is ComException) || ((ComException)ex).Kind != ComException.ComExceptionKind.UserTerminate)
                {
                    UIUtils.ErrorBox(this, rsReadConfigurationFailed + ": " + ex.Message);
                }
                _ReadingManager.LogWrite(rsReadConfigurationFailed + ": " + ex.Message);
            }
            this.Enabled = true;
            FoProgress.Hide();
            // The telegram is cached before the type check; the controls are refilled only for the
            // two supported types.
            if (siRTTelegramSEMI != null)
            {
                CurrentSEMI = siRTTelegramSEMI;
                if (_CurrentSEMI.MeterType != AlrenoRFMeterType.iPerl &&
                    _CurrentSEMI.MeterType != AlrenoRFMeterType.eRegister)
                {
                    UIUtils.ErrorBox(this, rsUnsupportedMeterType);
                }
                else
                {
                    SEMIToControls();
                    InitControls();
                    result = true;
                }
            }
            return result;
        }
        
        /// <summary>
        /// Turns a nonzero status byte into a comma-separated list. Bits 0x01 to 0x10 each add one
        /// message, and any of bits 0xE0 add one "Unknown error" entry with those bits in hex. For
        /// 0x23 the result is the not-supported and access-level texts followed by "Unknown error
        /// 20". The final ", " is cut off; WriteChanges calls this only for a nonzero status, so at
        /// least one entry is present.
        /// </summary>
        private string PAMStatusToString(PAMStatus aPAMStatus)
        {
            string result = "";
            if ((((byte)aPAMStatus) & 0x01) != 0)
            {
                result += rsCommandNotSupported + ", ";
            }
            if ((((byte)aPAMStatus) & 0x02) != 0)
            {
                result += rsInvalidAccessLevel + ", ";
            }
            if ((((byte)aPAMStatus) & 0x04) != 0)
            {
                result += rsPINAccessLocked + ", ";
            }
            if ((((byte)aPAMStatus) & 0x08) != 0)
            {
                result += rsCommandMixed + ", ";
            }
            if ((((byte)aPAMStatus) & 0x10) != 0)
            {
                result += rsValueOutOfRange + ", ";
            }
            if ((((byte)aPAMStatus) & 0xE0) != 0)
            {
                result += "Unknown error " + ((byte)aPAMStatus & 0xE0).ToString("X2") + ", ";
            }
            return result.Substring(0, result.Length - 2);
        }                

        /// <summary>
        /// Fills every tab from the cached telegram. now is taken once, so all event times are
        /// formatted against the same reference.
        /// </summary>
        private void SEMIToControls()
        {
            DateTime now = DateTime.Now;
            // The meter type from the telegram replaces the one from the config string.
            // InitControls and all later type checks use this value.
            _MeterType = VelleriaProtocolAlrenoRF.AlrenoRFMeterTypeToMeterType(_CurrentSEMI.MeterType);
            tbMeterType.Text = MeterType.GetName(_MeterType);
            // This first use of CurrentSEMIData fills _CurrentSEMIData, which the rest of the
            // method reads directly.
            tbMeterID.Text = CurrentSEMIData.CustomMeterID;
            tbTxInterval.Text = CurrentBUPTransmissionInterval;
            tbLATFrequency.Text = CurrentLATFrequency;
            dtpDateTime.Value = CurrentSEMIData.ActualDateAndTime;
            chbwMBusActive.Checked = CurrentSEMIData.MBusStatus.Active;
            chbInstallationMode.Checked = CurrentSEMIData.MBusStatus.InstallationMode;
            WMBusMode mBusStatus = CurrentSEMIData.MBusStatus;
            // Mode 0 selects T mode and mode 4 selects OMS mode, the same values AddOMSChange
            // builds. Any other mode leaves both radio buttons as they were.
            if (mBusStatus.Mode == 0)
            {
                rbTMode.Checked = true;
            }
            else if (CurrentSEMIData.MBusStatus.Mode == 4)
            {
                rbOMSMode.Checked = true;
            }
            // The field is set before the control, so the ValueChanged handler sees no change and
            // shows the device value unrounded. CheckOMSInterval at the end reports it if it lies
            // outside 15..240.
            _OMSInterval = CurrentMBusTransmissionInterval;
            nudOMSInterval.Value = _OMSInterval;
            double scale;
            string sourceUnit, originalUnit, displayUnit;
            // Scale and source unit convert raw counts into the display unit. Index, current flow,
            // maximum flow and backward volume all go through ReadingResultAlrenoRF.GetValue with
            // these values and are shown with three decimals.
            VelleriaProtocolAlrenoRF.GetUnitAndPulseWeight(_CurrentSEMIData.Units, out sourceUnit, out scale);
            VelleriaProtocolAlrenoRF.GetDisplayUnits(_CurrentSEMIData.Units, out originalUnit, out displayUnit);
            cbPointerValue.SelectedIndex = 0;
            // IndexOf returns -1 when the combo has no "l" item, which leaves it without a
            // selection.
            cbPointerUnit.SelectedIndex = cbPointerUnit.Items.IndexOf("l");
            tbValue.Text = ReadingResultAlrenoRF.GetValue(_CurrentSEMI.Index, scale, sourceUnit, originalUnit).ToString("0.000");
            tbUnit.Text = originalUnit;
            tbCurrentFlow.Text = ReadingResultAlrenoRF.GetValue(_CurrentSEMIData.CurrentFlow, scale, sourceUnit, originalUnit).ToString("0.000") + ' ' + displayUnit;
            // The dial count is not read from the telegram; it is always shown as 9.
            nudDialCount.Value = 9;
            laBattery.Text = GetRemainingBatteryCapacity(_CurrentSEMIData.BatteryRemaining);
            // Logger and fixed-date values are loaded only for type 960; for other types those
            // controls keep their previous contents. CurrentDayOfTheMonth also loads
            // _CurrentiPerl, which the medium-absent block below reads directly.
            if (_MeterType == 960)
            {
                // As with the OMS field, the stored interval is set first so the handler keeps the
                // device value even if it is not in the allowed list.
                _LoggingInterval = (decimal)CurrentSEMIData.LoggingInterval;
                nudLoggingInterval.Value = _LoggingInterval;
                SetLoggingContent(_LogContentCheckBoxes, _CurrentSEMIData.LogContent);
                nudDayOfTheMonth.Value = CurrentDayOfTheMonth;
                SetLoggingContent(_FixedDateReadingCheckBoxes, _CurrentSEMIData.FixedDateReadingContent);
            }
            tbMaxFlowValue.Text = ReadingResultAlrenoRF.GetValue((uint)_CurrentSEMIData.MaximumFlow, scale, sourceUnit, originalUnit).ToString("0.000") + ' ' + displayUnit;
            tbMaxFlowDateTime.Text = _CurrentSEMIData.TimeOfMaximumFlow.ToString(now);
            chbMaxFlowReset.Checked = false;
            // A limit of 0 means auto reset is off. Minimum is lowered to 0 before Value is set to
            // 0, and set to 1 before a nonzero value, because NumericUpDown rejects a Value
            // outside its range.
            if (_CurrentSEMIData.HistoricalErrorLimit == 0)
            {
                chbAutoResetEnabled.Checked = false;
                nudAutoReset.Minimum = 0;
                nudAutoReset.Value = 0;
            }
            else
            {
                chbAutoResetEnabled.Checked = true;
                nudAutoReset.Minimum = 1;
                nudAutoReset.Value = _CurrentSEMIData.HistoricalErrorLimit;
            }
            // Called by hand because setting Checked to its current value raises no
            // CheckStateChanged event, and the dependent controls must still be synced.
            chbAutoResetEnabled_CheckStateChanged(null, null);
            //Alarms
            chbRemovedEnabled.Checked = _CurrentSEMIData.AlarmActiveInformation.MeterologyUnavailable;
            // Each alarm row follows the same pattern: Enabled comes from AlarmActiveInformation,
            // Detected from the telegram's current alarm flags, start and end times only while the
            // alarm is set, and the Reset box is cleared.
            chbRemovedDetected.Checked = _CurrentSEMI.Alarm.MeterologyUnavailable;
            // Removal times come from the eRegister view and only for type 962; otherwise the
            // fields stay blank.
            if (_CurrentSEMI.Alarm.MeterologyUnavailable && _MeterType == 962)
            {
                tbRemovedDetected.Text = CurrenteRegister.ModuleRemovedStart.ToString(now);
                tbRemovedStopped.Text = CurrenteRegister.ModuleRemovedEnd.ToString(now);
            }
            else
            {
                tbRemovedDetected.Text = "";
                tbRemovedStopped.Text = "";
            }
            chbRemovedReset.Checked = false;
            chbMagnetEnabled.Checked = _CurrentSEMIData.AlarmActiveInformation.MagneticTamper;
            chbMagnetDetected.Checked = _CurrentSEMI.Alarm.MagneticTamper;
            if (_CurrentSEMI.Alarm.MagneticTamper)
            {
                tbMagnetDetected.Text = _CurrentSEMIData.MagneticTamperStart.ToString(now);
                tbMagnetStopped.Text = _CurrentSEMIData.MagneticTamperEnd.ToString(now);
            }
            else
            {
                tbMagnetDetected.Text = "";
                tbMagnetStopped.Text = "";
            }
            chbMagnetReset.Checked = false;
            chbLeakageEnabled.Checked = _CurrentSEMIData.AlarmActiveInformation.Leak;
            chbLeakageDetected.Checked = _CurrentSEMI.Alarm.Leak;
            if (_CurrentSEMI.Alarm.Leak)
            {
                tbLeakageDetected.Text = _CurrentSEMIData.LeakStart.ToString(now);
                tbLeakageStopped.Text = _CurrentSEMIData.LeakEnd.ToString(now);
            }
            else
            {
                tbLeakageDetected.Text = "";
                tbLeakageStopped.Text = "";
            }
            // The period value is cast to a byte and used as the combo index, which matches the
            // 0..7 order built in the constructor.
            tbLeakageLimit.Text = _CurrentSEMIData.LeakageDetectionParams.Value.ToString();
            cbLeakagePeriod.SelectedIndex = (byte)_CurrentSEMIData.LeakageDetectionParams.DetectionPeriod;
            chbLeakageReset.Checked = false;
            chbBrokenPipeEnabled.Checked = _CurrentSEMIData.AlarmActiveInformation.BrokenPipe;
            chbBrokenPipeDetected.Checked = _CurrentSEMI.Alarm.BrokenPipe;
            if (_CurrentSEMI.Alarm.BrokenPipe)
            {
                tbBrokenPipeDetected.Text = _CurrentSEMIData.BrokenPipeStart.ToString(now);
                tbBrokenPipeStopped.Text = _CurrentSEMIData.BrokenPipeEnd.ToString(now);
            }
            else
            {
                tbBrokenPipeDetected.Text = "";
                tbBrokenPipeStopped.Text = "";
            }
            // The limit is shown as number text; AddBrokenPipeParamsChange later parses whatever
            // text the combo holds.
            cbBrokenPipeLimit.Text = _CurrentSEMIData.BrokenPipeDetectionParams.Value.ToString();
            cbBrokenPipePeriod.SelectedIndex = (byte)_CurrentSEMIData.BrokenPipeDetectionParams.DetectionPeriod;
            chbBrokenPipeReset.Checked = false;
            chbMediumAbsentEnabled.Checked = _CurrentSEMIData.AlarmActiveInformation.MediumAbsent;
            chbMediumAbsentDetected.Checked = _CurrentSEMI.Alarm.MediumAbsent;
            // Medium-absent times come from the iPerl view and only for type 960. For that type,
            // _CurrentiPerl was loaded earlier through CurrentDayOfTheMonth.
            if (_CurrentSEMI.Alarm.MediumAbsent && _MeterType == 960)
            {
                tbMediumAbsentStart.Text = _CurrentiPerl.AirInServiceStart.ToString(now);
                tbMediumAbsentStop.Text = _CurrentiPerl.AirInServiceEnd.ToString(now);
            }
            else
            {
                tbMediumAbsentStart.Text = "";
                tbMediumAbsentStop.Text = "";
            }
            chbBackFlowEnabled.Checked = _CurrentSEMIData.AlarmActiveInformation.Backflow;
            chbBackFlowDetected.Checked = _CurrentSEMI.Alarm.Backflow;
            if (_CurrentSEMI.Alarm.Backflow)
            {
                tbBackFlowDetected.Text = _CurrentSEMIData.BackflowStart.ToString(now);
                tbBackFlowStopped.Text = _CurrentSEMIData.BackflowEnd.ToString(now);
                // Backward volume is shown with the original unit, while current flow and maximum
                // flow use the display unit.
                tbBackwardVolume.Text = ReadingResultAlrenoRF.GetValue(_CurrentSEMIData.BackwardVolume, scale, sourceUnit, originalUnit).ToString("0.000") + ' ' + originalUnit;
            }
            else
            {
                tbBackFlowDetected.Text = "";
                tbBackFlowStopped.Text = "";
                tbBackwardVolume.Text = "";
            }
            chbBackFlowResetVolume.Checked = false;
            chbBackFlowReset.Checked = false;
            chbLowBatteryEnabled.Checked = _CurrentSEMIData.AlarmActiveInformation.LowBattery;
            chbLowBatteryDetected.Checked = _CurrentSEMI.Alarm.LowBattery;
            if (_CurrentSEMI.Alarm.LowBattery)
            {
                tbLowBatteryDateTime.Text = _CurrentSEMIData.BatteryLowDetected.ToString(now);
            }
            else
            {
                tbLowBatteryDateTime.Text = "";
            }
            // Shows the range error right after loading if the meter's OMS interval is outside
            // 15..240 on FW868Mhz firmware.
            CheckOMSInterval();
        }

        /// <summary>
        /// Only FW868Mhz firmware is checked. On failure, index 1 of tcConfigure (the wM-Bus page)
        /// is selected and an error shown. buWrite_Click stops on false, while SEMIToControls
        /// ignores the result.
        /// </summary>
        private bool CheckOMSInterval()
        {
            if (_SIRTFirmwareInfo == SIRTFirmwareInfo.FW868Mhz)
            {
                if (_OMSInterval < 15 || _OMSInterval > 240)
                {
                    tcConfigure.SelectedIndex = 1;
                    UIUtils.ErrorBox(this, rsOMSIntervalOutOfRange);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Bits 1 and 2 are always shown checked and cannot be unticked, so GetLogContent always
        /// includes them; the other eleven boxes mirror the device's bits. For example, content
        /// 0x0009 ticks the boxes for 1, 2 and 8.
        /// </summary>
        private void SetLoggingContent(CheckBox[] aCheckBoxes, AlrenoRFLogContent content)
        {
            for (int i = 0; i < 13; i++)
            {
                ushort bitMask = (ushort)aCheckBoxes[i].Tag;
                if (bitMask == 1 || bitMask == 2)
                {
                    aCheckBoxes[i].Checked = true;
                    aCheckBoxes[i].Enabled = false;
                }
                else
                {
                    aCheckBoxes[i].Checked = ((ushort)content & bitMask) != 0;
                }
            }
        }

        /// <summary>
        /// Transmission interval text clamped to 1..3600, so 0 shows "1" and 5000 shows "3600". It
        /// is display only: tbTxInterval is read-only and no Add method sends it.
        /// </summary>
        private string CurrentBUPTransmissionInterval
        {
            get
            {
                var result = CurrentSEMIData.TransmissionInterval;
                if (result < 1)
                    return "1";
                if (result > 3600)
                    return "3600";
                return result.ToString();
            }
        }

        /// <summary>
        /// LAT frequency clamped to at least 1 and at most 3600 divided by the transmission
        /// interval, with an interval below 1 treated as 1. With an interval of 600 the limit is 6,
        /// so a device value of 10 shows "6".
        /// </summary>
        private string CurrentLATFrequency
        {
            get
            {
                var result = CurrentSEMIData.LATFrequency;
                if (result < 1)
                    return "1";
                var interval = CurrentSEMIData.TransmissionInterval;
                var maxValue = 3600 / (interval < 1 ? 1 : interval);
                if (result > maxValue)
                    return maxValue.ToString();
                return result.ToString();
            }
        }

        /// <summary>
        /// Divides the stored interval by 60 for display, and AddOMSChange multiplies by 60 to
        /// compare and write: 900 shows as 15 and 15 is written as 900. Decimal division keeps a
        /// fraction, so 910 gives 15.1666….
        /// </summary>
        private decimal CurrentMBusTransmissionInterval
        {
            get
            {
                decimal result = CurrentSEMIData.MBusTransmissionInterval;
                return result / 60;
            }
        }

        /// <summary>
        /// Returns 0 for types other than 960; otherwise returns the iPerl day capped at 28,
        /// matching the 1..28 range nudDayOfTheMonth enforces.
        /// </summary>
        private decimal CurrentDayOfTheMonth
        {
            get
            {
                if (_MeterType != 960)
                    return 0;
                int result = CurrentiPerl.DayOfTheMonth;
                if (result > 28)
                    result = 28;
                return result;
            }
        }

        /// <summary>
        /// Picks the coarsest unit that fits: above 365 days "&gt; one year", above 1 day "= N
        /// days" with whole days, above 1 hour "&lt; H+1 hours", otherwise "&lt; M+1 minutes". For
        /// 5 h 12 min the text ends in "&lt; 6" hours; for 20 min it ends in "&lt; 21" minutes.
        /// </summary>
        private string GetRemainingBatteryCapacity(AlrenoRFTimeSpan aValue)
        {
            string result = rsRemainingBatteryCapacity;
            TimeSpan timeSpan = (TimeSpan)aValue;
            if (timeSpan.TotalDays > 365)
            {
                result += " > " + rsOneYear;
            }
            else if (timeSpan.TotalDays > 1)
            {
                result += " = " + timeSpan.Days.ToString() + ' ' + rsDays;
            }
            else if (timeSpan.TotalHours > 1)
            {
                result = result + " < " + (timeSpan.Hours + 1).ToString() + ' ' + rsHours;
            }
            else
            {
                result = result + " < " + (timeSpan.Minutes + 1) + ' ' + rsMinutes;
            }
            return result;
        }

        /// <summary>
        /// Collects the commands for the first write. Each Add method returns false after showing
        /// an error or getting a No, and the first false aborts with null, so nothing is sent.
        /// Commands are placed in the array in the order of these calls.
        /// </summary>
        private AlrenoRFRemoteCommand[] GetChangesAtLevel1()
        {
            List<AlrenoRFRemoteCommand> result = new List<AlrenoRFRemoteCommand>();
            if (!AddHydraulicTestModeChange(result))
                return null;
            if (!AddDateTimeChange(result))
                return null;
            if (!AddLoggerSettingChange(result))
                return null;
            if (!AddFixedDateReadingSettingChange(result))
                return null;
            if (!AddAutoResetSettingChange(result))
                return null;
            if (!AddLeakageParamsChange(result))
                return null;
            if (!AddBrokenPipeParamsChange(result))
                return null;
            if (!AddAlarmsSettingChange(result))
                return null;
            return result.ToArray();
        }

        /// <summary>
        /// Commands for the second write, meter ID and wM-Bus settings, which WriteChanges sends
        /// separately after the level-1 commands.
        /// </summary>
        private AlrenoRFRemoteCommand[] GetChangesAtLevel2()
        {
            List<AlrenoRFRemoteCommand> result = new List<AlrenoRFRemoteCommand>();
            if (!AddMeterIDChange(result))
                return null;
            if (!AddOMSChange(result))
                return null;
            return result.ToArray();
        }
        
        /// <summary>
        /// ORs the Tag bits of every ticked box, starting from 0. With none ticked the result is 0,
        /// though SetLoggingContent keeps bits 1 and 2 ticked.
        /// </summary>
        private AlrenoRFLogContent GetLogContent(CheckBox[] aCheckBoxes)
        {
            AlrenoRFLogContent logContent = (AlrenoRFLogContent)0;

            for (int i = 0; i < aCheckBoxes.Length; i++)
            {
                if (aCheckBoxes[i].Checked)
                {
                    logContent = (AlrenoRFLogContent)((ushort)logContent | (ushort)aCheckBoxes[i].Tag);
                }
            }
            return logContent;
        }

        /// <summary>
        /// Sends the level-1 commands, then the level-2 commands unless the level-1 reply carried a
        /// nonzero status. Progress counts 2 only when both lists are non-empty. After the writes,
        /// KeepLATWindowOpen requests one more telegram, whether they succeeded or threw. The last
        /// reply decides the outcome: a nonzero status shows an error with the decoded flags, and
        /// zero shows success and reloads every control from that reply. If EnsureActive fails,
        /// nothing is sent and no message appears.
        /// </summary>
        private void WriteChanges(AlrenoRFRemoteCommand[] aCommands1, AlrenoRFRemoteCommand[] aCommands2)
        {
            SIRTTelegramSEMI siRTTelegramSEMI = null;
            try
            {
                this.Enabled = false;
                _ReadingManager.LogWrite(rsWritingConfiguration);
                _ReadingManager.ClearTerminated();
                if (aCommands1.Length != 0 && aCommands2.Length != 0)
                {
                    FoProgress.TotalCount = 2;
                }
                else
                {
                    FoProgress.TotalCount = 1;
                }

                FoProgress.DoneCount = 0;
                FoProgress.Show(this);
                if (_ReadingManager.EnsureActive())
                {
                    // Level1 commands
                    if (aCommands1.Length > 0)
                    {
                        // Level-1 commands go out first; DoneCount moves to 1 once their reply is
                        // back.
                        FoProgress.ProtocolAction = rsWritingConfig1;
                        siRTTelegramSEMI = _Protocol.WritePAM((uint)_Address, aCommands1, _EncryptionKey, (SIRTP81_1)0x10);
                        FoProgress.DoneCount = 1;
                    }
                    // Level2 commands
                    
                    if (aCommands2.Length > 0)
                    {
                        // Level 2 runs if level 1 was skipped (null reply) or its status byte is
                        // 0.
                        if (siRTTelegramSEMI == null || (byte)siRTTelegramSEMI.PAMStatus == 0)
                        {
                            FoProgress.ProtocolAction = rsWritingConfig2;
                            // Cleared before the second write so that, if it throws, the level-1
                            // reply is not then treated as the final result.
                            siRTTelegramSEMI = null;
                            siRTTelegramSEMI = _Protocol.WritePAM((uint)_Address, aCommands2, _EncryptionKey, (SIRTP81_1)0x10);
                        }
                    }
                    KeepLATWindowOpen();
                    _ReadingManager.LogWrite(rsWritingConfigurationSuccessful);
                }
            }
            catch (Exception ex)
            {
                _ReadingManager.LogWrite(rsWriteChangesFailed + ": " + ex.Message);
                KeepLATWindowOpen();
                // As in ReadSEMI, a user cancel is logged but not shown.
                if (!(ex is ComException) || ((ComException)ex).Kind != ComException.ComExceptionKind.UserTerminate)
                {
                    UIUtils.ErrorBox(this, rsWriteChangesFailed + ": " + ex.Message);
                }
            }
            this.Enabled = true;
            FoProgress.Hide();
            if (siRTTelegramSEMI != null)
            {
                if ((byte)siRTTelegramSEMI.PAMStatus != 0)
                {
                    UIUtils.ErrorBox(this, rsWriteChangesFailed + ": " + PAMStatusToString(siRTTelegramSEMI.PAMStatus));
                }
                else
                {
                    UIUtils.InfoBox(this, rsWriteSuccessfull);
                    CurrentSEMI = siRTTelegramSEMI;
                    SEMIToControls();
                    InitControls();
                }                
            }
        }

        /// <summary>
        /// Issues a RequestSEMI with no commands and no authorization after writing. Exceptions are
        /// only logged, so they never replace the write's own result.
        /// </summary>
        private void KeepLATWindowOpen()
        {
            try
            {
                _Protocol.RequestSEMI((uint)_Address, null, Authorization.None, null, (SIRTP81_1)0, false);
            }
            catch (Exception ex)
            {
                _ReadingManager.LogWrite(ex.Message);
            }
        }

        /// <summary>
        /// Round-trips the trimmed text through ASCII, which turns each non-ASCII character into
        /// '?', and compares the result with the telegram's custom meter ID. A difference queues
        /// the change and sets Changed. Any exception shows the invalid-ID message, selects the
        /// General tab and focuses the field.
        /// </summary>
        private bool AddMeterIDChange(List<AlrenoRFRemoteCommand> aCommands)
        {
            try
            {
                string newValueAsString = tbMeterID.Text.Trim();
                byte[] customerSpecificText = Encoding.ASCII.GetBytes(newValueAsString);
                newValueAsString = Encoding.ASCII.GetString(customerSpecificText, 0, customerSpecificText.Length);
                if (newValueAsString != CurrentSEMIData.CustomMeterID)
                {
                    aCommands.Add(new AlrenoRFRemoteCommandChangeCustomerSpecificText(newValueAsString));
                    Changed = true;
                }
                return true;
            }
            catch
            {
                UIUtils.ErrorBox(this, rsMeterIDInvalid);
                tcConfigure.SelectedIndex = tcConfigure.TabPages.IndexOf(tpGeneral);
                tbMeterID.Focus();
                return false;
            }
        }

        /// <summary>
        /// Runs only for FW868Mhz firmware. The interval is compared in the device's stored form,
        /// the displayed value times 60. The status byte is built from bit 1 for active, 2 for
        /// installation mode and 4 for OMS mode, with T mode adding nothing, so active plus OMS
        /// gives 5. A command is queued when that byte differs from the telegram's MBusStatus.
        /// </summary>
        private bool AddOMSChange(List<AlrenoRFRemoteCommand> aCommands)
        {
            if (_SIRTFirmwareInfo == SIRTFirmwareInfo.FW868Mhz)
            {
                int newValue = (int)(nudOMSInterval.Value * 60);
                if (newValue != CurrentSEMIData.MBusTransmissionInterval)
                {
                    aCommands.Add(new AlrenoRFRemoteCommandSetOpenMeteringInterval(newValue));
                }
                byte changeByte = 0;
                if (chbwMBusActive.Checked)
                {
                    changeByte |= 1;
                }
                if (chbInstallationMode.Checked)
                {
                    changeByte |= 2;
                }
                if (rbTMode.Checked)
                {
                }
                else if (rbOMSMode.Checked)
                {
                    changeByte |= 4;
                }
                if (changeByte != (byte)CurrentSEMIData.MBusStatus)
                {
                    aCommands.Add(new AlrenoRFRemoteCommandWirelessMBusMode((WMBusMode)changeByte));
                }
            }
            return true;
        }

        /// <summary>
        /// Queues a test-mode command whenever either radio button is checked. Test mode on sends
        /// the timeout from nudHydraulicTimeout (2..48), and off sends 0; with neither checked
        /// nothing is queued. SEMIToControls does not clear the radios, so once one is chosen the
        /// command goes with every later write.
        /// </summary>
        private bool AddHydraulicTestModeChange(List<AlrenoRFRemoteCommand> aCommands)
        {
            int timeout = 0;
            bool active = rbHydraulicTestModeOff.Checked;
            bool deactive = rbHydraulicTestModeOn.Checked;
            if (deactive)
            {
                timeout = (int)nudHydraulicTimeout.Value;
            }
            if (deactive || active)
            {
                aCommands.Add(new AlrenoRFRemoteCommandActivateMetrologyTestmode(timeout));
            }
            return true;
        }

        /// <summary>
        /// Only a changed picker value queues a time command. If it is more than 5 minutes from the
        /// PC clock the user must confirm, and No returns false, which aborts the whole write and
        /// focuses the picker. Example: if the meter was read at 10:00 and the picker is set to
        /// 10:03 at 10:20, it is 17 minutes off and the user is asked.
        /// </summary>
        private bool AddDateTimeChange(List<AlrenoRFRemoteCommand> aCommands)
        {
            DateTime newDateTime = dtpDateTime.Value;
            if (newDateTime != CurrentSEMIData.ActualDateAndTime)
            {
                if (Math.Abs((DateTime.Now - newDateTime).TotalMinutes) > 5 &&
                    UIUtils.YesNoBox(rsDateTimeTooDifferent, DialogResult.No) == DialogResult.No)
                {
                    tcConfigure.SelectedIndex = tcConfigure.TabPages.IndexOf(tpGeneral);
                    dtpDateTime.Focus();
                    return false;
                }
                aCommands.Add(new AlrenoRFRemoteCommandSetDateAndTime(newDateTime));
            }
            return true;
        }

        /// <summary>
        /// Only for type 960: compares the spin value and the ticked content bits with the
        /// telegram, and sends both together in one command when either differs.
        /// </summary>
        private bool AddLoggerSettingChange(List<AlrenoRFRemoteCommand> aCommands)
        {
            if (_MeterType == 960)
            {
                int loggingInterval = (int)nudLoggingInterval.Value;
                AlrenoRFLogContent loggingContent = GetLogContent(_LogContentCheckBoxes);
                if (loggingInterval != _CurrentSEMIData.LoggingInterval ||
                    (ushort)loggingContent != (ushort)_CurrentSEMIData.LogContent)
                {
                    aCommands.Add(
                        new AlrenoRFRemoteCommandChangeDataloggerSettings(loggingInterval, loggingContent));
                }
            }
            return true;
        }

        /// <summary>
        /// Only for type 960. The day must be in 1..28; otherwise the fixed-date tab is shown and
        /// the write is aborted. Day and content are sent together in one command when either
        /// differs from the iPerl view loaded by SEMIToControls.
        /// </summary>
        private bool AddFixedDateReadingSettingChange(List<AlrenoRFRemoteCommand> aCommands)
        {
            if (_MeterType == 960)
            {
                int dayOfTheMonth = (int)nudDayOfTheMonth.Value;
                if (dayOfTheMonth < 1 || dayOfTheMonth > 28)
                {
                    UIUtils.ErrorBox(this, rsFDRDayOfMonthInvalid);
                    tcConfigure.SelectedIndex = tcConfigure.TabPages.IndexOf(tpFixedDateReading);
                    nudDayOfTheMonth.Focus();
                    return false;
                }
                AlrenoRFLogContent fixedDateReadingContent = GetLogContent(_FixedDateReadingCheckBoxes);
                if (dayOfTheMonth != _CurrentiPerl.DayOfTheMonth ||
                    (ushort)fixedDateReadingContent != (ushort)_CurrentiPerl.FixedDateReadingContent)
                {
                    aCommands.Add(
                        new AlrenoRFRemoteCommandChangeFixedDateReading((byte)dayOfTheMonth,
                            fixedDateReadingContent));
                }
            }
            return true;
        }

        /// <summary>
        /// Unchecked sends 0, checked sends the spin value; its 1..255 range fits the byte cast.
        /// The command is queued only when the value differs from the telegram's limit.
        /// </summary>
        private bool AddAutoResetSettingChange(List<AlrenoRFRemoteCommand> aCommands)
        {
            int value;
            if (chbAutoResetEnabled.Checked)
            {
                value = (int)nudAutoReset.Value;
            }
            else
            {
                value = 0;
            }
            if (value != _CurrentSEMIData.HistoricalErrorLimit)
            {
                aCommands.Add(new AlrenoRFRemoteCommandSetHistoricalErrorLimit((byte)value));
            }
            return true;
        }

        /// <summary>
        /// Skipped entirely while leakage is disabled. The limit must parse and lie in 1.25..10000,
        /// or the Alarms and Leakage tabs are selected and the write is aborted. Limit and period
        /// go out together when either differs from the telegram.
        /// </summary>
        private bool AddLeakageParamsChange(List<AlrenoRFRemoteCommand> aCommands)
        {
            if (chbLeakageEnabled.Checked)
            {
                double limit;
                if (!Utils.TryParse(tbLeakageLimit.Text.Trim(), out limit) || limit < 1.25 || limit > 10000)
                {
                    UIUtils.ErrorBox(this, rsLeakageLimitInvalid);
                    tcConfigure.SelectedIndex = tcConfigure.TabPages.IndexOf(tpAlarms);
                    tcAlarms.SelectedIndex = tcAlarms.TabPages.IndexOf(tpLeakage);
                    tbLeakageLimit.Focus();
                    return false;
                }
                LeakageDetectionPeriod period = (LeakageDetectionPeriod)(byte)cbLeakagePeriod.SelectedIndex;
                if (limit != _CurrentSEMIData.LeakageDetectionParams.Value ||
                    (byte)period != (byte)_CurrentSEMIData.LeakageDetectionParams.DetectionPeriod)
                {
                    aCommands.Add(new AlrenoRFRemoteCommandSetLeakageDetection(limit, period));
                }
            }
            return true;
        }

        /// <summary>
        /// Same rules as leakage, but the limit is read from the combo's text.
        /// </summary>
        private bool AddBrokenPipeParamsChange(List<AlrenoRFRemoteCommand> aCommands)
        {
            if (chbBrokenPipeEnabled.Checked)
            {
                double limit;
                if (!Utils.TryParse(cbBrokenPipeLimit.Text.Trim(), out limit) || limit < 1.25 || limit > 10000)
                {
                    UIUtils.ErrorBox(this, rsBrokenPipeLimitInvalid);
                    tcConfigure.SelectedIndex = tcConfigure.TabPages.IndexOf(tpAlarms);
                    tcAlarms.SelectedIndex = tcAlarms.TabPages.IndexOf(tpBrokenPipe);
                    cbBrokenPipeLimit.Focus();
                    return false;
                }
                BrokenPipeDetectionPeriod period = (BrokenPipeDetectionPeriod)(byte)cbBrokenPipePeriod.SelectedIndex;
                if (limit != _CurrentSEMIData.BrokenPipeDetectionParams.Value ||
                    (byte)period != (byte)_CurrentSEMIData.BrokenPipeDetectionParams.DetectionPeriod)
                {
                    aCommands.Add(new AlrenoRFRemoteCommandSetBrokenPipeDetection(limit, period));
                }
            }
            return true;
        }

        /// <summary>
        /// Builds two flag sets. The reset set comes from the Reset boxes plus the max-flow reset
        /// and is queued only if some flag is set.
        /// </summary>
        private bool AddAlarmsSettingChange(List<AlrenoRFRemoteCommand> aCommands)
        {
            AlrenoRFAlarmFlag activeMask = (AlrenoRFAlarmFlag)0;
            if (chbMaxFlowReset.Checked)
            {
                activeMask.MinMaxFlow = true;
            }
            if (chbMediumAbsentReset.Checked)
            {
                activeMask.MediumAbsent = true;
            }
            activeMask.BrokenPipe = chbBrokenPipeReset.Checked;
            activeMask.Backflow = chbBackFlowReset.Checked;
            activeMask.MeterologyUnavailable = chbRemovedReset.Checked;
            activeMask.MagneticTamper = chbMagnetReset.Checked;
            activeMask.Leak = chbLeakageReset.Checked;
            activeMask.LowBattery = chbLowBatteryReset.Checked;
            if (!activeMask.NoAlarm)
            {
                aCommands.Add(new AlrenoRFRemoteCommandResetAlarms(activeMask));
            }

            // This set holds the ticked Enabled boxes and is queued when it differs from
            // AlarmActiveInformation with bit 0 masked off.
            AlrenoRFAlarmFlag deactiveMask = (AlrenoRFAlarmFlag)0;
            deactiveMask.MediumAbsent = chbMediumAbsentEnabled.Checked;
            deactiveMask.BrokenPipe = chbBrokenPipeEnabled.Checked;
            deactiveMask.Backflow = chbBackFlowEnabled.Checked;
            deactiveMask.MeterologyUnavailable = chbRemovedEnabled.Checked;
            deactiveMask.MagneticTamper = chbMagnetEnabled.Checked;
            deactiveMask.Leak = chbLeakageEnabled.Checked;
            deactiveMask.LowBattery = chbLowBatteryEnabled.Checked;
            if ((byte)deactiveMask != ((byte)_CurrentSEMIData.AlarmActiveInformation & 0xFE))
            {
                aCommands.Add(new AlrenoRFRemoteCommandDeactivateAlarms(deactiveMask));
            }
            return true;
        }

        private void ShowError(string aMessage)
        {
            UIUtils.ErrorBox(this, aMessage);
        }
        
        /// <summary>
        /// Callback given to the protocol in the constructor; it logs each step and shows it in the
        /// progress form.
        /// </summary>
        private void ShowProtocolAction(string aMessage)
        {
            _ReadingManager.LogWrite(aMessage);
            FoProgress.ProtocolAction = aMessage;
        }
        
        /// <summary>
        /// A null key clears the progress form's result; otherwise the message is stored under the
        /// key.
        /// </summary>
        private void UpdateActionState(string aKey, string aMessage)
        {
            if (aKey == null)
            {
                FoProgress.ClearResult();
            }
            else
            {
                FoProgress.SetResult(aKey, aMessage);
            }
        }

        /// <summary>
        /// Sets both the counts and the progress bar from the same pair of numbers.
        /// </summary>
        private void UpdateProgress(int aDone, int aTotal)
        {
            FoProgress.DoneCount = aDone;
            FoProgress.TotalCount = aTotal;
            FoProgress.ProgressValue = aDone;
            FoProgress.ProgressMax = aTotal;
        }

        /// <summary>
        /// The protocol comes from DataManager.Instance and is not disposed here, so its
        /// ShowProtocolAction callback is detached to keep it from calling into this form after
        /// disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing && _Protocol != null)
            {
                _Protocol.ShowProtocolAction = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout, taking text, sizes and positions from the resource manager. Default
        /// Values are assigned before each ValueChanged handler is attached, so building the form
        /// raises none of them. The page order added to tcConfigure gives index 1 to the wM-Bus
        /// page, which CheckOMSInterval selects by number.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new ComponentResourceManagerEx(typeof(DiConfigAlrenoRF));
            this.laBackFlowStart = new System.Windows.Forms.Label();
            this.tbAddress = new System.Windows.Forms.TextBox();
            this.laAddress = new System.Windows.Forms.Label();
            this.tbMeterType = new System.Windows.Forms.TextBox();
            this.buRead = new System.Windows.Forms.Button();
            this.buWrite = new System.Windows.Forms.Button();
            this.buClose = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.tcConfigure = new System.Windows.Forms.TabControl();
            this.tpGeneral = new System.Windows.Forms.TabPage();
            this.nudHydraulicTimeout = new System.Windows.Forms.NumericUpDown();
            this.laHydraulicTimeout = new System.Windows.Forms.Label();
            this.rbHydraulicTestModeOff = new System.Windows.Forms.RadioButton();
            this.rbHydraulicTestModeOn = new System.Windows.Forms.RadioButton();
            this.laHydraulicTestMode = new System.Windows.Forms.Label();
            this.tbLATFrequency = new System.Windows.Forms.TextBox();
            this.tbTxInterval = new System.Windows.Forms.TextBox();
            this.laFabNo = new System.Windows.Forms.Label();
            this.tbFabNo = new System.Windows.Forms.TextBox();
            this.laDateTime = new System.Windows.Forms.Label();
            this.dtpDateTime = new System.Windows.Forms.DateTimePicker();
            this.laLATFrequency = new System.Windows.Forms.Label();
            this.laTInterval = new System.Windows.Forms.Label();
            this.laMeterID = new System.Windows.Forms.Label();
            this.tbMeterID = new System.Windows.Forms.TextBox();
            this.tpwMBus = new System.Windows.Forms.TabPage();
            this.nudOMSInterval = new System.Windows.Forms.NumericUpDown();
            this.laOMSInterval = new System.Windows.Forms.Label();
            this.rbOMSMode = new System.Windows.Forms.RadioButton();
            this.rbTMode = new System.Windows.Forms.RadioButton();
            this.chbwMBusActive = new System.Windows.Forms.CheckBox();
            this.lawMBusActive = new System.Windows.Forms.Label();
            this.chbInstallationMode = new System.Windows.Forms.CheckBox();
            this.laInstallationMode = new System.Windows.Forms.Label();
            this.laOMSMode = new System.Windows.Forms.Label();
            this.laTMode = new System.Windows.Forms.Label();
            this.tpBasic = new System.Windows.Forms.TabPage();
            this.laCurrentFlow = new System.Windows.Forms.Label();
            this.nudDialCount = new System.Windows.Forms.NumericUpDown();
            this.cbMeterType = new System.Windows.Forms.ComboBox();
            this.laMeterType = new System.Windows.Forms.Label();
            this.tbUnit = new System.Windows.Forms.TextBox();
            this.tbValue = new System.Windows.Forms.TextBox();
            this.laBattery = new System.Windows.Forms.Label();
            this.tbCurrentFlow = new System.Windows.Forms.TextBox();
            this.laDialCount = new System.Windows.Forms.Label();
            this.laMeterIndex = new System.Windows.Forms.Label();
            this.cbPointerUnit = new System.Windows.Forms.ComboBox();
            this.cbPointerValue = new System.Windows.Forms.ComboBox();
            this.laPointerUnit = new System.Windows.Forms.Label();
            this.laPointerValue = new System.Windows.Forms.Label();
            this.tpLogger = new System.Windows.Forms.TabPage();
            this.laLoggingIntervalUnit = new System.Windows.Forms.Label();
            this.paLogContent = new System.Windows.Forms.Panel();
            this.nudLoggingInterval = new System.Windows.Forms.NumericUpDown();
            this.laLoggingInterval = new System.Windows.Forms.Label();
            this.tpFixedDateReading = new System.Windows.Forms.TabPage();
            this.paFixedDateReading = new System.Windows.Forms.Panel();
            this.nudDayOfTheMonth = new System.Windows.Forms.NumericUpDown();
            this.laDayOfTheMonth = new System.Windows.Forms.Label();
            this.tpMaxFlow = new System.Windows.Forms.TabPage();
            this.tbMaxFlowValue = new System.Windows.Forms.TextBox();
            this.chbMaxFlowReset = new System.Windows.Forms.CheckBox();
            this.laMaxFlowReset = new System.Windows.Forms.Label();
            this.laMaxFlow = new System.Windows.Forms.Label();
            this.tbMaxFlowDateTime = new System.Windows.Forms.TextBox();
            this.tpAlarms = new System.Windows.Forms.TabPage();
            this.tcAlarms = new System.Windows.Forms.TabControl();
            this.tpTampering = new System.Windows.Forms.TabPage();
            this.laMagnet = new System.Windows.Forms.Label();
            this.tbMagnetStopped = new System.Windows.Forms.TextBox();
            this.laMagnetStopped = new System.Windows.Forms.Label();
            this.chbMagnetEnabled = new System.Windows.Forms.CheckBox();
            this.chbMagnetReset = new System.Windows.Forms.CheckBox();
            this.tbMagnetDetected = new System.Windows.Forms.TextBox();
            this.chbMagnetDetected = new System.Windows.Forms.CheckBox();
            this.laRemoved = new System.Windows.Forms.Label();
            this.tbRemovedStopped = new System.Windows.Forms.TextBox();
            this.laRemovedEnd = new System.Windows.Forms.Label();
            this.chbRemovedEnabled = new System.Windows.Forms.CheckBox();
            this.chbRemovedReset = new System.Windows.Forms.CheckBox();
            this.tbRemovedDetected = new System.Windows.Forms.TextBox();
            this.chbRemovedDetected = new System.Windows.Forms.CheckBox();
            this.tpLeakage = new System.Windows.Forms.TabPage();
            this.chbLeakageDetected = new System.Windows.Forms.CheckBox();
            this.laLeakageDetected = new System.Windows.Forms.Label();
            this.cbLeakagePeriod = new System.Windows.Forms.ComboBox();
            this.chbLeakageEnabled = new System.Windows.Forms.CheckBox();
            this.laLeakageEnabled = new System.Windows.Forms.Label();
            this.chbLeakageReset = new System.Windows.Forms.CheckBox();
            this.laLeakageReset = new System.Windows.Forms.Label();
            this.laLeakageLimitUnit = new System.Windows.Forms.Label();
            this.laLeakagePeriod = new System.Windows.Forms.Label();
            this.tbLeakageLimit = new System.Windows.Forms.TextBox();
            this.laLeakageLimit = new System.Windows.Forms.Label();
            this.tbLeakageStopped = new System.Windows.Forms.TextBox();
            this.laLeakageStop = new System.Windows.Forms.Label();
            this.tbLeakageDetected = new System.Windows.Forms.TextBox();
            this.laLeakageStart = new System.Windows.Forms.Label();
            this.tpBrokenPipe = new System.Windows.Forms.TabPage();
            this.chbBrokenPipeDetected = new System.Windows.Forms.CheckBox();
            this.laBrokenPipeDetected = new System.Windows.Forms.Label();
            this.cbBrokenPipeLimit = new System.Windows.Forms.ComboBox();
            this.cbBrokenPipePeriod = new System.Windows.Forms.ComboBox();
            this.chbBrokenPipeEnabled = new System.Windows.Forms.CheckBox();
            this.laBrokenPipeEnabled = new System.Windows.Forms.Label();
            this.chbBrokenPipeReset = new System.Windows.Forms.CheckBox();
            this.laBrokenPipeReset = new System.Windows.Forms.Label();
            this.laBrokenPipeLimitUnit = new System.Windows.Forms.Label();
            this.laBrokenPipePeriod = new System.Windows.Forms.Label();
            this.laBrokenPipeLimit = new System.Windows.Forms.Label();
            this.tbBrokenPipeStopped = new System.Windows.Forms.TextBox();
            this.laBrokenPipeStop = new System.Windows.Forms.Label();
            this.tbBrokenPipeDetected = new System.Windows.Forms.TextBox();
            this.laBrokenPipeStart = new System.Windows.Forms.Label();
            this.tpMediumAbsent = new System.Windows.Forms.TabPage();
            this.chbMediumAbsentReset = new System.Windows.Forms.CheckBox();
            this.laMediumAbsentReset = new System.Windows.Forms.Label();
            this.tbMediumAbsentStop = new System.Windows.Forms.TextBox();
            this.laMediumAbsentStop = new System.Windows.Forms.Label();
            this.tbMediumAbsentStart = new System.Windows.Forms.TextBox();
            this.laMediumAbsentStart = new System.Windows.Forms.Label();
            this.chbMediumAbsentDetected = new System.Windows.Forms.CheckBox();
            this.laMediumAbsentEnabled = new System.Windows.Forms.Label();
            this.chbMediumAbsentEnabled = new System.Windows.Forms.CheckBox();
            this.laMediumAbsentDetected = new System.Windows.Forms.Label();
            this.tpBackFlow = new System.Windows.Forms.TabPage();
            this.tbBackFlowStopped = new System.Windows.Forms.TextBox();
            this.laBackFlowStop = new System.Windows.Forms.Label();
            this.tbBackFlowDetected = new System.Windows.Forms.TextBox();
            this.tbBackwardVolume = new System.Windows.Forms.TextBox();
            this.laBackwardVolume = new System.Windows.Forms.Label();
            this.laResetVolume = new System.Windows.Forms.Label();
            this.chbBackFlowResetVolume = new System.Windows.Forms.CheckBox();
            this.chbBackFlowDetected = new System.Windows.Forms.CheckBox();
            this.laBackFlowEnabled = new System.Windows.Forms.Label();
            this.chbBackFlowEnabled = new System.Windows.Forms.CheckBox();
            this.laBackFlowReset = new System.Windows.Forms.Label();
            this.chbBackFlowReset = new System.Windows.Forms.CheckBox();
            this.laBackFlowDetected = new System.Windows.Forms.Label();
            this.tpLowBattery = new System.Windows.Forms.TabPage();
            this.tbLowBatteryDateTime = new System.Windows.Forms.TextBox();
            this.chbLowBatteryDetected = new System.Windows.Forms.CheckBox();
            this.laLowBatteryEnabled = new System.Windows.Forms.Label();
            this.chbLowBatteryEnabled = new System.Windows.Forms.CheckBox();
            this.laLowBatteryReset = new System.Windows.Forms.Label();
            this.chbLowBatteryReset = new System.Windows.Forms.CheckBox();
            this.laLowBatteryDetected = new System.Windows.Forms.Label();
            this.tpAutoReset = new System.Windows.Forms.TabPage();
            this.chbAutoResetEnabled = new System.Windows.Forms.CheckBox();
            this.laAutoResetEnabled = new System.Windows.Forms.Label();
            this.laAutoReset = new System.Windows.Forms.Label();
            this.nudAutoReset = new System.Windows.Forms.NumericUpDown();
            this.laAutoResetDays = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.tcConfigure.SuspendLayout();
            this.tpGeneral.SuspendLayout();
            this.tpwMBus.SuspendLayout();
            this.tpBasic.SuspendLayout();
            this.tpLogger.SuspendLayout();
            this.tpFixedDateReading.SuspendLayout();
            this.tpMaxFlow.SuspendLayout();
            this.tpAlarms.SuspendLayout();
            this.tcAlarms.SuspendLayout();
            this.tpTampering.SuspendLayout();
            this.tpLeakage.SuspendLayout();
            this.tpBrokenPipe.SuspendLayout();
            this.tpMediumAbsent.SuspendLayout();
            this.tpBackFlow.SuspendLayout();
            this.tpLowBattery.SuspendLayout();
            this.tpAutoReset.SuspendLayout();
            this.SuspendLayout();
            // 
            // laBackFlowStart
            // 
            resources.ApplyResources(this.laBackFlowStart, "laBackFlowStart");
            this.laBackFlowStart.Name = "laBackFlowStart";
            // 
            // tbAddress
            // 
            resources.ApplyResources(this.tbAddress, "tbAddress");
            this.tbAddress.Name = "tbAddress";
            this.tbAddress.ReadOnly = true;
            // 
            // laAddress
            // 
            resources.ApplyResources(this.laAddress, "laAddress");
            this.laAddress.Name = "laAddress";
            // 
            // tbMeterType
            // 
            resources.ApplyResources(this.tbMeterType, "tbMeterType");
            this.tbMeterType.Name = "tbMeterType";
            this.tbMeterType.ReadOnly = true;
            // 
            // buRead
            // 
            resources.ApplyResources(this.buRead, "buRead");
            this.buRead.Name = "buRead";
            this.buRead.Click += new System.EventHandler(this.buRead_Click);
            // 
            // buWrite
            // 
            resources.ApplyResources(this.buWrite, "buWrite");
            this.buWrite.Name = "buWrite";
            this.buWrite.Click += new System.EventHandler(this.buWrite_Click);
            // 
            // buClose
            // 
            resources.ApplyResources(this.buClose, "buClose");
            this.buClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buClose.Name = "buClose";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.tcConfigure);
            this.panel1.Name = "panel1";
            // 
            // tcConfigure
            // 
            this.tcConfigure.Controls.Add(this.tpGeneral);
            this.tcConfigure.Controls.Add(this.tpwMBus);
            this.tcConfigure.Controls.Add(this.tpBasic);
            this.tcConfigure.Controls.Add(this.tpLogger);
            this.tcConfigure.Controls.Add(this.tpFixedDateReading);
            this.tcConfigure.Controls.Add(this.tpMaxFlow);
            this.tcConfigure.Controls.Add(this.tpAlarms);
            resources.ApplyResources(this.tcConfigure, "tcConfigure");
            this.tcConfigure.Name = "tcConfigure";
            this.tcConfigure.SelectedIndex = 0;
            // 
            // tpGeneral
            // 
            this.tpGeneral.Controls.Add(this.nudHydraulicTimeout);
            this.tpGeneral.Controls.Add(this.laHydraulicTimeout);
            this.tpGeneral.Controls.Add(this.rbHydraulicTestModeOff);
            this.tpGeneral.Controls.Add(this.rbHydraulicTestModeOn);
            this.tpGeneral.Controls.Add(this.laHydraulicTestMode);
            this.tpGeneral.Controls.Add(this.tbLATFrequency);
            this.tpGeneral.Controls.Add(this.tbTxInterval);
            this.tpGeneral.Controls.Add(this.laFabNo);
            this.tpGeneral.Controls.Add(this.tbFabNo);
            this.tpGeneral.Controls.Add(this.laDateTime);
            this.tpGeneral.Controls.Add(this.dtpDateTime);
            this.tpGeneral.Controls.Add(this.laLATFrequency);
            this.tpGeneral.Controls.Add(this.laTInterval);
            this.tpGeneral.Controls.Add(this.laMeterID);
            this.tpGeneral.Controls.Add(this.tbMeterID);
            resources.ApplyResources(this.tpGeneral, "tpGeneral");
            this.tpGeneral.Name = "tpGeneral";
            // 
            // nudHydraulicTimeout
            // 
            resources.ApplyResources(this.nudHydraulicTimeout, "nudHydraulicTimeout");
            this.nudHydraulicTimeout.Maximum = new decimal(new int[] { 48, 0, 0, 0 });
            this.nudHydraulicTimeout.Minimum = new decimal(new int[] { 2, 0, 0, 0 });
            this.nudHydraulicTimeout.Name = "nudHydraulicTimeout";
            this.nudHydraulicTimeout.Value = new decimal(new int[] { 6, 0, 0, 0 });
            // 
            // laHydraulicTimeout
            // 
            resources.ApplyResources(this.laHydraulicTimeout, "laHydraulicTimeout");
            this.laHydraulicTimeout.Name = "laHydraulicTimeout";
            // 
            // rbHydraulicTestModeOff
            // 
            resources.ApplyResources(this.rbHydraulicTestModeOff, "rbHydraulicTestModeOff");
            this.rbHydraulicTestModeOff.Name = "rbHydraulicTestModeOff";
            // 
            // rbHydraulicTestModeOn
            // 
            resources.ApplyResources(this.rbHydraulicTestModeOn, "rbHydraulicTestModeOn");
            this.rbHydraulicTestModeOn.Name = "rbHydraulicTestModeOn";
            this.rbHydraulicTestModeOn.CheckedChanged += new System.EventHandler(this.rbHydraulicTestModeOn_CheckedChanged);
            // 
            // laHydraulicTestMode
            // 
            resources.ApplyResources(this.laHydraulicTestMode, "laHydraulicTestMode");
            this.laHydraulicTestMode.Name = "laHydraulicTestMode";
            // 
            // tbLATFrequency
            // 
            resources.ApplyResources(this.tbLATFrequency, "tbLATFrequency");
            this.tbLATFrequency.Name = "tbLATFrequency";
            this.tbLATFrequency.ReadOnly = true;
            // 
            // tbTxInterval
            // 
            resources.ApplyResources(this.tbTxInterval, "tbTxInterval");
            this.tbTxInterval.Name = "tbTxInterval";
            this.tbTxInterval.ReadOnly = true;
            // 
            // laFabNo
            // 
            resources.ApplyResources(this.laFabNo, "laFabNo");
            this.laFabNo.Name = "laFabNo";
            // 
            // tbFabNo
            // 
            resources.ApplyResources(this.tbFabNo, "tbFabNo");
            this.tbFabNo.Name = "tbFabNo";
            this.tbFabNo.ReadOnly = true;
            // 
            // laDateTime
            // 
            resources.ApplyResources(this.laDateTime, "laDateTime");
            this.laDateTime.Name = "laDateTime";
            // 
            // dtpDateTime
            // 
            resources.ApplyResources(this.dtpDateTime, "dtpDateTime");
            this.dtpDateTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpDateTime.Name = "dtpDateTime";
            // 
            // laLATFrequency
            // 
            resources.ApplyResources(this.laLATFrequency, "laLATFrequency");
            this.laLATFrequency.Name = "laLATFrequency";
            // 
            // laTInterval
            // 
            resources.ApplyResources(this.laTInterval, "laTInterval");
            this.laTInterval.Name = "laTInterval";
            // 
            // laMeterID
            // 
            resources.ApplyResources(this.laMeterID, "laMeterID");
            this.laMeterID.Name = "laMeterID";
            // 
            // tbMeterID
            // 
            resources.ApplyResources(this.tbMeterID, "tbMeterID");
            this.tbMeterID.Name = "tbMeterID";
            // 
            // tpwMBus
            // 
            this.tpwMBus.Controls.Add(this.nudOMSInterval);
            this.tpwMBus.Controls.Add(this.laOMSInterval);
            this.tpwMBus.Controls.Add(this.rbOMSMode);
            this.tpwMBus.Controls.Add(this.rbTMode);
            this.tpwMBus.Controls.Add(this.chbwMBusActive);
            this.tpwMBus.Controls.Add(this.lawMBusActive);
            this.tpwMBus.Controls.Add(this.chbInstallationMode);
            this.tpwMBus.Controls.Add(this.laInstallationMode);
            this.tpwMBus.Controls.Add(this.laOMSMode);
            this.tpwMBus.Controls.Add(this.laTMode);
            resources.ApplyResources(this.tpwMBus, "tpwMBus");
            this.tpwMBus.Name = "tpwMBus";
            // 
            // nudOMSInterval
            // 
            resources.ApplyResources(this.nudOMSInterval, "nudOMSInterval");
            this.nudOMSInterval.Maximum = new decimal(new int[] { 1100, 0, 0, 0 });
            this.nudOMSInterval.Name = "nudOMSInterval";
            this.nudOMSInterval.Value = new decimal(new int[] { 15, 0, 0, 0 });
            this.nudOMSInterval.ValueChanged += new System.EventHandler(this.nudOMSInterval_ValueChanged);
            // 
            // laOMSInterval
            // 
            resources.ApplyResources(this.laOMSInterval, "laOMSInterval");
            this.laOMSInterval.Name = "laOMSInterval";
            // 
            // rbOMSMode
            // 
            resources.ApplyResources(this.rbOMSMode, "rbOMSMode");
            this.rbOMSMode.Name = "rbOMSMode";
            // 
            // rbTMode
            // 
            resources.ApplyResources(this.rbTMode, "rbTMode");
            this.rbTMode.Name = "rbTMode";
            // 
            // chbwMBusActive
            // 
            resources.ApplyResources(this.chbwMBusActive, "chbwMBusActive");
            this.chbwMBusActive.Name = "chbwMBusActive";
            // 
            // lawMBusActive
            // 
            resources.ApplyResources(this.lawMBusActive, "lawMBusActive");
            this.lawMBusActive.Name = "lawMBusActive";
            // 
            // chbInstallationMode
            // 
            resources.ApplyResources(this.chbInstallationMode, "chbInstallationMode");
            this.chbInstallationMode.Name = "chbInstallationMode";
            // 
            // laInstallationMode
            // 
            resources.ApplyResources(this.laInstallationMode, "laInstallationMode");
            this.laInstallationMode.Name = "laInstallationMode";
            // 
            // laOMSMode
            // 
            resources.ApplyResources(this.laOMSMode, "laOMSMode");
            this.laOMSMode.Name = "laOMSMode";
            // 
            // laTMode
            // 
            resources.ApplyResources(this.laTMode, "laTMode");
            this.laTMode.Name = "laTMode";
            // 
            // tpBasic
            // 
            this.tpBasic.Controls.Add(this.laCurrentFlow);
            this.tpBasic.Controls.Add(this.nudDialCount);
            this.tpBasic.Controls.Add(this.cbMeterType);
            this.tpBasic.Controls.Add(this.laMeterType);
            this.tpBasic.Controls.Add(this.tbUnit);
            this.tpBasic.Controls.Add(this.tbValue);
            this.tpBasic.Controls.Add(this.laBattery);
            this.tpBasic.Controls.Add(this.tbCurrentFlow);
            this.tpBasic.Controls.Add(this.laDialCount);
            this.tpBasic.Controls.Add(this.laMeterIndex);
            this.tpBasic.Controls.Add(this.cbPointerUnit);
            this.tpBasic.Controls.Add(this.cbPointerValue);
            this.tpBasic.Controls.Add(this.laPointerUnit);
            this.tpBasic.Controls.Add(this.laPointerValue);
            resources.ApplyResources(this.tpBasic, "tpBasic");
            this.tpBasic.Name = "tpBasic";
            // 
            // laCurrentFlow
            // 
            resources.ApplyResources(this.laCurrentFlow, "laCurrentFlow");
            this.laCurrentFlow.Name = "laCurrentFlow";
            // 
            // nudDialCount
            // 
            resources.ApplyResources(this.nudDialCount, "nudDialCount");
            this.nudDialCount.Maximum = new decimal(new int[] { 12, 0, 0, 0 });
            this.nudDialCount.Minimum = new decimal(new int[] { 6, 0, 0, 0 });
            this.nudDialCount.Name = "nudDialCount";
            this.nudDialCount.Value = new decimal(new int[] { 6, 0, 0, 0 });
            // 
            // cbMeterType
            // 
            resources.ApplyResources(this.cbMeterType, "cbMeterType");
            this.cbMeterType.Name = "cbMeterType";
            // 
            // laMeterType
            // 
            resources.ApplyResources(this.laMeterType, "laMeterType");
            this.laMeterType.Name = "laMeterType";
            // 
            // tbUnit
            // 
            resources.ApplyResources(this.tbUnit, "tbUnit");
            this.tbUnit.Name = "tbUnit";
            this.tbUnit.ReadOnly = true;
            // 
            // tbValue
            // 
            resources.ApplyResources(this.tbValue, "tbValue");
            this.tbValue.Name = "tbValue";
            // 
            // laBattery
            // 
            resources.ApplyResources(this.laBattery, "laBattery");
            this.laBattery.Name = "laBattery";
            // 
            // tbCurrentFlow
            // 
            resources.ApplyResources(this.tbCurrentFlow, "tbCurrentFlow");
            this.tbCurrentFlow.Name = "tbCurrentFlow";
            this.tbCurrentFlow.ReadOnly = true;
            // 
            // laDialCount
            // 
            resources.ApplyResources(this.laDialCount, "laDialCount");
            this.laDialCount.Name = "laDialCount";
            // 
            // laMeterIndex
            // 
            resources.ApplyResources(this.laMeterIndex, "laMeterIndex");
            this.laMeterIndex.Name = "laMeterIndex";
            // 
            // cbPointerUnit
            // 
            this.cbPointerUnit.Items.Add(resources.GetString("cbPointerUnit.Items"));
            this.cbPointerUnit.Items.Add(resources.GetString("cbPointerUnit.Items1"));
            resources.ApplyResources(this.cbPointerUnit, "cbPointerUnit");
            this.cbPointerUnit.Name = "cbPointerUnit";
            // 
            // cbPointerValue
            // 
            this.cbPointerValue.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.cbPointerValue.Items.Add(resources.GetString("cbPointerValue.Items"));
            this.cbPointerValue.Items.Add(resources.GetString("cbPointerValue.Items1"));
            this.cbPointerValue.Items.Add(resources.GetString("cbPointerValue.Items2"));
            this.cbPointerValue.Items.Add(resources.GetString("cbPointerValue.Items3"));
            resources.ApplyResources(this.cbPointerValue, "cbPointerValue");
            this.cbPointerValue.Name = "cbPointerValue";
            // 
            // laPointerUnit
            // 
            resources.ApplyResources(this.laPointerUnit, "laPointerUnit");
            this.laPointerUnit.Name = "laPointerUnit";
            // 
            // laPointerValue
            // 
            resources.ApplyResources(this.laPointerValue, "laPointerValue");
            this.laPointerValue.Name = "laPointerValue";
            // 
            // tpLogger
            // 
            this.tpLogger.Controls.Add(this.laLoggingIntervalUnit);
            this.tpLogger.Controls.Add(this.paLogContent);
            this.tpLogger.Controls.Add(this.nudLoggingInterval);
            this.tpLogger.Controls.Add(this.laLoggingInterval);
            resources.ApplyResources(this.tpLogger, "tpLogger");
            this.tpLogger.Name = "tpLogger";
            this.tpLogger.Paint += new System.Windows.Forms.PaintEventHandler(this.tpLogger_Paint);
            // 
            // laLoggingIntervalUnit
            // 
            resources.ApplyResources(this.laLoggingIntervalUnit, "laLoggingIntervalUnit");
            this.laLoggingIntervalUnit.Name = "laLoggingIntervalUnit";
            // 
            // paLogContent
            // 
            resources.ApplyResources(this.paLogContent, "paLogContent");
            this.paLogContent.BackColor = System.Drawing.SystemColors.Window;
            this.paLogContent.Name = "paLogContent";
            // 
            // nudLoggingInterval
            // 
            resources.ApplyResources(this.nudLoggingInterval, "nudLoggingInterval");
            this.nudLoggingInterval.Maximum = new decimal(new int[] { 1440, 0, 0, 0 });
            this.nudLoggingInterval.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudLoggingInterval.Name = "nudLoggingInterval";
            this.nudLoggingInterval.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudLoggingInterval.ValueChanged += new System.EventHandler(this.nudLoggingInterval_ValueChanged);
            // 
            // laLoggingInterval
            // 
            resources.ApplyResources(this.laLoggingInterval, "laLoggingInterval");
            this.laLoggingInterval.Name = "laLoggingInterval";
            // 
            // tpFixedDateReading
            // 
            this.tpFixedDateReading.Controls.Add(this.paFixedDateReading);
            this.tpFixedDateReading.Controls.Add(this.nudDayOfTheMonth);
            this.tpFixedDateReading.Controls.Add(this.laDayOfTheMonth);
            resources.ApplyResources(this.tpFixedDateReading, "tpFixedDateReading");
            this.tpFixedDateReading.Name = "tpFixedDateReading";
            this.tpFixedDateReading.Paint += new System.Windows.Forms.PaintEventHandler(this.tpFixedDateReading_Paint);
            // 
            // paFixedDateReading
            // 
            resources.ApplyResources(this.paFixedDateReading, "paFixedDateReading");
            this.paFixedDateReading.BackColor = System.Drawing.SystemColors.Window;
            this.paFixedDateReading.Name = "paFixedDateReading";
            // 
            // nudDayOfTheMonth
            // 
            resources.ApplyResources(this.nudDayOfTheMonth, "nudDayOfTheMonth");
            this.nudDayOfTheMonth.Maximum = new decimal(new int[] { 28, 0, 0, 0 });
            this.nudDayOfTheMonth.Name = "nudDayOfTheMonth";
            this.nudDayOfTheMonth.ValueChanged += new System.EventHandler(this.nudDayOfTheMonth_ValueChanged);
            // 
            // laDayOfTheMonth
            // 
            resources.ApplyResources(this.laDayOfTheMonth, "laDayOfTheMonth");
            this.laDayOfTheMonth.Name = "laDayOfTheMonth";
            // 
            // tpMaxFlow
            // 
            this.tpMaxFlow.Controls.Add(this.tbMaxFlowValue);
            this.tpMaxFlow.Controls.Add(this.chbMaxFlowReset);
            this.tpMaxFlow.Controls.Add(this.laMaxFlowReset);
            this.tpMaxFlow.Controls.Add(this.laMaxFlow);
            this.tpMaxFlow.Controls.Add(this.tbMaxFlowDateTime);
            resources.ApplyResources(this.tpMaxFlow, "tpMaxFlow");
            this.tpMaxFlow.Name = "tpMaxFlow";
            // 
            // tbMaxFlowValue
            // 
            resources.ApplyResources(this.tbMaxFlowValue, "tbMaxFlowValue");
            this.tbMaxFlowValue.Name = "tbMaxFlowValue";
            this.tbMaxFlowValue.ReadOnly = true;
            // 
            // chbMaxFlowReset
            // 
            resources.ApplyResources(this.chbMaxFlowReset, "chbMaxFlowReset");
            this.chbMaxFlowReset.Name = "chbMaxFlowReset";
            // 
            // laMaxFlowReset
            // 
            resources.ApplyResources(this.laMaxFlowReset, "laMaxFlowReset");
            this.laMaxFlowReset.Name = "laMaxFlowReset";
            // 
            // laMaxFlow
            // 
            resources.ApplyResources(this.laMaxFlow, "laMaxFlow");
            this.laMaxFlow.Name = "laMaxFlow";
            // 
            // tbMaxFlowDateTime
            // 
            resources.ApplyResources(this.tbMaxFlowDateTime, "tbMaxFlowDateTime");
            this.tbMaxFlowDateTime.Name = "tbMaxFlowDateTime";
            this.tbMaxFlowDateTime.ReadOnly = true;
            // 
            // tpAlarms
            // 
            this.tpAlarms.Controls.Add(this.tcAlarms);
            resources.ApplyResources(this.tpAlarms, "tpAlarms");
            this.tpAlarms.Name = "tpAlarms";
            // 
            // tcAlarms
            // 
            this.tcAlarms.Controls.Add(this.tpAutoReset);
            this.tcAlarms.Controls.Add(this.tpTampering);
            this.tcAlarms.Controls.Add(this.tpLeakage);
            this.tcAlarms.Controls.Add(this.tpBrokenPipe);
            this.tcAlarms.Controls.Add(this.tpMediumAbsent);
            this.tcAlarms.Controls.Add(this.tpBackFlow);
            this.tcAlarms.Controls.Add(this.tpLowBattery);
            resources.ApplyResources(this.tcAlarms, "tcAlarms");
            this.tcAlarms.Name = "tcAlarms";
            this.tcAlarms.SelectedIndex = 0;
            // 
            // tpTampering
            // 
            this.tpTampering.Controls.Add(this.laMagnet);
            this.tpTampering.Controls.Add(this.tbMagnetStopped);
            this.tpTampering.Controls.Add(this.laMagnetStopped);
            this.tpTampering.Controls.Add(this.chbMagnetEnabled);
            this.tpTampering.Controls.Add(this.chbMagnetReset);
            this.tpTampering.Controls.Add(this.tbMagnetDetected);
            this.tpTampering.Controls.Add(this.chbMagnetDetected);
            this.tpTampering.Controls.Add(this.laRemoved);
            this.tpTampering.Controls.Add(this.tbRemovedStopped);
            this.tpTampering.Controls.Add(this.laRemovedEnd);
            this.tpTampering.Controls.Add(this.chbRemovedEnabled);
            this.tpTampering.Controls.Add(this.chbRemovedReset);
            this.tpTampering.Controls.Add(this.tbRemovedDetected);
            this.tpTampering.Controls.Add(this.chbRemovedDetected);
            resources.ApplyResources(this.tpTampering, "tpTampering");
            this.tpTampering.Name = "tpTampering";
            // 
            // laMagnet
            // 
            resources.ApplyResources(this.laMagnet, "laMagnet");
            this.laMagnet.Name = "laMagnet";
            // 
            // tbMagnetStopped
            // 
            resources.ApplyResources(this.tbMagnetStopped, "tbMagnetStopped");
            this.tbMagnetStopped.Name = "tbMagnetStopped";
            this.tbMagnetStopped.ReadOnly = true;
            this.tbMagnetStopped.TabStop = false;
            // 
            // laMagnetStopped
            // 
            resources.ApplyResources(this.laMagnetStopped, "laMagnetStopped");
            this.laMagnetStopped.Name = "laMagnetStopped";
            // 
            // chbMagnetEnabled
            // 
            resources.ApplyResources(this.chbMagnetEnabled, "chbMagnetEnabled");
            this.chbMagnetEnabled.Name = "chbMagnetEnabled";
            // 
            // chbMagnetReset
            // 
            resources.ApplyResources(this.chbMagnetReset, "chbMagnetReset");
            this.chbMagnetReset.Name = "chbMagnetReset";
            // 
            // tbMagnetDetected
            // 
            resources.ApplyResources(this.tbMagnetDetected, "tbMagnetDetected");
            this.tbMagnetDetected.Name = "tbMagnetDetected";
            this.tbMagnetDetected.ReadOnly = true;
            this.tbMagnetDetected.TabStop = false;
            // 
            // chbMagnetDetected
            // 
            this.chbMagnetDetected.AutoCheck = false;
            resources.ApplyResources(this.chbMagnetDetected, "chbMagnetDetected");
            this.chbMagnetDetected.Name = "chbMagnetDetected";
            this.chbMagnetDetected.TabStop = false;
            // 
            // laRemoved
            // 
            resources.ApplyResources(this.laRemoved, "laRemoved");
            this.laRemoved.Name = "laRemoved";
            // 
            // tbRemovedStopped
            // 
            resources.ApplyResources(this.tbRemovedStopped, "tbRemovedStopped");
            this.tbRemovedStopped.Name = "tbRemovedStopped";
            this.tbRemovedStopped.ReadOnly = true;
            this.tbRemovedStopped.TabStop = false;
            // 
            // laRemovedEnd
            // 
            resources.ApplyResources(this.laRemovedEnd, "laRemovedEnd");
            this.laRemovedEnd.Name = "laRemovedEnd";
            // 
            // chbRemovedEnabled
            // 
            resources.ApplyResources(this.chbRemovedEnabled, "chbRemovedEnabled");
            this.chbRemovedEnabled.Name = "chbRemovedEnabled";
            // 
            // chbRemovedReset
            // 
            resources.ApplyResources(this.chbRemovedReset, "chbRemovedReset");
            this.chbRemovedReset.Name = "chbRemovedReset";
            // 
            // tbRemovedDetected
            // 
            resources.ApplyResources(this.tbRemovedDetected, "tbRemovedDetected");
            this.tbRemovedDetected.Name = "tbRemovedDetected";
            this.tbRemovedDetected.ReadOnly = true;
            this.tbRemovedDetected.TabStop = false;
            // 
            // chbRemovedDetected
            // 
            this.chbRemovedDetected.AutoCheck = false;
            resources.ApplyResources(this.chbRemovedDetected, "chbRemovedDetected");
            this.chbRemovedDetected.Name = "chbRemovedDetected";
            this.chbRemovedDetected.TabStop = false;
            // 
            // tpLeakage
            // 
            this.tpLeakage.Controls.Add(this.chbLeakageDetected);
            this.tpLeakage.Controls.Add(this.laLeakageDetected);
            this.tpLeakage.Controls.Add(this.cbLeakagePeriod);
            this.tpLeakage.Controls.Add(this.chbLeakageEnabled);
            this.tpLeakage.Controls.Add(this.laLeakageEnabled);
            this.tpLeakage.Controls.Add(this.chbLeakageReset);
            this.tpLeakage.Controls.Add(this.laLeakageReset);
            this.tpLeakage.Controls.Add(this.laLeakageLimitUnit);
            this.tpLeakage.Controls.Add(this.laLeakagePeriod);
            this.tpLeakage.Controls.Add(this.tbLeakageLimit);
            this.tpLeakage.Controls.Add(this.laLeakageLimit);
            this.tpLeakage.Controls.Add(this.tbLeakageStopped);
            this.tpLeakage.Controls.Add(this.laLeakageStop);
            this.tpLeakage.Controls.Add(this.tbLeakageDetected);
            this.tpLeakage.Controls.Add(this.laLeakageStart);
            resources.ApplyResources(this.tpLeakage, "tpLeakage");
            this.tpLeakage.Name = "tpLeakage";
            // 
            // chbLeakageDetected
            // 
            resources.ApplyResources(this.chbLeakageDetected, "chbLeakageDetected");
            this.chbLeakageDetected.Name = "chbLeakageDetected";
            // 
            // laLeakageDetected
            // 
            resources.ApplyResources(this.laLeakageDetected, "laLeakageDetected");
            this.laLeakageDetected.Name = "laLeakageDetected";
            // 
            // cbLeakagePeriod
            // 
            resources.ApplyResources(this.cbLeakagePeriod, "cbLeakagePeriod");
            this.cbLeakagePeriod.Name = "cbLeakagePeriod";
            // 
            // chbLeakageEnabled
            // 
            resources.ApplyResources(this.chbLeakageEnabled, "chbLeakageEnabled");
            this.chbLeakageEnabled.Name = "chbLeakageEnabled";
            this.chbLeakageEnabled.CheckStateChanged += new System.EventHandler(this.chbLeakageEnabled_CheckStateChanged);
            // 
            // laLeakageEnabled
            // 
            resources.ApplyResources(this.laLeakageEnabled, "laLeakageEnabled");
            this.laLeakageEnabled.Name = "laLeakageEnabled";
            // 
            // chbLeakageReset
            // 
            resources.ApplyResources(this.chbLeakageReset, "chbLeakageReset");
            this.chbLeakageReset.Name = "chbLeakageReset";
            // 
            // laLeakageReset
            // 
            resources.ApplyResources(this.laLeakageReset, "laLeakageReset");
            this.laLeakageReset.Name = "laLeakageReset";
            // 
            // laLeakageLimitUnit
            // 
            resources.ApplyResources(this.laLeakageLimitUnit, "laLeakageLimitUnit");
            this.laLeakageLimitUnit.Name = "laLeakageLimitUnit";
            // 
            // laLeakagePeriod
            // 
            resources.ApplyResources(this.laLeakagePeriod, "laLeakagePeriod");
            this.laLeakagePeriod.Name = "laLeakagePeriod";
            // 
            // tbLeakageLimit
            // 
            resources.ApplyResources(this.tbLeakageLimit, "tbLeakageLimit");
            this.tbLeakageLimit.Name = "tbLeakageLimit";
            // 
            // laLeakageLimit
            // 
            resources.ApplyResources(this.laLeakageLimit, "laLeakageLimit");
            this.laLeakageLimit.Name = "laLeakageLimit";
            // 
            // tbLeakageStopped
            // 
            resources.ApplyResources(this.tbLeakageStopped, "tbLeakageStopped");
            this.tbLeakageStopped.Name = "tbLeakageStopped";
            this.tbLeakageStopped.ReadOnly = true;
            this.tbLeakageStopped.TabStop = false;
            // 
            // laLeakageStop
            // 
            resources.ApplyResources(this.laLeakageStop, "laLeakageStop");
            this.laLeakageStop.Name = "laLeakageStop";
            // 
            // tbLeakageDetected
            // 
            resources.ApplyResources(this.tbLeakageDetected, "tbLeakageDetected");
            this.tbLeakageDetected.Name = "tbLeakageDetected";
            this.tbLeakageDetected.ReadOnly = true;
            this.tbLeakageDetected.TabStop = false;
            // 
            // laLeakageStart
            // 
            resources.ApplyResources(this.laLeakageStart, "laLeakageStart");
            this.laLeakageStart.Name = "laLeakageStart";
            // 
            // tpBrokenPipe
            // 
            this.tpBrokenPipe.Controls.Add(this.chbBrokenPipeDetected);
            this.tpBrokenPipe.Controls.Add(this.laBrokenPipeDetected);
            this.tpBrokenPipe.Controls.Add(this.cbBrokenPipeLimit);
            this.tpBrokenPipe.Controls.Add(this.cbBrokenPipePeriod);
            this.tpBrokenPipe.Controls.Add(this.chbBrokenPipeEnabled);
            this.tpBrokenPipe.Controls.Add(this.laBrokenPipeEnabled);
            this.tpBrokenPipe.Controls.Add(this.chbBrokenPipeReset);
            this.tpBrokenPipe.Controls.Add(this.laBrokenPipeReset);
            this.tpBrokenPipe.Controls.Add(this.laBrokenPipeLimitUnit);
            this.tpBrokenPipe.Controls.Add(this.laBrokenPipePeriod);
            this.tpBrokenPipe.Controls.Add(this.laBrokenPipeLimit);
            this.tpBrokenPipe.Controls.Add(this.tbBrokenPipeStopped);
            this.tpBrokenPipe.Controls.Add(this.laBrokenPipeStop);
            this.tpBrokenPipe.Controls.Add(this.tbBrokenPipeDetected);
            this.tpBrokenPipe.Controls.Add(this.laBrokenPipeStart);
            resources.ApplyResources(this.tpBrokenPipe, "tpBrokenPipe");
            this.tpBrokenPipe.Name = "tpBrokenPipe";
            // 
            // chbBrokenPipeDetected
            // 
            resources.ApplyResources(this.chbBrokenPipeDetected, "chbBrokenPipeDetected");
            this.chbBrokenPipeDetected.Name = "chbBrokenPipeDetected";
            // 
            // laBrokenPipeDetected
            // 
            resources.ApplyResources(this.laBrokenPipeDetected, "laBrokenPipeDetected");
            this.laBrokenPipeDetected.Name = "laBrokenPipeDetected";
            // 
            // cbBrokenPipeLimit
            // 
            resources.ApplyResources(this.cbBrokenPipeLimit, "cbBrokenPipeLimit");
            this.cbBrokenPipeLimit.Name = "cbBrokenPipeLimit";
            // 
            // cbBrokenPipePeriod
            // 
            resources.ApplyResources(this.cbBrokenPipePeriod, "cbBrokenPipePeriod");
            this.cbBrokenPipePeriod.Name = "cbBrokenPipePeriod";
            // 
            // chbBrokenPipeEnabled
            // 
            resources.ApplyResources(this.chbBrokenPipeEnabled, "chbBrokenPipeEnabled");
            this.chbBrokenPipeEnabled.Name = "chbBrokenPipeEnabled";
            this.chbBrokenPipeEnabled.CheckStateChanged += new System.EventHandler(this.chbBrokenPipeEnabled_CheckStateChanged);
            // 
            // laBrokenPipeEnabled
            // 
            resources.ApplyResources(this.laBrokenPipeEnabled, "laBrokenPipeEnabled");
            this.laBrokenPipeEnabled.Name = "laBrokenPipeEnabled";
            // 
            // chbBrokenPipeReset
            // 
            resources.ApplyResources(this.chbBrokenPipeReset, "chbBrokenPipeReset");
            this.chbBrokenPipeReset.Name = "chbBrokenPipeReset";
            // 
            // laBrokenPipeReset
            // 
            resources.ApplyResources(this.laBrokenPipeReset, "laBrokenPipeReset");
            this.laBrokenPipeReset.Name = "laBrokenPipeReset";
            // 
            // laBrokenPipeLimitUnit
            // 
            resources.ApplyResources(this.laBrokenPipeLimitUnit, "laBrokenPipeLimitUnit");
            this.laBrokenPipeLimitUnit.Name = "laBrokenPipeLimitUnit";
            // 
            // laBrokenPipePeriod
            // 
            resources.ApplyResources(this.laBrokenPipePeriod, "laBrokenPipePeriod");
            this.laBrokenPipePeriod.Name = "laBrokenPipePeriod";
            // 
            // laBrokenPipeLimit
            // 
            resources.ApplyResources(this.laBrokenPipeLimit, "laBrokenPipeLimit");
            this.laBrokenPipeLimit.Name = "laBrokenPipeLimit";
            // 
            // tbBrokenPipeStopped
            // 
            resources.ApplyResources(this.tbBrokenPipeStopped, "tbBrokenPipeStopped");
            this.tbBrokenPipeStopped.Name = "tbBrokenPipeStopped";
            this.tbBrokenPipeStopped.ReadOnly = true;
            this.tbBrokenPipeStopped.TabStop = false;
            // 
            // laBrokenPipeStop
            // 
            resources.ApplyResources(this.laBrokenPipeStop, "laBrokenPipeStop");
            this.laBrokenPipeStop.Name = "laBrokenPipeStop";
            // 
            // tbBrokenPipeDetected
            // 
            resources.ApplyResources(this.tbBrokenPipeDetected, "tbBrokenPipeDetected");
            this.tbBrokenPipeDetected.Name = "tbBrokenPipeDetected";
            this.tbBrokenPipeDetected.ReadOnly = true;
            this.tbBrokenPipeDetected.TabStop = false;
            // 
            // laBrokenPipeStart
            // 
            resources.ApplyResources(this.laBrokenPipeStart, "laBrokenPipeStart");
            this.laBrokenPipeStart.Name = "laBrokenPipeStart";
            // 
            // tpMediumAbsent
            // 
            this.tpMediumAbsent.Controls.Add(this.chbMediumAbsentReset);
            this.tpMediumAbsent.Controls.Add(this.laMediumAbsentReset);
            this.tpMediumAbsent.Controls.Add(this.tbMediumAbsentStop);
            this.tpMediumAbsent.Controls.Add(this.laMediumAbsentStop);
            this.tpMediumAbsent.Controls.Add(this.tbMediumAbsentStart);
            this.tpMediumAbsent.Controls.Add(this.laMediumAbsentStart);
            this.tpMediumAbsent.Controls.Add(this.chbMediumAbsentDetected);
            this.tpMediumAbsent.Controls.Add(this.laMediumAbsentEnabled);
            this.tpMediumAbsent.Controls.Add(this.chbMediumAbsentEnabled);
            this.tpMediumAbsent.Controls.Add(this.laMediumAbsentDetected);
            resources.ApplyResources(this.tpMediumAbsent, "tpMediumAbsent");
            this.tpMediumAbsent.Name = "tpMediumAbsent";
            // 
            // chbMediumAbsentReset
            // 
            resources.ApplyResources(this.chbMediumAbsentReset, "chbMediumAbsentReset");
            this.chbMediumAbsentReset.Name = "chbMediumAbsentReset";
            // 
            // laMediumAbsentReset
            // 
            resources.ApplyResources(this.laMediumAbsentReset, "laMediumAbsentReset");
            this.laMediumAbsentReset.Name = "laMediumAbsentReset";
            // 
            // tbMediumAbsentStop
            // 
            resources.ApplyResources(this.tbMediumAbsentStop, "tbMediumAbsentStop");
            this.tbMediumAbsentStop.Name = "tbMediumAbsentStop";
            this.tbMediumAbsentStop.ReadOnly = true;
            this.tbMediumAbsentStop.TabStop = false;
            // 
            // laMediumAbsentStop
            // 
            resources.ApplyResources(this.laMediumAbsentStop, "laMediumAbsentStop");
            this.laMediumAbsentStop.Name = "laMediumAbsentStop";
            // 
            // tbMediumAbsentStart
            // 
            resources.ApplyResources(this.tbMediumAbsentStart, "tbMediumAbsentStart");
            this.tbMediumAbsentStart.Name = "tbMediumAbsentStart";
            this.tbMediumAbsentStart.ReadOnly = true;
            this.tbMediumAbsentStart.TabStop = false;
            // 
            // laMediumAbsentStart
            // 
            resources.ApplyResources(this.laMediumAbsentStart, "laMediumAbsentStart");
            this.laMediumAbsentStart.Name = "laMediumAbsentStart";
            // 
            // chbMediumAbsentDetected
            // 
            this.chbMediumAbsentDetected.AutoCheck = false;
            resources.ApplyResources(this.chbMediumAbsentDetected, "chbMediumAbsentDetected");
            this.chbMediumAbsentDetected.Name = "chbMediumAbsentDetected";
            this.chbMediumAbsentDetected.TabStop = false;
            // 
            // laMediumAbsentEnabled
            // 
            resources.ApplyResources(this.laMediumAbsentEnabled, "laMediumAbsentEnabled");
            this.laMediumAbsentEnabled.Name = "laMediumAbsentEnabled";
            // 
            // chbMediumAbsentEnabled
            // 
            resources.ApplyResources(this.chbMediumAbsentEnabled, "chbMediumAbsentEnabled");
            this.chbMediumAbsentEnabled.Name = "chbMediumAbsentEnabled";
            // 
            // laMediumAbsentDetected
            // 
            resources.ApplyResources(this.laMediumAbsentDetected, "laMediumAbsentDetected");
            this.laMediumAbsentDetected.Name = "laMediumAbsentDetected";
            // 
            // tpBackFlow
            // 
            this.tpBackFlow.Controls.Add(this.tbBackFlowStopped);
            this.tpBackFlow.Controls.Add(this.laBackFlowStop);
            this.tpBackFlow.Controls.Add(this.tbBackFlowDetected);
            this.tpBackFlow.Controls.Add(this.laBackFlowStart);
            this.tpBackFlow.Controls.Add(this.tbBackwardVolume);
            this.tpBackFlow.Controls.Add(this.laBackwardVolume);
            this.tpBackFlow.Controls.Add(this.laResetVolume);
            this.tpBackFlow.Controls.Add(this.chbBackFlowResetVolume);
            this.tpBackFlow.Controls.Add(this.chbBackFlowDetected);
            this.tpBackFlow.Controls.Add(this.laBackFlowEnabled);
            this.tpBackFlow.Controls.Add(this.chbBackFlowEnabled);
            this.tpBackFlow.Controls.Add(this.laBackFlowReset);
            this.tpBackFlow.Controls.Add(this.chbBackFlowReset);
            this.tpBackFlow.Controls.Add(this.laBackFlowDetected);
            resources.ApplyResources(this.tpBackFlow, "tpBackFlow");
            this.tpBackFlow.Name = "tpBackFlow";
            // 
            // tbBackFlowStopped
            // 
            resources.ApplyResources(this.tbBackFlowStopped, "tbBackFlowStopped");
            this.tbBackFlowStopped.Name = "tbBackFlowStopped";
            this.tbBackFlowStopped.ReadOnly = true;
            this.tbBackFlowStopped.TabStop = false;
            // 
            // laBackFlowStop
            // 
            resources.ApplyResources(this.laBackFlowStop, "laBackFlowStop");
            this.laBackFlowStop.Name = "laBackFlowStop";
            // 
            // tbBackFlowDetected
            // 
            resources.ApplyResources(this.tbBackFlowDetected, "tbBackFlowDetected");
            this.tbBackFlowDetected.Name = "tbBackFlowDetected";
            this.tbBackFlowDetected.ReadOnly = true;
            this.tbBackFlowDetected.TabStop = false;
            // 
            // tbBackwardVolume
            // 
            resources.ApplyResources(this.tbBackwardVolume, "tbBackwardVolume");
            this.tbBackwardVolume.Name = "tbBackwardVolume";
            this.tbBackwardVolume.ReadOnly = true;
            // 
            // laBackwardVolume
            // 
            resources.ApplyResources(this.laBackwardVolume, "laBackwardVolume");
            this.laBackwardVolume.Name = "laBackwardVolume";
            // 
            // laResetVolume
            // 
            resources.ApplyResources(this.laResetVolume, "laResetVolume");
            this.laResetVolume.Name = "laResetVolume";
            // 
            // chbBackFlowResetVolume
            // 
            resources.ApplyResources(this.chbBackFlowResetVolume, "chbBackFlowResetVolume");
            this.chbBackFlowResetVolume.Name = "chbBackFlowResetVolume";
            // 
            // chbBackFlowDetected
            // 
            this.chbBackFlowDetected.AutoCheck = false;
            resources.ApplyResources(this.chbBackFlowDetected, "chbBackFlowDetected");
            this.chbBackFlowDetected.Name = "chbBackFlowDetected";
            this.chbBackFlowDetected.TabStop = false;
            // 
            // laBackFlowEnabled
            // 
            resources.ApplyResources(this.laBackFlowEnabled, "laBackFlowEnabled");
            this.laBackFlowEnabled.Name = "laBackFlowEnabled";
            // 
            // chbBackFlowEnabled
            // 
            resources.ApplyResources(this.chbBackFlowEnabled, "chbBackFlowEnabled");
            this.chbBackFlowEnabled.Name = "chbBackFlowEnabled";
            // 
            // laBackFlowReset
            // 
            resources.ApplyResources(this.laBackFlowReset, "laBackFlowReset");
            this.laBackFlowReset.Name = "laBackFlowReset";
            // 
            // chbBackFlowReset
            // 
            resources.ApplyResources(this.chbBackFlowReset, "chbBackFlowReset");
            this.chbBackFlowReset.Name = "chbBackFlowReset";
            // 
            // laBackFlowDetected
            // 
            resources.ApplyResources(this.laBackFlowDetected, "laBackFlowDetected");
            this.laBackFlowDetected.Name = "laBackFlowDetected";
            // 
            // tpLowBattery
            // 
            this.tpLowBattery.Controls.Add(this.tbLowBatteryDateTime);
            this.tpLowBattery.Controls.Add(this.chbLowBatteryDetected);
            this.tpLowBattery.Controls.Add(this.laLowBatteryEnabled);
            this.tpLowBattery.Controls.Add(this.chbLowBatteryEnabled);
            this.tpLowBattery.Controls.Add(this.laLowBatteryReset);
            this.tpLowBattery.Controls.Add(this.chbLowBatteryReset);
            this.tpLowBattery.Controls.Add(this.laLowBatteryDetected);
            resources.ApplyResources(this.tpLowBattery, "tpLowBattery");
            this.tpLowBattery.Name = "tpLowBattery";
            // 
            // tbLowBatteryDateTime
            // 
            resources.ApplyResources(this.tbLowBatteryDateTime, "tbLowBatteryDateTime");
            this.tbLowBatteryDateTime.Name = "tbLowBatteryDateTime";
            this.tbLowBatteryDateTime.ReadOnly = true;
            // 
            // chbLowBatteryDetected
            // 
            this.chbLowBatteryDetected.AutoCheck = false;
            resources.ApplyResources(this.chbLowBatteryDetected, "chbLowBatteryDetected");
            this.chbLowBatteryDetected.Name = "chbLowBatteryDetected";
            this.chbLowBatteryDetected.TabStop = false;
            // 
            // laLowBatteryEnabled
            // 
            resources.ApplyResources(this.laLowBatteryEnabled, "laLowBatteryEnabled");
            this.laLowBatteryEnabled.Name = "laLowBatteryEnabled";
            // 
            // chbLowBatteryEnabled
            // 
            resources.ApplyResources(this.chbLowBatteryEnabled, "chbLowBatteryEnabled");
            this.chbLowBatteryEnabled.Name = "chbLowBatteryEnabled";
            // 
            // laLowBatteryReset
            // 
            resources.ApplyResources(this.laLowBatteryReset, "laLowBatteryReset");
            this.laLowBatteryReset.Name = "laLowBatteryReset";
            // 
            // chbLowBatteryReset
            // 
            resources.ApplyResources(this.chbLowBatteryReset, "chbLowBatteryReset");
            this.chbLowBatteryReset.Name = "chbLowBatteryReset";
            // 
            // laLowBatteryDetected
            // 
            resources.ApplyResources(this.laLowBatteryDetected, "laLowBatteryDetected");
            this.laLowBatteryDetected.Name = "laLowBatteryDetected";
            // 
            // tpAutoReset
            // 
            this.tpAutoReset.Controls.Add(this.laAutoResetDays);
            this.tpAutoReset.Controls.Add(this.nudAutoReset);
            this.tpAutoReset.Controls.Add(this.laAutoReset);
            this.tpAutoReset.Controls.Add(this.laAutoResetEnabled);
            this.tpAutoReset.Controls.Add(this.chbAutoResetEnabled);
            resources.ApplyResources(this.tpAutoReset, "tpAutoReset");
            this.tpAutoReset.Name = "tpAutoReset";
            // 
            // chbAutoResetEnabled
            // 
            resources.ApplyResources(this.chbAutoResetEnabled, "chbAutoResetEnabled");
            this.chbAutoResetEnabled.Name = "chbAutoResetEnabled";
            this.chbAutoResetEnabled.CheckStateChanged += new System.EventHandler(this.chbAutoResetEnabled_CheckStateChanged);
            // 
            // laAutoResetEnabled
            // 
            resources.ApplyResources(this.laAutoResetEnabled, "laAutoResetEnabled");
            this.laAutoResetEnabled.Name = "laAutoResetEnabled";
            // 
            // laAutoReset
            // 
            resources.ApplyResources(this.laAutoReset, "laAutoReset");
            this.laAutoReset.Name = "laAutoReset";
            // 
            // nudAutoReset
            // 
            resources.ApplyResources(this.nudAutoReset, "nudAutoReset");
            this.nudAutoReset.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.nudAutoReset.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudAutoReset.Name = "nudAutoReset";
            this.nudAutoReset.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // laAutoResetDays
            // 
            resources.ApplyResources(this.laAutoResetDays, "laAutoResetDays");
            this.laAutoResetDays.Name = "laAutoResetDays";
            // 
            // DiConfigAlrenoRF
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.buClose);
            this.Controls.Add(this.buWrite);
            this.Controls.Add(this.buRead);
            this.Controls.Add(this.tbMeterType);
            this.Controls.Add(this.laAddress);
            this.Controls.Add(this.tbAddress);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DiConfigAlrenoRF";
            this.Load += new System.EventHandler(this.DiConfigAlrenoRF_Load);
            this.Activated += new System.EventHandler(this.DiConfigAlrenoRF_Activated);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.DiConfigAlrenoRF_Closing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DiConfigAlrenoRF_KeyDown);
            this.panel1.ResumeLayout(false);
            this.tcConfigure.ResumeLayout(false);
            this.tpGeneral.ResumeLayout(false);
            this.tpwMBus.ResumeLayout(false);
            this.tpBasic.ResumeLayout(false);
            this.tpLogger.ResumeLayout(false);
            this.tpFixedDateReading.ResumeLayout(false);
            this.tpMaxFlow.ResumeLayout(false);
            this.tpAlarms.ResumeLayout(false);
            this.tcAlarms.ResumeLayout(false);
            this.tpTampering.ResumeLayout(false);
            this.tpLeakage.ResumeLayout(false);
            this.tpBrokenPipe.ResumeLayout(false);
            this.tpMediumAbsent.ResumeLayout(false);
            this.tpBackFlow.ResumeLayout(false);
            this.tpLowBattery.ResumeLayout(false);
            this.tpAutoReset.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
