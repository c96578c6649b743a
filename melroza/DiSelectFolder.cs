/*
 * Lets the user pick a folder from a tree of the drives and their folders; the folder given to
 * Execute is opened and selected. Execute returns the chosen folder, or "" on cancel.
 */
using System;
using System.IO;
using System.Windows.Forms;
using SelmeVia;

namespace melroza
{
	public partial class DiSelectFolder : Form
	{
		/// <summary>
		/// Path of the selected folder; "" while none is selected.
		/// </summary>
		private string _Folder = "";

		public DiSelectFolder()
		{
			InitializeComponent();
			if (MobileDevicePlatform.Type == MobileDevicePlatformType.PocketPC)
				this.Menu = new MainMenu();
		}

		public static string Execute(string aFolder)
		{
			DiSelectFolder lDialog = new DiSelectFolder();
			lDialog.LoadValues(aFolder);
			if (UIUtils.ShowDialog(lDialog) != DialogResult.OK)
				return "";
			return lDialog._Folder;
		}

		private void DiSelectFolder_Load(object sender, EventArgs e)
		{
			UIUtils.CenterParent(this, this.Owner);
		}

		/// <summary>
		/// Lists the drives and opens the tree down to aFolder as far as it exists.
		/// </summary>
		private void LoadValues(string aFolder)
		{
			foreach (string lDrive in Directory.GetLogicalDrives())
				tvFolders.Nodes.Add(NewNode(lDrive, lDrive));
			buOK.Enabled = false;
			if (aFolder == null || aFolder.Trim() == "")
				return;
			string lPath;
			try
			{
				lPath = Path.GetFullPath(aFolder.Trim());
			}
			catch (ArgumentException)
			{
				return;
			}
			catch (NotSupportedException)
			{
				return;
			}
			TreeNodeCollection lNodes = tvFolders.Nodes;
			TreeNode lFound = null;
			while (lNodes != null)
			{
				TreeNodeCollection lNext = null;
				foreach (TreeNode lNode in lNodes)
				{
					int lIn = Holds((string)lNode.Tag, lPath);
					if (lIn >= 0)
					{
						lFound = lNode;
						if (lIn == 1)
						{
							FillNode(lNode);
							lNode.Expand();
							lNext = lNode.Nodes;
						}
						break;
					}
				}
				lNodes = lNext;
			}
			if (lFound != null)
				tvFolders.SelectedNode = lFound;
		}

		/// <summary>
		/// 0 when aPath is the folder aFolder, 1 when it lies below it, -1 otherwise.
		/// </summary>
		private static int Holds(string aFolder, string aPath)
		{
			string lFolder = aFolder.TrimEnd('\\', '/');
			string lPath = aPath.TrimEnd('\\', '/');
			if (string.Compare(lFolder, lPath, true) == 0)
				return 0;
			if (lPath.Length > lFolder.Length && lPath.StartsWith(lFolder, StringComparison.OrdinalIgnoreCase)
				&& (lPath[lFolder.Length] == Path.DirectorySeparatorChar || lPath[lFolder.Length] == Path.AltDirectorySeparatorChar))
				return 1;
			return -1;
		}

		/// <summary>
		/// A folder node gets a placeholder child, replaced by its sub folders when it is opened.
		/// </summary>
		private static TreeNode NewNode(string aText, string aPath)
		{
			TreeNode lNode = new TreeNode(aText);
			lNode.Tag = aPath;
			lNode.Nodes.Add(new TreeNode());
			return lNode;
		}

		private void tvFolders_BeforeExpand(object sender, TreeViewCancelEventArgs e)
		{
			FillNode(e.Node);
		}

		private static void FillNode(TreeNode aNode)
		{
			if (aNode.Nodes.Count != 1 || aNode.Nodes[0].Tag != null)
				return;
			aNode.Nodes.Clear();
			try
			{
				string[] lDirs = Directory.GetDirectories((string)aNode.Tag);
				Array.Sort(lDirs, StringComparer.CurrentCultureIgnoreCase);
				foreach (string lDir in lDirs)
					aNode.Nodes.Add(NewNode(Path.GetFileName(lDir), lDir));
			}
			catch (IOException)
			{
			}
			catch (UnauthorizedAccessException)
			{
			}
		}

		private void tvFolders_AfterSelect(object sender, TreeViewEventArgs e)
		{
			_Folder = (e.Node == null) ? "" : (string)e.Node.Tag;
			buOK.Enabled = _Folder != "";
		}

		private void DiSelectFolder_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == '\r')
			{
				if (buOK.Enabled)
					this.DialogResult = DialogResult.OK;
			}
			else if (e.KeyChar == (char)27)
			{
				this.DialogResult = DialogResult.Cancel;
			}
		}
	}
}
