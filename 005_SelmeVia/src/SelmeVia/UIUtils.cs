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

    public static DialogResult ShowDialog(Form aForm)
    {
      aForm.ShowInTaskbar = false;
      Form customOwner = CurrentForm;
      _CurrentForm = aForm;
      DialogResult res = aForm.ShowDialog(customOwner);
      _CurrentForm = customOwner;
      if (customOwner != null)
        customOwner.Activate();
      return res;
    }

    public static void CenterScreen(Form aForm)
    {
      int l = (System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width - aForm.Width) / 2;
      if (l < 0)
        l = 0;
      int t = (System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height - aForm.Height) / 2;
      if (t < 0)
        t = 0;
      aForm.Location = new Point(l, t);
    }

    public static void CenterParent(Form aForm, Form aParent)
    {
      if (aParent == null)
      {
        aParent = CurrentForm;
        if (aParent == null)
          return;
      }
      int l = aParent.Left + (aParent.Width - aForm.Width) / 2;
      if (l < 0)
        l = 0;
      int t = aParent.Top + (aParent.Height - aForm.Height) / 2;
      if (t < 0)
        t = 0;
      aForm.Location = new Point(l, t);
    }

    #region Please wait dialog

    public static void PleaseWaitShow(Form aParent, string aMessage, bool aWithProgress)
    {
      if (aParent != null)
        CurrentForm = aParent;
      _WaitForm = CurrentForm;
      _WaitForm.Cursor = System.Windows.Forms.Cursors.WaitCursor;
    }

    public static void PleaseWaitShow(Form aParent, bool aWithProgress)
    {
      PleaseWaitShow(aParent, null, aWithProgress);
    }

    public static void PleaseWaitShow(Form aParent)
    {
      PleaseWaitShow(aParent, null, false);
    }

    public static void PleaseWaitProgress(int aValue, int aMax)
    {
    }

    public static void PleaseWaitHide()
    {
        _WaitForm.Cursor = System.Windows.Forms.Cursors.Default;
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
            return (int)(aDesignSize * aScaleFactor / 96);
        }

        #endregion


    }

}
