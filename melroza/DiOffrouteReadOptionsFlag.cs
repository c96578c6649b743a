/*
 * Lets the user set up a single off-route reading over the flag protocol and keeps those settings
 * in the shared RDT configuration under the off-route flag section. Execute builds the form, then
 * loadValues fills the controls from a ConfigStr or from the stored configuration, and then the
 * form is shown modally. Only OK leads to storeValues, which writes every field back and saves the
 * configuration. The constructor must fill the meter-type, route and read-point lists before
 * loadValues runs, because loadValues picks the meter type by finding its name in
 * cbMeterType.Items.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Data;

namespace melroza {
	public class DiOffrouteReadOptionsFlag : System.Windows.Forms.Form
	{
		/// <summary>
		/// Shared configuration object taken from DataManager when the form is built; loadValues
		/// reads it and storeValues writes and saves it.
		/// </summary>
		private SelmeVia.ConfigurationFileXml rdtConfig = DataManager.Instance.RdtConfig;
		public DiOffrouteReadOptionsFlag() {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// DropDownList stops free text, so the Text that storeValues hands to MeterType.Parse
			// is always one of the names added below.
			cbMeterType.DropDownStyle = ComboBoxStyle.DropDownList;
			ArrayList meterTypes = new ArrayList();
			SelmeVia.MeterType.GetList(SelmeVia.Channel.Flag, meterTypes);
			foreach (System.Int16 type in meterTypes) {
				cbMeterType.Items.Add(SelmeVia.MeterType.GetName(type));
			}

			ArrayList listItem = new ArrayList();
			DataManager.Instance.GetRouteNames(listItem, (Int16)SelmeVia.Channel.Flag);
			foreach (string item in listItem) {
				cbRouteName.Items.Add(item);
			}
			if (listItem.Count > 0) {
				// The first route's name is read out before listItem is passed as the output list
				// for that route's read points.
				DataManager.Instance.GetPointNames(((string)listItem[0]), listItem);
				foreach (string item in listItem) {
					cbReadPoint.Items.Add(item);
				}
			}
			// layout of controls for PocketPC without menu
			if (SelmeVia.MobileDevicePlatform.Type == SelmeVia.MobileDevicePlatformType.PocketPC) {
				Menu = new MainMenu();
				// Makes the box end twice the label's left margin short of the page edge, e.g.
				// client width 240, label left 4 and box left 80 give a width of 152 and a right
				// edge at 232.
				tbAddress.Width = tpReading.ClientSize.Width - 2*laAddress.Left - tbAddress.Left;
				cbMeterType.Width = tbAddress.Width;
				// Leaves the same margin on both sides, e.g. width 240 and left 6 give 228.
				cbRouteName.Width = tpRoute.ClientSize.Width - 2*cbRouteName.Left;
				cbReadPoint.Width = cbRouteName.Width;
			}
		}
		/// <summary>
		/// Returns true only when the user confirmed with OK and the values were stored and saved.
		/// A null selectedConfig means the dialog starts from the stored settings. The form is
		/// disposed on both paths.
		/// </summary>
		public static bool Execute(string selectedConfig) {
			bool flag = false;
			DiOffrouteReadOptionsFlag dlg = new DiOffrouteReadOptionsFlag();
			dlg.loadValues(selectedConfig);
			if (SelmeVia.UIUtils.ShowDialog(dlg) == System.Windows.Forms.DialogResult.OK) {
				dlg.storeValues();
				flag = true;
			}
			dlg.Dispose();
			return flag;
		}
		private void DiOffrouteReadOptionsFlag_Load(object sender, System.EventArgs e) {
			SelmeVia.UIUtils.CenterParent(this, this.Owner);
		}
		private void loadValues(string selectedConfig) {
			short meterType;
			if (selectedConfig != null) {
				// A supplied configuration string gives the address and type; a Type entry that is
				// not a number makes short.Parse throw here.
				ConfigStr cs = new ConfigStr(selectedConfig);
				this.tbAddress.Text = cs["FGAddr"];
				meterType = short.Parse(cs["Type"]);
			} else {
				this.tbAddress.Text = (string) this.rdtConfig.GetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtFlag, DataManager.rdtFlagAddress, typeof(string), "");
				meterType = (short) this.rdtConfig.GetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtFlag, DataManager.rdtFlagMeterType, typeof(Int16), (short)0);
			}
			int index = cbMeterType.Items.IndexOf(SelmeVia.MeterType.GetName(meterType));
			// A type whose name is not in the list falls back to the first entry rather than
			// leaving nothing selected.
			if (index == -1) {
				index = 0;
			}
			// Setting the index raises cbMeterType_SelectedIndexChanged. For a known type that
			// handler sets the wake-up box from the protocol, so the stored wake-up flag is read
			// only for the unknown type (0).
			this.cbMeterType.SelectedIndex = index;
			if (meterType == 0) {	// unknown
				this.chbWakeUp.Checked = (bool) this.rdtConfig.GetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtFlag, DataManager.rdtFlagWakeup, typeof(bool), false);
			}
			this.chbShowOptionDialog.Checked = (bool) this.rdtConfig.GetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtFlag, DataManager.rdtFlagShowOptionDialog, typeof(bool), true);
			this.cbRouteName.Text = (string) this.rdtConfig.GetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtFlag, DataManager.rdtRouteName, typeof(string), ReadingManager.rsDefaultRoute);
			this.cbReadPoint.Text = (string) this.rdtConfig.GetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtFlag, DataManager.rdtPointName, typeof(string), ReadingManager.rsDefaultPoint);
		}
		private void storeValues() {
			this.rdtConfig.SetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtFlag, DataManager.rdtFlagAddress, this.tbAddress.Text);
			this.rdtConfig.SetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtFlag, DataManager.rdtFlagMeterType, SelmeVia.MeterType.Parse(this.cbMeterType.Text));
			this.rdtConfig.SetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtFlag, DataManager.rdtFlagWakeup, this.chbWakeUp.Checked);

			// save route name and read point
			string routeName = cbRouteName.Text.Trim(), readPoint = cbReadPoint.Text.Trim();
			// Route and point names are trimmed and cut to 64 characters, so a 70-character name
			// keeps only its first 64.
			if (routeName.Length > 64) routeName = routeName.Substring(0, 64); 
			if (readPoint.Length > 64) { readPoint = readPoint.Substring(0, 64);	}

			this.rdtConfig.SetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtFlag, DataManager.rdtFlagShowOptionDialog, this.chbShowOptionDialog.Checked);
			this.rdtConfig.SetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtFlag, DataManager.rdtRouteName, routeName);
			this.rdtConfig.SetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtFlag, DataManager.rdtPointName, readPoint);

			// Nothing reaches storage until this Save, after all the SetValue calls.
			this.rdtConfig.Save();
		}
		#region User Interface Event Handlers
		private void cbMeterType_SelectedIndexChanged(object sender, System.EventArgs e) {
			// Only the unknown type lets the user choose wake-up. Any other type gets the value
			// that NeedsWakeUp returns, and the box is locked.
			if (this.cbMeterType.Text == SelmeVia.MeterType.rsUnknown) {
				this.chbWakeUp.Enabled = true;
			} else {
				this.chbWakeUp.Checked = VelleriaProtocolFlag.NeedsWakeUp(this.cbMeterType.Text);
				this.chbWakeUp.Enabled = false;
			}
		}
		private void DiOffrouteReadOptionsFlag_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e) {
			// KeyPreview is set, so the form sees keys before its controls. Setting DialogResult
			// closes the modal dialog, and Execute stores values only for the Enter (OK) path.
			if (e.KeyChar == (char) 27) {		// esc
				e.Handled = true;
				this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			} else if (e.KeyChar == '\r') {
				e.Handled = true;
				this.DialogResult = DialogResult.OK;
			}
		}
		#endregion
		#region Form desktop code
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
			System.ComponentModel.ComponentResourceManager resources = new SelmeVia.ComponentResourceManagerEx(typeof(DiOffrouteReadOptionsFlag));
			this.tcMain = new System.Windows.Forms.TabControl();
			this.tpReading = new System.Windows.Forms.TabPage();
			this.cbMeterType = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this.chbWakeUp = new System.Windows.Forms.CheckBox();
			this.label2 = new System.Windows.Forms.Label();
			this.tbAddress = new System.Windows.Forms.TextBox();
			this.laAddress = new System.Windows.Forms.Label();
			this.tpRoute = new System.Windows.Forms.TabPage();
			this.cbReadPoint = new System.Windows.Forms.ComboBox();
			this.laReadPoint = new System.Windows.Forms.Label();
			this.cbRouteName = new System.Windows.Forms.ComboBox();
			this.laRouteName = new System.Windows.Forms.Label();
			this.chbShowOptionDialog = new System.Windows.Forms.CheckBox();
			this.buCancel = new System.Windows.Forms.Button();
			this.buOK = new System.Windows.Forms.Button();
			this.tcMain.SuspendLayout();
			this.tpReading.SuspendLayout();
			this.tpRoute.SuspendLayout();
			this.SuspendLayout();
			// 
			// tcMain
			// 
			resources.ApplyResources(this.tcMain, "tcMain");
			this.tcMain.Controls.Add(this.tpReading);
			this.tcMain.Controls.Add(this.tpRoute);
			this.tcMain.Name = "tcMain";
			this.tcMain.SelectedIndex = 0;
			// 
			// tpReading
			// 
			this.tpReading.Controls.Add(this.cbMeterType);
			this.tpReading.Controls.Add(this.label3);
			this.tpReading.Controls.Add(this.chbWakeUp);
			this.tpReading.Controls.Add(this.label2);
			this.tpReading.Controls.Add(this.tbAddress);
			this.tpReading.Controls.Add(this.laAddress);
			resources.ApplyResources(this.tpReading, "tpReading");
			this.tpReading.Name = "tpReading";
			// 
			// cbMeterType
			// 
			resources.ApplyResources(this.cbMeterType, "cbMeterType");
			this.cbMeterType.Name = "cbMeterType";
			this.cbMeterType.SelectedIndexChanged += new System.EventHandler(this.cbMeterType_SelectedIndexChanged);
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// chbWakeUp
			// 
			resources.ApplyResources(this.chbWakeUp, "chbWakeUp");
			this.chbWakeUp.Name = "chbWakeUp";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// tbAddress
			// 
			resources.ApplyResources(this.tbAddress, "tbAddress");
			this.tbAddress.Name = "tbAddress";
			// 
			// laAddress
			// 
			resources.ApplyResources(this.laAddress, "laAddress");
			this.laAddress.Name = "laAddress";
			// 
			// tpRoute
			// 
			this.tpRoute.Controls.Add(this.cbReadPoint);
			this.tpRoute.Controls.Add(this.laReadPoint);
			this.tpRoute.Controls.Add(this.cbRouteName);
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
			// laReadPoint
			// 
			resources.ApplyResources(this.laReadPoint, "laReadPoint");
			this.laReadPoint.Name = "laReadPoint";
			// 
			// cbRouteName
			// 
			this.cbRouteName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
			resources.ApplyResources(this.cbRouteName, "cbRouteName");
			this.cbRouteName.Name = "cbRouteName";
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
			// DiOffrouteReadOptionsFlag
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.chbShowOptionDialog);
			this.Controls.Add(this.buCancel);
			this.Controls.Add(this.buOK);
			this.Controls.Add(this.tcMain);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DiOffrouteReadOptionsFlag";
			this.Load += new System.EventHandler(this.DiOffrouteReadOptionsFlag_Load);
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.DiOffrouteReadOptionsFlag_KeyPress);
			this.tcMain.ResumeLayout(false);
			this.tpReading.ResumeLayout(false);
			this.tpRoute.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TabControl tcMain;
		private System.Windows.Forms.TabPage tpReading;
		private System.Windows.Forms.TabPage tpRoute;
		private System.Windows.Forms.ComboBox cbRouteName;
		private System.Windows.Forms.Label laRouteName;
		private System.Windows.Forms.Label laAddress;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox tbAddress;
		private System.Windows.Forms.CheckBox chbShowOptionDialog;
		private System.Windows.Forms.Button buCancel;
		private System.Windows.Forms.Button buOK;
		private System.Windows.Forms.CheckBox chbWakeUp;
		private System.Windows.Forms.ComboBox cbMeterType;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ComboBox cbReadPoint;
		private System.Windows.Forms.Label laReadPoint;
		#endregion
	}
}
