namespace melroza
{
  partial class FoOutOfRFRange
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
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new SelmeVia.ComponentResourceManagerEx(typeof(FoOutOfRFRange));
      this.laMessage = new System.Windows.Forms.Label();
      this.buOK = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // laMessage
      // 
      resources.ApplyResources(this.laMessage, "laMessage");
      this.laMessage.Name = "laMessage";
      // 
      // buOK
      // 
      resources.ApplyResources(this.buOK, "buOK");
      this.buOK.Name = "buOK";
      this.buOK.Click += new System.EventHandler(this.buOK_Click);
      // 
      // FoOutOfRFRange
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      resources.ApplyResources(this, "$this");
      this.Controls.Add(this.laMessage);
      this.Controls.Add(this.buOK);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.ShowInTaskbar = false;
      this.Name = "FoOutOfRFRange";
      this.Load += new System.EventHandler(this.FoOutOfRFRange_Load);
      this.ResumeLayout(false);

    }
    #endregion

    private System.Windows.Forms.Label laMessage;
    private System.Windows.Forms.Button buOK;
  }
}
