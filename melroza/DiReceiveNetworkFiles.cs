/*
 * Receives network files by e-mail: Check mail lists the network-file attachments of the messages
 * in the POP3 mailbox set in the mail options (only those from the given sender address, when one
 * is given; recent addresses are kept); on OK the checked files are saved into the network-file
 * folder and each is opened with DiNetworkFileOpen. Mail errors are shown in an error box.
 */
using System;
using System.IO;
using System.Windows.Forms;
using SelmeVia;

namespace melroza
{
	public partial class DiReceiveNetworkFiles : Form
	{
		private MailManager _MailManager;

		static string rsFileName
		{ get { return Resources.DiReceiveNetworkFiles_FileName; } }
		static string rsEMailAddress
		{ get { return Resources.DiReceiveNetworkFiles_EMailAddress; } }
		static string rsInvalidEMailAddress
		{ get { return Resources.DiNetworkFile_InvalidEMailAddress; } }

		public DiReceiveNetworkFiles()
		{
			InitializeComponent();
			if (MobileDevicePlatform.Type == MobileDevicePlatformType.PocketPC)
				this.Menu = new MainMenu();
			chFileName.Text = rsFileName;
			chEMailAddress.Text = rsEMailAddress;
		}

		public static void Execute()
		{
			DiReceiveNetworkFiles lDialog = new DiReceiveNetworkFiles();
			try
			{
				foreach (string lAddress in DataManager.Instance.LoadStringListFromConfig(DataManager.cfLastNetworkFileEMailAddrs))
					lDialog.cbEMailAddress.Items.Add(lAddress);
				lDialog.buOK.Enabled = false;
				if (UIUtils.ShowDialog(lDialog) == DialogResult.OK)
					lDialog.ReceiveFiles();
			}
			finally
			{
				lDialog.CloseMail();
			}
		}

		private void DiReceiveNetworkFiles_Load(object sender, EventArgs e)
		{
			UIUtils.CenterParent(this, this.Owner);
		}

		private void CloseMail()
		{
			try
			{
				if (_MailManager != null)
					_MailManager.Close();
			}
			catch (MailBee.MailBeeException)
			{
			}
			_MailManager = null;
		}

		private void buCheckMail_Click(object sender, EventArgs e)
		{
			string lAddress = cbEMailAddress.Text.Trim();
			if (lAddress != "" && lAddress.IndexOf('@') < 1)
			{
				UIUtils.ErrorBox(this, rsInvalidEMailAddress);
				cbEMailAddress.Focus();
				return;
			}
			if (lAddress != "")
				DataManager.Instance.StoreStringListValueToConfig(DataManager.cfLastNetworkFileEMailAddrs, lAddress, 10);

			lvFiles.Items.Clear();
			buOK.Enabled = false;
			CloseMail();
			ConfigurationFileXml lCfg = DataManager.Instance.RdtConfig;
			string lError = null;
			UIUtils.PleaseWaitShow(this, true);
			try
			{
				_MailManager = new MailManager();
				_MailManager.POP3Server = (string)lCfg.GetValue(null, DataManager.rdtPOP3Server, typeof(string));
				_MailManager.UserName = (string)lCfg.GetValue(null, DataManager.rdtMailUserName, typeof(string));
				_MailManager.Password = (string)lCfg.GetValue(null, DataManager.rdtMailPassword, typeof(string));
				_MailManager.Progress += new MailManagerProgressProc(MailProgress);
				foreach (MailMsg lMsg in _MailManager.GetMessageList("Net File", false))
				{
					if (lAddress != "" && lMsg.From.IndexOf(lAddress, StringComparison.OrdinalIgnoreCase) == -1)
						continue;
					foreach (string lAttachment in lMsg.Attachments)
					{
						if (string.Compare(Path.GetExtension(lAttachment), NetworkFile.ExtNetworkFile, true) != 0)
							continue;
						ListViewItem lItem = new ListViewItem(new string[] { lAttachment, lMsg.From });
						lItem.Tag = lMsg;
						lvFiles.Items.Add(lItem);
					}
				}
			}
			catch (MailBee.MailBeeException ex)
			{
				lError = ex.Message;
			}
			catch (EMailException ex)
			{
				lError = ex.Message;
			}
			catch (IOException ex)
			{
				lError = ex.Message;
			}
			UIUtils.PleaseWaitHide();
			if (lError != null)
				UIUtils.ErrorBox(this, lError);
		}

		private void lvFiles_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			int lChecked = lvFiles.CheckedItems.Count + (e.NewValue == CheckState.Checked ? 1 : 0) - (e.CurrentValue == CheckState.Checked ? 1 : 0);
			buOK.Enabled = lChecked > 0;
		}

		/// <summary>
		/// Saves the checked attachments into the network-file folder and opens each.
		/// </summary>
		private void ReceiveFiles()
		{
			foreach (ListViewItem lItem in lvFiles.CheckedItems)
			{
				string lFileName = Path.Combine(NetworkFile.NetworkFileDir, lItem.Text);
				string lError = null;
				UIUtils.PleaseWaitShow(this.Owner, true);
				try
				{
					Directory.CreateDirectory(NetworkFile.NetworkFileDir);
					_MailManager.SaveAttachmentAs((MailMsg)lItem.Tag, lItem.Text, lFileName, false);
				}
				catch (MailBee.MailBeeException ex)
				{
					lError = ex.Message;
				}
				catch (ArgumentException ex)
				{
					lError = ex.Message;
				}
				catch (IOException ex)
				{
					lError = ex.Message;
				}
				UIUtils.PleaseWaitHide();
				if (lError != null)
				{
					UIUtils.ErrorBox(lError);
					return;
				}
				DiNetworkFileOpen.Execute(this.Owner, lFileName);
			}
		}

		private void MailProgress(int aPosition, int aMax)
		{
			UIUtils.PleaseWaitProgress(aPosition, aMax);
		}

		private void DiReceiveNetworkFiles_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == '\r')
			{
				if (buOK.Enabled)
					this.DialogResult = DialogResult.OK;
			}
			else if (e.KeyChar == (char)27)
				this.DialogResult = DialogResult.Cancel;
		}
	}
}
