/*
 * Shows a modal dialog that collects the settings for an off-route Alreno readout: one meter by ID
 * or all meters, a route name and a read point, and whether this options dialog should be shown.
 * Execute builds the form, fills it with loadValues, shows it, and calls storeValues only when the
 * user confirms with OK. Both methods read and write the same offroute\alreno section of the
 * shared rdtConfig object. The OK button and the Enter key both go through buOK_Click, which
 * checks for a meter ID before the dialog can close.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using SelmeVia;

namespace melroza {

/// <summary>dialog to gather user input for off route reading with direct or group system</summary>
public class DiOffrouteReadOptionsAlreno : Form {
/// <summary>
/// Error text that buOK_Click shows when one-meter mode is selected and the meter ID is blank.
/// </summary>
private static string rsNoMeterID {
    get { return Resources.DiConfigScout_EmptyMeterID; }
}

/// <summary>
/// Shared configuration object: loadValues reads the dialog values from it, and storeValues writes
/// them back and saves the file.
/// </summary>
ConfigurationFileXml rdtConfig = DataManager.Instance.RdtConfig;

/// <summary>prepare the dialog</summary>
public DiOffrouteReadOptionsAlreno() {
  InitializeComponent();

  // load list of last entered Alreno meters IDs 
  string[] list = DataManager.Instance.LoadLastAlrenoMeterIDs();
  foreach (string id in list)
      cbMeterID.Items.Add(id);

  // load list of used routes and their read points
  ArrayList cArray = new ArrayList();
  // The routes fill the route combo box, and read points are then loaded only for the first route
  // in the list.
  DataManager.Instance.GetRouteNames(cArray, 4);
  foreach (string cRouteName in cArray)
      cbRouteName.Items.Add(cRouteName);
  if (cArray.Count > 0) {
      DataManager.Instance.GetPointNames((string)cArray[0], cArray);
      foreach (string cReadPoint in cArray)
          cbReadPoint.Items.Add(cReadPoint);
  }

  // Pocket PC layout: an empty menu replaces the form menu, the tab control is stretched to the
  // full width, and each combo box keeps its left margin on both sides, e.g. page width 240 with
  // Left 8 gives width 224.
  if (MobileDevicePlatform.Type == MobileDevicePlatformType.PocketPC) {
      this.Menu = new MainMenu();
      pcMain.Left = 0;
      pcMain.Width = this.ClientSize.Width;
      cbMeterID.Width = tpReading.ClientSize.Width - 2 * cbMeterID.Left;
      cbRouteName.Width = tpRoute.ClientSize.Width - 2 * cbRouteName.Left;
      cbReadPoint.Width = cbRouteName.Width;
  }
}

/// <summary>execute the dialog to ask user for parameters</summary>
public static bool Execute(string selectedConfig) {
  // Returns true only when the user confirmed with OK, in which case the values have already been
  // saved.
  bool result = false;

  DiOffrouteReadOptionsAlreno dlg = new DiOffrouteReadOptionsAlreno();
  // Values are loaded before the dialog is shown, so the user sees either the stored settings or
  // the entry passed in.
  dlg.loadValues(selectedConfig);
  if (UIUtils.ShowDialog(dlg) == DialogResult.OK) {
      dlg.storeValues();
      result = true;
  }
  dlg.Dispose();
  return result;
}

void loadValues(string aSelectedConfig) {
  AlrenoReadoutMode cMeterMode = (AlrenoReadoutMode)
      rdtConfig.GetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtAlreno, DataManager.rdtAlrenoMode, typeof(int),
          (int)AlrenoReadoutMode.OneMeter);

  // A non-null selected configuration string supplies only the meter ID; the mode, checkbox, route
  // and point always come from the stored settings.
  if (aSelectedConfig != null) {
      // from config file
      ConfigStr cs = new ConfigStr(aSelectedConfig);
      cbMeterID.Text = cs["ID"];
  }
  else
      cbMeterID.Text = (string)
          rdtConfig.GetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtAlreno, DataManager.rdtAlrenoMeterID,
          typeof(string), "");

  // Checking a radio button fires rb_CheckedChanged, so this also enables or disables the meter ID
  // box.
  if (cMeterMode == AlrenoReadoutMode.OneMeter)
      rbOneMeter.Checked = true;
  else
      rbAllMeters.Checked = true;
  chbShowOptionDialog.Checked = (bool)
      rdtConfig.GetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtAlreno, DataManager.rdtShowOptionDialog,
          typeof(bool), true);
  cbRouteName.Text = (string)rdtConfig.GetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtAlreno, DataManager.rdtRouteName,
                     typeof(string), ReadingManager.rsDefaultRoute);
  cbReadPoint.Text = (string)rdtConfig.GetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtAlreno, DataManager.rdtPointName,
                     typeof(string), ReadingManager.rsDefaultPoint);
}

void storeValues() {
  AlrenoReadoutMode cMeterMode;
  if (rbAllMeters.Checked)
      cMeterMode = AlrenoReadoutMode.AllMeters;
  else
      cMeterMode = AlrenoReadoutMode.OneMeter;
  rdtConfig.SetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtAlreno, DataManager.rdtAlrenoMode, (int)cMeterMode);
  rdtConfig.SetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtAlreno, DataManager.rdtAlrenoMeterID, cbMeterID.Text);
  rdtConfig.SetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtAlreno, DataManager.rdtShowOptionDialog,
      chbShowOptionDialog.Checked);

  // Routename and Readpoint
  string cRouteName = cbRouteName.Text.Trim();
  // Route and point names are trimmed and then cut to 64 characters, e.g. a 70-character name
  // keeps only its first 64.
  if (cRouteName.Length > 64)
      cRouteName = cRouteName.Substring(0, 64);
  string cReadPoint = cbReadPoint.Text.Trim();
  if (cReadPoint.Length > 64)
      cReadPoint = cReadPoint.Substring(0, 64);

  rdtConfig.SetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtAlreno, DataManager.rdtRouteName, cRouteName);
  rdtConfig.SetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtAlreno, DataManager.rdtPointName, cReadPoint);


  // The file is saved only after all six values are set, so one Save writes them together.
  rdtConfig.Save();

  // save last used AlrenoMeterID
  DataManager.Instance.StoreLastLastAlrenoMeterID(cbMeterID.Text);
}

private void DiOffrouteReadOptionsAlreno_Load(object sender, EventArgs e) {
  UIUtils.CenterParent(this, Owner);
}

private void rb_CheckedChanged(object sender, EventArgs e) {
  // A meter ID is needed only in one-meter mode, so the box is usable only then.
  cbMeterID.Enabled = rbOneMeter.Checked;
}

private void DiOffrouteReadOptionsAlreno_KeyPress(object sender, KeyPressEventArgs e) {
  // KeyPreview is on, so the form sees keys before its controls; carriage return acts like OK and
  // escape cancels.
  if (e.KeyChar == 0x0d)
    buOK_Click(null, null);
  else
    if (e.KeyChar == 0x1b)
     DialogResult = DialogResult.Cancel;
}

private void buOK_Click(object sender, EventArgs e) {
  // The meter ID is validated only in one-meter mode; a blank or whitespace-only ID shows an
  // error, moves focus to the box, and leaves the dialog open.
  if (rbOneMeter.Checked) {
      string cScoutId = cbMeterID.Text.Trim();
      if (cScoutId == "") {
          UIUtils.ErrorBox(this, rsNoMeterID);
          cbMeterID.Focus();
          return;
      }
  }
  // Setting DialogResult closes the modal dialog and makes Execute store the values.
  DialogResult = DialogResult.OK;
}


/// <summary> 
/// Clean up any resources being used.
/// </summary>
protected override void Dispose( bool disposing ) {
  if( disposing ) {
      if (components != null) {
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
private void InitializeComponent() {
    System.ComponentModel.ComponentResourceManager resources = new SelmeVia.ComponentResourceManagerEx(typeof(DiOffrouteReadOptionsAlreno));
    this.buCancel = new System.Windows.Forms.Button();
    this.buOK = new System.Windows.Forms.Button();
    this.pcMain = new System.Windows.Forms.TabControl();
    this.tpReading = new System.Windows.Forms.TabPage();
    this.cbMeterID = new System.Windows.Forms.ComboBox();
    this.laMeterID = new System.Windows.Forms.Label();
    this.rbAllMeters = new System.Windows.Forms.RadioButton();
    this.rbOneMeter = new System.Windows.Forms.RadioButton();
    this.tpRoute = new System.Windows.Forms.TabPage();
    this.cbReadPoint = new System.Windows.Forms.ComboBox();
    this.cbRouteName = new System.Windows.Forms.ComboBox();
    this.laReadPoint = new System.Windows.Forms.Label();
    this.laRouteName = new System.Windows.Forms.Label();
    this.chbShowOptionDialog = new System.Windows.Forms.CheckBox();
    this.pcMain.SuspendLayout();
    this.tpReading.SuspendLayout();
    this.tpRoute.SuspendLayout();
    this.SuspendLayout();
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
    // pcMain
    // 
    resources.ApplyResources(this.pcMain, "pcMain");
    this.pcMain.Controls.Add(this.tpReading);
    this.pcMain.Controls.Add(this.tpRoute);
    this.pcMain.Name = "pcMain";
    this.pcMain.SelectedIndex = 0;
    // 
    // tpReading
    // 
    this.tpReading.Controls.Add(this.cbMeterID);
    this.tpReading.Controls.Add(this.laMeterID);
    this.tpReading.Controls.Add(this.rbAllMeters);
    this.tpReading.Controls.Add(this.rbOneMeter);
    resources.ApplyResources(this.tpReading, "tpReading");
    this.tpReading.Name = "tpReading";
    // 
    // cbMeterID
    // 
    this.cbMeterID.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
    resources.ApplyResources(this.cbMeterID, "cbMeterID");
    this.cbMeterID.Name = "cbMeterID";
    // 
    // laMeterID
    // 
    resources.ApplyResources(this.laMeterID, "laMeterID");
    this.laMeterID.Name = "laMeterID";
    // 
    // rbAllMeters
    // 
    resources.ApplyResources(this.rbAllMeters, "rbAllMeters");
    this.rbAllMeters.Name = "rbAllMeters";
    this.rbAllMeters.CheckedChanged += new System.EventHandler(this.rb_CheckedChanged);
    // 
    // rbOneMeter
    // 
    this.rbOneMeter.Checked = true;
    resources.ApplyResources(this.rbOneMeter, "rbOneMeter");
    this.rbOneMeter.Name = "rbOneMeter";
    this.rbOneMeter.CheckedChanged += new System.EventHandler(this.rb_CheckedChanged);
    // 
    // tpRoute
    // 
    this.tpRoute.Controls.Add(this.cbReadPoint);
    this.tpRoute.Controls.Add(this.cbRouteName);
    this.tpRoute.Controls.Add(this.laReadPoint);
    this.tpRoute.Controls.Add(this.laRouteName);
    resources.ApplyResources(this.tpRoute, "tpRoute");
    this.tpRoute.Name = "tpRoute";
    // 
    // cbReadPoint
    // 
    this.cbReadPoint.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
    resources.ApplyResources(this.cbReadPoint, "cbReadPoint");
    this.cbReadPoint.Name = "cbReadPoint";
    // 
    // cbRouteName
    // 
    this.cbRouteName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
    resources.ApplyResources(this.cbRouteName, "cbRouteName");
    this.cbRouteName.Name = "cbRouteName";
    // 
    // laReadPoint
    // 
    resources.ApplyResources(this.laReadPoint, "laReadPoint");
    this.laReadPoint.Name = "laReadPoint";
    // 
    // laRouteName
    // 
    resources.ApplyResources(this.laRouteName, "laRouteName");
    this.laRouteName.Name = "laRouteName";
    // 
    // chbShowOptionDialog
    // 
    resources.ApplyResources(this.chbShowOptionDialog, "chbShowOptionDialog");
    this.chbShowOptionDialog.Name = "chbShowOptionDialog";
    // 
    // DiOffrouteReadOptionsAlreno
    // 
    this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
    resources.ApplyResources(this, "$this");
    this.Controls.Add(this.chbShowOptionDialog);
    this.Controls.Add(this.pcMain);
    this.Controls.Add(this.buCancel);
    this.Controls.Add(this.buOK);
    this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
    this.KeyPreview = true;
    this.MaximizeBox = false;
    this.MinimizeBox = false;
    this.Name = "DiOffrouteReadOptionsAlreno";
    this.Load += new System.EventHandler(this.DiOffrouteReadOptionsAlreno_Load);
    this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.DiOffrouteReadOptionsAlreno_KeyPress);
    this.pcMain.ResumeLayout(false);
    this.tpReading.ResumeLayout(false);
    this.tpRoute.ResumeLayout(false);
    this.ResumeLayout(false);

}
#endregion

private System.ComponentModel.IContainer components;
private System.Windows.Forms.Button buCancel;
private System.Windows.Forms.Button buOK;
private System.Windows.Forms.TabControl pcMain;
private System.Windows.Forms.TabPage tpReading;
private System.Windows.Forms.ComboBox cbMeterID;
private System.Windows.Forms.Label laMeterID;
private System.Windows.Forms.RadioButton rbAllMeters;
private System.Windows.Forms.RadioButton rbOneMeter;
private System.Windows.Forms.TabPage tpRoute;
private System.Windows.Forms.CheckBox chbShowOptionDialog;
private System.Windows.Forms.ComboBox cbReadPoint;
private System.Windows.Forms.ComboBox cbRouteName;
private System.Windows.Forms.Label laReadPoint;
private System.Windows.Forms.Label laRouteName;
} // DiOffrouteReadOptionsAlreno
} // melroza
