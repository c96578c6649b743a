/*
 * Edits and saves the serial-link settings for the radio probe, and tests the link. Execute builds
 * the dialog and loadValues fills the controls from the shared rdtConfig. Execute then shows it
 * modally, and only on OK does storeValues write the values back and save them. The port combo
 * shows captions, and ComNumber turns the chosen caption back into a port number through
 * _PortList, so loadValues must run before ComNumber is read. The Test button moves the shared
 * SerialCommunicator to the chosen port for the test, then puts it back on the port it held
 * before.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using SelmeVia;
using SelmeVia.Protocols.Scout;
using SelmeVia.Communication;

namespace melroza
{
    public class DiConnectionOptionsScout : Form
    {
        #region Controls
        Label laCOMNumber;
        Button buCancel;
        Button buOK;
        ComboBox cbComPort;
        Button buTest;
        Label laWakeUpLength;
        ComboBox cbWakeUpLength;
        Label laPollingPoints;
        NumericUpDown nudPollingPoints;
        CheckBox chbGroupNumber;
        NumericUpDown nudGroupNumber;
        #endregion
        #region Fields
        /// <summary>
        /// Port list filled by loadValues; ComNumber searches it by caption, so it must be filled
        /// before ComNumber is used.
        /// </summary>
        private ArrayList _PortList;
        /// <summary>
        /// Shared configuration object, taken from DataManager when the form is constructed; both
        /// loadValues and storeValues go through it.
        /// </summary>
        private SelmeVia.ConfigurationFileXml rdtConfig = DataManager.Instance.RdtConfig;

        // nacita data o COM portech v zariadeni
        private void loadValues()
        {
            _PortList = new ArrayList();
            SerialPortExtendedList.GetPortList(_PortList);
            // Port 5 is used when no port number is stored.
            int comNumber = (int)rdtConfig.GetValue(DataManager.rdtScout, DataManager.rdtScoutComNumber, typeof(int), 5);
            string currentCaption = null;
            foreach (SerialPortExtendedInfo info in _PortList)
            {
                cbComPort.Items.Add(info.Caption);
                if (info.PortNumber == comNumber)
                    currentCaption = info.Caption;
            }
            // A stored port that no longer exists falls back to the first listed port; with an
            // empty list nothing is selected and ComNumber returns -1.
            if (currentCaption != null)
                cbComPort.SelectedItem = currentCaption;
            else if (_PortList.Count > 0)
                cbComPort.SelectedIndex = 0; // ak pôvodný com port nie je v zozname, a zoznam nie je prázdny, nastaví sa na prvý v zozname

            int wake = (int)rdtConfig.GetValue(DataManager.rdtScout, DataManager.rdtScoutWakeup, typeof(int), 1);
            // Maps the stored seconds to the combo index that matches _WakeupLengths {1, 3, 10};
            // any other stored value, e.g. 5, shows index 0 (1 s) and is saved as 1 on OK.
            if (wake == 10)
                cbWakeUpLength.SelectedIndex = 2;
            else if (wake == 3)
                cbWakeUpLength.SelectedIndex = 1;
            else
                cbWakeUpLength.SelectedIndex = 0;

            // Polling points live under the off-route subkey; the default 40 equals the control's
            // Maximum.
            nudPollingPoints.Value = (int)rdtConfig.GetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtScout, DataManager.rdtScoutPollingPoints, typeof(int), 40);

            // A group number of 0 means no group: the box is unchecked, the up-down is disabled
            // and keeps its designer default of 1.
            int groupNumber = (int)rdtConfig.GetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtScout, DataManager.rdtScoutGroupNumber, typeof(int), 0);
            chbGroupNumber.Checked = groupNumber != 0;
            nudGroupNumber.Enabled = groupNumber != 0;
            if (groupNumber != 0)
                nudGroupNumber.Value = groupNumber;
        }

        // ulozi data o zonde do rdt_config
        private void storeValues()
        {
            rdtConfig.SetValue(DataManager.rdtScout, DataManager.rdtScoutComNumber, ComNumber);
            // SelectedIndex indexes _WakeupLengths directly, so the combo items and the array must
            // stay in the same order; the hidden combo in route mode still writes back the value
            // it loaded.
            rdtConfig.SetValue(DataManager.rdtScout, DataManager.rdtScoutWakeup, _WakeupLengths[cbWakeUpLength.SelectedIndex]);
            rdtConfig.SetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtScout, DataManager.rdtScoutPollingPoints, (int)nudPollingPoints.Value);

            object groupNumber = null;
            // null is passed instead of a number when the box is unchecked; the up-down Minimum of
            // 1 keeps a checked value non-zero.
            if (chbGroupNumber.Checked && nudGroupNumber.Value != 0)
                groupNumber = (int)nudGroupNumber.Value;
            rdtConfig.SetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtScout, DataManager.rdtScoutGroupNumber, groupNumber);

            // All values are written in one Save; a cancelled dialog leaves the configuration
            // untouched.
            rdtConfig.Save();
        }

        /// <summary>
        /// Returns the port number whose caption equals the combo text, e.g. the entry with
        /// PortNumber 3 gives 3; an empty text or a caption not in _PortList gives -1.
        /// </summary>
        private int ComNumber
        {
            get
            {
                string caption = cbComPort.Text;
                if (caption != "")
                    foreach (SerialPortExtendedInfo info in _PortList)
                        if (info.Caption == caption)
                            return info.PortNumber;
                return -1;
            }
        }

        // V poli nizšie sú hodnoty WakeUp dĺžky (v sekundách).
        private static int[] _WakeupLengths = new int[] { 1, 3, 10 };
        #endregion
        #region Construction
        /// <summary>
        /// aOffRoute shows and enables the wake-up length choice; otherwise it is hidden.
        /// </summary>
        public DiConnectionOptionsScout(bool aOffRoute)
        {
            InitializeComponent();
            laWakeUpLength.Visible = aOffRoute;
            cbWakeUpLength.Visible = aOffRoute;
            cbWakeUpLength.Enabled = aOffRoute;
        }

        /// <summary>
        /// Returns true only when the user confirmed with OK; the dialog is disposed in both cases.
        /// </summary>
        public static bool Execute(bool aOffRoute)
        {
            DiConnectionOptionsScout dlg = new DiConnectionOptionsScout(aOffRoute);
            dlg.loadValues();

            bool result = false;

            if (SelmeVia.UIUtils.ShowDialog(dlg) == DialogResult.OK)
            {
                dlg.storeValues();
                result = true;
            }

            dlg.Dispose();
            return result;
        }
        #endregion
        #region Event handlers
        private void DiConnectionOptionsScout_Load(object sender, EventArgs e)
        {
            SelmeVia.UIUtils.CenterParent(this, Owner);
            cbComPort.DropDownStyle = ComboBoxStyle.DropDownList; // pocketove PC nedovolia nastavit vo VS vlastnost DropDownStyle
            cbWakeUpLength.DropDownStyle = ComboBoxStyle.DropDownList;
        }

        private void buOK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        private void buCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// KeyPreview is set in InitializeComponent, so these keys reach the form before the
        /// focused control; Esc and Enter close the dialog as the buttons do.
        /// </summary>
        private void DiConnectionOptionsScout_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)27) // 27 = esc, 13 = enter
            {
                e.Handled = true;
                this.buCancel_Click(sender, e);
            }
            else if (e.KeyChar == (char)13)
            {
                e.Handled = true;
                this.buOK_Click(sender, e);
            }
        }

        private void buTest_Click(object sender, EventArgs e)
        {
            // Overuje parametre a skusa sa spojit so zondou

            buTest.Enabled = false;
            // Stays -1 when the communicator is not connected; otherwise it is the port number
            // parsed from the first serial connection parameter.
            int currentComNumber = -1;
            try
            {
                // ak je aktualny com port ineho cisla ako pozadovany (napr. sa zmenil on nastaveni), treba ho kvoli testu zmenit
                if (DataManager.Instance.SerialCommunicator.Connected)
                    currentComNumber = int.Parse(DataManager.Instance.SerialCommunicator.ConnectionParams[SerialCommunicator.SerialParamNames[0]]);
                // Example: connected on 3 with 5 chosen, it disconnects, connects on 5, tests,
                // then reconnects on 3; not connected with 5 chosen, it connects on 5 and
                // afterwards only disconnects.
                if (currentComNumber != ComNumber)
                {
                    if (currentComNumber != -1)
                        DataManager.Instance.SerialCommunicator.Disconnect();
                    ScoutProtocol.SetTypicalRS232communicator(DataManager.Instance.SerialCommunicator, ComNumber);
                    DataManager.Instance.SerialCommunicator.Connect();
                }

                // The protocol must use the shared communicator before any probe command is sent.
                DataManager.Instance.ProtocolScout.Com = DataManager.Instance.SerialCommunicator;

                DataManager.Instance.ProtocolScout.ResetWavecard();
                // Resets the probe card and clears terminated readings of the Scout reading
                // manager before its information is shown.
                DataManager.Instance.ReadingManagers.Scout.ClearTerminated();
                DataManager.Instance.ProtocolScout.ShowWavecardInfo(this);
            }
            catch (ScoutException exception)
            {
                SelmeVia.UIUtils.ErrorBox(this, exception.Message);
            }
            catch (ComException exception)
            {
                SelmeVia.UIUtils.ErrorBox(this, exception.Message);
            }
            // obnov spojenie
            if (currentComNumber != ComNumber)
            {
                try
                {
                    DataManager.Instance.SerialCommunicator.Disconnect();
                    if (currentComNumber != -1)
                    {
                        ScoutProtocol.SetTypicalRS232communicator(DataManager.Instance.SerialCommunicator, currentComNumber);
                        DataManager.Instance.SerialCommunicator.Connect();
                    }
                }
                catch (ComException de)
                {
                    SelmeVia.UIUtils.ErrorBox(this, de.Message);
                }
            }

            buTest.Enabled = true;
        }

        private void chbGroupNumber_CheckedChanged(object sender, EventArgs e)
        {
            // Wired to CheckStateChanged, so the up-down follows the box.
            nudGroupNumber.Enabled = chbGroupNumber.Checked;
        }
        #endregion
        #region Windows Form Designer generated code
        private System.ComponentModel.IContainer components;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
        private void InitializeComponent()
        {
            SelmeVia.ComponentResourceManagerEx resources = new SelmeVia.ComponentResourceManagerEx(typeof(DiConnectionOptionsScout));
            this.laCOMNumber = new System.Windows.Forms.Label();
            this.buCancel = new System.Windows.Forms.Button();
            this.buOK = new System.Windows.Forms.Button();
            this.cbComPort = new System.Windows.Forms.ComboBox();
            this.buTest = new System.Windows.Forms.Button();
            this.laWakeUpLength = new System.Windows.Forms.Label();
            this.cbWakeUpLength = new System.Windows.Forms.ComboBox();
            this.laPollingPoints = new System.Windows.Forms.Label();
            this.nudPollingPoints = new System.Windows.Forms.NumericUpDown();
            this.chbGroupNumber = new System.Windows.Forms.CheckBox();
            this.nudGroupNumber = new System.Windows.Forms.NumericUpDown();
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
            this.buCancel.Name = "buCancel";
            this.buCancel.Click += new System.EventHandler(this.buCancel_Click);
            // 
            // buOK
            // 
            resources.ApplyResources(this.buOK, "buOK");
            this.buOK.Name = "buOK";
            this.buOK.Click += new System.EventHandler(this.buOK_Click);
            // 
            // cbComPort
            // 
            resources.ApplyResources(this.cbComPort, "cbComPort");
            this.cbComPort.Name = "cbComPort";
            // 
            // buTest
            // 
            resources.ApplyResources(this.buTest, "buTest");
            this.buTest.Name = "buTest";
            this.buTest.Click += new System.EventHandler(this.buTest_Click);
            // 
            // laWakeUpLength
            // 
            resources.ApplyResources(this.laWakeUpLength, "laWakeUpLength");
            this.laWakeUpLength.Name = "laWakeUpLength";
            // 
            // cbWakeUpLength
            // 
            this.cbWakeUpLength.Items.Add(resources.GetString("cbWakeUpLength.Items"));
            this.cbWakeUpLength.Items.Add(resources.GetString("cbWakeUpLength.Items1"));
            this.cbWakeUpLength.Items.Add(resources.GetString("cbWakeUpLength.Items2"));
            resources.ApplyResources(this.cbWakeUpLength, "cbWakeUpLength");
            this.cbWakeUpLength.Name = "cbWakeUpLength";
            // 
            // laPollingPoints
            // 
            resources.ApplyResources(this.laPollingPoints, "laPollingPoints");
            this.laPollingPoints.Name = "laPollingPoints";
            // 
            // nudPollingPoints
            // 
            resources.ApplyResources(this.nudPollingPoints, "nudPollingPoints");
            this.nudPollingPoints.Maximum = new decimal(new int[] {
            40,
            0,
            0,
            0});
            this.nudPollingPoints.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudPollingPoints.Name = "nudPollingPoints";
            this.nudPollingPoints.Value = new decimal(new int[] {
            40,
            0,
            0,
            0});
            // 
            // chbGroupNumber
            // 
            resources.ApplyResources(this.chbGroupNumber, "chbGroupNumber");
            this.chbGroupNumber.Name = "chbGroupNumber";
            this.chbGroupNumber.CheckStateChanged += new System.EventHandler(this.chbGroupNumber_CheckedChanged);
            // 
            // nudGroupNumber
            // 
            resources.ApplyResources(this.nudGroupNumber, "nudGroupNumber");
            this.nudGroupNumber.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.nudGroupNumber.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudGroupNumber.Name = "nudGroupNumber";
            this.nudGroupNumber.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // DiConnectionOptionsScout
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.cbComPort);
            this.Controls.Add(this.nudGroupNumber);
            this.Controls.Add(this.chbGroupNumber);
            this.Controls.Add(this.nudPollingPoints);
            this.Controls.Add(this.laPollingPoints);
            this.Controls.Add(this.cbWakeUpLength);
            this.Controls.Add(this.laWakeUpLength);
            this.Controls.Add(this.buTest);
            this.Controls.Add(this.laCOMNumber);
            this.Controls.Add(this.buCancel);
            this.Controls.Add(this.buOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DiConnectionOptionsScout";
            this.Load += new System.EventHandler(this.DiConnectionOptionsScout_Load);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.DiConnectionOptionsScout_KeyPress);
            this.ResumeLayout(false);

        }
        #endregion
        #endregion
    }
}
