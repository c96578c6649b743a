namespace melroza
{
	partial class DiWalkbyOptions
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
			System.ComponentModel.ComponentResourceManager resources = new SelmeVia.ComponentResourceManagerEx(typeof(DiWalkbyOptions));
			this.rbRowOrderOnDisplay = new System.Windows.Forms.RadioButton();
			this.rbMeterSequence = new System.Windows.Forms.RadioButton();
			this.rbReadPointSequence = new System.Windows.Forms.RadioButton();
			this.chbBreakBetweenPoints = new System.Windows.Forms.CheckBox();
			this.buOK = new System.Windows.Forms.Button();
			this.buCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// rbRowOrderOnDisplay
			// 
			resources.ApplyResources(this.rbRowOrderOnDisplay, "rbRowOrderOnDisplay");
			this.rbRowOrderOnDisplay.Name = "rbRowOrderOnDisplay";
			// 
			// rbMeterSequence
			// 
			resources.ApplyResources(this.rbMeterSequence, "rbMeterSequence");
			this.rbMeterSequence.Name = "rbMeterSequence";
			// 
			// rbReadPointSequence
			// 
			resources.ApplyResources(this.rbReadPointSequence, "rbReadPointSequence");
			this.rbReadPointSequence.Name = "rbReadPointSequence";
			this.rbReadPointSequence.CheckedChanged += new System.EventHandler(this.rbReadPointSequence_CheckedChanged);
			// 
			// chbBreakBetweenPoints
			// 
			resources.ApplyResources(this.chbBreakBetweenPoints, "chbBreakBetweenPoints");
			this.chbBreakBetweenPoints.Name = "chbBreakBetweenPoints";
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
			// DiWalkbyOptions
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.buCancel);
			this.Controls.Add(this.buOK);
			this.Controls.Add(this.chbBreakBetweenPoints);
			this.Controls.Add(this.rbReadPointSequence);
			this.Controls.Add(this.rbMeterSequence);
			this.Controls.Add(this.rbRowOrderOnDisplay);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DiWalkbyOptions";
			this.Load += new System.EventHandler(this.DiWalkbyOptions_Load);
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.DiWalkbyOptions_KeyPress);
			this.ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.RadioButton rbRowOrderOnDisplay;
		private System.Windows.Forms.RadioButton rbMeterSequence;
		private System.Windows.Forms.RadioButton rbReadPointSequence;
		private System.Windows.Forms.CheckBox chbBreakBetweenPoints;
		private System.Windows.Forms.Button buOK;
		private System.Windows.Forms.Button buCancel;
	}
}
