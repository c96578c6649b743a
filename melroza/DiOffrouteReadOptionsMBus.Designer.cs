namespace melroza
{
	partial class DiOffrouteReadOptionsMBus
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
			System.ComponentModel.ComponentResourceManager resources = new SelmeVia.ComponentResourceManagerEx(typeof(DiOffrouteReadOptionsMBus));
			this.pcMain = new System.Windows.Forms.TabControl();
			this.tpReading = new System.Windows.Forms.TabPage();
			this.rbAllMeters = new System.Windows.Forms.RadioButton();
			this.laMinAddress = new System.Windows.Forms.Label();
			this.nudMinAddress = new System.Windows.Forms.NumericUpDown();
			this.laMaxAddress = new System.Windows.Forms.Label();
			this.nudMaxAddress = new System.Windows.Forms.NumericUpDown();
			this.laBauds = new System.Windows.Forms.Label();
			this.cbBauds = new System.Windows.Forms.ComboBox();
			this.chbUseBroadcast = new System.Windows.Forms.CheckBox();
			this.rbOneMeter = new System.Windows.Forms.RadioButton();
			this.laAddress = new System.Windows.Forms.Label();
			this.nudAddress = new System.Windows.Forms.NumericUpDown();
			this.laBaud = new System.Windows.Forms.Label();
			this.cbBaud = new System.Windows.Forms.ComboBox();
			this.laWakeup = new System.Windows.Forms.Label();
			this.cbWakeup = new System.Windows.Forms.ComboBox();
			this.chbMonthlyValues = new System.Windows.Forms.CheckBox();
			this.chbResetMinMax = new System.Windows.Forms.CheckBox();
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
			((System.ComponentModel.ISupportInitialize)(this.nudMinAddress)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudMaxAddress)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudAddress)).BeginInit();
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
			this.tpReading.Controls.Add(this.laMinAddress);
			this.tpReading.Controls.Add(this.nudMinAddress);
			this.tpReading.Controls.Add(this.laMaxAddress);
			this.tpReading.Controls.Add(this.nudMaxAddress);
			this.tpReading.Controls.Add(this.laBauds);
			this.tpReading.Controls.Add(this.cbBauds);
			this.tpReading.Controls.Add(this.chbUseBroadcast);
			this.tpReading.Controls.Add(this.rbOneMeter);
			this.tpReading.Controls.Add(this.laAddress);
			this.tpReading.Controls.Add(this.nudAddress);
			this.tpReading.Controls.Add(this.laBaud);
			this.tpReading.Controls.Add(this.cbBaud);
			this.tpReading.Controls.Add(this.laWakeup);
			this.tpReading.Controls.Add(this.cbWakeup);
			this.tpReading.Controls.Add(this.chbMonthlyValues);
			this.tpReading.Controls.Add(this.chbResetMinMax);
			resources.ApplyResources(this.tpReading, "tpReading");
			this.tpReading.Name = "tpReading";
			// 
			// rbAllMeters
			// 
			resources.ApplyResources(this.rbAllMeters, "rbAllMeters");
			this.rbAllMeters.CheckedChanged += new System.EventHandler(this.rb_CheckedChanged);
			this.rbAllMeters.Name = "rbAllMeters";
			// 
			// laMinAddress
			// 
			resources.ApplyResources(this.laMinAddress, "laMinAddress");
			this.laMinAddress.Name = "laMinAddress";
			// 
			// nudMinAddress
			// 
			resources.ApplyResources(this.nudMinAddress, "nudMinAddress");
			this.nudMinAddress.Maximum = new decimal(new int[] { 250, 0, 0, 0 });
			this.nudMinAddress.Name = "nudMinAddress";
			// 
			// laMaxAddress
			// 
			resources.ApplyResources(this.laMaxAddress, "laMaxAddress");
			this.laMaxAddress.Name = "laMaxAddress";
			// 
			// nudMaxAddress
			// 
			resources.ApplyResources(this.nudMaxAddress, "nudMaxAddress");
			this.nudMaxAddress.Maximum = new decimal(new int[] { 250, 0, 0, 0 });
			this.nudMaxAddress.Name = "nudMaxAddress";
			// 
			// laBauds
			// 
			resources.ApplyResources(this.laBauds, "laBauds");
			this.laBauds.Name = "laBauds";
			// 
			// cbBauds
			// 
			resources.ApplyResources(this.cbBauds, "cbBauds");
			this.cbBauds.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbBauds.Name = "cbBauds";
			// 
			// chbUseBroadcast
			// 
			resources.ApplyResources(this.chbUseBroadcast, "chbUseBroadcast");
			this.chbUseBroadcast.Name = "chbUseBroadcast";
			// 
			// rbOneMeter
			// 
			resources.ApplyResources(this.rbOneMeter, "rbOneMeter");
			this.rbOneMeter.CheckedChanged += new System.EventHandler(this.rb_CheckedChanged);
			this.rbOneMeter.Name = "rbOneMeter";
			// 
			// laAddress
			// 
			resources.ApplyResources(this.laAddress, "laAddress");
			this.laAddress.Name = "laAddress";
			// 
			// nudAddress
			// 
			resources.ApplyResources(this.nudAddress, "nudAddress");
			this.nudAddress.Maximum = new decimal(new int[] { 250, 0, 0, 0 });
			this.nudAddress.Name = "nudAddress";
			// 
			// laBaud
			// 
			resources.ApplyResources(this.laBaud, "laBaud");
			this.laBaud.Name = "laBaud";
			// 
			// cbBaud
			// 
			resources.ApplyResources(this.cbBaud, "cbBaud");
			this.cbBaud.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbBaud.Name = "cbBaud";
			// 
			// laWakeup
			// 
			resources.ApplyResources(this.laWakeup, "laWakeup");
			this.laWakeup.Name = "laWakeup";
			// 
			// cbWakeup
			// 
			resources.ApplyResources(this.cbWakeup, "cbWakeup");
			this.cbWakeup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbWakeup.Name = "cbWakeup";
			// 
			// chbMonthlyValues
			// 
			resources.ApplyResources(this.chbMonthlyValues, "chbMonthlyValues");
			this.chbMonthlyValues.Name = "chbMonthlyValues";
			// 
			// chbResetMinMax
			// 
			resources.ApplyResources(this.chbResetMinMax, "chbResetMinMax");
			this.chbResetMinMax.Name = "chbResetMinMax";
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
			this.buOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buOK.Name = "buOK";
			// 
			// buCancel
			// 
			resources.ApplyResources(this.buCancel, "buCancel");
			this.buCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buCancel.Name = "buCancel";
			// 
			// DiOffrouteReadOptionsMBus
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
			this.Name = "DiOffrouteReadOptionsMBus";
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DiOffrouteReadOptionsMBus_KeyDown);
			this.Load += new System.EventHandler(this.DiOffrouteReadOptionsMBus_Load);
			((System.ComponentModel.ISupportInitialize)(this.nudMinAddress)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudMaxAddress)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudAddress)).EndInit();
			this.pcMain.ResumeLayout(false);
			this.tpReading.ResumeLayout(false);
			this.tpRoute.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.TabControl pcMain;
		private System.Windows.Forms.TabPage tpReading;
		private System.Windows.Forms.RadioButton rbAllMeters;
		private System.Windows.Forms.Label laMinAddress;
		private System.Windows.Forms.NumericUpDown nudMinAddress;
		private System.Windows.Forms.Label laMaxAddress;
		private System.Windows.Forms.NumericUpDown nudMaxAddress;
		private System.Windows.Forms.Label laBauds;
		private System.Windows.Forms.ComboBox cbBauds;
		private System.Windows.Forms.CheckBox chbUseBroadcast;
		private System.Windows.Forms.RadioButton rbOneMeter;
		private System.Windows.Forms.Label laAddress;
		private System.Windows.Forms.NumericUpDown nudAddress;
		private System.Windows.Forms.Label laBaud;
		private System.Windows.Forms.ComboBox cbBaud;
		private System.Windows.Forms.Label laWakeup;
		private System.Windows.Forms.ComboBox cbWakeup;
		private System.Windows.Forms.CheckBox chbMonthlyValues;
		private System.Windows.Forms.CheckBox chbResetMinMax;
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
