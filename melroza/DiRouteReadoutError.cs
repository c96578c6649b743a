/*
 * Reports a failed route readout in a borderless modal dialog with three choices, returned as
 * Retry, Ignore or Abort through the buttons' DialogResult values. Show sets the text, shows the
 * form and then restores the owner's enabled state. Paint draws the form's own caption bar and
 * frame. The message box lets only navigation keys through, so the text can be scrolled but not
 * edited.
 */
using System.Drawing;
using System.Windows.Forms;
using SelmeVia;

namespace melroza
{
	public class DiRouteReadoutError : System.Windows.Forms.Form
	{
		#region Windows Form designer generated code
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button buRetryThis;
		private System.Windows.Forms.Button buSkip;
		private System.Windows.Forms.Button buSkipAll;
		private System.Windows.Forms.TextBox tbMessage;
		/// <summary>
		/// Write-only; Show uses it to place the text before the dialog is displayed.
		/// </summary>
		private string Message { set { tbMessage.Text = value; } }
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		public DiRouteReadoutError()
		{
			InitializeComponent();

			// On WinCE the form is made shorter by a scaled 20; on PocketPC the message takes the
			// window background instead of the control colour set in InitializeComponent.
			if (MobileDevicePlatform.Type == MobileDevicePlatformType.WinCE)
				Size = new Size(Size.Width, Size.Height - UIUtils.ScaleSize(20, this.CurrentAutoScaleDimensions.Height));
			else
				if (MobileDevicePlatform.Type == MobileDevicePlatformType.PocketPC)
					tbMessage.BackColor = SystemColors.Window;
		}

		public static DialogResult Show(Form aOwner, string aMessage)
		{
			DiRouteReadoutError form = new DiRouteReadoutError();
			form.Message = aMessage;
			// Records whether the owner was enabled before the dialog and sets Enabled back to
			// that value afterwards, so a disabled owner stays disabled and an enabled one is
			// enabled again.
			bool modalLoop = aOwner != null && aOwner.Enabled;
			DialogResult result = UIUtils.ShowDialog(form);
			form.Dispose();
			if (aOwner != null)
				aOwner.Enabled = modalLoop;
			return result;
		}

		private void DiRouteReadoutError_Load(object sender, System.EventArgs e)
		{
			UIUtils.CenterParent(this, Owner);
		}

		private void DiRouteReadoutError_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			Rectangle rect = this.ClientRectangle;
			// Only this top strip is filled as a caption bar, since the form has neither a border
			// nor a control box.
			rect.Height = UIUtils.ScaleSize(18, this.CurrentAutoScaleDimensions.Height);

			SolidBrush captionBrush = new SolidBrush(SystemColors.ActiveCaption);
			e.Graphics.FillRectangle(captionBrush, rect);
			captionBrush.Dispose();

			Font font = new Font(this.Font.Name, this.Font.Size, FontStyle.Bold);
			SolidBrush textBrush = new SolidBrush(SystemColors.ActiveCaptionText);
			// The title offsets scale with the width DPI; at 96 DPI the text starts at (3, 1).
			e.Graphics.DrawString(this.Text, font, textBrush, 
				3.0f*this.CurrentAutoScaleDimensions.Width/96, this.CurrentAutoScaleDimensions.Width/96);
			textBrush.Dispose();
			font.Dispose();

			int penWidth = UIUtils.ScaleSize(1, this.CurrentAutoScaleDimensions.Width);
			Pen pen = new Pen(SystemColors.WindowFrame, penWidth);

			e.Graphics.DrawLine(pen, 0, rect.Height, rect.Right, rect.Height);

			// From here rect holds corner coordinates rather than a size: Left and Top are
			// penWidth-1, and Width and Height act as the right and bottom edges for the four
			// frame lines.
			rect.X = penWidth-1;
			rect.Y = penWidth-1;
			rect.Width = this.Width-1;
			rect.Height = this.Height-1;
		
			e.Graphics.DrawLine(pen, rect.Left, rect.Height, rect.Left, rect.Top);  
			e.Graphics.DrawLine(pen, rect.Left, rect.Top, rect.Width, rect.Top);  
			e.Graphics.DrawLine(pen, rect.Width, rect.Top, rect.Width, rect.Height);   
			e.Graphics.DrawLine(pen, rect.Left, rect.Height, rect.Width, rect.Height);                         
			pen.Dispose();
		}

		private void tbMessage_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Navigation keys pass through so the message can be scrolled; every other key is
			// swallowed.
			switch (e.KeyCode)
			{
				case Keys.PageUp:
				case Keys.PageDown:
				case Keys.End:
				case Keys.Home:
				case Keys.Left:
				case Keys.Up:
				case Keys.Right:
				case Keys.Down:
					break;
				default:
					e.Handled = true;
					break;
			}
		}

		private void tbMessage_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Suppresses every typed character so the message text cannot change.
			e.Handled = true;
		}

        private void InitializeComponent()
        {
            SelmeVia.ComponentResourceManagerEx resources = new SelmeVia.ComponentResourceManagerEx(typeof(DiRouteReadoutError));
            this.buRetryThis = new System.Windows.Forms.Button();
            this.buSkip = new System.Windows.Forms.Button();
            this.buSkipAll = new System.Windows.Forms.Button();
            this.tbMessage = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // buRetryThis
            // 
            this.buRetryThis.DialogResult = System.Windows.Forms.DialogResult.Retry;
            resources.ApplyResources(this.buRetryThis, "buRetryThis");
            this.buRetryThis.Name = "buRetryThis";
            // 
            // buSkip
            // 
            this.buSkip.DialogResult = System.Windows.Forms.DialogResult.Ignore;
            resources.ApplyResources(this.buSkip, "buSkip");
            this.buSkip.Name = "buSkip";
            // 
            // buSkipAll
            // 
            this.buSkipAll.DialogResult = System.Windows.Forms.DialogResult.Abort;
            resources.ApplyResources(this.buSkipAll, "buSkipAll");
            this.buSkipAll.Name = "buSkipAll";
            // 
            // tbMessage
            // 
            this.tbMessage.BackColor = System.Drawing.SystemColors.Control;
            this.tbMessage.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.tbMessage, "tbMessage");
            this.tbMessage.Name = "tbMessage";
            this.tbMessage.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbMessage_KeyDown);
            this.tbMessage.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbMessage_KeyPress);
            // 
            // DiRouteReadoutError
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.tbMessage);
            this.Controls.Add(this.buSkipAll);
            this.Controls.Add(this.buSkip);
            this.Controls.Add(this.buRetryThis);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DiRouteReadoutError";
            this.Load += new System.EventHandler(this.DiRouteReadoutError_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.DiRouteReadoutError_Paint);
            this.ResumeLayout(false);

        }
		#endregion
	}
}
