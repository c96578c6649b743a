/*
 * Lets the user pick the serial port for the reading probe and saves its number to the
 * configuration. Execute calls loadValues to fill the port list and preselect the saved port, then
 * shows the dialog. It calls storeValues only when the result is OK, and the shared rdtConfig
 * object carries the value between the two calls.
 */
namespace melroza
{
    using System;
    using System.Windows.Forms;
    using System.Collections;

    using SelmeVia;
    using SelmeVia.Protocols;

    /// <summary>
    /// Summary description for DiConnectionOptionsFlag.
    /// </summary>
    public class DiConnectionOptionsFlag : System.Windows.Forms.Form
    {
        #region Controls

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ComboBox cbPorts;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button buCancel;
		private System.Windows.Forms.Button buOK;

        #endregion Controls

        #region Public Properties

        private int comNumber
        {
            // Casts the selected item back to SerialPortExtendedInfo. It is read only from
            // storeValues, and loadValues disables OK when there is no port to select.
            get { return ((SerialPortExtendedInfo)cbPorts.SelectedItem).PortNumber; }
        }


        #endregion Public Properties

        #region Local Declarations

        /// <summary>
        /// Taken from DataManager when the form is created, and used by both loadValues and
        /// storeValues.
        /// </summary>
        private SelmeVia.ConfigurationFileXml rdtConfig
			= DataManager.Instance.RdtConfig;

        #endregion Local Declarations

        public DiConnectionOptionsFlag()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            cbPorts.DropDownStyle = ComboBoxStyle.DropDownList;
		}

		public static bool Execute()
		{
			DiConnectionOptionsFlag aForm = new DiConnectionOptionsFlag();
			aForm.loadValues();
			bool aReturn = false;
			if (UIUtils.ShowDialog(aForm) == DialogResult.OK)
			{
                aForm.storeValues();
				aReturn = true;
			}
			aForm.Dispose();
			return aReturn;
		}

        #region Event Handlers

		private void DiConnectionOptionsFlag_Load(object sender, System.EventArgs e)
		{
			UIUtils.CenterParent(this, Owner);
		}

		#endregion

		#region Methods

        private void loadValues()
		{
			// Reads the saved port number, with 1 as the default when none is stored.
			int aCOMNumber = (int)rdtConfig.GetValue(
				DataManager.rdtFlag, DataManager.rdtFlagComNumber, typeof(int), 1);

            ArrayList aPortList = new ArrayList();
            SerialPortExtendedList.GetPortList(aPortList);
            SerialPortExtendedInfo aDefPort = null;
            foreach (SerialPortExtendedInfo aPortInfo in aPortList)
            {
                cbPorts.Items.Add(aPortInfo);
                if (aPortInfo.PortNumber == aCOMNumber)
                    aDefPort = aPortInfo;
            }
            // The saved port is selected if it is still listed; otherwise the first listed port is
            // selected. For example, a saved port 3 with only ports 1 and 2 present selects port
            // 1. With no ports at all, nothing is selected and OK is disabled.
            if (aDefPort != null)
                cbPorts.SelectedItem = aDefPort;
            else if (cbPorts.Items.Count > 0)
                cbPorts.SelectedIndex = 0;
            else
                buOK.Enabled = false;
		}

		private void storeValues()
		{
			// Writes the chosen number under the same keys that loadValues reads, then saves the
			// configuration.
			rdtConfig.SetValue(
				DataManager.rdtFlag,
				DataManager.rdtFlagComNumber,
				comNumber);
			rdtConfig.Save();
		}

		private void DiConnectionOptionsFlag_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Escape (character 27) cancels. Enter confirms only while OK is enabled, so a dialog
			// with no ports cannot return OK from the keyboard.
			if (e.KeyChar == (char)27)
			{
				e.Handled = true;
				DialogResult = DialogResult.Cancel;
			}
			else if (e.KeyChar == '\r')
			{
				e.Handled = true;
				if (buOK.Enabled)
					DialogResult = DialogResult.OK;
			}
		}
		#endregion

        #region Designer

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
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
            SelmeVia.ComponentResourceManagerEx resources = new SelmeVia.ComponentResourceManagerEx(typeof(DiConnectionOptionsFlag));
			this.cbPorts = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.buCancel = new System.Windows.Forms.Button();
			this.buOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// cbPorts
			// 
			resources.ApplyResources(this.cbPorts, "cbPorts");
			this.cbPorts.Name = "cbPorts";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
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
			// DiConnectionOptionsFlag
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.cbPorts);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.buCancel);
			this.Controls.Add(this.buOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DiConnectionOptionsFlag";
			this.Load += new System.EventHandler(this.DiConnectionOptionsFlag_Load);
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.DiConnectionOptionsFlag_KeyPress);
			this.ResumeLayout(false);

		}
        #endregion
        
        #endregion
    }
}
