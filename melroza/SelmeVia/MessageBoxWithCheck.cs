/*
 * Shows a modal message with one of the standard button sets plus a check box, and returns the
 * pressed button along with the box's final state. The static Show creates an instance and calls
 * DoShow. DoShow first measures the wrapped message and check caption with GDI through
 * GetMessageHeight, GetTextHeight and GetDialogUnit, then sizes the label and check box, lays out
 * the button row beneath them and fits the client height to that row. Because the form has no
 * system border, its Paint handler draws the caption bar and frame itself, and OnActivated
 * recenters it over the owner.
 */
using System.Windows.Forms;
using System;
using System.Drawing;
using System.Resources;
using C1.Win;
using System.Runtime.InteropServices;

namespace SelmeVia
{
	public class MessageBoxWithCheck : Form
	{
		private const string coUserDLL = "User32.dll";
		private const string coGdiDLL = "Gdi32.dll";

		[DllImport(coGdiDLL)]
		private static extern bool GetTextExtentExPoint(IntPtr hdc, string lpString, int cbString, int nMaxExtent,
			out int lpnFit, int[] alpDx, out Size lpSize);
		[DllImport(coUserDLL)]
		private static extern IntPtr GetDC(IntPtr hWnd);
		[DllImport(coUserDLL)]
		private static extern int GetWindowLong(IntPtr hWnd, int nIndex);
		[DllImport(coUserDLL)]
		private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);
		[DllImport(coUserDLL)]
		private static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);
		[DllImport(coGdiDLL)]
		private static extern IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj);
		[DllImport(coGdiDLL)]
		private static extern bool DeleteObject(IntPtr hObject);

		private const int GWL_STYLE = -16;
		private const int BS_MULTILINE = 0x00002000;
		private const int coSpacing = 10;
		private const int coCheckBoxWidthDLU = 12; // Size of check box in dialog base units

		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonYes;
		private System.Windows.Forms.Button buttonNo;
		private System.Windows.Forms.Button buttonAbort;
		private System.Windows.Forms.Button buttonRetry;
		private System.Windows.Forms.Button buttonIgnore;
		private System.Windows.Forms.Label labelMessage;
		private System.Windows.Forms.CheckBox checkBox;
		/// <summary>
		/// Set by DoShow so that OnActivated can center the dialog over this form.
		/// </summary>
		private Form _Owner;
		/// <summary>
		/// Static cache shared by all instances and computed only once, from the first device
		/// context measured; a zero width means it has not been computed yet.
		/// </summary>
		private static Size _DialogUnit;
		private int _Spacing;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Kod von Windows Form-Designer generiert

		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung. Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new ComponentResourceManagerEx(typeof(MessageBoxWithCheck));
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonYes = new System.Windows.Forms.Button();
			this.buttonNo = new System.Windows.Forms.Button();
			this.buttonAbort = new System.Windows.Forms.Button();
			this.buttonRetry = new System.Windows.Forms.Button();
			this.buttonIgnore = new System.Windows.Forms.Button();
			this.labelMessage = new System.Windows.Forms.Label();
			this.checkBox = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			//
			// buttonOK
			//
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources(this.buttonOK, "buttonOK");
			this.buttonOK.Name = "buttonOK";
			//
			// buttonCancel
			//
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.Name = "buttonCancel";
			//
			// buttonYes
			//
			this.buttonYes.DialogResult = System.Windows.Forms.DialogResult.Yes;
			resources.ApplyResources(this.buttonYes, "buttonYes");
			this.buttonYes.Name = "buttonYes";
			//
			// buttonNo
			//
			this.buttonNo.DialogResult = System.Windows.Forms.DialogResult.No;
			resources.ApplyResources(this.buttonNo, "buttonNo");
			this.buttonNo.Name = "buttonNo";
			//
			// buttonAbort
			//
			this.buttonAbort.DialogResult = System.Windows.Forms.DialogResult.Abort;
			resources.ApplyResources(this.buttonAbort, "buttonAbort");
			this.buttonAbort.Name = "buttonAbort";
			//
			// buttonRetry
			//
			this.buttonRetry.DialogResult = System.Windows.Forms.DialogResult.Retry;
			resources.ApplyResources(this.buttonRetry, "buttonRetry");
			this.buttonRetry.Name = "buttonRetry";
			//
			// buttonIgnore
			//
			this.buttonIgnore.DialogResult = System.Windows.Forms.DialogResult.Ignore;
			resources.ApplyResources(this.buttonIgnore, "buttonIgnore");
			this.buttonIgnore.Name = "buttonIgnore";
			//
			// labelMessage
			//
			resources.ApplyResources(this.labelMessage, "labelMessage");
			this.labelMessage.Name = "labelMessage";
			//
			// checkBox
			//
			resources.ApplyResources(this.checkBox, "checkBox");
			this.checkBox.Name = "checkBox";
			//
			// MessageBoxWithCheck
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			resources.ApplyResources(this, "$this");
			this.ControlBox = false;
			this.Controls.Add(this.checkBox);
			this.Controls.Add(this.labelMessage);
			this.Controls.Add(this.buttonIgnore);
			this.Controls.Add(this.buttonRetry);
			this.Controls.Add(this.buttonAbort);
			this.Controls.Add(this.buttonNo);
			this.Controls.Add(this.buttonYes);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "MessageBoxWithCheck";
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.MessageBoxWithCheck_Paint);
			this.ResumeLayout(false);
		}
		#endregion

		public MessageBoxWithCheck()
		{
			//
			// Erforderlich für die Windows Form-Designerunterstützung
			//
			InitializeComponent();

			// Computed once here from the DPI that CurrentAutoScaleDimensions reports, then used
			// for every gap in the layout.
			_Spacing = UIUtils.ScaleSize(coSpacing, CurrentAutoScaleDimensions.Height);
		}
		
		/// <summary>
		/// Each call builds a new dialog; the check box starts from aCheckResult, and its final
		/// state is written back through the same ref parameter.
		/// </summary>
		public static DialogResult Show(Form aOwner, string aText, string aCaption, MessageBoxButtons aButtons,
			string aCheckCaption, ref bool aCheckResult)
		{
			using (MessageBoxWithCheck f = new MessageBoxWithCheck()) {
				return f.DoShow(aOwner, aText, aCaption, aButtons, aCheckCaption, ref aCheckResult);
			}
		}

		private DialogResult DoShow(Form aOwner, string aText, string aCaption, MessageBoxButtons aButtons,
			string aCheckCaption, ref bool aCheckResult)
		{
			int textHeight;
			int checkHeight;

			// Measurement happens before any text is assigned, so it uses the designer widths of
			// the label and check box.
			GetMessageHeight(aText, out textHeight, aCheckCaption, out checkHeight);
			_Owner = aOwner;
			Text = aCaption;
			labelMessage.Height = textHeight;
			labelMessage.Text = aText;
			// The check box is placed after the label height is set, so it sits one spacing below
			// the grown label.
			checkBox.Top = labelMessage.Bottom + Spacing;
			checkBox.Height = checkHeight;
			checkBox.Text = aCheckCaption;
			checkBox.Checked = aCheckResult;
			// Adding the multiline button style to the check box's native window lets a caption
			// measured as several lines wrap instead of being clipped.
			int dwStyle = GetWindowLong(checkBox.Handle, GWL_STYLE);
			SetWindowLong(checkBox.Handle, GWL_STYLE, dwStyle | BS_MULTILINE);
			int clientHeight = ShowButtons(aButtons);
			// The button row's bottom plus one spacing becomes the client height; the width stays
			// as designed.
			ClientSize = new Size(ClientSize.Width, clientHeight + Spacing);
			DialogResult result = ShowDialog(aOwner);
			// Read only after ShowDialog returns, so this is the state the user left.
			aCheckResult = checkBox.Checked;
			return result;
		}

		protected override void OnActivated(EventArgs e)
		{
			base.OnActivated(e);
			// Runs on every activation, so the dialog is recentered each time it regains focus.
			UIUtils.CenterParent(this, _Owner);
		}

		private int ShowButtons(MessageBoxButtons aButtons)
		{
			// Only half a spacing separates the check box from the button row.
			int top = checkBox.Bottom + Spacing / 2;
			switch (aButtons) {
				case MessageBoxButtons.OK:
					buttonOK.Location = new Point(ButtonLeft, top);
					buttonOK.Visible = true;
					break;
				case MessageBoxButtons.OKCancel:
					buttonOK.Location = new Point(Button1of2Left, top);
					buttonOK.Visible = true;
					buttonCancel.Location = new Point(Button2of2Left, top);
					buttonCancel.Visible = true;
					break;
				case MessageBoxButtons.YesNo:
					buttonYes.Location = new Point(Button1of2Left, top);
					buttonYes.Visible = true;
					buttonNo.Location = new Point(Button2of2Left, top);
					buttonNo.Visible = true;
					break;
				case MessageBoxButtons.YesNoCancel:
					buttonYes.Location = new Point(Button1of3Left, top);
					buttonYes.Visible = true;
					buttonNo.Location = new Point(Button2of3Left, top);
					buttonNo.Visible = true;
					buttonCancel.Location = new Point(Button3of3Left, top);
					buttonCancel.Visible = true;
					break;
				case MessageBoxButtons.RetryCancel:
					buttonRetry.Location = new Point(Button1of2Left, top);
					buttonRetry.Visible = true;
					buttonCancel.Location = new Point(Button2of2Left, top);
					buttonCancel.Visible = true;
					break;
				case MessageBoxButtons.AbortRetryIgnore:
					buttonAbort.Location = new Point(Button1of3Left, top);
					buttonAbort.Visible = true;
					buttonRetry.Location = new Point(Button2of3Left, top);
					buttonRetry.Visible = true;
					buttonIgnore.Location = new Point(Button3of3Left, top);
					buttonIgnore.Visible = true;
					break;
			}
			// buttonOK's height stands for every button, even when OK is hidden, so this is the
			// row's bottom edge.
			return top + buttonOK.Height;
		}

		/// <summary>
		/// Determine the height of the text, so that the height of the form can be adjusted accordingly.
		/// </summary>
		/// <param name="aText">Text to be displayed on the form.</param>
		/// <param name="aTextHeight">Height of window with message.</param>
		/// <param name="aCheckCaption">Text to be displayed in check box.</param>
		/// <param name="aCheckHeight">Height of window with check box message, including some extra space.</param>
		/// <remarks>The text height is determined as follows:
		/// - use the method GetTextExtentExPoint, which can measure how much of a text fits into a given width;
		/// - count the number of lines needed, so that all the text fits.
		/// For the caption of the check box, the width of the check box itself (12 dialog units) is
		/// subtracted from the available width.
		/// </remarks>
		private void GetMessageHeight(string aText, out int aTextHeight, string aCheckCaption, out int aCheckHeight)
		{
			IntPtr dc = GetDC(Handle);
			Size dlu = GetDialogUnit(dc);
			// The dialog unit above was measured before this select, with whatever font the DC
			// held; the text measurements below use the form's font.
			IntPtr hFont = Font.ToHfont();
			IntPtr oldFont = SelectObject(dc, hFont);
			aTextHeight = GetTextHeight(dc, aText, labelMessage.Width);
			// Converts 12 horizontal dialog units to pixels with rounding: for a unit width of 7,
			// (84 + 2) / 4 = 21 pixels come off the caption width.
			int captionWidth = checkBox.Width - (coCheckBoxWidthDLU * dlu.Width + 2) / 4;
			// Four pixels are added as margin, and the designer height is kept as the minimum.
			aCheckHeight = GetTextHeight(dc, aCheckCaption, captionWidth) + 4;
			if (aCheckHeight < checkBox.Height) {
				aCheckHeight = checkBox.Height;
			}
			// The previous font is restored before the DC is released.
			SelectObject(dc, oldFont);
			DeleteObject(hFont);
			ReleaseDC(Handle, dc);
		}

		private static char[] coSeparators = new char[] { '\t', '\r', '\n', ' ' };
		private static char[] coTrimStart = new char[] { ' ' };

		private static int GetTextHeight(IntPtr hDC, string aText, int aWidth)
		{
			Size textExtent;
			int charactersFit;
			int nLines = 0;

			while(true) {
				// Each pass measures the remaining text, counts one line and then drops what
				// fitted on it.
				GetTextExtentExPoint(hDC, aText, aText.Length, aWidth, out charactersFit, null, out textExtent);
				nLines++;
				int idxNewLine = aText.IndexOf('\n');
				// if there is no line separator character, and the text fits entirely,
				// then the required number of lines is known
				if (idxNewLine < 0 && charactersFit >= aText.Length) {
					break;
				}
				// Searches backwards from the last character that fits for a break point. For
				// example, "Hello world" with 7 characters fitting breaks at the space at index 5,
				// leaving "world" for a second pass, so 2 lines result.
				int idxChars = aText.LastIndexOfAny(coSeparators, charactersFit - 1, charactersFit);
				if (idxChars <= 0) {
					// A single word wider than the line breaks at its first separator, so it takes
					// one overflowing line; text with no separator at all ends the count.
					idxChars = aText.IndexOfAny(coSeparators, 1);
					if (idxChars < 0) {
						break;
					}
				}
				// A newline found before the chosen break ends the line there instead.
				idxNewLine = aText.IndexOf('\n', 0, idxChars);
				if (idxNewLine >= 0  && idxNewLine < idxChars) {
					idxChars = idxNewLine + 1;
				}
				// Spaces left at the start of the next line are dropped, and so is one newline
				// that directly follows the break.
				aText = aText.Substring(idxChars).TrimStart(coTrimStart);
				if (aText.Length > 0 && aText[0] == '\n') {
					aText = aText.Substring(1).TrimStart(coTrimStart);
				}
			}
			// Uses the height of the last extent measured, which is the same on every pass for one
			// font.
			return nLines * textExtent.Height;
		}

		private static Size GetDialogUnit(IntPtr hDC)
		{
			if (_DialogUnit.Width == 0) {
				string szText = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz";
				int nFit;
				GetTextExtentExPoint(hDC, szText, szText.Length, Int32.MaxValue, out nFit, null, out _DialogUnit);
				// 52 letters give twice the average character width per 26, and halving with +1
				// rounds it: an extent of 338 gives (13 + 1) / 2 = 7. The height stays the text
				// height.
				_DialogUnit.Width = (_DialogUnit.Width / 26 + 1) / 2;
			}
			return _DialogUnit;
		}

		private void MessageBoxWithCheck_Paint(object sender, PaintEventArgs e)
		{
			Rectangle rcCaption = ClientRectangle;
			rcCaption.Height = UIUtils.ScaleSize(18, CurrentAutoScaleDimensions.Height);
			e.Graphics.FillRectangle(SystemBrushes.ActiveCaption, rcCaption);
			Font bf = new Font(Font.Name, Font.Size, FontStyle.Bold);
			// The form has no border style, so this strip, filled across the top, acts as its
			// title bar, and the caption text is offset by DPI-scaled amounts.
			e.Graphics.DrawString(Text, bf, SystemBrushes.ActiveCaptionText, 3f * CurrentAutoScaleDimensions.Width / 96, CurrentAutoScaleDimensions.Width / 96);
			int borderSize = UIUtils.ScaleSize(1, CurrentAutoScaleDimensions.Width);
			Pen border = new Pen(SystemColors.WindowFrame, borderSize);
			e.Graphics.DrawLine(border, 0, rcCaption.Height, rcCaption.Right, rcCaption.Height);
			// The frame is drawn from the outer size minus one, which keeps the right and bottom
			// lines inside the visible area.
			rcCaption.X = borderSize - 1;
			rcCaption.Y = borderSize - 1;
			rcCaption.Width = Width - 1;
			rcCaption.Height = Height - 1;
			e.Graphics.DrawLine(border, rcCaption.Left, rcCaption.Height, rcCaption.Left, rcCaption.Top);
			e.Graphics.DrawLine(border, rcCaption.Left, rcCaption.Top, rcCaption.Width, rcCaption.Top);
			e.Graphics.DrawLine(border, rcCaption.Width, rcCaption.Top, rcCaption.Width, rcCaption.Height);
			e.Graphics.DrawLine(border, rcCaption.Left, rcCaption.Height, rcCaption.Width, rcCaption.Height);
			border.Dispose();
			bf.Dispose();
		}

		private int Spacing
		{
			get {
				return _Spacing;
			}
		}

		private int ButtonLeft
		{
			get {
				return (ClientSize.Width - buttonOK.Width) / 2;
			}
		}

		private int Button1of2Left
		{
			get {
				// Two buttons sit one spacing apart around the center: with width 300, button 75
				// and spacing 10 they start at 70 and 155.
				return (ClientSize.Width - Spacing) / 2 - buttonOK.Width;
			}
		}

		private int Button2of2Left
		{
			get {
				return (ClientSize.Width + Spacing) / 2;
			}
		}

		private int Button1of3Left
		{
			get {
				// buttonOK's width stands for every button. With width 300, button 75 and spacing
				// 10, the three buttons start at 27, 112 and 197, each gap being 10.
				return (ClientSize.Width - buttonOK.Width) / 2 - buttonOK.Width - Spacing;
			}
		}

		private int Button2of3Left
		{
			get {
				return (ClientSize.Width - buttonOK.Width) / 2;
			}
		}

		private int Button3of3Left
		{
			get {
				return (ClientSize.Width + buttonOK.Width) / 2 + Spacing;
			}
		}
	}
}
