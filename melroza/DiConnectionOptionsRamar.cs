/*
 * Shows a modal dialog that lists the available serial ports, preselects the port number stored in
 * the shared RDT configuration, and on OK writes the chosen number back and saves it. Execute is
 * the entry point: it builds the dialog, fills it through loadValues, shows it, and calls
 * storeValues only on OK. The Test button reuses DataManager's shared serial communicator,
 * switching it to the selected port if needed. It asks the Ramar protocol up to three times
 * whether the handheld answers, reports the outcome, and then puts the communicator back on its
 * previous port.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using SelmeVia;
using System.Collections;
using SelmeVia.Protocols.Ramar;
using SelmeVia.Communication;

namespace melroza
{
    public class DiConnectionOptionsRamar : Form
    {
        private static string rsHandTrackNotConnected
        {
            get { return Resources.DiConnectionOptionsRamar_HandTrackNotConnected; }
        }

        private static string rsHandTrackDetected
        {
            get { return Resources.DiConnectionOptionsRamar_HandTrackDetected; }
        }

        /// <summary>Required designer variable.</summary>
        private IContainer components = null;

        private ComboBox cbComPort;
        private Button buTest;
        private Label laCOMNumber;
        private Button buCancel;
        private Button buOK;
        private TextBox tbRAMAR;
        private Label laRAMAR;

        public DiConnectionOptionsRamar()
        {
            InitializeComponent();

            // DropDownList stops the user from typing text, so SelectedItem is always one of the
            // port entries that comNumber casts.
            cbComPort.DropDownStyle = ComboBoxStyle.DropDownList;
        }

        /// <summary>
        /// Returns true only when the dialog closed with OK, and only then is the port saved. The
        /// dialog is disposed in both cases.
        /// </summary>
        public static bool Execute()
        {
            DiConnectionOptionsRamar dialog = new DiConnectionOptionsRamar();

            dialog.loadValues();

            bool ret = false;

            if (UIUtils.ShowDialog(dialog) == DialogResult.OK)
            {
                dialog.storeValues();

                ret = true;
            }

            dialog.Dispose();

            return ret;
        }

        private void DiConnectionOptionsRamar_Load(object sender, EventArgs e)
        {
            UIUtils.CenterParent(this, Owner);
        }

        /// <summary>
        /// Taken once per dialog instance from the DataManager singleton; loadValues reads from it
        /// and storeValues writes to it.
        /// </summary>
        private SelmeVia.ConfigurationFileXml rdtConfig = DataManager.Instance.RdtConfig;

        private void loadValues()
        {
            // Port 1 is the fallback when nothing is stored. For example, if 3 is stored and the
            // ports are COM1 and COM3, COM3 is selected; if 5 is stored, the first listed port is
            // selected instead.
            int storedComNumber = (int)rdtConfig.GetValue(DataManager.rdtRamar, DataManager.rdtRamarComNumber, typeof(int), 1);

            ArrayList ports = new ArrayList();
            SerialPortExtendedList.GetPortList(ports);

            SerialPortExtendedInfo selectedInfo = null;

            foreach (SerialPortExtendedInfo info in ports)
            {
                cbComPort.Items.Add(info);

                if (info.PortNumber == storedComNumber)
                {
                    selectedInfo = info;
                }
            }

            if (selectedInfo != null)
            {
                cbComPort.SelectedItem = selectedInfo;
            }
            else
            {
                if (cbComPort.Items.Count > 0)
                {
                    cbComPort.SelectedIndex = 0;
                }
                else
                {
                    // With no ports listed there is no port number to store or test, so OK and
                    // Test are disabled.
                    buOK.Enabled = false;
                    buTest.Enabled = false;
                }
            }
        }

        private void storeValues()
        {
            // The new number is saved to the configuration file at once, not only held in memory.
            rdtConfig.SetValue(DataManager.rdtRamar, DataManager.rdtRamarComNumber, comNumber);
            rdtConfig.Save();
        }

        private int comNumber
        {
            get
            {
                // Needs a selected item; loadValues selects one whenever the list is not empty.
                return ((SerialPortExtendedInfo)cbComPort.SelectedItem).PortNumber;
            }
        }

        private void buTest_Click(object sender, EventArgs e)
        {
            // Stays disabled for the whole test so a second click cannot start an overlapping
            // test, and is re-enabled at the end.
            buTest.Enabled = false;
            // -1 marks a communicator that was not connected before the test; the restore step
            // below uses this to decide whether to reconnect.
            int oldComNumber = -1;


            try
            {
                if (DataManager.Instance.SerialCommunicator.Connected)
                {   //Vrati parametr z prvni polozky Parametru, ktera je cislo.
                    oldComNumber = int.Parse(DataManager.Instance.SerialCommunicator.ConnectionParams[SerialCommunicator.SerialParamNames[0]]);
                }
                // The connection is rebuilt only when the selected port differs from the current
                // one. For example, if it is connected on 2 and 4 is selected, it disconnects,
                // configures port 4 and connects; if it is already on 4, the open connection is
                // reused.
                if (oldComNumber != comNumber)
                {   //Hodnota se lisi oproti soucasnemu nastaveni.
                    DataManager.Instance.SerialCommunicator.Disconnect();
                    ProtocolRamar.SetTypicalRS232communicator(DataManager.Instance.SerialCommunicator, comNumber);
                    DataManager.Instance.SerialCommunicator.Connect();
                }

                // Attaches the communicator to the protocol so the presence check talks over the
                // port configured just above.
                DataManager.Instance.ProtocolRamar.Com = DataManager.Instance.SerialCommunicator;

                int i;
                // Up to three attempts, stopping at the first success, so i stays below 3 whenever
                // the device answered.
                for (i = 0; i < 3; i++)
                {
                    if (DataManager.Instance.ProtocolRamar.CheckHandtrackPresence())
                    {   //zkontroluj pritomnost do ruky vedene HandTracku.

                        break;
                    }
                }

                if (i >= 3)
                {
                    UIUtils.ErrorBox(this, rsHandTrackNotConnected);
                }
                else
                {
                    UIUtils.InfoBox(this, rsHandTrackDetected);
                }
            }
            catch (ComException x)
            {
                // Connection or check failures are shown here, and execution still reaches the
                // restore step below.
                UIUtils.ErrorBox(this, x.Message);
            }

            // Undoes the test's port change. The temporary connection is always closed, and the
            // old port is reconnected only if there was one. For example, with old -1 and selected
            // 2, the communicator ends up disconnected.
            if (oldComNumber != comNumber)
            {
                try
                {
                    DataManager.Instance.SerialCommunicator.Disconnect();

                    if (oldComNumber != -1)
                    {
                        ProtocolRamar.SetTypicalRS232communicator(DataManager.Instance.SerialCommunicator,oldComNumber);
                        DataManager.Instance.SerialCommunicator.Connect();
                    }
                }
                catch (ComException x)
                {
                    UIUtils.ErrorBox(this, x.Message);
                }
            }

            buTest.Enabled = true;
        }

        private void DiConnectionOptionsRamar_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is on, so the form sees keys before the controls: Return confirms and
            // Escape cancels, as the buttons do.
            if (e.KeyCode == Keys.Return && buOK.Enabled) //"Return"
            {
                this.DialogResult = DialogResult.OK;
            }
            else if (e.KeyCode == Keys.Escape) //"Escape"
            {
                this.DialogResult = DialogResult.Cancel;
            }
        }

        /// <summary>Clean up any resources being used.</summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>Required method for Designer support - do not modify
        /// the contents of this method with the code editor.</summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources =
                new SelmeVia.ComponentResourceManagerEx(typeof(DiConnectionOptionsRamar));
            this.cbComPort = new System.Windows.Forms.ComboBox();
            this.buTest = new System.Windows.Forms.Button();
            this.laCOMNumber = new System.Windows.Forms.Label();
            this.buCancel = new System.Windows.Forms.Button();
            this.buOK = new System.Windows.Forms.Button();
            this.tbRAMAR = new System.Windows.Forms.TextBox();
            this.laRAMAR = new System.Windows.Forms.Label();
            this.SuspendLayout();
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
            // tbRAMAR
            // 
            resources.ApplyResources(this.tbRAMAR, "tbRAMAR");
            this.tbRAMAR.Name = "tbRAMAR";
            // 
            // laRAMAR
            // 
            resources.ApplyResources(this.laRAMAR, "laRAMAR");
            this.laRAMAR.Name = "laRAMAR";
            // 
            // DiConnectionOptionsRamar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.tbRAMAR);
            this.Controls.Add(this.laRAMAR);
            this.Controls.Add(this.cbComPort);
            this.Controls.Add(this.buTest);
            this.Controls.Add(this.laCOMNumber);
            this.Controls.Add(this.buCancel);
            this.Controls.Add(this.buOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DiConnectionOptionsRamar";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DiConnectionOptionsRamar_KeyDown);
            this.Load += new System.EventHandler(this.DiConnectionOptionsRamar_Load);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
