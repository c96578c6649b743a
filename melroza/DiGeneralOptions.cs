/*
 * Options dialog for logging on at start-up and for choosing the active measurement unit set.
 * Execute fills the checkbox from the configuration and the combo from UnitSet's set names, and
 * only an OK result saves. The logon flag is written and saved every time OK is chosen, while the
 * unit set is switched and loaded only when the user picked a different name.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using SelmeVia;

namespace melroza
{
  public class DiGeneralOptions : System.Windows.Forms.Form
  {
    private System.Windows.Forms.CheckBox chbLogonOnStart;
    private System.Windows.Forms.Button buOK;
    private System.Windows.Forms.Button buCancel;
    private System.Windows.Forms.Label laPhysicalUnits;
    private System.Windows.Forms.ComboBox cbUnitSets;

    private bool _UnitSetChanged;

    private System.ComponentModel.IContainer components = null;

    public DiGeneralOptions()
    {
      //
      // Konstruktor ist Windows Form-Designer erforderlich.
      //
      InitializeComponent();
      cbUnitSets.DropDownStyle = ComboBoxStyle.DropDownList;
    }

    internal static void Execute()
    {
      using (DiGeneralOptions dlg = new DiGeneralOptions())
      {
        dlg.FillValues();
        if (UIUtils.ShowDialog(dlg) == DialogResult.OK)
        {
          dlg.StoreValues();
        }
      }
    }

    private void FillValues()
    {
      ConfigurationFileXml config = DataManager.Instance.RdtConfig;
      // When the key is absent, logon at start-up defaults to on.
      chbLogonOnStart.Checked = (bool)config.GetValue(null, DataManager.rdtLogonOnStart, typeof(bool), true);

      foreach (string unitNm in UnitSet.SetNames)
      {
        cbUnitSets.Items.Add(unitNm);
      }
      // If the current name is not in the list, IndexOf returns -1 and nothing is selected.
      cbUnitSets.SelectedIndex = cbUnitSets.Items.IndexOf(UnitSet.CurrentSetName);
      // Filling and selecting items raises SelectedIndexChanged. Resetting the flag here means
      // only later user changes count.
      _UnitSetChanged = false;
    }

    private void StoreValues()
    {
      ConfigurationFileXml config = DataManager.Instance.RdtConfig;
      config.SetValue(null, DataManager.rdtLogonOnStart, chbLogonOnStart.Checked);
      config.Save();

      string unitNm = cbUnitSets.Text;
      // Both tests are needed: re-selecting the current set after changing it away sets the flag
      // but causes no reload.
      if (_UnitSetChanged && UnitSet.CurrentSetName != unitNm)
      {
        UnitSet.CurrentSetName = unitNm;
        DataManager.UnitSet.Load(unitNm);
      }
    }

    private void DiRouteOptions_Load(object sender, System.EventArgs e)
    {
      UIUtils.CenterParent(this, Owner);
    }

    private void DiRouteOptions_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
    {
      if (e.KeyChar == 13) // VK_RETURN
      {
        // Enter accepts without checks, the same as the OK button, whose DialogResult is OK.
        DialogResult = DialogResult.OK;
        return;
      }
      if (e.KeyChar == 27) // VK_ESCAPE
      {
        DialogResult = DialogResult.Cancel;
      }
    }

    private void cbUnitSets_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      _UnitSetChanged = true;
    }

		/// <summary>
		/// Die verwendeten Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if(components != null)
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
      System.ComponentModel.ComponentResourceManager resources = new SelmeVia.ComponentResourceManagerEx(typeof(DiGeneralOptions));
      this.chbLogonOnStart = new System.Windows.Forms.CheckBox();
      this.buOK = new System.Windows.Forms.Button();
      this.buCancel = new System.Windows.Forms.Button();
      this.laPhysicalUnits = new System.Windows.Forms.Label();
      this.cbUnitSets = new System.Windows.Forms.ComboBox();
      this.SuspendLayout();
      // 
      // chbLogonOnStart
      // 
      resources.ApplyResources(this.chbLogonOnStart, "chbLogonOnStart");
      this.chbLogonOnStart.Name = "chbLogonOnStart";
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
      // laPhysicalUnits
      // 
      resources.ApplyResources(this.laPhysicalUnits, "laPhysicalUnits");
      this.laPhysicalUnits.Name = "laPhysicalUnits";
      // 
      // cbUnitSets
      // 
      resources.ApplyResources(this.cbUnitSets, "cbUnitSets");
      this.cbUnitSets.Name = "cbUnitSets";
      this.cbUnitSets.SelectedIndexChanged += new System.EventHandler(this.cbUnitSets_SelectedIndexChanged);
      // 
      // DiGeneralOptions
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      resources.ApplyResources(this, "$this");
      this.Controls.Add(this.cbUnitSets);
      this.Controls.Add(this.laPhysicalUnits);
      this.Controls.Add(this.buCancel);
      this.Controls.Add(this.buOK);
      this.Controls.Add(this.chbLogonOnStart);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.KeyPreview = true;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "DiGeneralOptions";
      this.Load += new System.EventHandler(this.DiRouteOptions_Load);
      this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.DiRouteOptions_KeyPress);
      this.ResumeLayout(false);
    }

		#endregion
	}
}
