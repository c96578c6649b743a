namespace melroza
{
    partial class FoRSSILevelCheck
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            System.ComponentModel.ComponentResourceManager resources = new global::SelmeVia.ComponentResourceManagerEx(typeof(FoRSSILevelCheck));
            this.buStart = new System.Windows.Forms.Button();
            this.buClose = new System.Windows.Forms.Button();
            this.laCommunicatorStatus = new System.Windows.Forms.Label();
            this.tcRSSILevel = new System.Windows.Forms.TabControl();
            this.tpChart = new System.Windows.Forms.TabPage();
            this.crtModule = new C1.Win.C1Chart.C1Chart();
            this.tpAddresses = new System.Windows.Forms.TabPage();
            this.cbRepeater3 = new System.Windows.Forms.ComboBox();
            this.chbRepeater3 = new System.Windows.Forms.CheckBox();
            this.cbRepeater2 = new System.Windows.Forms.ComboBox();
            this.chbRepeater2 = new System.Windows.Forms.CheckBox();
            this.cbRepeater1 = new System.Windows.Forms.ComboBox();
            this.chbRepeater1 = new System.Windows.Forms.CheckBox();
            this.laRepeaters = new System.Windows.Forms.Label();
            this.cbModuleAddress = new System.Windows.Forms.ComboBox();
            this.laModuleAddress = new System.Windows.Forms.Label();
            this.buStop = new System.Windows.Forms.Button();
            this.tcRSSILevel.SuspendLayout();
            this.tpChart.SuspendLayout();
            this.tpAddresses.SuspendLayout();
            this.SuspendLayout();
            // 
            // buStart
            // 
            resources.ApplyResources(this.buStart, "buStart");
            this.buStart.Name = "buStart";
            this.buStart.Click += new System.EventHandler(this.buStart_Click);
            // 
            // buClose
            // 
            resources.ApplyResources(this.buClose, "buClose");
            this.buClose.Name = "buClose";
            this.buClose.Click += new System.EventHandler(this.buClose_Click);
            // 
            // laCommunicatorStatus
            // 
            resources.ApplyResources(this.laCommunicatorStatus, "laCommunicatorStatus");
            this.laCommunicatorStatus.Name = "laCommunicatorStatus";
            // 
            // tcRSSILevel
            // 
            resources.ApplyResources(this.tcRSSILevel, "tcRSSILevel");
            this.tcRSSILevel.Controls.Add(this.tpChart);
            this.tcRSSILevel.Controls.Add(this.tpAddresses);
            this.tcRSSILevel.Name = "tcRSSILevel";
            this.tcRSSILevel.SelectedIndex = 0;
            // 
            // tpChart
            // 
            this.tpChart.Controls.Add(this.crtModule);
            resources.ApplyResources(this.tpChart, "tpChart");
            this.tpChart.Name = "tpChart";
            // 
            // crtModule
            // 
            this.crtModule.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.crtModule, "crtModule");
            this.crtModule.Name = "crtModule";
            this.crtModule.PropBag = resources.GetString("crtModule.PropBag");
            this.crtModule.SupportInfo = "fwCAAacBDgEjAKMBTgErAXIB5ABeARoBnwALAUUBaQBXADAAGAG4ANcA+QDfAEcAEAFBAO0A";
            this.crtModule.Paint += new System.Windows.Forms.PaintEventHandler(this.crt_Paint);
            // 
            // tpAddresses
            // 
            this.tpAddresses.Controls.Add(this.cbRepeater3);
            this.tpAddresses.Controls.Add(this.chbRepeater3);
            this.tpAddresses.Controls.Add(this.cbRepeater2);
            this.tpAddresses.Controls.Add(this.chbRepeater2);
            this.tpAddresses.Controls.Add(this.cbRepeater1);
            this.tpAddresses.Controls.Add(this.chbRepeater1);
            this.tpAddresses.Controls.Add(this.laRepeaters);
            this.tpAddresses.Controls.Add(this.cbModuleAddress);
            this.tpAddresses.Controls.Add(this.laModuleAddress);
            resources.ApplyResources(this.tpAddresses, "tpAddresses");
            this.tpAddresses.Name = "tpAddresses";
            // 
            // cbRepeater3
            // 
            this.cbRepeater3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            resources.ApplyResources(this.cbRepeater3, "cbRepeater3");
            this.cbRepeater3.Name = "cbRepeater3";
            this.cbRepeater3.TextChanged += new System.EventHandler(this.cbRepeater_TextChanged);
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
            this.cbRepeater2.TextChanged += new System.EventHandler(this.cbRepeater_TextChanged);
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
            this.cbRepeater1.TextChanged += new System.EventHandler(this.cbRepeater_TextChanged);
            // 
            // chbRepeater1
            // 
            resources.ApplyResources(this.chbRepeater1, "chbRepeater1");
            this.chbRepeater1.Name = "chbRepeater1";
            this.chbRepeater1.CheckStateChanged += new System.EventHandler(this.chbRepeater1_CheckedChanged);
            // 
            // laRepeaters
            // 
            resources.ApplyResources(this.laRepeaters, "laRepeaters");
            this.laRepeaters.Name = "laRepeaters";
            // 
            // cbModuleAddress
            // 
            this.cbModuleAddress.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            resources.ApplyResources(this.cbModuleAddress, "cbModuleAddress");
            this.cbModuleAddress.Name = "cbModuleAddress";
            this.cbModuleAddress.TextChanged += new System.EventHandler(this.cbModuleAddress_TextChanged);
            // 
            // laModuleAddress
            // 
            resources.ApplyResources(this.laModuleAddress, "laModuleAddress");
            this.laModuleAddress.Name = "laModuleAddress";
            // 
            // buStop
            // 
            resources.ApplyResources(this.buStop, "buStop");
            this.buStop.Name = "buStop";
            this.buStop.Click += new System.EventHandler(this.buStop_Click);
            // 
            // FoRSSILevelCheck
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.buStart);
            this.Controls.Add(this.buStop);
            this.Controls.Add(this.tcRSSILevel);
            this.Controls.Add(this.buClose);
            this.Controls.Add(this.laCommunicatorStatus);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FoRSSILevelCheck";
            this.Load += new System.EventHandler(this.FoRSSILevelCheck_Load);
            this.Activated += new System.EventHandler(this.FoRSSILevelCheck_Activated);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.FoRSSILevelCheck_Closing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FoRSSILevelCheck_KeyDown);
            this.tcRSSILevel.ResumeLayout(false);
            this.tpChart.ResumeLayout(false);
            this.tpAddresses.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button buClose;
        private System.Windows.Forms.Label laCommunicatorStatus;
        private System.Windows.Forms.TabControl tcRSSILevel;
        private System.Windows.Forms.TabPage tpChart;
        private C1.Win.C1Chart.C1Chart crtModule;
        private System.Windows.Forms.TabPage tpAddresses;
        private System.Windows.Forms.ComboBox cbRepeater3;
        private System.Windows.Forms.CheckBox chbRepeater3;
        private System.Windows.Forms.ComboBox cbRepeater2;
        private System.Windows.Forms.CheckBox chbRepeater2;
        private System.Windows.Forms.ComboBox cbRepeater1;
        private System.Windows.Forms.CheckBox chbRepeater1;
        private System.Windows.Forms.Label laRepeaters;
        private System.Windows.Forms.ComboBox cbModuleAddress;
        private System.Windows.Forms.Label laModuleAddress;
        private System.Windows.Forms.Button buStop;
        private System.Windows.Forms.Button buStart;
    }
}
