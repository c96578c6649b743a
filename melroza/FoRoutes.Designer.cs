using System.Windows.Forms;

namespace melroza
{
	partial class FoRoutes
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
			System.ComponentModel.ComponentResourceManager resources = new SelmeVia.ComponentResourceManagerEx(typeof(FoRoutes));
			this.lvRoutes = new System.Windows.Forms.ListView();
			this.chName = new System.Windows.Forms.ColumnHeader();
			this.chMeters = new System.Windows.Forms.ColumnHeader();
			this.buOpen = new System.Windows.Forms.Button();
			this.mnMain = new System.Windows.Forms.MainMenu();
			this.miFile = new System.Windows.Forms.MenuItem();
			this.miOpen = new System.Windows.Forms.MenuItem();
			this.miSeparator1 = new System.Windows.Forms.MenuItem();
			this.miSaveExchange = new System.Windows.Forms.MenuItem();
			this.miOpenExchange = new System.Windows.Forms.MenuItem();
			this.miReceiveExchange = new System.Windows.Forms.MenuItem();
			this.miSeparator2 = new System.Windows.Forms.MenuItem();
			this.miCreateBackup = new System.Windows.Forms.MenuItem();
			this.miRestoreBackup = new System.Windows.Forms.MenuItem();
			this.miSeparator3 = new System.Windows.Forms.MenuItem();
			this.miExit = new System.Windows.Forms.MenuItem();
			this.SuspendLayout();
			// 
			// lvRoutes
			// 
			resources.ApplyResources(this.lvRoutes, "lvRoutes");
			this.lvRoutes.Columns.Add(this.chName);
			this.lvRoutes.Columns.Add(this.chMeters);
			this.lvRoutes.FullRowSelect = true;
			this.lvRoutes.HideSelection = false;
			this.lvRoutes.MultiSelect = false;
			this.lvRoutes.Name = "lvRoutes";
			this.lvRoutes.View = System.Windows.Forms.View.Details;
			this.lvRoutes.DoubleClick += new System.EventHandler(this.miOpen_Click);
			// 
			// chName
			// 
			resources.ApplyResources(this.chName, "chName");
			// 
			// chMeters
			// 
			resources.ApplyResources(this.chMeters, "chMeters");
			// 
			// buOpen
			// 
			resources.ApplyResources(this.buOpen, "buOpen");
			this.buOpen.Name = "buOpen";
			this.buOpen.Click += new System.EventHandler(this.miOpen_Click);
			// 
			// mnMain
			// 
			this.mnMain.MenuItems.Add(this.miFile);
			// 
			// miFile
			// 
			this.miFile.MenuItems.Add(this.miOpen);
			this.miFile.MenuItems.Add(this.miSeparator1);
			this.miFile.MenuItems.Add(this.miSaveExchange);
			this.miFile.MenuItems.Add(this.miOpenExchange);
			this.miFile.MenuItems.Add(this.miReceiveExchange);
			this.miFile.MenuItems.Add(this.miSeparator2);
			this.miFile.MenuItems.Add(this.miCreateBackup);
			this.miFile.MenuItems.Add(this.miRestoreBackup);
			this.miFile.MenuItems.Add(this.miSeparator3);
			this.miFile.MenuItems.Add(this.miExit);
			resources.ApplyResources(this.miFile, "miFile");
			// 
			// miOpen
			// 
			resources.ApplyResources(this.miOpen, "miOpen");
			this.miOpen.Click += new System.EventHandler(this.miOpen_Click);
			// 
			// miSeparator1
			// 
			resources.ApplyResources(this.miSeparator1, "miSeparator1");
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
			// miSeparator2
			// 
			resources.ApplyResources(this.miSeparator2, "miSeparator2");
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
			// miSeparator3
			// 
			resources.ApplyResources(this.miSeparator3, "miSeparator3");
			// 
			// miExit
			// 
			resources.ApplyResources(this.miExit, "miExit");
			this.miExit.Click += new System.EventHandler(this.miExit_Click);
			// 
			// FoRoutes
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.buOpen);
			this.Controls.Add(this.lvRoutes);
			this.KeyPreview = true;
			this.Menu = this.mnMain;
			this.Name = "FoRoutes";
			this.Load += new System.EventHandler(this.FoRoutes_Load);
			this.Activated += new System.EventHandler(this.FoRoutes_Activated);
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FoRoutes_KeyPress);
			this.ResumeLayout(false);
		}

		#endregion

		private ListView lvRoutes;
		private ColumnHeader chName;
		private ColumnHeader chMeters;
		private Button buOpen;
		private MainMenu mnMain;
		private MenuItem miFile;
		private MenuItem miOpen;
		private MenuItem miSeparator1;
		private MenuItem miSaveExchange;
		private MenuItem miOpenExchange;
		private MenuItem miReceiveExchange;
		private MenuItem miSeparator2;
		private MenuItem miCreateBackup;
		private MenuItem miRestoreBackup;
		private MenuItem miSeparator3;
		private MenuItem miExit;
	}
}
