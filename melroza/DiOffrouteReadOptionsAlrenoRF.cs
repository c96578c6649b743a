using System;
using System.Collections;
using System.Windows.Forms;
using SelmeVia;
using SelmeVia.Protocols.AlrenoRF;

namespace melroza {

/// <summary>dialog to gather user input for off route reading with the AlrenoRF SIRT receiver</summary>
public partial class DiOffrouteReadOptionsAlrenoRF : Form {

static string rsSection {
    get { return DataManager.rdtOffRoute + "\\" + DataManager.rdtAlrenoRF; }
}

ConfigurationFileXml rdtConfig = DataManager.Instance.RdtConfig;

/// <summary>prepare the dialog</summary>
public DiOffrouteReadOptionsAlrenoRF() {
  InitializeComponent();

  // load list of used routes and their read points
  ArrayList cArray = new ArrayList();
  DataManager.Instance.GetRouteNames(cArray, 7);
  foreach (string cRouteName in cArray)
      cbRouteName.Items.Add(cRouteName);
  if (cArray.Count > 0) {
      DataManager.Instance.GetPointNames((string)cArray[0], cArray);
      foreach (string cReadPoint in cArray)
          cbReadPoint.Items.Add(cReadPoint);
  }

  if (MobileDevicePlatform.Type == MobileDevicePlatformType.PocketPC) {
      this.Menu = new MainMenu();
      pcMain.Left = 0;
      pcMain.Width = this.ClientSize.Width;
      tbAddress.Width = tpReading.ClientSize.Width - tbAddress.Left - laAddress.Left;
      tbEncryptionKey.Width = tbAddress.Width;
      cbRouteName.Width = tpRoute.ClientSize.Width - 2 * cbRouteName.Left;
      cbReadPoint.Width = cbRouteName.Width;
  }
}

/// <summary>execute the dialog to ask user for parameters</summary>
public static bool Execute(string selectedConfig) {
  bool result = false;

  DiOffrouteReadOptionsAlrenoRF dlg = new DiOffrouteReadOptionsAlrenoRF();
  dlg.loadValues(selectedConfig);
  if (UIUtils.ShowDialog(dlg) == DialogResult.OK) {
      dlg.storeValues();
      result = true;
  }
  dlg.Dispose();
  return result;
}

void loadValues(string aSelectedConfig) {
  if (aSelectedConfig != null) {
      // from config file
      ConfigStr cs = new ConfigStr(aSelectedConfig);
      tbAddress.Text = cs["SRFAdd"];
      tbEncryptionKey.Text = cs["EncKey"];
      rbOneMeter.Checked = true;
  }
  else {
      tbAddress.Text = (string)rdtConfig.GetValue(rsSection, DataManager.rdtAlrenoRFAddress, typeof(string), "");
      tbEncryptionKey.Text = (string)rdtConfig.GetValue(rsSection, DataManager.rdtAlrenoRFEncryptionKey, typeof(string),
          HexString.ToString(SIRT.StandardKey));
      if ((bool)rdtConfig.GetValue(rsSection, DataManager.rdtAlrenoRFRdtMode, typeof(bool), true))
          rbAllMeters.Checked = true;
      else
          rbOneMeter.Checked = true;
  }
  chbStoredValues.Checked = (bool)rdtConfig.GetValue(rsSection, DataManager.rdtAlrenoRFStoredValues, typeof(bool), false);
  chbWakeUp.Checked = (bool)rdtConfig.GetValue(rsSection, DataManager.rdtAlrenoRFWakeUp, typeof(bool), false);
  chbDontStopSIRT.Checked = (bool)rdtConfig.GetValue(rsSection, DataManager.rdtAlrenoRFDontStopSIRT, typeof(bool), false);
  chbShowOptionDialog.Checked = (bool)rdtConfig.GetValue(rsSection, DataManager.rdtAlrenoRFShowOptionDialog, typeof(bool), true);
  cbRouteName.Text = (string)rdtConfig.GetValue(rsSection, DataManager.rdtRouteName, typeof(string), ReadingManager.rsDefaultRoute);
  cbReadPoint.Text = (string)rdtConfig.GetValue(rsSection, DataManager.rdtPointName, typeof(string), ReadingManager.rsDefaultPoint);
  rb_CheckedChanged(null, null);
}

void storeValues() {
  rdtConfig.SetValue(rsSection, DataManager.rdtAlrenoRFRdtMode, rbAllMeters.Checked);
  rdtConfig.SetValue(rsSection, DataManager.rdtAlrenoRFAddress, tbAddress.Text.Trim());
  rdtConfig.SetValue(rsSection, DataManager.rdtAlrenoRFEncryptionKey, tbEncryptionKey.Text.Trim());
  rdtConfig.SetValue(rsSection, DataManager.rdtAlrenoRFStoredValues, chbStoredValues.Checked);
  rdtConfig.SetValue(rsSection, DataManager.rdtAlrenoRFWakeUp, chbWakeUp.Checked);
  rdtConfig.SetValue(rsSection, DataManager.rdtAlrenoRFDontStopSIRT, chbDontStopSIRT.Checked);
  rdtConfig.SetValue(rsSection, DataManager.rdtAlrenoRFShowOptionDialog, chbShowOptionDialog.Checked);

  // Routename and Readpoint
  string cRouteName = cbRouteName.Text.Trim();
  if (cRouteName.Length > 64)
      cRouteName = cRouteName.Substring(0, 64);
  string cReadPoint = cbReadPoint.Text.Trim();
  if (cReadPoint.Length > 64)
      cReadPoint = cReadPoint.Substring(0, 64);

  rdtConfig.SetValue(rsSection, DataManager.rdtRouteName, cRouteName);
  rdtConfig.SetValue(rsSection, DataManager.rdtPointName, cReadPoint);

  rdtConfig.Save();
}

private void DiOffrouteReadOptionsAlrenoRF_Load(object sender, EventArgs e) {
  UIUtils.CenterParent(this, Owner);
}

private void rb_CheckedChanged(object sender, EventArgs e) {
  tbAddress.Enabled = rbOneMeter.Checked;
  chbWakeUp.Enabled = rbOneMeter.Checked;
}

private void DiOffrouteReadOptionsAlrenoRF_KeyPress(object sender, KeyPressEventArgs e) {
  if (e.KeyChar == 0x0d)
    buOK_Click(null, null);
  else
    if (e.KeyChar == 0x1b)
     DialogResult = DialogResult.Cancel;
}

private void buOK_Click(object sender, EventArgs e) {
  if (rbOneMeter.Checked) {
      try {
          AlrenoRFAddress.Parse(tbAddress.Text.Trim());
      }
      catch (ArgumentException ex) {
          UIUtils.ErrorBox(this, ex.Message);
          tbAddress.Focus();
          return;
      }
  }
  string cKey = tbEncryptionKey.Text.Trim();
  if (cKey != "") {
      try {
          if (HexString.ToByteArray(cKey).Length != 16)
              throw new FormatException(cKey);
      }
      catch (FormatException) {
          UIUtils.ErrorBox(this, Resources.ReadingManagerAlrenoRF_InvalidEncryptionKey);
          tbEncryptionKey.Focus();
          return;
      }
  }
  DialogResult = DialogResult.OK;
}
} // DiOffrouteReadOptionsAlrenoRF
} // melroza
