/*
 * Collects a new radio meter configuration in a modal dialog and writes it into a reading result.
 * Execute fills the repeater and module address lists, shows the form, and on OK copies the values
 * from the public getters into the ReadingResultScout and its Record slots. While the dialog is
 * open, each repeater checkbox enables the next one, ConfigChanged keeps OK enabled only while the
 * required fields are filled, and the meter type decides which module inputs are offered.
 * buOK_Click does the final address format checks and remembers each accepted address through
 * DataManager. It closes the dialog only if every check passes.
 */
namespace melroza
{
    using System;
    using System.Collections;
    using System.Drawing;
    using System.Windows.Forms;
    using SelmeVia;
    using SelmeVia.Protocols.Scout;

	/// <summary>
	/// Summary description for DiNewConfigScout.
	/// </summary>
	public class DiNewConfigScout : System.Windows.Forms.Form
    {
        #region Controls

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox tbMeterID;
		private System.Windows.Forms.ComboBox cbType;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button buCancel;
		private System.Windows.Forms.Button buOK;
		private System.Windows.Forms.ComboBox cbRepeater3;
		private System.Windows.Forms.CheckBox chbRepeater3;
		private System.Windows.Forms.ComboBox cbRepeater2;
		private System.Windows.Forms.CheckBox chbRepeater2;
		private System.Windows.Forms.ComboBox cbRepeater1;
		private System.Windows.Forms.CheckBox chbRepeater1;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ComboBox cbModuleAddress;
        private System.Windows.Forms.ComboBox cbModuleInput;
        private System.Windows.Forms.Label laModuleAddress;
        private System.Windows.Forms.Label laModuleInput;

        #endregion Controls

        #region public Properties

        /// <summary>
        /// Localized captions and messages that buOK_Click combines into its error boxes.
        /// </summary>
        private static string rsRepeater1 
        { 
            get { return Resources.DiNewConfigScout_Repeater1; } 
        }
        private static string rsRepeater2
        {
            get { return Resources.DiNewConfigScout_Repeater2; }
        }
        private static string rsRepeater3
        {
            get { return Resources.DiNewConfigScout_Repeater3; }
        }
        private static string rsInvalidModAddrFmt
        {
            get { return Resources.DiNewConfigScout_InvalidModAddrFmt; }
        }
        private static string rsInvalidRepAddrFmt
        {
            get { return Resources.DiNewConfigScout_InvalidRepAddrFmt; }
        }
        private static string rsNoMeterID
        {
            get { return Resources.DiNewConfigMBus_NoMeterID; }
        }

        /// <summary>
        /// Appends every address to all three repeater lists and to the module address list without
        /// clearing them, so setting it twice duplicates entries, and a null array throws at the
        /// foreach. Execute sets it before the dialog is shown.
        /// </summary>
        public string[] Addresses
        {
            set
            {
                foreach (string addr in value)
                {
                    cbRepeater1.Items.Add(addr);
                    cbRepeater2.Items.Add(addr);
                    cbRepeater3.Items.Add(addr);
                    cbModuleAddress.Items.Add(addr);
                }
            }
        }

        public short Type
        {
            // Parses the type back from the displayed name, so it relies on cbType holding names
            // produced by MeterType.GetName.
            get { return SelmeVia.MeterType.Parse(cbType.Text); }
        }
        public string MeterID
        {
            get { return tbMeterID.Text; }
        }
        /// <summary>
        /// Returns null when the checkbox is unchecked, even if text is still left in the combo.
        /// The same rule holds for Repeater2 and Repeater3.
        /// </summary>
        public string Repeater1
        {
            get
            {
                if (chbRepeater1.Checked)
                    return cbRepeater1.Text.Trim();
                else
                    return null;
            }
        }
        public string Repeater2
        {
            get
            {
                if (chbRepeater2.Checked)
                    return cbRepeater2.Text.Trim();
                else
                    return null;
            }
        }
        public string Repeater3
        {
            get
            {
                if (chbRepeater3.Checked)
                    return cbRepeater3.Text.Trim();
                else
                    return null;
            }
        }
        public ScoutAddress Address
        {
            // Built from the trimmed combo text, which buOK_Click has already checked with
            // ScoutAddress.IsValid before the dialog can return OK.
            get { return new ScoutAddress(cbModuleAddress.Text.Trim()); }
        }
        public ScoutModuleInputID Input
        {
            get 
            { 
                // The combo is enabled only for the two types handled in
                // cbType_SelectedIndexChanged. For every other type the getter returns the enum
                // value -1 instead of parsing.
                if (cbModuleInput.Enabled)
                    return ScoutModuleInputID.Parse(cbModuleInput.Text.Trim());
                else
                    return (ScoutModuleInputID)(-1);    // No input this time;
            }
        }
        #endregion public Properties

