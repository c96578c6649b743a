/*
 * Network (exchange) file: a zip of the route data, "routes/route.tx2" with the rows of the routes
 * it holds and "routes/routeNNN/*" with the files of each route's folder. The archive comment holds
 * key=value lines: knType (NetworkFileType as a number) and knProcessed (0/1, set to 1 once the
 * file is read in). Backups are network files of type Backup.
 */
using System;
using System.Collections;
using System.IO;

using C1.C1Zip;
using SelmeVia;

namespace melroza
{
	public class NetworkFile
	{
		#region Constants

		public const string ExtNetworkFile = ".r2f";
		public const string knType = "Type";
		public const string knProcessed = "Processed";
		/// <summary>Names of the types 1 to 3 (NetworkFileType), shown in the file description.</summary>
		public static readonly string[] TypeTbl = new string[] { "PC to handheld", "Handheld to PC", "Backup" };

		/// <summary>Mail settings offered while none is configured.</summary>
		public const string defSMTPServer = "smtp.example.com";
		public const string defPOP3Server = "pop3.example.com";
		public const string defEMailUserName = "handheld";
		public const string defEMailPassword = "";
		public const string defReturnEMailAddress = "handheld@example.com";
		public const string defDestEMailAddress = "office@example.com";

		private const string knRoutesDir = "routes";
		private static string RoutesEntry { get { return knRoutesDir + '/' + DataManager.RouteFileName; } }

		static string rsNotANetworkFile
		{ get { return Resources.DiNetworkFileOpen_NotANetworkFile; } }

		#endregion

		/// <summary>
		/// Folder of the network files: rdt networkFileDir, else the data folder.
		/// </summary>
		public static string NetworkFileDir
		{
			get
			{
				string lDir = (string)DataManager.Instance.RdtConfig.GetValue(null, DataManager.rdtNetworkFileDir, typeof(string), "");
				if (lDir == null || lDir == "")
					lDir = DataManager.Instance.DataDirPath;
				return lDir;
			}
		}

		/// <summary>
		/// Called for every file put into or taken out of the network file.
		/// </summary>
		public event NetworkFileProgressProc Progress;

		private int _Position;
		private int _Max;

		private void DoProgress(string aFileName)
		{
			_Position++;
			if (Progress != null)
				Progress(aFileName, _Position, _Max);
		}

		#region Create / Add

		/// <summary>
		/// Writes the routes named in aRouteNames (rows of route.tx2 and their folders) into a new
		/// network file aFileName; an existing file is replaced.
		/// </summary>
		public void Create(string aFileName, string[] aRouteNames, NetworkFileType aType, bool aProcessed)
		{
			ArrayList lRoutes = new ArrayList();
			foreach (object[] lRoute in ReadRoutes(DataManager.Instance.RouteFilePath))
			{
				if (IndexOfName(aRouteNames, (string)lRoute[DataManager.i_rtsNAME]) != -1)
					lRoutes.Add(lRoute);
			}
			string lDir = Path.GetDirectoryName(aFileName);
			if (lDir != null && lDir != "")
				Directory.CreateDirectory(lDir);

			C1ZipFile lZip = new C1ZipFile(aFileName, true);
			try
			{
				_Position = 0;
				_Max = 1;
				foreach (object[] lRoute in lRoutes)
					_Max += RouteFiles((short)lRoute[DataManager.i_rtsROUTEID]).Length;
				foreach (object[] lRoute in lRoutes)
				{
					short lID = (short)lRoute[DataManager.i_rtsROUTEID];
					AddRouteFiles(lZip, lID, lID);
				}
				AddRouteTable(lZip, lRoutes);
				lZip.Comment = knType + '=' + ((int)aType).ToString() + "\r\n" + knProcessed + '=' + (aProcessed ? "1" : "0") + "\r\n";
			}
			finally
			{
				lZip.Close();
			}
		}

