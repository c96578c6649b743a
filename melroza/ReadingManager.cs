/*
 * Base of the per-channel reading managers (ReadingManagerCollection holds one per channel). It
 * runs a channel's reading as a template: Connect (setup, DoConnect, initCom with the licence
 * check), the route reading of each meter through CreateReadingResult and the result's Read, the
 * result filled into DataManager's route tables, progress and termination, and Disconnect. The
 * off-route reading (ReadOffRoute) reads meters without a route and stores them in the channel's
 * off-route tables. Subclasses override the channel-specific steps.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Windows.Forms;
using SelmeVia;
using SelmeVia.Communication;
using SelmeVia.Protocols;

namespace melroza
{
	public abstract class ReadingManager
	{
		#region Static configuration

		public enum ChannelID
		{
			MBusID = 1
		}

		public enum LogDepthEnum
		{
			None = 0,
			ControlCommands = 1,
			RequestedData = 2,
			SpecialDetails = 3,
			Full = 4
		}

		/// <summary>
		/// Depth of the communication log (0 = no log), read from rdt.config by LoadRouteConfig and
		/// LoadOffRouteConfig.
		/// </summary>
		public static int LogDepth = 1;

		public const string COMLicenceIdent = "COM";

		public static string rsDefaultRoute { get { return Resources.ReadingManager_DefaultRoute; } }
		public static string rsDefaultPoint { get { return Resources.ReadingManager_DefaultPoint; } }
		public static string rsReadoutFailed { get { return Resources.ReadingManager_ReadoutFailed; } }
		public static string rsSiteID { get { return Resources.ReadingManager_SiteID; } }
		public static string rsNoMeter { get { return Resources.ReadingManager_NoMeter; } }

		public static ConfigurationFileXml rdtConfig
		{
			get { return DataManager.Instance.RdtConfig; }
		}

		// route reading state, set by FoRouteTable
		public static bool InRouteReadout;
		public static bool routeSingleReadout;
		public static bool repeatUntilDone;
		public static int routeMeterDone;
		public static int routeMeterCount;

		// callbacks into the route table, set by FoRouteTable
		public static GetConfigByAddress GetConfigByAddress;
		public static GetMeterSiteByAddress GetMeterSiteByAddress;
		public static GetMeterSite GetMeterSite;
		public static UpdateRouteProgress UpdateRouteProgress;
		public static UpdateReadingState BeforeReadout;
		public static UpdateReadingState AfterReadout;

		public static void LoadRouteConfig()
		{
			LogDepth = (int)rdtConfig.GetValue(DataManager.rdtRoute, DataManager.rdtCommLogDepth, typeof(int), 1);
			repeatUntilDone = (bool)rdtConfig.GetValue(DataManager.rdtRoute, DataManager.rdtRepeatUntilDone, typeof(bool), false);
		}

		public static void LoadOffRouteConfig()
		{
			LogDepth = (int)rdtConfig.GetValue(DataManager.rdtOffRoute, DataManager.rdtCommLogDepth, typeof(int), 1);
		}

		/// <summary>
		/// Deletes a reading of a route with its files, lowers the route's done count and clears
		/// the row in the route table.
		/// </summary>
		public static void DeleteRouteReading(short routeID, int id, UpdateRouteSite updateRouteSite, AddRoute addRoute)
		{
			DataManager dm = DataManager.Instance;
			if (dm.GetReadoutRow(true, routeID, id) == -1)
				return;
			dm.DeleteRouteReading(routeID, id);
			changeDoneCount(routeID, -1, addRoute);
			object[] rdt_values = DataManager.Create_rdt_values();
			rdt_values[DataManager.i_rdtID] = id;
			if (updateRouteSite != null)
				updateRouteSite(rdt_values);
		}

		private static void changeDoneCount(short routeID, int aChange, AddRoute addRoute)
		{
			DataManager dm = DataManager.Instance;
			object[] rts_values = DataManager.Create_rts_values();
			rts_values[DataManager.i_rtsROUTEID] = routeID;
			int row;
			dm.LoadRoute(rts_values, out row);
			if (row == -1)
				return;
			int done = (rts_values[DataManager.i_rtsDONE] == null ? 0 : (short)rts_values[DataManager.i_rtsDONE]) + aChange;
			rts_values[DataManager.i_rtsDONE] = (short)Math.Max(done, 0);
			dm.StoreRoute(rts_values, row);
			if (addRoute != null)
				addRoute(rts_values);
		}

		#endregion
		#region Fields

		protected ArrayList rdts = new ArrayList();
		protected string route;
		protected string point;
		protected bool update = true;
		protected bool terminated;
		protected string _OffRouteErrorMessage;

		private StringBuilder _Log = new StringBuilder();
		private bool _LicenseRequired;
		private int _ProgressReports;

		protected DataManager dataManager
		{
			get { return DataManager.Instance; }
		}

		protected Communicator com
		{
			get { return DataManager.Instance.Com; }
		}

		#endregion
		#region Log & state

		public string Log
		{
			get { lock (_Log) return _Log.ToString(); }
			set
			{
				lock (_Log)
				{
					_Log.Length = 0;
					if (value != null)
						_Log.Append(value);
				}
			}
		}

		public int LogLength
		{
			get { lock (_Log) return _Log.Length; }
		}

		public void LogWrite(string aMessage)
		{
			if (LogDepth > 0)
				lock (_Log)
					_Log.Append(aMessage + "\r\n");
		}

		public void ClearTerminated()
		{
			terminated = false;
		}

		/// <summary>
		/// True after Connect was refused because the channel has no licence.
		/// </summary>
		public bool LicenseRequired
		{
			get { return _LicenseRequired; }
		}

		protected bool CheckChannelLicense(string ident)
		{
			_LicenseRequired = !LicenseInfo.IsLicensed(getChannelID());
			if (_LicenseRequired)
				LogWrite(Resources.FoMain_LicenseRequired + " (" + ident + ")");
			return !_LicenseRequired;
		}

		private bool testTerminate()
		{
			Application.DoEvents();
			return terminated;
		}

		private void cancelClick(Form aSender)
		{
			terminated = true;
		}

		protected void DoUpdateRouteProgress(int aReadCount, int aProcCount, RouteReadingError aError, string aMessage)
		{
			_ProgressReports++;
			if (UpdateRouteProgress != null)
				UpdateRouteProgress(aError, aMessage, aReadCount, aProcCount);
		}

		protected void DoBeforeReadout(SimpleRow aMeterSite)
		{
			if (BeforeReadout != null && aMeterSite != null)
				BeforeReadout(this, aMeterSite);
		}

		protected void DoAfterReadout(SimpleRow aMeterSite)
		{
			if (AfterReadout != null && aMeterSite != null)
				AfterReadout(this, aMeterSite);
		}

		#endregion
		#region Connection

		public bool Connect()
		{
			_LicenseRequired = false;
			ClearTerminated();
			setup();
			if (getProtocol() == null)
				return true;
			if (!DoConnect())
				return false;
			return initCom();
		}

		public void Disconnect()
		{
			try
			{
				if (getProtocol() != null && com != null && com.Connected)
				{
					BeforeDisconnect();
					com.Disconnect();
				}
			}
			finally
			{
				setdown();
			}
		}

		protected virtual Protocol getProtocol()
		{
			return null;
		}

		protected virtual Communicator GetCommunicator()
		{
			return DataManager.Instance.SerialCommunicator;
		}

		protected virtual void setup()
		{
			Communicator aCom = GetCommunicator();
			DataManager.Instance.Com = aCom;
			Protocol aProtocol = getProtocol();
			if (aProtocol != null)
				aProtocol.Com = aCom;
			aCom.OnShowProgress -= new ShowStrProc(LogWrite);
			aCom.OnShowProgress += new ShowStrProc(LogWrite);
			aCom.OnTestTerminate = new TestTerminateProc(testTerminate);
			FoProgress.CancelClick = new CancelHandler(cancelClick);
		}

		protected virtual void setdown()
		{
			Communicator aCom = com;
			if (aCom != null)
			{
				aCom.OnShowProgress -= new ShowStrProc(LogWrite);
				aCom.OnTestTerminate = null;
			}
		}

		protected virtual bool DoConnect()
		{
			try
			{
				com.Connect();
				return !terminated;
			}
			catch (Exception ex)
			{
				LogWrite(ex.Message);
				UIUtils.ErrorBox(ex.Message);
				return false;
			}
		}

		protected virtual void BeforeDisconnect()
		{
		}

		protected virtual bool initCom()
		{
			return true;
		}

		#endregion
		#region Channel steps

		protected abstract short getChannelID();
		public abstract short GetMeterTypeFromConfig(string configStr);
		public abstract ReadingResult CreateReadingResult();

		protected virtual void loadChannelOffRouteConfig()
		{
			LoadOffRouteConfig();
		}

		protected virtual void loadChannelRouteConfig()
		{
		}

		protected virtual void storeOffRouteConfig()
		{
		}

		protected virtual void storeLastRoute()
		{
		}

		protected virtual void getOffRoute()
		{
			rdts.Clear();
		}

		protected virtual bool getNewMeterConfig(ReadingResult rdt)
		{
			return true;
		}

		protected virtual void SetupMeterList(int[] rowIDs)
		{
		}

		protected virtual void setupRouteReading(int id, ReadingResult rdt, string configStr, string meterID, string fabNo)
		{
		}

		/// <summary>
		/// False when one readout gave the values of several meters; ReadRoute then takes them
		/// one by one through GetNextReadMeterAddress and FillResult.
		/// </summary>
		protected virtual bool SingleReadoutResult()
		{
			return true;
		}

		protected virtual string GetNextReadMeterAddress()
		{
			return null;
		}

		protected virtual void FillResult(string address, ReadingResult aResult)
		{
			aResult.FillResult(address);
		}

		/// <summary>
		/// Called by the subclasses after they stored the channel's off-route settings.
		/// </summary>
		public virtual bool UpdateOffRouteConfig(bool beforeReading, string selectedConfig)
		{
			storeOffRouteConfig();
			return true;
		}

		public virtual void UpdateRouteConfig()
		{
		}

		public virtual bool UpdateConnectionConfig(bool offRoute)
		{
			return false;
		}

		public virtual bool ConfigMeter(ref string configStr)
		{
			return false;
		}

		public virtual string GetConfigDescription(string configStr)
		{
			return configStr;
		}

		public virtual bool IsThatConfig(ConfigStr aConfigStr, string address, object detail)
		{
			return false;
		}

		#endregion
		#region Route reading

		/// <summary>
		/// Reads the route meters ids one after the other and stores each result into the route's
		/// reading table. Returns false when the reading was terminated.
		/// </summary>
		public bool ReadRoute(int[] ids, PrepareRouteSite prepareRoute, UpdateRouteSite updateRouteSite, AddRoute addRoute)
		{
			loadChannelRouteConfig();
			SetupMeterList(ids);
			ArrayList done = new ArrayList();
			for (int i = 0; i < ids.Length && !terminated; i++)
			{
				if (done.Contains(ids[i]))
					continue;
				string configStr, meterID;
				PlausibilityCheck plausCheck;
				prepareRoute(ids[i], out configStr, out meterID, out plausCheck);
				ReadingResult rdt = CreateReadingResult();
				rdt.Row = dataManager.LoadRouteReadout(ids[i], rdt.Record);
				bool ok;
				string errorMsg = null;
				RouteReadingError error = RouteReadingError.None;
				int reports = _ProgressReports;
				int logStart = LogLength;
				try
				{
					setupRouteReading(ids[i], rdt, configStr, meterID, plausCheck == null ? null : plausCheck.LastFabNo);
					ok = rdt.Read();
					if (ok && getChannelID() == Channel.Manual)
					{
						ok = enterReading(rdt, plausCheck);
						if (!ok)
							terminated = true;
					}
					else if (!ok)
					{
						error = RouteReadingError.Protocol;
						errorMsg = rdt.ErrorMsg;
					}
				}
				catch (ComException ex)
				{
					ok = false;
					error = RouteReadingError.Com;
					errorMsg = ex.Message;
				}
				catch (Exception ex)
				{
					ok = false;
					error = RouteReadingError.Protocol;
					errorMsg = ex.Message;
				}
				if (errorMsg != null)
					LogWrite(rsReadoutFailed + ": " + errorMsg);
				int readCount = 0, procCount = 1;
				done.Add(ids[i]);
				if (ok)
				{
					if (SingleReadoutResult())
					{
						storeRouteReading(ids[i], rdt, updateRouteSite, addRoute);
						readCount = 1;
					}
					else
					{
						string address;
						while ((address = GetNextReadMeterAddress()) != null)
						{
							SimpleRow site = GetMeterSiteByAddress == null ? null : GetMeterSiteByAddress(this, address, null);
							if (site == null)
								continue;
							int id = (int)site[0];
							ReadingResult res = CreateReadingResult();
							res.Row = dataManager.LoadRouteReadout(id, res.Record);
							FillResult(address, res);
							res.Log = Log.Substring(logStart);
							storeRouteReading(id, res, updateRouteSite, addRoute);
							readCount++;
						}
						// the readout covered the whole list: a meter it did not give is done too
						foreach (int id in ids)
							if (!done.Contains(id))
							{
								done.Add(id);
								procCount++;
							}
					}
				}
				// a manager that reports the progress of its meters itself is not counted twice
				if (_ProgressReports == reports)
					DoUpdateRouteProgress(readCount, procCount, error, errorMsg);
			}
			return !terminated;
		}

		/// <summary>
		/// Stores a result into the current route's reading table with its readout, event and log
		/// files; a reading new to the route raises the route's done count.
		/// </summary>
		private void storeRouteReading(int id, ReadingResult rdt, UpdateRouteSite updateRouteSite, AddRoute addRoute)
		{
			object[] rdt_values = rdt.Record;
			bool isNew = rdt.Row == -1;
			deleteReadingFiles(rdt_values);
			rdt.FillReadout(rdt_values);
			rdt_values[DataManager.i_rdtID] = id;
			rdt_values[DataManager.i_rdtMANUAL] = getChannelID() == Channel.Manual;
			storeReadingFiles(rdt, true);
			dataManager.StoreRouteReadout(rdt_values);
			if (isNew)
				changeDoneCount(dataManager.RouteID, 1, addRoute);
			if (updateRouteSite != null)
				updateRouteSite(rdt_values);
		}

		private void deleteReadingFiles(object[] rdt_values)
		{
			string template = (string)rdt_values[DataManager.i_rdtTEMPLATE];
			if (template == null || template == "")
				return;
			File.Delete(dataManager.GetReadoutFilePath(template, true));
			File.Delete(dataManager.GetEventsFilePath(template, true));
			File.Delete(dataManager.GetLogFilePath(template, true));
		}

		private void storeReadingFiles(ReadingResult rdt, bool aRoute)
		{
			object[] rdt_values = rdt.Record;
			string template = dataManager.CreateFileNameTemplate();
			MeterEventType eventType;
			rdt_values[DataManager.i_rdtTEMPLATE] = template;
			rdt_values[DataManager.i_rdtREADOUT] = rdt.StoreReadoutDetails(template, aRoute);
			rdt_values[DataManager.i_rdtEVENT] = rdt.StoreReadoutEvents(template, aRoute, out eventType);
			rdt_values[DataManager.i_rdtLOG] = dataManager.StoreLog(template, aRoute, rdt.Log);
			rdt_values[DataManager.i_rdtSTATUS] = DataManager.GetStatus(rdt_values, eventType);
		}

		/// <summary>
		/// Asks for the value of a manually read meter (DiRouteReadManual) and puts it into rdt.
		/// </summary>
		private bool enterReading(ReadingResult rdt, PlausibilityCheck plausCheck)
		{
			DiRouteReadManual.Params p = new DiRouteReadManual.Params();
			p.Default();
			p.PlausCheck = plausCheck == null ? new PlausibilityCheck() : plausCheck;
			p.Manual = true;
			p.Update = false;
			p.MeterType = rdt.Type;
			p.MeterId = p.PlausCheck.LastMeterID;
			p.FabNo = p.PlausCheck.LastFabNo;
			p.Comment = rdt.Comment;
			if (!DiRouteReadManual.Execute(ref p))
				return false;
			rdt.Value = p.IsValue ? p.Value : double.NaN;
			rdt.ValueUnit = p.Unit;
			rdt.MeterID = p.MeterId;
			rdt.FabNo = p.FabNo;
			rdt.Comment = p.Comment;
			return true;
		}

		/// <summary>
		/// Edits (or enters) the reading of a route meter by hand and stores it.
		/// </summary>
		public void EditRoute(short routeID, int id, PlausibilityCheck plausCheck, UpdateRouteSite updateRouteSite, AddRoute addRoute)
		{
			object[] rdt_values = DataManager.Create_rdt_values();
			int row = dataManager.LoadRouteReadout(id, rdt_values);
			string template = (string)rdt_values[DataManager.i_rdtTEMPLATE];
			DiRouteReadManual.Params p = new DiRouteReadManual.Params();
			p.Default();
			p.PlausCheck = plausCheck == null ? new PlausibilityCheck() : plausCheck;
			p.Update = row != -1;
			p.IsValue = rdt_values[DataManager.i_rdtVALUE] != null;
			p.Manual = !p.IsValue || (rdt_values[DataManager.i_rdtMANUAL] != null && (bool)rdt_values[DataManager.i_rdtMANUAL]);
			if (p.IsValue)
				p.Value = (double)rdt_values[DataManager.i_rdtVALUE];
			if (rdt_values[DataManager.i_rdtUNIT] != null)
				p.Unit = (string)rdt_values[DataManager.i_rdtUNIT];
			p.MeterType = rdt_values[DataManager.i_rdtMTRCNF] == null ? p.PlausCheck.LastType : GetMeterTypeFromConfig((string)rdt_values[DataManager.i_rdtMTRCNF]);
			p.MeterId = row != -1 ? (string)rdt_values[DataManager.i_rdtMTRID] : p.PlausCheck.LastMeterID;
			p.FabNo = row != -1 ? (string)rdt_values[DataManager.i_rdtFABNO] : p.PlausCheck.LastFabNo;
			if (template != null && template != "")
				p.Comment = dataManager.LoadComment(template, true);
			if (!DiRouteReadManual.Execute(ref p))
				return;

			rdt_values[DataManager.i_rdtID] = id;
			rdt_values[DataManager.i_rdtVALUE] = p.IsValue ? (object)p.Value : null;
			rdt_values[DataManager.i_rdtUNIT] = p.Unit;
			rdt_values[DataManager.i_rdtMTRID] = p.MeterId;
			rdt_values[DataManager.i_rdtFABNO] = p.FabNo;
			rdt_values[DataManager.i_rdtMANUAL] = p.Manual;
			if (rdt_values[DataManager.i_rdtDT] == null)
				rdt_values[DataManager.i_rdtDT] = DateTime.Now;
			if (rdt_values[DataManager.i_rdtMAN] == null)
			{
				string manName;
				short counterType;
				MeterType.GetManufacturerAndCounter(p.MeterType, out manName, out counterType);
				rdt_values[DataManager.i_rdtMAN] = manName;
				rdt_values[DataManager.i_rdtCOUNTER] = counterType;
			}
			MeterEventType eventType;
			rdt_values[DataManager.i_rdtEVENT] = dataManager.StoreComment(ref template, true, p.Comment, out eventType);
			rdt_values[DataManager.i_rdtTEMPLATE] = template;
			rdt_values[DataManager.i_rdtSTATUS] = DataManager.GetStatus(rdt_values, eventType);
			dataManager.StoreRouteReadout(rdt_values);
			if (row == -1)
				changeDoneCount(routeID, 1, addRoute);
			if (updateRouteSite != null)
				updateRouteSite(rdt_values);
		}

		#endregion
		#region Stored values

		protected virtual bool UpdateStoredValuesReadoutConfig(ConfigStr aConfigStr, bool aDataLogger, bool aRoute)
		{
			return false;
		}

		protected virtual void PrepareStoredValuesReadoutRoute(ConfigStr aConfigStr)
		{
		}

		protected virtual string GetStoredValuesReadoutStatistics()
		{
			return null;
		}

		public virtual void ReadLoggerValues(bool aRoute)
		{
		}

		public virtual void ReadMonthlyValues(bool aRoute)
		{
		}

		/// <summary>
		/// Reads the data logger or the monthly values of the meter aConfigStr (channels that
		/// support it) and shows the statistics.
		/// </summary>
		public void ReadStoredValues(ConfigStr aConfigStr, bool aDataLogger, bool aRoute)
		{
			if (!UpdateStoredValuesReadoutConfig(aConfigStr, aDataLogger, aRoute))
				return;
			if (aRoute)
				PrepareStoredValuesReadoutRoute(aConfigStr);
			if (!Connect())
			{
				if (LicenseRequired)
					UIUtils.ErrorBox(Resources.FoMain_LicenseRequired);
				Disconnect();
				return;
			}
			try
			{
				if (aDataLogger)
					ReadLoggerValues(aRoute);
				else
					ReadMonthlyValues(aRoute);
			}
			catch (Exception ex)
			{
				UIUtils.ErrorBox(ex.Message);
				return;
			}
			finally
			{
				Disconnect();
			}
			string statistics = GetStoredValuesReadoutStatistics();
			if (statistics != null && statistics != "")
				DiStoredValuesReadoutStatistics.Execute(aDataLogger ? Resources.ReadingManager_DataLogger : Resources.ReadingManager_MonthlyValues, statistics);
		}

		#endregion
		#region Off-route reading

		/// <summary>
		/// Off-route reading of the channel: options (UpdateOffRouteConfig), the readout
		/// (getOffRoute), the choice of results (DiOffrouteResults), the configuration of new
		/// meters (getNewMeterConfig) and the store into the channel's off-route tables; addMeter
		/// gets every stored reading with its plan row. Returns false when nothing was read.
		/// </summary>
		public bool ReadOffRoute(string selectedConfig, AddOffRoutesMeter addMeter)
		{
			if (!UpdateOffRouteConfig(true, selectedConfig))
				return false;
			loadChannelOffRouteConfig();
			short channel = getChannelID();
			dataManager.ChannelID = channel;
			_OffRouteErrorMessage = null;
			rdts.Clear();
			if (!Connect())
			{
				if (LicenseRequired)
					UIUtils.ErrorBox(Resources.FoMain_LicenseRequired);
				Disconnect();
				return false;
			}
			try
			{
				getOffRoute();
			}
			finally
			{
				Disconnect();
			}
			if (rdts.Count == 0)
			{
				if (_OffRouteErrorMessage != null)
					UIUtils.ErrorBox(_OffRouteErrorMessage);
				return false;
			}
			foreach (ReadingResult rdt in rdts)
			{
				rdt.FillReadout(rdt.Record);
				int row;
				int id = dataManager.GetOffRouteID(channel, (string)rdt.Record[DataManager.i_rdtMAN], (short)rdt.Record[DataManager.i_rdtCOUNTER], (string)rdt.Record[DataManager.i_rdtMTRID], out row);
				rdt.IsNew = id == -1;
				rdt.Row = id;
			}
			DiOffrouteResults.Execute(rdts, ref update);
			foreach (ReadingResult rdt in rdts)
			{
				if (rdt.IsNew)
				{
					// a new meter needs its configuration: from the channel's dialog (Cancel leaves the
					// meter out), or from the readout itself where the channel has none (AlrenoRF)
					if (!getNewMeterConfig(rdt))
						continue;
				}
				else if (!update)
					continue;
				storeOffRouteReading(rdt, addMeter);
			}
			storeLastRoute();
			return true;
		}

		/// <summary>
		/// Stores a result (its record as filled by FillReadout and getNewMeterConfig) into the
		/// channel's off-route tables: a known meter keeps its row and plan, a new one is added.
		/// </summary>
		private void storeOffRouteReading(ReadingResult rdt, AddOffRoutesMeter addMeter)
		{
			short channel = getChannelID();
			object[] rdt_values = rdt.Record;
			object[] pln_values = DataManager.Create_pln_values();
			int row = -1;
			if (!rdt.IsNew)
			{
				object[] old_values = DataManager.Create_rdt_values();
				old_values[DataManager.i_rdtID] = rdt.Row;
				dataManager.LoadOffRoute(old_values, pln_values, out row);
				string template = (string)old_values[DataManager.i_rdtTEMPLATE];
				if (row != -1 && template != null && template != "")
				{
					File.Delete(dataManager.GetReadoutFilePath(template, false));
					File.Delete(dataManager.GetEventsFilePath(template, false));
					File.Delete(dataManager.GetLogFilePath(template, false));
				}
			}
			if (row == -1)
			{
				rdt_values[DataManager.i_rdtID] = dataManager.GetOffRouteMaxID(channel) + 1;
				pln_values[DataManager.i_plnREADY] = false;
				pln_values[DataManager.i_plnROUTE] = route;
				pln_values[DataManager.i_plnPOINT] = point;
			}
			else
				rdt_values[DataManager.i_rdtID] = rdt.Row;
			pln_values[DataManager.i_plnID] = rdt_values[DataManager.i_rdtID];
			rdt_values[DataManager.i_rdtMANUAL] = channel == Channel.Manual;
			rdt_values[DataManager.i_rdtRDRID] = dataManager.ReaderID;
			storeReadingFiles(rdt, false);
			dataManager.StoreOffRoute(rdt_values, pln_values, row);
			if (addMeter != null)
				addMeter(rdt_values, pln_values);
		}

		#endregion
	}
}