        #region public Methods

        #region Constructor

        public DiNewConfigScout()
		{
			InitializeComponent();
            if (MobileDevicePlatform.Type == MobileDevicePlatformType.PocketPC)
                Menu = new MainMenu();

            // Lists the meter types that MeterType.GetList returns for selector 2, skips type 0,
            // and shows each remaining type by its name.
            ArrayList aTypesArray = new ArrayList();
            MeterType.GetList(2, aTypesArray);
            foreach (short aType in aTypesArray)
            {
                if (aType == 0)
                    continue;

                cbType.Items.Add(MeterType.GetName(aType));
            }
            // When this default name is in the list, selecting it raises SelectedIndexChanged,
            // which replaces the designer's cbModuleInput items with the ones for that type.
            cbType.SelectedItem = MeterType.rsScoutS;
            // Switched to DropDownList only after the default is chosen, so type and input can
            // then only be picked, not typed.
            cbType.DropDownStyle = ComboBoxStyle.DropDownList;
            cbModuleInput.DropDownStyle = ComboBoxStyle.DropDownList;
		}
        #endregion Constructor

        /// <summary>
        /// Shows the dialog and give users the chance to change the
        /// r result.
        /// </summary>
        /// <param name="aReadingResult">The ReadingResult to change.</param>
        /// <returns>True if the ReadingResult properties have been
        /// changed, false if the user cancelled the dialog.</returns>
        public static bool Execute(string[] aAddresses, ReadingResultScout aReadingResult)
        {
            bool aReturn = false;
            DiNewConfigScout aDialog = new DiNewConfigScout();
            aDialog.Addresses = aAddresses;
            if (UIUtils.ShowDialog(aDialog) == DialogResult.OK)
            {
                // All properties are assigned before GetConfigStr is called. Record slots 7, 2, 3
                // and 4 then get the config string, the unknown manufacturer, the value 11 and the
                // meter ID.
                aReadingResult.Type = aDialog.Type;
                aReadingResult.MeterID = aDialog.MeterID;
                aReadingResult.Repeater1 = aDialog.Repeater1;
                aReadingResult.Repeater2 = aDialog.Repeater2;
                aReadingResult.Repeater3 = aDialog.Repeater3;
                aReadingResult.Address = aDialog.Address;
                aReadingResult.Input = aDialog.Input;
                aReadingResult.Record[7] = aReadingResult.GetConfigStr();
                aReadingResult.Record[2] = DataManager.ManufacturerUnknown;
                aReadingResult.Record[3] = (short)11;
                aReadingResult.Record[4] = aReadingResult.MeterID;
                aReturn = true;
            }
            // Reached on both the OK and the cancel path, and only after the dialog's values have
            // been read.
            aDialog.Dispose();
            return aReturn;
        }
        #endregion Methods

        #region Events

        private void DiNewConfigScout_Load(object sender, System.EventArgs e)
        {
            UIUtils.CenterParent(this, Owner);
        }

        private void cbType_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Cleared first so that switching types never leaves stale inputs. The type named by
            // GetName(911) gets A and B, the one named by GetName(912) gets A to D, and all others
            // disable the combo, so Input returns -1.
            cbModuleInput.Items.Clear();

            // Fill InputID combo only for these types:
            string strType = cbType.Text;
            if (strType == MeterType.GetName(911))
            {
                cbModuleInput.Items.Add("A");
                cbModuleInput.Items.Add("B");
                cbModuleInput.SelectedIndex = 0;
                cbModuleInput.Enabled = true;
            }
            else if (strType == MeterType.GetName(912))
            {
                cbModuleInput.Items.Add("A");
                cbModuleInput.Items.Add("B");
                cbModuleInput.Items.Add("C");
                cbModuleInput.Items.Add("D");
                cbModuleInput.SelectedIndex = 0;
                cbModuleInput.Enabled = true;
            }
            else
                cbModuleInput.Enabled = false;
        }
		/// <summary>
		/// Unchecking repeater 1 also unchecks and disables repeater 2, and repeater 2's own
		/// handler then does the same to repeater 3. The chain collapses from the first unchecked
		/// box onward.
		/// </summary>
		private void chbRepeater1_CheckedChanged(object sender, System.EventArgs e)
		{
			cbRepeater1.Enabled = chbRepeater1.Checked;
			if (chbRepeater1.Checked)
			{
				chbRepeater2.Enabled = true;
			}
			else
			{
				chbRepeater2.Checked = false;
				chbRepeater2.Enabled = false;
			}
			// Whether OK may be enabled depends on which repeaters are checked, so it is
			// recomputed after every change.
			ConfigChanged(null, null);
		}

