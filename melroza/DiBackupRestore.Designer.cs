namespace melroza
{
	partial class DiBackupRestore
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
			System.ComponentModel.ComponentResourceManager resources = new SelmeVia.ComponentResourceManagerEx(typeof(DiBackupRestore));
			this.laBackups = new System.Windows.Forms.Label();
			this.lbBackups = new System.Windows.Forms.ListBox();
			this.laRoutes = new System.Windows.Forms.Label();
			this.lvRoutes = new System.Windows.Forms.ListView();
			this.cbUpdateMode = new System.Windows.Forms.ComboBox();
			this.buOK = new System.Windows.Forms.Button();
			this.buCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// laBackups
			// 
			resources.ApplyResources(this.laBackups, "laBackups");
			this.laBackups.Name = "laBackups";
			// 
			// lbBackups
			// 
			resources.ApplyResources(this.lbBackups, "lbBackups");
			this.lbBackups.Name = "lbBackups";
			this.lbBackups.SelectedIndexChanged += new System.EventHandler(this.lbBackups_SelectedIndexChanged);
			// 
			// laRoutes
			// 
			resources.ApplyResources(this.laRoutes, "laRoutes");
			this.laRoutes.Name = "laRoutes";
			// 
			// lvRoutes
			// 
			resources.ApplyResources(this.lvRoutes, "lvRoutes");
			this.lvRoutes.CheckBoxes = true;
			this.lvRoutes.Name = "lvRoutes";
			this.lvRoutes.View = System.Windows.Forms.View.List;
			// 
			// cbUpdateMode
			// 
			resources.ApplyResources(this.cbUpdateMode, "cbUpdateMode");
			this.cbUpdateMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbUpdateMode.Items.Add(resources.GetString("cbUpdateMode.Items"));
			this.cbUpdateMode.Items.Add(resources.GetString("cbUpdateMode.Items1"));
			this.cbUpdateMode.Items.Add(resources.GetString("cbUpdateMode.Items2"));
			this.cbUpdateMode.Name = "cbUpdateMode";
			// 
			// buOK
			// 
			resources.ApplyResources(this.buOK, "buOK");
			this.buOK.Name = "buOK";
			this.buOK.Click += new System.EventHandler(this.buOK_Click);
			// 
			// buCancel
			// 
			resources.ApplyResources(this.buCancel, "buCancel");
			this.buCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buCancel.Name = "buCancel";
			// 
			// DiBackupRestore
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.buCancel);
			this.Controls.Add(this.buOK);
			this.Controls.Add(this.cbUpdateMode);
			this.Controls.Add(this.lvRoutes);
			this.Controls.Add(this.laRoutes);
			this.Controls.Add(this.lbBackups);
			this.Controls.Add(this.laBackups);
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DiBackupRestore";
			this.Load += new System.EventHandler(this.DiBackupRestore_Load);
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.DiBackupRestore_KeyPress);
			this.ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.Label laBackups;
		private System.Windows.Forms.ListBox lbBackups;
		private System.Windows.Forms.Label laRoutes;
		private System.Windows.Forms.ListView lvRoutes;
		private System.Windows.Forms.ComboBox cbUpdateMode;
		private System.Windows.Forms.Button buOK;
		private System.Windows.Forms.Button buCancel;
	}
}