		/// <summary>
		/// Copies the network file aSourceFile to aDestFile and puts the current data of the route
		/// aRouteName into the copy in place of the route's data there.
		/// </summary>
		public void Add(string aSourceFile, string aDestFile, string aRouteName, NetworkFileType aType)
		{
			File.Copy(aSourceFile, aDestFile, true);
			C1ZipFile lZip = new C1ZipFile(aDestFile, false);
			try
			{
				ArrayList lRoutes = ExtractRouteTable(lZip);
				short lZipID = -1;
				short lMaxID = 0;
				for (int i = lRoutes.Count - 1; i >= 0; i--)
				{
					object[] lRoute = (object[])lRoutes[i];
					short lID = (short)lRoute[DataManager.i_rtsROUTEID];
					if (lID > lMaxID)
						lMaxID = lID;
					if (string.Compare((string)lRoute[DataManager.i_rtsNAME], aRouteName, true) == 0)
					{
						lZipID = lID;
						lRoutes.RemoveAt(i);
					}
				}
				if (lZipID != -1)
				{	// Remove the old files of the route.
					string lPrefix = RouteDirEntry(lZipID);
					for (int i = lZip.Entries.Count - 1; i >= 0; i--)
					{
						if (lZip.Entries[i].FileName.StartsWith(lPrefix, StringComparison.OrdinalIgnoreCase))
							lZip.Entries.Remove(i);
					}
				}
				else
					lZipID = (short)(lMaxID + 1);

				object[] lCurrent = FindRoute(ReadRoutes(DataManager.Instance.RouteFilePath), aRouteName);
				_Position = 0;
				_Max = 1;
				if (lCurrent != null)
				{
					short lID = (short)lCurrent[DataManager.i_rtsROUTEID];
					_Max += RouteFiles(lID).Length;
					AddRouteFiles(lZip, lID, lZipID);
					lCurrent[DataManager.i_rtsROUTEID] = lZipID;
					lRoutes.Add(lCurrent);
				}
				AddRouteTable(lZip, lRoutes);
				lZip.Comment = SetCommentValue(SetCommentValue(lZip.Comment, knType, ((int)aType).ToString()), knProcessed, "0");
			}
			finally
			{
				lZip.Close();
			}
		}

		private static string[] RouteFiles(short aRouteID)
		{
			string lDir = DataManager.Instance.GetRouteDirPath(aRouteID);
			if (!Directory.Exists(lDir))
				return new string[0];
			return Directory.GetFiles(lDir);
		}

		private static string RouteDirEntry(short aRouteID)
		{
			return knRoutesDir + '/' + DataManager.Instance.GetRouteDirName(aRouteID) + '/';
		}

		/// <summary>
		/// Adds the files of the route folder aRouteID as the folder of route aZipID in the zip.
		/// </summary>
		private void AddRouteFiles(C1ZipFile aZip, short aRouteID, short aZipID)
		{
			foreach (string lFile in RouteFiles(aRouteID))
			{
				aZip.Entries.Add(lFile, RouteDirEntry(aZipID) + Path.GetFileName(lFile));
				DoProgress(lFile);
			}
		}

		private void AddRouteTable(C1ZipFile aZip, ArrayList aRoutes)
		{
			string lTempFileName = Path.GetTempFileName();
			try
			{
				TextFile2 lTable = DataManager.Create_route();
				lTable.FileName = lTempFileName;
				foreach (object[] lRoute in aRoutes)
					lTable.WriteLine(-1, lRoute);
				aZip.Entries.Add(lTempFileName, RoutesEntry);
				DoProgress(RoutesEntry);
			}
			finally
			{
				File.Delete(lTempFileName);
			}
		}

		#endregion

		#region Load