		private void chbRepeater2_CheckedChanged(object sender, System.EventArgs e)
		{
			cbRepeater2.Enabled = chbRepeater2.Checked;
			if (chbRepeater2.Checked)
			{
				chbRepeater3.Enabled = true;
			}
			else
			{
				chbRepeater3.Checked = false;
				chbRepeater3.Enabled = false;
			}
			ConfigChanged(null, null);
		}

		private void chbRepeater3_CheckedChanged(object sender, System.EventArgs e)
		{
			cbRepeater3.Enabled = chbRepeater3.Checked;
			ConfigChanged(null, null);
		}

		private void ConfigChanged(object sender, System.EventArgs e)
		{
			// OK stays enabled only while the meter ID and module address are non-blank and every
			// checked repeater has text. For example, checking repeater 2 while its combo is empty
			// disables OK until something is typed. Address format is checked later, in
			// buOK_Click.
			buOK.Enabled =
				tbMeterID.Text.Trim() != "" 
				&& (!chbRepeater1.Checked || cbRepeater1.Text.Trim() != "")
				&& (!chbRepeater2.Checked || cbRepeater2.Text.Trim() != "")
				&& (!chbRepeater3.Checked || cbRepeater3.Text.Trim() != "")
				&& cbModuleAddress.Text.Trim() != "";
		}

		private void buOK_Click(object sender, System.EventArgs e)
		{
			// Checks run in the order repeater 1, 2, 3, module address, then meter ID, and stop at
			// the first failure. Each address that passes is stored at once, so earlier addresses
			// are already stored when a later check fails.
			if (chbRepeater1.Checked)
			{
				String aRepeater1 = cbRepeater1.Text.Trim();
				if (!ScoutAddress.IsValid(aRepeater1))
                {
                    UIUtils.ErrorBox(this, rsRepeater1 + ": " + rsInvalidRepAddrFmt);
					return;
				}
				DataManager.Instance.StoreLastScoutAddress(aRepeater1);
			}

			if (chbRepeater2.Checked)
			{
				String aRepeater2 = cbRepeater2.Text.Trim();
				if (!ScoutAddress.IsValid(aRepeater2))
                {
                    UIUtils.ErrorBox(this, rsRepeater2 + ": " + rsInvalidRepAddrFmt);
                    return;
				}
				DataManager.Instance.StoreLastScoutAddress(aRepeater2);
			}

			if (chbRepeater3.Checked)
			{
				String aRepeater3 = cbRepeater3.Text.Trim();
				if (!ScoutAddress.IsValid(aRepeater3))
				{
                    UIUtils.ErrorBox(this, rsRepeater3 + ": " + rsInvalidRepAddrFmt);
                    return;
				}
				DataManager.Instance.StoreLastScoutAddress(aRepeater3);
			}

			String aModule = cbModuleAddress.Text.Trim();
			if (!ScoutAddress.IsValid(aModule))
			{
                UIUtils.ErrorBox(this, rsInvalidModAddrFmt);
				return;
			}
			DataManager.Instance.StoreLastScoutAddress(aModule);

            // Repeats the blank test from ConfigChanged. On failure, focus goes back to the meter
            // ID box with its text selected.
            if (tbMeterID.Text == null || tbMeterID.Text.Trim() == "")
            {
                UIUtils.ErrorBox(this, rsNoMeterID);
                tbMeterID.Focus();
                tbMeterID.SelectAll();
                return;
            }

			// Setting DialogResult closes the modal dialog. buOK has no DialogResult of its own,
			// so every early return above keeps the dialog open.
			DialogResult = DialogResult.OK;
		}
        #endregion Events

        #region Designer

