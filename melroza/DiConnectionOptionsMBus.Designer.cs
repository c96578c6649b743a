namespace melroza
{
	partial class DiConnectionOptionsMBus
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
			System.ComponentModel.ComponentResourceManager resources = new SelmeVia.ComponentResourceManagerEx(typeof(DiConnectionOptionsMBus));
			this.laCOMNumber = new System.Windows.Forms.Label();
			this.cbComPort = new System.Windows.Forms.ComboBox();
			this.buTest = new System.Windows.Forms.Button();
			this.buOK = new System.Windows.Forms.Button();
			this.buCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// laCOMNumber
			// 
			resources.ApplyResources(this.laCOMNumber, "laCOMNumber");
			this.laCOMNumber.Name = "laCOMNumber";
			// 
			// cbComPort
			// 
			resources.ApplyResources(this.cbComPort, "cbComPort");
			this.cbComPort.Name = "cbComPort";
			// 
			// buTest
			// 
			resources.ApplyResources(this.buTest, "buTest");
			this.buTest.Click += new System.EventHandler(this.buTest_Click);
			this.buTest.Name = "buTest";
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
			// DiConnectionOptionsMBus
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.laCOMNumber);
			this.Controls.Add(this.cbComPort);
			this.Controls.Add(this.buTest);
			this.Controls.Add(this.buOK);
			this.Controls.Add(this.buCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DiConnectionOptionsMBus";
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DiConnectionOptionsMBus_KeyDown);
			this.Load += new System.EventHandler(this.DiConnectionOptionsMBus_Load);
			this.ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.Label laCOMNumber;
		private System.Windows.Forms.ComboBox cbComPort;
		private System.Windows.Forms.Button buTest;
		private System.Windows.Forms.Button buOK;
		private System.Windows.Forms.Button buCancel;
	}
}
