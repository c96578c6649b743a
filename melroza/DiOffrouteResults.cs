/*
 * Shows a modal dialog that lists off-route reading results, one checkbox each, and trims the
 * caller's list down to the checked entries. Execute builds the form, places a checkbox per entry
 * in the scroll panel, pre-checks valid new readings and disables invalid ones, then shows it. On
 * OK the unchecked entries are removed from the same ArrayList and the update flag is written
 * back. On any other result the whole list is cleared, so the caller gets its selection back
 * through the list it passed in. The select buttons and the Enter and Escape keys only change
 * checkboxes or the dialog result.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;

using SelmeVia;


namespace melroza
{
	public class DiOffrouteResults : System.Windows.Forms.Form
	{
    /// <summary>
    /// Parallel to rdts by index: boxes[i] shows rdts[i]. This holds until getValues starts
    /// removing entries from rdts.
    /// </summary>
    CheckBox[] boxes;
    ArrayList rdts;

    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.Label lblRead;
    private System.Windows.Forms.Label lblNew;
    private System.Windows.Forms.Panel paScroll;
    private System.Windows.Forms.Button buOK;
    private System.Windows.Forms.Button buCancel;
    private System.Windows.Forms.CheckBox chbUpdate;
    private System.Windows.Forms.Button buSelectAll;
    private System.Windows.Forms.Button buSelectNew;
    private System.Windows.Forms.Label lblInvalid;
    private System.Windows.Forms.Label label4;
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    public DiOffrouteResults()
    {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();

      // manual relayouting
      int vs = UIUtils.ScaleSize(2, CurrentAutoScaleDimensions.Height);
      // Stacks the two select buttons just above OK with a gap of vs, then shortens the scroll
      // panel so it ends the same gap above them.
      buSelectAll.Top = buOK.Top - buSelectAll.Height - vs;
      buSelectNew.Top = buSelectAll.Top;
      paScroll.Height = buSelectAll.Top - paScroll.Top - vs;
    }

    public static void Execute(ArrayList rdts, ref bool update)
    {
      DiOffrouteResults dlg = new DiOffrouteResults();
      dlg.rdts = rdts;
      dlg.fillReadouts(rdts);
      dlg.fillValues(rdts, update);
      // The dialog result decides whether rdts is trimmed to the selection or emptied completely.
      if (UIUtils.ShowDialog(dlg) == DialogResult.OK)
      {
        dlg.getValues(rdts, out update);
      }
      else
      {
        // Cancel, Escape or closing the form empties the caller's list, so no readout is kept.
        rdts.Clear();
      }
      dlg.Dispose();
    }

    private void fillReadouts(ArrayList rdts)
    {
      boxes = new CheckBox[rdts.Count];
      int top = 2;
      int width;
      if (MobileDevicePlatform.Type == MobileDevicePlatformType.PocketPC)
      {
        width = paScroll.Width - UIUtils.ScaleSize(14, CurrentAutoScaleDimensions.Width) - 5;
      }
      else
      {
        width = paScroll.Width - 25;
      }
      // this is that both push buttons take the same place. Required for massive sales
      width = paScroll.Width + 50;
      for (int i = 0; i < rdts.Count; i++)
      {
        boxes[i] = new CheckBox();
        boxes[i].Parent = paScroll;
        boxes[i].Top = top;
        boxes[i].Left = 5;
        boxes[i].Width = width;
        // Height is 17 pixels at 96 DPI, scaled to the form's DPI. At 192 DPI this gives 34.
        boxes[i].Height = (int)(17 * AutoScaleDimensions.Height / 96);
        boxes[i].Text = (rdts[i] as ReadingResult).GetOneLineReadoutInfo();
        boxes[i].Checked = false;
        // Each checkbox is placed directly under the previous one, starting 2 pixels from the
        // panel top.
        top += boxes[i].Height;

        // Button "invalid" is not presented anymore in the case of
        // traditional ERU's. Therefore, the OK button gets wider
        // than the empty space of the Invalid button. Thus, the
        // lower ERU's bypass the border of the panel.
        // 20130104: There is no difference if we apply the
        // enlarged width to the checkbox or not. Nevertheless,
        // current code works pretty fine in the emulator.
        if (rdts[i] is ReadingResultAlrenoRF
           && (((ReadingResultAlrenoRF)rdts[i]).Encryption) != 0)
        {
          // The changed width applies only to the checkboxes created after this one.
          width = paScroll.Width + 25;     // adaption for widthOfOKButton
        }
      }
    }

    private void fillValues(ArrayList rdts, bool update)
    {
      int newCnt = 0, invalidCnt = 0;
      for (int i = 0; i < rdts.Count; i++)
      {
        if (!(rdts[i] as ReadingResult).IsValid)
        {
          invalidCnt++;
          // Invalid readings are disabled and stay unchecked. Neither select button checks them,
          // so getValues always drops them.
          boxes[i].Enabled = false;
        }
        else if ((rdts[i] as ReadingResult).IsNew)
        {
          newCnt++;
          if (boxes[i].Enabled) boxes[i].Checked = true;
        }
      }
      lblRead.Text = rdts.Count.ToString();
      lblNew.Text = newCnt.ToString();
      lblInvalid.Text = invalidCnt.ToString();
      chbUpdate.Checked = update;
    }

    private void getValues(ArrayList rdts, out bool update)
    {
      // idx is the position in rdts as it shrinks. It advances only past kept entries, because
      // RemoveAt shifts the later entries down. With checks yes, no, yes: i=0 keeps and sets idx
      // to 1; i=1 removes at 1; i=2 finds the third entry now at 1 and keeps it. The first and
      // third readings remain.
      int idx = 0;
      for (int i = 0; i < boxes.Length; i++)
      {
        if (boxes[i].Checked)
        {
          idx++;
        }
        else
        {
          rdts.RemoveAt(idx);
        }
      }
      update = chbUpdate.Checked;
    }

    private void DiOffrouteResults_Paint(object sender, PaintEventArgs e)
    {
      Pen pen = new Pen(Color.Black, 1);
      // Draws a one-pixel black frame just outside the scroll panel.
      e.Graphics.DrawRectangle(pen, paScroll.Left - 1, paScroll.Top - 1, paScroll.Width + 1, paScroll.ClientSize.Height + 1);
      pen.Dispose();
    }

    private void buOK_Click(object sender, System.EventArgs e)
    {
      DialogResult = DialogResult.OK;
    }

    private void buCancel_Click(object sender, System.EventArgs e)
    {
      DialogResult = DialogResult.Cancel;
    }

    private void DiOffrouteResults_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
    {
      // KeyPreview is set, so the form sees these keys before the focused control does. Escape
      // cancels and Enter accepts.
      if (e.KeyChar == 27) // VK_ESCAPE
      {
        e.Handled = true;
        buCancel_Click(sender, e);
        return;
      }
      if (e.KeyChar == 13) // VK_RETURN
      {
        e.Handled = true;
        buOK_Click(sender, e);
      }
    }

    private void buSelectAll_Click(object sender, System.EventArgs e)
    {
      for (int i = 0; i < rdts.Count; i++)
      {
        if (boxes[i].Enabled)
        {
          boxes[i].Checked = true;
        }
      }
    }

    private void buSelectNew_Click(object sender, System.EventArgs e)
    {
      for (int i = 0; i < rdts.Count; i++)
      {
        if (boxes[i].Enabled)
        {
          // Enabled old readings are unchecked here, so the result is exactly the valid new ones.
          boxes[i].Checked = (rdts[i] as ReadingResult).IsNew;
        }
      }
    }

    private void DiOffrouteResults_Load(object sender, System.EventArgs e)
    {
      UIUtils.CenterParent(this, Owner);
    }

    /// <summary>
    /// Clean up any resources being used.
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

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new SelmeVia.ComponentResourceManagerEx(typeof(DiOffrouteResults));
      this.label1 = new System.Windows.Forms.Label();
      this.label2 = new System.Windows.Forms.Label();
      this.lblRead = new System.Windows.Forms.Label();
      this.lblNew = new System.Windows.Forms.Label();
      this.paScroll = new System.Windows.Forms.Panel();
      this.buOK = new System.Windows.Forms.Button();
      this.buCancel = new System.Windows.Forms.Button();
      this.chbUpdate = new System.Windows.Forms.CheckBox();
      this.buSelectAll = new System.Windows.Forms.Button();
      this.buSelectNew = new System.Windows.Forms.Button();
      this.lblInvalid = new System.Windows.Forms.Label();
      this.label4 = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // label2
      // 
      resources.ApplyResources(this.label2, "label2");
      this.label2.Name = "label2";
      // 
      // lblRead
      // 
      resources.ApplyResources(this.lblRead, "lblRead");
      this.lblRead.Name = "lblRead";
      // 
      // lblNew
      // 
      resources.ApplyResources(this.lblNew, "lblNew");
      this.lblNew.Name = "lblNew";
      // 
      // paScroll
      // 
      resources.ApplyResources(this.paScroll, "paScroll");
      this.paScroll.BackColor = System.Drawing.SystemColors.Window;
      this.paScroll.Name = "paScroll";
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
      this.buCancel.Name = "buCancel";
      this.buCancel.Click += new System.EventHandler(this.buCancel_Click);
      // 
      // chbUpdate
      // 
      resources.ApplyResources(this.chbUpdate, "chbUpdate");
      this.chbUpdate.Name = "chbUpdate";
      // 
      // buSelectAll
      // 
      resources.ApplyResources(this.buSelectAll, "buSelectAll");
      this.buSelectAll.Name = "buSelectAll";
      this.buSelectAll.Click += new System.EventHandler(this.buSelectAll_Click);
      // 
      // buSelectNew
      // 
      resources.ApplyResources(this.buSelectNew, "buSelectNew");
      this.buSelectNew.Name = "buSelectNew";
      this.buSelectNew.Click += new System.EventHandler(this.buSelectNew_Click);
      // 
      // lblInvalid
      // 
      resources.ApplyResources(this.lblInvalid, "lblInvalid");
      this.lblInvalid.Name = "lblInvalid";
      // 
      // label4
      // 
      resources.ApplyResources(this.label4, "label4");
      this.label4.Name = "label4";
      // 
      // DiOffrouteResults
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      resources.ApplyResources(this, "$this");
      this.Controls.Add(this.lblInvalid);
      this.Controls.Add(this.label4);
      this.Controls.Add(this.buSelectNew);
      this.Controls.Add(this.buSelectAll);
      this.Controls.Add(this.chbUpdate);
      this.Controls.Add(this.buOK);
      this.Controls.Add(this.buCancel);
      this.Controls.Add(this.paScroll);
      this.Controls.Add(this.lblNew);
      this.Controls.Add(this.lblRead);
      this.Controls.Add(this.label2);
      this.Controls.Add(this.label1);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.KeyPreview = true;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "DiOffrouteResults";
      this.Load += new System.EventHandler(this.DiOffrouteResults_Load);
      this.Paint += new System.Windows.Forms.PaintEventHandler(this.DiOffrouteResults_Paint);
      this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.DiOffrouteResults_KeyPress);
      this.ResumeLayout(false);
    }
    #endregion
  }
}
