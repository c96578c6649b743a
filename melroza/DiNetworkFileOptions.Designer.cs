namespace melroza
{
	partial class DiNetworkFileOptions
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
			System.ComponentModel.ComponentResourceManager resources = new SelmeVia.ComponentResourceManagerEx(typeof(DiNetworkFileOptions));
			this.laFolder = new System.Windows.Forms.Label();
			this.tbFolder = new System.Windows.Forms.TextBox();
			this.buSelectFolder = new System.Windows.Forms.Button();
			this.buOK = new System.Windows.Forms.Button();
			this.buCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// laFolder
			// 
			resources.ApplyResources(this.laFolder, "laFolder");
			this.laFolder.Name = "laFolder";
			// 
			// tbFolder
			// 
			resources.ApplyResources(this.tbFolder, "tbFolder");
			this.tbFolder.Name = "tbFolder";
			// 
			// buSelectFolder
			// 
			resources.ApplyResources(this.buSelectFolder, "buSelectFolder");
			this.buSelectFolder.Name = "buSelectFolder";
			this.buSelectFolder.Click += new System.EventHandler(this.buSelectFolder_Click);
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
			// DiNetworkFileOptions
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.buCancel);
			this.Controls.Add(this.buOK);
			this.Controls.Add(this.buSelectFolder);
			this.Controls.Add(this.tbFolder);
			this.Controls.Add(this.laFolder);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DiNetworkFileOptions";
			this.Load += new System.EventHandler(this.DiNetworkFileOptions_Load);
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.DiNetworkFileOptions_KeyPress);
			this.ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.Label laFolder;
		private System.Windows.Forms.TextBox tbFolder;
		private System.Windows.Forms.Button buSelectFolder;
		private System.Windows.Forms.Button buOK;
		private System.Windows.Forms.Button buCancel;
	}
}
