/*
 * Shows the scout service settings as a modal dialog, reads them from the shared configuration and
 * writes them back when the user confirms. Execute sets the route flag before the dialog is shown,
 * and the Load handler then reads the values under a route or off-route prefix. Each setting is a
 * Yes/No radio pair, plus a wake-up period combo box. The OK button stores the values, saves the
 * configuration and copies them into the scout reading manager. Off route, the meter ID panel is
 * disabled, never loaded or written, and drawn with a grey border.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using SelmeVia;

namespace melroza
{
    /// <summary>
    /// service features dialog for service scout configuration
    /// </summary>
    public class DiServiceFeaturesScout : Form
    {
        #region  private members

        /// <summary>
        /// Container for designer components; Dispose releases it only when disposing is true.
        /// </summary>
        private IContainer components = null;

        #endregion private members

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region InitializeComponent

        /// <summary>
        /// Each No radio starts checked, so an unloaded setting reads as No. The three wake-up
        /// items come from resources in order, and index i stands for a stored period of i + 1.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new SelmeVia.ComponentResourceManagerEx(typeof(DiServiceFeaturesScout));
            this.buCancel = new System.Windows.Forms.Button();
            this.buOK = new System.Windows.Forms.Button();
            this.tcServiceFeatures = new System.Windows.Forms.TabControl();
            this.tpScoutS = new System.Windows.Forms.TabPage();
            this.paAutoAdaption = new System.Windows.Forms.Panel();
            this.rbAutoAdaptionNo = new System.Windows.Forms.RadioButton();
            this.rbAutoAdaptionYes = new System.Windows.Forms.RadioButton();
            this.laAutoAdaption = new System.Windows.Forms.Label();
            this.paMeterIDFabNo = new System.Windows.Forms.Panel();
            this.rbScoutSMeterIDNo = new System.Windows.Forms.RadioButton();
            this.rbScoutSMeterIDYes = new System.Windows.Forms.RadioButton();
            this.laMeterID = new System.Windows.Forms.Label();
            this.paWakeUp = new System.Windows.Forms.Panel();
            this.laWakeUpPeriod = new System.Windows.Forms.Label();
            this.cbWakeUpPeriod = new System.Windows.Forms.ComboBox();
            this.rbScoutSWakeUpNo = new System.Windows.Forms.RadioButton();
            this.rbScoutSWakeUpYes = new System.Windows.Forms.RadioButton();
            this.laScoutSWakeUp = new System.Windows.Forms.Label();
            this.tpScoutR1 = new System.Windows.Forms.TabPage();
            this.rbScoutR1No = new System.Windows.Forms.RadioButton();
            this.rbScoutR1Yes = new System.Windows.Forms.RadioButton();
            this.laScoutR1PulseWeight = new System.Windows.Forms.Label();
            this.tpScoutMB = new System.Windows.Forms.TabPage();
            this.rbPolluAllTelegramsNo = new System.Windows.Forms.RadioButton();
            this.rbPolluAllTelegramsYes = new System.Windows.Forms.RadioButton();
            this.laCaption = new System.Windows.Forms.Label();
            // currently unused features
            this.radioButton1 = new System.Windows.Forms.RadioButton();
            this.radioButton2 = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();

            this.tcServiceFeatures.SuspendLayout();
            this.tpScoutS.SuspendLayout();
            this.paAutoAdaption.SuspendLayout();
            this.paMeterIDFabNo.SuspendLayout();
            this.paWakeUp.SuspendLayout();
            this.tpScoutR1.SuspendLayout();
            this.tpScoutMB.SuspendLayout();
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
            this.buOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buOK.Name = "buOK";
            this.buOK.Click += new System.EventHandler(this.buOK_Click);
            // 
            // tcServiceFeatures
            // 
            resources.ApplyResources(this.tcServiceFeatures, "tcServiceFeatures");
            this.tcServiceFeatures.Controls.Add(this.tpScoutS);
            this.tcServiceFeatures.Controls.Add(this.tpScoutR1);
            this.tcServiceFeatures.Controls.Add(this.tpScoutMB);
            this.tcServiceFeatures.Name = "tcServiceFeatures";
            this.tcServiceFeatures.SelectedIndex = 0;
            // 
            // tpScoutS
            // 
            this.tpScoutS.Controls.Add(this.paAutoAdaption);
            this.tpScoutS.Controls.Add(this.paMeterIDFabNo);
            this.tpScoutS.Controls.Add(this.paWakeUp);
            resources.ApplyResources(this.tpScoutS, "tpScoutS");
            this.tpScoutS.Name = "tpScoutS";
            // 
            // paAutoAdaption
            // 
            resources.ApplyResources(this.paAutoAdaption, "paAutoAdaption");
            this.paAutoAdaption.Controls.Add(this.rbAutoAdaptionNo);
            this.paAutoAdaption.Controls.Add(this.rbAutoAdaptionYes);
            this.paAutoAdaption.Controls.Add(this.laAutoAdaption);
            this.paAutoAdaption.Name = "paAutoAdaption";
            this.paAutoAdaption.Paint += new System.Windows.Forms.PaintEventHandler(this.panel_Paint);
            // 
            // rbAutoAdaptionNo
            // 
            resources.ApplyResources(this.rbAutoAdaptionNo, "rbAutoAdaptionNo");
            this.rbAutoAdaptionNo.Checked = true;
            this.rbAutoAdaptionNo.Name = "rbAutoAdaptionNo";
            // 
            // rbAutoAdaptionYes
            // 
            resources.ApplyResources(this.rbAutoAdaptionYes, "rbAutoAdaptionYes");
            this.rbAutoAdaptionYes.Name = "rbAutoAdaptionYes";
            this.rbAutoAdaptionYes.TabStop = false;
            // 
            // laAutoAdaption
            // 
            resources.ApplyResources(this.laAutoAdaption, "laAutoAdaption");
            this.laAutoAdaption.Name = "laAutoAdaption";
            // 
            // paMeterIDFabNo
            // 
            resources.ApplyResources(this.paMeterIDFabNo, "paMeterIDFabNo");
            this.paMeterIDFabNo.Controls.Add(this.rbScoutSMeterIDNo);
            this.paMeterIDFabNo.Controls.Add(this.rbScoutSMeterIDYes);
            this.paMeterIDFabNo.Controls.Add(this.laMeterID);
            this.paMeterIDFabNo.Name = "paMeterIDFabNo";
            this.paMeterIDFabNo.Paint += new System.Windows.Forms.PaintEventHandler(this.panel_Paint);
            // 
            // rbScoutSMeterIDNo
            // 
            resources.ApplyResources(this.rbScoutSMeterIDNo, "rbScoutSMeterIDNo");
            this.rbScoutSMeterIDNo.Checked = true;
            this.rbScoutSMeterIDNo.Name = "rbScoutSMeterIDNo";
            // 
            // rbScoutSMeterIDYes
            // 
            resources.ApplyResources(this.rbScoutSMeterIDYes, "rbScoutSMeterIDYes");
            this.rbScoutSMeterIDYes.Name = "rbScoutSMeterIDYes";
            this.rbScoutSMeterIDYes.TabStop = false;
            // 
            // laMeterID
            // 
            resources.ApplyResources(this.laMeterID, "laMeterID");
            this.laMeterID.Name = "laMeterID";
            // 
            // paWakeUp
            // 
            resources.ApplyResources(this.paWakeUp, "paWakeUp");
            this.paWakeUp.Controls.Add(this.laWakeUpPeriod);
            this.paWakeUp.Controls.Add(this.cbWakeUpPeriod);
            this.paWakeUp.Controls.Add(this.rbScoutSWakeUpNo);
            this.paWakeUp.Controls.Add(this.rbScoutSWakeUpYes);
            this.paWakeUp.Controls.Add(this.laScoutSWakeUp);
            this.paWakeUp.Name = "paWakeUp";
            this.paWakeUp.Paint += new System.Windows.Forms.PaintEventHandler(this.panel_Paint);
            // 
            // laWakeUpPeriod
            // 
            resources.ApplyResources(this.laWakeUpPeriod, "laWakeUpPeriod");
            this.laWakeUpPeriod.Name = "laWakeUpPeriod";
            // 
            // cbWakeUpPeriod
            // 
            this.cbWakeUpPeriod.Items.Add(resources.GetString("cbWakeUpPeriod.Items"));
            this.cbWakeUpPeriod.Items.Add(resources.GetString("cbWakeUpPeriod.Items1"));
            this.cbWakeUpPeriod.Items.Add(resources.GetString("cbWakeUpPeriod.Items2"));
            resources.ApplyResources(this.cbWakeUpPeriod, "cbWakeUpPeriod");
            this.cbWakeUpPeriod.Name = "cbWakeUpPeriod";
            // 
            // rbScoutSWakeUpNo
            // 
            resources.ApplyResources(this.rbScoutSWakeUpNo, "rbScoutSWakeUpNo");
            this.rbScoutSWakeUpNo.Checked = true;
            this.rbScoutSWakeUpNo.Name = "rbScoutSWakeUpNo";
            // 
            // rbScoutSWakeUpYes
            // 
            resources.ApplyResources(this.rbScoutSWakeUpYes, "rbScoutSWakeUpYes");
            this.rbScoutSWakeUpYes.Name = "rbScoutSWakeUpYes";
            this.rbScoutSWakeUpYes.TabStop = false;
            // 
            // laScoutSWakeUp
            // 
            resources.ApplyResources(this.laScoutSWakeUp, "laScoutSWakeUp");
            this.laScoutSWakeUp.Name = "laScoutSWakeUp";
            // 
            // tpScoutR1
            // 
            this.tpScoutR1.Controls.Add(this.rbScoutR1No);
            this.tpScoutR1.Controls.Add(this.rbScoutR1Yes);
            this.tpScoutR1.Controls.Add(this.laScoutR1PulseWeight);
            resources.ApplyResources(this.tpScoutR1, "tpScoutR1");
            this.tpScoutR1.Name = "tpScoutR1";
            // 
            // rbScoutR1No
            // 
            resources.ApplyResources(this.rbScoutR1No, "rbScoutR1No");
            this.rbScoutR1No.Checked = true;
            this.rbScoutR1No.Name = "rbScoutR1No";
            // 
            // rbScoutR1Yes
            // 
            resources.ApplyResources(this.rbScoutR1Yes, "rbScoutR1Yes");
            this.rbScoutR1Yes.Name = "rbScoutR1Yes";
            this.rbScoutR1Yes.TabStop = false;
            // 
            // laScoutR1PulseWeight
            // 
            resources.ApplyResources(this.laScoutR1PulseWeight, "laScoutR1PulseWeight");
            this.laScoutR1PulseWeight.Name = "laScoutR1PulseWeight";
            // 
            // tpScoutMB
            // 
            this.tpScoutMB.Controls.Add(this.rbPolluAllTelegramsNo);
            this.tpScoutMB.Controls.Add(this.rbPolluAllTelegramsYes);
            this.tpScoutMB.Controls.Add(this.laCaption);
            resources.ApplyResources(this.tpScoutMB, "tpScoutMB");
            this.tpScoutMB.Name = "tpScoutMB";
            // 
            // rbPolluAllTelegramsNo
            // 
            resources.ApplyResources(this.rbPolluAllTelegramsNo, "rbPolluAllTelegramsNo");
            this.rbPolluAllTelegramsNo.Checked = true;
            this.rbPolluAllTelegramsNo.Name = "rbPolluAllTelegramsNo";
            // 
            // rbPolluAllTelegramsYes
            // 
            resources.ApplyResources(this.rbPolluAllTelegramsYes, "rbPolluAllTelegramsYes");
            this.rbPolluAllTelegramsYes.Name = "rbPolluAllTelegramsYes";
            this.rbPolluAllTelegramsYes.TabStop = false;
            // 
            // laCaption
            // 
            resources.ApplyResources(this.laCaption, "laCaption");
            this.laCaption.Name = "laCaption";
            // 
            // radioButton1
            // 
            resources.ApplyResources(this.radioButton1, "radioButton1");
            this.radioButton1.Checked = true;
            this.radioButton1.Name = "radioButton1";
            // 
            // radioButton2
            // 
            resources.ApplyResources(this.radioButton2, "radioButton2");
            this.radioButton2.Name = "radioButton2";
            this.radioButton2.TabStop = false;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // DiServiceFeaturesScout
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.tcServiceFeatures);
            this.Controls.Add(this.buOK);
            this.Controls.Add(this.buCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DiServiceFeaturesScout";
            this.Load += new System.EventHandler(this.DiServiceFeaturesScout_Load);
            this.tcServiceFeatures.ResumeLayout(false);
            this.tpScoutS.ResumeLayout(false);
            this.paAutoAdaption.ResumeLayout(false);
            this.paMeterIDFabNo.ResumeLayout(false);
            this.paWakeUp.ResumeLayout(false);
            this.tpScoutR1.ResumeLayout(false);
            this.tpScoutMB.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion //InitializeComponent

        private Button buCancel;
        private Button buOK;
        private TabControl tcServiceFeatures;
        private TabPage tpScoutS;
        private TabPage tpScoutR1;
        private TabPage tpScoutMB;

        private RadioButton rbScoutR1No;
        private RadioButton rbScoutR1Yes;

        private Label laScoutR1PulseWeight;

        private Panel paWakeUp;
        private Label laWakeUpPeriod;
        private ComboBox cbWakeUpPeriod;
        private RadioButton rbScoutSWakeUpNo;
        private RadioButton rbScoutSWakeUpYes;
        private Label laScoutSWakeUp;

        private Panel paMeterIDFabNo;
        private RadioButton rbScoutSMeterIDNo;
        private RadioButton rbScoutSMeterIDYes;
        private Label laMeterID;

        private Label laCaption;
        private RadioButton rbPolluAllTelegramsNo;
        private RadioButton rbPolluAllTelegramsYes;

        private Panel paAutoAdaption;
        private RadioButton rbAutoAdaptionNo;
        private RadioButton rbAutoAdaptionYes;
        private Label laAutoAdaption;

        //currently unused features
        private RadioButton radioButton1;
        private RadioButton radioButton2;
        private Label label1;

        /// <summary>
        /// Chooses the configuration prefix, enables the meter ID panel and colours its border; it
        /// must be set before Load runs.
        /// </summary>
        private bool _Route;

        /// <summary>
        /// Constructor
        /// </summary>
        public DiServiceFeaturesScout()
        {
            InitializeComponent();

            // The Pocket PC layout stretches the tab control to the client width and gives the
            // three panels equal side margins.
            if (MobileDevicePlatform.Type == MobileDevicePlatformType.PocketPC)
            {
                tcServiceFeatures.Left = 0;
                tcServiceFeatures.Width = ClientSize.Width;

                paWakeUp.Left = 
                    UIUtils.ScaleSize(4,
                    CurrentAutoScaleDimensions.Width);

                // The same margin on both sides, so the panel is centred in the tab page.
                paWakeUp.Width = tpScoutS.ClientSize.Width - 2 * paWakeUp.Left;
                
                paAutoAdaption.Left = paWakeUp.Left;
                paAutoAdaption.Width = paWakeUp.Width;
                paMeterIDFabNo.Left = paWakeUp.Left;
                paMeterIDFabNo.Width = paWakeUp.Width;
                
                // Two equal buttons with three equal gaps; e.g. client width 240 and left 8 give
                // widths (240 - 24) / 2 = 108 and Cancel at 240 - 108 - 8 = 124.
                buOK.Width = (ClientSize.Width - 3 * buOK.Left) / 2;
                buCancel.Width = buOK.Width;
                buCancel.Left = ClientSize.Width - buCancel.Width - buOK.Left;
            }//pocket  pc
            

        }//constructor
        
        public static void Execute(bool aRoute)
        {
            DiServiceFeaturesScout lDi = new DiServiceFeaturesScout();

            lDi._Route = aRoute;

            // Sets the flag first, because Load reads _Route to pick the prefix.
            UIUtils.ShowDialog(lDi);

            lDi.Dispose();
        }//Execute

        #region event handler

        private void DiServiceFeaturesScout_Load(object sender, EventArgs e)
        {
            // Centres on the owner before filling the controls from configuration.
            UIUtils.CenterParent(this, Owner);

            LoadValues();
        }//Load


        #endregion //event handler

        private void LoadValues()
        {
            ConfigurationFileXml rConfig = DataManager.Instance.RdtConfig;

            // Values are kept apart per mode as route-or-off-route, a backslash, then the scout
            // key; StoreValues builds the same path.
            string prefix =
                (_Route?
                    DataManager.rdtRoute :
                    DataManager.rdtOffRoute
                )
                + "\\" + DataManager.rdtScout;

            // Only the Yes radio is set; when false, the designer default No stays checked.
            rbScoutSWakeUpYes.Checked = (bool)rConfig.GetValue(
                    prefix, DataManager.rdtScoutUpdateWakeup,
                    typeof(bool), true);

            byte lBite = (byte)rConfig.GetValue(
                    prefix, DataManager.rdtScoutWakeupPeriod,
                    typeof(byte), (byte)2);

            // The default 2 selects index 1; a stored 0 gives -1 and no selection, and a value
            // above the item count makes the setter throw.
            cbWakeUpPeriod.SelectedIndex = lBite - 1;

            if (_Route)
            {
                rbScoutSMeterIDYes.Checked = (bool)rConfig.GetValue(
                        prefix, DataManager.rdtScoutUpdateMeterID,
                        typeof(bool), false);
            }//route

            // Off route, the meter ID pair keeps its default No and cannot be changed.
            paMeterIDFabNo.Enabled = _Route;

            rbScoutR1Yes.Checked = (bool)rConfig.GetValue(
                    prefix, DataManager.rdtScoutR1WeightAndLogger,
                    typeof(bool), false);

            rbPolluAllTelegramsYes.Checked = (bool)rConfig.GetValue(
                    prefix, DataManager.rdtScoutMBPolluAllTelegrams,
                    typeof(bool), false);


            rbAutoAdaptionYes.Checked = (bool)rConfig.GetValue(
                    prefix, DataManager.rdtScoutCheckAutoAdaption,
                    typeof(bool), true);

        }//LoadValues

        private void StoreValues()
        {
            ConfigurationFileXml rConfig = DataManager.Instance.RdtConfig;

            string prefix =
                (_Route?
                    DataManager.rdtRoute :
                    DataManager.rdtOffRoute
                )
                + "\\" + DataManager.rdtScout;

            // With no selection, SelectedIndex -1 stores period 0.
            byte lBite = (byte) ( cbWakeUpPeriod.SelectedIndex + 1 );

            rConfig.SetValue(prefix, DataManager.rdtScoutUpdateWakeup,
                rbScoutSWakeUpYes.Checked);

            rConfig.SetValue(prefix, DataManager.rdtScoutWakeupPeriod,
                lBite);

            if (_Route)
            {
                // Only route mode writes the meter ID key; off-route configuration never gets it.
                rConfig.SetValue(prefix, DataManager.rdtScoutUpdateMeterID,
                    rbScoutSMeterIDYes.Checked);
            }//route


            rConfig.SetValue(prefix, DataManager.rdtScoutR1WeightAndLogger,
                rbScoutR1Yes.Checked);

            rConfig.SetValue(prefix, DataManager.rdtScoutMBPolluAllTelegrams,
                rbPolluAllTelegramsYes.Checked);

            rConfig.SetValue(prefix, DataManager.rdtScoutCheckAutoAdaption,
                rbAutoAdaptionYes.Checked);

            // Saves once after all keys are set, then applies the same values to the running scout
            // manager.
            rConfig.Save();

            ReadingManagerScout lScout = DataManager.Instance.ReadingManagers.Scout;

            lScout.UpdateScoutSWakeup = rbScoutSWakeUpYes.Checked;
            lScout.ScoutSWakeupPeriod = lBite;
            // Off route, this is always false, since the disabled pair stays on No.
            lScout.UpdateScoutSMeterID = rbScoutSMeterIDYes.Checked;
            lScout.UpdateScoutR1WeightAndLogger = rbScoutR1Yes.Checked;
            lScout.PolluAllTelegrams = rbPolluAllTelegramsYes.Checked;
            lScout.CheckAutoAdaptionMode = rbAutoAdaptionYes.Checked;

        }//StoreValues

        /// <summary>
        /// OK
        /// </summary>
        private void buOK_Click(object sender, EventArgs e)
        {
            // Runs before the dialog closes, through the button's OK DialogResult.
            StoreValues();
        }//OK


        private void panel_Paint(object sender, PaintEventArgs e)
        {
            // Black border for every panel except the meter ID panel off route, which matches its
            // disabled state in grey.
            Pen p = new Pen(((_Route) || (sender != paMeterIDFabNo))?   Color.Black :
                    SystemColors.GrayText);

            Panel paEventSender = (Panel)sender;

            // Width and height are reduced by 1 so the right and bottom edges fall inside the
            // panel.
            e.Graphics.DrawRectangle(
                p, new Rectangle(0, 0, paEventSender.Width - 1, paEventSender.Height - 1));
            p.Dispose();
        }


    }//class
}//namespace
