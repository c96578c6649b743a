/*
 * Restores a backup: lists the backup files of the backup folder (newest first), shows the routes
 * of the chosen one to pick from and the update mode, and on OK restores them through
 * BackupManager.Restore.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using SelmeVia;

namespace melroza
{
	public partial class DiBackupRestore : Form
	{
		/// <summary>
		/// Full paths of the backups, in the order of lbBackups.
		/// </summary>
		private string[] _Files;

		static string rsNotANetworkFile
		{ get { return Resources.DiNetworkFileOpen_NotANetworkFile; } }
		static string rsAreYouSureReplaceExisting
		{ get { return Resources.DiNetworkFileOpen_AreYouSureReplaceExisting; } }
		static string rsAreYouSureReplaceAll
		{ get { return Resources.DiNetworkFileOpen_AreYouSureReplaceAll; } }

		public DiBackupRestore()
		{
			InitializeComponent();
			if (MobileDevicePlatform.Type == MobileDevicePlatformType.PocketPC)
				this.Menu = new MainMenu();
		}

		public static void Execute()
		{
			DiBackupRestore lDialog = new DiBackupRestore();
			lDialog.LoadValues();
			if (UIUtils.ShowDialog(lDialog) == DialogResult.OK)
				BackupManager.Restore(lDialog.FileName, lDialog.SelectedRouteNames, (RoutesUpdateMode)lDialog.cbUpdateMode.SelectedIndex);
		}

		private void DiBackupRestore_Load(object sender, EventArgs e)
		{
			UIUtils.CenterParent(this, this.Owner);
		}

		private void LoadValues()
		{
			cbUpdateMode.SelectedIndex = 0;
			FileInfo[] lFiles = new FileInfo[0];
			if (Directory.Exists(BackupManager.BackupDir))
				lFiles = new DirectoryInfo(BackupManager.BackupDir).GetFiles("*." + BackupManager.BackupExt);
			Array.Sort(lFiles, delegate(FileInfo x, FileInfo y) { return y.LastWriteTime.CompareTo(x.LastWriteTime); });
			_Files = new string[lFiles.Length];
			for (int i = 0; i < lFiles.Length; i++)
			{
				_Files[i] = lFiles[i].FullName;
				lbBackups.Items.Add(lFiles[i].Name);
			}
			buOK.Enabled = false;
			if (lFiles.Length > 0)
				lbBackups.SelectedIndex = 0;
		}

		private string FileName
		{
			get { return _Files[lbBackups.SelectedIndex]; }
		}

		/// <summary>
		/// Lists the routes of the chosen backup, all checked.
		/// </summary>
		private void lbBackups_SelectedIndexChanged(object sender, EventArgs e)
		{
			lvRoutes.Items.Clear();
			buOK.Enabled = false;
			if (lbBackups.SelectedIndex == -1)
				return;
			string lTempFileName = null;
			try
			{
				if (!C1.C1Zip.C1ZipFile.IsZipFile(FileName))
				{
					UIUtils.ErrorBox(this, rsNotANetworkFile);
					return;
				}
				C1.C1Zip.C1ZipFile lZip = new C1.C1Zip.C1ZipFile(FileName, false);
				try
				{
					int lIdx = lZip.Entries.IndexOf("routes" + '/' + DataManager.RouteFileName);
					if (lIdx == -1)
					{
						UIUtils.ErrorBox(this, rsNotANetworkFile);
						return;
					}
					lTempFileName = Path.GetTempFileName();
					lZip.Entries.Extract(lIdx, lTempFileName);
				}
				finally
				{
					lZip.Close();
				}
				DataManager.Instance.LoadRoutes(lTempFileName, new AddRoute(addRoute));
				buOK.Enabled = true;
			}
			catch (C1.C1Zip.ZipFileException ex)
			{
				UIUtils.ErrorBox(this, ex.Message);
			}
			catch (C1.C1Zip.ZLib.ZStreamException ex)
			{
				UIUtils.ErrorBox(this, ex.Message);
			}
			catch (IOException ex)
			{
				UIUtils.ErrorBox(this, ex.Message);
			}
			finally
			{
				if (lTempFileName != null)
					File.Delete(lTempFileName);
			}
		}

		private void addRoute(object[] route)
		{
			ListViewItem lItem = new ListViewItem((string)route[DataManager.i_rtsNAME]);
			lItem.Checked = true;
			lvRoutes.Items.Add(lItem);
		}

		/// <summary>
		/// The checked route names; null when none is checked.
		/// </summary>
		private string[] SelectedRouteNames
		{
			get
			{
				ArrayList lList = new ArrayList();
				foreach (ListViewItem lItem in lvRoutes.Items)
				{
					if (lItem.Checked)
						lList.Add(lItem.Text);
				}
				if (lList.Count == 0)
					return null;
				return (string[])lList.ToArray(typeof(string));
			}
		}

		private void buOK_Click(object sender, EventArgs e)
		{
			if (SelectedRouteNames == null)
				return;
			string lQuestion = null;
			RoutesUpdateMode lUpdateMode = (RoutesUpdateMode)cbUpdateMode.SelectedIndex;
			if (lUpdateMode == RoutesUpdateMode.ReplaceExistingRoutes)
				lQuestion = rsAreYouSureReplaceExisting;
			else if (lUpdateMode == RoutesUpdateMode.ReplaceAllRoutes)
				lQuestion = rsAreYouSureReplaceAll;
			if (lQuestion != null && UIUtils.YesNoBox(this, lQuestion, DialogResult.No) != DialogResult.Yes)
				return;
			this.DialogResult = DialogResult.OK;
		}

		private void DiBackupRestore_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == '\r')
			{
				if (buOK.Enabled)
					buOK_Click(null, null);
			}
			else if (e.KeyChar == (char)27)
				this.DialogResult = DialogResult.Cancel;
		}
	}
}