		/// <summary>
		/// Reads the routes named in aRouteNames from the network file aFileName into the data
		/// folder and marks the file processed. ReplaceAllRoutes first deletes every route;
		/// ReplaceExistingRoutes replaces a route of the same name; UpdateExistingRoutes adds to a
		/// route of the same name the sites (by SITEID) it does not have yet, with their readings.
		/// </summary>
		public void Load(string aFileName, string[] aRouteNames, RoutesUpdateMode aUpdateMode)
		{
			DataManager lDM = DataManager.Instance;
			C1ZipFile lZip = new C1ZipFile(aFileName, false);
			try
			{
				ArrayList lRoutes = ExtractRouteTable(lZip);
				if (aUpdateMode == RoutesUpdateMode.ReplaceAllRoutes)
				{
					foreach (object[] lRoute in ReadRoutes(lDM.RouteFilePath))
						lDM.DeleteRoute((short)lRoute[DataManager.i_rtsROUTEID]);
				}
				_Position = 0;
				_Max = lZip.Entries.Count;
				foreach (object[] lRoute in lRoutes)
				{
					string lName = (string)lRoute[DataManager.i_rtsNAME];
					if (IndexOfName(aRouteNames, lName) == -1)
						continue;
					short lZipID = (short)lRoute[DataManager.i_rtsROUTEID];
					ArrayList lExisting = ReadRoutes(lDM.RouteFilePath);
					object[] lOld = FindRoute(lExisting, lName);
					short lID;
					if (lOld != null)
					{
						lID = (short)lOld[DataManager.i_rtsROUTEID];
						if (aUpdateMode == RoutesUpdateMode.UpdateExistingRoutes)
						{
							UpdateRoute(lZip, lZipID, lOld);
							continue;
						}
						lDM.DeleteRoute(lID);
					}
					else
					{
						lID = 0;
						foreach (object[] lOther in lExisting)
						{
							if ((short)lOther[DataManager.i_rtsROUTEID] >= lID)
								lID = (short)((short)lOther[DataManager.i_rtsROUTEID] + 1);
						}
					}
					string lDir = lDM.GetRouteDirPath(lID);
					Directory.CreateDirectory(lDir);
					ExtractRouteFiles(lZip, lZipID, lDir, false);
					lRoute[DataManager.i_rtsROUTEID] = lID;
					lDM.StoreRoute(lRoute, -1);
				}
				lZip.Comment = SetCommentValue(lZip.Comment, knProcessed, "1");
			}
			finally
			{
				lZip.Close();
			}
		}

		/// <summary>
		/// Extracts the files of route aZipID to aDir; with aOnlyNew set the route tables and files
		/// already in aDir are skipped.
		/// </summary>
		private void ExtractRouteFiles(C1ZipFile aZip, short aZipID, string aDir, bool aOnlyNew)
		{
			string lPrefix = RouteDirEntry(aZipID);
			for (int i = 0; i < aZip.Entries.Count; i++)
			{
				string lEntry = aZip.Entries[i].FileName;
				if (!lEntry.StartsWith(lPrefix, StringComparison.OrdinalIgnoreCase))
					continue;
				string lFile = Path.Combine(aDir, lEntry.Substring(lPrefix.Length));
				if (aOnlyNew && (File.Exists(lFile) || IsRouteTable(lFile)))
					continue;
				aZip.Entries.Extract(i, lFile);
				DoProgress(lFile);
			}
		}

		private static bool IsRouteTable(string aFileName)
		{
			string lName = Path.GetFileName(aFileName);
			return string.Compare(lName, DataManager.ReadingFileName, true) == 0
				|| string.Compare(lName, DataManager.SiteFileName, true) == 0;
		}

