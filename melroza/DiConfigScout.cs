/*
 * Reads and writes the configuration of one input of a Scout module and returns the updated
 * configuration string to the caller. Execute parses that string, fillValues copies its entries
 * into the controls, and the form is shown modally; once the dialog closes, _ConfigStr is returned
 * if Changed was set. Most tabs and alarm sub-tabs read their data from the device the first time
 * they are shown, and the Read and Write buttons act on whichever page is selected. Every device
 * exchange runs inside RemoteProc, which disables the form and shows progress, and each command
 * goes through SendRequest. The cached operation mode and application status are shared by all
 * alarm pages, and each alarm read or write refreshes them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using System.Globalization;
using SelmeVia.Protocols.Scout;

namespace melroza
{
    /// <summary>
    /// Modal configuration dialog for a single module input, whose state is held partly in controls
    /// and partly in the cached fields below.
    /// </summary>
    public class DiConfigScout : System.Windows.Forms.Form
    {
        private const byte DefaultBackFlowPeriod = 1;

        /// <summary>
        /// Tells WriteAlarmStatus which status bit to clear and which detection flag in the
        /// operation mode to set.
        /// </summary>
        private enum AlarmID
        {
            Tampering = 0,
            Leakage = 1,
            BrokenPipe = 2,
            BackFlow = 3
        }

        /// <summary>
        /// Result of CheckLimitAndPeriod. Error means a message box has already been shown and
        /// nothing should be written.
        /// </summary>
        private enum LimitAndPeriod
        {
            NoChange = 0,
            Change = 1,
            Error = 2
        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TextBox tbAddress;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox tbMeterType;
        private System.Windows.Forms.Button buRead;
        private System.Windows.Forms.Button buWrite;
        private System.Windows.Forms.Button buClose;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TabControl tcConfigure;
        private System.Windows.Forms.TabPage tpGeneral;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox tbFabNo;
        private System.Windows.Forms.Label laMeterID;
        private System.Windows.Forms.TextBox tbMeterID;
        private System.Windows.Forms.TabPage tpBasic;
        private System.Windows.Forms.ComboBox cbMeterType;
        private System.Windows.Forms.Label laMeterType;
        private System.Windows.Forms.TextBox tbUnit;
        private System.Windows.Forms.TextBox tbValue;
        private System.Windows.Forms.Label laBattery;
        private System.Windows.Forms.TextBox tbDateTime;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ComboBox cbPulseUnit;
        private System.Windows.Forms.ComboBox cbPulseWeight;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TabPage tpLogger;
        private System.Windows.Forms.NumericUpDown nudStartHour;
        private System.Windows.Forms.NumericUpDown nudMultiplier;
        private System.Windows.Forms.ComboBox cbLoggingPeriod;
        private System.Windows.Forms.Label laStartHour;
        private System.Windows.Forms.Label laMultiplier;
        private System.Windows.Forms.Label laLoggingPeriod;
        private System.Windows.Forms.ComboBox cbLoggingMode;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.TextBox tbLogger;
        private System.Windows.Forms.TabPage tpAlarms;
        private System.Windows.Forms.TabControl tcAlarms;
        private System.Windows.Forms.TabPage tpTampering;
        private System.Windows.Forms.CheckBox chbTamperingEnabled;
        private System.Windows.Forms.CheckBox chbTamperingReset;
        private System.Windows.Forms.TextBox tbTamperingDate;
        private System.Windows.Forms.CheckBox chbTampering;
        private System.Windows.Forms.TabPage tpLeakage;
        private System.Windows.Forms.CheckBox chbLeakageEnabled;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.CheckBox chbLeakageReset;
        private System.Windows.Forms.Label laLeakageReset;
        private System.Windows.Forms.Label laLeakagePeriodUnit;
        private System.Windows.Forms.Label laLeakageLimitUnit;
        private System.Windows.Forms.TextBox tbLeakagePeriod;
        private System.Windows.Forms.Label laLeakagePeriod;
        private System.Windows.Forms.TextBox tbLeakageLimit;
        private System.Windows.Forms.Label laLeakageLimit;
        private System.Windows.Forms.TextBox tbLeakageStop;
        private System.Windows.Forms.Label laLeakageStop;
        private System.Windows.Forms.TextBox tbLeakageStart;
        private System.Windows.Forms.Label laLeakageStart;
        private System.Windows.Forms.TabPage tpBrokenPipe;
        private System.Windows.Forms.CheckBox chbBrokenPipeEnabled;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.CheckBox chbBrokenPipeReset;
        private System.Windows.Forms.Label laBrokenPipeReset;
        private System.Windows.Forms.Label laBrokenPipePeriodUnit;
        private System.Windows.Forms.Label laBrokenPipeLimitUnit;
        private System.Windows.Forms.TextBox tbBrokenPipePeriod;
        private System.Windows.Forms.Label laBrokenPipePeriod;
        private System.Windows.Forms.TextBox tbBrokenPipeLimit;
        private System.Windows.Forms.Label laBrokenPipeLimit;
        private System.Windows.Forms.TextBox tbBrokenPipeStop;
        private System.Windows.Forms.Label laBrokenPipeStop;
        private System.Windows.Forms.TextBox tbBrokenPipeStart;
        private System.Windows.Forms.Label laBrokenPipeStart;
        private System.Windows.Forms.TabPage tpBackFlow;
        private System.Windows.Forms.CheckBox chbBackFlowDetected;
        private System.Windows.Forms.Label laBackFlowEnabled;
        private System.Windows.Forms.CheckBox chbBackFlowEnabled;
        private System.Windows.Forms.Label laBackFlowReset;
        private System.Windows.Forms.CheckBox chbBackFlowReset;
        private C1FlexGrid fgBackFlow;
        private System.Windows.Forms.Label laBackFlowDetected;

        /// <summary>
        /// Parsed configuration passed to fillValues. Each successful write updates its entries,
        /// and getValues serialises it back.
        /// </summary>
        private ConfigStr _ConfigStr;
        private VelleriaProtocolScout _Protocol;
        private ScoutAddress _Address;
        /// <summary>
        /// Input that every read and write addresses. It indexes the per-input parameter arrays
        /// below, and it is added as an offset to PULSE_WEIGHT_A.
        /// </summary>
        private ScoutModuleInputID _Input;
        private Int16 _MeterType;
        private string _MeterID;
        private string _FabNo;
        /// <summary>
        /// True once the meter ID and fabrication number have been read from or written to the
        /// device. Until then a write sends both values.
        /// </summary>
        private bool _GeneralRead;
        /// <summary>
        /// Pulse count last read from or written to the device for this input. WriteBasic and
        /// CheckBasic compare against it.
        /// </summary>
        private UInt32 _Index;
        /// <summary>
        /// Pulse count matching the text in tbValue. 0xffffffff marks it unknown, and UpdateValue
        /// then shows an empty value.
        /// </summary>
        private UInt64 _IndexNew;
        private DateTime _ModuleDateTime;
        /// <summary>
        /// Default pulse unit chosen by cbMeterType_SelectedIndexChanged. fillValues and ReadBasic
        /// fall back to it when the configuration has no usable unit.
        /// </summary>
        private string _DefUnit;
        private ScoutCounterInfo _CounterInfo;
        /// <summary>
        /// The order of each weight table matters: PulseWeightAndUnit maps the position of a weight
        /// to a device code, and cbPulseUnit_SelectedIndexChanged lists the weights in this order.
        /// </summary>
        private double[] _LitreWeights = { 0.25, 1.0, 2.5, 10.0, 25.0, 100.0, 250.0 };
        private double[] _CubicMeterWeights = { 1.0, 2.5, 10.0 };
        private double[] _KiloWattHourWeights = { 1.0, 10.0, 100.0 };
        private double[] _MegaWattHourWeights = { 1.0 };
        private double[] _MegeJouleWeights = { 1.0, 10.0, 100.0 };
        private double[] _GigaJouleWeights = { 1.0 };
        /// <summary>
        /// Last operation mode read from the device. WriteLogger and WriteAlarmStatus change single
        /// flags of it and write the whole value back, so it must be current before a write.
        /// </summary>
        private ScoutOperationMode _OperationMode;
        /// <summary>
        /// False until some read has filled _OperationMode. Until then WriteLogger reads the mode
        /// first, and the Check methods decide from the checkboxes alone.
        /// </summary>
        private bool _OperationModeRead;
        private ScoutApplicationStatus _ApplicationStatus;
        /// <summary>
        /// Set while UpdateValue writes tbValue, so that the TextChanged handler does not derive
        /// _IndexNew again from the rounded text.
        /// </summary>
        private bool _UpdatingValue;
        /// <summary>
        /// Set by ReadBasic when the device reports a user-defined weight but the configuration
        /// lacks a weight or unit; the caller then shows a warning.
        /// </summary>
        private bool _UnknownPulseWeight;
        private bool _BasicRead;
        private ScoutDatalogging _LoggingMode;
        private int _LoggingPeriod;                 // time step / day of week / day of month
        private int _LoggingMultiplier;
        private int _LoggingStartHour;
        private bool _LoggerRead;
        private DateTime _TamperingDetectionDate;
        private bool _TamperingRead;
        /// <summary>
        /// Leak event table shared by the leakage and broken pipe pages, so it is fetched only
        /// once. The Read button clears it to force a fresh fetch.
        /// </summary>
        private ScoutLeakEvent[] _LeakEvents;
        /// <summary>
        /// Per-input parameter and status-bit tables, indexed by (int)_Input. Each holds four
        /// entries, one for each input A to D.
        /// </summary>
        private static ScoutInternalParameterID[] wirecutDatePID = 
        {
            ScoutInternalParameterID.WIRECUT_DETECTION_DATE_A,
            ScoutInternalParameterID.WIRECUT_DETECTION_DATE_B,
            ScoutInternalParameterID.WIRECUT_DETECTION_DATE_C,
            ScoutInternalParameterID.WIRECUT_DETECTION_DATE_D
        };
        private static ScoutApplicationStatus[] wirecutBit =
        {
            ScoutApplicationStatus.WireCutDetectedA,
            ScoutApplicationStatus.WireCutDetectedB,
            ScoutApplicationStatus.WireCutDetectedC,
            ScoutApplicationStatus.WireCutDetectedD
        };
        private static ScoutInternalParameterID[] residualFlow = 
        {
            ScoutInternalParameterID.RESIDUAL_LEAKAGE_THRESHOLD_A,
            ScoutInternalParameterID.RESIDUAL_LEAKAGE_THRESHOLD_B,
            ScoutInternalParameterID.RESIDUAL_LEAKAGE_THRESHOLD_C,
            ScoutInternalParameterID.RESIDUAL_LEAKAGE_THRESHOLD_D,
        };
        private static ScoutInternalParameterID[] residualPeriod =
        {
            ScoutInternalParameterID.RESIDUAL_LEAKAGE_PERIOD_A,
            ScoutInternalParameterID.RESIDUAL_LEAKAGE_PERIOD_B,
            ScoutInternalParameterID.RESIDUAL_LEAKAGE_PERIOD_C,
            ScoutInternalParameterID.RESIDUAL_LEAKAGE_PERIOD_D
        };
        private static ScoutInternalParameterID[] extremeFlow =
        {
            ScoutInternalParameterID.EXTREME_LEAKAGE_THRESHOLD_A,
            ScoutInternalParameterID.EXTREME_LEAKAGE_THRESHOLD_B,
            ScoutInternalParameterID.EXTREME_LEAKAGE_THRESHOLD_C,
            ScoutInternalParameterID.EXTREME_LEAKAGE_THRESHOLD_D
        };
        private static ScoutInternalParameterID[] extremePeriod =
        {
            ScoutInternalParameterID.EXTREME_LEAKAGE_PERIOD_A,
            ScoutInternalParameterID.EXTREME_LEAKAGE_PERIOD_B,
            ScoutInternalParameterID.EXTREME_LEAKAGE_PERIOD_C,
            ScoutInternalParameterID.EXTREME_LEAKAGE_PERIOD_D
        };
        /// <summary>
        /// Stays 0 until ReadLeakage or ReadBrokenPipe reads it. CheckLimitAndPeriod refuses to
        /// convert limits while it is 0, because the conversions divide by it.
        /// </summary>
        private byte _MeasurementStep;
        /// <summary>
        /// Residual leak threshold in pulses per measurement step, as stored on the device.
        /// </summary>
        private byte _LeakageLimit;
        private byte _LeakagePeriod;
        private bool _LeakageRead;
        /// <summary>
        /// Extreme leak threshold in pulses per measurement step. It is an int because values up to
        /// 0xffff are accepted, unlike the byte-sized residual threshold.
        /// </summary>
        private int _BrokenPipeLimit;
        private byte _BrokenPipePeriod;
        private bool _BrokenPipeRead;
        private ScoutExtendedOperationMode _ExtOperationMode;
        private bool _BackFlowRead;
        private bool _BackFlowEnabled;
        /// <summary>
        /// Set when the device returned the standard backflow thresholds (_BackFlowSimple) or the
        /// special ones (_BackFlowAdvanced). These flags choose which parameters WriteBackFlow
        /// writes and how ReadBackFlow shows events.
        /// </summary>
        private bool _BackFlowSimple;
        private bool _BackFlowAdvanced;
        /// <summary>
        /// Set whenever _ConfigStr is modified. Execute returns the new string only when this is
        /// true.
        /// </summary>
        public bool Changed;

        /// <summary>
        /// Releases the designer component container before the base form is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new SelmeVia.ComponentResourceManagerEx(typeof(DiConfigScout));
            this.tbAddress = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tbMeterType = new System.Windows.Forms.TextBox();
            this.buRead = new System.Windows.Forms.Button();
            this.buWrite = new System.Windows.Forms.Button();
            this.buClose = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.tcConfigure = new System.Windows.Forms.TabControl();
            this.tpGeneral = new System.Windows.Forms.TabPage();
            this.label4 = new System.Windows.Forms.Label();
            this.tbFabNo = new System.Windows.Forms.TextBox();
            this.laMeterID = new System.Windows.Forms.Label();
            this.tbMeterID = new System.Windows.Forms.TextBox();
            this.tpBasic = new System.Windows.Forms.TabPage();
            this.cbMeterType = new System.Windows.Forms.ComboBox();
            this.laMeterType = new System.Windows.Forms.Label();
            this.tbUnit = new System.Windows.Forms.TextBox();
            this.tbValue = new System.Windows.Forms.TextBox();
            this.laBattery = new System.Windows.Forms.Label();
            this.tbDateTime = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.cbPulseUnit = new System.Windows.Forms.ComboBox();
            this.cbPulseWeight = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.tpLogger = new System.Windows.Forms.TabPage();
            this.nudStartHour = new System.Windows.Forms.NumericUpDown();
            this.nudMultiplier = new System.Windows.Forms.NumericUpDown();
            this.cbLoggingPeriod = new System.Windows.Forms.ComboBox();
            this.laStartHour = new System.Windows.Forms.Label();
            this.laMultiplier = new System.Windows.Forms.Label();
            this.laLoggingPeriod = new System.Windows.Forms.Label();
            this.cbLoggingMode = new System.Windows.Forms.ComboBox();
            this.label21 = new System.Windows.Forms.Label();
            this.tbLogger = new System.Windows.Forms.TextBox();
            this.tpAlarms = new System.Windows.Forms.TabPage();
            this.tcAlarms = new System.Windows.Forms.TabControl();
            this.tpTampering = new System.Windows.Forms.TabPage();
            this.chbTamperingEnabled = new System.Windows.Forms.CheckBox();
            this.chbTamperingReset = new System.Windows.Forms.CheckBox();
            this.tbTamperingDate = new System.Windows.Forms.TextBox();
            this.chbTampering = new System.Windows.Forms.CheckBox();
            this.tpLeakage = new System.Windows.Forms.TabPage();
            this.chbLeakageEnabled = new System.Windows.Forms.CheckBox();
            this.label22 = new System.Windows.Forms.Label();
            this.chbLeakageReset = new System.Windows.Forms.CheckBox();
            this.laLeakageReset = new System.Windows.Forms.Label();
            this.laLeakagePeriodUnit = new System.Windows.Forms.Label();
            this.laLeakageLimitUnit = new System.Windows.Forms.Label();
            this.tbLeakagePeriod = new System.Windows.Forms.TextBox();
            this.laLeakagePeriod = new System.Windows.Forms.Label();
            this.tbLeakageLimit = new System.Windows.Forms.TextBox();
            this.laLeakageLimit = new System.Windows.Forms.Label();
            this.tbLeakageStop = new System.Windows.Forms.TextBox();
            this.laLeakageStop = new System.Windows.Forms.Label();
            this.tbLeakageStart = new System.Windows.Forms.TextBox();
            this.laLeakageStart = new System.Windows.Forms.Label();
            this.tpBrokenPipe = new System.Windows.Forms.TabPage();
            this.chbBrokenPipeEnabled = new System.Windows.Forms.CheckBox();
            this.label23 = new System.Windows.Forms.Label();
            this.chbBrokenPipeReset = new System.Windows.Forms.CheckBox();
            this.laBrokenPipeReset = new System.Windows.Forms.Label();
            this.laBrokenPipePeriodUnit = new System.Windows.Forms.Label();
            this.laBrokenPipeLimitUnit = new System.Windows.Forms.Label();
            this.tbBrokenPipePeriod = new System.Windows.Forms.TextBox();
            this.laBrokenPipePeriod = new System.Windows.Forms.Label();
            this.tbBrokenPipeLimit = new System.Windows.Forms.TextBox();
            this.laBrokenPipeLimit = new System.Windows.Forms.Label();
            this.tbBrokenPipeStop = new System.Windows.Forms.TextBox();
            this.laBrokenPipeStop = new System.Windows.Forms.Label();
            this.tbBrokenPipeStart = new System.Windows.Forms.TextBox();
            this.laBrokenPipeStart = new System.Windows.Forms.Label();
            this.tpBackFlow = new System.Windows.Forms.TabPage();
            this.chbBackFlowDetected = new System.Windows.Forms.CheckBox();
            this.laBackFlowEnabled = new System.Windows.Forms.Label();
            this.chbBackFlowEnabled = new System.Windows.Forms.CheckBox();
            this.laBackFlowReset = new System.Windows.Forms.Label();
            this.chbBackFlowReset = new System.Windows.Forms.CheckBox();
            this.fgBackFlow = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.laBackFlowDetected = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.tcConfigure.SuspendLayout();
            this.tpGeneral.SuspendLayout();
            this.tpBasic.SuspendLayout();
            this.tpLogger.SuspendLayout();
            this.tpAlarms.SuspendLayout();
            this.tcAlarms.SuspendLayout();
            this.tpTampering.SuspendLayout();
            this.tpLeakage.SuspendLayout();
            this.tpBrokenPipe.SuspendLayout();
            this.tpBackFlow.SuspendLayout();
            this.SuspendLayout();
            // 
            // tbAddress
            // 
            resources.ApplyResources(this.tbAddress, "tbAddress");
            this.tbAddress.Name = "tbAddress";
            this.tbAddress.ReadOnly = true;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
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
            this.tcConfigure.Controls.Add(this.tpBasic);
            this.tcConfigure.Controls.Add(this.tpLogger);
            this.tcConfigure.Controls.Add(this.tpAlarms);
            resources.ApplyResources(this.tcConfigure, "tcConfigure");
            this.tcConfigure.Name = "tcConfigure";
            this.tcConfigure.SelectedIndex = 0;
            this.tcConfigure.SelectedIndexChanged += new System.EventHandler(this.tcConfigure_SelectedIndexChanged);
            // 
            // tpGeneral
            // 
            this.tpGeneral.Controls.Add(this.label4);
            this.tpGeneral.Controls.Add(this.tbFabNo);
            this.tpGeneral.Controls.Add(this.laMeterID);
            this.tpGeneral.Controls.Add(this.tbMeterID);
            resources.ApplyResources(this.tpGeneral, "tpGeneral");
            this.tpGeneral.Name = "tpGeneral";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // tbFabNo
            // 
            resources.ApplyResources(this.tbFabNo, "tbFabNo");
            this.tbFabNo.Name = "tbFabNo";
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
            // tpBasic
            // 
            this.tpBasic.Controls.Add(this.cbMeterType);
            this.tpBasic.Controls.Add(this.laMeterType);
            this.tpBasic.Controls.Add(this.tbUnit);
            this.tpBasic.Controls.Add(this.tbValue);
            this.tpBasic.Controls.Add(this.laBattery);
            this.tpBasic.Controls.Add(this.tbDateTime);
            this.tpBasic.Controls.Add(this.label7);
            this.tpBasic.Controls.Add(this.label6);
            this.tpBasic.Controls.Add(this.cbPulseUnit);
            this.tpBasic.Controls.Add(this.cbPulseWeight);
            this.tpBasic.Controls.Add(this.label5);
            this.tpBasic.Controls.Add(this.label1);
            resources.ApplyResources(this.tpBasic, "tpBasic");
            this.tpBasic.Name = "tpBasic";
            // 
            // cbMeterType
            // 
            resources.ApplyResources(this.cbMeterType, "cbMeterType");
            this.cbMeterType.Name = "cbMeterType";
            this.cbMeterType.SelectedIndexChanged += new System.EventHandler(this.cbMeterType_SelectedIndexChanged);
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
            this.tbValue.TextChanged += new System.EventHandler(this.tbValue_TextChanged);
            // 
            // laBattery
            // 
            resources.ApplyResources(this.laBattery, "laBattery");
            this.laBattery.Name = "laBattery";
            // 
            // tbDateTime
            // 
            resources.ApplyResources(this.tbDateTime, "tbDateTime");
            this.tbDateTime.Name = "tbDateTime";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // cbPulseUnit
            // 
            this.cbPulseUnit.Items.Add(resources.GetString("cbPulseUnit.Items"));
            this.cbPulseUnit.Items.Add(resources.GetString("cbPulseUnit.Items1"));
            this.cbPulseUnit.Items.Add(resources.GetString("cbPulseUnit.Items2"));
            this.cbPulseUnit.Items.Add(resources.GetString("cbPulseUnit.Items3"));
            this.cbPulseUnit.Items.Add(resources.GetString("cbPulseUnit.Items4"));
            this.cbPulseUnit.Items.Add(resources.GetString("cbPulseUnit.Items5"));
            resources.ApplyResources(this.cbPulseUnit, "cbPulseUnit");
            this.cbPulseUnit.Name = "cbPulseUnit";
            this.cbPulseUnit.SelectedIndexChanged += new System.EventHandler(this.cbPulseUnit_SelectedIndexChanged);
            // 
            // cbPulseWeight
            // 
            this.cbPulseWeight.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            resources.ApplyResources(this.cbPulseWeight, "cbPulseWeight");
            this.cbPulseWeight.Name = "cbPulseWeight";
            this.cbPulseWeight.SelectedIndexChanged += new System.EventHandler(this.cbPulseValue_SelectedIndexChanged);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // tpLogger
            // 
            this.tpLogger.Controls.Add(this.nudStartHour);
            this.tpLogger.Controls.Add(this.nudMultiplier);
            this.tpLogger.Controls.Add(this.cbLoggingPeriod);
            this.tpLogger.Controls.Add(this.laStartHour);
            this.tpLogger.Controls.Add(this.laMultiplier);
            this.tpLogger.Controls.Add(this.laLoggingPeriod);
            this.tpLogger.Controls.Add(this.cbLoggingMode);
            this.tpLogger.Controls.Add(this.label21);
            this.tpLogger.Controls.Add(this.tbLogger);
            resources.ApplyResources(this.tpLogger, "tpLogger");
            this.tpLogger.Name = "tpLogger";
            // 
            // nudStartHour
            // 
            resources.ApplyResources(this.nudStartHour, "nudStartHour");
            this.nudStartHour.Maximum = new decimal(new int[] {
            23,
            0,
            0,
            0});
            this.nudStartHour.Name = "nudStartHour";
            // 
            // nudMultiplier
            // 
            resources.ApplyResources(this.nudMultiplier, "nudMultiplier");
            this.nudMultiplier.Maximum = new decimal(new int[] {
            63,
            0,
            0,
            0});
            this.nudMultiplier.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudMultiplier.Name = "nudMultiplier";
            this.nudMultiplier.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // cbLoggingPeriod
            // 
            this.cbLoggingPeriod.Items.Add(resources.GetString("cbLoggingPeriod.Items"));
            this.cbLoggingPeriod.Items.Add(resources.GetString("cbLoggingPeriod.Items1"));
            this.cbLoggingPeriod.Items.Add(resources.GetString("cbLoggingPeriod.Items2"));
            this.cbLoggingPeriod.Items.Add(resources.GetString("cbLoggingPeriod.Items3"));
            this.cbLoggingPeriod.Items.Add(resources.GetString("cbLoggingPeriod.Items4"));
            this.cbLoggingPeriod.Items.Add(resources.GetString("cbLoggingPeriod.Items5"));
            this.cbLoggingPeriod.Items.Add(resources.GetString("cbLoggingPeriod.Items6"));
            resources.ApplyResources(this.cbLoggingPeriod, "cbLoggingPeriod");
            this.cbLoggingPeriod.Name = "cbLoggingPeriod";
            // 
            // laStartHour
            // 
            resources.ApplyResources(this.laStartHour, "laStartHour");
            this.laStartHour.Name = "laStartHour";
            // 
            // laMultiplier
            // 
            resources.ApplyResources(this.laMultiplier, "laMultiplier");
            this.laMultiplier.Name = "laMultiplier";
            // 
            // laLoggingPeriod
            // 
            resources.ApplyResources(this.laLoggingPeriod, "laLoggingPeriod");
            this.laLoggingPeriod.Name = "laLoggingPeriod";
            // 
            // cbLoggingMode
            // 
            this.cbLoggingMode.Items.Add(resources.GetString("cbLoggingMode.Items"));
            this.cbLoggingMode.Items.Add(resources.GetString("cbLoggingMode.Items1"));
            this.cbLoggingMode.Items.Add(resources.GetString("cbLoggingMode.Items2"));
            this.cbLoggingMode.Items.Add(resources.GetString("cbLoggingMode.Items3"));
            resources.ApplyResources(this.cbLoggingMode, "cbLoggingMode");
            this.cbLoggingMode.Name = "cbLoggingMode";
            this.cbLoggingMode.SelectedIndexChanged += new System.EventHandler(this.cbLoggingMode_SelectedIndexChanged);
            // 
            // label21
            // 
            resources.ApplyResources(this.label21, "label21");
            this.label21.Name = "label21";
            // 
            // tbLogger
            // 
            resources.ApplyResources(this.tbLogger, "tbLogger");
            this.tbLogger.Name = "tbLogger";
            // 
            // tpAlarms
            // 
            this.tpAlarms.Controls.Add(this.tcAlarms);
            resources.ApplyResources(this.tpAlarms, "tpAlarms");
            this.tpAlarms.Name = "tpAlarms";
            // 
            // tcAlarms
            // 
            this.tcAlarms.Controls.Add(this.tpTampering);
            this.tcAlarms.Controls.Add(this.tpLeakage);
            this.tcAlarms.Controls.Add(this.tpBrokenPipe);
            this.tcAlarms.Controls.Add(this.tpBackFlow);
            resources.ApplyResources(this.tcAlarms, "tcAlarms");
            this.tcAlarms.Name = "tcAlarms";
            this.tcAlarms.SelectedIndex = 0;
            this.tcAlarms.SelectedIndexChanged += new System.EventHandler(this.tcAlarms_SelectedIndexChanged);
            // 
            // tpTampering
            // 
            this.tpTampering.Controls.Add(this.chbTamperingEnabled);
            this.tpTampering.Controls.Add(this.chbTamperingReset);
            this.tpTampering.Controls.Add(this.tbTamperingDate);
            this.tpTampering.Controls.Add(this.chbTampering);
            resources.ApplyResources(this.tpTampering, "tpTampering");
            this.tpTampering.Name = "tpTampering";
            // 
            // chbTamperingEnabled
            // 
            resources.ApplyResources(this.chbTamperingEnabled, "chbTamperingEnabled");
            this.chbTamperingEnabled.Name = "chbTamperingEnabled";
            this.chbTamperingEnabled.CheckStateChanged += new System.EventHandler(this.chbTamperingEnabled_CheckStateChanged);
            // 
            // chbTamperingReset
            // 
            resources.ApplyResources(this.chbTamperingReset, "chbTamperingReset");
            this.chbTamperingReset.Name = "chbTamperingReset";
            // 
            // tbTamperingDate
            // 
            resources.ApplyResources(this.tbTamperingDate, "tbTamperingDate");
            this.tbTamperingDate.Name = "tbTamperingDate";
            this.tbTamperingDate.ReadOnly = true;
            this.tbTamperingDate.TabStop = false;
            // 
            // chbTampering
            // 
            this.chbTampering.AutoCheck = false;
            resources.ApplyResources(this.chbTampering, "chbTampering");
            this.chbTampering.Name = "chbTampering";
            this.chbTampering.TabStop = false;
            // 
            // tpLeakage
            // 
            this.tpLeakage.Controls.Add(this.chbLeakageEnabled);
            this.tpLeakage.Controls.Add(this.label22);
            this.tpLeakage.Controls.Add(this.chbLeakageReset);
            this.tpLeakage.Controls.Add(this.laLeakageReset);
            this.tpLeakage.Controls.Add(this.laLeakagePeriodUnit);
            this.tpLeakage.Controls.Add(this.laLeakageLimitUnit);
            this.tpLeakage.Controls.Add(this.tbLeakagePeriod);
            this.tpLeakage.Controls.Add(this.laLeakagePeriod);
            this.tpLeakage.Controls.Add(this.tbLeakageLimit);
            this.tpLeakage.Controls.Add(this.laLeakageLimit);
            this.tpLeakage.Controls.Add(this.tbLeakageStop);
            this.tpLeakage.Controls.Add(this.laLeakageStop);
            this.tpLeakage.Controls.Add(this.tbLeakageStart);
            this.tpLeakage.Controls.Add(this.laLeakageStart);
            resources.ApplyResources(this.tpLeakage, "tpLeakage");
            this.tpLeakage.Name = "tpLeakage";
            // 
            // chbLeakageEnabled
            // 
            resources.ApplyResources(this.chbLeakageEnabled, "chbLeakageEnabled");
            this.chbLeakageEnabled.Name = "chbLeakageEnabled";
            this.chbLeakageEnabled.CheckStateChanged += new System.EventHandler(this.chbLeakageEnabled_CheckStateChanged);
            // 
            // label22
            // 
            resources.ApplyResources(this.label22, "label22");
            this.label22.Name = "label22";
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
            // laLeakagePeriodUnit
            // 
            resources.ApplyResources(this.laLeakagePeriodUnit, "laLeakagePeriodUnit");
            this.laLeakagePeriodUnit.Name = "laLeakagePeriodUnit";
            // 
            // laLeakageLimitUnit
            // 
            resources.ApplyResources(this.laLeakageLimitUnit, "laLeakageLimitUnit");
            this.laLeakageLimitUnit.Name = "laLeakageLimitUnit";
            // 
            // tbLeakagePeriod
            // 
            resources.ApplyResources(this.tbLeakagePeriod, "tbLeakagePeriod");
            this.tbLeakagePeriod.Name = "tbLeakagePeriod";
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
            // tbLeakageStop
            // 
            resources.ApplyResources(this.tbLeakageStop, "tbLeakageStop");
            this.tbLeakageStop.Name = "tbLeakageStop";
            this.tbLeakageStop.ReadOnly = true;
            this.tbLeakageStop.TabStop = false;
            // 
            // laLeakageStop
            // 
            resources.ApplyResources(this.laLeakageStop, "laLeakageStop");
            this.laLeakageStop.Name = "laLeakageStop";
            // 
            // tbLeakageStart
            // 
            resources.ApplyResources(this.tbLeakageStart, "tbLeakageStart");
            this.tbLeakageStart.Name = "tbLeakageStart";
            this.tbLeakageStart.ReadOnly = true;
            this.tbLeakageStart.TabStop = false;
            // 
            // laLeakageStart
            // 
            resources.ApplyResources(this.laLeakageStart, "laLeakageStart");
            this.laLeakageStart.Name = "laLeakageStart";
            // 
            // tpBrokenPipe
            // 
            this.tpBrokenPipe.Controls.Add(this.chbBrokenPipeEnabled);
            this.tpBrokenPipe.Controls.Add(this.label23);
            this.tpBrokenPipe.Controls.Add(this.chbBrokenPipeReset);
            this.tpBrokenPipe.Controls.Add(this.laBrokenPipeReset);
            this.tpBrokenPipe.Controls.Add(this.laBrokenPipePeriodUnit);
            this.tpBrokenPipe.Controls.Add(this.laBrokenPipeLimitUnit);
            this.tpBrokenPipe.Controls.Add(this.tbBrokenPipePeriod);
            this.tpBrokenPipe.Controls.Add(this.laBrokenPipePeriod);
            this.tpBrokenPipe.Controls.Add(this.tbBrokenPipeLimit);
            this.tpBrokenPipe.Controls.Add(this.laBrokenPipeLimit);
            this.tpBrokenPipe.Controls.Add(this.tbBrokenPipeStop);
            this.tpBrokenPipe.Controls.Add(this.laBrokenPipeStop);
            this.tpBrokenPipe.Controls.Add(this.tbBrokenPipeStart);
            this.tpBrokenPipe.Controls.Add(this.laBrokenPipeStart);
            resources.ApplyResources(this.tpBrokenPipe, "tpBrokenPipe");
            this.tpBrokenPipe.Name = "tpBrokenPipe";
            // 
            // chbBrokenPipeEnabled
            // 
            resources.ApplyResources(this.chbBrokenPipeEnabled, "chbBrokenPipeEnabled");
            this.chbBrokenPipeEnabled.Name = "chbBrokenPipeEnabled";
            this.chbBrokenPipeEnabled.CheckStateChanged += new System.EventHandler(this.chbBrokenPipeEnabled_CheckStateChanged);
            // 
            // label23
            // 
            resources.ApplyResources(this.label23, "label23");
            this.label23.Name = "label23";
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
            // laBrokenPipePeriodUnit
            // 
            resources.ApplyResources(this.laBrokenPipePeriodUnit, "laBrokenPipePeriodUnit");
            this.laBrokenPipePeriodUnit.Name = "laBrokenPipePeriodUnit";
            // 
            // laBrokenPipeLimitUnit
            // 
            resources.ApplyResources(this.laBrokenPipeLimitUnit, "laBrokenPipeLimitUnit");
            this.laBrokenPipeLimitUnit.Name = "laBrokenPipeLimitUnit";
            // 
            // tbBrokenPipePeriod
            // 
            resources.ApplyResources(this.tbBrokenPipePeriod, "tbBrokenPipePeriod");
            this.tbBrokenPipePeriod.Name = "tbBrokenPipePeriod";
            // 
            // laBrokenPipePeriod
            // 
            resources.ApplyResources(this.laBrokenPipePeriod, "laBrokenPipePeriod");
            this.laBrokenPipePeriod.Name = "laBrokenPipePeriod";
            // 
            // tbBrokenPipeLimit
            // 
            resources.ApplyResources(this.tbBrokenPipeLimit, "tbBrokenPipeLimit");
            this.tbBrokenPipeLimit.Name = "tbBrokenPipeLimit";
            // 
            // laBrokenPipeLimit
            // 
            resources.ApplyResources(this.laBrokenPipeLimit, "laBrokenPipeLimit");
            this.laBrokenPipeLimit.Name = "laBrokenPipeLimit";
            // 
            // tbBrokenPipeStop
            // 
            resources.ApplyResources(this.tbBrokenPipeStop, "tbBrokenPipeStop");
            this.tbBrokenPipeStop.Name = "tbBrokenPipeStop";
            this.tbBrokenPipeStop.ReadOnly = true;
            this.tbBrokenPipeStop.TabStop = false;
            // 
            // laBrokenPipeStop
            // 
            resources.ApplyResources(this.laBrokenPipeStop, "laBrokenPipeStop");
            this.laBrokenPipeStop.Name = "laBrokenPipeStop";
            // 
            // tbBrokenPipeStart
            // 
            resources.ApplyResources(this.tbBrokenPipeStart, "tbBrokenPipeStart");
            this.tbBrokenPipeStart.Name = "tbBrokenPipeStart";
            this.tbBrokenPipeStart.ReadOnly = true;
            this.tbBrokenPipeStart.TabStop = false;
            // 
            // laBrokenPipeStart
            // 
            resources.ApplyResources(this.laBrokenPipeStart, "laBrokenPipeStart");
            this.laBrokenPipeStart.Name = "laBrokenPipeStart";
            // 
            // tpBackFlow
            // 
            this.tpBackFlow.Controls.Add(this.chbBackFlowDetected);
            this.tpBackFlow.Controls.Add(this.laBackFlowEnabled);
            this.tpBackFlow.Controls.Add(this.chbBackFlowEnabled);
            this.tpBackFlow.Controls.Add(this.laBackFlowReset);
            this.tpBackFlow.Controls.Add(this.chbBackFlowReset);
            this.tpBackFlow.Controls.Add(this.fgBackFlow);
            this.tpBackFlow.Controls.Add(this.laBackFlowDetected);
            resources.ApplyResources(this.tpBackFlow, "tpBackFlow");
            this.tpBackFlow.Name = "tpBackFlow";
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
            this.chbBackFlowEnabled.CheckStateChanged += new System.EventHandler(this.chbBackFlowEnabled_CheckStateChanged);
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
            // fgBackFlow
            // 
            this.fgBackFlow.AllowEditing = false;
            resources.ApplyResources(this.fgBackFlow, "fgBackFlow");
            this.fgBackFlow.Name = "fgBackFlow";
            this.fgBackFlow.Rows.Count = 1;
            this.fgBackFlow.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.fgBackFlow.StyleInfo = resources.GetString("fgBackFlow.StyleInfo");
            // 
            // laBackFlowDetected
            // 
            resources.ApplyResources(this.laBackFlowDetected, "laBackFlowDetected");
            this.laBackFlowDetected.Name = "laBackFlowDetected";
            // 
            // DiConfigScout
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.buClose);
            this.Controls.Add(this.buWrite);
            this.Controls.Add(this.buRead);
            this.Controls.Add(this.tbMeterType);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.tbAddress);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DiConfigScout";
            this.Load += new System.EventHandler(this.DiConfigScout_Load);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.DiConfigScout_Closing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DiConfigScout_KeyDown);
            this.panel1.ResumeLayout(false);
            this.tcConfigure.ResumeLayout(false);
            this.tpGeneral.ResumeLayout(false);
            this.tpBasic.ResumeLayout(false);
            this.tpLogger.ResumeLayout(false);
            this.tpAlarms.ResumeLayout(false);
            this.tcAlarms.ResumeLayout(false);
            this.tpTampering.ResumeLayout(false);
            this.tpLeakage.ResumeLayout(false);
            this.tpBrokenPipe.ResumeLayout(false);
            this.tpBackFlow.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        #region Resources
        /// <summary>
        /// Localized texts for messages, captions and list entries. Each property reads the
        /// Resources class on every access.
        /// </summary>
        private static string rsReadingMeterID { get { return Resources.DiConfigScout_ReadingMeterID; } }
        private static string rsReadingFabNo { get { return Resources.DiConfigScout_ReadingFabNo; } }
        private static string rsReadingIndex { get { return Resources.DiConfigScout_ReadingIndex; } }
        private static string rsReadingUnit { get { return Resources.DiConfigScout_ReadingUnit; } }
        private static string rsReadingDateTime { get { return Resources.DiConfigScout_ReadingDateTime; } }
        private static string rsReadingLogger { get { return Resources.DiConfigScout_ReadingLogger; } }
        private static string rsReadingLoggerMode { get { return Resources.DiConfigScout_ReadingLoggerMode; } }
        private static string rsReadingLoggerSts { get { return Resources.DiConfigScout_ReadingLoggerSts; } }
        private static string rsReadingEventSts { get { return Resources.DiConfigScout_ReadingEventSts; } }
        private static string rsReadingLeakage { get { return Resources.DiConfigScout_ReadingLeakage; } }
        private static string rsReadingBrokenPipe { get { return Resources.DiConfigScout_ReadingBrokenPipe; } }
        private static string rsReadingBackFlow { get { return Resources.DiConfigScout_ReadingReadingBackFlow; } }
        private static string rsWritingMeterID { get { return Resources.DiConfigScout_WritingMeterID; } }
        private static string rsWritingFabNo { get { return Resources.DiConfigScout_WritingFabNo; } }
        private static string rsWritingIndex { get { return Resources.DiConfigScout_WritingIndex; } }
        private static string rsWritingUnit { get { return Resources.DiConfigScout_WritingUnit; } }
        private static string rsWritingDateTime { get { return Resources.DiConfigScout_WritingDateTime; } }
        private static string rsWritingLoggerSts { get { return Resources.DiConfigScout_WritingLoggerSts; } }
        private static string rsWritingEventSts { get { return Resources.DiConfigScout_WritingEventSts; } }
        private static string rsWritingLeakage { get { return Resources.DiConfigScout_WritingLeakage; } }
        private static string rsWritingBrokenPipe { get { return Resources.DiConfigScout_WritingBrokenPipe; } }
        private static string rsWriteFailed { get { return Resources.DiConfigScout_WriteFailed; } }
        private static string rsEmptyMeterID { get { return Resources.DiConfigScout_EmptyMeterID; } }
        private static string rsEmptyFabNo { get { return Resources.DiConfigScout_EmptyFabNo; } }
        private static string rsBatteryLow { get { return Resources.DiConfigScout_BatteryLow; } }
        private static string rsBatteryOK { get { return Resources.DiConfigScout_BatteryOK; } }
        private static string rsUnsupPulseWeight { get { return Resources.DiConfigScout_UnsupPulseWeight; } }
        private static string rsInvalidValue { get { return Resources.DiConfigScout_InvalidValue; } }
        private static string rsInvalidDate { get { return Resources.DiConfigScout_InvalidDate; } }
        private static string rsNoLeakageDetails { get { return Resources.DiConfigScout_NoLeakageDetails; } }
        private static string rsInvalidLimit { get { return Resources.DiConfigScout_InvalidLimit; } }
        private static string rsInvalidPeriod { get { return Resources.DiConfigScout_InvalidPeriod; } }
        private static string rsDetected { get { return Resources.DiConfigScout_Detected; } }
        private static string rsNotDetected { get { return Resources.DiConfigScout_NotDetected; } }
        private static string rsDetectionDate { get { return Resources.DiConfigScout_DetectionDate; } }
        private static string rsMonthOfDetection { get { return Resources.DiConfigScout_MonthOfDetection; } }
        private static string rsEndDate { get { return Resources.DiConfigScout_EndDate; } }
        private static string rsVolume { get { return Resources.DiConfigScout_Volume; } }
        private static string rsDetectionDuration { get { return Resources.DiConfigScout_DetectionDuration; } }
        private static string rsBackFlowDuration { get { return Resources.DiConfigScout_BackFlowDuration; } }
        private static string rsFlowRate { get { return Resources.DiConfigScout_FlowRate; } }
        private static string rsMeterIDChanged { get { return Resources.DiConfigScout_MeterIDChanged; } }
        private static string rsUnitChanged { get { return Resources.DiConfigScout_UnitChanged; } }
        private static string rsWarning { get { return Resources.DiConfigScout_Warning; } }
        private static string rsTimeStep { get { return Resources.DiConfigScout_TimeStep; } }
        private static string rsDayOfWeek { get { return Resources.DiConfigScout_DayOfWeek; } }
        private static string rsDayOfMonth { get { return Resources.DiConfigScout_DayOfMonth; } }
        private static string rsSunday { get { return Resources.DiConfigScout_Sunday; } }
        private static string rsMonday { get { return Resources.DiConfigScout_Monday; } }
        private static string rsTuesday { get { return Resources.DiConfigScout_Tuesday; } }
        private static string rsWednesday { get { return Resources.DiConfigScout_Wednesday; } }
        private static string rsThursday { get { return Resources.DiConfigScout_Thursday; } }
        private static string rsFriday { get { return Resources.DiConfigScout_Friday; } }
        private static string rsSaturday { get { return Resources.DiConfigScout_Saturday; } }
        private static string rsScoutSConfirmWeight { get { return Resources.DiConfigScout_ConfirmScoutSPulseWeight; } }
        private static string rsInvalidDateValue { get { return Resources.DiConfigScout_InvalidDateValue; } }
        private static string rsInput { get { return Resources.ReadingResultScout_Input; } }
        private static string rsUnkPulseWeight { get { return Resources.ReadingResultScout_UnkPulseWeight; } }
        #endregion

        #region Construction
        /// <summary>
        /// Shows the dialog for the configuration string and returns true, with configstr replaced,
        /// only when the dialog changed the configuration. Protocol and communication errors raised
        /// while filling the form are shown in an error box, and the method then returns false.
        /// </summary>
        public static bool Execute(ref string configstr)
        {
            DiConfigScout form = null;
            try
            {
                ConfigStr cs = new ConfigStr(configstr);
                // The indexer returns null when the configuration has no Type entry, and the
                // ordinary dialog is used in that case.
                object tmp = cs["Type"];
                if (tmp != null && Int16.Parse((string)tmp) == 916)
                {
                    // Type 916 is handled by another dialog. Its result is not used, and this
                    // method then returns false.
                    DiConfigScoutMB.Execute(ref configstr);
                }
                else
                {
                    form = new DiConfigScout();
                    form.fillValues(cs);
                    SelmeVia.UIUtils.ShowDialog(form);
                    // The dialog has been closed here. Changed reflects every successful write and
                    // every device read that differed from the configuration.
                    if (form.Changed)
                    {
                        // getValues must run before Dispose, since it reads the form's _ConfigStr.
                        configstr = form.getValues();
                        form.Dispose();
                        return true;
                    }
                }
            }
            catch (ScoutException ex)
            {
                SelmeVia.UIUtils.ErrorBox(ex.Message);
            }
            catch (SelmeVia.Communication.ComException ex)
            {
                SelmeVia.UIUtils.ErrorBox(ex.Message);
            }
            // Reached when nothing changed or an exception was caught, so the form is disposed on
            // every path that created it.
            if (form != null)
                form.Dispose();
            return false;
        }

        /// <summary>
        /// Builds the controls, lists the known meter types and wires the protocol callbacks to the
        /// progress form. On the PocketPC platform it also stretches the controls to the tab
        /// widths.
        /// </summary>
        public DiConfigScout()
        {
            int i;

            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // The wait cursor stays until DiConfigScout_Load resets it, which covers list filling
            // and fillValues.
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            foreach (short m in SelmeVia.MeterType.GetGeneralList())
            {
                cbMeterType.Items.Add(SelmeVia.MeterType.GetName(m));
            }
            // Only the pulse weight box keeps the editable DropDown style, so any weight can be
            // typed. Unit and logger lists can only be picked.
            cbPulseUnit.DropDownStyle = ComboBoxStyle.DropDownList;
            cbLoggingMode.DropDownStyle = ComboBoxStyle.DropDownList;
            cbLoggingPeriod.DropDownStyle = ComboBoxStyle.DropDownList;

            _CounterInfo = new ScoutCounterInfo();
            _Protocol = DataManager.Instance.ProtocolScout;
            fgBackFlow.Styles.Normal.Border.Color = SystemColors.ControlDark;

            // The protocol object is shared through DataManager.Instance, so these callbacks point
            // at this form until DiConfigScout_Closing sets them to null.
            _Protocol.ShowProtocolAction = new SelmeVia.Communication.ShowStrProc(ShowProtocolAction);
            _Protocol.ShowActionState = new VelleriaProtocolScout.ActionStateHandler(UpdateActionState);
            _Protocol.ShowProgress = new VelleriaProtocolScout.ProgresHandler(UpdateProgress);
            FoProgress.ClearResult();

            // On the PocketPC platform the designer layout is widened to the client area: each
            // width is the client width minus the control's left edge and a right margin equal to
            // a left margin.
            if (SelmeVia.MobileDevicePlatform.Type == SelmeVia.MobileDevicePlatformType.PocketPC)
            {
                Menu = new MainMenu();
                tbMeterID.Width = tpGeneral.ClientSize.Width - tbMeterID.Left - laMeterID.Left;
                tbFabNo.Width = tbMeterID.Width;
                cbMeterType.Width = tpBasic.ClientSize.Width - 2 * cbMeterType.Left;
                cbPulseUnit.Width = tpBasic.ClientSize.Width - cbPulseUnit.Left - cbMeterType.Left;
                tbUnit.Width = tpBasic.ClientSize.Width - tbUnit.Left - cbMeterType.Left;
                tbDateTime.Width = cbPulseUnit.Width;
                // i first holds the old left of nudStartHour and then the distance it moved, so
                // the start-hour and multiplier labels and boxes shift by the same amount and
                // cbLoggingPeriod grows by it.
                i = nudStartHour.Left;
                cbLoggingMode.Width = tpLogger.ClientSize.Width - cbLoggingMode.Left - cbLoggingPeriod.Left;
                nudStartHour.Left = cbLoggingMode.Right - nudStartHour.Width;
                i = nudStartHour.Left - i;
                laStartHour.Left += i;
                nudStartHour.Height = cbLoggingPeriod.Height;
                laMultiplier.Left += i;
                nudMultiplier.Left += i;
                nudMultiplier.Height = cbLoggingPeriod.Height;
                cbLoggingPeriod.Width += i;
                tbLogger.Top = cbLoggingPeriod.Bottom + tbLogger.Left;
                tbLogger.Width = tpLogger.ClientSize.Width - 2 * tbLogger.Left;
                tbLogger.Height = tpLogger.ClientSize.Height - tbLogger.Top - tbLogger.Left;

                // A left margin of 2 units, scaled for the current DPI, shared by the three
                // tampering checkboxes.
                chbTamperingEnabled.Left = SelmeVia.UIUtils.ScaleSize(2, CurrentAutoScaleDimensions.Width);
                chbTampering.Left = chbTamperingEnabled.Left;
                chbTamperingReset.Left = chbTamperingEnabled.Left;
                tbTamperingDate.Width = tpTampering.ClientSize.Width - tbTamperingDate.Left - chbTamperingEnabled.Left;

                tbLeakageStart.Width = tpLeakage.ClientSize.Width - tbLeakageStart.Left - laLeakageStart.Left;
                tbLeakageStop.Width = tbLeakageStart.Width;
                laLeakageReset.Top = tpLeakage.ClientSize.Height - laLeakageReset.Height - SelmeVia.UIUtils.ScaleSize(3, CurrentAutoScaleDimensions.Height);
                chbLeakageReset.Top = tpLeakage.ClientSize.Height - chbLeakageReset.Height - SelmeVia.UIUtils.ScaleSize(3, CurrentAutoScaleDimensions.Height);

                tbBrokenPipeStart.Width = tpBrokenPipe.ClientSize.Width - tbBrokenPipeStart.Left - laBrokenPipeStart.Left;
                tbBrokenPipeStop.Width = tbBrokenPipeStart.Width;
                laBrokenPipeReset.Top = tpBrokenPipe.ClientSize.Height - laBrokenPipeReset.Height - SelmeVia.UIUtils.ScaleSize(3, CurrentAutoScaleDimensions.Height);
                chbBrokenPipeReset.Top = tpBrokenPipe.ClientSize.Height - chbBrokenPipeReset.Height - SelmeVia.UIUtils.ScaleSize(3, CurrentAutoScaleDimensions.Height);

                fgBackFlow.Width = tpBackFlow.ClientSize.Width;
                fgBackFlow.Height = tpBackFlow.ClientSize.Height - fgBackFlow.Top;

            }
        }
        #endregion

        #region Events
        /// <summary>
        /// Before closing, asks for confirmation if the meter ID, fabrication number, pulse weight
        /// or unit on screen differ from the cached values. If the user declines, closing is
        /// cancelled and the tab that holds the unsaved change is selected.
        /// </summary>
        private void DiConfigScout_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // _MeterID and _FabNo are stored trimmed, so the text is trimmed before comparing. A
            // mere change of whitespace is not reported.
            if (tbMeterID.Text.Trim() != _MeterID || tbFabNo.Text.Trim() != _FabNo)
            {
                if (SelmeVia.UIUtils.YesNoBox(this, rsMeterIDChanged, DialogResult.Yes) != DialogResult.Yes)
                {
                    tcConfigure.SelectedIndex = tcConfigure.TabPages.IndexOf(tpGeneral);
                    e.Cancel = true;
                    return;
                }
            }

            double pulseWeight;

            // A weight text that does not parse skips this check, so an invalid weight never
            // blocks closing.
            if (SelmeVia.Utils.TryParse(cbPulseWeight.Text, out pulseWeight))
            {
                if (pulseWeight != _CounterInfo.PulseWeight || cbPulseUnit.Text != _CounterInfo.PulseUnit)
                {
                    if (SelmeVia.UIUtils.YesNoBox(this, rsUnitChanged, DialogResult.Yes) != DialogResult.Yes)
                    {
                        tcConfigure.SelectedIndex = tcConfigure.TabPages.IndexOf(tpBasic);
                        e.Cancel = true;
                        return;
                    }
                }
            }
            // Detaches the shared protocol from this form. This runs only when closing was not
            // cancelled above.
            _Protocol.ShowProtocolAction = null;
            _Protocol.ShowActionState = null;
            _Protocol.ShowProgress = null;
        }

        /// <summary>
        /// Fills the controls with the meter configuration values.
        /// </summary>
        private void fillValues(ConfigStr aConfigStr)
        {
            Int32 pos;

            _ConfigStr = aConfigStr;
            _Input = ScoutModuleInputID.In1;
            // The address shown is the ScAdd entry, followed by '-' and the input when an Input
            // entry is present. With no Input entry, input In1 is used.
            string s = _ConfigStr["ScAdd"];
            _Address = new ScoutAddress(s);
            string input = _ConfigStr["Input"];
            if (input != null && input != "")
            {
                s += '-' + input;
                _Input = ScoutModuleInputID.Parse(input);
            }
            tbAddress.Text = s;

            // Int16.Parse throws when Type is missing or not a number, and that exception is not
            // among those Execute catches.
            _MeterType = Int16.Parse(_ConfigStr["Type"]);
            tbMeterType.Text = SelmeVia.MeterType.GetName(_MeterType);

            ReadMeterIDFabNoFromConfig();

            // For these four device types the meter type is always Other and the combo box is
            // disabled, whatever the configuration says.
            bool fixedMeterType = _MeterType == 917 || _MeterType == 921 || _MeterType == 913 || _MeterType == 914;
            if (fixedMeterType)
                _CounterInfo.MeterType = SelmeVia.MeterType.Other;
            else if (!SelmeVia.Utils.TryParse(_ConfigStr["MeterType"], out _CounterInfo.MeterType))
                _CounterInfo.MeterType = SelmeVia.MeterType.Other;
            s = SelmeVia.MeterType.GetName(_CounterInfo.MeterType);
            pos = cbMeterType.Items.IndexOf(s);
            // A meter type that is not in the general list is added to the combo box when it has a
            // counter. A counter of 0 falls back to the Other entry instead.
            if (pos == -1)
            {
                string man;
                SelmeVia.MeterType.GetManufacturerAndCounter(_CounterInfo.MeterType, out man, out _CounterInfo.Counter);
                if (_CounterInfo.Counter == 0)
                    pos = cbMeterType.Items.IndexOf(SelmeVia.MeterType.GetName(SelmeVia.MeterType.Other));
                else
                    pos = cbMeterType.Items.Add(s);
            }
            // Setting the index raises cbMeterType_SelectedIndexChanged when the index actually
            // changes, which sets _DefUnit and refills the unit list.
            cbMeterType.SelectedIndex = pos;
            cbMeterType.Enabled = !fixedMeterType;

            // The weight is stored with invariant culture (see WriteBasic). Missing or unparseable
            // text gives a weight of 1.
            if (!SelmeVia.Utils.TryParseInvariant(_ConfigStr["Weight"], out _CounterInfo.PulseWeight))
                _CounterInfo.PulseWeight = 1;
            cbPulseWeight.Text = _CounterInfo.PulseWeight.ToString();

            // A unit that is missing or not offered for the selected meter type is replaced by
            // _DefUnit, so the cache and the combo box agree.
            _CounterInfo.PulseUnit = _ConfigStr["Unit"];
            if (_CounterInfo.PulseUnit == null)
                _CounterInfo.PulseUnit = _DefUnit;
            pos = cbPulseUnit.Items.IndexOf(_CounterInfo.PulseUnit);
            if (pos == -1)
            {
                _CounterInfo.PulseUnit = _DefUnit;
                pos = cbPulseUnit.Items.IndexOf(_DefUnit);
            }
            cbPulseUnit.SelectedIndex = pos;

            // Passes the R1 to R3 configuration entries to the protocol before any device
            // exchange.
            _Protocol.SetRelayMode(_ConfigStr["R1"], _ConfigStr["R2"], _ConfigStr["R3"]);

            // Loads data for whichever tab is initially selected, just as a user switching tabs
            // would.
            tcConfigure_SelectedIndexChanged(null, null);
        }

        /// <summary>
        /// Provides the updated configuration.
        /// </summary>
        private string getValues()
        {
            return _ConfigStr.ToString();
        }

        /// <summary>
        /// Centres on the owner and ends the wait cursor set in the constructor.
        /// </summary>
        private void DiConfigScout_Load(object sender, System.EventArgs e)
        {
            SelmeVia.UIUtils.CenterParent(this, Owner);
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
        }

        /// <summary>
        /// Loads a page's device data the first time it is shown. The logger page needs a parseable
        /// pulse weight, because logged values are converted through it. The alarms page passes on
        /// to the alarm sub-tab handler.
        /// </summary>
        private void tcConfigure_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (tcConfigure.SelectedIndex == tcConfigure.TabPages.IndexOf(tpBasic))
            {
                // The _BasicRead flag is set only when all three reads succeed, so a failed read
                // is retried on the next visit.
                if (!_BasicRead)
                {
                    RemoteProc(new ExecuteProc(this.ReadBasic));
                    if (_UnknownPulseWeight)
                        SelmeVia.UIUtils.ErrorBox(this, rsUnkPulseWeight);
                }
            }
            else if (tcConfigure.SelectedIndex == tcConfigure.TabPages.IndexOf(tpLogger))
            {
                double pulseWeight;
                if (!SelmeVia.Utils.TryParse(cbPulseWeight.Text, out pulseWeight))
                    SelmeVia.UIUtils.ErrorBox(this, rsUnsupPulseWeight);
                else if (!_LoggerRead)
                    RemoteProc(new ExecuteProc(this.ReadLogger));
            }
            else if (tcConfigure.SelectedIndex == tcConfigure.TabPages.IndexOf(tpAlarms))
            {
                // Opening the alarms page loads its currently selected sub-tab.
                this.tcAlarms_SelectedIndexChanged(null, null);
            }
        }

        /// <summary>
        /// Rebuilds the period list and sets defaults for the chosen logging mode. ReadLogger
        /// selects the mode before it sets the period, multiplier and start hour, so the device
        /// values replace these defaults.
        /// </summary>
        private void cbLoggingMode_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            switch ((ScoutDatalogging)cbLoggingMode.SelectedIndex)
            {
                // The period list keeps its old items, and only its text is cleared while it is
                // disabled. WriteLogger sends only the operation mode in this case.
                case ScoutDatalogging.Deactivated:
                    laLoggingPeriod.Enabled = false;
                    cbLoggingPeriod.Text = "";
                    cbLoggingPeriod.Enabled = false;
                    laMultiplier.Enabled = false;
                    nudMultiplier.Enabled = false;
                    laStartHour.Enabled = false;
                    nudStartHour.Enabled = false;
                    break;
                // The position of each step in the list is the ScoutLoggingPeriodUnit value:
                // WriteLogger casts SelectedIndex to that enum and ReadLogger selects by the
                // unit's value. The default is 30 min × 4.
                case ScoutDatalogging.ByTimeSteps:
                    laLoggingPeriod.Text = rsTimeStep;
                    laLoggingPeriod.Enabled = true;
                    cbLoggingPeriod.Items.Clear();
                    cbLoggingPeriod.Items.Add("1 min");
                    cbLoggingPeriod.Items.Add("5 min");
                    cbLoggingPeriod.Items.Add("15 min");
                    cbLoggingPeriod.Items.Add("30 min");
                    cbLoggingPeriod.SelectedIndex = 3;
                    cbLoggingPeriod.Enabled = true;
                    laMultiplier.Enabled = true;
                    nudMultiplier.Value = 4;
                    nudMultiplier.Enabled = true;
                    laStartHour.Enabled = true;
                    nudStartHour.Enabled = true;
                    break;
                // Index 0 is Sunday. The index is written to the device unchanged as the day of
                // the week.
                case ScoutDatalogging.OnceAWeek:
                    laLoggingPeriod.Text = rsDayOfWeek;
                    laLoggingPeriod.Enabled = true;
                    cbLoggingPeriod.Items.Clear();
                    cbLoggingPeriod.Items.Add(rsSunday);
                    cbLoggingPeriod.Items.Add(rsMonday);
                    cbLoggingPeriod.Items.Add(rsTuesday);
                    cbLoggingPeriod.Items.Add(rsWednesday);
                    cbLoggingPeriod.Items.Add(rsThursday);
                    cbLoggingPeriod.Items.Add(rsFriday);
                    cbLoggingPeriod.Items.Add(rsSaturday);
                    cbLoggingPeriod.SelectedIndex = 0;
                    cbLoggingPeriod.Enabled = true;
                    laMultiplier.Enabled = false;
                    nudMultiplier.Enabled = false;
                    laStartHour.Enabled = true;
                    nudStartHour.Enabled = true;
                    break;
                // The list shows days 1 to 31 at indexes 0 to 30. WriteLogger adds 1 and
                // ReadLogger subtracts 1.
                case ScoutDatalogging.OnceAMonth:
                    laLoggingPeriod.Text = rsDayOfMonth;
                    laLoggingPeriod.Enabled = true;
                    cbLoggingPeriod.Items.Clear();
                    for (int i = 1; i <= 31; i++)
                        cbLoggingPeriod.Items.Add(i.ToString());
                    cbLoggingPeriod.SelectedIndex = 0;
                    cbLoggingPeriod.Enabled = true;
                    laMultiplier.Enabled = false;
                    nudMultiplier.Enabled = false;
                    laStartHour.Enabled = true;
                    nudStartHour.Enabled = true;
                    break;
            }
        }

        /// <summary>
        /// Loads the selected alarm sub-tab once. The leakage and broken pipe pages need a
        /// parseable pulse weight, because thresholds are converted through it.
        /// </summary>
        private void tcAlarms_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (tcAlarms.SelectedIndex == tcAlarms.TabPages.IndexOf(tpTampering))
            {
                if (!_TamperingRead)
                    RemoteProc(new ExecuteProc(this.ReadTampering));
            }
            else if (tcAlarms.SelectedIndex == tcAlarms.TabPages.IndexOf(tpLeakage))
            {
                double pulseWeight;
                if (!SelmeVia.Utils.TryParse(cbPulseWeight.Text, out pulseWeight))
                    SelmeVia.UIUtils.ErrorBox(this, rsUnsupPulseWeight);
                else if (!_LeakageRead)
                    RemoteProc(new ExecuteProc(this.ReadLeakage));
            }
            else if (tcAlarms.SelectedIndex == tcAlarms.TabPages.IndexOf(tpBrokenPipe))
            {
                double pulseWeight;
                if (!SelmeVia.Utils.TryParse(cbPulseWeight.Text, out pulseWeight))
                    SelmeVia.UIUtils.ErrorBox(this, rsUnsupPulseWeight);
                else if (!_BrokenPipeRead)
                    RemoteProc(new ExecuteProc(this.ReadBrokenPipe));
            }
            else if (tcAlarms.SelectedIndex == tcAlarms.TabPages.IndexOf(tpBackFlow))
            {
                if (!_BackFlowRead)
                    RemoteProc(new ExecuteProc(this.ReadBackFlow));
            }
        }

        /// <summary>
        /// Sets the default unit and the list of pulse units for the chosen meter type, and selects
        /// the default unit. That selection raises cbPulseUnit_SelectedIndexChanged, which fills
        /// the weights.
        /// </summary>
        private void cbMeterType_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            string s;
            Int16 counter;
            Int16 metertype = SelmeVia.MeterType.Parse(cbMeterType.Text);
            SelmeVia.MeterType.GetManufacturerAndCounter(metertype, out s, out counter);

            // tbUnit shows the display unit of the counter, and values typed or shown in tbValue
            // use this unit.
            _DefUnit = DataManager.UnitSet.GetUnitByCounterID(counter);
            tbUnit.Text = _DefUnit;
            // For counter 11, the default pulse unit becomes "l" while tbUnit keeps the counter's
            // unit, so GetValue and GetIndex convert between the two.
            if (counter == 11)
                _DefUnit = "l";

            cbPulseUnit.Items.Clear();
            foreach (string u in SelmeVia.Unit.GetUnitList(counter))
                cbPulseUnit.Items.Add(u);
            // If _DefUnit is not in the new list, IndexOf gives -1 and no unit is selected.
            cbPulseUnit.SelectedIndex = cbPulseUnit.Items.IndexOf(_DefUnit);
        }

        /// <summary>
        /// Re-derives the pulse count whenever the user edits the value.
        /// </summary>
        private void tbValue_TextChanged(object sender, System.EventArgs e)
        {
            UpdateIndex();
        }

        /// <summary>
        /// Wired to the pulse weight box: a new weight changes the value shown for the same pulse
        /// count.
        /// </summary>
        private void cbPulseValue_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            UpdateValue();
        }

        /// <summary>
        /// Fills the weight list for the selected unit. Choosing a cubic metre unit also sets the
        /// display unit to the same spelling, so no conversion is needed. The shown value is then
        /// recomputed.
        /// </summary>
        private void cbPulseUnit_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            double[] weights = null;
            switch (cbPulseUnit.Text)
            {
                case "l":
                    weights = _LitreWeights;
                    break;
                case "m3":
                    weights = _CubicMeterWeights;
                    tbUnit.Text = "m3";
                    break;
                case "m³":
                    weights = _CubicMeterWeights;
                    tbUnit.Text = "m³";
                    break;
                case "kWh":
                    weights = _KiloWattHourWeights;
                    break;
                case "MWh":
                    weights = _MegaWattHourWeights;
                    break;
                case "MJ":
                    weights = _MegeJouleWeights;
                    break;
                case "GJ":
                    weights = _GigaJouleWeights;
                    break;
            }
            // Units not listed here leave the weight list empty, but a weight can still be typed.
            cbPulseWeight.Items.Clear();
            if (weights != null)
            {
                double d;
                foreach (double w in weights)
                {
                    d = w;
                    cbPulseWeight.Items.Add(d.ToString());
                }
            }

            UpdateValue();
        }

        private void chbTamperingEnabled_CheckStateChanged(object sender, System.EventArgs e)
        {
            EnableTamperingItems();
        }

        private void chbLeakageEnabled_CheckStateChanged(object sender, System.EventArgs e)
        {
            EnableLeakageItems();
        }

        private void chbBrokenPipeEnabled_CheckStateChanged(object sender, System.EventArgs e)
        {
            EnableBrokenPipeItems();
        }

        private void chbBackFlowEnabled_CheckStateChanged(object sender, System.EventArgs e)
        {
            EnableBackFlowItems();
        }

        /// <summary>
        /// KeyPreview is on, so the form sees these keys before the focused control does. Escape
        /// closes with OK, which still passes through the Closing checks. Ctrl+Shift+E opens the
        /// expert dialog for this address.
        /// </summary>
        private void DiConfigScout_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                e.Handled = true;
                DialogResult = DialogResult.OK;
            }
            else if (e.KeyCode == Keys.E && e.Shift && e.Control)
            {
                DiExpertModeScout.Execute(_Address, _MeterType);
            }
        }
        #endregion

        #region Buttons
        /// <summary>
        /// Re-reads the selected page unconditionally, unlike the tab handlers that read a page
        /// only once.
        /// </summary>
        private void buRead_Click(object sender, System.EventArgs e)
        {
            if (tcConfigure.SelectedIndex == tcConfigure.TabPages.IndexOf(tpGeneral))
            {
                // Only device types 917 and 921 store the meter ID and fabrication number on the
                // module. For other types both come from the configuration string.
                if (_MeterType == 917 || _MeterType == 921)
                {
                    RemoteProc(new ExecuteProc(this.ReadMeterIDFabNo));
                }
                else
                    ReadMeterIDFabNoFromConfig();
            }
            else if (tcConfigure.SelectedIndex == tcConfigure.TabPages.IndexOf(tpBasic))
            {
                RemoteProc(new ExecuteProc(this.ReadBasic));
                if (_UnknownPulseWeight)
                    SelmeVia.UIUtils.ErrorBox(this, rsUnkPulseWeight);
            }
            else if (tcConfigure.SelectedIndex == tcConfigure.TabPages.IndexOf(tpLogger))
                RemoteProc(new ExecuteProc(this.ReadLogger));
            else if (tcConfigure.SelectedIndex == tcConfigure.TabPages.IndexOf(tpAlarms))
            {
                if (tcAlarms.SelectedIndex == tcAlarms.TabPages.IndexOf(tpTampering))
                {
                    RemoteProc(new ExecuteProc(this.ReadTampering));
                }
                else if (tcAlarms.SelectedIndex == tcAlarms.TabPages.IndexOf(tpLeakage))
                {
                    // Clearing the shared event table makes ReadLeakage and ReadBrokenPipe fetch
                    // it again instead of using the cached copy.
                    _LeakEvents = null;
                    RemoteProc(new ExecuteProc(this.ReadLeakage));
                }
                else if (tcAlarms.SelectedIndex == tcAlarms.TabPages.IndexOf(tpBrokenPipe))
                {
                    _LeakEvents = null;
                    RemoteProc(new ExecuteProc(this.ReadBrokenPipe));
                }
                else if (tcAlarms.SelectedIndex == tcAlarms.TabPages.IndexOf(tpBackFlow))
                {
                    RemoteProc(new ExecuteProc(this.ReadBackFlow));
                }
            }
        }

        /// <summary>
        /// Validates and writes the selected page. Each Check method returns false both on invalid
        /// input, after showing a message, and when nothing changed, so the write runs only for
        /// valid changes.
        /// </summary>
        private void buWrite_Click(object sender, System.EventArgs e)
        {
            if (tcConfigure.SelectedIndex == tcConfigure.TabPages.IndexOf(tpGeneral))
            {
                if (_MeterType == 917 || _MeterType == 921)
                {
                    // CheckMeterIDFabNo returns false when nothing changed. Before the first read,
                    // two non-empty fields are written anyway, so the device gets values it may
                    // never have had. Empty fields are rejected in both cases.
                    if (CheckMeterIDFabNo() || (!_GeneralRead && tbMeterID.Text.Trim() != "" && tbFabNo.Text.Trim() != ""))
                        RemoteProc(new ExecuteProc(this.WriteMeterIDFabNo));
                }
                else if (CheckMeterIDFabNo())
                    WriteMeterIDFabNoToConfig();
            }
            else if (tcConfigure.SelectedIndex == tcConfigure.TabPages.IndexOf(tpBasic))
            {
                if (CheckBasic())
                    RemoteProc(new ExecuteProc(this.WriteBasic));
            }
            else if (tcConfigure.SelectedIndex == tcConfigure.TabPages.IndexOf(tpLogger))
            {
                if (CheckLogger())
                    RemoteProc(new ExecuteProc(this.WriteLogger));
            }
            else if (tcConfigure.SelectedIndex == tcConfigure.TabPages.IndexOf(tpAlarms))
            {
                if (tcAlarms.SelectedIndex == tcAlarms.TabPages.IndexOf(tpTampering))
                {
                    if (CheckTampering())
                        RemoteProc(new ExecuteProc(this.WriteTampering));
                }
                else if (tcAlarms.SelectedIndex == tcAlarms.TabPages.IndexOf(tpLeakage))
                {
                    if (CheckLeakage())
                        RemoteProc(new ExecuteProc(this.WriteLeakage));
                }
                else if (tcAlarms.SelectedIndex == tcAlarms.TabPages.IndexOf(tpBrokenPipe))
                {
                    if (CheckBrokenPipe())
                        RemoteProc(new ExecuteProc(this.WriteBrokenPipe));
                }
                else if (tcAlarms.SelectedIndex == tcAlarms.TabPages.IndexOf(tpBackFlow))
                {
                    if (CheckBackFlow())
                        RemoteProc(new ExecuteProc(this.WriteBackFlow));
                }
            }
        }
        #endregion

        #region Remote operations
        /// <summary>
        /// Reads the meter ID and then the fabrication number from the module. Each value that
        /// differs from the configuration is stored there and sets Changed. Type 921 uses the V2
        /// commands.
        /// </summary>
        private void ReadMeterIDFabNo()
        {
            ScoutCommand request;
            ScoutAnswerReadMeterIDbase answer;
            string value;

            UpdateProgress(0, 2);

            if (_MeterType == 921)
                request = new ScoutCommandReadMeterIDV2(ScoutMeterIDKind.MeterID);
            else
                request = new ScoutCommandReadMeterID(ScoutMeterIDKind.MeterID);
            // A null answer means SendRequest has already shown the error. _GeneralRead then stays
            // false.
            answer = (ScoutAnswerReadMeterIDbase)SendRequest(request, rsReadingMeterID, 1, 2);
            if (answer == null)
                return;

            value = answer.ValueAsString;
            tbMeterID.Text = value;
            if (value != _MeterID)
            {
                _MeterID = value;
                _ConfigStr["ID"] = _MeterID;
                Changed = true;
            }
            if (_MeterType == 921)
                request = new ScoutCommandReadMeterIDV2(ScoutMeterIDKind.FabricationNumber);
            else
                request = new ScoutCommandReadMeterID(ScoutMeterIDKind.FabricationNumber);
            answer = (ScoutAnswerReadMeterIDbase)SendRequest(request, rsReadingFabNo, 2, 2);
            if (answer == null)
                return;
            value = answer.ValueAsString;
            tbFabNo.Text = value;
            if (value != _FabNo)
            {
                _FabNo = value;
                _ConfigStr["FN"] = _FabNo;
                Changed = true;
            }

            // Set only when both reads succeeded.
            _GeneralRead = true;
        }

        /// <summary>
        /// Loads both identifiers from the configuration, using an empty string for a missing
        /// entry. The cached values thus always match what Closing and CheckMeterIDFabNo compare
        /// against.
        /// </summary>
        private void ReadMeterIDFabNoFromConfig()
        {
            _MeterID = _ConfigStr["ID"];
            if (_MeterID == null)
                _MeterID = "";
            tbMeterID.Text = _MeterID;
            _FabNo = _ConfigStr["FN"];
            if (_FabNo == null)
                _FabNo = "";
            tbFabNo.Text = _FabNo;
        }

        /// <summary>
        /// Writes the meter ID and fabrication number that changed, or both of them while the
        /// identifiers have not yet been read. The first failed or rejected write stops the
        /// sequence, and the configuration is then left unchanged.
        /// </summary>
        private void WriteMeterIDFabNo()
        {
            int progressMax;
            ScoutCommand request;
            ScoutAnswerWriteMeterIDbase answer;
            string newMeterID;
            string newFabNo;

            newMeterID = tbMeterID.Text.Trim();
            newFabNo = tbFabNo.Text.Trim();

            // Progress counts the writes that will be sent. Example: only the fabrication number
            // changed after a read, so progressMax is 1, the meter ID is skipped and the
            // fabrication write reports 1 of 1.
            progressMax = 1;
            if (newMeterID != _MeterID && newFabNo != _FabNo)
                progressMax = 2;
            else if (!_GeneralRead)
                progressMax = 2;
            UpdateProgress(0, progressMax);

            if (newMeterID != _MeterID || !_GeneralRead)
            {
                if (_MeterType == 921)
                    request = new ScoutCommandWriteMeterIDV2(ScoutMeterIDKind.MeterID, newMeterID);
                else
                    request = new ScoutCommandWriteMeterID(ScoutMeterIDKind.MeterID, newMeterID);
                answer = (ScoutAnswerWriteMeterIDbase)SendRequest(request, rsWritingMeterID, 1, progressMax);
                if (answer == null)
                    return;
                // The answer carries a status flag. A false status means the module refused the
                // value.
                if (!answer.Status)
                {
                    SelmeVia.UIUtils.ErrorBox(this, rsWriteFailed);
                    return;
                }
            }
            if (newFabNo != _FabNo || !_GeneralRead)
            {
                if (_MeterType == 921)
                    request = new ScoutCommandWriteMeterIDV2(ScoutMeterIDKind.FabricationNumber, newFabNo);
                else
                    request = new ScoutCommandWriteMeterID(ScoutMeterIDKind.FabricationNumber, newFabNo);
                answer = (ScoutAnswerWriteMeterIDbase)SendRequest(request, rsWritingFabNo, progressMax, progressMax);
                if (answer == null)
                    return;

                if (!answer.Status)
                {
                    SelmeVia.UIUtils.ErrorBox(this, rsWriteFailed);
                    return;
                }
            }

            // The configuration is updated only after every needed write succeeded.
            WriteMeterIDFabNoToConfig();

            _GeneralRead = true;
        }

        /// <summary>
        /// Saves the trimmed identifiers to the cache and the configuration, and marks the
        /// configuration changed.
        /// </summary>
        private void WriteMeterIDFabNoToConfig()
        {
            _MeterID = tbMeterID.Text.Trim();
            _ConfigStr["ID"] = _MeterID;
            _FabNo = tbFabNo.Text.Trim();
            _ConfigStr["FN"] = _FabNo;
            Changed = true;
        }

        /// <summary>
        /// Shows an error and returns false if either field is empty after trimming. Otherwise it
        /// returns true only when one of them differs from the cached value.
        /// </summary>
        private bool CheckMeterIDFabNo()
        {
            string meterID = tbMeterID.Text.Trim();
            if (meterID == "")
            {
                SelmeVia.UIUtils.ErrorBox(this, rsEmptyMeterID);
                return false;
            }
            string fabNo = tbFabNo.Text.Trim();
            if (fabNo == "")
            {
                SelmeVia.UIUtils.ErrorBox(this, rsEmptyFabNo);
                return false;
            }
            return meterID != _MeterID || fabNo != _FabNo;
        }

        /// <summary>
        /// Reads the pulse count and status, the pulse weight and unit code, and the module clock,
        /// reporting three progress steps. The pulse weight, unit and meter type reported by the
        /// device override the configured ones where they conflict.
        /// </summary>
        private void ReadBasic()
        {
            ScoutCommand request;
            ScoutAnswerReadGlobalIndexes answerIndexes;
            ScoutAnswerReadInternalParameters answerParam;
            ScoutAnswerReadModuleDateTime answerDateTime;

            UpdateProgress(0, 3);

            _UnknownPulseWeight = false;
            // Marks the value unknown, so if the index read fails, any later UpdateValue shows an
            // empty value instead of a stale one.
            _IndexNew = 0xffffffff;

            request = new ScoutCommandReadGlobalIndexes();
            answerIndexes = (ScoutAnswerReadGlobalIndexes) SendRequest(request, rsReadingIndex, 1, 3);
            if (answerIndexes == null)
                return;
            // The answer holds counts for all inputs, and only this input's entry is kept.
            _Index = answerIndexes.Indexes[(int) _Input];
            _IndexNew = _Index;
            _OperationMode = answerIndexes.OperationMode;
            _OperationModeRead = true;
            _ApplicationStatus = answerIndexes.ApplicationStatus;
            // Battery state comes from the end-of-battery-life bit of the application status.
            if ((_ApplicationStatus & ScoutApplicationStatus.EndOfBateryLife) != 0)
                laBattery.Text = rsBatteryLow;
            else
                laBattery.Text = rsBatteryOK;

            ScoutInternalParameterID paramID;
            // The pulse weight parameters of inputs A to D are assumed consecutive, so the ID is
            // PULSE_WEIGHT_A plus the input index.
            paramID = (ScoutInternalParameterID)((int) ScoutInternalParameterID.PULSE_WEIGHT_A + (int) _Input);
            request = new ScoutCommandReadInternalParameters(paramID);
            answerParam = (ScoutAnswerReadInternalParameters)SendRequest(request, rsReadingUnit, 2, 3);
            if (answerParam == null)
                return;

            ScoutPulseWeightAndUnit weightandUnit;
            weightandUnit = (ScoutPulseWeightAndUnit)answerParam.Parameters[0].Value;
            // When the device marks the weight as user-defined, the weight and unit must come from
            // the configuration, and a missing entry flags the weight as unknown.
            if (weightandUnit == ScoutPulseWeightAndUnit.UserDefined)
            {
                if (!SelmeVia.Utils.TryParseInvariant(_ConfigStr["Weight"], out _CounterInfo.PulseWeight))
                {
                    _UnknownPulseWeight = true;
                    _CounterInfo.PulseWeight = 1.0;
                }
                _CounterInfo.PulseUnit = _ConfigStr["Unit"];
                if (_CounterInfo.PulseUnit == null)
                {
                    _UnknownPulseWeight = true;
                    _CounterInfo.PulseUnit = _DefUnit;
                }
            }
            else
            {
                ScoutCounterInfo info = new ScoutCounterInfo();
                VelleriaProtocolScout.GetCounterInfoFromPulseAndWeight(info, weightandUnit);
                // The configured meter type is kept if it equals the type derived from the device
                // code, or if its counter lists the device's pulse unit. Otherwise the derived
                // type replaces it.
                bool ignoreMeterType = true;
                Int16 meterType;
                if (SelmeVia.Utils.TryParse(_ConfigStr["MeterType"], out meterType))
                {
                    if (meterType == info.MeterType)
                        ignoreMeterType = false;
                    else
                    {
                        string dummy;
                        Int16 counter;
                        SelmeVia.MeterType.GetManufacturerAndCounter(meterType, out dummy, out counter);
                        string[] units = SelmeVia.Unit.GetUnitList(counter);
                        foreach (string s in units)
                        {
                            if (s == info.PulseUnit)
                            {
                                ignoreMeterType = false;
                                break;
                            }
                        }
                    }
                }
                // The counter, weight and unit are overwritten, and the meter type reselected,
                // only when the configured type is dropped or the weight or unit differs from the
                // device.
                if (ignoreMeterType || _CounterInfo.PulseWeight != info.PulseWeight || _CounterInfo.PulseUnit != info.PulseUnit)
                {
                    if (ignoreMeterType)
                        _CounterInfo.MeterType = info.MeterType;
                    _CounterInfo.Counter = info.Counter;
                    _CounterInfo.PulseWeight = info.PulseWeight;
                    _CounterInfo.PulseUnit = info.PulseUnit;
                    cbMeterType.SelectedIndex = cbMeterType.Items.IndexOf(SelmeVia.MeterType.GetName(_CounterInfo.MeterType));
                }
            }
            // Setting the unit index raises cbPulseUnit_SelectedIndexChanged, which refills the
            // weight list. UpdateValue then converts the index just read.
            cbPulseWeight.Text = _CounterInfo.PulseWeight.ToString();
            cbPulseUnit.SelectedIndex = cbPulseUnit.Items.IndexOf(_CounterInfo.PulseUnit);

            UpdateValue();

            request = new ScoutCommandReadModuleDatetime();
            answerDateTime = (ScoutAnswerReadModuleDateTime)SendRequest(request, rsReadingDateTime, 3, 3);
            if (answerDateTime == null)
                return;
            _ModuleDateTime = answerDateTime.DateTime;
            tbDateTime.Text = _ModuleDateTime.ToString();

            _BasicRead = true;
        }

        /// <summary>
        /// Sends only what differs from the last read state: the pulse count, the weight and unit
        /// code, and the clock, in that order. A meter type change is saved in the configuration
        /// only. A failure stops the remaining writes.
        /// </summary>
        private void WriteBasic()
        {
            double newWeight;
            string newUnit;
            UInt32 newIndex;
            DateTime newDateTime;
            int progressMax;
            int progess;
            ScoutCommand request;
            ScoutAnswerWriteNewIndexes answerIndex;
            ScoutAnswerWriteInternalParameters answerParams;
            ScoutAnswerWriteModuleDateTime answerDateTime;
            Int16 oldMeterType;
            Int16 newMeterType;

            // These parses assume CheckBasic has just accepted the same texts. buWrite_Click calls
            // it first.
            newWeight = double.Parse(cbPulseWeight.Text);
            newUnit = cbPulseUnit.Text;
            newIndex = GetIndex(double.Parse(tbValue.Text.Trim()));
            newDateTime = DateTime.Parse(tbDateTime.Text.Trim());

            // progressMax counts the writes to send, and progess numbers them 1, 2, 3 as they are
            // sent.
            progressMax = 0;
            if (newIndex != _Index)
                progressMax++;
            if (newWeight != _CounterInfo.PulseWeight || newUnit != _CounterInfo.PulseUnit)
                progressMax++;
            if (newDateTime != _ModuleDateTime)
                progressMax++;
            progess = 1;
            UpdateProgress(0, progressMax);

            if (newIndex != _Index)
            {
                ScoutWritingIndexesType indexType;
                // The index-type mask has one bit per input, bit n for input n. Example: input
                // index 2 gives mask 4.
                indexType = (ScoutWritingIndexesType) (1 << (int) _Input);
                request = new ScoutCommandWriteNewIndexes(indexType, newIndex);
                answerIndex = (ScoutAnswerWriteNewIndexes)SendRequest(request, rsWritingIndex, progess++, progressMax);
                if (answerIndex == null)
                    return;
                if (answerIndex.Status != ScoutResponseStatus.OK)
                {
                    SelmeVia.UIUtils.ErrorBox(this, rsWriteFailed);
                    return;
                }
                _Index = newIndex;
            }

            if (newWeight != _CounterInfo.PulseWeight || newUnit != _CounterInfo.PulseUnit)
            {
                ScoutInternalParameterID paramID;
                paramID = ScoutInternalParameterID.PULSE_WEIGHT_A;
                paramID = (ScoutInternalParameterID) ((int) paramID + (int) _Input);
                // Uses the PulseWeightAndUnit code; weights without a fixed code are written as
                // user-defined. In that case only the configuration entries keep the real weight.
                request = new ScoutCommandWriteInternalParameters(paramID, (byte)PulseWeightAndUnit);
                answerParams = (ScoutAnswerWriteInternalParameters)SendRequest(request, rsWritingUnit, progess++, progressMax);
                if (answerParams == null)
                    return;
                if (answerParams.ParameterStatus[0].Status != ScoutResponseStatus.OK)
                {
                    SelmeVia.UIUtils.ErrorBox(this, rsWriteFailed);
                    return;
                }
                _CounterInfo.PulseWeight = newWeight;
                _CounterInfo.PulseUnit = newUnit;
                // The weight is stored with invariant culture, matching TryParseInvariant in
                // fillValues and ReadBasic.
                _ConfigStr["Weight"] = newWeight.ToString(System.Globalization.CultureInfo.InvariantCulture);
                _ConfigStr["Unit"] = newUnit;
                Changed = true;
            }

            if (newDateTime != _ModuleDateTime)
            {
                request = new ScoutCommandWriteModuleDateTime(newDateTime);
                answerDateTime = (ScoutAnswerWriteModuleDateTime)SendRequest(request, rsWritingDateTime, progess++, progressMax);
                if (answerDateTime == null)
                    return;

                if (answerDateTime.Status != ScoutResponseStatus.OK)
                {
                    SelmeVia.UIUtils.ErrorBox(this, rsWriteFailed);
                    return;
                }
                _ModuleDateTime = newDateTime;
            }
            // A missing or unparseable MeterType entry counts as 0, so a real selection is always
            // saved.
            if (!SelmeVia.Utils.TryParse(_ConfigStr["MeterType"], out oldMeterType))
                oldMeterType = 0;
            newMeterType = SelmeVia.MeterType.Parse(cbMeterType.Text);
            if (newMeterType != oldMeterType)
            {
                _ConfigStr["MeterType"] = newMeterType.ToString();
                Changed = true;
            }
        }

        /// <summary>
        /// Validates the basic page and returns true only if something differs from the last read.
        /// Each rejection shows a message, and for types 917 and 921 a non-default weight must be
        /// confirmed.
        /// </summary>
        private bool CheckBasic()
        {
            double newWeight;
            string s;

            string weightstr = cbPulseWeight.Text;
            // A weight typed with the current culture's group separator is accepted only when it
            // parses to 1000 or more, which rejects separator characters inside small weights.
            if (!SelmeVia.Utils.TryParse(weightstr, out newWeight) ||
                (weightstr.IndexOf(System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator) != -1 && newWeight < 1000))
            {
                SelmeVia.UIUtils.ErrorBox(this, rsUnsupPulseWeight);
                return false;
            }
            // For device types 917 and 921, anything other than 1 l per pulse needs the user's
            // confirmation.
            if ((_MeterType == 917 || _MeterType == 921) &&
                (newWeight != 1 || cbPulseUnit.Text != "l"))
            {
                if (SelmeVia.UIUtils.OKCancelBox(this, rsScoutSConfirmWeight, DialogResult.Cancel) != DialogResult.OK)
                    return false;
            }

            // An empty, unparseable or negative value all end as -1 and give the same
            // invalid-value message.
            s = tbValue.Text.Trim();
            double value = -1;
            if (s != "")
            {
                try
                {
                    value = double.Parse(s);
                }
                catch (FormatException)
                {
                }
            }
            if (value < 0)
            {
                SelmeVia.UIUtils.ErrorBox(this, rsInvalidValue);
                return false;
            }
            // GetIndex returns 0xffffffff when the display unit cannot be converted to the pulse
            // unit.
            UInt32 newIndex = GetIndex(value);
            if (newIndex == 0xffffffff)
            {
                SelmeVia.UIUtils.ErrorBox(this, rsInvalidValue);
                return false;
            }

            ScoutDateTime newDate;
            // The date is checked with ScoutDateTime's own parser. Any change is detected by
            // comparing the parsed date with the module time last read.
            if (!ScoutDateTime.TryParse(tbDateTime.Text.Trim(), out newDate))
            {
                SelmeVia.UIUtils.ErrorBox(this, rsInvalidDate);
                return false;
            }

            Int16 oldMeterType;
            Int16 newMeterType;
            if (!SelmeVia.Utils.TryParse(_ConfigStr["MeterType"], out oldMeterType))
                oldMeterType = 0;
            newMeterType = SelmeVia.MeterType.Parse(cbMeterType.Text);

            return _Index != newIndex || _CounterInfo.PulseWeight != newWeight || _CounterInfo.PulseUnit != cbPulseUnit.Text ||
                _ModuleDateTime != newDate.AsDateTime || newMeterType != oldMeterType;
        }

        /// <summary>
        /// Maps the selected weight and unit to a device code. The code is a multiplier of 1 or 4
        /// and a ScoutUnit taken from the weight's position in its table. Combinations without a
        /// code give UserDefined.
        /// </summary>
        private ScoutPulseWeightAndUnit PulseWeightAndUnit
        {
            get
            {
                double pulseWeight = double.Parse(cbPulseWeight.Text);

                switch (cbPulseUnit.Text)
                {
                    case "l":
                        // Even positions pair with multiplier 4 and odd ones with 1, and every two
                        // positions move to the next unit value. Example: 2.5 l is position 2,
                        // giving (4, unit 4); 10 l is position 3, giving (1, unit 4).
                        for (int i = 0; i < _LitreWeights.Length; i++)
                        {
                            if (_LitreWeights[i] == pulseWeight)
                                return new ScoutPulseWeightAndUnit((i % 2 == 0 ? 4 : 1), (ScoutUnit)(3 + i / 2));
                        }
                        break;
                    case "m3":
                    case "m³":
                        // Here even positions use multiplier 1: 1 m3 gives (1, unit 6), 2.5 m3
                        // gives (4, unit 7) and 10 m3 gives (1, unit 7).
                        for (int i = 0; i < _CubicMeterWeights.Length; i++)
                        {
                            if (_CubicMeterWeights[i] == pulseWeight)
                                return new ScoutPulseWeightAndUnit((i % 2 == 0 ? 1 : 4), (ScoutUnit)(6 + (i + 1) / 2));
                        }
                        break;
                    case "kWh":
                        // Each kWh weight has its own unit value starting at 8, always with
                        // multiplier 1.
                        for (int i = 0; i < _KiloWattHourWeights.Length; i++)
                        {
                            if (_KiloWattHourWeights[i] == pulseWeight)
                                return new ScoutPulseWeightAndUnit(1, (ScoutUnit)(8 + i));
                        }
                        break;
                    case "MWh":
                        if (pulseWeight == 1.0)
                            return new ScoutPulseWeightAndUnit(1, ScoutUnit.MegaWattHour);
                        break;
                    case "MJ":
                        if (pulseWeight == 1.0)
                            return new ScoutPulseWeightAndUnit(1, ScoutUnit.MegaJoule);
                        break;
                    case "GJ":
                        if (pulseWeight == 1.0)
                            return new ScoutPulseWeightAndUnit(1, ScoutUnit.GigaJoule);
                        break;
                }
                // Reached for an unknown unit or a weight not in its table, and the caller then
                // writes a user-defined code.
                return ScoutPulseWeightAndUnit.UserDefined;
            }
        }

        /// <summary>
        /// Shows _IndexNew as a value with three decimals in the display unit. The guard flag stops
        /// tbValue_TextChanged from feeding the rounded text back into _IndexNew.
        /// </summary>
        private void UpdateValue()
        {
            _UpdatingValue = true;
            if (_IndexNew == 0xffffffff)
                tbValue.Text = "";
            else
            {
                try
                {
                    // Example: 400 pulses at weight 2.5 with pulse and display unit both m3 shows
                    // "1000.000". A failed conversion yields NaN, and a weight that does not parse
                    // leaves the old text.
                    tbValue.Text = GetValue(_IndexNew).ToString("0.000");
                }
                catch (FormatException)
                {
                }
            }
            _UpdatingValue = false;
        }

        /// <summary>
        /// Multiplies a pulse count by the pulse weight and converts from the pulse unit to the
        /// display unit. Returns NaN when Unit.Transform cannot convert. Throws FormatException if
        /// the weight text does not parse.
        /// </summary>
        private double GetValue(ulong aIndex)
        {
            double value = aIndex * double.Parse(cbPulseWeight.Text);

            if (cbPulseUnit.Text == tbUnit.Text)
                return value;
            double newValue;
            if (SelmeVia.Unit.Transform(value, cbPulseUnit.Text, tbUnit.Text, out newValue))
                return newValue;
            return double.NaN;
        }

        /// <summary>
        /// Updates _IndexNew from the typed value. Text that is empty, unparseable or unconvertible
        /// leaves the previous count.
        /// </summary>
        private void UpdateIndex()
        {
            if (_UpdatingValue)
                return;
            string s = tbValue.Text;
            if (s != "")
            {
                try
                {
                    UInt32 i = GetIndex(double.Parse(s));
                    if (i != 0xffffffff)
                        _IndexNew = i;
                }
                catch (FormatException)
                {
                }
            }
        }

        /// <summary>
        /// Inverse of GetValue: converts from the display unit to the pulse unit, divides by the
        /// weight and rounds to a pulse count. 0xffffffff signals a failed conversion.
        /// </summary>
        private UInt32 GetIndex(double aValue)
        {
            if (cbPulseUnit.Text != tbUnit.Text)
            {
                double newValue;
                if (!SelmeVia.Unit.Transform(aValue, tbUnit.Text, cbPulseUnit.Text, out newValue))
                    return 0xffffffff;
                aValue = newValue;
            }
            // Math.Round uses banker's rounding by default. Example: 1000.3 m3 at weight 2.5 gives
            // 400.12, which rounds to 400, and a quotient of exactly 2.5 rounds to 2.
            return (UInt32)Math.Round(aValue / double.Parse(cbPulseWeight.Text));
        }

        /// <summary>
        /// Reads the logger values and settings for this input. The mode comes first, from the
        /// logger answer; the period, multiplier and start hour come from internal parameters,
        /// whose IDs depend on the mode.
        /// </summary>
        private void ReadLogger()
        {
            ScoutCommand request;
            ScoutAnswerReadDatalogger answerLogger;
            UInt64[] indexes;
            DateTime timeStamp;
            ScoutAnswerReadInternalParameters answerParams;

            UpdateProgress(0, 2);

            tbLogger.Text = "";
            // Inputs are logged in pairs: input 0 and In2 use the A/B logger command, and the
            // other inputs use the C/D one.
            if (_Input == 0 || _Input == ScoutModuleInputID.In2)
                request = new ScoutCommandReadDataloggerAB();
            else
                request = new ScoutCommandReadDataloggerCD();
            answerLogger = (ScoutAnswerReadDatalogger)SendRequest(request, rsReadingLogger, 1, 2);
            // If the logger cannot be read, the cached settings and controls fall back to monthly
            // logging on day 1 at hour 0.
            if (answerLogger == null)
            {
                _LoggingMode = ScoutDatalogging.OnceAMonth;
                cbLoggingMode.SelectedIndex = (int)_LoggingMode;
                _LoggingPeriod = 1;
                cbLoggingPeriod.SelectedIndex = 0;
                _LoggingMultiplier = 0;
                nudMultiplier.Value = 1;
                _LoggingStartHour = 0;
                nudStartHour.Value = 0;
                return;
            }
            // Selecting the mode runs cbLoggingMode_SelectedIndexChanged, which rebuilds the
            // period list before the device values are applied below.
            _LoggingMode = answerLogger.OperationMode.Datalogging;
            cbLoggingMode.SelectedIndex = (int)_LoggingMode;
            // With logging off there is nothing to show, and _LoggerRead stays false, so the page
            // is read again on the next visit.
            if (_LoggingMode == ScoutDatalogging.Deactivated)
                return;

            string vals = "";
            timeStamp = answerLogger.LastLoggedValueTimeStamp;
            ScoutLoggingPeriod loggingPeriod = answerLogger.DataloggerPeriod;
            TimeSpan aTimeSpan = loggingPeriod.AsTimeSpan;
            // The flag picks this input's half of the paired logger data: true for input 0 or In3.
            indexes = answerLogger.GetIndexes(_Input == 0 || _Input == ScoutModuleInputID.In3);
            foreach (UInt64 i in indexes)
            {
                // 0xffffffff marks an unused slot, and the list ends at the first one.
                if (i == 0xffffffff)
                    break;
                // Values are listed from the newest back. Each row's timestamp steps back one
                // month, one week or one logging period. Weekly and monthly rows show only the
                // date.
                if (answerLogger.OperationMode.Datalogging == ScoutDatalogging.OnceAMonth || answerLogger.OperationMode.Datalogging == ScoutDatalogging.OnceAWeek)
                    vals += timeStamp.ToShortDateString().PadRight(12);
                else
                    vals += timeStamp.ToString().PadRight(23);
                vals += GetValue(i) + " " + tbUnit.Text + "\r\n";
                if (answerLogger.OperationMode.Datalogging == ScoutDatalogging.OnceAMonth)
                    timeStamp = timeStamp.AddMonths(-1);
                else if (answerLogger.OperationMode.Datalogging == ScoutDatalogging.OnceAWeek)
                    timeStamp = timeStamp.AddDays(-7.0);
                else
                    timeStamp = timeStamp.Subtract(aTimeSpan);
            }
            tbLogger.Text = vals;

            _OperationMode = answerLogger.OperationMode;
            _OperationModeRead = true;
            _ApplicationStatus = answerLogger.ApplicationStatus;

            // Time-step mode reads the period and start hour, while the other modes read the day
            // of week or month and the measurement time.
            ScoutInternalParameterID[] paramList;
            paramList = new ScoutInternalParameterID[2];
            if (_LoggingMode == ScoutDatalogging.ByTimeSteps)
            {
                paramList[0] = ScoutInternalParameterID.LOGGER_MEASUREMENT_PERIOD;
                paramList[1] = ScoutInternalParameterID.LOGGER_START_HOUR;
            }
            else
            {
                paramList[0] = ScoutInternalParameterID.LOGGER_DAY_OF_WEEK_MONTH;
                paramList[1] = ScoutInternalParameterID.LOGGER_MEASUREMENT_TIME;
            }
            request = new ScoutCommandReadInternalParameters(paramList);
            answerParams = (ScoutAnswerReadInternalParameters)SendRequest(request, rsReadingLoggerMode, 2, 2);
            if (answerParams == null)
                return;
            if (_LoggingMode == ScoutDatalogging.ByTimeSteps)
            {
                // The unit of the logging period is the position in the step list, and its count
                // goes to the multiplier box.
                _LoggingPeriod = (int)((ScoutLoggingPeriod) answerParams.Parameters[0].Value).Unit;
                cbLoggingPeriod.SelectedIndex = _LoggingPeriod;
                _LoggingMultiplier = ((ScoutLoggingPeriod)answerParams.Parameters[0].Value).Count;
                nudMultiplier.Value = _LoggingMultiplier;
            }
            else if (_LoggingMode == ScoutDatalogging.OnceAWeek)
            {
                // The device day of week is the list index unchanged, with 0 meaning Sunday.
                _LoggingPeriod = (byte)answerParams.Parameters[0].Value;
                cbLoggingPeriod.SelectedIndex = _LoggingPeriod;
                _LoggingMultiplier = 0;
            }
            else if (_LoggingMode == ScoutDatalogging.OnceAMonth)
            {
                // The device stores the day of the month as 1 to 31, while the list index runs 0
                // to 30.
                _LoggingPeriod = (byte)answerParams.Parameters[0].Value;
                cbLoggingPeriod.SelectedIndex = _LoggingPeriod - 1;
                _LoggingMultiplier = 0;
            }
            _LoggingStartHour = (byte)answerParams.Parameters[1].Value;
            nudStartHour.Value = _LoggingStartHour;

            _LoggerRead = true;
        }

        /// <summary>
        /// Writes the logger settings together with the operation mode, so the mode's other flags
        /// are kept. The cache is updated only if every parameter is accepted.
        /// </summary>
        private void WriteLogger()
        {
            int progressMax = 1;
            ScoutInternalParameter[] paramList;
            ScoutLoggingPeriod loggingPeriod;
            int itemCount;
            int period = cbLoggingPeriod.SelectedIndex;
            ScoutOperationMode opMode;
            ScoutAnswerWriteInternalParameters answer;

            // Without a cached operation mode, the mode must be read first, so the other mode
            // flags are known. That adds a progress step.
            if (!_OperationModeRead)
                progressMax = 2;
            UpdateProgress(0, progressMax);

            if (!_OperationModeRead && !ReadOperationMode(rsReadingLoggerSts, 1, progressMax))
                return;

            // When deactivated, only the operation mode is written. Otherwise the two settings
            // take slots 0 and 1 and the mode takes the last slot.
            itemCount = cbLoggingMode.SelectedIndex == 0 ? 1 : 3; // datalogging deactivated
            paramList = new ScoutInternalParameter[itemCount];

            switch ((ScoutDatalogging)cbLoggingMode.SelectedIndex)
            {
                case ScoutDatalogging.ByTimeSteps:
                    loggingPeriod = new ScoutLoggingPeriod((int)nudMultiplier.Value, (ScoutLoggingPeriodUnit)period);
                    paramList[0] = new ScoutInternalParameter(ScoutInternalParameterID.LOGGER_MEASUREMENT_PERIOD, (byte)loggingPeriod);
                    paramList[1] = new ScoutInternalParameter(ScoutInternalParameterID.LOGGER_START_HOUR, nudStartHour.Value);
                    break;
                case ScoutDatalogging.OnceAWeek:
                    paramList[0] = new ScoutInternalParameter(ScoutInternalParameterID.LOGGER_DAY_OF_WEEK_MONTH, period);
                    paramList[1] = new ScoutInternalParameter(ScoutInternalParameterID.LOGGER_MEASUREMENT_TIME, nudStartHour.Value);
                    break;
                case ScoutDatalogging.OnceAMonth:
                    period++;   // 1 - 31
                    paramList[0] = new ScoutInternalParameter(ScoutInternalParameterID.LOGGER_DAY_OF_WEEK_MONTH, period);
                    paramList[1] = new ScoutInternalParameter(ScoutInternalParameterID.LOGGER_MEASUREMENT_TIME, nudStartHour.Value);
                    break;
            }

            // Copies the cached mode and changes only its logging field, so the other detection
            // flags are written back unchanged.
            opMode = _OperationMode;
            opMode.Datalogging = (ScoutDatalogging)cbLoggingMode.SelectedIndex;
            paramList[itemCount - 1] = new ScoutInternalParameter(ScoutInternalParameterID.OPERATION_MODE, (byte)opMode);

            answer = (ScoutAnswerWriteInternalParameters)SendRequest(new ScoutCommandWriteInternalParameters(paramList), rsWritingLoggerSts, progressMax, progressMax);
            if (answer == null)
                return;
            // One rejected parameter fails the whole write, and the cached logger values keep
            // their old state.
            for (int i = 0; i < answer.ParameterStatus.Length; i++)
            {
                if (answer.ParameterStatus[i].Status != ScoutResponseStatus.OK)
                {
                    SelmeVia.UIUtils.ErrorBox(this, rsWriteFailed);
                    return;
                }
            }

            // For monthly logging, period already holds the 1-based day here, matching what
            // ReadLogger stores.
            _OperationMode = opMode;
            _LoggingMode = (ScoutDatalogging)cbLoggingMode.SelectedIndex;
            _LoggingPeriod = period;
            _LoggingMultiplier = (int)nudMultiplier.Value;
            _LoggingStartHour = (int)nudStartHour.Value;
        }

        /// <summary>
        /// Returns true when the selected mode differs from the cached one, or when a setting used
        /// by the cached mode differs. Settings not used by a mode are ignored.
        /// </summary>
        private bool CheckLogger()
        {
            short oldLoggingMode = (short)cbLoggingMode.SelectedIndex;

            if (oldLoggingMode != (int)_LoggingMode)
                return true;
            switch (_LoggingMode)
            {
                case ScoutDatalogging.ByTimeSteps:
                    return cbLoggingPeriod.SelectedIndex != _LoggingPeriod || nudMultiplier.Value != _LoggingMultiplier || nudStartHour.Value != _LoggingStartHour;
                case ScoutDatalogging.OnceAWeek:
                    return cbLoggingPeriod.SelectedIndex != _LoggingPeriod || nudStartHour.Value != _LoggingStartHour;
                case ScoutDatalogging.OnceAMonth:
                    // The cached day of the month is 1-based, so 1 is subtracted before comparing
                    // with the list index.
                    return cbLoggingPeriod.SelectedIndex != _LoggingPeriod - 1 || nudStartHour.Value != _LoggingStartHour;
                default:
                    return false;
            }
        }

        /// <summary>
        /// The date, status and reset controls are enabled only while detection is checked.
        /// </summary>
        private void EnableTamperingItems()
        {
            bool enable = chbTamperingEnabled.Checked;
            chbTampering.Enabled = enable;
            tbTamperingDate.Enabled = enable;
            chbTamperingReset.Enabled = enable;
        }

        /// <summary>
        /// Reads the status, the mode and this input's wire-cut detection date in one request. The
        /// detection state comes from this input's status bit.
        /// </summary>
        private void ReadTampering()
        {
            string action;
            ScoutInternalParameterList paramList;
            bool wiredCut;

            UpdateProgress(0, 1);

            action = rsReadingEventSts;
            ScoutInternalParameterID[] paramIDs;
            paramIDs = new ScoutInternalParameterID[1];
            // Only this input's date parameter is requested. ReadAlarmStatus puts it after its own
            // two entries.
            paramIDs[0] = wirecutDatePID[(int)_Input];
            paramList = ReadAlarmStatus(action, paramIDs, 1, 1);
            if (paramList == null)
                return;

            // Index 2 because ReadAlarmStatus returns the application status and operation mode at
            // 0 and 1.
            _TamperingDetectionDate = (DateTime)paramList[2].Value;
            chbTamperingEnabled.Checked = _OperationMode.WireCutDetection;
            wiredCut = ((_ApplicationStatus & wirecutBit[(int)_Input]) != 0);
            chbTampering.Checked = wiredCut;
            // No date is shown without a detection, and DateTime.MaxValue is shown as an invalid
            // date rather than as a date.
            if (!wiredCut)
                tbTamperingDate.Text = "";
            else if (_TamperingDetectionDate == DateTime.MaxValue)
                tbTamperingDate.Text = rsInvalidDateValue;
            else
                tbTamperingDate.Text = _TamperingDetectionDate.ToString();
            chbTamperingReset.Checked = false;

            _TamperingRead = true;
        }

        /// <summary>
        /// Without a known operation mode, a write is needed only if detection should be on.
        /// Otherwise it is needed when the flag changes or a reset is requested.
        /// </summary>
        private bool CheckTampering()
        {
            if (!_OperationModeRead)
                return chbTamperingEnabled.Checked;
            if (chbTamperingEnabled.Checked != _OperationMode.WireCutDetection)
                return true;
            return chbTamperingReset.Checked;
        }

        /// <summary>
        /// Writes the wire-cut detection flag and optionally clears this input's wire-cut bit.
        /// After a successful reset the page shows no detection.
        /// </summary>
        private void WriteTampering()
        {
            UpdateProgress(0, 1);

            if (!WriteAlarmStatus(rsWritingEventSts, AlarmID.Tampering, chbTamperingEnabled.Checked, chbTamperingReset.Checked, null, 1, 1))
            {
                ShowError(rsWriteFailed);
            }
            else
            {
                if (chbTamperingReset.Checked)
                {
                    tbTamperingDate.Text = "";
                    chbTampering.Checked = false;
                    chbTamperingReset.Checked = false;
                }
            }
        }

        /// <summary>
        /// The limit, period, event dates and reset controls are usable only while residual leak
        /// detection is checked.
        /// </summary>
        private void EnableLeakageItems()
        {
            bool enable = chbLeakageEnabled.Checked;
            laLeakageStart.Enabled = enable;
            tbLeakageStart.Enabled = enable;
            laLeakageStop.Enabled = enable;
            tbLeakageStop.Enabled = enable;
            laLeakageLimit.Enabled = enable;
            tbLeakageLimit.Enabled = enable;
            laLeakageLimitUnit.Enabled = enable;
            laLeakagePeriod.Enabled = enable;
            tbLeakagePeriod.Enabled = enable;
            laLeakagePeriodUnit.Enabled = enable;
            laLeakageReset.Enabled = enable;
            chbLeakageReset.Enabled = enable;
        }

        /// <summary>
        /// Reads the residual leak threshold and period and the measurement step, and shows them in
        /// display units. When detection is on, it also shows the latest start and end events of
        /// this input found in the leak event table.
        /// </summary>
        private void ReadLeakage()
        {
            string action;
            ScoutInternalParameterList paramList;
            double limitInUnit;
            double periodInUnit;
            ScoutAnswerReadLeakEventTable answerTable;
            DateTime leakDetectionStart, leakDetectionStop;


            UpdateProgress(0, 2);

            action = rsReadingLeakage;
            ScoutInternalParameterID[] paramIDs;
            paramIDs = new ScoutInternalParameterID[3];
            // Requested after the status and mode, so the list entries are: limit [2], period [3]
            // and step [4].
            paramIDs[0] = residualFlow[(int)_Input];
            paramIDs[1] = residualPeriod[(int)_Input];
            paramIDs[2] = ScoutInternalParameterID.MEASUREMENT_STEP;
            paramList = ReadAlarmStatus(action, paramIDs, 1, 2);
            if (paramList == null)
                return;
            _LeakageLimit = (byte)paramList[2].Value;
            _LeakagePeriod = (byte)paramList[3].Value;
            _MeasurementStep = (byte)paramList[4].Value;

            // The limit counts pulses per measurement step, and it is converted to a value and
            // scaled by 60 over the step, to match the per-hour unit label. Example: 5 pulses of 1
            // m3 with step 15 shows 20 m3/h.
            limitInUnit = GetValue(_LeakageLimit) * 60 / _MeasurementStep;
            tbLeakageLimit.Text = limitInUnit.ToString();
            string unit = tbUnit.Text;
            laLeakageLimitUnit.Text = GetLeakageUnit(unit);
            // Example: period 8 with step 15 shows 8 × 15 / 60 = 2.
            periodInUnit = ((double)_LeakagePeriod * _MeasurementStep) / 60;
            tbLeakagePeriod.Text = periodInUnit.ToString();

            chbLeakageEnabled.Checked = _OperationMode.ResidualLeakDetection;
            if (_OperationMode.ResidualLeakDetection)
            {
                // The shared table is fetched only if neither leak page has cached it yet, or if
                // the Read button cleared it.
                if (_LeakEvents == null)
                {
                    answerTable = (ScoutAnswerReadLeakEventTable)SendRequest(new ScoutCommandReadLeakEventTable(), rsReadingLeakage, 2, 2);
                    if (answerTable == null)
                        return;
                    _LeakEvents = answerTable.Events;
                }

                leakDetectionStart = DateTime.MinValue;
                leakDetectionStop = DateTime.MinValue;
                // The scan stops at the first invalid entry. Each matching event sets the start or
                // the end, and the scan stops once both are set. Example: occurrence, occurrence,
                // end shows the second occurrence with the end.
                foreach (ScoutLeakEvent evnt in _LeakEvents)
                {
                    if (!evnt.Valid)
                        break;
                    if ((int)evnt.Status.Input == (int)_Input && evnt.Status.LeakType == ScoutLeakType.Residual)
                    {
                        if (evnt.Status.EventType == ScoutLeakEventType.Occurence)
                            leakDetectionStart = evnt.TimeStamp;
                        else
                            leakDetectionStop = evnt.TimeStamp;
                        if (leakDetectionStart != DateTime.MinValue && leakDetectionStop != DateTime.MinValue)
                            break;
                    }
                }
                if (leakDetectionStart != DateTime.MinValue)
                    tbLeakageStart.Text = leakDetectionStart.ToString();
                else
                    tbLeakageStart.Text = "";
                if (leakDetectionStop != DateTime.MinValue)
                    tbLeakageStop.Text = leakDetectionStop.ToString();
                else
                    tbLeakageStop.Text = "";
            }

            _LeakageRead = true;
        }

        /// <summary>
        /// Per-hour label for the display units that have one. Other units get no label.
        /// </summary>
        private string GetLeakageUnit(string aBaseUnit)
        {
            switch (aBaseUnit)
            {
                case "m3":
                    return "m3/h";
                case "m³":
                    return "m³/h";
                case "MJ":
                    return "MJ/h";
                case "kWh":
                    return "kW";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Returns true when a write is needed. With detection checked, the limit and period are
        /// validated first: an error stops, and a change forces a write. Otherwise it falls through
        /// to the flag and reset comparison used for tampering.
        /// </summary>
        private bool CheckLeakage()
        {
            if (chbLeakageEnabled.Checked)
            {
                // 255 is the largest residual limit, since the device stores it as a byte.
                switch (CheckLimitAndPeriod(tbLeakageLimit, _LeakageLimit, 255, tbLeakagePeriod, _LeakagePeriod))
                {
                    case LimitAndPeriod.Error:
                        return false;
                    case LimitAndPeriod.Change:
                        return true;
                }
            }

            if (!_OperationModeRead)
                return chbLeakageEnabled.Checked;
            if (chbLeakageEnabled.Checked != _OperationMode.ResidualLeakDetection)
                return true;
            return chbLeakageReset.Checked;
        }

        /// <summary>
        /// Writes the residual leak flag, an optional reset, and, when detection is checked, this
        /// input's limit and period converted back to device units. The cache is updated only after
        /// the write succeeds.
        /// </summary>
        private void WriteLeakage()
        {
            int limitInUnit;
            byte leakagePeriod;
            ScoutInternalParameter[] leakageParams;

            UpdateProgress(0, 1);

            limitInUnit = _LeakageLimit;
            leakagePeriod = _LeakagePeriod;
            leakageParams = null;
            if (chbLeakageEnabled.Checked)
            {
                // GetLeakageLimit returns 0 for a limit above 255, so the byte cast never
                // truncates. CheckLeakage has already rejected 0.
                limitInUnit = (byte)GetLeakageLimit(tbLeakageLimit, 255);
                leakagePeriod = (byte)GetLeakagePeriod(tbLeakagePeriod);

                leakageParams = new ScoutInternalParameter[2];
                leakageParams[0] = new ScoutInternalParameter(residualFlow[(int)_Input], (byte)limitInUnit);
                leakageParams[1] = new ScoutInternalParameter(residualPeriod[(int)_Input], (byte)leakagePeriod);
            }

            if (!WriteAlarmStatus(rsWritingLeakage, AlarmID.Leakage, chbLeakageEnabled.Checked, chbLeakageReset.Checked, leakageParams, 1, 1))
            {
                ShowError(rsWriteFailed);
            }
            else
            {
                // The cached limit and period change only when they were sent. Sending them
                // requires detection to be enabled.
                if (chbLeakageEnabled.Checked)
                {
                    _LeakageLimit = (byte)limitInUnit;
                    _LeakagePeriod = leakagePeriod;
                }
                chbLeakageReset.Checked = false;
            }
        }

        /// <summary>
        /// Same enabling rule as the leakage page, applied to the broken pipe controls.
        /// </summary>
        private void EnableBrokenPipeItems()
        {
            bool enable = chbBrokenPipeEnabled.Checked;
            laBrokenPipeStart.Enabled = enable;
            tbBrokenPipeStart.Enabled = enable;
            laBrokenPipeStop.Enabled = enable;
            tbBrokenPipeStop.Enabled = enable;
            laBrokenPipeLimit.Enabled = enable;
            tbBrokenPipeLimit.Enabled = enable;
            laBrokenPipeLimitUnit.Enabled = enable;
            laBrokenPipePeriod.Enabled = enable;
            tbBrokenPipePeriod.Enabled = enable;
            laBrokenPipePeriodUnit.Enabled = enable;
            laBrokenPipeReset.Enabled = enable;
            chbBrokenPipeReset.Enabled = enable;
        }

        /// <summary>
        /// Same as ReadLeakage, but for the extreme leak threshold, whose range goes up to 0xffff,
        /// and for extreme leak events.
        /// </summary>
        private void ReadBrokenPipe()
        {
            string action;
            ScoutInternalParameterList paramList;
            double limitInUnit;
            double periodInUnit;
            ScoutAnswerReadLeakEventTable answerTable;
            DateTime leakDetectionStart, leakDetectionStop;

            UpdateProgress(0, 2);

            action = rsReadingBrokenPipe;
            ScoutInternalParameterID[] paramIDs;
            paramIDs = new ScoutInternalParameterID[4];
            paramIDs[0] = extremeFlow[(int)_Input];
            paramIDs[1] = extremePeriod[(int)_Input];
            paramIDs[2] = ScoutInternalParameterID.MEASUREMENT_STEP;
            // The list entries are: limit [2], period [3], step [4] and a further operation mode
            // entry [5]. The cached mode comes from entry [1].
            paramIDs[3] = ScoutInternalParameterID.OPERATION_MODE;
            paramList = ReadAlarmStatus(action, paramIDs, 1, 2);
            if (paramList == null)
                return;
            _BrokenPipeLimit = (int)paramList[2].Value;
            _BrokenPipePeriod = (byte)paramList[3].Value;
            _MeasurementStep = (byte)paramList[4].Value;

            // Same conversion as the residual limit: pulses per step, scaled by 60 over the step.
            limitInUnit = GetValue((ulong)_BrokenPipeLimit) * 60 / _MeasurementStep;
            tbBrokenPipeLimit.Text = limitInUnit.ToString();
            laBrokenPipeLimitUnit.Text = GetLeakageUnit(tbUnit.Text);
            periodInUnit = ((double)_BrokenPipePeriod * _MeasurementStep) / 60;
            tbBrokenPipePeriod.Text = periodInUnit.ToString();

            chbBrokenPipeEnabled.Checked = _OperationMode.ExtremeLeakDetection;
            if (_OperationMode.ExtremeLeakDetection)
            {
                if (_LeakEvents == null)
                {
                    answerTable = (ScoutAnswerReadLeakEventTable)SendRequest(new ScoutCommandReadLeakEventTable(), rsReadingBrokenPipe, 2, 2);
                    if (answerTable == null)
                        return;
                    _LeakEvents = answerTable.Events;
                }

                leakDetectionStart = DateTime.MinValue;
                leakDetectionStop = DateTime.MinValue;
                foreach (ScoutLeakEvent evnt in _LeakEvents)
                {
                    if (!evnt.Valid)
                        break;
                    if ((int)evnt.Status.Input == (int)_Input && evnt.Status.LeakType == ScoutLeakType.Extreme)
                    {
                        if (evnt.Status.EventType == ScoutLeakEventType.Occurence)
                            leakDetectionStart = evnt.TimeStamp;
                        else
                            leakDetectionStop = evnt.TimeStamp;
                        if (leakDetectionStart != DateTime.MinValue && leakDetectionStop != DateTime.MinValue)
                            break;
                    }
                }
                if (leakDetectionStart != DateTime.MinValue)
                    tbBrokenPipeStart.Text = leakDetectionStart.ToString();
                else
                    tbBrokenPipeStart.Text = "";
                if (leakDetectionStop != DateTime.MinValue)
                    tbBrokenPipeStop.Text = leakDetectionStop.ToString();
                else
                    tbBrokenPipeStop.Text = "";
            }

            _BrokenPipeRead = true;
        }

        /// <summary>
        /// Same decision as CheckLeakage, with the extreme limit allowed up to 0xffff.
        /// </summary>
        private bool CheckBrokenPipe()
        {
            if (chbBrokenPipeEnabled.Checked)
            {
                switch (CheckLimitAndPeriod(tbBrokenPipeLimit, _BrokenPipeLimit, 0xffff, tbBrokenPipePeriod, _BrokenPipePeriod))
                {
                    case LimitAndPeriod.Error:
                        return false;
                    case LimitAndPeriod.Change:
                        return true;
                }
            }

            if (!_OperationModeRead)
                return chbBrokenPipeEnabled.Checked;
            if (chbBrokenPipeEnabled.Checked != _OperationMode.ExtremeLeakDetection)
                return true;
            return chbBrokenPipeReset.Checked;
        }

        /// <summary>
        /// Same sequence as WriteLeakage for the extreme leak flag and parameters. The limit is
        /// sent as an int, so it can exceed 255.
        /// </summary>
        private void WriteBrokenPipe()
        {
            int limitInUnit;
            byte period;
            ScoutInternalParameter[] leakageParams;

            UpdateProgress(0, 1);

            limitInUnit = _BrokenPipeLimit;
            period = _BrokenPipePeriod;
            leakageParams = null;
            if (chbBrokenPipeEnabled.Checked)
            {
                // GetLeakageLimit returns 0 above 0xffff, and CheckBrokenPipe has already rejected
                // 0.
                limitInUnit = GetLeakageLimit(tbBrokenPipeLimit, 0xffff);
                period = (byte)GetLeakagePeriod(tbBrokenPipePeriod);

                leakageParams = new ScoutInternalParameter[2];
                leakageParams[0] = new ScoutInternalParameter(extremeFlow[(int)_Input], (int)limitInUnit);
                leakageParams[1] = new ScoutInternalParameter(extremePeriod[(int)_Input], (byte)period);
            }

            if (!WriteAlarmStatus(rsWritingLeakage, AlarmID.BrokenPipe, chbBrokenPipeEnabled.Checked, chbBrokenPipeReset.Checked, leakageParams, 1, 1))
            {
                ShowError(rsWriteFailed);
            }
            else
            {
                if (chbBrokenPipeEnabled.Checked)
                {
                    _BrokenPipeLimit = limitInUnit;
                    _BrokenPipePeriod = period;
                }
                chbBrokenPipeReset.Checked = false;
            }
        }

        /// <summary>
        /// The grid, detection state and reset controls follow the backflow enable checkbox.
        /// </summary>
        private void EnableBackFlowItems()
        {
            bool enable = chbBackFlowEnabled.Checked;
            laBackFlowDetected.Enabled = enable;
            chbBackFlowDetected.Enabled = enable;
            laBackFlowReset.Enabled = enable;
            chbBackFlowReset.Enabled = enable;
            fgBackFlow.Enabled = enable;
        }

        /// <summary>
        /// Reads the standard and special backflow thresholds, the detection months and the
        /// extended mode. From these it decides which kinds of backflow detection exist and whether
        /// one is on. When a backflow is detected, it fills the grid with detection months or with
        /// the events of the event table.
        /// </summary>
        private void ReadBackFlow()
        {
            ScoutInternalParameterID[] paramIDs;
            ScoutInternalParameterList paramList;
            ScoutAnswerReadBackFlowEventTable answerTable;
            int i;

            UpdateProgress(0, 2);

            // With the two entries ReadAlarmStatus prepends, the list reads: standard thresholds
            // [2] and [3], standard periods [4] and [5], special thresholds [6] and [7], and the
            // extended mode [8].
            paramIDs = new ScoutInternalParameterID[7];
            paramIDs[0] = ScoutInternalParameterID.BACKFLOW_STD_THRESHOLD_A;
            paramIDs[1] = ScoutInternalParameterID.BACKFLOW_STD_THRESHOLD_B;
            paramIDs[2] = ScoutInternalParameterID.BACKFLOW_STD_PERIOD_A;
            paramIDs[3] = ScoutInternalParameterID.BACKFLOW_STD_PERIOD_B;
            paramIDs[4] = ScoutInternalParameterID.BACKFLOW_SPEC_THRESHOLD_A;
            paramIDs[5] = ScoutInternalParameterID.BACKFLOW_SPEC_THRESHOLD_B;
            paramIDs[6] = ScoutInternalParameterID.EXTENDED_OPERATION_MODE;
            paramList = ReadAlarmStatus(rsReadingBackFlow, paramIDs, 1, 2);
            if (paramList == null)
                return;

            // A null value means the device returned no such parameter. Either threshold being
            // present marks that kind as available.
            _BackFlowSimple = paramList[2].Value != null || paramList[3].Value != null;
            _BackFlowAdvanced = paramList[6].Value != null || paramList[7].Value != null;

            // Detection counts as enabled when any threshold that is present is non-zero, standard
            // ones checked first.
            if (paramList[2].Value != null && ((byte)paramList[2].Value) != 0 || paramList[3].Value != null && ((byte)paramList[3].Value != 0))
                _BackFlowEnabled = true;
            else if (paramList[6].Value != null && ((byte)paramList[6].Value != 0) || paramList[7].Value != null && ((byte)paramList[7].Value != 0))
                _BackFlowEnabled = true;
            else
                _BackFlowEnabled = false;

            chbBackFlowEnabled.Checked = _BackFlowEnabled;
            // The enable checkbox can only be changed when at least one kind of threshold exists.
            chbBackFlowEnabled.Enabled = _BackFlowSimple || _BackFlowAdvanced;
            if (_BackFlowEnabled)
            {
                chbBackFlowDetected.Checked = (_ApplicationStatus & ScoutApplicationStatus.BackFlowDetected) != 0;
                if (chbBackFlowDetected.Checked)
                {
                    // With a single input, events are labelled "A" and only input A's months are
                    // shown.
                    bool singleInput = _OperationMode.InputCount == 1;
                    // When standard thresholds exist, the grid shows the detection months decoded
                    // from the period bitmasks. The event table is used only when they are absent.
                    if (_BackFlowSimple)
                    {
                        fgBackFlow.Cols.Count = 2;
                        fgBackFlow.Rows.Count = 1;
                        fgBackFlow.Cols.Fixed = 0;
                        fgBackFlow.Cols[0].Style = fgBackFlow.Styles.Normal;
                        fgBackFlow.Cols[0].Caption = rsInput;
                        fgBackFlow.Cols[0].Width = SelmeVia.UIUtils.ScaleSize(32, CurrentAutoScaleDimensions.Width);
                        fgBackFlow.Cols[1].Caption = rsMonthOfDetection;
                        fgBackFlow.Cols[1].Width = SelmeVia.UIUtils.ScaleSize(160, CurrentAutoScaleDimensions.Width);
                        ShowMonthsOfDetection("A", paramList[4].Value);
                        if (!singleInput)
                            ShowMonthsOfDetection("B", paramList[5].Value);
                    }
                    else
                    {
                        // The extended mode decides whether events are shown by volume (method 0)
                        // or by flow rate.
                        _ExtOperationMode = (ScoutExtendedOperationMode)paramList[8].Value;

                        // Row 0 is the header, so resetting to one row clears old events before
                        // the table is read.
                        fgBackFlow.Rows.Count = 1;
                        answerTable = (ScoutAnswerReadBackFlowEventTable)SendRequest(new ScoutCommandReadBackflowEventTable(), rsReadingBackFlow, 2, 2);
                        if (answerTable == null)
                            return;
                        if (_ExtOperationMode.BackflowDetectionMethod == 0)
                        {
                            fgBackFlow.Cols.Count = 4;
                            fgBackFlow.Cols.Fixed = 0;
                            fgBackFlow.Cols[0].Style = fgBackFlow.Styles.Normal;
                            fgBackFlow.Cols[0].Caption = rsInput;
                            fgBackFlow.Cols[0].Width = SelmeVia.UIUtils.ScaleSize(32, CurrentAutoScaleDimensions.Width);
                            fgBackFlow.Cols[1].Caption = rsDetectionDate;
                            fgBackFlow.Cols[1].Width = SelmeVia.UIUtils.ScaleSize(120, CurrentAutoScaleDimensions.Width);
                            fgBackFlow.Cols[2].Caption = rsEndDate;
                            fgBackFlow.Cols[2].Width = SelmeVia.UIUtils.ScaleSize(120, CurrentAutoScaleDimensions.Width);
                            fgBackFlow.Cols[3].Caption = rsVolume;
                            fgBackFlow.Cols[3].Width = SelmeVia.UIUtils.ScaleSize(50, CurrentAutoScaleDimensions.Width);

                            i = 0;
                            foreach (ScoutBackFlowEventByVolume evnt in answerTable.EventsByVolume)
                            {
                                if (evnt.Valid)
                                {
                                    // Row i is added before it is filled, and the first event
                                    // lands on row 1 below the header. Invalid entries are skipped
                                    // without stopping.
                                    fgBackFlow.Rows.Add();
                                    i++;
                                    fgBackFlow[i, 0] = singleInput ? "A" : evnt.Input.ToString();
                                    fgBackFlow[i, 1] = evnt.DetectionDate.ToString();
                                    fgBackFlow[i, 2] = evnt.EndDetectionDate.ToString();
                                    fgBackFlow[i, 3] = evnt.Volume.ToString();
                                }
                            }
                        }
                        else
                        {
                            // In the flow rate layout, column 1 is the end date and is followed by
                            // the two durations and the flow rate.
                            fgBackFlow.Cols.Count = 5;
                            fgBackFlow.Cols[0].Caption = rsInput;
                            fgBackFlow.Cols[1].Caption = rsEndDate;
                            fgBackFlow.Cols[2].Caption = rsDetectionDuration;
                            fgBackFlow.Cols[3].Caption = rsBackFlowDuration;
                            fgBackFlow.Cols[4].Caption = rsFlowRate;

                            i = 0;
                            foreach (ScoutBackFlowEventByFlowRate evnt in answerTable.EventsByFlowRate)
                            {
                                if (evnt.Valid)
                                {
                                    fgBackFlow.Rows.Add();
                                    i++;
                                    fgBackFlow[i, 0] = singleInput ? "A": evnt.Input.ToString();
                                    fgBackFlow[i, 1] = evnt.EndDetectionDate.ToString();
                                    fgBackFlow[i, 2] = evnt.DetectionDuration.ToString();
                                    fgBackFlow[i, 3] = evnt.BackflowDuration.ToString();
                                    fgBackFlow[i, 4] = evnt.FlowRate.ToString();
                                }
                            }
                        }
                    }
                }
            }

            _BackFlowRead = true;
        }

        /// <summary>
        /// Adds one grid row per set bit of the month mask. Bit 0 is the current month and each
        /// further bit is one month earlier, up to 13 months. A null or zero mask adds nothing.
        /// </summary>
        private void ShowMonthsOfDetection(string aInput, object aValue)
        {
            if (aValue == null || ((int)aValue) == 0)
                return;
            int value = (int)aValue;

            // New rows are appended after any existing ones, so input B's months follow input A's.
            int i = fgBackFlow.Rows.Count;
            DateTime timeStamp = DateTime.Now;
            // m runs over 1, 2, 4 … 0x1000, and the timestamp steps back one month per bit whether
            // or not the bit is set. Example: mask 5 lists the current month and the month two
            // before it, as "MM.yyyy".
            for (int m = 1; m < 0x2000; m <<= 1)
            {
                if ((value & m) != 0)
                {
                    fgBackFlow.Rows.Add();
                    fgBackFlow[i, 0] = aInput;
                    fgBackFlow[i, 1] = timeStamp.Month.ToString("D2") + '.' + timeStamp.Year;
                    i++;
                }
                timeStamp = timeStamp.AddMonths(-1);
            }
        }

        /// <summary>
        /// Nothing is written before the page has been read, since the kind of threshold is unknown
        /// until then.
        /// </summary>
        private bool CheckBackFlow()
        {
            if (!_BackFlowRead)
                return false;
            if (chbBackFlowEnabled.Checked != _BackFlowEnabled)
                return true;
            return chbBackFlowReset.Checked;
        }

        /// <summary>
        /// Writes the backflow thresholds when the enable state changed, plus an optional reset of
        /// the backflow status bit. On success the detection display is cleared.
        /// </summary>
        private void WriteBackFlow()
        {
            ScoutInternalParameter[] backFlowParams;

            UpdateProgress(0, 1);

            backFlowParams = null;
            // Enabling writes 1 and disabling writes 0 to the special thresholds when they exist,
            // and to the standard ones otherwise. Input B's threshold is written only on devices
            // with more than one input.
            if (chbBackFlowEnabled.Checked != _BackFlowEnabled)
            {
                byte chbVal = chbBackFlowEnabled.Checked ? (byte)1 : (byte)0;
                int nPars = _OperationMode.InputCount == 1 ? 1 : 2;
                backFlowParams = new ScoutInternalParameter[nPars];
                backFlowParams[0] = new ScoutInternalParameter(_BackFlowAdvanced ? ScoutInternalParameterID.BACKFLOW_SPEC_THRESHOLD_A : ScoutInternalParameterID.BACKFLOW_STD_THRESHOLD_A, chbVal);
                if (nPars > 1)
                    backFlowParams[1] = new ScoutInternalParameter(_BackFlowAdvanced ? ScoutInternalParameterID.BACKFLOW_SPEC_THRESHOLD_B : ScoutInternalParameterID.BACKFLOW_STD_THRESHOLD_B, chbVal);
            }
            // aDetectionEnabled is passed as true so that WriteAlarmStatus includes the threshold
            // parameters. The backflow case leaves the operation mode unchanged.
            if (!WriteAlarmStatus(rsWritingEventSts, AlarmID.BackFlow, true, chbBackFlowReset.Checked, backFlowParams, 1, 1))
            {
                ShowError(rsWriteFailed);
            }
            else
            {
                chbBackFlowDetected.Checked = false;
                chbBackFlowReset.Checked = false;
                fgBackFlow.Rows.Count = 1;
                _BackFlowEnabled = chbBackFlowEnabled.Checked;
            }
        }

        /// <summary>
        /// Reads only the operation mode into the cache. Returns false if the request failed, after
        /// SendRequest has shown the error.
        /// </summary>
        private bool ReadOperationMode(string aAction, int aDone, int aMax)
        {
            ScoutInternalParameterID paramID;
            ScoutAnswerReadInternalParameters answerParams;

            paramID = ScoutInternalParameterID.OPERATION_MODE;
            answerParams = (ScoutAnswerReadInternalParameters)SendRequest(new ScoutCommandReadInternalParameters(paramID), aAction, aDone, aMax);
            if (answerParams == null)
                return false;
            _OperationMode = (ScoutOperationMode)answerParams.Parameters[0].Value;
            _OperationModeRead = true;
            return true;
        }

        /// <summary>
        /// Reads the application status and operation mode, followed by the caller's parameters, in
        /// one request. It refreshes both caches and returns the whole list, so caller parameter k
        /// is at index k + 2. Returns null on failure.
        /// </summary>
        private ScoutInternalParameterList ReadAlarmStatus(string aAction, ScoutInternalParameterID[] aParams, int aDone, int aMax)
        {
            int n = 2;
            if (aParams != null)
                n += aParams.Length;

            ScoutInternalParameterID[] paramIDs;
            // Example: ReadLeakage passes 3 IDs, so 5 are requested, and the measurement step is
            // read back at index 4.
            paramIDs = new ScoutInternalParameterID[n];
            paramIDs[0] = ScoutInternalParameterID.APPLICATION_STATUS;
            paramIDs[1] = ScoutInternalParameterID.OPERATION_MODE;
            if (aParams != null)
            {
                for (int i = 0; i < aParams.Length; i++)
                    paramIDs[i + 2] = aParams[i];
            }

            ScoutAnswerReadInternalParameters answerParams;
            answerParams = (ScoutAnswerReadInternalParameters)SendRequest(new ScoutCommandReadInternalParameters(paramIDs), aAction, aDone, aMax);
            if (answerParams == null)
                return null;

            // The status value is unboxed as a byte before it is cast to the flags enum.
            _ApplicationStatus = (ScoutApplicationStatus)(byte)answerParams.Parameters[0].Value;
            _OperationMode = (ScoutOperationMode)answerParams.Parameters[1].Value;
            _OperationModeRead = true;

            return answerParams.Parameters;
        }

        /// <summary>
        /// Read-modify-write of the alarm settings. The current status and mode are read, only the
        /// given alarm's reset bit and detection flag are changed, and they are written back with
        /// the extra parameters. Returns false on any failure or rejected parameter.
        /// </summary>
        private bool WriteAlarmStatus(string aAction, AlarmID aAlarmID, bool aDetectionEnabled, bool aReset, ScoutInternalParameter[] aParams, int aDone, int aMax)
        {
            // Reading first means the status and mode written back include changes made on the
            // device since the page was loaded.
            if (ReadAlarmStatus(aAction, null, aDone, aMax) == null)    // get current status for each alarm 
                return false;

            ScoutApplicationStatus applStatus;
            ScoutOperationMode opMode;
            // Works on copies, so the caches keep the device state until the write succeeds.
            applStatus = _ApplicationStatus;
            opMode = _OperationMode;
            switch (aAlarmID)
            {
                case AlarmID.Tampering:
                    if (aReset)
                        applStatus &= ~wirecutBit[(int)_Input];
                    opMode.WireCutDetection = aDetectionEnabled;
                    break;
                case AlarmID.Leakage:
                    if (aReset)
                        applStatus &= ~ScoutApplicationStatus.ResidualLeakDetected;
                    opMode.ResidualLeakDetection = aDetectionEnabled;
                    break;
                case AlarmID.BrokenPipe:
                    if (aReset)
                        applStatus &= ~ScoutApplicationStatus.ExtremeLeakDetected;
                    opMode.ExtremeLeakDetection = aDetectionEnabled;
                    break;
                case AlarmID.BackFlow:
                    if (aReset)
                        applStatus &= ~ScoutApplicationStatus.BackFlowDetected;
                    break;
            }

            // The extra parameters are sent only while detection is enabled, so disabling writes
            // just the status and the mode.
            int n = 2;
            if (aDetectionEnabled && aParams != null)
                n += aParams.Length;
            ScoutInternalParameter[] paramList;
            paramList = new ScoutInternalParameter[n];
            paramList[0] = new ScoutInternalParameter(ScoutInternalParameterID.APPLICATION_STATUS, applStatus);
            paramList[1] = new ScoutInternalParameter(ScoutInternalParameterID.OPERATION_MODE, (byte)opMode);
            if (aDetectionEnabled && aParams != null)
            {
                for (int i = 0; i < aParams.Length; i++)
                    paramList[i + 2] = aParams[i];
            }

            ScoutAnswerWriteInternalParameters answerParams;
            answerParams = (ScoutAnswerWriteInternalParameters)SendRequest(new ScoutCommandWriteInternalParameters(paramList), aAction, aDone, aMax);
            if (answerParams == null)
                return false;
            // A single non-OK parameter status fails the whole operation.
            for (int i = 0; i < answerParams.ParameterStatus.Length; i++)
            {
                if (answerParams.ParameterStatus[i].Status != ScoutResponseStatus.OK)
                    return false;
            }

            // cache data
            _ApplicationStatus = applStatus;
            _OperationMode = opMode;
            return true;
        }

        /// <summary>
        /// Writes the cached operation mode as a single parameter. Returns false on a failed
        /// request or a rejected value.
        /// </summary>
        private bool WriteOpperationMode(string aAction, int aDone, int aMax)
        {
            ScoutAnswerWriteInternalParameters answerParams;
            answerParams = (ScoutAnswerWriteInternalParameters)SendRequest(
                new ScoutCommandWriteInternalParameters(ScoutInternalParameterID.OPERATION_MODE, _OperationMode),
                aAction, aDone, aMax);
            if (answerParams == null)
                return false;
            if (answerParams.ParameterStatus[0].Status != ScoutResponseStatus.OK)
                return false;
            return true;
        }

        /// <summary>
        /// Adds the protocol's last error message, when there is one, on a new line after the given
        /// message.
        /// </summary>
        private void ShowError(string aMessage)
        {
            if (_Protocol.ErrorMessage != "")
                aMessage = aMessage + "\r\n" + _Protocol.ErrorMessage;
            SelmeVia.UIUtils.ErrorBox(this, aMessage);
        }

        /// <summary>
        /// Converts a per-hour limit typed in display units into device pulses per measurement
        /// step. Returns 0 for empty, unparseable or zero input and for results above aMaxLimit;
        /// callers treat 0 as invalid.
        /// </summary>
        private int GetLeakageLimit(TextBox aTextBox, int aMaxLimit)
        {
            double dLimit;
            try
            {
                dLimit = double.Parse(aTextBox.Text.Trim());
                if (dLimit == 0.0)
                    return 0;
            }
            catch (FormatException)
            {
                return 0;
            }
            // Example: 20 m3/h with step 15 gives 5 m3 per step, which at a weight of 1 m3 is 5
            // pulses.
            dLimit = dLimit * _MeasurementStep / 60;
            UInt32 newLimit = GetIndex(dLimit);
            // GetIndex's failure value 0xffffffff is above both limits used here, so a failed
            // conversion also returns 0.
            if (newLimit > aMaxLimit)
                return 0;
            return (int)newLimit;
        }

        /// <summary>
        /// Converts a typed period into device periods of _MeasurementStep each. Returns 0 for
        /// input that does not parse or overflows a byte.
        /// </summary>
        private byte GetLeakagePeriod(TextBox aTextBox)
        {
            try
            {
                string s = aTextBox.Text.Trim();
                // When the step is not a multiple of 60, fractional input is allowed and rounded.
                // Example: step 15 and "2" give round(120 / 15) = 8.
                if ((_MeasurementStep % 60) != 0)
                {
                    double dPeriod = double.Parse(s);
                    dPeriod = Math.Round((dPeriod * 60) / _MeasurementStep);
                    return (byte)dPeriod;
                }
                else
                    return (byte)((byte.Parse(s) * 60) / _MeasurementStep);
            }
            catch (FormatException)
            {
            }
            catch (OverflowException)
            {
            }
            return 0;
        }

        /// <summary>
        /// Validates the limit and period text against the cached device values. Each failure is
        /// reported with its own message, in the order pulse weight, measurement step, limit,
        /// period.
        /// </summary>
        private LimitAndPeriod CheckLimitAndPeriod(TextBox aTextBoxLimit, int aLimit, int aMaxLimit, TextBox aTextBoxPeriod, byte aPeriod)
        {
            double pulseWeight;
            if (!SelmeVia.Utils.TryParse(cbPulseWeight.Text, out pulseWeight))
            {
                SelmeVia.UIUtils.ErrorBox(this, rsUnsupPulseWeight);
                return LimitAndPeriod.Error;
            }

            // A step of 0 means the page's parameters were never read. The conversions below would
            // divide by it.
            if (_MeasurementStep == 0)
            {
                SelmeVia.UIUtils.ErrorBox(this, rsNoLeakageDetails);
                return LimitAndPeriod.Error;
            }

            int newLimit = GetLeakageLimit(aTextBoxLimit, aMaxLimit);
            if (newLimit == 0)
            {
                SelmeVia.UIUtils.ErrorBox(this, rsInvalidLimit);
                return LimitAndPeriod.Error;
            }
            byte newPeriod = GetLeakagePeriod(aTextBoxPeriod);
            if (newPeriod == 0)
            {
                SelmeVia.UIUtils.ErrorBox(this, rsInvalidPeriod);
                return LimitAndPeriod.Error;
            }
            // Equal converted values count as unchanged, even if the typed text differs from the
            // text shown after the read.
            if (newLimit == aLimit && newPeriod == aPeriod)
                return LimitAndPeriod.NoChange;
            return LimitAndPeriod.Change;
        }
        #endregion

        #region Remote procedures
        /// <summary>
        /// Parameterless device operation run by RemoteProc.
        /// </summary>
        private delegate void ExecuteProc();

        /// <summary>
        /// Sends one command to the module address and returns its inner answer, which callers cast
        /// to the answer type they expect. On failure it shows the protocol error and returns null,
        /// and progress is advanced only on success.
        /// </summary>
        private ScoutAnswer SendRequest(ScoutCommand aCommand, string aAction, int aDone, int aTotal)
        {
            ScoutResponseRemote answer;

            ShowProtocolAction(aAction);

            answer = _Protocol.SendFrame(new ScoutRequestSendFrame(_Address, aCommand));
            if (answer == null)
            {
                SelmeVia.UIUtils.ErrorBox(this, _Protocol.ErrorMessage);
                return null;
            }
            UpdateProgress(aDone, aTotal);
            return answer.Answer;
        }

        /// <summary>
        /// Runs a device operation with the form disabled and the progress form shown. Protocol and
        /// communication errors are reported, except a user termination, which ends the operation
        /// silently. The form is re-enabled afterwards.
        /// </summary>
        private void RemoteProc(ExecuteProc aProc)
        {
            try
            {
                Enabled = false;
                // Clears terminated state in the shared Scout reading manager and resets the
                // progress counters before each operation.
                DataManager.Instance.ReadingManagers.Scout.ClearTerminated();
                FoProgress.TotalCount = 0;
                FoProgress.DoneCount = 0;
                FoProgress.Show(this);
                aProc();
            }
            catch (ScoutException ex)
            {
                SelmeVia.UIUtils.ErrorBox(this, ex.Message);
            }
            catch (SelmeVia.Communication.ComException ex)
            {
                if (ex.Kind != SelmeVia.Communication.ComException.ComExceptionKind.UserTerminate)
                    SelmeVia.UIUtils.ErrorBox(this, ex.Message);
            }
            Enabled = true;
            FoProgress.Hide();
        }

        private void ShowProtocolAction(string aMessage)
        {
            FoProgress.ProtocolAction = aMessage;
        }

        /// <summary>
        /// Protocol callback: a null key clears the result list in the progress form, and any other
        /// key sets that key's message.
        /// </summary>
        private void UpdateActionState(string aKey, string aMessage)
        {
            if (aKey == null)
                FoProgress.ClearResult();
            else
                FoProgress.SetResult(aKey, aMessage);
        }

        /// <summary>
        /// Sets the progress counters and the bar from the same done and total values.
        /// </summary>
        private void UpdateProgress(int aDone, int aTotal)
        {
            FoProgress.DoneCount = aDone;
            FoProgress.TotalCount = aTotal;
            FoProgress.ProgressValue = aDone;
            FoProgress.ProgressMax = aTotal;
        }
        #endregion
    }
}
