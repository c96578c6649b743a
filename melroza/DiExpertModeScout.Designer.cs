namespace melroza
{
    partial class DiExpertModeScout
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
            System.ComponentModel.ComponentResourceManager resources = new SelmeVia.ComponentResourceManagerEx(typeof(DiExpertModeScout));
            this.laModule = new System.Windows.Forms.Label();
            this.laModuleValue = new System.Windows.Forms.Label();
            this.laParameter = new System.Windows.Forms.Label();
            this.nudParameter = new System.Windows.Forms.NumericUpDown();
            this.laValue = new System.Windows.Forms.Label();
            this.tbValue = new System.Windows.Forms.TextBox();
            this.buRead = new System.Windows.Forms.Button();
            this.buWrite = new System.Windows.Forms.Button();
            this.laStatus = new System.Windows.Forms.Label();
            this.buClose = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.nudParameter)).BeginInit();
            this.SuspendLayout();
            // 
            // laModule
            // 
            resources.ApplyResources(this.laModule, "laModule");
            this.laModule.Name = "laModule";
            // 
            // laModuleValue
            // 
            resources.ApplyResources(this.laModuleValue, "laModuleValue");
            this.laModuleValue.Name = "laModuleValue";
            // 
            // laParameter
            // 
            resources.ApplyResources(this.laParameter, "laParameter");
            this.laParameter.Name = "laParameter";
            // 
            // nudParameter
            // 
            resources.ApplyResources(this.nudParameter, "nudParameter");
            this.nudParameter.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.nudParameter.Name = "nudParameter";
            // 
            // laValue
            // 
            resources.ApplyResources(this.laValue, "laValue");
            this.laValue.Name = "laValue";
            // 
            // tbValue
            // 
            resources.ApplyResources(this.tbValue, "tbValue");
            this.tbValue.Name = "tbValue";
            // 
            // buRead
            // 
            resources.ApplyResources(this.buRead, "buRead");
            this.buRead.Name = "buRead";
            this.buRead.Click += new System.EventHandler(this.buRead_Click);
            // 
            // buWrite
            // 
            resources.ApplyResources(this.buWrite, "buWrite");
            this.buWrite.Name = "buWrite";
            this.buWrite.Click += new System.EventHandler(this.buWrite_Click);
            // 
            // laStatus
            // 
            resources.ApplyResources(this.laStatus, "laStatus");
            this.laStatus.Name = "laStatus";
            // 
            // buClose
            // 
            resources.ApplyResources(this.buClose, "buClose");
            this.buClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buClose.Name = "buClose";
            // 
            // DiExpertModeScout
            // 
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.buClose;
            this.Controls.Add(this.laModule);
            this.Controls.Add(this.laModuleValue);
            this.Controls.Add(this.laParameter);
            this.Controls.Add(this.nudParameter);
            this.Controls.Add(this.laValue);
            this.Controls.Add(this.tbValue);
            this.Controls.Add(this.buRead);
            this.Controls.Add(this.buWrite);
            this.Controls.Add(this.laStatus);
            this.Controls.Add(this.buClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DiExpertModeScout";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DiExpertModeScout_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.nudParameter)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label laModule;
        private System.Windows.Forms.Label laModuleValue;
        private System.Windows.Forms.Label laParameter;
        private System.Windows.Forms.NumericUpDown nudParameter;
        private System.Windows.Forms.Label laValue;
        private System.Windows.Forms.TextBox tbValue;
        private System.Windows.Forms.Button buRead;
        private System.Windows.Forms.Button buWrite;
        private System.Windows.Forms.Label laStatus;
        private System.Windows.Forms.Button buClose;
    }
}
