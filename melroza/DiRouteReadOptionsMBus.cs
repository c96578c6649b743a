/*
 * Shows two route-reading options as checkboxes, loaded from and saved to a shared configuration
 * object under one route key path. Execute runs the whole cycle: it builds the form, fills the
 * checkboxes, shows the form modally, writes the values back and saves only on OK, then disposes
 * the form. Escape and Enter go to the Cancel and OK handlers, and an OK close passes through a
 * validation hook.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SelmeVia;

namespace melroza {
    public class DiRouteReadOptionsMBus : Form {
	private System.ComponentModel.IContainer components;
	private Button buCancel;
	private Button buOK;
	private CheckBox chbMonthlyValues;
	private Button buStoredValues;
	private Label label1;
	private CheckBox chbResetMinMax;

	/// <summary>
	/// Taken from the data manager's single instance when the form is built; loading and storing
	/// both use it.
	/// </summary>
	private SelmeVia.ConfigurationFileXml rdtConfig = DataManager.Instance.RdtConfig;

	public DiRouteReadOptionsMBus() {
	    InitializeComponent();
	}

	public static void Execute() {
		DiRouteReadOptionsMBus dlg = new DiRouteReadOptionsMBus();

	    try {
		// A missing key yields false through the default argument.
		dlg.loadValues();
		if (UIUtils.ShowDialog(dlg) == DialogResult.OK) {
		    dlg.storeValues();
		}
	    } finally {
		dlg.Dispose();
	    }
	}

	private void loadValues() {
	    chbMonthlyValues.Checked = 
		(bool)rdtConfig.GetValue(DataManager.rdtRoute + "\\" + DataManager.rdtMBus, DataManager.rdtMBusMonthlyValues, typeof(bool), false);
		chbResetMinMax.Checked = 
		(bool)rdtConfig.GetValue(DataManager.rdtRoute + "\\" + DataManager.rdtMBus, DataManager.rdtMBusResetMinMax, typeof(bool), false);
	}

	private void storeValues() {
	    // The same path and key names as in loadValues must be used, or the values will not
	    // round-trip.
	    rdtConfig.SetValue(DataManager.rdtRoute + "\\" + DataManager.rdtMBus, DataManager.rdtMBusMonthlyValues, chbMonthlyValues.Checked);
		rdtConfig.SetValue(DataManager.rdtRoute + "\\" + DataManager.rdtMBus, DataManager.rdtMBusResetMinMax, chbResetMinMax.Checked);
		rdtConfig.Save();
	}

	private Boolean validate() {
	    return true;
	}
	private void buOK_Click(object sender, EventArgs e) {
	    DialogResult = DialogResult.OK;
	}
	private void buCancel_Click(object sender, EventArgs e) {
	    DialogResult = DialogResult.Cancel;
	}

	private void DiRouteReadOptionsMBus_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
	    if (DialogResult == DialogResult.OK) {
		// Cancelling keeps the dialog open, but validate always returns true.
		e.Cancel = !validate();
	    }
	}
	private void DiOffrouteMBusReadOptions_KeyPress(object sender, KeyPressEventArgs e) {
	    // KeyPreview is set, so the form sees these keys before the focused control; marking them
	    // handled keeps the control from acting on them as well.
	    if (e.KeyChar == (char)Keys.Escape) {
		e.Handled = true;
		buCancel_Click(sender, e);
	    } else if (e.KeyChar == (char)Keys.Enter) {
		e.Handled = true;
		buOK_Click(sender, e);
	    }
	}

	private void DiRouteReadOptionsMBus_Load(object sender, EventArgs e) {
	    UIUtils.CenterParent(this, Owner);
	}

	private void buStoredValues_Click(object sender, EventArgs e) {
	    DiMaxTelegramCount.Execute(true);
	}

	#region  Windows Form Designer generated code 	
	/// <summary> 
	/// Clean up any resources being used.
	/// </summary>
	protected override void Dispose(bool disposing) {
	    if (disposing && components != null) {
		components.Dispose();
	    }
	    base.Dispose(disposing);
	}

	/// <summary>
	/// Required method for Designer support - do not modify 
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent() {
	    System.ComponentModel.ComponentResourceManager resources = new SelmeVia.ComponentResourceManagerEx(typeof(DiRouteReadOptionsMBus));
	    this.buCancel = new System.Windows.Forms.Button();
	    this.buOK = new System.Windows.Forms.Button();
	    this.chbMonthlyValues = new System.Windows.Forms.CheckBox();
	    this.buStoredValues = new System.Windows.Forms.Button();
	    this.label1 = new System.Windows.Forms.Label();
	    this.chbResetMinMax = new System.Windows.Forms.CheckBox();
	    this.SuspendLayout();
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
	    // chbMonthlyValues
	    // 
	    resources.ApplyResources(this.chbMonthlyValues, "chbMonthlyValues");
	    this.chbMonthlyValues.Name = "chbMonthlyValues";
	    // 
	    // buStoredValues
	    // 
	    resources.ApplyResources(this.buStoredValues, "buStoredValues");
	    this.buStoredValues.Name = "buStoredValues";
	    this.buStoredValues.Click += new System.EventHandler(this.buStoredValues_Click);
	    // 
	    // label1
	    // 
	    resources.ApplyResources(this.label1, "label1");
	    this.label1.Name = "label1";
	    // 
	    // chbResetMinMax
	    // 
	    resources.ApplyResources(this.chbResetMinMax, "chbResetMinMax");
	    this.chbResetMinMax.Name = "chbResetMinMax";
	    // 
	    // DiRouteReadOptionsMBus
	    // 
	    this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
	    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
	    resources.ApplyResources(this, "$this");
	    this.Controls.Add(this.label1);
	    this.Controls.Add(this.chbResetMinMax);
	    this.Controls.Add(this.buStoredValues);
	    this.Controls.Add(this.chbMonthlyValues);
	    this.Controls.Add(this.buCancel);
	    this.Controls.Add(this.buOK);
	    this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
	    this.KeyPreview = true;
	    this.MaximizeBox = false;
	    this.MinimizeBox = false;
	    this.Name = "DiRouteReadOptionsMBus";
	    this.Load += new System.EventHandler(this.DiRouteReadOptionsMBus_Load);
	    this.Closing += new System.ComponentModel.CancelEventHandler(this.DiRouteReadOptionsMBus_Closing);
	    this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.DiOffrouteMBusReadOptions_KeyPress);
	    this.ResumeLayout(false);

	}

	#endregion
}
}