        /// <summary>
		/// Clean up any resources being used.
		/// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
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
            SelmeVia.ComponentResourceManagerEx resources = new SelmeVia.ComponentResourceManagerEx(typeof(DiNewConfigScout));
            this.label4 = new System.Windows.Forms.Label();
            this.tbMeterID = new System.Windows.Forms.TextBox();
            this.cbType = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.buCancel = new System.Windows.Forms.Button();
            this.buOK = new System.Windows.Forms.Button();
            this.cbRepeater3 = new System.Windows.Forms.ComboBox();
            this.chbRepeater3 = new System.Windows.Forms.CheckBox();
            this.cbRepeater2 = new System.Windows.Forms.ComboBox();
            this.chbRepeater2 = new System.Windows.Forms.CheckBox();
            this.cbRepeater1 = new System.Windows.Forms.ComboBox();
            this.chbRepeater1 = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.cbModuleAddress = new System.Windows.Forms.ComboBox();
            this.cbModuleInput = new System.Windows.Forms.ComboBox();
            this.laModuleAddress = new System.Windows.Forms.Label();
            this.laModuleInput = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // tbMeterID
            // 
            resources.ApplyResources(this.tbMeterID, "tbMeterID");
            this.tbMeterID.Name = "tbMeterID";
            this.tbMeterID.TextChanged += new System.EventHandler(this.ConfigChanged);
            // 
            // cbType
            // 
            resources.ApplyResources(this.cbType, "cbType");
            this.cbType.Name = "cbType";
            this.cbType.SelectedIndexChanged += new System.EventHandler(this.cbType_SelectedIndexChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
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
            this.buOK.Name = "buOK";
            this.buOK.Click += new System.EventHandler(this.buOK_Click);
            // 
            // cbRepeater3
            // 
            this.cbRepeater3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            resources.ApplyResources(this.cbRepeater3, "cbRepeater3");
            this.cbRepeater3.Name = "cbRepeater3";
            this.cbRepeater3.TextChanged += new System.EventHandler(this.ConfigChanged);
            // 
            // chbRepeater3
            // 
            resources.ApplyResources(this.chbRepeater3, "chbRepeater3");
            this.chbRepeater3.Name = "chbRepeater3";
            this.chbRepeater3.CheckStateChanged += new System.EventHandler(this.chbRepeater3_CheckedChanged);
            // 
            // cbRepeater2
            // 
            this.cbRepeater2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            resources.ApplyResources(this.cbRepeater2, "cbRepeater2");
            this.cbRepeater2.Name = "cbRepeater2";
            this.cbRepeater2.TextChanged += new System.EventHandler(this.ConfigChanged);
            // 
            // chbRepeater2
            // 
            resources.ApplyResources(this.chbRepeater2, "chbRepeater2");
            this.chbRepeater2.Name = "chbRepeater2";
            this.chbRepeater2.CheckStateChanged += new System.EventHandler(this.chbRepeater2_CheckedChanged);
            // 
            // cbRepeater1
            // 
            this.cbRepeater1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            resources.ApplyResources(this.cbRepeater1, "cbRepeater1");
            this.cbRepeater1.Name = "cbRepeater1";
            this.cbRepeater1.TextChanged += new System.EventHandler(this.ConfigChanged);
            // 
            // chbRepeater1
            // 
            resources.ApplyResources(this.chbRepeater1, "chbRepeater1");
            this.chbRepeater1.Name = "chbRepeater1";
            this.chbRepeater1.CheckStateChanged += new System.EventHandler(this.chbRepeater1_CheckedChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // cbModuleAddress
            // 
            this.cbModuleAddress.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            resources.ApplyResources(this.cbModuleAddress, "cbModuleAddress");
            this.cbModuleAddress.Name = "cbModuleAddress";
            this.cbModuleAddress.TextChanged += new System.EventHandler(this.ConfigChanged);
            // 
            // cbModuleInput
            // 
            this.cbModuleInput.Items.Add(resources.GetString("cbModuleInput.Items"));
            this.cbModuleInput.Items.Add(resources.GetString("cbModuleInput.Items1"));
            this.cbModuleInput.Items.Add(resources.GetString("cbModuleInput.Items2"));
            this.cbModuleInput.Items.Add(resources.GetString("cbModuleInput.Items3"));
            this.cbModuleInput.Items.Add(resources.GetString("cbModuleInput.Items4"));
            resources.ApplyResources(this.cbModuleInput, "cbModuleInput");
            this.cbModuleInput.Name = "cbModuleInput";
            // 
            // laModuleAddress
            // 
            resources.ApplyResources(this.laModuleAddress, "laModuleAddress");
            this.laModuleAddress.Name = "laModuleAddress";
            // 
            // laModuleInput
            // 
            resources.ApplyResources(this.laModuleInput, "laModuleInput");
            this.laModuleInput.Name = "laModuleInput";
            // 
            // DiNewConfigScout
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.cbRepeater3);
            this.Controls.Add(this.chbRepeater3);
            this.Controls.Add(this.cbRepeater2);
            this.Controls.Add(this.chbRepeater2);
            this.Controls.Add(this.cbRepeater1);
            this.Controls.Add(this.chbRepeater1);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.cbModuleAddress);
            this.Controls.Add(this.cbModuleInput);
            this.Controls.Add(this.laModuleAddress);
            this.Controls.Add(this.laModuleInput);
            this.Controls.Add(this.buCancel);
            this.Controls.Add(this.buOK);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.tbMeterID);
            this.Controls.Add(this.cbType);
            this.Controls.Add(this.label2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DiNewConfigScout";
            this.Load += new System.EventHandler(this.DiNewConfigScout_Load);
            this.ResumeLayout(false);

        }
        #endregion

        #endregion
    }
}