		/// <summary>
		/// Adds the sites of route aZipID in the zip that the route aRoute lacks (by SITEID) with
		/// their readings and files; the route's counts grow by what was added.
		/// </summary>
		private void UpdateRoute(C1ZipFile aZip, short aZipID, object[] aRoute)
		{
			DataManager lDM = DataManager.Instance;
			short lID = (short)aRoute[DataManager.i_rtsROUTEID];
			string lDir = lDM.GetRouteDirPath(lID);
			Directory.CreateDirectory(lDir);
			string lPrefix = RouteDirEntry(aZipID);
			string lSiteTemp = Path.GetTempFileName();
			string lReadingTemp = Path.GetTempFileName();
			try
			{
				int lIdx = aZip.Entries.IndexOf(lPrefix + DataManager.SiteFileName);
				if (lIdx == -1)
					return;
				aZip.Entries.Extract(lIdx, lSiteTemp);
				lIdx = aZip.Entries.IndexOf(lPrefix + DataManager.ReadingFileName);
				if (lIdx != -1)
					aZip.Entries.Extract(lIdx, lReadingTemp);

				TextFile1 lSites = DataManager.Create_site(DataManager.i_steSITEID);
				lSites.FileName = lDir + DataManager.SiteFileName;
				TextFile2 lReadings = DataManager.Create_reading();
				lReadings.FileName = lDir + DataManager.ReadingFileName;
				TextFile2 lNewReadings = DataManager.Create_reading();
				lNewReadings.FileName = lReadingTemp;
				int lNextID = 0;
				if (File.Exists(lSites.FileName))
				{
					object[] lValues = lSites.CreateValues();
					lSites.Open();
					try
					{
						while (lSites.ReadNextLine(lValues))
						{
							if ((int)lValues[DataManager.i_steID] >= lNextID)
								lNextID = (int)lValues[DataManager.i_steID] + 1;
						}
					}
					finally
					{
						lSites.Close();
					}
				}

				TextFile1 lNewSites = DataManager.Create_site(0);
				lNewSites.FileName = lSiteTemp;
				object[] lSite = lNewSites.CreateValues();
				object[] lReading = lNewReadings.CreateValues();
				ArrayList lAdd = new ArrayList();
				lNewSites.Open();
				try
				{
					while (lNewSites.ReadNextLine(lSite))
					{
						if (lSite[DataManager.i_steSITEID] != null && lSites.FindLine(lSite[DataManager.i_steSITEID]) == -1)
							lAdd.Add(lSite.Clone());
					}
				}
				finally
				{
					lNewSites.Close();
				}
				int lDone = 0;
				foreach (object[] lValues in lAdd)
				{
					int lOldID = (int)lValues[DataManager.i_steID];
					lValues[DataManager.i_steID] = lNextID;
					lSites.WriteLine(lValues);
					int lRow = lNewReadings.FindLine(lOldID);
					if (lRow != -1)
					{
						lNewReadings.ReadLine(lRow, lReading);
						lReading[DataManager.i_rdtID] = lNextID;
						lReadings.WriteLine(-1, lReading);
						lDone++;
					}
					lNextID++;
				}
				ExtractRouteFiles(aZip, aZipID, lDir, true);
				aRoute[DataManager.i_rtsDONE] = (short)((short)aRoute[DataManager.i_rtsDONE] + lDone);
				aRoute[DataManager.i_rtsTOTAL] = (short)((short)aRoute[DataManager.i_rtsTOTAL] + lAdd.Count);
				lDM.StoreRoute(aRoute, -1);
			}
			finally
			{
				File.Delete(lSiteTemp);
				File.Delete(lReadingTemp);
			}
		}

		#endregion

		#region Helpers

		/// <summary>
		/// The rows of the route table in the zip; a zip without one is no network file.
		/// </summary>
		private static ArrayList ExtractRouteTable(C1ZipFile aZip)
		{
			int lIdx = aZip.Entries.IndexOf(RoutesEntry);
			if (lIdx == -1)
				throw new IOException(rsNotANetworkFile);
			string lTempFileName = Path.GetTempFileName();
			try
			{
				aZip.Entries.Extract(lIdx, lTempFileName);
				return ReadRoutes(lTempFileName);
			}
			finally
			{
				File.Delete(lTempFileName);
			}
		}

		private static ArrayList ReadRoutes(string aFileName)
		{
			ArrayList lResult = new ArrayList();
			DataManager.Instance.LoadRoutes(aFileName, delegate(object[] aRoute) { lResult.Add(aRoute.Clone()); });
			return lResult;
		}

		private static object[] FindRoute(ArrayList aRoutes, string aName)
		{
			foreach (object[] lRoute in aRoutes)
			{
				if (string.Compare((string)lRoute[DataManager.i_rtsNAME], aName, true) == 0)
					return lRoute;
			}
			return null;
		}

		private static int IndexOfName(string[] aNames, string aName)
		{
			for (int i = 0; i < aNames.Length; i++)
			{
				if (string.Compare(aNames[i], aName, true) == 0)
					return i;
			}
			return -1;
		}

		/// <summary>
		/// Sets the line aKey=aValue in the archive comment, keeping the other lines.
		/// </summary>
		private static string SetCommentValue(string aComment, string aKey, string aValue)
		{
			string lResult = "";
			bool lFound = false;
			foreach (string lLine in aComment.Split('\r', '\n'))
			{
				if (lLine == "")
					continue;
				if (lLine.StartsWith(aKey + '='))
				{
					lResult += aKey + '=' + aValue + "\r\n";
					lFound = true;
				}
				else
					lResult += lLine + "\r\n";
			}
			if (!lFound)
				lResult += aKey + '=' + aValue + "\r\n";
			return lResult;
		}

		#endregion
	}
}
