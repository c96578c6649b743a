namespace melroza
{
    public partial class DiLogonOptions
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
            System.ComponentModel.ComponentResourceManager resources = new SelmeVia.ComponentResourceManagerEx(typeof(DiLogonOptions));
            this.tbTechnicianPassword = new System.Windows.Forms.TextBox();
            this.laTechnicianPassword = new System.Windows.Forms.Label();
            this.buOK = new System.Windows.Forms.Button();
            this.buCancel = new System.Windows.Forms.Button();
            this.laTechnicianConfirm = new System.Windows.Forms.Label();
            this.tbTechnicianConfirm = new System.Windows.Forms.TextBox();
            this.laInstallerConfirm = new System.Windows.Forms.Label();
            this.tbInstallerConfirm = new System.Windows.Forms.TextBox();
            this.laInstallerPassword = new System.Windows.Forms.Label();
            this.tbInstallerPassword = new System.Windows.Forms.TextBox();
            this.laExpertConfirm = new System.Windows.Forms.Label();
            this.tbExpertConfirm = new System.Windows.Forms.TextBox();
            this.laExpertPassword = new System.Windows.Forms.Label();
            this.tbExpertPassword = new System.Windows.Forms.TextBox();
            this.chbDisplayCharacters = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // tbTechnicianPassword
            // 
            resources.ApplyResources(this.tbTechnicianPassword, "tbTechnicianPassword");
            this.tbTechnicianPassword.Name = "tbTechnicianPassword";
            this.tbTechnicianPassword.TextChanged += new System.EventHandler(this.tbTechnicianPassword_TextChanged);
            // 
            // laTechnicianPassword
            // 
            resources.ApplyResources(this.laTechnicianPassword, "laTechnicianPassword");
            this.laTechnicianPassword.Name = "laTechnicianPassword";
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
            // laTechnicianConfirm
            // 
            resources.ApplyResources(this.laTechnicianConfirm, "laTechnicianConfirm");
            this.laTechnicianConfirm.Name = "laTechnicianConfirm";
            // 
            // tbTechnicianConfirm
            // 
            resources.ApplyResources(this.tbTechnicianConfirm, "tbTechnicianConfirm");
            this.tbTechnicianConfirm.Name = "tbTechnicianConfirm";
            // 
            // laInstallerConfirm
            // 
            resources.ApplyResources(this.laInstallerConfirm, "laInstallerConfirm");
            this.laInstallerConfirm.Name = "laInstallerConfirm";
            // 
            // tbInstallerConfirm
            // 
            resources.ApplyResources(this.tbInstallerConfirm, "tbInstallerConfirm");
            this.tbInstallerConfirm.Name = "tbInstallerConfirm";
            // 
            // laInstallerPassword
            // 
            resources.ApplyResources(this.laInstallerPassword, "laInstallerPassword");
            this.laInstallerPassword.Name = "laInstallerPassword";
            // 
            // tbInstallerPassword
            // 
            resources.ApplyResources(this.tbInstallerPassword, "tbInstallerPassword");
            this.tbInstallerPassword.Name = "tbInstallerPassword";
            this.tbInstallerPassword.TextChanged += new System.EventHandler(this.tbInstallerPassword_TextChanged);
            // 
            // laExpertConfirm
            // 
            resources.ApplyResources(this.laExpertConfirm, "laExpertConfirm");
            this.laExpertConfirm.Name = "laExpertConfirm";
            // 
            // tbExpertConfirm
            // 
            resources.ApplyResources(this.tbExpertConfirm, "tbExpertConfirm");
            this.tbExpertConfirm.Name = "tbExpertConfirm";
            // 
            // laExpertPassword
            // 
            resources.ApplyResources(this.laExpertPassword, "laExpertPassword");
            this.laExpertPassword.Name = "laExpertPassword";
            // 
            // tbExpertPassword
            // 
            resources.ApplyResources(this.tbExpertPassword, "tbExpertPassword");
            this.tbExpertPassword.Name = "tbExpertPassword";
            this.tbExpertPassword.TextChanged += new System.EventHandler(this.tbExpertPassword_TextChanged);
            // 
            // chbDisplayCharacters
            // 
            resources.ApplyResources(this.chbDisplayCharacters, "chbDisplayCharacters");
            this.chbDisplayCharacters.Name = "chbDisplayCharacters";
            this.chbDisplayCharacters.CheckStateChanged += new System.EventHandler(this.chbDisplayCharacters_CheckStateChanged);
            // 
            // $this
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.chbDisplayCharacters);
            this.Controls.Add(this.laExpertConfirm);
            this.Controls.Add(this.tbExpertConfirm);
            this.Controls.Add(this.laExpertPassword);
            this.Controls.Add(this.tbExpertPassword);
            this.Controls.Add(this.laInstallerConfirm);
            this.Controls.Add(this.tbInstallerConfirm);
            this.Controls.Add(this.laInstallerPassword);
            this.Controls.Add(this.tbInstallerPassword);
            this.Controls.Add(this.laTechnicianConfirm);
            this.Controls.Add(this.tbTechnicianConfirm);
            this.Controls.Add(this.buCancel);
            this.Controls.Add(this.buOK);
            this.Controls.Add(this.laTechnicianPassword);
            this.Controls.Add(this.tbTechnicianPassword);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DiLogonOptions";
            this.Load += new System.EventHandler(this.DiLogonOptions_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.DiLogonOptions_Paint);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DiLogonOptions_KeyDown);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TextBox tbTechnicianPassword;
        private System.Windows.Forms.Label laTechnicianPassword;
        private System.Windows.Forms.Button buOK;
        private System.Windows.Forms.Button buCancel;
        private System.Windows.Forms.Label laTechnicianConfirm;
        private System.Windows.Forms.TextBox tbTechnicianConfirm;
        private System.Windows.Forms.Label laInstallerConfirm;
        private System.Windows.Forms.TextBox tbInstallerConfirm;
        private System.Windows.Forms.Label laInstallerPassword;
        private System.Windows.Forms.TextBox tbInstallerPassword;
        private System.Windows.Forms.Label laExpertConfirm;
        private System.Windows.Forms.TextBox tbExpertConfirm;
        private System.Windows.Forms.Label laExpertPassword;
        private System.Windows.Forms.TextBox tbExpertPassword;
        private System.Windows.Forms.CheckBox chbDisplayCharacters;
    }
}
