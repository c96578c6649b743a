namespace melroza
{
	partial class DiOffrouteReadOptionsRamar
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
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

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new SelmeVia.ComponentResourceManagerEx(typeof(DiOffrouteReadOptionsRamar));
			this.pcMain = new System.Windows.Forms.TabControl();
			this.tpReading = new System.Windows.Forms.TabPage();
			this.rbAllMeters = new System.Windows.Forms.RadioButton();
			this.rbOneMeter = new System.Windows.Forms.RadioButton();
			this.laTranspID = new System.Windows.Forms.Label();
			this.cbTranspID = new System.Windows.Forms.ComboBox();
			this.laMeterType = new System.Windows.Forms.Label();
			this.cbMeterType = new System.Windows.Forms.ComboBox();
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
			this.tpReading.Controls.Add(this.laTranspID);
			this.tpReading.Controls.Add(this.cbTranspID);
			this.tpReading.Controls.Add(this.laMeterType);
			this.tpReading.Controls.Add(this.cbMeterType);
			resources.ApplyResources(this.tpReading, "tpReading");
			this.tpReading.Name = "tpReading";
			// 
			// rbAllMeters
			// 
			resources.ApplyResources(this.rbAllMeters, "rbAllMeters");
			this.rbAllMeters.CheckedChanged += new System.EventHandler(this.rb_CheckedChanged);
			this.rbAllMeters.Name = "rbAllMeters";
			// 
			// rbOneMeter
			// 
			resources.ApplyResources(this.rbOneMeter, "rbOneMeter");
			this.rbOneMeter.CheckedChanged += new System.EventHandler(this.rb_CheckedChanged);
			this.rbOneMeter.Name = "rbOneMeter";
			// 
			// laTranspID
			// 
			resources.ApplyResources(this.laTranspID, "laTranspID");
			this.laTranspID.Name = "laTranspID";
			// 
			// cbTranspID
			// 
			resources.ApplyResources(this.cbTranspID, "cbTranspID");
			this.cbTranspID.Name = "cbTranspID";
			// 
			// laMeterType
			// 
			resources.ApplyResources(this.laMeterType, "laMeterType");
			this.laMeterType.Name = "laMeterType";
			// 
			// cbMeterType
			// 
			resources.ApplyResources(this.cbMeterType, "cbMeterType");
			this.cbMeterType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbMeterType.Name = "cbMeterType";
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
			this.buOK.Click += new System.EventHandler(this.buOK_Click);
			this.buOK.Name = "buOK";
			// 
			// buCancel
			// 
			resources.ApplyResources(this.buCancel, "buCancel");
			this.buCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buCancel.Name = "buCancel";
			// 
			// DiOffrouteReadOptionsRamar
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
			this.Name = "DiOffrouteReadOptionsRamar";
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DiOffrouteReadOptionsRamar_KeyDown);
			this.Load += new System.EventHandler(this.DiOffrouteReadOptionsRamar_Load);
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
		private System.Windows.Forms.Label laTranspID;
		private System.Windows.Forms.ComboBox cbTranspID;
		private System.Windows.Forms.Label laMeterType;
		private System.Windows.Forms.ComboBox cbMeterType;
		private System.Windows.Forms.TabPage tpRoute;
		private System.Windows.Forms.Label laRouteName;
		private System.Windows.Forms.ComboBox cbRouteName;
		private System.Windows.Forms.Label laReadPoint;
		private System.Windows.Forms.ComboBox cbReadPoint;
		private System.Windows.Forms.CheckBox chbShowOptionDialog;
		private System.Windows.Forms.Button buOK;
		private System.Windows.Forms.Button buCancel;
	}
}
