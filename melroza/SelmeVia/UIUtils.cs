/*
 * Static Windows Forms helpers: message boxes with localized captions, form centering, a
 * modal-dialog wrapper, a reusable "please wait" window and DPI scaling of design sizes.
 * _CurrentForm is shared state. The box overloads without an owner use CurrentForm, and ShowDialog
 * points it at the open dialog, so boxes raised meanwhile belong to that dialog. The wait window
 * is built once by PleaseWaitShow and reused. Its label must stay Controls[0] and its progress bar
 * Controls[1], because the Load, Resize and Paint handlers and PleaseWaitProgress index them that
 * way. Layout numbers are 96-DPI design values scaled by CurrentAutoScaleDimensions / 96.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Resources;
using System.Security.Permissions;
using System.Drawing;
using System.Runtime.InteropServices.ComTypes;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;

namespace SelmeVia
{
  public class UIUtils
  {
    internal static ResourceManagerEx rm = new ResourceManagerEx("SelmeVia.UIUtils");

    private static string rsError
    {
      get { return UIUtils.rm.GetString("rsError"); }
    }

    private static string rsInfo
    {
      get { return UIUtils.rm.GetString("rsInfo"); }
    }

    private static string rsQuestion
    {
      get { return UIUtils.rm.GetString("rsQuestion"); }
    }

    private static string rsPleaseWait
    {
      get { return UIUtils.rm.GetString("rsPleaseWait"); }
    }

    /// <summary>
    /// _CurrentForm, when set, overrides the active-form lookup in CurrentForm; _WaitForm holds the
    /// single wait window, null until the first PleaseWaitShow.
    /// </summary>
    static Form _CurrentForm = null;
    static Form _WaitForm = null;

    #region Boxes

    public static void ErrorBox(Form aOwner, string aMessage)
    {
      MessageBox.Show(aOwner, aMessage, rsError, MessageBoxButtons.OK, MessageBoxIcon.Error);
    }


    public static void ErrorBox(string aMessage)
    {
      MessageBox.Show(CurrentForm, aMessage, rsError, MessageBoxButtons.OK, MessageBoxIcon.Error);
    }


    public static void InfoBox(Form aOwner, string aMessage)
    {
      MessageBox.Show(aOwner, aMessage, rsInfo, MessageBoxButtons.OK, MessageBoxIcon.Information);
    }


    public static void InfoBox(string aMessage)
    {
      MessageBox.Show(CurrentForm, aMessage, rsInfo, MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    
    public static void InfoBox(string aMessage, string aCaption)
    {
      MessageBox.Show(CurrentForm, aMessage, aCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    /// <summary>
    /// Yes makes Button1 (Yes) the default; any other value makes Button2 (No) the default.
    /// </summary>
    public static DialogResult YesNoBox(Form aOwner, string aMessage, DialogResult aDefault)
    {
      return MessageBox.Show(aOwner, aMessage, rsQuestion, MessageBoxButtons.YesNo , MessageBoxIcon.Question,
        (aDefault == DialogResult.Yes) ? MessageBoxDefaultButton.Button1 : MessageBoxDefaultButton.Button2);
    }

    public static DialogResult YesNoBox(string aMessage, DialogResult aDefault)
    {
      return MessageBox.Show(CurrentForm, aMessage, rsQuestion, MessageBoxButtons.YesNo, MessageBoxIcon.Question,
        (aDefault == DialogResult.Yes) ? MessageBoxDefaultButton.Button1 : MessageBoxDefaultButton.Button2);
    }


    public static DialogResult YesNoBox(string aMessage, string aCaption, DialogResult aDefault)
    {
      return MessageBox.Show(CurrentForm, aMessage, aCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question,
        (aDefault == DialogResult.Yes) ? MessageBoxDefaultButton.Button1 : MessageBoxDefaultButton.Button2);
    }

    /// <summary>
    /// Yes maps to Button1 and No to Button2; every other value, Cancel included, selects Button3.
    /// </summary>
    public static DialogResult YesNoCancelBox(Form aOwner, string aMessage, DialogResult aDefault)
    {
      return MessageBox.Show(aOwner, aMessage, rsQuestion, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question,
        ((aDefault == DialogResult.Yes) ? MessageBoxDefaultButton.Button1 :
        ((aDefault == DialogResult.No) ? MessageBoxDefaultButton.Button2 :
       MessageBoxDefaultButton.Button3)));
    }

    public static DialogResult YesNoCancelBox(string aMessage, DialogResult aDefault)
    {
      return MessageBox.Show(CurrentForm, aMessage, rsQuestion, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question,
        ((aDefault == DialogResult.Yes) ? MessageBoxDefaultButton.Button1 :
        ((aDefault == DialogResult.No) ? MessageBoxDefaultButton.Button2 :
       MessageBoxDefaultButton.Button3)));
    }


    public static DialogResult OKCancelBox(Form aOwner, string aMessage, DialogResult aDefault)
    {
      return MessageBox.Show(aOwner, aMessage, rsQuestion, MessageBoxButtons.OKCancel, MessageBoxIcon.Question,
        (aDefault == DialogResult.OK) ? MessageBoxDefaultButton.Button1 : MessageBoxDefaultButton.Button2);
    }

    /// <summary>
    /// Unlike the other owner-less overloads, this one passes no owner rather than CurrentForm.
    /// </summary>
    public static DialogResult OKCancelBox(string aMessage, DialogResult aDefault)
    {
      return MessageBox.Show(aMessage, rsQuestion, MessageBoxButtons.OKCancel, MessageBoxIcon.Question,
        (aDefault == DialogResult.OK) ? MessageBoxDefaultButton.Button1 : MessageBoxDefaultButton.Button2);
    }

    #endregion

    public static Form CurrentForm
    {
      set
      {
        _CurrentForm = value;
      }
      // Lookup order is the explicit _CurrentForm, then Form.ActiveForm, then the first open form;
      // the result is null when none of these exist.
      get
      {
        Form res = _CurrentForm;
        if (res == null)
        {
          res = Form.ActiveForm;
          if (res == null)
            if (Application.OpenForms.Count > 0)
              res = Application.OpenForms[0];
        }
        return res;
      }
    }

    /// <summary>
    /// Shows aForm modally with the current form as its owner. It makes aForm the current form
    /// while open, then restores the previous owner and reactivates it.
    /// </summary>
    public static DialogResult ShowDialog(Form aForm)
    {
      aForm.ShowInTaskbar = false;
      Form customOwner = CurrentForm;
      _CurrentForm = aForm;
      // Blocks until the dialog closes, so the restore below runs only after it is dismissed.
      DialogResult res = aForm.ShowDialog(customOwner);
      _CurrentForm = customOwner;
      if (customOwner != null)
        customOwner.Activate();
      return res;
    }

    public static void CenterScreen(Form aForm)
    {
      // Example: working width 1920 and form width 800 give l = 560; a form wider than the area
      // gives a negative value, clamped to 0.
      int l = (System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width - aForm.Width) / 2;
      if (l < 0)
        l = 0;
      int t = (System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height - aForm.Height) / 2;
      if (t < 0)
        t = 0;
      aForm.Location = new Point(l, t);
    }

    /// <summary>
    /// A null aParent falls back to CurrentForm; if that is also null the form is left where it is.
    /// </summary>
    public static void CenterParent(Form aForm, Form aParent)
    {
      if (aParent == null)
      {
        aParent = CurrentForm;
        if (aParent == null)
          return;
      }
      // Example: parent Left 100, Width 600, form Width 208 gives l = 100 + 196 = 296. Only the
      // left and top edges are clamped, at 0.
      int l = aParent.Left + (aParent.Width - aForm.Width) / 2;
      if (l < 0)
        l = 0;
      int t = aParent.Top + (aParent.Height - aForm.Height) / 2;
      if (t < 0)
        t = 0;
      aForm.Location = new Point(l, t);
    }

    #region Please wait dialog

    /// <summary>
    /// Show a message telling the user to wait.
    /// </summary>
    /// <param name="aParent">must not be null</param>
    /// <param name="aMessage"></param>
    /// <param name="aWithProgress">if true a progressbar is added to the form</param>
    public static void PleaseWaitShow(Form aParent, string aMessage, bool aWithProgress)
    {
      Label label;
      ProgressBar progress;
      // The form and its two controls are created only on the first call; later calls just update
      // parent, texts and visibility.
      if (_WaitForm == null)
      {
        _WaitForm = new Form();
        _WaitForm.AutoScaleMode = AutoScaleMode.Dpi;
        _WaitForm.Width = 208;
        _WaitForm.Height = 60;
        _WaitForm.FormBorderStyle = FormBorderStyle.None;
        _WaitForm.ControlBox = false;
        _WaitForm.TopMost = true;
        _WaitForm.Tag = aParent;
        _WaitForm.Paint += new PaintEventHandler(PleaseWait_Paint);
        _WaitForm.Load += new EventHandler(PleaseWait_Load);
        _WaitForm.Resize += new EventHandler(PleaseWait_Resize);
        //
        label = new Label();
        label.Parent = _WaitForm;
        // These bounds are 96-DPI design values; PleaseWait_Resize recomputes them for the actual
        // scale.
        label.Bounds = new Rectangle(8, 28, 192, 18);
        label.TextAlign = ContentAlignment.TopCenter;
        //
        progress = new ProgressBar();
        progress.Parent = _WaitForm;
        progress.Left = 0;
        progress.Width = _WaitForm.Width;
        progress.Top = 52;
        progress.Height = 8;
      }
      _WaitForm.Tag = aParent;
      // Before the first Show the form is not yet created, so centering is left to
      // PleaseWait_Load, which runs after the size is scaled.
      if (_WaitForm.Created) CenterParent(_WaitForm, aParent);
      label = (Label)_WaitForm.Controls[0];
      progress = (ProgressBar)_WaitForm.Controls[1];
      if (aWithProgress)
      {
        // label.Tag holds the label's design-time top, which PleaseWait_Resize reads. It is 30
        // with a progress bar and 32 without.
        label.Tag = 30;
        progress.Value = 0;
        progress.Visible = true;
      }
      else
      {
        label.Tag = 32;
        progress.Visible = false;
      }
      label.Text = aMessage;
      // Show is modeless; DoEvents lets the window process pending messages, such as painting,
      // before the caller continues.
      _WaitForm.Show();
      Application.DoEvents();
    }

    static void PleaseWait_Load(object sender, EventArgs e)
    {
      // Example: at 144 DPI the window becomes 208*144/96 = 312 wide and 60*144/96 = 90 high, and
      // is then centered on the parent stored in Tag.
      _WaitForm.Width = (int)(208 * _WaitForm.CurrentAutoScaleDimensions.Width / 96);
      _WaitForm.Height = (int)(60 * _WaitForm.CurrentAutoScaleDimensions.Height / 96);
      CenterParent(_WaitForm, (Form)_WaitForm.Tag);
    }

    static void PleaseWait_Resize(object sender, EventArgs e)
    {
      // The label's top comes from its Tag, so 30 at 144 DPI becomes 45. Its width is scaled from
      // 192, and it is centered horizontally in the client area.
      _WaitForm.Controls[0].Top = (int)((int)_WaitForm.Controls[0].Tag * _WaitForm.CurrentAutoScaleDimensions.Height / 96);
      _WaitForm.Controls[0].Width = (int)(192 * _WaitForm.CurrentAutoScaleDimensions.Width / 96);
      _WaitForm.Controls[0].Left = (_WaitForm.ClientSize.Width - _WaitForm.Controls[0].Width) / 2;
      _WaitForm.Controls[0].Height = (int)(18 * _WaitForm.CurrentAutoScaleDimensions.Height / 96);
      // The progress bar keeps the full client width, with top 52 and height 8 scaled from design
      // units.
      _WaitForm.Controls[1].Top = (int)(52 * _WaitForm.CurrentAutoScaleDimensions.Height / 96);
      _WaitForm.Controls[1].Height = (int)(8 * _WaitForm.CurrentAutoScaleDimensions.Height / 96);
      _WaitForm.Controls[1].Width = _WaitForm.ClientSize.Width;
    }

    static void PleaseWait_Paint(object sender, PaintEventArgs e)
    {
      Rectangle rect = _WaitForm.ClientRectangle;
      // Fills a caption band 24 design pixels high with ActiveCaption, then draws a line under it.
      rect.Height = (int)(24 * _WaitForm.CurrentAutoScaleDimensions.Height / 96);
      using (SolidBrush brush = new SolidBrush(SystemColors.ActiveCaption)) e.Graphics.FillRectangle(brush, rect);
      // Pen width is the truncated scale factor: 96 DPI gives 1, 144 DPI gives 1 (1.5 truncated),
      // 192 DPI gives 2.
      int w = (int)(_WaitForm.CurrentAutoScaleDimensions.Width / 96);
      Pen pen = new Pen(SystemColors.WindowFrame, w);
      e.Graphics.DrawLine(pen, 0, rect.Height, rect.Right, rect.Height);
      // rect is reused for the border, starting at w - 1; the lines that follow draw the left, top
      // and right edges only.
      rect.X = w - 1; rect.Y = w - 1; rect.Width = _WaitForm.Width - 1; rect.Height = _WaitForm.Height - 1;
      e.Graphics.DrawLine(pen, rect.Left, rect.Height, rect.Left, rect.Top);
      e.Graphics.DrawLine(pen, rect.Left, rect.Top, rect.Width, rect.Top);
      e.Graphics.DrawLine(pen, rect.Width, rect.Top, rect.Width, rect.Height);
      pen.Dispose();
    }

    public static void PleaseWaitShow(Form aParent, bool aWithProgress)
    {
      PleaseWaitShow(aParent, rsPleaseWait, aWithProgress);
    }

    public static void PleaseWaitShow(Form aParent)
    {
      PleaseWaitShow(aParent, rsPleaseWait, false);
    }

    /// <summary>
    /// Update the progress bar (if visible)
    /// </summary>
    /// <param name="aValue">current progress value, if bigger then Max, Max is set to same</param>
    /// <param name="aMax">maximum progress value</param>
    public static void PleaseWaitProgress(int aValue, int aMax)
    {
      // Does nothing if the wait window was never created.
      if ((_WaitForm == null) || (_WaitForm.Controls.Count < 2)) return;
      // Raising Maximum keeps Value within range; for example, (150, 100) sets Maximum to 150 and
      // fills the bar.
      if (aValue > aMax) aMax = aValue;
      ProgressBar progress = (ProgressBar)_WaitForm.Controls[1];
      progress.Maximum = aMax;
      progress.Value = aValue;
    }

    /// <summary>
    /// Hide the "Please wait" window.
    /// </summary>
    public static void PleaseWaitHide()
    {
      // Only hides the window; it stays in _WaitForm and the next PleaseWaitShow reuses it.
      if (_WaitForm != null) _WaitForm.Hide();
    }

    #endregion

    

        #region Convert design-time sizes to actual sizes

        /// <summary>
        /// Takes a size from the design-time and calculates
        /// it for the given scale factor.
        /// </summary>
        /// <param name="aDesignSize">The design-time size.</param>
        /// <returns>The calculated size.</returns>
        public static int ScaleSize(int aDesignSize, float aScaleFactor)
        {
            // aScaleFactor is in DPI units with 96 as 100%; for example, a design size of 100 at
            // 144 gives 150.
            return (int)(aDesignSize * aScaleFactor / 96);
        }

        #endregion


    }

}
