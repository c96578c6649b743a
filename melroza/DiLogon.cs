/*
 * Log-on dialog that takes a reader number and an access level, asks for a password for any level
 * above the first, and on success hands both to DataManager and stores them in the configuration.
 * Execute pre-fills the last used values, shows the form and stores them only after an OK result.
 * Validation runs from the OK button and again from the Closing handler, so the form can close
 * with OK only when the number parses and the password matches. Cancel and Escape skip validation.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using SelmeVia;

namespace melroza
{
  public class DiLogon : System.Windows.Forms.Form
  {
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.Label laEnterReaderID;
    private System.Windows.Forms.TextBox tbReaderID;
    private System.Windows.Forms.Button buCancel;
    private System.Windows.Forms.Button buOK;
    private System.Windows.Forms.Label laMax10Digits;
    private System.Windows.Forms.Label laAccessLevel;
    private System.Windows.Forms.ComboBox cbAccessLevel;
    private System.Windows.Forms.Label laPassword;
    private System.Windows.Forms.TextBox tbPassword;

    private static string rsEmptyReaderID
    {
      get { return Resources.DiLogon_EmptyReaderID; }
    }

    private static string rsInvalidReaderID
    {
      get { return Resources.DiLogon_IvalidReaderID; }
    }

    private static string rsInvalidPassword
    {
      get { return Resources.DiLogon_IvalidPassword; }
    }

    public DiLogon()
    {
      InitializeComponent();
      cbAccessLevel.DropDownStyle = ComboBoxStyle.DropDownList;
      // Selecting index 0 raises SelectedIndexChanged, which disables the password fields for the
      // first level.
      cbAccessLevel.SelectedIndex = 0;

      if (MobileDevicePlatform.Type == MobileDevicePlatformType.PocketPC)
      {
        Menu = new MainMenu();
      }
    }

    public static bool Execute()
    {
      using (DiLogon dlg = new DiLogon())
      {
        dlg.FillValues();
        if (UIUtils.ShowDialog(dlg) != DialogResult.OK) return false;
        dlg.StoreValues();
        return true;
      }
    }

    private void FillValues()
    {
      ConfigurationFileXml config = DataManager.Instance.RdtConfig;
      tbReaderID.Text = (string)config.GetValue(null, DataManager.cfLastReaderID, typeof(string), "");
      // The stored index is used as is and must fit the four combo items.
      cbAccessLevel.SelectedIndex = (int)config.GetValue(null, DataManager.cfLastAccessLevel, typeof(int), 0);
    }

    private void StoreValues()
    {
      string idStr = tbReaderID.Text.Trim();
      // int.Parse relies on Validate having already accepted this trimmed text. The same trimmed
      // string is what gets saved.
      DataManager.Instance.ReaderID = int.Parse(idStr);
      // The combo index doubles as the AccessLevel value, so item order must match the enum.
      DataManager.Instance.AccessLevel = (AccessLevel)cbAccessLevel.SelectedIndex;
      ConfigurationFileXml config = DataManager.Instance.RdtConfig;
      config.SetValue(null, DataManager.cfLastReaderID, idStr);
      config.SetValue(null, DataManager.cfLastAccessLevel, cbAccessLevel.SelectedIndex);
      config.Save();
    }

    private void DiLogon_Load(object sender, System.EventArgs e)
    {
      UIUtils.CenterParent(this, Owner);
    }

    private void DiLogon_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
    {
      if (e.KeyChar == 13) // VK_RETURN
      {
        buOK_Click(null, null);
        return;
      }
      if (e.KeyChar == 27) // VK_ESCAPE
      {
        DialogResult = DialogResult.Cancel;
      }
    }

    private void cbAccessLevel_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      // The password is only editable for levels above index 0, matching the check in Validate.
      laPassword.Enabled = cbAccessLevel.SelectedIndex > 0;
      tbPassword.Enabled = cbAccessLevel.SelectedIndex > 0;
    }

    private void buOK_Click(object sender, System.EventArgs e)
    {
      if (Validate()) DialogResult = DialogResult.OK;
    }

    private bool Validate()
    {
      int id;
      string msg = null;
      string idStr = tbReaderID.Text.Trim();
      if (idStr == "")
      {
        msg = rsEmptyReaderID;
      }
      else if (!Utils.TryParse(idStr, out id))
      {
        msg = rsInvalidReaderID;
      }
      else
      {
        // Index 0 needs no password. Each higher level is compared with its own configured
        // password.
        if (cbAccessLevel.SelectedIndex != 0)
        {
          ConfigurationFileXml config = DataManager.Instance.RdtConfig;
          string passwordKey;
          if (cbAccessLevel.SelectedIndex == (int)AccessLevel.Technician)
          {
            passwordKey = DataManager.rdtPasswordTechnician;
          }
          else if (cbAccessLevel.SelectedIndex == (int)AccessLevel.Installer)
          { 
            passwordKey = DataManager.rdtPasswordInstaller;
          }
          else
          {
            // Every other non-zero index uses the expert password.
            passwordKey = DataManager.rdtPasswordExpert;
          }
          string password = (string)config.GetValue(null, passwordKey, typeof(string), "");
          if (tbPassword.Text != password)
          {
            msg = rsInvalidPassword;
          }
        }
      }

      if (msg != null)
      {
        UIUtils.ErrorBox(msg);
        // Focus moves to the field that caused the error so the user can correct it there.
        if (msg == rsInvalidPassword)
          tbPassword.Focus();
        else
          tbReaderID.Focus();
        return false;
      }
      return true;
    }

    private void DiLogon_Closing(object sender, System.ComponentModel.CancelEventArgs e)
    {
      // Closing is blocked unless the result is Cancel or Validate passes. Because of this, Enter
      // and OK validate twice, and every error message can be shown again.
      e.Cancel = DialogResult != DialogResult.Cancel && !Validate();
    }

		/// <summary>
		/// Die verwendeten Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Vom Windows Form-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
      System.ComponentModel.ComponentResourceManager resources = new SelmeVia.ComponentResourceManagerEx(typeof(DiLogon));
      this.laEnterReaderID = new System.Windows.Forms.Label();
      this.tbReaderID = new System.Windows.Forms.TextBox();
      this.buCancel = new System.Windows.Forms.Button();
      this.buOK = new System.Windows.Forms.Button();
      this.laMax10Digits = new System.Windows.Forms.Label();
      this.laAccessLevel = new System.Windows.Forms.Label();
      this.cbAccessLevel = new System.Windows.Forms.ComboBox();
      this.laPassword = new System.Windows.Forms.Label();
      this.tbPassword = new System.Windows.Forms.TextBox();
      this.SuspendLayout();
      // 
      // laEnterReaderID
      // 
      resources.ApplyResources(this.laEnterReaderID, "laEnterReaderID");
      this.laEnterReaderID.Name = "laEnterReaderID";
      // 
      // tbReaderID
      // 
      resources.ApplyResources(this.tbReaderID, "tbReaderID");
      this.tbReaderID.Name = "tbReaderID";
      // 
      // buCancel
      // 
      resources.ApplyResources(this.buCancel, "buCancel");
      this.buCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.buCancel.Name = "buCancel";
      // 
      // buOK
      // 
      resources.ApplyResources(this.buOK, "buOK");
      this.buOK.Name = "buOK";
      this.buOK.Click += new System.EventHandler(this.buOK_Click);
      // 
      // laMax10Digits
      // 
      resources.ApplyResources(this.laMax10Digits, "laMax10Digits");
      this.laMax10Digits.Name = "laMax10Digits";
      // 
      // laAccessLevel
      // 
      resources.ApplyResources(this.laAccessLevel, "laAccessLevel");
      this.laAccessLevel.Name = "laAccessLevel";
      // 
      // cbAccessLevel
      // 
      resources.ApplyResources(this.cbAccessLevel, "cbAccessLevel");
      this.cbAccessLevel.Items.Add(resources.GetString("cbAccessLevel.Items"));
      this.cbAccessLevel.Items.Add(resources.GetString("cbAccessLevel.Items1"));
      this.cbAccessLevel.Items.Add(resources.GetString("cbAccessLevel.Items2"));
      this.cbAccessLevel.Items.Add(resources.GetString("cbAccessLevel.Items3"));
      this.cbAccessLevel.Name = "cbAccessLevel";
      this.cbAccessLevel.SelectedIndexChanged += new System.EventHandler(this.cbAccessLevel_SelectedIndexChanged);
      // 
      // laPassword
      // 
      resources.ApplyResources(this.laPassword, "laPassword");
      this.laPassword.Name = "laPassword";
      // 
      // tbPassword
      // 
      resources.ApplyResources(this.tbPassword, "tbPassword");
      this.tbPassword.Name = "tbPassword";
      // 
      // DiLogon
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      resources.ApplyResources(this, "$this");
      this.Controls.Add(this.tbPassword);
      this.Controls.Add(this.laPassword);
      this.Controls.Add(this.cbAccessLevel);
      this.Controls.Add(this.laAccessLevel);
      this.Controls.Add(this.laMax10Digits);
      this.Controls.Add(this.buCancel);
      this.Controls.Add(this.buOK);
      this.Controls.Add(this.tbReaderID);
      this.Controls.Add(this.laEnterReaderID);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.KeyPreview = true;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "DiLogon";
      this.Load += new System.EventHandler(this.DiLogon_Load);
      this.Closing += new System.ComponentModel.CancelEventHandler(this.DiLogon_Closing);
      this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.DiLogon_KeyPress);
      this.ResumeLayout(false);
    }

		#endregion

	}
}
