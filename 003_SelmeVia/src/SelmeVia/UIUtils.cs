using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using SelmeVia.Windows.UI;
using SelmeVia.Protocols.AlrenoRF;


namespace SelmeVia
{
	/// <summary>
	/// Helper methods for dialogs, message boxes and a "please wait" window.
	/// </summary>
	public class UIUtils
	{
		//the current form
		static Form _CurrentForm;
		/// <summary>
		/// Get/Set the current form
		/// </summary>
		public static Form CurrentForm
		{
			get{return _CurrentForm;}
			set{_CurrentForm = value;}
		}
		
		/// <summary>
		/// Show the given form as a dialog
		/// </summary>
		/// <param name="aForm"></param>
		public static DialogResult ShowDialog(Form aForm)
		{
			Form current = _CurrentForm;
			_CurrentForm = aForm;
			aForm.Owner = current;
			DialogResult result = aForm.ShowDialog();
			_CurrentForm = current;
			if (current != null) current.Activate();
			return result;
		}
		
	    /// <summary>
		/// Compute upper left to place the form in the middle of the screen.
		/// </summary>
		/// <param name="aForm"></param>
		public static void CenterScreen(Form aForm)
		{
			int left;
			int top;
            Size screenSize = Screen.PrimaryScreen.WorkingArea.Size;


            // Make sure dat the dialog isn't wider than the screen
			left = (screenSize.Width - aForm.Width) / 2;
			if (left < 0) left = 0;
            top = (Screen.PrimaryScreen.WorkingArea.Height - aForm.Height) / 2;
			if (top < 0) top = 0;
			aForm.Location = new Point(left, top);
		}
		
		
		/// <summary>
		/// Compute upper left to place the form in the middle of the parent
		/// </summary>
		/// <param name="aForm"></param>
		/// <param name="aParent">can be null. if null Center Screen calculation is used</param>
		public static void CenterParent(Form aForm, Form aParent)
		{
			if (aParent == null)
			{
				CenterScreen(aForm);
				return;
			}
			int left = aParent.Left + (aParent.Width - aForm.Width) / 2;
			if (left < 0) left = 0;
			int top = aParent.Top + (aParent.Height - aForm.Height) / 2;
			if (top < 0) top = 0;
			aForm.Location = new Point(left, top);
		}

		static Form _PleaseWait;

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
			if (_PleaseWait == null)
			{
				_PleaseWait = new Form();
                _PleaseWait.AutoScaleMode = AutoScaleMode.Dpi;
				_PleaseWait.Width = 208;
				_PleaseWait.Height = 60;
				_PleaseWait.FormBorderStyle = FormBorderStyle.None;
				_PleaseWait.ControlBox = false;
				_PleaseWait.TopMost = true;
				_PleaseWait.Tag = aParent;
				_PleaseWait.Paint += new PaintEventHandler(PleaseWait_Paint);
				_PleaseWait.Load += new EventHandler(PleaseWait_Load);
                _PleaseWait.Resize += new EventHandler(PleaseWait_Resize);
				//
				label = new Label();
				label.Parent = _PleaseWait;
				label.Bounds = new Rectangle(8, 28, 192, 18);
				label.TextAlign = ContentAlignment.TopCenter;
				//
				progress = new ProgressBar();
				progress.Parent = _PleaseWait;
				progress.Left = 0;
				progress.Width = _PleaseWait.Width;
				progress.Top = 52;
				progress.Height = 8;
			}
			_PleaseWait.Tag = aParent;
			if (_PleaseWait.Created) CenterParent(_PleaseWait, aParent);
			label = (Label)_PleaseWait.Controls[0];
			progress = (ProgressBar)_PleaseWait.Controls[1];
			if (aWithProgress)
			{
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
			_PleaseWait.Show();
			Application.DoEvents();
		}

        static void PleaseWait_Load(object sender, EventArgs e)
        {
            _PleaseWait.Width = (int)(208 * _PleaseWait.CurrentAutoScaleDimensions.Width / 96);
            _PleaseWait.Height = (int)(60 * _PleaseWait.CurrentAutoScaleDimensions.Height / 96);
            CenterParent(_PleaseWait, (Form)_PleaseWait.Tag);
        }

