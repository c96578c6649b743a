/*
 * Creates and restores backup archives of route data as .dbk files through NetworkFile. The three
 * creation methods share one pattern: show a wait dialog, resolve and create BackupDir, and prune
 * older .dbk files, sorted newest first by FileCreationTimeComparer, so the new file stays within
 * BackupMaxCount. They then write a timestamped archive while NetworkFile progress events drive
 * the dialog's progress bar. Directory, count, mode and scope are read from DataManager's
 * RdtConfig under the rdt* keys. Zip and IO exceptions close the dialog and show their message
 * instead of propagating.
 */
#region Using directives

using System;
using System.Collections;
using System.Reflection;
using System.IO;
using System.Windows.Forms;

using SelmeVia;
using C1.C1Zip;

#endregion

namespace melroza
{
  public class BackupManager
	{
		#region Fields

		/// <summary>
		/// Byte threshold for the summed route file sizes; above it CheckMagnitude asks before a
		/// full or incremental backup, and GetDataSize stops summing once it is passed.
		/// </summary>
		private const int co_LargeDataLimit = 300000;

		private static string SD_MMC_Card = @"\SD-MMC Card\";
		private static string dir_backup = @"Backup\";
		private static string ext_backup = "dbk";

		/// <summary>
		/// Keys under which RdtConfig holds the settings read by the properties below.
		/// </summary>
		public static string rdtBackupDir = "BackupDir";
		public static string rdtBackupMaxCount = "BackupMaxCount";
		public static string rdtBackupMode = "BackupMode";
		public static string rdtBackupScope = "BackupScope";

		#endregion

		#region Properties

		#region Private

		private static string rsCreatingBackup { get { return Resources.BackupManager_CreatingBackup; } }
		private static string rsDatabaseTooLarge	{	get { return Resources.BackupManager_DatabaseTooLarge; } }

		/// <summary>
		/// Picks the first existing root among the SD card folder, the flash disk folder and the
		/// executable's directory, then appends the Backup subfolder; the trailing backslash is cut
		/// off before each Directory.Exists check.
		/// </summary>
		private static string DefBackupDir
		{
			get
			{
        string iPdaBackupDir = SD_MMC_Card;
        if(!Directory.Exists(iPdaBackupDir.Substring(0,iPdaBackupDir.Length-1))) 
        {
          iPdaBackupDir = @"\Flash Disk\";
          if (!Directory.Exists(iPdaBackupDir.Substring(0, iPdaBackupDir.Length - 1)))
          {
            Assembly iSelfAssembly = Assembly.GetExecutingAssembly();
            iPdaBackupDir = System.IO.Path.GetDirectoryName(iSelfAssembly.ManifestModule.FullyQualifiedName);
          }
        }
				return System.IO.Path.Combine(iPdaBackupDir,dir_backup);
			}
		}

		#endregion

		#region Public

		/// <summary>
    /// Returns backup file extension
    /// </summary>
    /// <returns>Backup file extension</returns>
		public static string BackupExt
		{
			get { return ext_backup; }
		}

