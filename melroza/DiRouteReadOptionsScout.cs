/*
 * A modal dialog that shows three on/off settings from a shared XML configuration and writes them
 * back only when the user confirms. Execute builds the form, fills the checkboxes from the config,
 * shows it, and on OK stores all three values and saves the file; the form is disposed after it
 * closes. The fast-events checkbox is enabled only while fast mode is checked. Escape and Enter
 * close the dialog as Cancel or OK, and two buttons open further dialogs.
 */
using System;
using System.Windows.Forms;
using SelmeVia;

namespace melroza
{
    public class DiRouteReadOptionsScout : Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button buOK;
        private System.Windows.Forms.Button buCancel;
        private System.Windows.Forms.CheckBox chbStoredValues;
        private System.Windows.Forms.CheckBox chbFastEvents;
        private System.Windows.Forms.CheckBox chbFastMode;
        private System.Windows.Forms.Button buServiceFeatures;
        private System.Windows.Forms.Button buStoredValues;

        /// <summary>
        /// Taken from the singleton when the form is constructed; loadValues and storeValues both
        /// read and write this one instance.
        /// </summary>
        SelmeVia.ConfigurationFileXml rdtConfig = DataManager.Instance.RdtConfig;

        public DiRouteReadOptionsScout()
        {
            InitializeComponent();
        }

        private DataManager dataManager
        {
            get { return DataManager.Instance; }
        }
        /// <summary>
        /// loadValues must run before the dialog is shown, because storeValues saves whatever the
        /// checkboxes hold, and unloaded boxes would overwrite the config with their designer
        /// state.
        /// </summary>
        public static void Execute()
        {
            DiRouteReadOptionsScout dialog = new DiRouteReadOptionsScout();
            dialog.loadValues();

            if (SelmeVia.UIUtils.ShowDialog(dialog) == DialogResult.OK)
            {
                dialog.storeValues();
            }
            dialog.Dispose();
        }

        private void DiRouteReadOptionsScout_Load(object sender, EventArgs e)
        {
            UIUtils.CenterParent(this, Owner);
        }

        private void loadValues()
        {
            // All three settings live under the section path rdtRoute + "\" + rdtScout, and
            // storeValues builds the same path, so both sides must keep identical key names.
            chbFastMode.Checked = (bool)rdtConfig.GetValue(DataManager.rdtRoute + @"\" + DataManager.rdtScout, DataManager.rdtScoutFastMode,
                typeof(bool), false);
            chbStoredValues.Checked = (bool)rdtConfig.GetValue(DataManager.rdtRoute + @"\" + DataManager.rdtScout, DataManager.rdtScoutStoredValues,
                typeof(bool), false);
            chbFastEvents.Checked = (bool)rdtConfig.GetValue(DataManager.rdtRoute + @"\" + DataManager.rdtScout, DataManager.rdtScoutFastEvents,
                typeof(bool), false);
            // Setting Checked raises the change handler only if the state actually changes, so
            // this line syncs Enabled even when fast mode loads as unchecked.
            chbFastEvents.Enabled = chbFastMode.Checked;

        }
        /// <summary>
        /// The fast-events state is saved even while its checkbox is disabled, so an earlier value
        /// is kept rather than cleared.
        /// </summary>
        private void storeValues()
        {
            rdtConfig.SetValue(DataManager.rdtRoute + @"\" + DataManager.rdtScout, DataManager.rdtScoutFastMode, chbFastMode.Checked);
            rdtConfig.SetValue(DataManager.rdtRoute + @"\" + DataManager.rdtScout, DataManager.rdtScoutFastEvents, chbFastEvents.Checked);
            rdtConfig.SetValue(DataManager.rdtRoute + @"\" + DataManager.rdtScout, DataManager.rdtScoutStoredValues, chbStoredValues.Checked);
            rdtConfig.Save();
        }

        /// <summary>
        /// KeyPreview is set, so the form sees keys before the focused control; assigning
        /// DialogResult on a modal form closes it with that result.
        /// </summary>
        private void DiOffrouteScoutReadOptions_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)System.Windows.Forms.Keys.Escape)
            {
                e.Handled = true;
                this.DialogResult = DialogResult.Cancel;
            }
            else if (e.KeyChar == (char)System.Windows.Forms.Keys.Enter)
            {
                e.Handled = true;
                this.DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Wired to CheckStateChanged rather than CheckedChanged in InitializeComponent.
        /// </summary>
        private void chbFastMode_CheckedChanged(object sender, EventArgs e)
        {
            chbFastEvents.Enabled = chbFastMode.Checked;
        }

        private void buServiceFeatures_Click(object sender, EventArgs e)
        {
            //  karte dialog 'service features' auf
            DiServiceFeaturesScout.Execute(true);
        }

        private void buStoredValues_Click(object sender, EventArgs e)
        {
            //  karte dialog 'Stored Values' auf
            DiMaxTelegramCount.Execute(true);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// buOK and buCancel close the dialog through their DialogResult property, so they need no
        /// click handlers.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new SelmeVia.ComponentResourceManagerEx(typeof(DiRouteReadOptionsScout));
            this.buOK = new System.Windows.Forms.Button();
            this.buCancel = new System.Windows.Forms.Button();
            this.chbStoredValues = new System.Windows.Forms.CheckBox();
            this.chbFastEvents = new System.Windows.Forms.CheckBox();
            this.chbFastMode = new System.Windows.Forms.CheckBox();
            this.buServiceFeatures = new System.Windows.Forms.Button();
            this.buStoredValues = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // buOK
            // 
            resources.ApplyResources(this.buOK, "buOK");
            this.buOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buOK.Name = "buOK";
            // 
            // buCancel
            // 
            resources.ApplyResources(this.buCancel, "buCancel");
            this.buCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buCancel.Name = "buCancel";
            // 
            // chbStoredValues
            // 
            resources.ApplyResources(this.chbStoredValues, "chbStoredValues");
            this.chbStoredValues.Name = "chbStoredValues";
            // 
            // chbFastEvents
            // 
            resources.ApplyResources(this.chbFastEvents, "chbFastEvents");
            this.chbFastEvents.Name = "chbFastEvents";
            // 
            // chbFastMode
            // 
            resources.ApplyResources(this.chbFastMode, "chbFastMode");
            this.chbFastMode.Name = "chbFastMode";
            this.chbFastMode.CheckStateChanged += new System.EventHandler(this.chbFastMode_CheckedChanged);
            // 
            // buServiceFeatures
            // 
            resources.ApplyResources(this.buServiceFeatures, "buServiceFeatures");
            this.buServiceFeatures.Name = "buServiceFeatures";
            this.buServiceFeatures.Click += new System.EventHandler(this.buServiceFeatures_Click);
            // 
            // buStoredValues
            // 
            resources.ApplyResources(this.buStoredValues, "buStoredValues");
            this.buStoredValues.Name = "buStoredValues";
            this.buStoredValues.Click += new System.EventHandler(this.buStoredValues_Click);
            // 
            // DiRouteReadOptionsScout
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.buStoredValues);
            this.Controls.Add(this.buServiceFeatures);
            this.Controls.Add(this.chbStoredValues);
            this.Controls.Add(this.chbFastEvents);
            this.Controls.Add(this.chbFastMode);
            this.Controls.Add(this.buCancel);
            this.Controls.Add(this.buOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DiRouteReadOptionsScout";
            this.Load += new System.EventHandler(this.DiRouteReadOptionsScout_Load);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.DiOffrouteScoutReadOptions_KeyPress);
            this.ResumeLayout(false);
        }
    }
}
