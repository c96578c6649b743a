namespace melroza
{
	partial class DiReceiveNetworkFiles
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
			System.ComponentModel.ComponentResourceManager resources = new SelmeVia.ComponentResourceManagerEx(typeof(DiReceiveNetworkFiles));
			this.laEMailAddress = new System.Windows.Forms.Label();
			this.cbEMailAddress = new System.Windows.Forms.ComboBox();
			this.buCheckMail = new System.Windows.Forms.Button();
			this.lvFiles = new System.Windows.Forms.ListView();
			this.chFileName = new System.Windows.Forms.ColumnHeader();
			this.chEMailAddress = new System.Windows.Forms.ColumnHeader();
			this.buOK = new System.Windows.Forms.Button();
			this.buCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// laEMailAddress
			// 
			resources.ApplyResources(this.laEMailAddress, "laEMailAddress");
			this.laEMailAddress.Name = "laEMailAddress";
			// 
			// cbEMailAddress
			// 
			resources.ApplyResources(this.cbEMailAddress, "cbEMailAddress");
			this.cbEMailAddress.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
			this.cbEMailAddress.Name = "cbEMailAddress";
			// 
			// buCheckMail
			// 
			resources.ApplyResources(this.buCheckMail, "buCheckMail");
			this.buCheckMail.Name = "buCheckMail";
			this.buCheckMail.Click += new System.EventHandler(this.buCheckMail_Click);
			// 
			// lvFiles
			// 
			resources.ApplyResources(this.lvFiles, "lvFiles");
			this.lvFiles.CheckBoxes = true;
			this.lvFiles.Columns.Add(this.chFileName);
			this.lvFiles.Columns.Add(this.chEMailAddress);
			this.lvFiles.FullRowSelect = true;
			this.lvFiles.Name = "lvFiles";
			this.lvFiles.View = System.Windows.Forms.View.Details;
			this.lvFiles.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.lvFiles_ItemCheck);
			// 
			// chFileName
			// 
			resources.ApplyResources(this.chFileName, "chFileName");
			// 
			// chEMailAddress
			// 
			resources.ApplyResources(this.chEMailAddress, "chEMailAddress");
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
			// DiReceiveNetworkFiles
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.buCancel);
			this.Controls.Add(this.buOK);
			this.Controls.Add(this.lvFiles);
			this.Controls.Add(this.buCheckMail);
			this.Controls.Add(this.cbEMailAddress);
			this.Controls.Add(this.laEMailAddress);
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DiReceiveNetworkFiles";
			this.Load += new System.EventHandler(this.DiReceiveNetworkFiles_Load);
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.DiReceiveNetworkFiles_KeyPress);
			this.ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.Label laEMailAddress;
		private System.Windows.Forms.ComboBox cbEMailAddress;
		private System.Windows.Forms.Button buCheckMail;
		private System.Windows.Forms.ListView lvFiles;
		private System.Windows.Forms.ColumnHeader chFileName;
		private System.Windows.Forms.ColumnHeader chEMailAddress;
		private System.Windows.Forms.Button buOK;
		private System.Windows.Forms.Button buCancel;
	}
}
