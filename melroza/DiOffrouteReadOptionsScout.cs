/*
 * Shows a modal options dialog for Scout off-route readings and keeps the choices in the Scout
 * section of the shared configuration. Execute builds the form, fills it through loadValues from
 * either a passed config string or the stored configuration, shows it, and writes everything back
 * with storeValues only when the user confirms. The readout-mode radio buttons decide which panel
 * is visible and which address fields are validated and stored: one module with up to three
 * chained repeaters, or a list of selected addresses. Closing with OK runs validate, which
 * rewrites addresses into the form ScoutAddress produces and can keep the dialog open. Recently
 * used addresses are kept through DataManager and offered in the module, repeater and add combo
 * boxes.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Drawing;
using System.ComponentModel;
using SelmeVia;
using SelmeVia.Protocols.Scout;

namespace melroza
{
    /// <summary>
    /// Options beim Offroute-Ablesen mit Scout.
    /// </summary>
    public class DiOffrouteReadOptionsScout : Form
    {
        /// <summary>
        /// Disposed in Dispose when it is not null.
        /// </summary>
        private IContainer components;
        private Button buOK;
        private Button buCancel;
        private TabControl tcScout;
        private TabPage tpReading;
        private RadioButton rbAllMeters;
        private RadioButton rbOneMeter;
        private TabPage tpAdvanced;
        private RadioButton rbSelectedMeters;
        private ComboBox cbModuleAddress;
        private Label laModuleAddress;
        private Label laModuleInput;
        private CheckBox chbUpdate;
        private Panel paOneMeter;
        private ComboBox cbRepeater3;
        private CheckBox chbRepeater3;
        private ComboBox cbRepeater2;
        private CheckBox chbRepeater2;
        private ComboBox cbRepeater1;
        private CheckBox chbRepeater1;
        private Label label1;
        private Panel paSelectedMeters;
        private Label label2;
        private Button buAdd;
        private ComboBox cbAddAddress;
        private Button buDelete;
        private ListBox lbAddresses;
        private CheckBox chbFastMode;
        private CheckBox chbShowOptionDialog;
        private CheckBox chbFastEvents;
        private CheckBox chbStoredValues;
        private TabPage tpRoute;
        private ComboBox cbReadPoint;
        private ComboBox cbRouteName;
        private Label laReadPoint;
        private Label laRouteName;
        private TextBox tbMBusAddress;
        private Label laMBusAddress;
        private Button buServiceFeatures;
        private TextBox tbModuleInput;
        private Button buStoredValues;
        /// <summary>
        /// Error text that validate shows when "selected meters" is chosen but the address list is
        /// empty.
        /// </summary>
        private static string rsEmptyValue { get { return Resources.DiOffrouteReadOptionsScout_EmptyValue; } }

        /// <summary>
        /// Configuration object taken from DataManager when the form is created; every load and
        /// store in this form goes through it, and storeValues saves it.
        /// </summary>
        SelmeVia.ConfigurationFileXml rdtConfig = DataManager.Instance.RdtConfig;

        private DataManager dataManager { get { return DataManager.Instance; } }

        /// <summary>
        /// Section path built as the off-route key, a backslash, then the Scout key; every GetValue
        /// and SetValue here uses it.
        /// </summary>
        private static string scoutSection { get { return DataManager.rdtOffRoute + "\\" + DataManager.rdtScout; } }

        /// <summary>
        /// Konstruktor.
        /// </summary>
        public DiOffrouteReadOptionsScout()
        {
            // Must run first, because every following line works on the controls it creates.
            InitializeComponent();

            tcScout.SelectedIndex = 0;

            // Both panels sit at the same spot, 5 units below the all-meters radio button scaled
            // to the current DPI; rb_CheckedChanged makes at most one of them visible.
            paOneMeter.Top = rbAllMeters.Bottom + UIUtils.ScaleSize(5, CurrentAutoScaleDimensions.Height);
            paSelectedMeters.Top = rbAllMeters.Bottom + UIUtils.ScaleSize(5, CurrentAutoScaleDimensions.Height);

            // Form height is set to the height of the primary screen's working area.
            Height = Screen.PrimaryScreen.WorkingArea.Height;

            ArrayList names = new ArrayList();

            // Fills the list with the route names known for the Scout channel.
            DataManager.Instance.GetRouteNames(names, Channel.Scout);

            foreach (string name in names) {
                cbRouteName.Items.Add(name);
            }
            // The same list object is handed to GetPointNames after its first entry is read, so
            // point names come only from the first route; with no routes the point combo stays
            // empty.
            if (names.Count > 0) {
                DataManager.Instance.GetPointNames(
                    (string)names[0], names);
                foreach (string name in names) {
                    cbReadPoint.Items.Add(name);
                }
            }

            // On Pocket PC the layout is recomputed to fit the client width; dx is a 2-unit gap
            // scaled to the horizontal DPI.
            if (MobileDevicePlatform.Type == MobileDevicePlatformType.PocketPC) {
                Menu = new MainMenu();
                int dx = UIUtils.ScaleSize(2, CurrentAutoScaleDimensions.Width);

                tcScout.Left = 0;
                tcScout.Width = ClientSize.Width;

                // Same placement as above but with an 8-unit gap.
                paOneMeter.Top = rbAllMeters.Bottom + UIUtils.ScaleSize(8, CurrentAutoScaleDimensions.Height);
                paOneMeter.Width = tpReading.ClientSize.Width;
                // The repeater combos stretch so their right margin equals the checkbox's left
                // margin: with a page width of 240, combo left 60 and checkbox left 4 the width is
                // 176.
                cbRepeater1.Width = tpReading.ClientSize.Width - cbRepeater1.Left - chbRepeater1.Left;
                cbRepeater2.Width = cbRepeater1.Width;
                cbRepeater3.Width = cbRepeater1.Width;

                // The MBus box is right-aligned with the repeater combos, the module input box
                // goes left of it with a dx gap, the labels are indented by dx, and the module
                // address combo fills the space that remains.
                tbMBusAddress.Left = cbRepeater1.Right - tbMBusAddress.Width;
                tbMBusAddress.Height = cbModuleAddress.Height;
                laMBusAddress.Left = tbMBusAddress.Left + dx;
                tbModuleInput.Left = tbMBusAddress.Left - tbModuleInput.Width - dx;
                tbModuleInput.Height = cbAddAddress.Height;
                laModuleInput.Left = tbModuleInput.Left + dx;
                cbModuleAddress.Width = tbModuleInput.Left - cbModuleAddress.Left - dx;

                paSelectedMeters.Top = rbAllMeters.Bottom + UIUtils.ScaleSize(8, CurrentAutoScaleDimensions.Height);
                // The selected-meters panel reaches the bottom of the page; the add combo sits
                // 2*dx above its bottom, the add button is a square as high as the combo, and the
                // list box fills the space above with a dx gap.
                paSelectedMeters.Height = tpReading.ClientSize.Height - paSelectedMeters.Top;
                cbAddAddress.Top = paSelectedMeters.Height - cbAddAddress.Height - 2 * dx;
                buAdd.Top = cbAddAddress.Top;
                buAdd.Height = cbAddAddress.Height;
                buAdd.Width = cbAddAddress.Height;
                lbAddresses.Height = cbAddAddress.Top - lbAddresses.Top - dx;
                buDelete.Size = buAdd.Size;

                // The buttons span the tab with a right margin equal to their left one.
                buStoredValues.Width = tpAdvanced.ClientSize.Width - 2 * buStoredValues.Left;
                buServiceFeatures.Width = buStoredValues.Width;

                // The route combos are widened the same way.
                cbRouteName.Width = tpRoute.ClientSize.Width - 2 * cbRouteName.Left;
                cbReadPoint.Width = cbRouteName.Width;
            }
        }

        /// <summary>
        /// Einblendung des Dialogs Optionen Offroute-Ablesung mit Scout anzeigen.
        /// </summary>
        /// <returns></returns>
        public static bool Execute(string selectedConfig)
        {
            // Returns true only when the dialog was confirmed and the values were stored;
            // selectedConfig may be null.
            bool result = false;

            DiOffrouteReadOptionsScout dialog = new DiOffrouteReadOptionsScout();

            // Values are loaded before the dialog is shown; the Load handler then fills the
            // drop-down lists.
            dialog.loadValues(selectedConfig);

            // The Closing handler cancels an OK close that fails validation, so OK here means
            // validate succeeded.
            if (UIUtils.ShowDialog(dialog) == DialogResult.OK) {
                dialog.storeValues();
                result = true;
            }

            dialog.Dispose();

            return result;
        }

        /// <summary>
        /// Laden der zuletzt verwendeten Scout-Adressen.
        /// </summary>
        private void loadLastScoutAddresses()
        {
            // The same list of recent addresses goes into all five address combos; each is cleared
            // first so repeated calls from buAdd_Click do not duplicate entries.
            string[] addresses = dataManager.LoadLastScoutAddresses();

            cbModuleAddress.Items.Clear();

            cbRepeater1.Items.Clear();
            cbRepeater2.Items.Clear();
            cbRepeater3.Items.Clear();
            cbAddAddress.Items.Clear();

            foreach (string address in addresses) {
                cbModuleAddress.Items.Add(address);
                cbRepeater1.Items.Add(address);
                cbRepeater2.Items.Add(address);
                cbRepeater3.Items.Add(address);
                cbAddAddress.Items.Add(address);
            }
        }

        /// <summary>
        /// Zuletzt verwendetes Scoutadressen speichern.
        /// </summary>
        private void storeLastScoutAddressesForOneMeter()
        {
            // The module address is always recorded, a repeater only when its checkbox is ticked;
            // validate calls this after normalising, so the stored text is the normalised form.
            dataManager.StoreLastScoutAddress(cbModuleAddress.Text);

            if (chbRepeater1.Checked)
                dataManager.StoreLastScoutAddress(cbRepeater1.Text);
            if (chbRepeater2.Checked)
                dataManager.StoreLastScoutAddress(cbRepeater2.Text);
            if (chbRepeater3.Checked)
                dataManager.StoreLastScoutAddress(cbRepeater3.Text);
        }

        /// <summary>
        /// Laden der Werte (aus Konfiguration).
        /// </summary>
        private void loadValues(string selectedConfig)
        {
            // The mode is stored as an int, with 1 passed as the default, and cast to the enum;
            // values with no matching case fall back to all meters in the switch below.
            ScoutReadoutMode scoutMode =
                (ScoutReadoutMode)rdtConfig.GetValue(scoutSection,
                DataManager.rdtScoutMode, typeof(int), 1);

            // A passed config string takes precedence over the stored address settings; the MBus
            // address is filled only from this string, and only when its key is present.
            if (selectedConfig != null) {
                ConfigStr config = new ConfigStr(selectedConfig);
                // The module address is set first because its TextChanged handler clears the input
                // and MBus boxes; setting it later would wipe the values set after it.
                cbModuleAddress.Text = config["ScAdd"];
                tbModuleInput.Text = config["Input"];
                cbRepeater1.Text = config["R1"];
                cbRepeater2.Text = config["R2"];
                cbRepeater3.Text = config["R3"];
                object v = config["MBAdd"];
                if (v != null) tbMBusAddress.Text = v.ToString();

            } else {
                cbModuleAddress.Text = (string)rdtConfig.GetValue(
                scoutSection, DataManager.rdtScoutAddress, typeof(string), "");
                tbModuleInput.Text = (string)rdtConfig.GetValue(
                scoutSection, DataManager.rdtScoutInput, typeof(string), "");
                cbRepeater1.Text = (string)rdtConfig.GetValue(
                    scoutSection,
                    DataManager.rdtScoutRepeater1, typeof(string), "");
                cbRepeater2.Text = (string)rdtConfig.GetValue(
                    scoutSection,
                    DataManager.rdtScoutRepeater2, typeof(string), "");
                cbRepeater3.Text = (string)rdtConfig.GetValue(
                    scoutSection,
                    DataManager.rdtScoutRepeater3, typeof(string), "");
            }

            // Setting a radio button raises rb_CheckedChanged only when its state actually
            // changes.
            switch (scoutMode) {
                case ScoutReadoutMode.AllMeters: rbAllMeters.Checked = true; break;
                case ScoutReadoutMode.OneMeter: rbOneMeter.Checked = true; break;
                case ScoutReadoutMode.SelectedMeters: rbSelectedMeters.Checked = true; break;
                default: rbAllMeters.Checked = true; break;
            }
            // Each repeater checkbox is ticked when its combo has text; ticking them in order 1,
            // 2, 3 lets each handler enable the next checkbox in the chain.
            chbRepeater1.Checked = (cbRepeater1.Text != "");
            chbRepeater2.Checked = (cbRepeater2.Text != "");
            chbRepeater3.Checked = (cbRepeater3.Text != "");

            string addresses = (string)rdtConfig.GetValue(
                scoutSection, DataManager.rdtScoutAddresses,
                typeof(string), "");
            // The empty check matters because splitting an empty string would add one blank entry;
            // "A,B" gives the two items A and B.
            if (addresses != "") {
                foreach (string s in addresses.Split(',')) {
                    lbAddresses.Items.Add(s);
                }
            }
            chbFastMode.Checked = (bool)rdtConfig.GetValue(
                scoutSection, DataManager.rdtScoutFastMode,
                typeof(bool), false);
            chbFastEvents.Checked = (bool)rdtConfig.GetValue(
                scoutSection, DataManager.rdtScoutFastEvents,
                typeof(bool), false);
            // Set directly because chbFastMode_CheckedChanged only fires on a change.
            chbFastEvents.Enabled = chbFastMode.Checked;

            chbStoredValues.Checked = (bool)rdtConfig.GetValue(
                scoutSection, DataManager.rdtScoutStoredValues,
                typeof(bool), false);

            chbShowOptionDialog.Checked = (bool)rdtConfig.GetValue(
                scoutSection, DataManager.rdtScoutShowOptionDialog,
                typeof(bool), true);

            // Route and point fall back to the default names from ReadingManager.
            cbRouteName.Text = (string)rdtConfig.GetValue(
                scoutSection, DataManager.rdtRouteName,
                typeof(string), ReadingManager.rsDefaultRoute);
            cbReadPoint.Text = (string)rdtConfig.GetValue(
                scoutSection, DataManager.rdtPointName,
                typeof(string), ReadingManager.rsDefaultPoint);

            // Called directly because the designer already checks rbOneMeter, so loading that mode
            // raises no event and the panels would otherwise stay as laid out.
            rb_CheckedChanged(null, new EventArgs());
        }

        /// <summary>
        /// Speichern der Werte (in Konfiguration).
        /// </summary>
        private void storeValues()
        {
            // The mode follows the checked radio button and falls back to all meters.
            ScoutReadoutMode scoutMode;
            if (rbAllMeters.Checked)
                scoutMode = ScoutReadoutMode.AllMeters;
            else if (rbOneMeter.Checked)
                scoutMode = ScoutReadoutMode.OneMeter;
            else if (rbSelectedMeters.Checked)
                scoutMode = ScoutReadoutMode.SelectedMeters;
            else
                scoutMode = ScoutReadoutMode.AllMeters;

            rdtConfig.SetValue(scoutSection,
                DataManager.rdtScoutMode, (int)scoutMode);

            // Address fields are written only in one-meter mode, so other modes leave the earlier
            // stored values in place; an unticked repeater and an empty MBus address are written
            // as null.
            if (rbOneMeter.Checked) {
                rdtConfig.SetValue(scoutSection,
                       DataManager.rdtScoutAddress, cbModuleAddress.Text);
                rdtConfig.SetValue(scoutSection,
                       DataManager.rdtScoutInput, tbModuleInput.Text);
                rdtConfig.SetValue(scoutSection,
                    DataManager.rdtScoutRepeater1, chbRepeater1.Checked ? cbRepeater1.Text : null);
                rdtConfig.SetValue(scoutSection,
                    DataManager.rdtScoutRepeater2, chbRepeater2.Checked ? cbRepeater2.Text : null);
                rdtConfig.SetValue(scoutSection,
                    DataManager.rdtScoutRepeater3, chbRepeater3.Checked ? cbRepeater3.Text : null);
                string v = tbMBusAddress.Text;
                rdtConfig.SetValue(scoutSection,
                    DataManager.rdtScoutMBusAddress, v != "" ? v : null);
            } else if (rbSelectedMeters.Checked) {
                // Items are joined with commas and no trailing comma, the format loadValues
                // splits: items A and B give "A,B".
                string selectedList = "";
                for (int i = 0; i < lbAddresses.Items.Count; i++) {
                    if (selectedList != "") {
                        selectedList += ",";
                    }
                    selectedList += lbAddresses.Items[i].ToString();
                }
                rdtConfig.SetValue(scoutSection,
                    DataManager.rdtScoutAddresses, selectedList);
            }

            // Route and point names are trimmed and cut to 64 characters; a 70-character name
            // keeps its first 64.
            string routeName = cbRouteName.Text.Trim();
            if (routeName.Length > 64) routeName = routeName.Substring(0, 64);
            string pointName = cbReadPoint.Text.Trim();
            if (pointName.Length > 64) pointName = pointName.Substring(0, 64);

            rdtConfig.SetValue(scoutSection,
                DataManager.rdtScoutFastMode, chbFastMode.Checked);
            rdtConfig.SetValue(scoutSection,
                DataManager.rdtScoutFastEvents, chbFastEvents.Checked);
            rdtConfig.SetValue(scoutSection,
                DataManager.rdtScoutStoredValues, chbStoredValues.Checked);
            rdtConfig.SetValue(scoutSection,
                DataManager.rdtScoutShowOptionDialog, chbShowOptionDialog.Checked);

            rdtConfig.SetValue(scoutSection, DataManager.rdtRouteName, routeName);
            rdtConfig.SetValue(scoutSection, DataManager.rdtPointName, pointName);

            // Writes every value set above in one step.
            rdtConfig.Save();
        }

        /// <summary>
        /// Validierung vor Änderung des Dialog-Resultats.
        /// </summary>
        /// <returns></returns>
        private bool validate()
        {
            // In one-meter mode the module address and each ticked repeater are parsed in order;
            // the first failure shows the error, focuses that field and returns false.
            if (rbOneMeter.Checked) {
                ScoutAddress address;
                try {
                    // Replacing the module text with its normalised form fires TextChanged, which
                    // clears the input box, so the input is saved here and put back afterwards;
                    // the MBus box is not restored.
                    string baseInput = tbModuleInput.Text;
                    address = new ScoutAddress(cbModuleAddress.Text);
                    string text = address.AsString;
                    if (text != cbModuleAddress.Text) {
                        cbModuleAddress.Text = text;
                        tbModuleInput.Text = baseInput;
                    }
                } catch (ScoutException e) {
                    UIUtils.ErrorBox(this, e.Message);
                    cbModuleAddress.Focus();
                    return false;
                }

                // Repeater combos have no TextChanged handler, so their text is simply replaced
                // with the normalised form.
                if (chbRepeater1.Checked) {
                    try {
                        address = new ScoutAddress(cbRepeater1.Text);
                        cbRepeater1.Text = address.AsString;
                    } catch (ScoutException e) {
                        UIUtils.ErrorBox(this, e.Message);
                        cbRepeater1.Focus();
                        return false;
                    }
                }
                if (chbRepeater2.Checked) {
                    try {
                        address = new ScoutAddress(cbRepeater2.Text);
                        cbRepeater2.Text = address.AsString;
                    } catch (ScoutException e) {
                        UIUtils.ErrorBox(this, e.Message);
                        cbRepeater2.Focus();
                        return false;
                    }
                }
                if (chbRepeater3.Checked) {
                    try {
                        address = new ScoutAddress(cbRepeater3.Text);
                        cbRepeater3.Text = address.AsString;
                    } catch (ScoutException e) {
                        UIUtils.ErrorBox(this, e.Message);
                        cbRepeater3.Focus();
                        return false;
                    }
                }

                // Addresses are recorded only after every parse has succeeded.
                storeLastScoutAddressesForOneMeter();

            } else if (rbSelectedMeters.Checked
                && lbAddresses.Items.Count <= 0) {
                // Selected-meters mode needs at least one address in the list.
                UIUtils.ErrorBox(this, rsEmptyValue);
                cbAddAddress.Focus();
                return false;
            }

            // All-meters mode needs no check.
            return true;
        }

        /// <summary>
        /// Beim Anklicken eines Radiobuttons.
        /// </summary>
        private void rb_CheckedChanged(object sender, EventArgs e)
        {
            // Both panels are hidden first, then the one for the checked mode is shown; all-meters
            // mode shows neither.
            paOneMeter.Visible = false;
            paSelectedMeters.Visible = false;
            if (rbOneMeter.Checked) {
                paOneMeter.Visible = true;
            } else if (rbSelectedMeters.Checked) {
                paSelectedMeters.Visible = true;
            }
        }

        /// <summary>
        /// Handler: Cancel-Knopf.
        /// </summary>
        private void buCancel_Click(object sender, EventArgs e)
        {
            // Setting DialogResult closes the dialog, and the Closing handler skips validation for
            // Cancel.
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Handler: Closing-Event.
        /// </summary>
        private void DiOffrouteReadOptionsScout_Closing(
            object sender, CancelEventArgs e)
        {
            // Only an OK close is validated; setting e.Cancel keeps the dialog open so the user
            // can correct the field.
            if (DialogResult == DialogResult.OK) {
                e.Cancel = !validate();
            }
        }

        /// <summary>
        /// Handler: chbRepeater1 Check Changed.
        /// </summary>
        private void chbRepeater1_CheckedChanged(object sender, EventArgs e)
        {
            // Repeater 2 is usable only while repeater 1 is ticked; unticking 1 unticks 2, whose
            // handler in turn unticks and disables 3.
            cbRepeater1.Enabled = chbRepeater1.Checked;

            if (chbRepeater1.Checked) {
                chbRepeater2.Enabled = true;
            } else {
                chbRepeater2.Checked = false;
                chbRepeater2.Enabled = false;
            }
        }

        /// <summary>
        /// Handler: chbRepeater2 Check Changed.
        /// </summary>
        private void chbRepeater2_CheckedChanged(object sender, EventArgs e)
        {
            // Same chaining one step further, from repeater 2 to repeater 3.
            cbRepeater2.Enabled = chbRepeater2.Checked;

            if (chbRepeater2.Checked) {
                chbRepeater3.Enabled = true;
            } else {
                chbRepeater3.Checked = false;
                chbRepeater3.Enabled = false;
            }
        }

        /// <summary>
        /// Handler: chbRepeater3 Check Changed.
        /// </summary>
        private void chbRepeater3_CheckedChanged(object sender, EventArgs e)
        {
            // Last link in the chain, so only its combo depends on it.
            cbRepeater3.Enabled = chbRepeater3.Checked;
        }

        /// <summary>
        /// Handler Load.
        /// </summary>
        private void DiOffrouteScoutReadOptions_Load(object sender, EventArgs e)
        {
            // Centers the dialog on its owner and fills the address drop-down lists.
            UIUtils.CenterParent(this, Owner);
            loadLastScoutAddresses();
        }

        /// <summary>
        /// Handler: buDelete Click.
        /// </summary>
        private void buDelete_Click(object sender, EventArgs e)
        {
            // Does nothing when no list entry is selected.
            if (lbAddresses.SelectedIndex == -1)
                return;
            lbAddresses.Items.RemoveAt(lbAddresses.SelectedIndex);
        }

        /// <summary>
        /// Handler: buAdd Click.
        /// </summary>
        private void buAdd_Click(object sender, EventArgs e)
        {
            // Blank input is ignored without a message; a parse error is shown and focus returns
            // to the combo.
            ScoutAddress address = null;

            try {
                string temp = cbAddAddress.Text.Trim();
                if (temp == "") return;
                address = new ScoutAddress(temp);
            } catch (ScoutException e1) {
                UIUtils.ErrorBox(this, e1.Message);
                cbAddAddress.Focus();
                return;
            }

            // The normalised form is added, recorded as recently used, and the combos are reloaded
            // so it shows up in every address drop-down.
            lbAddresses.Items.Add(address.AsString);
            dataManager.StoreLastScoutAddress(address.AsString);
            loadLastScoutAddresses();
        }

        /// <summary>
        /// Handler KeyPress-Event.
        /// </summary>
        private void DiOffrouteScoutReadOptions_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Character 27 is Escape and cancels; Enter sets OK, which still goes through
            // validation on closing; KeyPreview lets the form see these keys first.
            if (e.KeyChar == 27) {
                e.Handled = true;
                DialogResult = DialogResult.Cancel;
            } else if (e.KeyChar == '\r') {
                e.Handled = true;
                DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Handler: cbModuleAddress TextChanged.
        /// </summary>
        private void cbModuleAddress_TextChanged(object sender, EventArgs e)
        {
            // The input and MBus boxes are read-only and belong to a particular module address, so
            // any edit of that address clears them.
            tbModuleInput.Text = "";
            tbMBusAddress.Text = "";
        }

        /// <summary>
        /// Handler: chbFastMode CheckedChanged.
        /// </summary>
        private void chbFastMode_CheckedChanged(object sender, EventArgs e)
        {
            // Fast events can be changed only while fast mode is ticked.
            chbFastEvents.Enabled = chbFastMode.Checked;
        }

        /// <summary>
        /// Handler für buServiceFeatures Click-Event.
        /// </summary>
        private void buServiceFeatures_Click(object sender, EventArgs e)
        {
            // Opens the service features dialog, passing false.
            DiServiceFeaturesScout.Execute(false);
        }

        /// <summary>
        /// Handler für buStoredValues Click-Event.
        /// </summary>
        private void buStoredValues_Click(object sender, EventArgs e)
        {
            // Opens the telegram count dialog, passing false.
            DiMaxTelegramCount.Execute(false);
        }

        /// <summary>
        /// Freigabe der Ressourcen.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Releases the container's components only on an explicit dispose, then lets the base
            // form release the controls.
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Aufbau der Steuerelemente.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManagerEx(typeof(DiOffrouteReadOptionsScout));
            buOK = new Button();
            buCancel = new Button();
            tcScout = new TabControl();
            tpReading = new TabPage();
            paSelectedMeters = new Panel();
            buAdd = new Button();
            cbAddAddress = new ComboBox();
            buDelete = new Button();
            lbAddresses = new ListBox();
            label2 = new Label();
            paOneMeter = new Panel();
            tbModuleInput = new TextBox();
            tbMBusAddress = new TextBox();
            laMBusAddress = new Label();
            cbRepeater3 = new ComboBox();
            chbRepeater3 = new CheckBox();
            cbRepeater2 = new ComboBox();
            chbRepeater2 = new CheckBox();
            cbRepeater1 = new ComboBox();
            chbRepeater1 = new CheckBox();
            label1 = new Label();
            cbModuleAddress = new ComboBox();
            laModuleAddress = new Label();
            laModuleInput = new Label();
            rbSelectedMeters = new RadioButton();
            rbAllMeters = new RadioButton();
            rbOneMeter = new RadioButton();
            tpAdvanced = new TabPage();
            buStoredValues = new Button();
            buServiceFeatures = new Button();
            chbStoredValues = new CheckBox();
            chbFastEvents = new CheckBox();
            chbFastMode = new CheckBox();
            chbUpdate = new CheckBox();
            tpRoute = new TabPage();
            cbReadPoint = new ComboBox();
            cbRouteName = new ComboBox();
            laReadPoint = new Label();
            laRouteName = new Label();
            chbShowOptionDialog = new CheckBox();
            tcScout.SuspendLayout();
            tpReading.SuspendLayout();
            paSelectedMeters.SuspendLayout();
            paOneMeter.SuspendLayout();
            tpAdvanced.SuspendLayout();
            tpRoute.SuspendLayout();
            SuspendLayout();
            //
            // buOK
            //
            resources.ApplyResources(buOK, "buOK");
            buOK.DialogResult = DialogResult.OK;
            buOK.Name = "buOK";
            //
            // buCancel
            //
            resources.ApplyResources(buCancel, "buCancel");
            buCancel.DialogResult = DialogResult.Cancel;
            buCancel.Name = "buCancel";
            buCancel.Click += new EventHandler(buCancel_Click);
            //
            // tcScout
            //
            resources.ApplyResources(tcScout, "tcScout");
            tcScout.Controls.Add(tpReading);
            tcScout.Controls.Add(tpAdvanced);
            tcScout.Controls.Add(tpRoute);
            tcScout.Name = "tcScout";
            tcScout.SelectedIndex = 0;
            //
            // tpReading
            //
            tpReading.Controls.Add(paSelectedMeters);
            tpReading.Controls.Add(paOneMeter);
            tpReading.Controls.Add(rbSelectedMeters);
            tpReading.Controls.Add(rbAllMeters);
            tpReading.Controls.Add(rbOneMeter);
            resources.ApplyResources(tpReading, "tpReading");
            tpReading.Name = "tpReading";
            //
            // paSelectedMeters
            //
            paSelectedMeters.Controls.Add(buAdd);
            paSelectedMeters.Controls.Add(cbAddAddress);
            paSelectedMeters.Controls.Add(buDelete);
            paSelectedMeters.Controls.Add(lbAddresses);
            paSelectedMeters.Controls.Add(label2);
            resources.ApplyResources(paSelectedMeters, "paSelectedMeters");
            paSelectedMeters.Name = "paSelectedMeters";
            //
            // buAdd
            //
            resources.ApplyResources(buAdd, "buAdd");
            buAdd.Name = "buAdd";
            buAdd.Click += new EventHandler(buAdd_Click);
            //
            // cbAddAddress
            //
            cbAddAddress.DropDownStyle = ComboBoxStyle.DropDown;
            resources.ApplyResources(cbAddAddress, "cbAddAddress");
            cbAddAddress.Name = "cbAddAddress";
            //
            // buDelete
            //
            resources.ApplyResources(buDelete, "buDelete");
            buDelete.Name = "buDelete";
            buDelete.Click += new EventHandler(buDelete_Click);
            //
            // lbAddresses
            //
            resources.ApplyResources(lbAddresses, "lbAddresses");
            lbAddresses.Name = "lbAddresses";
            //
            // label2
            //
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            //
            // paOneMeter
            //
            paOneMeter.Controls.Add(tbModuleInput);
            paOneMeter.Controls.Add(tbMBusAddress);
            paOneMeter.Controls.Add(laMBusAddress);
            paOneMeter.Controls.Add(cbRepeater3);
            paOneMeter.Controls.Add(chbRepeater3);
            paOneMeter.Controls.Add(cbRepeater2);
            paOneMeter.Controls.Add(chbRepeater2);
            paOneMeter.Controls.Add(cbRepeater1);
            paOneMeter.Controls.Add(chbRepeater1);
            paOneMeter.Controls.Add(label1);
            paOneMeter.Controls.Add(cbModuleAddress);
            paOneMeter.Controls.Add(laModuleAddress);
            paOneMeter.Controls.Add(laModuleInput);
            resources.ApplyResources(paOneMeter, "paOneMeter");
            paOneMeter.Name = "paOneMeter";
            //
            // tbModuleInput
            //
            resources.ApplyResources(tbModuleInput, "tbModuleInput");
            tbModuleInput.Name = "tbModuleInput";
            tbModuleInput.ReadOnly = true;
            //
            // tbMBusAddress
            //
            resources.ApplyResources(tbMBusAddress, "tbMBusAddress");
            tbMBusAddress.Name = "tbMBusAddress";
            tbMBusAddress.ReadOnly = true;
            //
            // laMBusAddress
            //
            resources.ApplyResources(laMBusAddress, "laMBusAddress");
            laMBusAddress.Name = "laMBusAddress";
            //
            // cbRepeater3
            //
            cbRepeater3.DropDownStyle = ComboBoxStyle.DropDown;
            resources.ApplyResources(cbRepeater3, "cbRepeater3");
            cbRepeater3.Name = "cbRepeater3";
            //
            // chbRepeater3
            //
            resources.ApplyResources(chbRepeater3, "chbRepeater3");
            chbRepeater3.Name = "chbRepeater3";
            chbRepeater3.CheckStateChanged += new EventHandler(chbRepeater3_CheckedChanged);
            //
            // cbRepeater2
            //
            cbRepeater2.DropDownStyle = ComboBoxStyle.DropDown;
            resources.ApplyResources(cbRepeater2, "cbRepeater2");
            cbRepeater2.Name = "cbRepeater2";
            //
            // chbRepeater2
            //
            resources.ApplyResources(chbRepeater2, "chbRepeater2");
            chbRepeater2.Name = "chbRepeater2";
            chbRepeater2.CheckStateChanged += new EventHandler(chbRepeater2_CheckedChanged);
            //
            // cbRepeater1
            //
            cbRepeater1.DropDownStyle = ComboBoxStyle.DropDown;
            resources.ApplyResources(cbRepeater1, "cbRepeater1");
            cbRepeater1.Name = "cbRepeater1";
            //
            // chbRepeater1
            //
            resources.ApplyResources(chbRepeater1, "chbRepeater1");
            chbRepeater1.Name = "chbRepeater1";
            chbRepeater1.CheckStateChanged += new EventHandler(chbRepeater1_CheckedChanged);
            //
            // label1
            //
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            //
            // cbModuleAddress
            //
            cbModuleAddress.DropDownStyle = ComboBoxStyle.DropDown;
            resources.ApplyResources(cbModuleAddress, "cbModuleAddress");
            cbModuleAddress.Name = "cbModuleAddress";
            cbModuleAddress.TextChanged += new EventHandler(cbModuleAddress_TextChanged);
            //
            // laModuleAddress
            //
            resources.ApplyResources(laModuleAddress, "laModuleAddress");
            laModuleAddress.Name = "laModuleAddress";
            //
            // laModuleInput
            //
            resources.ApplyResources(laModuleInput, "laModuleInput");
            laModuleInput.Name = "laModuleInput";
            //
            // rbSelectedMeters
            //
            resources.ApplyResources(rbSelectedMeters, "rbSelectedMeters");
            rbSelectedMeters.Name = "rbSelectedMeters";
            rbSelectedMeters.CheckedChanged += new EventHandler(rb_CheckedChanged);
            //
            // rbAllMeters
            //
            resources.ApplyResources(rbAllMeters, "rbAllMeters");
            rbAllMeters.Name = "rbAllMeters";
            rbAllMeters.CheckedChanged += new EventHandler(rb_CheckedChanged);
            //
            // rbOneMeter
            //
            rbOneMeter.Checked = true;
            resources.ApplyResources(rbOneMeter, "rbOneMeter");
            rbOneMeter.Name = "rbOneMeter";
            rbOneMeter.CheckedChanged += new EventHandler(rb_CheckedChanged);
            //
            // tpAdvanced
            //
            tpAdvanced.Controls.Add(buStoredValues);
            tpAdvanced.Controls.Add(buServiceFeatures);
            tpAdvanced.Controls.Add(chbStoredValues);
            tpAdvanced.Controls.Add(chbFastEvents);
            tpAdvanced.Controls.Add(chbFastMode);
            tpAdvanced.Controls.Add(chbUpdate);
            resources.ApplyResources(tpAdvanced, "tpAdvanced");
            tpAdvanced.Name = "tpAdvanced";
            //
            // buStoredValues
            //
            resources.ApplyResources(buStoredValues, "buStoredValues");
            buStoredValues.Name = "buStoredValues";
            buStoredValues.Click += new EventHandler(buStoredValues_Click);
            //
            // buServiceFeatures
            //
            resources.ApplyResources(buServiceFeatures, "buServiceFeatures");
            buServiceFeatures.Name = "buServiceFeatures";
            buServiceFeatures.Click += new EventHandler(buServiceFeatures_Click);
            //
            // chbStoredValues
            //
            resources.ApplyResources(chbStoredValues, "chbStoredValues");
            chbStoredValues.Name = "chbStoredValues";
            //
            // chbFastEvents
            //
            resources.ApplyResources(chbFastEvents, "chbFastEvents");
            chbFastEvents.Name = "chbFastEvents";
            //
            // chbFastMode
            //
            resources.ApplyResources(chbFastMode, "chbFastMode");
            chbFastMode.Name = "chbFastMode";
            chbFastMode.CheckStateChanged += new EventHandler(chbFastMode_CheckedChanged);
            //
            // chbUpdate
            //
            resources.ApplyResources(chbUpdate, "chbUpdate");
            chbUpdate.Name = "chbUpdate";
            //
            // tpRoute
            //
            tpRoute.Controls.Add(cbReadPoint);
            tpRoute.Controls.Add(cbRouteName);
            tpRoute.Controls.Add(laReadPoint);
            tpRoute.Controls.Add(laRouteName);
            resources.ApplyResources(tpRoute, "tpRoute");
            tpRoute.Name = "tpRoute";
            //
            // cbReadPoint
            //
            cbReadPoint.DropDownStyle = ComboBoxStyle.DropDown;
            resources.ApplyResources(cbReadPoint, "cbReadPoint");
            cbReadPoint.Name = "cbReadPoint";
            //
            // cbRouteName
            //
            cbRouteName.DropDownStyle = ComboBoxStyle.DropDown;
            resources.ApplyResources(cbRouteName, "cbRouteName");
            cbRouteName.Name = "cbRouteName";
            //
            // laReadPoint
            //
            resources.ApplyResources(laReadPoint, "laReadPoint");
            laReadPoint.Name = "laReadPoint";
            //
            // laRouteName
            //
            resources.ApplyResources(laRouteName, "laRouteName");
            laRouteName.Name = "laRouteName";
            //
            // chbShowOptionDialog
            //
            resources.ApplyResources(chbShowOptionDialog, "chbShowOptionDialog");
            chbShowOptionDialog.Name = "chbShowOptionDialog";
            //
            // DiOffrouteReadOptionsScout
            //
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            Controls.Add(chbShowOptionDialog);
            Controls.Add(tcScout);
            Controls.Add(buCancel);
            Controls.Add(buOK);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            KeyPreview = true;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "DiOffrouteReadOptionsScout";
            Load += new EventHandler(DiOffrouteScoutReadOptions_Load);
            Closing += new CancelEventHandler(DiOffrouteReadOptionsScout_Closing);
            KeyPress += new KeyPressEventHandler(DiOffrouteScoutReadOptions_KeyPress);
            tcScout.ResumeLayout(false);
            tpReading.ResumeLayout(false);
            paSelectedMeters.ResumeLayout(false);
            paOneMeter.ResumeLayout(false);
            tpAdvanced.ResumeLayout(false);
            tpRoute.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
