/*
 * Lets the user view and edit the mail settings: the return and destination addresses, POP3 and
 * SMTP servers, user name and password. These are kept in the shared configuration held by
 * DataManager. Execute fills the text boxes from that configuration, shows the dialog, and writes
 * back and saves only when OK is chosen.
 */
using System;
using SelmeVia;

using System.Drawing;
using System.Windows.Forms;
using System.Data;

using MailBee;
using MailBee.Mime;
using MailBee.SmtpMail;
using MailBee.Pop3Mail;
using MailBee.ImapMail;

namespace melroza
{
	public class DiMailOptions : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox tbReturnEmailAddress;
		private System.Windows.Forms.TextBox tbPOP3Server;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox tbSMTPServer;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox tbUserName;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox tbPassword;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Button buOK;
		private System.Windows.Forms.Button buCancel;
		private System.Windows.Forms.TextBox tbDestEmailAddress;
		private System.Windows.Forms.Label label6;

	/// <summary> 
	/// Required designer variable.
	/// </summary>
	private System.ComponentModel.IContainer components = null;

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

	#region Windows Form Designer generated code
	/// <summary>
	/// Required method for Designer support - do not modify
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new SelmeVia.ComponentResourceManagerEx(typeof(DiMailOptions));
			this.label1 = new System.Windows.Forms.Label();
			this.tbReturnEmailAddress = new System.Windows.Forms.TextBox();
			this.tbPOP3Server = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.tbSMTPServer = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.tbUserName = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.tbPassword = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.buOK = new System.Windows.Forms.Button();
			this.buCancel = new System.Windows.Forms.Button();
			this.tbDestEmailAddress = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			//
			// label1
			//
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			//
			// tbReturnEmailAddress
			//
			resources.ApplyResources(this.tbReturnEmailAddress, "tbReturnEmailAddress");
			this.tbReturnEmailAddress.Name = "tbReturnEmailAddress";
			//
			// tbPOP3Server
			//
			resources.ApplyResources(this.tbPOP3Server, "tbPOP3Server");
			this.tbPOP3Server.Name = "tbPOP3Server";
			//
			// label2
			//
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			//
			// tbSMTPServer
			//
			resources.ApplyResources(this.tbSMTPServer, "tbSMTPServer");
			this.tbSMTPServer.Name = "tbSMTPServer";
			//
			// label3
			//
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			//
			// tbUserName
			//
			resources.ApplyResources(this.tbUserName, "tbUserName");
			this.tbUserName.Name = "tbUserName";
			//
			// label4
			//
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			//
			// tbPassword
			//
			resources.ApplyResources(this.tbPassword, "tbPassword");
			this.tbPassword.Name = "tbPassword";
			//
			// label5
			//
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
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
			this.buCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buCancel.Name = "buCancel";
			//
			// tbDestEmailAddress
			//
			resources.ApplyResources(this.tbDestEmailAddress, "tbDestEmailAddress");
			this.tbDestEmailAddress.Name = "tbDestEmailAddress";
			//
			// label6
			//
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			//
			// DiMailOptions
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.tbDestEmailAddress);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.buCancel);
			this.Controls.Add(this.buOK);
			this.Controls.Add(this.tbPassword);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.tbUserName);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.tbSMTPServer);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.tbPOP3Server);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.tbReturnEmailAddress);
			this.Controls.Add(this.label1);
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DiMailOptions";
			this.Load += new System.EventHandler(this.DiMailOptions_Load);
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.DiMailOptions_KeyPress);
			this.ResumeLayout(false);

		}
	#endregion

		/// <summary>
		/// The configuration object from the DataManager instance, captured when the form is
		/// created. Both reading and storing go through it.
		/// </summary>
		ConfigurationFileXml rdtConfig = DataManager.Instance.RdtConfig;

		public DiMailOptions()
		{
			InitializeComponent();

			if (MobileDevicePlatform.Type == MobileDevicePlatformType.PocketPC)
			{
				this.Menu = new MainMenu();
			}
		}

		/// <summary>
		/// Returns false with nothing written when the dialog is not closed with OK.
		/// </summary>
		public static bool Execute() 
		{
			using (DiMailOptions dlg = new DiMailOptions())
			{
		
				dlg.FillValues();
				if (UIUtils.ShowDialog(dlg) != DialogResult.OK)
					return false;

				dlg.StoreValues();
				return true;
			}
		}
		
		private void DiMailOptions_Load(object sender, EventArgs e)
		{
			UIUtils.CenterParent(this, this.Owner);
		}

		void FillValues()
		{
			string returnEmailAddress = (string)rdtConfig.GetValue(null, DataManager.rdtReturnEMailAddress, typeof(string), "");
			string userName = (string)rdtConfig.GetValue(null, DataManager.rdtMailUserName, typeof(string), "");
			string password = (string)rdtConfig.GetValue(null, DataManager.rdtMailPassword, typeof(string), "");
			string pop3Server = (string)rdtConfig.GetValue(null, DataManager.rdtPOP3Server, typeof(string), "");
			string smtpServer = (string)rdtConfig.GetValue(null, DataManager.rdtSMTPServer, typeof(string), "");
			string destEmailAddress = (string)rdtConfig.GetValue(null, DataManager.rdtDestEMailAddress, typeof(string), "");

			// Defaults are used only when all six settings are empty. If, say, only the SMTP
			// server is set, the other fields stay blank.
			if (returnEmailAddress == "" 
				&& userName == "" 
				&& password == ""
				&& pop3Server == ""
				&& smtpServer == ""
				&& destEmailAddress == "")
			{
				returnEmailAddress = NetworkFile.defReturnEMailAddress;
				userName = NetworkFile.defEMailUserName;
				password = NetworkFile.defEMailPassword;
				pop3Server = NetworkFile.defPOP3Server;
				smtpServer = NetworkFile.defSMTPServer;
				destEmailAddress = NetworkFile.defDestEMailAddress;
			}

			tbReturnEmailAddress.Text = returnEmailAddress;
			tbUserName.Text = userName;
			tbPassword.Text = password;
			tbPOP3Server.Text = pop3Server;
			tbSMTPServer.Text = smtpServer;
			tbDestEmailAddress.Text = destEmailAddress;
		}

		/// <summary>
		/// Each value is trimmed, and an empty result is stored as null. The password is trimmed as
		/// well. All six keys are set before a single Save.
		/// </summary>
		void StoreValues()
		{
			string s = tbDestEmailAddress.Text.Trim();
			rdtConfig.SetValue(null, DataManager.rdtDestEMailAddress, (s == "") ? null : s);

			s = tbReturnEmailAddress.Text.Trim();
			rdtConfig.SetValue(null, DataManager.rdtReturnEMailAddress, (s == "") ? null : s);

			s = tbPOP3Server.Text.Trim();
			rdtConfig.SetValue(null, DataManager.rdtPOP3Server, (s == "") ? null : s);
			
			s = tbSMTPServer.Text.Trim();
			rdtConfig.SetValue(null, DataManager.rdtSMTPServer, (s == "") ? null : s);
			
			s = tbUserName.Text.Trim();
			rdtConfig.SetValue(null, DataManager.rdtMailUserName, (s == "") ? null : s);
			
			s = tbPassword.Text.Trim();
			rdtConfig.SetValue(null, DataManager.rdtMailPassword, (s == "") ? null : s);
			
			rdtConfig.Save();
		}

		/// <summary>
		/// Escape cancels and Enter acts as OK, with no checks on the entered values.
		/// </summary>
		private void DiMailOptions_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (e.KeyChar == (char)Keys.Escape)
			{
				this.DialogResult = DialogResult.Cancel;
			}
			else if (e.KeyChar == (char)Keys.Enter)
			{
				buOK_Click(null, null);
			}
		}

		private void buOK_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
		}
	}
}
