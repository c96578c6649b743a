/*
 * A modal dialog for AlrenoRF connection settings: it reads the COM port, interface, interval,
 * timeout and antenna settings from the RDT configuration, lets the user test a connection, and
 * writes the choices back. Execute and ExecuteForReconnect create the form, call loadValues before
 * showing it, call storeValues only on OK, and then dispose it. loadValues fills the port list
 * and, if the communicator is already connected, records the original port and interface that
 * ComChange compares against. The Activated handler queries the live device once. buTest_Click
 * connects with the selected settings and then tries to reconnect with the previous ones.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using SelmeVia;
using SelmeVia.Communication;
using SelmeVia.Protocols.AlrenoRF;

namespace melroza
{
    #region DiConnectionOptionsAlrenoRF class definition

	//=================================================================================
	/// <summary>
	/// AlrenoRF connection options dialog box for AlrenoRF
	/// </summary>
	//=================================================================================
	public class DiConnectionOptionsAlrenoRF : System.Windows.Forms.Form
	{
		#region Constant, variables and properties

		/// <summary>
		/// Section in the client Config (not rdtConfig) whose keys LoadSIRTNames enumerates.
		/// </summary>
		private const string coSIRTNamesSection = @"AlrenoRF\SIRTNames";

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label laCOMNumber;
		private System.Windows.Forms.Button buCancel;
		private System.Windows.Forms.Button buOK;
		private System.Windows.Forms.Label laExpectedTInterval;
		private System.Windows.Forms.ComboBox cbComPort;
		private System.Windows.Forms.Label laExpectedLATIinterval;
		private System.Windows.Forms.Label laAutoPAMTimeOut;
		private System.Windows.Forms.Label laBatteryCharge;
		private System.Windows.Forms.TextBox tbBatteryCharge;
		private System.Windows.Forms.Label laConnected;
		private System.Windows.Forms.CheckBox chbConnected;
		private System.Windows.Forms.Button buTest;
		private System.Windows.Forms.ComboBox comboBoxInterface;
		private System.Windows.Forms.Label labelInterface;
		private System.Windows.Forms.NumericUpDown nudBUPInterval;
		private System.Windows.Forms.Label laBUPsec;
		private System.Windows.Forms.Label laLATsec;
		private System.Windows.Forms.NumericUpDown nudLATInterval;
		private System.Windows.Forms.Label laPAMmin;
		private System.Windows.Forms.NumericUpDown nudAutoPAMTimeOut;
		private System.Windows.Forms.Label laOffMin;
		private System.Windows.Forms.NumericUpDown nudAutoSwitchOff;
		private System.Windows.Forms.Label laAutoSwitchOff;
		private System.Windows.Forms.Label laExternalAntenna;
		private System.Windows.Forms.CheckBox chbExternalAntenna;
		private System.Windows.Forms.Label laBatteryChargePrc;
		
		/// <summary>
		/// Filled by loadValues; ComNumber maps combo box captions back to port numbers through
		/// this list.
		/// </summary>
		private System.Collections.ArrayList	_PortList;
		/// <summary>
		/// Last applied BUP interval, so nudBUPInterval_ValueChanged can find the current LAT/BUP
		/// ratio before the new value takes effect.
		/// </summary>
		private decimal							_PrevBUPInterval;
		/// <summary>
		/// Set only when the communicator is connected at load time, and set to -1 when a test
		/// reconnect fails, so ComChange then reports a change for any selected port.
		/// </summary>
		private int								_OriginalComNumber;
		private string							_OriginalInterface;
		/// <summary>
		/// Limits the live device query in the Activated handler to the first activation of this
		/// dialog instance.
		/// </summary>
		private bool							_ConnectedTested;

		/// <summary>
		/// helper property to get selected COM port number
		/// </summary>
		private int ComNumber
		{
			get	
			{
				// Looks up the caption shown in the combo box in _PortList; an empty caption or
				// one with no match gives -1.
				string caption = cbComPort.Text;
				if ( caption != "" ) {
					foreach ( SerialPortExtendedInfo portInfo in _PortList ) {
						if ( portInfo.Caption == caption ) {
							return portInfo.PortNumber;
						}
					}
				}
				return -1;
			}
		}

		/// <summary>
		/// helper property to get and set selected interface type
		/// </summary>
		private string Interface
		{
			// Index 1 means USB, and any other index, including -1 for no selection, reads as
			// Bluetooth; setting any value other than "USB" selects index 0.
			get	{ return comboBoxInterface.SelectedIndex == 1 ? "USB" : "Bluetooth"; }
			set { comboBoxInterface.SelectedIndex = value == "USB" ? 1 : 0; }
		}

		/// <summary>
		/// helper property to determine if COM port or interface changed
		/// </summary>
		private bool ComChange
		{
			// Evaluated from the controls, not the saved config, so it still reflects the user's
			// selection after storeValues has run.
			get { return ComNumber != _OriginalComNumber || Interface != _OriginalInterface; }
		}

		/// <summary>
		/// client configuration file
		/// </summary>
		private ConfigurationFileXml Config { get { return DataManager.Instance.Config; } }

		/// <summary>
		/// client configuration file for RDT
		/// </summary>
        private ConfigurationFileXml rdtConfig = DataManager.Instance.RdtConfig;
		#endregion

		#region Constructors

		//=================================================================================
		/// <summary>
		/// Constructor
		/// </summary>
		//=================================================================================
		public DiConnectionOptionsAlrenoRF(bool aOffRoute)
		{
			InitializeComponent();
		}

		//=================================================================================
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		//=================================================================================
		protected override void Dispose(bool disposing)
		{
			if ( disposing && components != null ) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// Control text and layout come from resources. BUP interval range is 5 to 60 (default 15),
		/// LAT interval range is 15 to 150 in steps of 15 (default 60), and both timeouts range
		/// from 0 to 255. chbConnected has AutoCheck off, so only code changes it.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new ComponentResourceManagerEx(typeof(DiConnectionOptionsAlrenoRF));
			this.laCOMNumber = new System.Windows.Forms.Label();
			this.buCancel = new System.Windows.Forms.Button();
			this.buOK = new System.Windows.Forms.Button();
			this.buTest = new System.Windows.Forms.Button();
			this.laExpectedTInterval = new System.Windows.Forms.Label();
			this.cbComPort = new System.Windows.Forms.ComboBox();
			this.laExpectedLATIinterval = new System.Windows.Forms.Label();
			this.laAutoPAMTimeOut = new System.Windows.Forms.Label();
			this.laBatteryCharge = new System.Windows.Forms.Label();
			this.tbBatteryCharge = new System.Windows.Forms.TextBox();
			this.laConnected = new System.Windows.Forms.Label();
			this.chbConnected = new System.Windows.Forms.CheckBox();
			this.comboBoxInterface = new System.Windows.Forms.ComboBox();
			this.labelInterface = new System.Windows.Forms.Label();
			this.nudBUPInterval = new System.Windows.Forms.NumericUpDown();
			this.laBUPsec = new System.Windows.Forms.Label();
			this.laLATsec = new System.Windows.Forms.Label();
			this.nudLATInterval = new System.Windows.Forms.NumericUpDown();
			this.laPAMmin = new System.Windows.Forms.Label();
			this.nudAutoPAMTimeOut = new System.Windows.Forms.NumericUpDown();
			this.laOffMin = new System.Windows.Forms.Label();
			this.nudAutoSwitchOff = new System.Windows.Forms.NumericUpDown();
			this.laAutoSwitchOff = new System.Windows.Forms.Label();
			this.laExternalAntenna = new System.Windows.Forms.Label();
			this.chbExternalAntenna = new System.Windows.Forms.CheckBox();
			this.laBatteryChargePrc = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// laCOMNumber
			// 
			resources.ApplyResources(this.laCOMNumber, "laCOMNumber");
			this.laCOMNumber.Name = "laCOMNumber";
			// 
			// buCancel
			// 
			resources.ApplyResources(this.buCancel, "buCancel");
			this.buCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buCancel.Name = "buCancel";
			// 
			// buOK
			// 
			resources.ApplyResources(this.buOK, "buOK");
			this.buOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buOK.Name = "buOK";
			// 
			// buTest
			// 
			resources.ApplyResources(this.buTest, "buTest");
			this.buTest.Name = "buTest";
			this.buTest.Click += new System.EventHandler(this.buTest_Click);
			// 
			// laExpectedTInterval
			// 
			resources.ApplyResources(this.laExpectedTInterval, "laExpectedTInterval");
			this.laExpectedTInterval.Name = "laExpectedTInterval";
			// 
			// cbComPort
			// 
			resources.ApplyResources(this.cbComPort, "cbComPort");
			this.cbComPort.Name = "cbComPort";
			// 
			// laExpectedLATIinterval
			// 
			resources.ApplyResources(this.laExpectedLATIinterval, "laExpectedLATIinterval");
			this.laExpectedLATIinterval.Name = "laExpectedLATIinterval";
			// 
			// laAutoPAMTimeOut
			// 
			resources.ApplyResources(this.laAutoPAMTimeOut, "laAutoPAMTimeOut");
			this.laAutoPAMTimeOut.Name = "laAutoPAMTimeOut";
			// 
			// laBatteryCharge
			// 
			resources.ApplyResources(this.laBatteryCharge, "laBatteryCharge");
			this.laBatteryCharge.Name = "laBatteryCharge";
			// 
			// tbBatteryCharge
			// 
			resources.ApplyResources(this.tbBatteryCharge, "tbBatteryCharge");
			this.tbBatteryCharge.Name = "tbBatteryCharge";
			this.tbBatteryCharge.ReadOnly = true;
			// 
			// laConnected
			// 
			resources.ApplyResources(this.laConnected, "laConnected");
			this.laConnected.Name = "laConnected";
			// 
			// chbConnected
			// 
			this.chbConnected.AutoCheck = false;
			resources.ApplyResources(this.chbConnected, "chbConnected");
			this.chbConnected.Name = "chbConnected";
			// 
			// comboBoxInterface
			// 
			resources.ApplyResources(this.comboBoxInterface, "comboBoxInterface");
			this.comboBoxInterface.Items.Add(resources.GetString("comboBoxInterface.Items"));
			this.comboBoxInterface.Items.Add(resources.GetString("comboBoxInterface.Items1"));
			this.comboBoxInterface.Name = "comboBoxInterface";
			// 
			// labelInterface
			// 
			resources.ApplyResources(this.labelInterface, "labelInterface");
			this.labelInterface.Name = "labelInterface";
			// 
			// nudBUPInterval
			// 
			resources.ApplyResources(this.nudBUPInterval, "nudBUPInterval");
			this.nudBUPInterval.Maximum = new decimal(new int[] { 60, 0, 0, 0 });
			this.nudBUPInterval.Minimum = new decimal(new int[] { 5, 0, 0, 0 });
			this.nudBUPInterval.Name = "nudBUPInterval";
			this.nudBUPInterval.Value = new decimal(new int[] { 15, 0, 0, 0 });
			this.nudBUPInterval.ValueChanged += new System.EventHandler(this.nudBUPInterval_ValueChanged);
			// 
			// laBUPsec
			// 
			resources.ApplyResources(this.laBUPsec, "laBUPsec");
			this.laBUPsec.Name = "laBUPsec";
			// 
			// laLATsec
			// 
			resources.ApplyResources(this.laLATsec, "laLATsec");
			this.laLATsec.Name = "laLATsec";
			// 
			// nudLATInterval
			// 
			resources.ApplyResources(this.nudLATInterval, "nudLATInterval");
			this.nudLATInterval.Increment = new decimal(new int[] { 15, 0, 0, 0 });
			this.nudLATInterval.Maximum = new decimal(new int[] { 150, 0, 0, 0 });
			this.nudLATInterval.Minimum = new decimal(new int[] { 15, 0, 0, 0 });
			this.nudLATInterval.Name = "nudLATInterval";
			this.nudLATInterval.Value = new decimal(new int[] { 60, 0, 0, 0 });
			// 
			// laPAMmin
			// 
			resources.ApplyResources(this.laPAMmin, "laPAMmin");
			this.laPAMmin.Name = "laPAMmin";
			// 
			// nudAutoPAMTimeOut
			// 
			resources.ApplyResources(this.nudAutoPAMTimeOut, "nudAutoPAMTimeOut");
			this.nudAutoPAMTimeOut.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
			this.nudAutoPAMTimeOut.Name = "nudAutoPAMTimeOut";
			this.nudAutoPAMTimeOut.Value = new decimal(new int[] { 5, 0, 0, 0 });
			// 
			// laOffMin
			// 
			resources.ApplyResources(this.laOffMin, "laOffMin");
			this.laOffMin.Name = "laOffMin";
			// 
			// nudAutoSwitchOff
			// 
			resources.ApplyResources(this.nudAutoSwitchOff, "nudAutoSwitchOff");
			this.nudAutoSwitchOff.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
			this.nudAutoSwitchOff.Name = "nudAutoSwitchOff";
			this.nudAutoSwitchOff.Value = new decimal(new int[] { 5, 0, 0, 0 });
			// 
			// laAutoSwitchOff
			// 
			resources.ApplyResources(this.laAutoSwitchOff, "laAutoSwitchOff");
			this.laAutoSwitchOff.Name = "laAutoSwitchOff";
			// 
			// laExternalAntenna
			// 
			resources.ApplyResources(this.laExternalAntenna, "laExternalAntenna");
			this.laExternalAntenna.Name = "laExternalAntenna";
			// 
			// chbExternalAntenna
			// 
			resources.ApplyResources(this.chbExternalAntenna, "chbExternalAntenna");
			this.chbExternalAntenna.Name = "chbExternalAntenna";
			// 
			// laBatteryChargePrc
			// 
			resources.ApplyResources(this.laBatteryChargePrc, "laBatteryChargePrc");
			this.laBatteryChargePrc.Name = "laBatteryChargePrc";
			// 
			// DiConnectionOptionsAlrenoRF
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.laBatteryChargePrc);
			this.Controls.Add(this.chbExternalAntenna);
			this.Controls.Add(this.laExternalAntenna);
			this.Controls.Add(this.laOffMin);
			this.Controls.Add(this.nudAutoSwitchOff);
			this.Controls.Add(this.laAutoSwitchOff);
			this.Controls.Add(this.laPAMmin);
			this.Controls.Add(this.nudAutoPAMTimeOut);
			this.Controls.Add(this.laLATsec);
			this.Controls.Add(this.nudLATInterval);
			this.Controls.Add(this.laBUPsec);
			this.Controls.Add(this.nudBUPInterval);
			this.Controls.Add(this.comboBoxInterface);
			this.Controls.Add(this.labelInterface);
			this.Controls.Add(this.chbConnected);
			this.Controls.Add(this.laConnected);
			this.Controls.Add(this.tbBatteryCharge);
			this.Controls.Add(this.laBatteryCharge);
			this.Controls.Add(this.laAutoPAMTimeOut);
			this.Controls.Add(this.laExpectedLATIinterval);
			this.Controls.Add(this.cbComPort);
			this.Controls.Add(this.laExpectedTInterval);
			this.Controls.Add(this.buTest);
			this.Controls.Add(this.laCOMNumber);
			this.Controls.Add(this.buCancel);
			this.Controls.Add(this.buOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DiConnectionOptionsAlrenoRF";
			this.Load += new System.EventHandler(this.DiConnectionOptionsAlrenoRF_Load);
			this.Activated += new System.EventHandler(this.DiConnectionOptionsAlrenoRF_Activated);
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.DiConnectionOptionsAlrenoRF_KeyPress);
			this.ResumeLayout(false);
		}
		#endregion

		#region Public methods

		//=================================================================================
		/// <summary>
		/// execute
		/// </summary>
		//=================================================================================
		public static bool Execute(bool aOffRoute)
		{
			// loadValues must run before ShowDialog so that the Load and Activated handlers see
			// populated controls and the original port is recorded.
			DiConnectionOptionsAlrenoRF dlg = new DiConnectionOptionsAlrenoRF(aOffRoute);
			dlg.loadValues();
			bool retVal = false;
			if ( UIUtils.ShowDialog(dlg) == DialogResult.OK ) {
				dlg.storeValues();
				AlrenoRFCommunicator alrenoCom = DataManager.Instance.AlrenoRFCommunicator;
				// Non-short-circuit ORs: the result is true when the port or interface changed,
				// the communicator is disconnected, or the SIRT reports that a reconnect is
				// needed; for example, the same port while disconnected still gives true.
				retVal = dlg.ComChange | !alrenoCom.Connected | alrenoCom.SIRT.ReconnectNeeded;
			}
			dlg.Dispose();
			return retVal;
		}

		//=================================================================================
		/// <summary>
		/// ExecuteForReconnect
		/// </summary>
		//=================================================================================
		public static bool ExecuteForReconnect()
		{
            DiConnectionOptionsAlrenoRF dlg = new DiConnectionOptionsAlrenoRF(true);
			dlg.loadValues();
			// Returns only whether the user confirmed with OK, regardless of connection state.
			bool retVal = UIUtils.ShowDialog(dlg) == DialogResult.OK;
			if ( retVal ) {
				dlg.storeValues();
			}
			dlg.Dispose();
			return retVal;
		}
		#endregion

		#region Event handlers

		//=================================================================================
		/// <summary>
		/// DiConnectionOptionsAlrenoRF_Load
		/// </summary>
		//=================================================================================
		private void DiConnectionOptionsAlrenoRF_Load(object sender, System.EventArgs e)
		{
			// center the form
        	UIUtils.CenterParent(this, Owner);
			// DropDownList allows only listed captions, so ComNumber can always match the text
			// unless nothing is selected.
			cbComPort.DropDownStyle = ComboBoxStyle.DropDownList;
		}

		//=================================================================================
		/// <summary>
		/// loadValues
		/// </summary>
		//=================================================================================
		private void loadValues()
		{
			LoadSIRTNames();
			// COM port number and list of available ones
			_PortList = new System.Collections.ArrayList();
			SerialPortExtendedList.GetPortList(_PortList);
			// Port 1 is the default when no port number is stored.
			int comNumber = (int)rdtConfig.GetValue(DataManager.rdtAlrenoRF, DataManager.rdtAlrenoRFComNumber, typeof(int), 1);
            string preferredCaption = null;
			foreach ( SerialPortExtendedInfo portInfo in _PortList ) {
				cbComPort.Items.Add(portInfo.Caption);
				if ( portInfo.PortNumber == comNumber ) {
					preferredCaption = portInfo.Caption;
				}
			}
			// Selects the stored port's caption if it is present; otherwise the first port; with
			// no ports nothing is selected and ComNumber returns -1.
			if ( preferredCaption != null ) {
				cbComPort.SelectedItem = preferredCaption;
			} else if ( _PortList.Count > 0 ) {
				cbComPort.SelectedIndex = 0;
			}

			Interface = (string)rdtConfig.GetValue(DataManager.rdtAlrenoRF, DataManager.rdtAlrenoRFSIRTInterface, typeof(string), "Bluetooth");

			// keep original COM port number if already connected
			if ( DataManager.Instance.AlrenoRFCommunicator.Connected ) {
				_OriginalComNumber = comNumber;
				_OriginalInterface = Interface;
			}

			// _PrevBUPInterval must be set before nudBUPInterval.Value, because a changed Value
			// fires ValueChanged, which divides by it; stored 20 gives factor round(60/20)=3, so
			// LAT spans 20 to 200. Stored values outside a control's range make the Value setter
			// throw.
			_PrevBUPInterval = (int)rdtConfig.GetValue(DataManager.rdtAlrenoRF, DataManager.rdtAlrenoRFexpBUPInterval, typeof(int), 15);
			nudBUPInterval.Value = _PrevBUPInterval;
			// Overrides the LAT value set by ValueChanged; the default is four times the BUP
			// interval, for example 60 for 15.
			nudLATInterval.Value = (int)rdtConfig.GetValue(DataManager.rdtAlrenoRF, DataManager.rdtAlrenoRFexpLATInterval, typeof(int), 4 * (int)_PrevBUPInterval);

			nudAutoPAMTimeOut.Value = (int)rdtConfig.GetValue(DataManager.rdtAlrenoRF, DataManager.rdtAlrenoRFAutoPAMTimeout, typeof(int), 3);
			nudAutoSwitchOff.Value = (int)rdtConfig.GetValue(DataManager.rdtAlrenoRF, DataManager.rdtAlrenoRFautoOffTimeout, typeof(int), 0);

			// Any nonzero stored value checks the box.
			chbExternalAntenna.Checked = ((int)rdtConfig.GetValue(DataManager.rdtAlrenoRF, DataManager.rdtAlrenoRFuseExternalAntena, typeof(int), 0 )) != 0;
		}

		//=================================================================================
		/// <summary>
		/// DiConnectionOptionsAlrenoRF_Activated
		/// </summary>
		//=================================================================================
		private void DiConnectionOptionsAlrenoRF_Activated(object sender, System.EventArgs e)
		{
			// Activated fires each time the form regains focus, so the flag keeps the blocking
			// device calls to the first time.
			if ( !_ConnectedTested ) {
				// Paints the form before the blocking battery query.
				this.Update();		
				AlrenoRFCommunicator alrenoCom = DataManager.Instance.AlrenoRFCommunicator;
				if ( alrenoCom.Connected ) {
					// Counts as connected only in the Open or Active state.
					chbConnected.Checked = alrenoCom.SIRT.State == SIRTState.Open || alrenoCom.SIRT.State == SIRTState.Active;
					Cursor.Current = Cursors.WaitCursor;
					// A failed battery read is ignored and leaves the text box as it was.
					try	{
						tbBatteryCharge.Text = DataManager.Instance.ProtocolAlrenoRF.GetSIRTBatteryLevel().ToString();
					} catch { }
					Cursor.Current = Cursors.Default;
				}
				_ConnectedTested = true;
			}
		}

		//=================================================================================
		/// <summary>
		/// stores values
		/// </summary>
		//=================================================================================
		private void storeValues()
		{
			// The old values are read before any SetValue, so the comparisons further down detect
			// real changes.
			int oldAutoPamTimeOut = (int)rdtConfig.GetValue(DataManager.rdtAlrenoRF, DataManager.rdtAlrenoRFAutoPAMTimeout, typeof(int), 3);
			int oldAutoSwitchOff = (int)rdtConfig.GetValue(DataManager.rdtAlrenoRF, DataManager.rdtAlrenoRFautoOffTimeout, typeof(int), 0);
			int oldUseExtAnt = (int)rdtConfig.GetValue(DataManager.rdtAlrenoRF, DataManager.rdtAlrenoRFuseExternalAntena, typeof(int), 0);
			int newAutoPamTimeOut = (int)nudAutoPAMTimeOut.Value;
			int newAutoSwitchOff = (int)nudAutoSwitchOff.Value;
			int newUseExtAnt = chbExternalAntenna.Checked ? 1 : 0;

			rdtConfig.SetValue(DataManager.rdtAlrenoRF, DataManager.rdtAlrenoRFComNumber, ComNumber);
			rdtConfig.SetValue(DataManager.rdtAlrenoRF, DataManager.rdtAlrenoRFSIRTInterface, Interface);
			rdtConfig.SetValue(DataManager.rdtAlrenoRF, DataManager.rdtAlrenoRFexpBUPInterval, (int)nudBUPInterval.Value);
			rdtConfig.SetValue(DataManager.rdtAlrenoRF, DataManager.rdtAlrenoRFexpLATInterval, (int)nudLATInterval.Value);
			rdtConfig.SetValue(DataManager.rdtAlrenoRF, DataManager.rdtAlrenoRFAutoPAMTimeout, newAutoPamTimeOut);
			rdtConfig.SetValue(DataManager.rdtAlrenoRF, DataManager.rdtAlrenoRFautoOffTimeout, newAutoSwitchOff);
			rdtConfig.SetValue(DataManager.rdtAlrenoRF, DataManager.rdtAlrenoRFuseExternalAntena, newUseExtAnt);
			
			// The antenna-changed key is written only when the checkbox differs from the stored
			// setting.
			if ( newUseExtAnt != oldUseExtAnt ) {
				rdtConfig.SetValue(DataManager.rdtAlrenoRF, DataManager.rdtAlrenoRFAntenaChanged, 2);
			}

			// The configuration is saved before anything is pushed to the device, so the new
			// values persist even if a register write fails.
			rdtConfig.Save();

			if ( newAutoPamTimeOut != oldAutoPamTimeOut || newAutoSwitchOff != oldAutoSwitchOff ) {
				AlrenoRFCommunicator com = DataManager.Instance.AlrenoRFCommunicator;
				AlrenoRFProtocol alrenoRf = DataManager.Instance.ProtocolAlrenoRF;
				// Pushes to the device only over the existing connection with an unchanged port
				// and interface; otherwise the change reaches the configuration only. The byte
				// cast fits because both controls cap at 255.
				if ( com.Connected && !ComChange ) {
					try	{
						Cursor.Current = Cursors.WaitCursor;
						if ( newAutoPamTimeOut != oldAutoPamTimeOut ) {
							alrenoRf.WriteToCtrlRegister(SIRTCtrlAddress.AutoPAMTimeout, (byte)newAutoPamTimeOut);
						}
						if ( newAutoSwitchOff != oldAutoSwitchOff ) {
							alrenoRf.WriteToCtrlRegister(SIRTCtrlAddress.AutoOffTimeout, (byte)newAutoSwitchOff);
							// Keeps the reading manager's inactivity timeout in step with the
							// value written to the device.
							DataManager.Instance.ReadingManagers.AlrenoRF._SIRTInactivityTimeout = newAutoSwitchOff;
						}
						Cursor.Current = Cursors.Default;
					} catch( Exception ex )	{
						Cursor.Current = Cursors.Default;
						UIUtils.ErrorBox(this, ex.Message);
					}
				}
			}
		}

		//=================================================================================
		/// <summary>
		/// DiConnectionOptionsAlrenoRF_KeyPress
		/// </summary>
		//=================================================================================
		private void DiConnectionOptionsAlrenoRF_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// With KeyPreview on, the form sees keys before its controls; setting DialogResult
			// closes the modal dialog, so Enter acts like OK and Escape like Cancel.
			if ( e.KeyChar == (char)System.Windows.Forms.Keys.Escape ) {
				e.Handled = true;
				this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			} else if ( e.KeyChar == '\r' ) {
				e.Handled = true;
				this.DialogResult = System.Windows.Forms.DialogResult.OK;
			}
		}

		//=================================================================================
		/// <summary>
		/// test button click
		/// </summary>
		//=================================================================================
		private void buTest_Click(object sender, System.EventArgs e)
		{
			buTest.Enabled = false;
			// -1 marks that no connection existed before the test, so there is nothing to
			// disconnect first or to restore afterward.
			int prevNum = -1;
            string prevInterface = null;
            AlrenoRFCommunicator com = DataManager.Instance.AlrenoRFCommunicator;
			VelleriaProtocolAlrenoRF alrenoRF = DataManager.Instance.ProtocolAlrenoRF;
			try	{
				if ( com.Connected ) {
					prevNum = com.COMNumber;
                    prevInterface = (string)com.SIRTInterface;
				}
				// Reconnects only when the selection differs from the live connection; otherwise
				// the test reuses it.
				if ( prevNum != ComNumber || prevInterface != Interface ) {
					if ( prevNum != -1 ) {
						com.Disconnect();
					}
                    com.COMNumber = ComNumber;
                    com.SIRTInterface = (SIRTInterface)Interface;
					// Extend the timeout for Bluetooth connection, but keep it short for USB connection.
					com.OpenChannelTimeout = Interface == "Bluetooth" ? 3000 : 1000;
					com.Connect();
				}
				// Clears the terminated state before querying the battery level, the ID (shown as
				// 8 hex digits) and the version info.
				alrenoRF.Com = com;
				DataManager.Instance.ReadingManagers.AlrenoRF.ClearTerminated();
				tbBatteryCharge.Text = alrenoRF.GetSIRTBatteryLevel().ToString();
				uint sirtId = alrenoRF.GetSIRTID();
				string msg = Resources.DiConnectionOptionsAlrenoRF_SIRTID + ": " + sirtId.ToString("X8") + "\r\n" + alrenoRF.GetSIRTVersionInfo();
				chbConnected.Checked = true;
				UIUtils.InfoBox(this, msg);
			} catch (Exception exc) {
				// On any failure the battery text is cleared and the connected box is unchecked.
				tbBatteryCharge.Text = "";
				chbConnected.Checked = false;
				UIUtils.ErrorBox(this, exc.Message);
			}
			// reconnect with previous settings
			if ( prevNum != ComNumber || prevInterface != Interface ) {
				// Drops the test connection and reconnects with the earlier port and interface,
				// but only if a connection existed before the test.
				try {
					if ( com.Connected ) {
						com.Disconnect();
					}
					if ( prevNum != -1 ) {
						com.COMNumber = prevNum;
						com.SIRTInterface = (SIRTInterface)prevInterface;
						DataManager.Instance.Com.Connect();
					}
				} catch (Exception exc) {
					UIUtils.ErrorBox(this, exc.Message);
					_OriginalComNumber = -1;
				}
			}
			// Re-enabled whether the test succeeded or failed.
			buTest.Enabled = true;
		}

		private void LoadSIRTNames()
		{
			string[] keys = Config.GetKeyNames(coSIRTNamesSection);
			
			// A null key list means the section is absent and nothing is read.
			if ( keys != null )
			{
				foreach ( string key in keys )
				{
                    string setValue = (string)Config.GetValue(coSIRTNamesSection, key, typeof(string));
				}
			}
		}

		#endregion

		//=================================================================================
		/// <summary>
		/// nudBUPInterval_ValueChanged
		/// </summary>
		//=================================================================================
		private void nudBUPInterval_ValueChanged(object sender, System.EventArgs e)
		{
			// Keeps LAT as a whole multiple of BUP, clamped to 1 through 10 times. For example,
			// LAT 60 with previous BUP 15 gives factor 4, so a new BUP of 20 sets the range 20 to
			// 200, step 20, value 80. Decimal Math.Round rounds midpoints to even, so a ratio of
			// 2.5 gives 2.
			decimal factor = Math.Min( Math.Round( nudLATInterval.Value / _PrevBUPInterval ), 10 );
			if ( factor < 1 ) {
				factor = 1;
			}
			_PrevBUPInterval = nudBUPInterval.Value;
			nudLATInterval.Minimum = _PrevBUPInterval * 1;
			nudLATInterval.Maximum = _PrevBUPInterval * 10;
			nudLATInterval.Increment = _PrevBUPInterval;
			// Because the factor is clamped to 1 through 10, the value always falls within the new
			// Minimum and Maximum.
			nudLATInterval.Value = _PrevBUPInterval * factor;
		}
	}
	#endregion
}