        static void PleaseWait_Resize(object sender, EventArgs e)
        {
            _PleaseWait.Controls[0].Top = (int)((int)_PleaseWait.Controls[0].Tag * _PleaseWait.CurrentAutoScaleDimensions.Height / 96);
            _PleaseWait.Controls[0].Width = (int)(192 * _PleaseWait.CurrentAutoScaleDimensions.Width / 96);
            _PleaseWait.Controls[0].Left = (_PleaseWait.ClientSize.Width - _PleaseWait.Controls[0].Width) / 2;
            _PleaseWait.Controls[0].Height = (int)(18 * _PleaseWait.CurrentAutoScaleDimensions.Height / 96);
            _PleaseWait.Controls[1].Top = (int)(52 * _PleaseWait.CurrentAutoScaleDimensions.Height / 96);
            _PleaseWait.Controls[1].Height = (int)(8 * _PleaseWait.CurrentAutoScaleDimensions.Height / 96);
            _PleaseWait.Controls[1].Width = _PleaseWait.ClientSize.Width;
        }

        static void PleaseWait_Paint(object sender, PaintEventArgs e)
        {
            Rectangle rect = _PleaseWait.ClientRectangle;
            rect.Height = (int)(24 * _PleaseWait.CurrentAutoScaleDimensions.Height / 96);
            using (SolidBrush brush = new SolidBrush(SystemColors.ActiveCaption)) e.Graphics.FillRectangle(brush, rect);
            int w = (int)(_PleaseWait.CurrentAutoScaleDimensions.Width / 96);
            Pen pen = new Pen(SystemColors.WindowFrame, w);
            e.Graphics.DrawLine(pen, 0, rect.Height, rect.Right, rect.Height);
            rect.X = w - 1; rect.Y = w - 1; rect.Width = _PleaseWait.Width - 1; rect.Height = _PleaseWait.Height - 1;
            e.Graphics.DrawLine(pen, rect.Left, rect.Height, rect.Left, rect.Top);
            e.Graphics.DrawLine(pen, rect.Left, rect.Top, rect.Width, rect.Top);
            e.Graphics.DrawLine(pen, rect.Width, rect.Top, rect.Width, rect.Height);
            pen.Dispose();
        }

        /// <summary>
        /// Show a message telling the user to wait.
        /// </summary>
        /// <param name="aParent">must not be null</param>
        /// <param name="aWithProgress">if true a progressbar is added to the form</param>
        public static void PleaseWaitShow(Form aParent, bool aWithProgress)
        {
            PleaseWaitShow(aParent, rsPleaseWait, aWithProgress);
        }
        
        /// <summary>
        /// Show a message telling the user to wait.
        /// </summary>
        /// <param name="aParent">must not be null</param>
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
			if ((_PleaseWait == null) || (_PleaseWait.Controls.Count < 2)) return;
			if (aValue > aMax) aMax = aValue;
			ProgressBar progress = (ProgressBar)_PleaseWait.Controls[1];
			progress.Maximum = aMax;
			progress.Value = aValue;
		}
		
		/// <summary>
		/// Hide the "Please wait" window.
		/// </summary>
		public static void PleaseWaitHide()
		{
			if (_PleaseWait != null) _PleaseWait.Hide();
		}

        internal static System.Resources.ResourceManager rm = new ResourceManagerEx("SelmeVia.UIUtils");

        static string rsError { get { return rm.GetString("rsError"); } }
        static string rsInfo { get { return rm.GetString("rsInfo"); } }
        static string rsQuestion { get { return rm.GetString("rsQuestion"); } }
        static string rsPleaseWait { get { return rm.GetString("rsPleaseWait"); } }

