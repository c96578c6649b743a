using System.Windows.Forms;

namespace melroza
{
	partial class FoMain
	{
		// Required designer variable.
		private System.ComponentModel.IContainer components = null;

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
			System.ComponentModel.ComponentResourceManager resources = new SelmeVia.ComponentResourceManagerEx(typeof(FoMain));
			this.laProgramInfo = new System.Windows.Forms.Label();
			this.buRoutePlanning = new System.Windows.Forms.Button();
			this.buRoutes = new System.Windows.Forms.Button();
			this.cbChannelType = new System.Windows.Forms.ComboBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.mnMain = new System.Windows.Forms.MainMenu();
			this.miFile = new System.Windows.Forms.MenuItem();
			this.miLogon = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.miRoutes = new System.Windows.Forms.MenuItem();
			this.miRoutePlanning = new System.Windows.Forms.MenuItem();
			this.miMakeRoutes = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.miSaveExchange = new System.Windows.Forms.MenuItem();
			this.miOpenExchange = new System.Windows.Forms.MenuItem();
			this.miReceiveExchange = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.miCreateBackup = new System.Windows.Forms.MenuItem();
			this.miRestoreBackup = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.miExit = new System.Windows.Forms.MenuItem();
			this.miTools = new System.Windows.Forms.MenuItem();
			this.miGeneralOptions = new System.Windows.Forms.MenuItem();
			this.miNetworkFileOptions = new System.Windows.Forms.MenuItem();
			this.miBackupOptions = new System.Windows.Forms.MenuItem();
			this.miMailConfiguration = new System.Windows.Forms.MenuItem();
			this.miLogonOptions = new System.Windows.Forms.MenuItem();
			this.fgInit = new C1.Win.C1FlexGrid.C1FlexGrid();
			this.SuspendLayout(); 
			// 
			// laProgramInfo
			// 
			resources.ApplyResources(this.laProgramInfo, "laProgramInfo");
			this.laProgramInfo.Name = "laProgramInfo";
			// 
			// buRoutePlanning
			// 
			resources.ApplyResources(this.buRoutePlanning, "buRoutePlanning");
			this.buRoutePlanning.Name = "buRoutePlanning";
			this.buRoutePlanning.Click += new System.EventHandler(this.buOffRoute_Click);
			// 
			// buRoutes
			// 
			resources.ApplyResources(this.buRoutes, "buRoutes");
			this.buRoutes.Name = "buRoutes";
			this.buRoutes.Click += new System.EventHandler(this.buRoutes_Click);
			// 
			// cbChannelType
			// 
			resources.ApplyResources(this.cbChannelType, "cbChannelType");
			this.cbChannelType.Name = "cbChannelType";
			// 
			// panel1
			// 
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.BackColor = System.Drawing.SystemColors.ControlDark;
			this.panel1.Name = "panel1";
			// 
			// mnMain
			// 
			this.mnMain.MenuItems.Add(this.miFile);
			this.mnMain.MenuItems.Add(this.miTools);
			// 
			// miFile
			// 
			this.miFile.MenuItems.Add(this.miLogon);
			this.miFile.MenuItems.Add(this.menuItem5);
			this.miFile.MenuItems.Add(this.miRoutes);
			this.miFile.MenuItems.Add(this.miRoutePlanning);
			this.miFile.MenuItems.Add(this.miMakeRoutes);
			this.miFile.MenuItems.Add(this.menuItem4);
			this.miFile.MenuItems.Add(this.miSaveExchange);
			this.miFile.MenuItems.Add(this.miOpenExchange);
			this.miFile.MenuItems.Add(this.miReceiveExchange);
			this.miFile.MenuItems.Add(this.menuItem1);
			this.miFile.MenuItems.Add(this.miCreateBackup);
			this.miFile.MenuItems.Add(this.miRestoreBackup);
			this.miFile.MenuItems.Add(this.menuItem2);
			this.miFile.MenuItems.Add(this.miExit);
			resources.ApplyResources(this.miFile, "miFile");
			// 
			// miLogon
			// 
			resources.ApplyResources(this.miLogon, "miLogon");
			this.miLogon.Click += new System.EventHandler(this.miLogon_Click);
			// 
			// menuItem5
			// 
			resources.ApplyResources(this.menuItem5, "menuItem5");
			// 
			// miRoutes
			// 
			resources.ApplyResources(this.miRoutes, "miRoutes");
			this.miRoutes.Click += new System.EventHandler(this.buRoutes_Click);
			// 
			// miRoutePlanning
			// 
			resources.ApplyResources(this.miRoutePlanning, "miRoutePlanning");
			this.miRoutePlanning.Click += new System.EventHandler(this.miRoutePlanning_Click);
			// 
			// miMakeRoutes
			// 
			resources.ApplyResources(this.miMakeRoutes, "miMakeRoutes");
			this.miMakeRoutes.Click += new System.EventHandler(this.miMakeRoutes_Click);
			// 
			// menuItem4
			// 
			resources.ApplyResources(this.menuItem4, "menuItem4");
			// 
			// miSaveExchange
			// 
			resources.ApplyResources(this.miSaveExchange, "miSaveExchange");
			this.miSaveExchange.Click += new System.EventHandler(this.miSaveExchange_Click);
			// 
			// miOpenExchange
			// 
			resources.ApplyResources(this.miOpenExchange, "miOpenExchange");
			this.miOpenExchange.Click += new System.EventHandler(this.miOpenExchange_Click);
			// 
			// miReceiveExchange
			// 
			resources.ApplyResources(this.miReceiveExchange, "miReceiveExchange");
			this.miReceiveExchange.Click += new System.EventHandler(this.miReceiveExchange_Click);
			// 
			// menuItem1
			// 
			resources.ApplyResources(this.menuItem1, "menuItem1");
			// 
			// miCreateBackup
			// 
			resources.ApplyResources(this.miCreateBackup, "miCreateBackup");
			this.miCreateBackup.Click += new System.EventHandler(this.miCreateBackup_Click);
			// 
			// miRestoreBackup
			// 
			resources.ApplyResources(this.miRestoreBackup, "miRestoreBackup");
			this.miRestoreBackup.Click += new System.EventHandler(this.miRestoreBackup_Click);
			// 
			// menuItem2
			// 
			resources.ApplyResources(this.menuItem2, "menuItem2");
			// 
			// miExit
			// 
			resources.ApplyResources(this.miExit, "miExit");
			this.miExit.Click += new System.EventHandler(this.miExit_Click);
			// 
			// miTools
			// 
			this.miTools.MenuItems.Add(this.miGeneralOptions);
			this.miTools.MenuItems.Add(this.miNetworkFileOptions);
			this.miTools.MenuItems.Add(this.miBackupOptions);
			this.miTools.MenuItems.Add(this.miMailConfiguration);
			this.miTools.MenuItems.Add(this.miLogonOptions);
			resources.ApplyResources(this.miTools, "miTools");
			// 
			// miGeneralOptions
			// 
			resources.ApplyResources(this.miGeneralOptions, "miGeneralOptions");
			this.miGeneralOptions.Click += new System.EventHandler(this.miGeneralOptions_Click);
			// 
			// miNetworkFileOptions
			// 
			resources.ApplyResources(this.miNetworkFileOptions, "miNetworkFileOptions");
			this.miNetworkFileOptions.Click += new System.EventHandler(this.miNetworkFileOptions_Click);
			// 
			// miBackupOptions
			// 
			resources.ApplyResources(this.miBackupOptions, "miBackupOptions");
			this.miBackupOptions.Click += new System.EventHandler(this.miBackupOptions_Click);
			// 
			// miMailConfiguration
			// 
			resources.ApplyResources(this.miMailConfiguration, "miMailConfiguration");
			this.miMailConfiguration.Click += new System.EventHandler(this.miMailConfiguration_Click);
			// 
			// miLogonOptions
			// 
			resources.ApplyResources(this.miLogonOptions, "miLogonOptions");
			this.miLogonOptions.Click += new System.EventHandler(this.miLogonOptions_Click);
			// 
			// fgInit
			// 
			resources.ApplyResources(this.fgInit, "fgInit");
			this.fgInit.Name = "fgInit";
			this.fgInit.StyleInfo = resources.GetString("fgInit.StyleInfo");
			this.fgInit.SupportInfo = "xQDAANQABgGVAMcAZAFjAfIABwFtAP4A9wBkACIB0ABNAGcAxgCRAGwAZQAqAUEA";
			// 
			// FoMain
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.fgInit);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.cbChannelType);
			this.Controls.Add(this.buRoutePlanning);
			this.Controls.Add(this.buRoutes);
			this.Controls.Add(this.laProgramInfo);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.Menu = this.mnMain;
			this.MinimizeBox = false;
			this.Name = "FoMain";
			this.Load += new System.EventHandler(this.Fo_Main_Load);
			this.Activated += new System.EventHandler(this.FoMain_Activated);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.FoMain_Closing);
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FoMain_KeyPress);
			this.ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.Label laProgramInfo;
		private System.Windows.Forms.Button buRoutes;
		private System.Windows.Forms.Button buRoutePlanning;
		private System.Windows.Forms.ComboBox cbChannelType;
		private System.Windows.Forms.Panel panel1;
		private MainMenu mnMain;
		private MenuItem miFile;
		private MenuItem miSaveExchange;
		private MenuItem miOpenExchange;
		private MenuItem menuItem1;
		private MenuItem miRoutes;
		private MenuItem miRoutePlanning;
		private MenuItem menuItem2;
		private MenuItem miExit;
		private MenuItem miMakeRoutes;
		private MenuItem miTools;
		private MenuItem miNetworkFileOptions;
		private MenuItem miBackupOptions;
		private MenuItem miMailConfiguration;
		private MenuItem miCreateBackup;
		private MenuItem miRestoreBackup;
		private MenuItem menuItem4;
		private MenuItem miGeneralOptions;
		private MenuItem miReceiveExchange;
		private MenuItem miLogonOptions;
		private MenuItem miLogon;
		private MenuItem menuItem5;
		private C1.Win.C1FlexGrid.C1FlexGrid fgInit;
	}
}
