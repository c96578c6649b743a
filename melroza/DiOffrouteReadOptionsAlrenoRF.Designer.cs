namespace melroza {

partial class DiOffrouteReadOptionsAlrenoRF {
/// <summary>
/// Required designer variable.
/// </summary>
private System.ComponentModel.IContainer components = null;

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
    System.ComponentModel.ComponentResourceManager resources = new SelmeVia.ComponentResourceManagerEx(typeof(DiOffrouteReadOptionsAlrenoRF));
    this.pcMain = new System.Windows.Forms.TabControl();
    this.tpReading = new System.Windows.Forms.TabPage();
    this.rbAllMeters = new System.Windows.Forms.RadioButton();
    this.rbOneMeter = new System.Windows.Forms.RadioButton();
    this.laAddress = new System.Windows.Forms.Label();
    this.tbAddress = new System.Windows.Forms.TextBox();
    this.laEncryptionKey = new System.Windows.Forms.Label();
    this.tbEncryptionKey = new System.Windows.Forms.TextBox();
    this.chbStoredValues = new System.Windows.Forms.CheckBox();
    this.chbWakeUp = new System.Windows.Forms.CheckBox();
    this.chbDontStopSIRT = new System.Windows.Forms.CheckBox();
    this.tpRoute = new System.Windows.Forms.TabPage();
    this.laRouteName = new System.Windows.Forms.Label();
    this.cbRouteName = new System.Windows.Forms.ComboBox();
    this.laReadPoint = new System.Windows.Forms.Label();
    this.cbReadPoint = new System.Windows.Forms.ComboBox();
    this.chbShowOptionDialog = new System.Windows.Forms.CheckBox();
    this.buOK = new System.Windows.Forms.Button();
    this.buCancel = new System.Windows.Forms.Button();
    this.pcMain.SuspendLayout();
    this.tpReading.SuspendLayout();
    this.tpRoute.SuspendLayout();
    this.SuspendLayout();
    // 
    // pcMain
    // 
    this.pcMain.Controls.Add(this.tpReading);
    this.pcMain.Controls.Add(this.tpRoute);
    resources.ApplyResources(this.pcMain, "pcMain");
    this.pcMain.Name = "pcMain";
    // 
    // tpReading
    // 
    this.tpReading.Controls.Add(this.rbAllMeters);
    this.tpReading.Controls.Add(this.rbOneMeter);
    this.tpReading.Controls.Add(this.laAddress);
    this.tpReading.Controls.Add(this.tbAddress);
    this.tpReading.Controls.Add(this.laEncryptionKey);
    this.tpReading.Controls.Add(this.tbEncryptionKey);
    this.tpReading.Controls.Add(this.chbStoredValues);
    this.tpReading.Controls.Add(this.chbWakeUp);
    this.tpReading.Controls.Add(this.chbDontStopSIRT);
    resources.ApplyResources(this.tpReading, "tpReading");
    this.tpReading.Name = "tpReading";
    // 
    // rbAllMeters
    // 
    resources.ApplyResources(this.rbAllMeters, "rbAllMeters");
    this.rbAllMeters.Name = "rbAllMeters";
    this.rbAllMeters.Checked = true;
    this.rbAllMeters.CheckedChanged += new System.EventHandler(this.rb_CheckedChanged);
    // 
    // rbOneMeter
    // 
    resources.ApplyResources(this.rbOneMeter, "rbOneMeter");
    this.rbOneMeter.Name = "rbOneMeter";
    this.rbOneMeter.CheckedChanged += new System.EventHandler(this.rb_CheckedChanged);
    // 
    // laAddress
    // 
    resources.ApplyResources(this.laAddress, "laAddress");
    this.laAddress.Name = "laAddress";
    // 
    // tbAddress
    // 
    resources.ApplyResources(this.tbAddress, "tbAddress");
    this.tbAddress.Name = "tbAddress";
    // 
    // laEncryptionKey
    // 
    resources.ApplyResources(this.laEncryptionKey, "laEncryptionKey");
    this.laEncryptionKey.Name = "laEncryptionKey";
    // 
    // tbEncryptionKey
    // 
    resources.ApplyResources(this.tbEncryptionKey, "tbEncryptionKey");
    this.tbEncryptionKey.Name = "tbEncryptionKey";
    // 
    // chbStoredValues
    // 
    resources.ApplyResources(this.chbStoredValues, "chbStoredValues");
    this.chbStoredValues.Name = "chbStoredValues";
    // 
    // chbWakeUp
    // 
    resources.ApplyResources(this.chbWakeUp, "chbWakeUp");
    this.chbWakeUp.Name = "chbWakeUp";
    // 
    // chbDontStopSIRT
    // 
    resources.ApplyResources(this.chbDontStopSIRT, "chbDontStopSIRT");
    this.chbDontStopSIRT.Name = "chbDontStopSIRT";
    // 
    // tpRoute
    // 
    this.tpRoute.Controls.Add(this.laRouteName);
    this.tpRoute.Controls.Add(this.cbRouteName);
    this.tpRoute.Controls.Add(this.laReadPoint);
    this.tpRoute.Controls.Add(this.cbReadPoint);
    resources.ApplyResources(this.tpRoute, "tpRoute");
    this.tpRoute.Name = "tpRoute";
    // 
    // laRouteName
    // 
    resources.ApplyResources(this.laRouteName, "laRouteName");
    this.laRouteName.Name = "laRouteName";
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
    // cbReadPoint
    // 
    this.cbReadPoint.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
    resources.ApplyResources(this.cbReadPoint, "cbReadPoint");
    this.cbReadPoint.Name = "cbReadPoint";
    // 
    // chbShowOptionDialog
    // 
    resources.ApplyResources(this.chbShowOptionDialog, "chbShowOptionDialog");
    this.chbShowOptionDialog.Name = "chbShowOptionDialog";
    // 
    // buOK
    // 
    resources.ApplyResources(this.buOK, "buOK");
    this.buOK.Name = "buOK";
    this.buOK.Click += new System.EventHandler(this.buOK_Click);
    // 
    // buCancel
    // 
    resources.ApplyResources(this.buCancel, "buCancel");
    this.buCancel.Name = "buCancel";
    this.buCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
    // 
    // DiOffrouteReadOptionsAlrenoRF
    // 
    this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
    resources.ApplyResources(this, "$this");
    this.Controls.Add(this.pcMain);
    this.Controls.Add(this.chbShowOptionDialog);
    this.Controls.Add(this.buOK);
    this.Controls.Add(this.buCancel);
    this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
    this.KeyPreview = true;
    this.MaximizeBox = false;
    this.MinimizeBox = false;
    this.Name = "DiOffrouteReadOptionsAlrenoRF";
    this.Load += new System.EventHandler(this.DiOffrouteReadOptionsAlrenoRF_Load);
    this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.DiOffrouteReadOptionsAlrenoRF_KeyPress);
    this.pcMain.ResumeLayout(false);
    this.tpReading.ResumeLayout(false);
    this.tpRoute.ResumeLayout(false);
    this.ResumeLayout(false);

}
#endregion

private System.Windows.Forms.TabControl pcMain;
private System.Windows.Forms.TabPage tpReading;
private System.Windows.Forms.RadioButton rbAllMeters;
private System.Windows.Forms.RadioButton rbOneMeter;
private System.Windows.Forms.Label laAddress;
private System.Windows.Forms.TextBox tbAddress;
private System.Windows.Forms.Label laEncryptionKey;
private System.Windows.Forms.TextBox tbEncryptionKey;
private System.Windows.Forms.CheckBox chbStoredValues;
private System.Windows.Forms.CheckBox chbWakeUp;
private System.Windows.Forms.CheckBox chbDontStopSIRT;
private System.Windows.Forms.TabPage tpRoute;
private System.Windows.Forms.Label laRouteName;
private System.Windows.Forms.ComboBox cbRouteName;
private System.Windows.Forms.Label laReadPoint;
private System.Windows.Forms.ComboBox cbReadPoint;
private System.Windows.Forms.CheckBox chbShowOptionDialog;
private System.Windows.Forms.Button buOK;
private System.Windows.Forms.Button buCancel;
} // DiOffrouteReadOptionsAlrenoRF
} // melroza