		/// <summary>
    /// Returns backup file directory path
    /// </summary>
		/// <returns> Backup file directory path</returns>
		public static string BackupDir
		{
			get
			{
				// A configured directory is used as given, without the Backup subfolder appended.
				string iResult = (string)DataManager.Instance.RdtConfig.GetValue(null,BackupManager.rdtBackupDir,typeof(string));
				if(iResult == null || iResult == "")
				{
          // With no setting, the data directory wins when it already lies on the flash disk, then
          // the flash disk root if it exists, else the data directory; the Backup subfolder is
          // appended in all three cases.
          if (DataManager.Instance.DataDirPath.StartsWith(@"\Flash Disk\",StringComparison.CurrentCultureIgnoreCase))
          {
            iResult = DataManager.Instance.DataDirPath;
          }
          else if(Directory.Exists(@"\Flash Disk\"))
          {
            iResult = @"\Flash Disk\";
          } 
          else iResult = DataManager.Instance.DataDirPath;
					iResult += dir_backup;
				}
				// A trailing separator is required because callers build file names by plain
				// string concatenation.
				if(!iResult.EndsWith("\\"))
				{
					iResult += "\\";
				}
				return iResult;
			}
		}

		/// <summary>
    /// Returns maximum number of backup files  
    /// </summary>
    /// <returns> Maximum number of backup files </returns>
		public static int BackupMaxCount
		{
			get
			{
				// 3 is passed as the default count; mode and scope below pass 0 and cast the
				// stored int straight to their enum.
				return (int)DataManager.Instance.RdtConfig.GetValue(null,BackupManager.rdtBackupMaxCount,typeof(int),3);
			}
		}

    /// <summary>
    /// Returns backup mode.
    /// </summary>
    /// <returns>Backup mode.</returns>
		public static BackupMode BackupMode
		{
      get
      {
        return (BackupMode)(int)DataManager.Instance.RdtConfig.GetValue(null,BackupManager.rdtBackupMode,typeof(int),0);
      }
		}
    
    /// <summary>
    /// Returns BackupScope
    /// </summary>
    /// <returns>BackupScope</returns>
		public static BackupScope BackupScope
		{
      get
      {
        return (BackupScope)(int)DataManager.Instance.RdtConfig.GetValue(null,BackupManager.rdtBackupScope,typeof(int),0);
      }
		}

		#endregion

		#endregion

		#region Public methods

    /// <summary>
    /// Creates a new backup of all routes.
    /// Path to the backup directory and the maximum number of backups files taken from RDT.
    /// </summary>
    public static void CreateBackup()
    {
			// Returns without any backup when the data is large and the user declines.
			if(!CheckMagnitude())
				return;

			SelmeVia.UIUtils.PleaseWaitShow(null,rsCreatingBackup,true);

      try
      {
				string iBackupDir = BackupDir;

				Directory.CreateDirectory(iBackupDir);
				DirectoryInfo iDi  = new DirectoryInfo(BackupDir);
        FileInfo[] iBackupFiles = iDi.GetFiles("*."+ext_backup);
        int iBackupMaxCount = BackupMaxCount;

				// Keeps the newest max-1 files so the new one brings the total to max. Example:
				// max 3 and five files sorted newest first deletes indices 2 to 4, leaving two
				// plus the new one. A max of 0 or less makes Math.Max start at 0, deleting every
				// file.
				if(iBackupFiles.Length >= iBackupMaxCount)
        {
					Array.Sort(iBackupFiles,new FileCreationTimeComparer());
					for(int i = Math.Max(iBackupMaxCount - 1, 0); i < iBackupFiles.Length; i++)
						File.Delete(iBackupFiles[i].FullName);
				}
				// The yyyyMMddHHmmss timestamp makes file names sort in time order.
				string iFileName = iBackupDir + DateTime.Now.ToString("yyyyMMddHHmmss.") + ext_backup;

        ArrayList iRouteNames = new ArrayList();
        DataManager.Instance.GetRouteNames(iRouteNames);

				NetworkFile iNetFile = new NetworkFile();
        iNetFile.Progress += new NetworkFileProgressProc(Progress);
				// Builds a new archive from every route name DataManager returns.
				iNetFile.Create(iFileName,(string[])iRouteNames.ToArray(typeof(string)),NetworkFileType.Backup,false);
        SelmeVia.UIUtils.PleaseWaitHide();
      }
			catch(ZipFileException ex)
			{
        SelmeVia.UIUtils.PleaseWaitHide();
				SelmeVia.UIUtils.ErrorBox(ex.Message);
			}
			catch(IOException ex)
			{
        SelmeVia.UIUtils.PleaseWaitHide();
				SelmeVia.UIUtils.ErrorBox(ex.Message);
			}
    }

		/// <summary>
		/// Adds one route to a backup: when .dbk files exist, NetworkFile.Add gets the file at
		/// index 0, the new file name and the route; with none, it falls back to a full backup of
		/// all routes.
		/// </summary>
		public static void CreateBackup(string aRouteName)
		{
			if(!CheckMagnitude())
				return;

			SelmeVia.UIUtils.PleaseWaitShow(null, rsCreatingBackup, true);
      
			try
      {
				string iBackupDir = BackupDir;
				Directory.CreateDirectory(iBackupDir);
				DirectoryInfo iDi  = new DirectoryInfo(BackupDir);
        FileInfo[] iBackupFiles = iDi.GetFiles("*."+ext_backup);
        int iBackupMaxCount = BackupMaxCount;

				// Pruning needs at least two files, and the i > 0 guard never deletes index 0, the
				// newest after sorting, which is the source for Add; with max 1 or less the loop
				// starts at 0 or -1 and the guard skips those.
				if(iBackupFiles.Length >= iBackupMaxCount && iBackupFiles.Length > 1)
        {
					Array.Sort(iBackupFiles,new FileCreationTimeComparer());
					for(int i = (iBackupMaxCount - 1); i < iBackupFiles.Length; i++)
					{
						if(i > 0)
							File.Delete(iBackupFiles[i].FullName);
					}
				}
				string iFileName = iBackupDir + DateTime.Now.ToString("yyyyMMddHHmmss.") + ext_backup;

				NetworkFile iNetFile = new NetworkFile();
        iNetFile.Progress += new NetworkFileProgressProc(Progress);
				// Index 0 is the newest only when the sort above ran; otherwise it is the first
				// entry GetFiles returned.
				if(iBackupFiles.Length > 0)
				{
					iNetFile.Add(iBackupFiles[0].FullName,iFileName,aRouteName,NetworkFileType.Backup);
					// With a limit of one, the source file is removed after Add returns, so one
					// backup remains.
					if(iBackupMaxCount == 1)
						File.Delete(iBackupFiles[0].FullName);
				}
				else
				{
					ArrayList iRouteNames = new ArrayList();
					DataManager.Instance.GetRouteNames(iRouteNames);
					iNetFile.Create(iFileName,(string[])iRouteNames.ToArray(typeof(string)),NetworkFileType.Backup,false);
				}
        SelmeVia.UIUtils.PleaseWaitHide();
      }
			catch(ZipFileException ex)
			{
        SelmeVia.UIUtils.PleaseWaitHide();
				SelmeVia.UIUtils.ErrorBox(ex.Message);
			}
			catch(IOException ex)
			{
        SelmeVia.UIUtils.PleaseWaitHide();
				SelmeVia.UIUtils.ErrorBox(ex.Message);
			}
		}

		/// <summary>
		/// Returns true when the data is within the limit or the user answers Yes; the dialog
		/// defaults to No.
		/// </summary>
		private static bool CheckMagnitude()
		{
			if(GetDataSize() > co_LargeDataLimit)
			{
				if(SelmeVia.UIUtils.YesNoBox(rsDatabaseTooLarge,DialogResult.No) == DialogResult.No)
					return false;
			}
			return true;
		}

		/// <summary>
		/// Sums file sizes one level deep in each route subdirectory of RoutesDirPath and returns
		/// as soon as the total passes co_LargeDataLimit, so the result is exact only up to the
		/// limit.
		/// </summary>
		private static int GetDataSize()
		{
			int iResult = 0;
			DirectoryInfo iDirInfo = new DirectoryInfo(DataManager.Instance.RoutesDirPath);
			foreach(DirectoryInfo iRouteInfo in iDirInfo.GetDirectories())
			{
				foreach(FileInfo iFileInfo in iRouteInfo.GetFiles())
				{
					iResult += (int)iFileInfo.Length;
					if(iResult > co_LargeDataLimit)
						return iResult;
				}
			}
			return iResult;
		}

		/// <summary>
		/// Backs up a single route into its own file and skips the size check; pruning still counts
		/// every .dbk file in the directory, full backups included.
		/// </summary>
		public static void CreateBackupRoute(string aRouteName)
		{
			SelmeVia.UIUtils.PleaseWaitShow(null, rsCreatingBackup, true);
      
			try
      {
				string iBackupDir = BackupDir;
				Directory.CreateDirectory(iBackupDir);
				DirectoryInfo iDi  = new DirectoryInfo(BackupDir);
				FileInfo[] iBackupFiles = iDi.GetFiles("*."+ext_backup);
				int iBackupMaxCount = BackupMaxCount;

				if(iBackupFiles.Length >= iBackupMaxCount && iBackupFiles.Length > 1)
				{
					Array.Sort(iBackupFiles,new FileCreationTimeComparer());
					for(int i = (iBackupMaxCount - 1); i < iBackupFiles.Length; i++)
					{
						if(i > 0)
							File.Delete(iBackupFiles[i].FullName);
					}
				}
				// The route name prefixes the timestamp, e.g. a route named North gives North_
				// followed by the timestamp and .dbk.
				string iFileName = iBackupDir + aRouteName + '_' + DateTime.Now.ToString("yyyyMMddHHmmss.") + ext_backup;

				NetworkFile iNetFile = new NetworkFile();
				iNetFile.Progress += new NetworkFileProgressProc(Progress);
				iNetFile.Create(iFileName,new string[] { aRouteName },NetworkFileType.Backup,false);
				SelmeVia.UIUtils.PleaseWaitHide();
			}
			catch(ZipFileException ex)
			{
				SelmeVia.UIUtils.PleaseWaitHide();
				SelmeVia.UIUtils.ErrorBox(ex.Message);
			}
			catch(IOException ex)
			{
				SelmeVia.UIUtils.PleaseWaitHide();
				SelmeVia.UIUtils.ErrorBox(ex.Message);
			}
		}
    
		/// <summary>
    /// Restore data from backup file
    /// </summary>
    /// <param name="aFileName"> File containing backup</param>
    /// <param name="aRouteNames"> Array of the routes, in which data should be restored</param>
    public static void Restore(string aFileName, string[] aRouteNames, RoutesUpdateMode aUpdateMode)
    {
      SelmeVia.UIUtils.PleaseWaitShow(null,true);

      try
      {
        NetworkFile iNetFile = new NetworkFile();
        iNetFile.Progress += new NetworkFileProgressProc(Progress);
        // Loads the archive into the listed routes with aUpdateMode; unlike creation, zlib stream
        // errors from damaged data are also caught below.
        iNetFile.Load(aFileName,aRouteNames, aUpdateMode);
        SelmeVia.UIUtils.PleaseWaitHide();
      }
			catch(ZipFileException ex)
			{
				SelmeVia.UIUtils.PleaseWaitHide();
				SelmeVia.UIUtils.ErrorBox(ex.Message);

			}
			catch(C1.C1Zip.ZLib.ZStreamException ex)
			{
				SelmeVia.UIUtils.PleaseWaitHide();
				SelmeVia.UIUtils.ErrorBox(ex.Message);
			}
			catch(IOException ex)
			{
				SelmeVia.UIUtils.PleaseWaitHide();
				SelmeVia.UIUtils.ErrorBox(ex.Message);
			}
    }

    /// <summary>
    /// The file name argument is ignored; only the value and maximum reach the dialog.
    /// </summary>
    private static void Progress(string aFileName, int aValue, int aMax)
			{
				SelmeVia.UIUtils.PleaseWaitProgress(aValue,aMax);
			}
		#endregion

    #region Help Classes
		/// <summary>
		/// Orders FileInfo entries by creation time descending, so index 0 after sorting is the
		/// newest file; equal times compare as 0.
		/// </summary>
		private class FileCreationTimeComparer : IComparer
		{
			#region IComparer Members

			int IComparer.Compare(object x, object y)
			{
				DateTime iDateX = ((FileInfo)x).CreationTime;
				DateTime iDateY = ((FileInfo)y).CreationTime;
				if(iDateX < iDateY)
					return 1;
				if(iDateX > iDateY)
					return -1;
				return 0;
			}

			#endregion
		}
    #endregion
  }
}
