/*
 * Shows a communication log in a read-only text box and lets the user save it to a file. Execute
 * stores the text in the log field before showing the form, and the Load handler copies it into
 * tbLog. So the field must be set before ShowDialog.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.IO;
using SelmeVia;
using System.Text;

namespace melroza {
	public class DiCommunicationLog : System.Windows.Forms.Form
	{
		private string log;
		public DiCommunicationLog() {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// bug: position button Close on the right site
			if(MobileDevicePlatform.Type ==  MobileDevicePlatformType.PocketPC) {
				// Lines up the right edge of the Close button with the right edge of the log box.
				buClose.Left = tbLog.Right - buClose.Width;
			}
		}
		#region Static methods
		public static void Execute(string log) {
			DiCommunicationLog dlg = new DiCommunicationLog();
			dlg.log = log;
			UIUtils.ShowDialog(dlg);
			dlg.Dispose();
		}
		#endregion
		#region User interface event handlers
		private void DiCommunicationLog_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e) {
			// Enter and Esc both close the dialog, as the Close button does.
			if (e.KeyChar == '\r' || e.KeyChar == (char)27) {
				e.Handled = true;
				buClose_Click(sender, e);
			}
		}
		private void buClose_Click(object sender, System.EventArgs e) {
				this.Close();
		}
		private void buSave_Click(object sender, System.EventArgs e) {
			if (saveFileDialog.ShowDialog() == DialogResult.OK) {
				try {
					// Opened with append false, so an existing file is overwritten; text is
					// written as UTF-16 (Encoding.Unicode).
					StreamWriter sw = new StreamWriter(saveFileDialog.FileName, false, Encoding.Unicode);
					try {
						sw.Write(this.log);
					} finally {
						if (sw != null) sw.Close();
					}
				} catch (UnauthorizedAccessException uae) {
					UIUtils.ErrorBox(this, uae.Message);
				} catch (IOException ioe) {
					UIUtils.ErrorBox(this, ioe.Message);
				} catch (System.Security.SecurityException se) {
					UIUtils.ErrorBox(this, se.Message);
				}
			}
		}
		private void DiCommunicationLog_Load(object sender, System.EventArgs e) {
			SelmeVia.UIUtils.CenterParent(this, Owner);
			tbLog.Text = log;
		}
		#endregion
		#region Form desktop code
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new SelmeVia.ComponentResourceManagerEx(typeof(DiCommunicationLog));
			this.buClose = new System.Windows.Forms.Button();
			this.buSave = new System.Windows.Forms.Button();
			this.tbLog = new System.Windows.Forms.TextBox();
			this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			this.SuspendLayout();
			// 
			// buClose
			// 
			resources.ApplyResources(this.buClose, "buClose");
			this.buClose.Name = "buClose";
			this.buClose.Click += new System.EventHandler(this.buClose_Click);
			// 
			// buSave
			// 
			resources.ApplyResources(this.buSave, "buSave");
			this.buSave.Name = "buSave";
			this.buSave.Click += new System.EventHandler(this.buSave_Click);
			// 
			// tbLog
			// 
			resources.ApplyResources(this.tbLog, "tbLog");
			this.tbLog.Name = "tbLog";
			this.tbLog.ReadOnly = true;
			// 
			// saveFileDialog
			// 
			resources.ApplyResources(this.saveFileDialog, "saveFileDialog");
			this.saveFileDialog.InitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
			// 
			// DiCommunicationLog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.tbLog);
			this.Controls.Add(this.buClose);
			this.Controls.Add(this.buSave);
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DiCommunicationLog";
			this.Load += new System.EventHandler(this.DiCommunicationLog_Load);
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.DiCommunicationLog_KeyPress);
			this.ResumeLayout(false);

		}
		#endregion
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.Button buClose;
		private System.Windows.Forms.Button buSave;
		private System.Windows.Forms.TextBox tbLog;
		private System.Windows.Forms.SaveFileDialog saveFileDialog;
	}
}
