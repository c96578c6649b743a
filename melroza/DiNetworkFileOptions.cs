/*
 * Lets the user set the folder of the network (exchange) files, rdt networkFileDir.
 */
using System;
using System.Windows.Forms;
using SelmeVia;

namespace melroza
{
	public partial class DiNetworkFileOptions : Form
	{
		public DiNetworkFileOptions()
		{
			InitializeComponent();
			if (MobileDevicePlatform.Type == MobileDevicePlatformType.PocketPC)
				this.Menu = new MainMenu();
		}

		public static void Execute()
		{
			DiNetworkFileOptions lDialog = new DiNetworkFileOptions();
			lDialog.tbFolder.Text = NetworkFile.NetworkFileDir;
			if (UIUtils.ShowDialog(lDialog) == DialogResult.OK)
				lDialog.StoreValues();
		}

		private void StoreValues()
		{
			string lFolder = tbFolder.Text.Trim();
			ConfigurationFileXml lRdtConfig = DataManager.Instance.RdtConfig;
			lRdtConfig.SetValue(null, DataManager.rdtNetworkFileDir, (lFolder == "") ? null : lFolder);
			lRdtConfig.Save();
		}

		private void DiNetworkFileOptions_Load(object sender, EventArgs e)
		{
			UIUtils.CenterParent(this, this.Owner);
		}

		private void buSelectFolder_Click(object sender, EventArgs e)
		{
			string lFolder = DiSelectFolder.Execute(tbFolder.Text);
			if (lFolder != "")
				tbFolder.Text = lFolder;
		}

		private void DiNetworkFileOptions_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == '\r')
				this.DialogResult = DialogResult.OK;
			else if (e.KeyChar == (char)27)
				this.DialogResult = DialogResult.Cancel;
		}
	}
}