        /// <summary>
        /// Show modal MessageBox for error
        /// </summary>
        public static void ErrorBox(Form aOwner, string aMessage)
        {
            MessageBox.Show(aMessage, rsError, MessageBoxButtons.OK , MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }

        /// <summary>
        /// Show modal MessageBox for error
        /// </summary>
        public static void ErrorBox(string aMessage)
        {
            MessageBox.Show(aMessage, rsError, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }

        /// <summary>
        /// Show modal MessageBox for Info
        /// </summary>
        public static void InfoBox(Form aOwner, string aMessage)
        {
            MessageBox.Show(aMessage, rsInfo, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
        }

        /// <summary>
        /// Show modal MessageBox for Info
        /// </summary>
        public static void InfoBox(string aMessage)
        {
            MessageBox.Show(aMessage, rsInfo, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
        }

        /// <summary>
        /// Show modal MessageBox for Info with own caption
        /// </summary>
        public static void InfoBox(string aMessage, string aCaption)
        {
            MessageBox.Show(aMessage, aCaption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
        }
    
        /// <summary>
        /// Show modal MessageBox for question with Yes No buttons
        /// </summary>
        public static DialogResult YesNoBox(Form aOwner, string aMessage, DialogResult aDefault)
        {
            return MessageBox.Show(aMessage, rsQuestion, MessageBoxButtons.YesNo, MessageBoxIcon.Question, aDefault == DialogResult.Yes ? MessageBoxDefaultButton.Button1 : MessageBoxDefaultButton.Button2);
        }

        /// <summary>
        /// Show modal MessageBox for question with Yes No buttons
        /// </summary>
        public static DialogResult YesNoBox(string aMessage, DialogResult aDefault)
        {
            return MessageBox.Show(aMessage, rsQuestion, MessageBoxButtons.YesNo, MessageBoxIcon.Question, aDefault == DialogResult.Yes ? MessageBoxDefaultButton.Button1 : MessageBoxDefaultButton.Button2);
        }

        /// <summary>
        /// Show modal MessageBox for question with Yes No buttons
        /// with own caption
        /// </summary>
        public static DialogResult YesNoBox(string aMessage, string aCaption, DialogResult aDefault)
        {
            return MessageBox.Show(aMessage, aCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question, aDefault == DialogResult.Yes ? MessageBoxDefaultButton.Button1 : MessageBoxDefaultButton.Button2);
        }

        /// <summary>
        /// Show modal MessageBox for question with Yes No Cancel buttons
        /// </summary>
        public static DialogResult YesNoCancelBox(Form aOwner, string aMessage, DialogResult aDefault)
        {
            return MessageBox.Show(aMessage, rsQuestion, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, aDefault == DialogResult.Yes ? MessageBoxDefaultButton.Button1 : (aDefault == DialogResult.No ?  MessageBoxDefaultButton.Button2 : MessageBoxDefaultButton.Button3));
        }

        /// <summary>
        /// Show modal MessageBox for question with Yes No Cancel buttons
        /// </summary>
        public static DialogResult YesNoCancelBox(string aMessage, DialogResult aDefault)
        {
            return MessageBox.Show(aMessage, rsQuestion, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, aDefault == DialogResult.Yes ? MessageBoxDefaultButton.Button1 : (aDefault == DialogResult.No ?  MessageBoxDefaultButton.Button2 : MessageBoxDefaultButton.Button3));
        }

        /// <summary>
        /// Show modal MessageBox for question with OK Cancel buttons
        /// </summary>
        public static DialogResult OKCancelBox(Form aOwner, string aMessage, DialogResult aDefault)
        {
            return MessageBox.Show(aMessage, rsQuestion, MessageBoxButtons.OKCancel, MessageBoxIcon.Question, aDefault == DialogResult.OK ? MessageBoxDefaultButton.Button1 : MessageBoxDefaultButton.Button2);
        }

        /// <summary>
        /// Show modal MessageBox for question with OK Cancel buttons
        /// </summary>
        public static DialogResult OKCancelBox(string aMessage, DialogResult aDefault)
        {
            return MessageBox.Show(aMessage, rsQuestion, MessageBoxButtons.OKCancel, MessageBoxIcon.Question, aDefault == DialogResult.OK ? MessageBoxDefaultButton.Button1 : MessageBoxDefaultButton.Button2);
        }

		public static int ScaleSize(int aDesignSize, float aScaleFactor)
		{
			return (int)(aDesignSize * aScaleFactor / 96);
		}
	}
}
