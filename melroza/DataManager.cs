/*
 * Stores and retrieves meter-reading data as fixed-width text tables under one data directory. It
 * keeps a route list, one folder per route with site and reading tables, one folder per channel
 * with plan and reading tables for off-route meters, and stored-value indexes that point at binary
 * payload files. DataManager is one shared object whose constructor registers itself as Instance,
 * so its static helpers work only after one has been built. Paths are derived in a chain:
 * DataDirPath sets the top folders, and ChannelID and RouteID then pick the current off-route and
 * route folders that most load and store methods use without taking them as arguments. Readings
 * are linked to sites or plan rows through their ID key, and each reading's readout, event and log
 * files share one generated template name stored in the reading row.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using SelmeVia;
using SelmeVia.Protocols;
using SelmeVia.Protocols.Scout;
using SelmeVia.Communication;

namespace melroza
{
	/// <summary>
	/// Portable dateimodell bei Datenerfassung
	/// </summary>
	public class DataManager
	{	
		/// <summary>
		/// File and folder base names; they are joined with the extension constants below, so
		/// fn_route plus ext_tx2 gives route.tx2.
		/// </summary>
		private	const string fn_route		= "route";
		private	const string dir_route		= "route";
		private	const string dir_channel	= "channel";
		private	const string fn_site		= "site";
		private	const string fn_reading		= "reading";
		private const string fn_plan		= "plan";
		private	const string fn_channel		= "channel";		
	    private	const string fn_storedvalues = "storedvalues";
		private const string fn_appinfo		= "appinfo";
		private const string fn_rdtconfig	= "rdt.config";
		/// <summary>
		/// The .tx2 tables are built as TextFile2 with explicit column widths and the .tx1 site
		/// table as TextFile1 from column types only; .bin holds readout, event and stored-value
		/// payloads and .txt holds logs.
		/// </summary>
		private const string ext_tx1		= ".tx1";
		private const string ext_tx2		= ".tx2";
		private const string ext_txt		= ".txt";
		private const string ext_bin		= ".bin";
		/// <summary>
		/// Prefixes of per-reading files, each followed by the reading's template, so template T
		/// gives rdtT.bin, evnT.bin and logT.txt in the same folder.
		/// </summary>
		private const string pre_rdt		= "rdt";
		private const string pre_evn		= "evn";
		private const string pre_log		= "log";

		/// <summary>
		/// Column indexes into value arrays of route.tx2, whose widths in Create_route are 5, 64, 5
		/// and 5; ROUTEID is the key column searched by FindLine.
		/// </summary>
		public const int i_rtsROUTEID	= 0;
		public const int i_rtsNAME		= 1;
		public const int i_rtsDONE		= 2;
		public const int i_rtsTOTAL		= 3;

		/// <summary>
		/// Column indexes into value arrays of a reading table, with ID as key column 0. TEMPLATE
		/// holds the 18-character name shared by the reading's readout, event and log files, and
		/// EVENT, READOUT and LOG flag which of those files the delete methods remove with the row.
		/// </summary>
		public const int i_rdtID		= 0;
		public const int i_rdtSTATUS	= 1;
		public const int i_rdtMAN		= 2;
		public const int i_rdtCOUNTER	= 3;
		public const int i_rdtMTRID		= 4;
		public const int i_rdtFABNO		= 5;
		public const int i_rdtMANUAL	= 6;
		public const int i_rdtMTRCNF	= 7;
		public const int i_rdtDT		= 8;
		public const int i_rdtVALUE		= 9;
		public const int i_rdtUNIT		= 10;
		public const int i_rdtRDRID		= 11; 
		public const int i_rdtTEMPLATE	= 12;
		public const int i_rdtEVENT		= 13;
		public const int i_rdtREADOUT	= 14;
		public const int i_rdtLOG		= 15;
				
		/// <summary>
		/// Column indexes into plan rows. ID (key column 0) is the same ID the channel's reading
		/// table uses, READY marks a meter for MakeRoutes, and ROUTE holds the name of the route it
		/// is copied into.
		/// </summary>
		public const int i_plnID		= 0;
		public const int i_plnREADY		= 1;
		public const int i_plnSITEID	= 2;
		public const int i_plnROUTE		= 3;
		public const int i_plnSEQ		= 4;
		public const int i_plnGPS		= 5;
		public const int i_plnPOINT		= 6;
		public const int i_plnPOINTSEQ	= 7;
		public const int i_plnPOINTGPS	= 8;

		/// <summary>
		/// Column indexes into site rows of a route folder; addMeterToRoute fills most of the first
		/// ten from the reading and SEQ, GPS and the POINT columns from the plan.
		/// </summary>
		public const int i_steID		= 0;
		public const int i_steMAN		= 1;
		public const int i_steCOUNTER	= 2;
		public const int i_steMTRID		= 3;
		public const int i_steFABNO		= 4;
		public const int i_steCHANNEL	= 5;
		public const int i_steMTRCNF	= 6;
		public const int i_steDT		= 7;
		public const int i_steVALUE		= 8;
		public const int i_steUNIT		= 9;
		public const int i_steSITEID	= 10;
		public const int i_steCSTNAME	= 11;
		public const int i_steCSTNO		= 12;
		public const int i_steSTREET	= 13;
		public const int i_steSTREETNO1	= 14;
		public const int i_steSTREETNO2	= 15;
		public const int i_steLOCATION	= 16;
		public const int i_steSITERMK	= 17;
		public const int i_steADC		= 18;
		public const int i_steADC_DEV	= 19;
		public const int i_steSEQ 		= 20;
		public const int i_steGPS		= 21;
		public const int i_stePOINT		= 22;
		public const int i_stePOINTSEQ	= 23;
		public const int i_stePOINTGPS	= 24;

		/// <summary>
		/// Column indexes of channel.tx2, which records for each off-route channel how many plan
		/// lines it holds.
		/// </summary>
		public const int i_cnlID		= 0;
		public const int i_cnlTOTAL		= 1;

		/// <summary>
		/// Column indexes of the stored-values index tables; ID names the binary payload file built
		/// by GetStoredValuesBinFileName, and CHANNELID plus ADDRESS identify the meter.
		/// </summary>
		public const int i_strID		  = 0;
		public const int i_strTIMESTAMP   = 1;
		public const int i_strCHANNELID   = 2;
		public const int i_strADDRESS	  = 3;
		public const int i_strTIMEFROM	  = 4;
		public const int i_strTIMETO	  = 5;
		public const int i_strCONTENT	  = 6;
		public const int i_strPERIOD	  = 7;

		/// <summary>
		/// Folder names directly below DataDirPath; the DataDirPath setter appends a separator to
		/// each.
		/// </summary>
		public const string DirRoutes			= "routes";
		public const string DirOffRoutes		= "offroutes";
		public const string DirLoggerValues		= "loggervalues";
		public const string DirMonthlyValues	= "monthlyvalues";
		/// <summary>
		/// Table file names used by the path properties: route.tx2 in the routes folder,
		/// reading.tx2 and plan.tx2 in each channel folder, reading.tx2 and site.tx1 in each route
		/// folder, storedvalues.tx2 in both stored-values folders.
		/// </summary>
		public const string RouteFileName		= fn_route + ext_tx2;
		public const string ReadingFileName		= fn_reading + ext_tx2;
		public const string PlanFileName		= fn_plan + ext_tx2;
		public const string SiteFileName		= fn_site + ext_tx1;
		public const string StoredValuesFileName= fn_storedvalues + ext_tx2;

		/// <summary>
		/// Key names per protocol group; several share the same text, for example two address keys
		/// are both MBAdd and the ID and FN keys repeat across groups.
		/// </summary>
		public const string csType			= "Type";
		//MBus
		public const string csMBusAddress	= "MBAdd";
		public const string csMBusBaud		= "Baud";
		// Scout
		public const string csScoutAddress	= "ScAdd";
		public const string csScoutInput	= "Input";
		public const string csScoutRepeater1= "R1";  
		public const string csScoutRepeater2= "R2";
		public const string csScoutRepeater3= "R3";
		public const string csScoutMBAddress= "MBAdd";
		public const string csScoutMeterType= "MeterType";
		public const string csScoutUnit		= "Unit";
		public const string csScoutPulseWeight="Weight";
		public const string csScoutMeterID  = "ID";
		public const string csScoutFabNo    = "FN";	
		public const string csScoutWakeup   = "WP";	
		// Flag
		public const string csFlagAddress	= "FGAddr";
		//Ramar
		public const string csRamarAddress	 = "RMAdd";
		public const string csRamarPulseOff	 = "POff";
		public const string csRamarMltp		 = "Mltp";
		public const string csRamarMltpUnit	 = "MltpU";
		public const string csRamarMeterType = "MType";
		public const string csRamarMeterOff	 = "MOff";
		public const string csRamarMeterUnit = "MUnit";
		public const string csRamarMeterID	 = "ID";
		public const string csRamarFabNo	 = "FN";	
		//AlrenoRF
		public const string csAlrenoRFAddress = "SRFAdd";
		public const string csAlrenoRFEncKey  = "EncKey";
		public const string csAlrenoRFMeterType = "ConType";
		public const string csAlrenoRFUnit		= "PUnit";
		public const string csAlrenoRFPulseWeight ="PWeight";
		public const string csAlrenoRFMeterID  = "ID";
		// Alreno
		public const string csMeterID		= "ID";

		/// <summary>
		/// Entry names in the DataManager section of the configuration; the Last entries hold comma
		/// lists written by StoreStringListValueToConfig.
		/// </summary>
		private static string cfDataManager			= "DataManager";
		private static string cfLastScoutAddresses	= "LastScoutAddresses";
		private static string cfLastTransponderIDs	= "LastTransponderIDs";
		private static string cfLastAlrenoMeterIDs	= "LastAlrenoMeterIDs";
		private static string cfLastAlrenoRFAddresses = "LastAlrenoRFAddresses";
		private static string cfLastAlrenoRFEncKeys = "LastAlrenoRFEncKeys";
		public static string cfLastNetworkFiles		= "LastNetworkFiles";
		public static string cfLastNetworkFileEMailAddrs = "LastNetworkFileEMailAddrs";
		public static string cfLastReaderID			= "LastReaderID";
		public static string cfLastAccessLevel		= "LastAccessLevel";
		/// <summary>
		/// Setting names; several groups reuse the same text, such as comNumber, address and
		/// showOptionDialog.
		/// </summary>
		public static string rdtOffRoute			= "OffRoute";
		public static string rdtRoute				= "Route";
		public static string rdtManual				= "Manual";
		public static string rdtMBus				= "MBus";
		public static string rdtScout				= "Scout";
		public static string rdtFlag				= "Flag";
		public static string rdtAlreno				= "Alreno";
		public static string rdtRamar				= "Ramar";
		public static string rdtAlrenoRF			= "AlrenoRF";
		public static string rdtRouteName			= "route";
		public static string rdtPointName			= "point";

		public static string rdtMBusComNumber			= "comNumber";
		public static string rdtMBusShowOptionDialog	= "showOptionDialog";
		public static string rdtMBusMonthlyValues		= "monthlyValues";
		public static string rdtMBusResetMinMax			= "resetMinMax";
		public static string rdtMBusAllMeters			= "allMeters";
		public static string rdtMBusAddress				= "address";
		public static string rdtMBusBaud				= "baud";
		public static string rdtMBusMinAddress			= "minAddress";
		public static string rdtMBusMaxAddress			= "maxAddress";
		public static string rdtMBusUseBroadcast		= "useBroadcast";
		public static string rdtMBusBauds				= "bauds";
		public static string rdtMBusWakeup				= "wakeup";

		public static string rdtScoutComNumber				= "comNumber";
		public static string rdtScoutWakeup					= "wakeupLength";
		public static string rdtScoutUpdateWakeup			= "updateWakeupPeriod";
		public static string rdtScoutWakeupPeriod			= "wakeupPeriod";
		public static string rdtScoutUpdateMeterID			= "updateMeterID";
		public static string rdtScoutR1WeightAndLogger		= "updateScoutR1WeightAndLogger";
		public static string rdtScoutMBPolluAllTelegrams	= "polluAllTelegrams";
		public static string rdtScoutCheckAutoAdaption		= "checkAutoAdaptionMode";
		public static string rdtScoutFastMode				= "fastmode";
		public static string rdtScoutFastEvents				= "eventsInFastmode";
		public static string rdtScoutStoredValues			= "readStoredValues";
		public static string rdtScoutShowOptionDialog		= "showOptionDialog";
		public static string rdtScoutMode 					= "mode";
		public static string rdtScoutAddress				= "address";
		public static string rdtScoutInput					= "input";
		public static string rdtScoutRepeater1				= "repeater1";
		public static string rdtScoutRepeater2				= "repeater2";
		public static string rdtScoutRepeater3				= "repeater3";
		public static string rdtScoutAddresses 				= "addresses";
		public static string rdtScoutPollingPoints			= "maxPollingPoints";
		public static string rdtScoutGroupNumber			= "groupNumber";
		public static string rdtScoutMBusAddress			= "mBusAddress";

		public static string rdtFlagComNumber				= "comNumber";
		public static string rdtFlagAddress					= "address";
		public static string rdtFlagMeterType				= "metertype";
		public static string rdtFlagWakeup					= "wakeup";
		public static string rdtFlagShowOptionDialog		= "showOptionDialog";

		public static string rdtAlrenoMode					= "mode";
		public static string rdtAlrenoMeterID				= "meterID";
		public static string rdtAlrenoComNumber				= "comNumber";

		public static string rdtRamarComNumber				= "comNumber";
		public static string rdtRamarAddress				= "address";
		public static string rdtRamarType					= "metertype";
		public static string rdtRamarMode					= "mode";
		public static string rdtRamarShowOptionDialog		= "showOptionDialog";

		public static string rdtAlrenoRFComNumber			= "comNumber";
		public static string rdtAlrenoRFSIRTInterface		= "sirtInterface";
		public static string rdtAlrenoRFexpBUPInterval		= "expBUPInterval"; 
		public static string rdtAlrenoRFexpLATInterval		= "expLATInterval"; 
		public static string rdtAlrenoRFAutoPAMTimeout		= "autoPAMTimeout";
		public static string rdtAlrenoRFautoOffTimeout		= "autoOffTimeout";
		public static string rdtAlrenoRFRSSIBUPTimeout		= "rssiBUPTimeout";
		public static string rdtAlrenoRFuseExternalAntena	= "useExternalAntena";
		public static string rdtAlrenoRFAntenaChanged		= "antenaChanged";
		public static string rdtAlrenoRFAccessCode			= "accessCode";
		public static string rdtAlrenoRFRdtMode				= "rdtMode";
		public static string rdtAlrenoRFAddress				= "address";
		public static string rdtAlrenoRFDontStopSIRT		= "dontStopSIRT";
		public static string rdtAlrenoRFFastMode			= "fastMode";
		public static string rdtAlrenoRFStoredValues		= "readStoredValues";
		public static string rdtAlrenoRFFixedDateDetailed	= "readFixedDateDetailed";
		public static string rdtAlrenoRFLoggerDetailed		= "readDataLoggerDetailed";
		public static string rdtAlrenoRFLoggerAddress		= "loggerAddress";
		public static string rdtAlrenoRFLoggerFrom			= "loggerFrom";
		public static string rdtAlrenoRFLoggerTo			= "loggerTo";
		public static string rdtAlrenoRFLoggerPeriod		= "loggerPeriod";
		public static string rdtAlrenoRFFDRAddress			= "fdrAddress";
		public static string rdtAlrenoRFFDRContent			= "fdrContent";
		public static string rdtAlrenoRFFDRFrom				= "fdrFrom";
		public static string rdtAlrenoRFFDRTo				= "fdrTo";
		public static string rdtAlrenoRFFDRPeriod			= "fdrPeriod";
		public static string rdtAlrenoRFLoggerContent		= "loggerContent";
		public static string rdtAlrenoRFEncryptionKey		= "encryptionKey";
		public static string rdtAlrenoRFShowOptionDialog	= "showOptionDialog";
		public static string rdtAlrenoRFWakeUp				= "wakeUp";

		/// <summary>
		/// rdtMute is the setting the Mute property writes into RdtConfig with a null section.
		/// </summary>
		public static string rdtReadingOrder				= "readingOrder";
		public static string rdtBreakBetweenPoints			= "breakBetweenPoints";
		public static string rdtRepeatUntilDone				= "repeatUntilDone";
		public static string rdtCommLogDepth				= "communicationLogDepth";
		public static string rdtMute						= "mute";

		public static string rdtNetworkFileDir				= "networkFileDir";
		public static string rdtShowOptionDialog			= "showOptionDialog";

		public static string rdtDestEMailAddress			= "destEMailAddress";
		public static string rdtReturnEMailAddress			= "returnEMailAddress";
		public static string rdtPOP3Server					= "pop3Server";
		public static string rdtSMTPServer					= "smtpServer";
		public static string rdtMailUserName				= "mailUserName";
		public static string rdtMailPassword				= "mailPassword";

		public static string rdtLogonOnStart				= "logonOnStart";
		public static string rdtPasswordTechnician			= "passwordTechnician";
		public static string rdtPasswordInstaller			= "passwordInstaller";
		public static string rdtPasswordExpert				= "passwordExpert";
		public static string rdtDefaultAccessLevel			= "DefaultAccessLevel";

		public static string rdtLocOptTargetColumn			= "LocOptTargetColumn";
		public static string rdtLocOptIgnoredChars			= "LocOptIgnoredChars";
		public static string rdtLocOptStartRdtScanner		= "LocOptStartRdtScanner";
		public static string rdtLocOptStartRdtKeyboard		= "LocOptStartRdtKeyboard";
		
		/// <summary>
		/// Set by every constructor call, so the DataManager built last is the one that static
		/// members such as UpdateChannel and RefreshChannel use.
		/// </summary>
		private static DataManager instance;

		/// <summary>
		/// Sets instance before anything else so static helpers can find it, and reads DataDirPath
		/// before RdtConfig because that file lives in the data directory. The route and off-route
		/// folder paths stay null until RouteID and ChannelID are set.
		/// </summary>
		public DataManager()
		{
			instance = this;
			DataDirPath = readDataPath();
			_Config = new ConfigurationFileXml();
			_RdtConfig = new ConfigurationFileXml(DataDirPath,fn_rdtconfig);
			_SerialCommunicator = new SerialCommunicator();
			_AlrenoRFCommunicator = new AlrenoRFCommunicator();
			protocolmbus = new VelleriaProtocolMBus();
			protocolscout = new VelleriaProtocolScout();
			protocolflag = new VelleriaProtocolFlag();
			protocolramar = new VelleriaProtocolRamar();
			protocolsensus = new VelleriaProtocolAlreno();
			protocolAlrenoRF = new VelleriaProtocolAlrenoRF();
			scoutcom = new ScoutExtendCommunicator();
			readingManagers = new ReadingManagerCollection();
			oldFileName = null;
			fileNameCounter = 0;
			routeList = new RouteCollection();
			// Sends every sound-mute query to MuteSounds, so the Mute flag silences sounds from
			// here on.
			SelmeVia.Sound.MuteProc = new MuteHandler(MuteSounds);
		}

		#region GlobalCode
		/// <summary>
		/// Schema of route.tx2: route ID (5 wide, key), name (64) and the done and total counts (5
		/// each).
		/// </summary>
		public static TextFile2 Create_route()
		{
			int[]	lewt = new int[]{5, 64, 5, 5};
			Type[]	ctyp = new Type[]{typeof(short), typeof(string), typeof(short), typeof(short)};
			return new TextFile2(lewt, ctyp, 0);
		}

		/// <summary>
		/// The Create_..._values methods return an empty value array sized and typed for the
		/// matching table, for callers to fill before storing.
		/// </summary>
		public static object[] Create_rts_values()
		{
			TextFile2 aFile = Create_route();
			return aFile.CreateValues();
		}

		/// <summary>
		/// Schema of a reading table: 16 columns whose widths sum to 332, keyed on the integer ID
		/// in column 0.
		/// </summary>
		public static TextFile2 Create_reading()
		{
			int[]	lewt = new int[]{10, 1, 3, 5, 20, 20, 1, 200, 19, 15, 7, 10, 18, 1, 1, 1};
			Type[]	ctyp = new Type[]{typeof(int), typeof(byte), typeof(string), typeof(short), typeof(string), typeof(string), typeof(bool), typeof(string), typeof(DateTime), typeof(double), typeof(string), typeof(int), typeof(string), typeof(bool), typeof(bool), typeof(bool)};
			return new TextFile2(lewt, ctyp, 0);
		}

		/// <summary>
		/// Site tables are TextFile1 built only from the column types in siteCols. keyColumn picks
		/// the column FindLine searches: StoreMeterToRoute opens route folders on i_steSITEID, and
		/// the other callers use column 0 (i_steID).
		/// </summary>
		public static TextFile1 Create_site(int keyColumn)
		{
			return new TextFile1(siteCols ,keyColumn);
		}

		public static int SiteColumnCount
		{
			get
			{
				return siteCols.Length;
			}
		}

		private static TextFile1 create_site()
		{
			return Create_site(0);
		}

		/// <summary>
		/// Column types of a site row in i_ste order; SiteColumnCount reports the length of this
		/// array.
		/// </summary>
		private static Type[] siteCols = new Type[]{typeof(int), typeof(string), typeof(short), typeof(string), typeof(string), typeof(short), typeof(string), typeof(DateTime), typeof(double), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(double), typeof(double), typeof(short), typeof(string), typeof(string), typeof(short), typeof(string), typeof(string)};

		/// <summary>
		/// Schema of plan.tx2; the widths sum to 222. UpdatePlanStructure converts tables whose
		/// rows are 213 characters long, which is this layout with a 32-wide site column.
		/// </summary>
		private static TextFile2 create_plan()
		{
			int[]	lewt = new int[]{10, 1, 41, 64, 5, 32, 32, 5, 32};
			Type[]	ctyp = new Type[]{typeof(int), typeof(bool), typeof(string), typeof(string), typeof(short), typeof(string), typeof(string), typeof(short), typeof(string)};
			return new TextFile2(lewt, ctyp, 0);
		}

		public static object[] Create_ste_values()
		{
			TextFile1 aFile = create_site();
			return aFile.CreateValues();
		}

		public static object[] Create_pln_values()
		{
			TextFile2 aFile = create_plan();
			return aFile.CreateValues();
		}

		public static object[] Create_rdt_values()
		{
			TextFile2 aFile = Create_reading();
			return aFile.CreateValues();
		}
		
		/// <summary>
		/// Schema of channel.tx2: channel ID and plan-line total, each a 5-wide short.
		/// </summary>
		private static TextFile2 create_channel()
		{
			int[]	lewt = new int[]{5, 5};
			Type[]	ctyp = new Type[]{typeof(short), typeof(short)};
			return new TextFile2(lewt, ctyp, 0);
		}
		
		public static object[] Create_cnl_values()
		{
			TextFile2 aFile = create_channel();
			return aFile.CreateValues();
		}

		/// <summary>
		/// Schema of storedvalues.tx2; CONTENT is a short and PERIOD an unsigned short, each 5
		/// wide, and the three time columns are 19 wide.
		/// </summary>
		public static TextFile2 Create_storedvalues()
		{
			int[]	lewt = new int[]{10, 19, 5, 20, 19, 19, 5, 5};
			Type[]	ctyp = new Type[]{typeof(int), typeof(DateTime), typeof(short), typeof(string), typeof(DateTime), typeof(DateTime), typeof(short), typeof(ushort)};
			return new TextFile2(lewt, ctyp, 0);
		}

		public static object[] Create_str_values()
		{
			TextFile2 aFile = Create_storedvalues();
			return aFile.CreateValues();
		}

		/// <summary>
		/// Returns the largest ID in a stored-values index, or 0 when the file is missing or empty;
		/// NextLoggerValuesID and NextMonthlyValuesID hand out IDs after it.
		/// </summary>
		private int GetMaxIDFromStoredValues(string aFilePath)
		{
			int result = 0;
			if (File.Exists(aFilePath))
			{
				TextFile2 aFile = Create_storedvalues();
				aFile.FileName = aFilePath;
				aFile.Open();
				try
				{
					object[] values = aFile.CreateValues();
					while (aFile.ReadNextLine(values))
					{
						if ((int)values[0] > result)
							result = (int)values[0];
					}
				}
				finally
				{
					aFile.Close();
				}
			}
			return result;
		}

		/// <summary>
		/// Payload path of a stored-values entry: the ID plus .bin in the logger or monthly folder,
		/// so ID 12 with aDataLogger true gives 12.bin in LoggerValuesDirPath.
		/// </summary>
		public string GetStoredValuesBinFileName(int aID, bool aDataLogger)
		{
			return (aDataLogger ? LoggerValuesDirPath: MonthlyValuesDirPath) + aID.ToString() + ext_bin;
		}
		
		/// <summary>
		/// Among index rows of one channel and address, finds the one with the latest TIMETO whose
		/// payload file exists and returns that path, with aRecentTime set to its TIMETO. Returns
		/// null with aRecentTime at DateTime.MinValue when the index is missing or nothing matches.
		/// </summary>
		public string GetStoredValuesRecentFileName(short aChannel, string aAddress, bool aDataLogger, out DateTime aRecentTime)
		{
			aRecentTime = DateTime.MinValue;
			string fileName = aDataLogger ? LoggerValuesFilePath: MonthlyValuesFilePath;
			if (!File.Exists(fileName))
				return null;
			string result = null;
			TextFile2 aFile = Create_storedvalues();
			object[] values = aFile.CreateValues();
			DateTime recentTimeTo = DateTime.MinValue;
			DateTime recentTimeStamp = DateTime.MinValue;
			aFile.Open(fileName);
			try
			{
				while (aFile.ReadNextLine(values))
				{
					if ((short)values[i_strCHANNELID] == aChannel && (string)values[i_strADDRESS] == aAddress)
					{
						DateTime timeTo = (DateTime)values[i_strTIMETO];
						DateTime timeStamp = (DateTime)values[i_strTIMESTAMP];
						// Example: rows for the same meter with TIMETO 10:00 and 12:00 pick the
						// 12:00 row; two rows with equal TIMETO pick the one with the later
						// TIMESTAMP.
						if (timeTo > recentTimeTo || (timeTo == recentTimeTo && timeStamp > recentTimeStamp))
						{
							string aStoredValuesFileName = GetStoredValuesBinFileName((int)values[i_strID], aDataLogger);
							if (File.Exists(aStoredValuesFileName))
							{
								recentTimeTo = timeTo;
								recentTimeStamp = timeStamp;
								aRecentTime = recentTimeTo;
								result = aStoredValuesFileName;
							}
						}
					}
				}
			}
			finally
			{
				aFile.Close();
			}
			return result;
		}

		/// <summary>
		/// Records aTotal as the plan-line count of a channel in channel.tx2 under the off-routes
		/// folder, creating the folder if needed; a total of 0 removes the channel's line instead.
		/// The folder comes from the static Instance.
		/// </summary>
		public static void UpdateChannel(short aChannelID, int aTotal)
		{
			TextFile2 aFile = create_channel();
			aFile.FileName = Instance.OffRoutesDirPath + fn_channel + ext_tx2;
			Directory.CreateDirectory(Path.GetDirectoryName(aFile.FileName));
			int row = aFile.FindLine(aChannelID);
			if (aTotal == 0)
			{
				aFile.DeleteLine(row);
				return;
			}
			object[] values = Create_cnl_values();
			values[i_cnlID] = aChannelID;
			values[i_cnlTOTAL] = (short)aTotal;
			aFile.WriteLine(row, values);
			aFile.Close();
		}

		/// <summary>
		/// Rebuilds channel.tx2 from the folders on disk. Every channelNNN folder with a plan.tx2
		/// first has its plan converted to the current layout and then its line count written, so a
		/// channel with an empty plan loses its entry.
		/// </summary>
		public static void RefreshChannel()
		{
			Directory.CreateDirectory(Instance.OffRoutesDirPath);
			DirectoryInfo aDir = new DirectoryInfo(Instance.OffRoutesDirPath);
			foreach (DirectoryInfo chnl in aDir.GetDirectories(dir_channel + '*'))
			{
				string pln = Path.Combine(chnl.FullName, fn_plan + ext_tx2);
				if (File.Exists(pln))
				{
					TextFile2 aPlan = create_plan();
					aPlan.FileName = pln;
					UpdatePlanStructure(aPlan);
					// The channel number is the folder name after the channel prefix, so
					// channel003 gives 3; a suffix that is not a number makes short.Parse throw.
					short chnlID = short.Parse(chnl.Name.Substring(dir_channel.Length));
					UpdateChannel(chnlID, aPlan.LineCount);
				}
			}
		}

		/// <summary>
		/// Reads the data directory from the first line of appinfo.tx1 in the program folder, and
		/// uses the program folder itself when that file cannot be read or parsed. A trailing
		/// backslash is added when missing, and the directory is created if absent.
		/// </summary>
		private static string readDataPath()
		{
			string result = null;
			try
			{
				TextFile1 aFile = new TextFile1(new Type[]{typeof(string)},0);
				aFile.FileName = ProgrammDir + fn_appinfo + ext_tx1;
				object[] values = aFile.CreateValues();
				aFile.ReadLine(0, values);
				result = (string)values[0];
			}
			catch (IOException)
			{
			}
			catch (FormatException)
			{
			}
			if (result == null)
				result = ProgrammDir;
			if (result.Length > 0 && result[result.Length - 1] != '\\')
				result += '\\';
			if (!Directory.Exists(result))
				Directory.CreateDirectory(result);
			return result;
		}
		#endregion //GlobalCode

		#region Instance
		private ReadingManagerCollection readingManagers;
		private VelleriaProtocolMBus protocolmbus;
		private VelleriaProtocolScout protocolscout;
		private VelleriaProtocolFlag protocolflag;
		private VelleriaProtocolRamar protocolramar;	
		private VelleriaProtocolAlreno protocolsensus;
		private VelleriaProtocolAlrenoRF protocolAlrenoRF;
		private ScoutExtendCommunicator scoutcom;
	
		/// <summary>
		/// The DataManager constructed last; null until the first constructor call.
		/// </summary>
		public static DataManager Instance
		{
			get
			{
				return instance;
			}
		}

		/// <summary>
		/// Folder of the running assembly with a trailing backslash, recomputed on every access.
		/// </summary>
		public static string ProgrammDir
		{
			get
			{
		      	FileInfo aFileInfo = new FileInfo(Assembly.GetExecutingAssembly().Location);
				return aFileInfo.DirectoryName + '\\';
			}
		}

		/// <summary>
		/// Builds the template shared by a reading's readout, event and log files: the current time
		/// as yyyyMMddHHmmss followed by a four-digit counter that restarts at 0000 whenever the
		/// second changes. Two calls in the same second give ...0000 and ...0001, and the 18
		/// characters fit the reading table's TEMPLATE column of width 18.
		/// </summary>
		public string CreateFileNameTemplate()
		{
			string fn = DateTime.Now.ToString("yyyyMMddHHmmss");
			if (fn != oldFileName)
			{
				oldFileName = fn;
				fileNameCounter = 0;
			}
			else
				++fileNameCounter;
			// The modulo keeps the suffix at four digits, so the template never grows past 18
			// characters; names repeat only after 10000 calls within one second.
			int cnt = fileNameCounter % 10000;
			fn += cnt.ToString().PadLeft(4, '0');
			return fn;
		}

		/// <summary>
		/// File-name helpers: the template is wrapped in a prefix and extension (evn, rdt or log).
		/// The path variants put it in the current route folder, the current off-route channel
		/// folder, or the folder of a given route ID.
		/// </summary>
		public string GetEventsFileName(string template)
		{
			return pre_evn + template + ext_bin;
		}

		/// <summary>
		/// route selects RouteDirPath, which follows RouteID; otherwise OffRouteDirPath is used,
		/// which follows ChannelID. The matching selector must have been set beforehand.
		/// </summary>
		public string GetEventsFilePath(string template, bool route)
		{
			string aPath;
			if (route)
				aPath = RouteDirPath;
			else
				aPath = OffRouteDirPath;
			return aPath + GetEventsFileName(template);
		}

		public string GetRouteEventsFilePath(string template, short aRouteID)
		{
			return GetRouteDirPath(aRouteID) + GetEventsFileName(template);
		}

		public string GetReadoutFileName(string template)
		{
			return pre_rdt + template + ext_bin;
		}

		public string GetReadoutFilePath(string template, bool route)
		{
			string aPath;
			if (route)
				aPath = RouteDirPath;
			else
				aPath = OffRouteDirPath;
			return aPath + GetReadoutFileName(template);
		}

		public string GetRouteReadoutFilePath(string template, short aRouteID)
		{
			return GetRouteDirPath(aRouteID) + GetReadoutFileName(template);
		}

		public string GetLogFileName(string template)
		{
			return pre_log + template + ext_txt;
		}

		public string GetLogFilePath(string template, bool route)
		{
			string aPath;
			if (route)
				aPath = RouteDirPath;
			else
				aPath = OffRouteDirPath;
			return aPath + GetLogFileName(template);
		}

		public string GetRouteLogFilePath(string template, short aRouteID)
		{
			return GetRouteDirPath(aRouteID) + GetLogFileName(template);
		}

		/// <summary>
		/// Folder of a channel, its number padded to three digits: channel 3 gives channel003 plus
		/// a separator below OffRoutesDirPath. The ChannelID setter builds the same path.
		/// </summary>
		public string GetOffRouteDirPath(short aChannelID)
		{
			return OffRoutesDirPath + dir_channel + (aChannelID).ToString("D3") + Path.DirectorySeparatorChar;
		}

		/// <summary>
		/// Same scheme for routes: route 12 gives route012 below RoutesDirPath, matching what the
		/// RouteID setter and GetRouteDirName produce.
		/// </summary>
		public string GetRouteDirPath(short routeID)
		{
			return RoutesDirPath + dir_route + (routeID).ToString("D3") + Path.DirectorySeparatorChar;
		}

		public string GetRouteDirName(short routeID)
		{
			return dir_route + (routeID).ToString("D3");
		}

		/// <summary>
		/// Channel folders below the stored-values roots, named like the off-route channel folders.
		/// </summary>
		public string GetLoggerValuesDirPath(short aChannelID)
		{
			return LoggerValuesDirPath + dir_channel + (aChannelID).ToString("D3") + Path.DirectorySeparatorChar;
		}

		public string GetMonthlyValuesDirPath(short aChannelID)
		{
			return MonthlyValuesDirPath + dir_channel + (aChannelID).ToString("D3") + Path.DirectorySeparatorChar;
		}

		/// <summary>
		/// Status byte for a reading row. With a value it is 3 for an alarm event type and 4
		/// otherwise; without a value it is 3 for alarm, 2 for info-with-comment and 1 otherwise.
		/// For example, a read value with a plain info event gives 4, and an empty reading with
		/// only a comment gives 2.
		/// </summary>
		public static byte GetStatus(object[] rdt_values, MeterEventType eventType)
		{
			if (rdt_values[i_rdtVALUE] != null)
			{
				if (eventType == MeterEventType.evnAlarm)
					return 3;
				else
					return 4;
			}
			if (eventType == MeterEventType.evnAlarm)
				return 3;
			else if (eventType == MeterEventType.evnOnlyInfoAndComment)
				return 2;
			else
				return 1;
		}

		/// <summary>
		/// Feeds every row of route.tx2 to addRoute. One value array is reused for all rows, so a
		/// callback that keeps the array sees only the last row.
		/// </summary>
		public void LoadRoutes(AddRoute addRoute)
		{
			LoadRoutes(RouteFilePath, addRoute);
		}

		public void LoadRoutes(string fileName, AddRoute addRoute)
		{
			if (!File.Exists(fileName))
				return;
			object[] rts_values;
			TextFile2 aFile = Create_route();
			aFile.FileName = fileName;
			rts_values = aFile.CreateValues();
			aFile.Open();
			try
			{
				while (aFile.ReadNextLine(rts_values))
					addRoute(rts_values);
			}
			finally
			{
				aFile.Close();
			}
		}

		/// <summary>
		/// Looks up the route whose ID is in values[i_rtsROUTEID] and fills values from it; row is
		/// -1 and values stay unchanged when the table or route is missing.
		/// </summary>
		public void LoadRoute(object[] values, out int row)
		{
			row = -1;
			if (!File.Exists(RouteFilePath))
				return;
			TextFile2 aFile = Create_route();
			aFile.FileName = RouteFilePath;
			row = aFile.FindLine(values[i_rtsROUTEID]);
			if (row != -1)
				aFile.ReadLine(row, values);
		}

		/// <summary>
		/// Writes a route row. The given row is used only if the key stored there still matches the
		/// route ID; otherwise the row is searched again, so a stale row from LoadRoute cannot
		/// overwrite another route.
		/// </summary>
		public void StoreRoute(object[] values, int row)
		{
			TextFile2 aFile = Create_route();
			aFile.FileName = RouteFilePath;
			Directory.CreateDirectory(Path.GetDirectoryName(aFile.FileName));
			if (row == -1 || !values[i_rtsROUTEID].Equals(aFile.GetKey(row)))
				row = aFile.FindLine(values[i_rtsROUTEID]);
			aFile.WriteLine(row, values);
		}

		/// <summary>
		/// Adds a site to a route folder, keyed by SITEID; a new site gets the next free internal
		/// ID and the method returns true. An existing site triggers a yes/no prompt. On yes only
		/// its meter configuration, sequence, GPS and point columns are replaced, its ID and other
		/// columns are kept, and any reading already taken for it is deleted with the route's done
		/// count lowered. Existing sites return false whatever the answer, so callers count the
		/// meter as not copied.
		/// </summary>
		public bool StoreMeterToRoute(short routeID, object[] values, string aRouteName)
		{
			//SITE lesen
			TextFile1 aSite = Create_site(i_steSITEID);
			aSite.FileName = GetRouteDirPath(routeID) + fn_site + ext_tx1;
			Directory.CreateDirectory(Path.GetDirectoryName(aSite.FileName));
			int aSiteRow = aSite.FindLine(values[i_steSITEID]);
			if (aSiteRow == -1)//neu site
			{
				// nextSiteID scans the whole table: IDs 0, 1 and 4 give 5, and an absent table
				// gives 0.
				values[i_steID] = nextSiteID(aSite);
				aSite.WriteLine(values);
			}
			else //site existiert
			{
				object[] oldValues = aSite.CreateValues();
				aSite.ReadLine(aSiteRow, oldValues);
				string message = rsSiteAlreadyExists;
				// A route's reading table is keyed by the site's internal ID, not by its SITEID.
				int rdtRow = GetReadoutRow(true, routeID, (int)oldValues[i_steID]);
				if (rdtRow != -1)
					message += " (" + rsReadingWillBeDeleted + ')';
				message += "\r\n\n" + rsSite + ": " + values[i_steSITEID] + "\r\n" + rsRoute + ": " + aRouteName;
				if (UIUtils.YesNoBox(message, DialogResult.Yes) == DialogResult.Yes)
				{
					oldValues[i_steMTRCNF]	= values[i_steMTRCNF];
					oldValues[i_steSEQ]		= values[i_steSEQ];
					oldValues[i_steGPS]		= values[i_steGPS];
					oldValues[i_stePOINT]	= values[i_stePOINT];
					oldValues[i_stePOINTSEQ]= values[i_stePOINTSEQ];
					oldValues[i_stePOINTGPS]= values[i_stePOINTGPS];
					aSite.WriteLine(aSiteRow, oldValues);
					if (rdtRow != -1)
					{
						DeleteRouteReading(routeID, (int)oldValues[i_steID]);
						RemoveReadingFromRoute(routeID);
					}
				}
			}
			return aSiteRow == -1;
		}

		/// <summary>
		/// Lowers the done count of a route by one, never below zero, after one of its readings was
		/// deleted.
		/// </summary>
		private void RemoveReadingFromRoute(short aRouteID)
		{
			int rowID;
			object[] otherValues = Create_rts_values();
			otherValues[i_rtsROUTEID] = aRouteID;
			LoadRoute(otherValues, out rowID);
			if ((short)otherValues[i_rtsDONE] > 0)
				otherValues[i_rtsDONE] = (short)otherValues[i_rtsDONE] - 1;
			StoreRoute(otherValues, rowID);
		}

		/// <summary>
		/// Scans the file directly instead of using FindLine, because the table passed in from
		/// StoreMeterToRoute is keyed on SITEID rather than on the ID column.
		/// </summary>
		private int nextSiteID(TextFile1 site)
		{
			int result = -1;
            object[] values = site.CreateValues();
			if (File.Exists(site.FileName))
			{
				site.Open();
				try
				{
					while (site.ReadNextLine(values))
					{
						if ((int)values[i_steID] > result)
							result = (int)values[i_steID];
					}
				}
				finally
				{
					site.Close();
				}
			}
			return result + 1;
		}

		/// <summary>
		/// Copies every plan row marked READY in channel folders 0 to 7 into routes, creating a
		/// route for each route name not yet in route.tx2. The out counts give all plan rows seen
		/// and the marked ones; of the marked ones they give how many were copied as new sites and
		/// how many were skipped (no reading, or site already present).
		/// </summary>
		public void MakeRoutes(out int aMeters, out int aReady, out int aSkipped, out int aCopied)
		{
			TextFile2 rdt = Create_reading();
			TextFile2 pln = create_plan();
			object[] pln_values = pln.CreateValues();
			TextFile2 rts = Create_route();
			rts.FileName = RouteFilePath;
			Directory.CreateDirectory(Path.GetDirectoryName(rts.FileName));
			aMeters = 0;
			aReady = 0;
			aSkipped = 0;
			aCopied = 0;
			int cnt_meters = 0;
			int cnt_ready = 0;
			int cnt_skipped = 0;
			int cnt_copied = 0;
			short maxRouteID = -1;
			// Scans keys row by row until GetKey returns null to find the highest route ID; new
			// routes then get consecutive IDs after it, so existing IDs 0 to 4 and two new names
			// give 5 and 6.
			for (int aRow = 0; ; aRow ++)
			{
				object aObj = rts.GetKey(aRow);
				if (aObj == null)
					break; //gespeicherte Route(N) bis jetzt lesen
				if ((short)aObj > maxRouteID) //max RouteID merken
					maxRouteID = (short)aObj;
			}

			// The channel folder path is built from chnl directly, so this loop does not depend on
			// ChannelID.
			for (short chnl = 0; chnl < 8; chnl++)
			{//alle kanal ordner suchen
				pln.FileName = GetOffRouteDirPath(chnl) + fn_plan + ext_tx2;
				rdt.FileName = GetOffRouteDirPath(chnl) + fn_reading + ext_tx2;
				if (File.Exists(pln.FileName))
				{//im kanal planung oeffnen
					pln.Open();
					try
					{
						while (pln.ReadNextLine(pln_values))
						{//alle meter lesen
							cnt_meters ++;
							if (pln_values[i_plnREADY] != null && (bool)pln_values[i_plnREADY] == true)
							{//nur gekenzeichnet
								cnt_ready ++;
								// maxRouteID is passed by ref, so a route created for one meter is
								// not given the same ID as the next new route name.
								if (addMeterToRoute(chnl, pln_values, rdt, rts, ref maxRouteID))
									cnt_copied ++;
								else
									cnt_skipped ++;
							}
						}
						aMeters = cnt_meters;
						aReady	= cnt_ready;
						aSkipped= cnt_skipped;
						aCopied	= cnt_copied;
					}
					finally
					{
						pln.Close();
					}
				}
			}
		}

		/// <summary>
		/// Copies one plan row of a channel, found by its ID in column 0, into its route whatever
		/// its READY flag says; throws ArgumentException when the ID is not in the plan. Returns
		/// true when a new site was added.
		/// </summary>
		public bool CopyMeterToRoute(short chnl, int id)
		{
			TextFile2 rdt = Create_reading();
			TextFile2 pln = create_plan();
			object[] pln_values = pln.CreateValues();
			TextFile2 rts = Create_route();
			rts.FileName = RouteFilePath;
			Directory.CreateDirectory(Path.GetDirectoryName(rts.FileName));
			short maxRouteID = -1;
			int aRow = 0;
			for (;; aRow ++)
			{
				object aObj = rts.GetKey(aRow);
				if (aObj == null)
					break;
				if ((short)aObj > maxRouteID)
					maxRouteID = (short)aObj;
			}

			pln.FileName = GetOffRouteDirPath(chnl) + fn_plan + ext_tx2;
			rdt.FileName = GetOffRouteDirPath(chnl) + fn_reading + ext_tx2;
			int pRow = pln.FindLine(id, 0);
			if (pRow == -1)
				throw new ArgumentException("SiteID not found");
			pln.ReadLine(pRow, pln_values);
			return addMeterToRoute(chnl, pln_values, rdt, rts, ref maxRouteID);
		}

		/// <summary>
		/// Builds a site row for one plan row from the channel's reading with the same ID and adds
		/// it to the route named in the plan, creating that route when no row of route.tx2 has that
		/// name. Returns false without writing anything when the meter has no reading. The route's
		/// TOTAL rises only when a new site was added; a new route starts with DONE 0 and TOTAL 1.
		/// </summary>
		private bool addMeterToRoute(short chnl, object[] pln_values, TextFile2 reading, TextFile2 route, ref short maxRouteID)
		{
			TextFile1 site = create_site();
			object[] rdt_values = reading.CreateValues(); //reading
			object[] ste_values = site.CreateValues();
			object[] rts_values = route.CreateValues();
			int rdtRow = reading.FindLine((int)pln_values[0]);
			if (rdtRow == -1)
				return false;
			reading.ReadLine(rdtRow, rdt_values);
			ste_values[i_steCOUNTER]= rdt_values[i_rdtCOUNTER];
			ste_values[i_steMTRID]	= rdt_values[i_rdtMTRID];
			ste_values[i_steFABNO]	= rdt_values[i_rdtFABNO];
			ste_values[i_steSITEID]	= pln_values[i_plnSITEID]; //pln!
			ste_values[i_steMAN]	= rdt_values[i_rdtMAN];
			ste_values[i_steCHANNEL]= chnl;
			ste_values[i_steMTRCNF]	= rdt_values[i_rdtMTRCNF];
			ste_values[i_steDT]		= rdt_values[i_rdtDT];
			ste_values[i_steVALUE]	= rdt_values[i_rdtVALUE];
			ste_values[i_steUNIT]	= rdt_values[i_rdtUNIT];
			ste_values[i_steSEQ]	= pln_values[i_plnSEQ];
			ste_values[i_steGPS]	= pln_values[i_plnGPS];
			ste_values[i_stePOINT]	= pln_values[i_plnPOINT];
			ste_values[i_stePOINTSEQ]= pln_values[i_plnPOINTSEQ];
			ste_values[i_stePOINTGPS]= pln_values[i_plnPOINTGPS];
			short aRouteID;
			// Route names are matched in column 1 (i_rtsNAME); a name found in route.tx2 reuses
			// that route's ID.
			int rtsRow = route.FindLine(pln_values[i_plnROUTE], 1);
			if (rtsRow != -1)
				aRouteID = (short)route.GetKey(rtsRow);
			else
				aRouteID = maxRouteID = (short)(maxRouteID + 1);
			bool meterCopied = StoreMeterToRoute(aRouteID, ste_values, (string)pln_values[i_plnROUTE]);
			short oldCount;
			if (rtsRow != -1)
			{ //alt
				route.ReadLine(rtsRow, rts_values);
				if (meterCopied)
				{
					oldCount = 0;
					if (rts_values[i_rtsTOTAL] != null)
						oldCount = (short)rts_values[i_rtsTOTAL];
					rts_values[i_rtsTOTAL] = (short)(oldCount + 1);
				}
			}
			else
			{ //neu
				rts_values[i_rtsROUTEID]= aRouteID;
				rts_values[i_rtsNAME]	= pln_values[i_plnROUTE];
				rts_values[i_rtsDONE]	= (short)0;
				rts_values[i_rtsTOTAL]	= (short)1;
			}
			// One WriteLine covers both cases, with rtsRow still -1 for a new route; for an
			// existing route whose site was only updated, the row is written back unchanged.
			route.WriteLine(rtsRow, rts_values);
			return meterCopied;
		}

		/// <summary>
		/// Passes every reading of the channel last chosen through ChannelID to addMeter together
		/// with its plan row, and registers each plan row's route and point in the route-point
		/// cache with sequence 0. Readings without a plan row get a cleared plan array holding only
		/// the ID.
		/// </summary>
		public void LoadOffRoutesMeters(short channel, AddOffRoutesMeter addMeter)
		{
			string readingFileName = OffRouteReadingFilePath;
			if (!File.Exists(readingFileName))
				return;
			TextFile2 aReading = Create_reading();
			aReading.FileName = readingFileName;
			TextFile2 aPlan = create_plan();
			aPlan.FileName = OffRoutePlanFilePath;
			object[] rdt_values = aReading.CreateValues();
			object[] pln_values = aPlan.CreateValues();
			aReading.Open();
			try
			{
				// Plan rows are expected in the same order as readings. While the keys line up,
				// the row index is used directly; after the first mismatch every reading falls
				// back to a FindLine search. Example: plan IDs 1, 2, 4 against readings 1, 2, 3, 4
				// match rows 0 and 1, then search for 3 (not found) and for 4 (row 2).
				bool match = true;
				int row = 0;
				while (aReading.ReadNextLine(rdt_values))
				{
					if (match)
					{
						object aObj = aPlan.GetKey(row);
						if (aObj == null || !aObj.Equals(rdt_values[aReading.KeyColumn]))
							match = false;
					}
					if (!match)
						row = aPlan.FindLine(rdt_values[aReading.KeyColumn]);
					if (row != -1)
					{
						aPlan.ReadLine(row, pln_values);
						if (pln_values[i_plnROUTE] != null)
							UpdateRoutePointList((string)pln_values[i_plnROUTE], (short)0, (string)pln_values[i_plnPOINT], pln_values[i_plnPOINTSEQ]);
					}
					else
					{
						TextFile2.ClearValues(pln_values);
						pln_values[i_plnID] = rdt_values[aReading.KeyColumn];
					}
					addMeter(rdt_values, pln_values);
					if (match)
						row ++;
				}
			}
			finally
			{
				aReading.Close();
			}
		}

		/// <summary>
		/// Returns the ID and row of the current channel's off-route reading for the given
		/// manufacturer, counter and meter ID with the latest date, or -1 with row -1 when none
		/// matches. Later rows win ties because the comparison is &gt;=. A match without a date
		/// never replaces an earlier dated match, and if the first match has no date the next match
		/// takes its place.
		/// </summary>
		public int GetOffRouteID(short channel, string manufacturer, short counter, string mtrid, out int row)
		{
			row = -1;
			int result = -1;
			
			string readingFileName = OffRouteReadingFilePath;
			if (File.Exists(readingFileName))
			{
				TextFile2 aReading = Create_reading();
				aReading.FileName = readingFileName;
				aReading.Open();
				try
				{
					object[] values = aReading.CreateValues();
					int cnt = 0;
					object dat = null;
					while (aReading.ReadNextLine(values))
					{
						if (values[i_rdtMAN] != null && values[i_rdtMAN].Equals(manufacturer) && values[i_rdtCOUNTER] != null 
							&& values[i_rdtCOUNTER].Equals(counter) && values[i_rdtMTRID] != null 
							&& values[i_rdtMTRID].Equals(mtrid))
						{
							if (dat == null)
							{
								dat = values[i_rdtDT];
								result = (int)values[i_rdtID];
								row = cnt;
							}
							else if (values[i_rdtDT] != null && (DateTime)values[i_rdtDT] >= (DateTime)dat)
							{
								dat = values[i_rdtDT];
								result = (int)values[i_rdtID];
								row = cnt;
							}
						}
						cnt ++;
					}
				}
				finally
				{
					aReading.Close();
				}
			}
			return result;
		}

		/// <summary>
		/// True when no off-route reading except row ignorerow has the same manufacturer, counter
		/// and meter ID; pass -1 to check every row. A missing reading file counts as no clash.
		/// </summary>
		public bool CheckOffRoutesKey(short channel, string manufacturer, short counter, string mtrid, int ignorerow)
		{
			bool result = true;
			string readingFileName = OffRouteReadingFilePath;
			if (File.Exists(readingFileName))
			{
				TextFile2 aReading = Create_reading();
				aReading.FileName = readingFileName;
				aReading.Open();
				try
				{
					object[] values = aReading.CreateValues();
					int cnt = 0;
					while (aReading.ReadNextLine(values))
					{
						if (cnt != ignorerow && values[i_rdtMAN] != null && values[i_rdtMAN].Equals(manufacturer) 
							&& values[i_rdtCOUNTER] != null && values[i_rdtCOUNTER].Equals(counter) 
							&& values[i_rdtMTRID] != null && values[i_rdtMTRID].Equals(mtrid))
						{
							result = false;
							break;
						}
						cnt ++;
					}
				}
				finally
				{
					aReading.Close();
				}
			}
			return result;
		}

		/// <summary>
		/// Highest reading ID in the current channel's off-route reading table, or -1 when the
		/// table is missing or empty.
		/// </summary>
		public int GetOffRouteMaxID(short channel)
		{
			int result = -1;
			string readingFileName = OffRouteReadingFilePath;
			if (File.Exists(readingFileName))
			{
				TextFile2 aReading = Create_reading();
				aReading.FileName = readingFileName;
				aReading.Open();
				try
				{
					object[] values = aReading.CreateValues();
					while (aReading.ReadNextLine(values))
					{
						if ((int)values[i_rdtID] > result)
							result = (int)values[i_rdtID];
					}
				}
				finally
				{
					aReading.Close();
				}
			}
			return result;
		}

		/// <summary>
		/// Row of reading id in a route folder (route true) or a channel folder, picked by
		/// subdirID; -1 when the table or row is missing. Works without RouteID or ChannelID being
		/// set.
		/// </summary>
		public int GetReadoutRow(bool route, short subdirID, int id)
		{
			int result = -1;
			string readingFileName;
			if (route)
				readingFileName = GetRouteDirPath(subdirID) + fn_reading + ext_tx2;
			else
				readingFileName = GetOffRouteDirPath(subdirID) + fn_reading + ext_tx2;
			if (File.Exists(readingFileName))
			{
				TextFile2 aReading = Create_reading();
				aReading.FileName = readingFileName;
				result = aReading.FindLine(id);
			}
			return result;
		}

		/// <summary>
		/// Reads a row of the current channel's reading table into rdt_values; a row of -1 or a
		/// missing table leaves the array untouched.
		/// </summary>
		public void LoadOffRouteReadout(int row, object[] rdt_values)
		{
			if (row == -1)
				return;
			string readingFileName = OffRouteReadingFilePath;
			if (!File.Exists(readingFileName))
				return;
			TextFile2 aReading = Create_reading();
			aReading.FileName = readingFileName;
			aReading.ReadLine(row, rdt_values);
		}

		/// <summary>
		/// Finds reading aRowID by its ID key in the current route folder, fills rdt_values and
		/// returns the row, or returns -1 and leaves the array untouched.
		/// </summary>
		public int LoadRouteReadout(int aRowID, object[] rdt_values)
		{
			int result = -1;
			if (File.Exists(RouteReadingFilePath))
			{
				TextFile2 aReading = Create_reading();
				aReading.FileName = RouteReadingFilePath;
				result = aReading.FindLine(aRowID);
				if (result >= 0)
					aReading.ReadLine(result, rdt_values);
			}
			return result;
		}

		/// <summary>
		/// Stamps the current ReaderID into the reading and writes it into the current route or
		/// channel table at the given row. Unlike StoreRouteReadout, the row is not searched, so it
		/// must come from a lookup on the same table.
		/// </summary>
		public void StoreReadout(bool route, int row, object[] rdt_values)
		{
			rdt_values[i_rdtRDRID] = (object)this._ReaderID;
			TextFile2 rdt = Create_reading();
			if (route)
				rdt.FileName = RouteReadingFilePath;
			else
				rdt.FileName = OffRouteReadingFilePath;
			rdt.WriteLine(row, rdt_values);
		}

		/// <summary>
		/// Fills a plan array from the current channel's plan, using the ID already in
		/// pln_values[i_plnID]; leaves it as it is when the plan or ID is missing.
		/// </summary>
		public void LoadOffRoutesm(object[] pln_values)
		{
			if (!File.Exists(OffRoutePlanFilePath))
				return;
			TextFile2 aPlan = create_plan();
			aPlan.FileName = OffRoutePlanFilePath;
			int pRow = aPlan.FindLine(pln_values[i_plnID]);
			if (pRow == -1)
				return;
			aPlan.ReadLine(pRow, pln_values);
		}

		/// <summary>
		/// Loads the reading and plan rows of the current channel for the ID in rdt_values[i_rdtID]
		/// and returns the reading row. The plan row at the same index is tried first, because
		/// StoreOffRoute appends new rows to both tables together; the plan is searched only on a
		/// key mismatch. Each missing file or row stops the load and leaves the remaining array
		/// unchanged.
		/// </summary>
		public void LoadOffRoute(object[] rdt_values, object[] pln_values, out int row)
		{
			row = -1;
			if (!File.Exists(OffRouteReadingFilePath))
				return;
			TextFile2 aReading = Create_reading();
			aReading.FileName = OffRouteReadingFilePath;
			row = aReading.FindLine(rdt_values[i_rdtID]);
			if (row == -1)
				return;
			aReading.ReadLine(row, rdt_values);

			if (!File.Exists(OffRoutePlanFilePath))
				return;
			TextFile2 aPlan = create_plan();
			aPlan.FileName = OffRoutePlanFilePath;
			int pRow = -1;
			object aObj = aPlan.GetKey(row);
			if (aObj != null && aObj.Equals(rdt_values[i_rdtID]))
				pRow = row;
			else
				pRow = aPlan.FindLine(rdt_values[i_rdtID]);
			if (pRow == -1)
				return;
			aPlan.ReadLine(pRow, pln_values);
		}

		/// <summary>
		/// Writes a reading and its plan row for the current channel, creating the folder if
		/// needed. With row -1 both are added as new lines. Otherwise the reading is overwritten at
		/// row and the plan row is found the way LoadOffRoute finds it, with a new plan line added
		/// when the ID is not in the plan.
		/// </summary>
		public void StoreOffRoute(object[] rdt_values, object[] pln_values, int row)
		{
			TextFile2 aReading = Create_reading();
			aReading.FileName = OffRouteReadingFilePath;
			Directory.CreateDirectory(Path.GetDirectoryName(aReading.FileName));
			if (row == -1)
				aReading.WriteLine(rdt_values);
			else
				aReading.WriteLine(row, rdt_values);

			TextFile2 aPlan = create_plan();
			aPlan.FileName = OffRoutePlanFilePath;
			int pRow = -1;
			if (row != -1)
			{
				object aObj = aPlan.GetKey(row);
				if (aObj != null && aObj.Equals(pln_values[i_plnID]))
					pRow = row;
				else
					pRow = aPlan.FindLine(pln_values[i_plnID]);
			}
			if (pRow == -1)
				aPlan.WriteLine(pln_values);
			else
				aPlan.WriteLine(pRow, pln_values);
		}

		/// <summary>
		/// Stamps ReaderID and writes a reading into the current route folder, replacing the row
		/// with the same ID; the row is searched each time, so callers need no row index.
		/// </summary>
		public void StoreRouteReadout(object[] rdt_values)
		{
			rdt_values[i_rdtRDRID] = (object)this._ReaderID;
			TextFile2 rdt = Create_reading();
			rdt.FileName = RouteReadingFilePath;
            Directory.CreateDirectory(Path.GetDirectoryName(rdt.FileName));
			int row = rdt.FindLine(rdt_values[i_rdtID]);
			rdt.WriteLine(row, rdt_values);
		}

		/// <summary>
		/// Removes reading id from a route folder by copying all other rows to ~reading.tx2 and
		/// renaming that copy over the original. The removed row's readout, event and log files are
		/// deleted when their flags are set. Rows with a null ID are dropped as well, and when no
		/// row was copied the temporary file is never written, so the reading table ends up
		/// removed.
		/// </summary>
		public void DeleteRouteReading(short routeID, int id)
		{
			string readingFileName = GetRouteDirPath(routeID) + fn_reading + ext_tx2;
			if (!File.Exists(readingFileName))
				return;
			TextFile2 aReading = Create_reading();
			aReading.FileName = readingFileName;
			TextFile2 aTmpReading = Create_reading();
			aTmpReading.FileName = GetRouteDirPath(routeID) + '~' + fn_reading + ext_tx2;
			// A temporary file left from an earlier call is removed first, so kept rows are not
			// added after stale content.
			File.Delete(aTmpReading.FileName);
			object[] values = aReading.CreateValues();
			aReading.Open();
			try
			{
				while (aReading.ReadNextLine(values))
				{
					if (values[i_rdtID] != null && (int)values[i_rdtID] != id)
						aTmpReading.WriteLine(values);
					else if (values[i_rdtTEMPLATE] != null)
					{
						if (values[i_rdtREADOUT] != null && (bool)values[i_rdtREADOUT])
						{
							readingFileName = GetRouteReadoutFilePath((string)values[i_rdtTEMPLATE], routeID);
							File.Delete(readingFileName);
						}
						if (values[i_rdtEVENT] != null && (bool)values[i_rdtEVENT])
						{
							readingFileName = GetRouteEventsFilePath((string)values[i_rdtTEMPLATE], routeID);
							File.Delete(readingFileName);
						}
						if (values[i_rdtLOG] != null && (bool)values[i_rdtLOG])
						{
							readingFileName = GetRouteLogFilePath((string)values[i_rdtTEMPLATE], routeID);
							File.Delete(readingFileName);
						}
					}
				}
			}
			finally
			{
				aReading.Close();
			}
			// The original is deleted only after the copy is complete and its reader closed; the
			// copy then takes its name.
			File.Delete(aReading.FileName);
			if (File.Exists(aTmpReading.FileName))
				File.Move(aTmpReading.FileName, aReading.FileName);
		}

		/// <summary>
		/// Removes a route's line from route.tx2 and deletes its whole folder with sites, readings
		/// and all readout, event and log files.
		/// </summary>
		public void DeleteRoute(short routeID)
		{
			TextFile2 rts = Create_route();
			rts.FileName = RouteFilePath;
			int row = rts.FindLine(routeID);
			if (row != -1)
				rts.DeleteLine(row);
			Directory.Delete(GetRouteDirPath(routeID), true);
		}

		/// <summary>
		/// Removes a site and its reading from a route folder by site ID (column 0 of both tables),
		/// first deleting the reading's flagged readout, event and log files. The route's TOTAL
		/// drops by one when the site existed, and DONE drops too when a reading was removed.
		/// </summary>
		public void DeleteSite(short routeID, int siteID)
		{ //route reading
			TextFile2 aReading = null;
			TextFile2 aRoute = null;
			TextFile1 aSite = null;
			try
			{
				bool rdtOk = false;
				string routeDir = GetRouteDirPath(routeID);
				aReading = Create_reading();
				aReading.FileName = routeDir + fn_reading + ext_tx2;
				int row = aReading.FindLine(siteID);
				if (row != -1)
				{
					object[] dr = aReading.CreateValues();
					aReading.ReadLine(row, dr);
					if (dr[i_rdtEVENT] != null && (bool)dr[i_rdtEVENT])
						File.Delete(GetRouteEventsFilePath((string)dr[i_rdtTEMPLATE], routeID));
					if (dr[i_rdtREADOUT] != null && (bool)dr[i_rdtREADOUT])
						File.Delete(GetRouteReadoutFilePath((string)dr[i_rdtTEMPLATE], routeID));
					if (dr[i_rdtLOG] != null && (bool)dr[i_rdtLOG])
						File.Delete(GetRouteLogFilePath((string)dr[i_rdtTEMPLATE], routeID));
					aReading.Close();
					aReading.DeleteLine(row);
					rdtOk = true;
				}

				aSite = create_site();
				aSite.FileName = routeDir + fn_site + ext_tx1;
				row = aSite.FindLine(siteID);
				if (row != -1)
				{
					aSite.DeleteLine(row);

					aRoute = Create_route();
					aRoute.FileName = RouteFilePath;
					row = aRoute.FindLine(routeID);
					if (row != -1)
					{ //decrement total
						object[] rts_values = aRoute.CreateValues();
						aRoute.ReadLine(row, rts_values);
						rts_values[i_rtsTOTAL] = (short)((short)rts_values[i_rtsTOTAL] - 1);
						if (rdtOk)
							rts_values[i_rtsDONE] = (short)((short)rts_values[i_rtsDONE] - 1);
						aRoute.WriteLine(row, rts_values);
					}
				}
			}
			finally
			{
				// Every table touched is closed here even when a delete or write throws.
				if (aReading != null)
					aReading.Close();
				if (aSite != null)
					aSite.Close();
				if (aRoute != null)
					aRoute.Close();
			}
		}

		/// <summary>
		/// Removes off-route reading id and its plan row from the current channel, rewriting each
		/// table through a ~ temporary copy as DeleteRouteReading does. Flagged readout, event and
		/// log files of the removed reading are deleted from the channel folder.
		/// </summary>
		public void DeleteOffRoute(int id)
		{
			string readingFileName = OffRouteReadingFilePath;
			if (!File.Exists(readingFileName))
				return;
			TextFile2 aReading = Create_reading();
			aReading.FileName = readingFileName;
			TextFile2 aTmpReading = Create_reading();
			aTmpReading.FileName = OffRouteDirPath + '~' + fn_reading + ext_tx2;
			File.Delete(aTmpReading.FileName);
			object[] values = aReading.CreateValues();
			aReading.Open();
			try
			{
				while (aReading.ReadNextLine(values))
				{
					if (values[i_rdtID] != null && (int)values[i_rdtID] != id)
						aTmpReading.WriteLine(values);
					else if (values[i_rdtTEMPLATE] != null) //delete readout, event or log
					{
						if (values[i_rdtREADOUT] != null && (bool)values[i_rdtREADOUT])
							File.Delete(GetReadoutFilePath((string)values[i_rdtTEMPLATE], false));
						if (values[i_rdtEVENT] != null && (bool)values[i_rdtEVENT])
							File.Delete(GetEventsFilePath((string)values[i_rdtTEMPLATE], false));
						if (values[i_rdtLOG] != null && (bool)values[i_rdtLOG])
							File.Delete(GetLogFilePath((string)values[i_rdtTEMPLATE], false));
					}
				}
			}
			finally
			{
				aReading.Close();
			}
			File.Delete(aReading.FileName);
			if (File.Exists(aTmpReading.FileName))
				File.Move(aTmpReading.FileName, aReading.FileName);

			//erst plan lesen, wenn reading erledigt und readout gelöscht ist
			string planFileName = OffRoutePlanFilePath;
			if (!File.Exists(planFileName))
				return;
			TextFile2 aPlan = create_plan();
			aPlan.FileName = OffRoutePlanFilePath;
			TextFile2 aTmpPlan = create_plan();
			aTmpPlan.FileName = OffRouteDirPath + '~' + fn_plan + ext_tx2;
			File.Delete(aTmpPlan.FileName);
			values = aPlan.CreateValues();
			aPlan.Open();
			try
			{
				while (aPlan.ReadNextLine(values))
				{
					// Plan rows with a null ID are dropped along with the removed one.
					if (values[i_plnID] != null && (int)values[i_plnID] != id)
						aTmpPlan.WriteLine(values);
				}
			}
			finally
			{
				aPlan.Close();
			}
			File.Delete(aPlan.FileName);
			if (File.Exists(aTmpPlan.FileName))
				File.Move(aTmpPlan.FileName, aPlan.FileName);
		}

		/// <summary>
		/// Deletes the current channel folder, taken from ChannelID, with its reading, plan and
		/// per-reading files.
		/// </summary>
		public void DeleteOffRouteAll(short channel)
		{
            Directory.Delete(OffRouteDirPath, true);
		}

		/// <summary>
		/// Passes every site of the current route to addMeter together with its reading, matched by
		/// site ID in column 0, and counts in done the readings that RdtStatus.IsRead accepts. A
		/// site without a reading gets a cleared array holding the site ID and status 1, the status
		/// GetStatus gives a reading without value, alarm or comment.
		/// </summary>
		public void LoadRouteSites(AddRouteSite addMeter ,ref int done)
		{
			if (!File.Exists(RouteSiteFilePath))
				return;
			TextFile1 aSite = create_site();
			aSite.FileName = RouteSiteFilePath;
			TextFile2 aReading = Create_reading();
			aReading.FileName = RouteReadingFilePath;
			object[] ste_values = aSite.CreateValues();
			object[] rdt_values = aReading.CreateValues();
			done = 0;
			aSite.Open();
			try
			{
				while (aSite.ReadNextLine(ste_values))
				{
					int row = aReading.FindLine(ste_values[aSite.KeyColumn]);
					if (row != -1)
					{
						aReading.ReadLine(row, rdt_values);
						if (RdtStatus.IsRead(rdt_values[i_rdtSTATUS]))
							done ++;
					}
					else
					{
						TextFile2.ClearValues(rdt_values);
						rdt_values[i_rdtID] = ste_values[aSite.KeyColumn];
						rdt_values[i_rdtSTATUS] = (byte)1;
					}
					addMeter(ste_values, rdt_values);
				}
			}
			finally
			{
				aSite.Close();
			}
		}

		/// <summary>
		/// Reads the whole log of a reading as UTF-16 text; log is null when no log file exists.
		/// </summary>
		public void LoadLog(string template, bool route, out string log)
		{
			string fileName = GetLogFilePath(template, route);
			if (!File.Exists(fileName))
			{
				log = null;
				return;
			}
			StreamReader aReader = new StreamReader(fileName, System.Text.Encoding.Unicode);
			try
			{
				log = aReader.ReadToEnd();
			}
			finally
			{
				if (aReader != null)
					aReader.Close();
			}
		}

		/// <summary>
		/// Writes log as UTF-16, replacing any earlier file, and returns true. A null or empty log
		/// writes nothing, leaves an existing file as it is and returns false.
		/// </summary>
		public bool StoreLog(string template, bool route, string log)
		{
			if (log != null && log != "")
			{
				string fileName = GetLogFilePath(template, route);
				Directory.CreateDirectory(Path.GetDirectoryName(fileName));
				StreamWriter aWriter = new StreamWriter(fileName, false, System.Text.Encoding.Unicode);
				try
				{
					aWriter.Write(log);
				}
				finally
				{
					if (aWriter != null)
						aWriter.Close();
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Loads the reading's event file and passes each event to addEvent; nothing happens when
		/// the file is missing.
		/// </summary>
		public void DisplayEvents(string template, bool route, AddEvent addEvent)
		{
			string fileName = GetEventsFilePath(template, route);
			if (!File.Exists(fileName))
				return;
			BinFile aFile = new BinFile(fileName);
			EventCollection events = new EventCollection();
			events.Load(aFile);
			foreach (Event anEvent in events)
				addEvent(anEvent);
		}

		/// <summary>
		/// Returns the description of the first info event of type comment in the reading's event
		/// file. Returns null when there is none, when the file is missing, or when it cannot be
		/// read, because any exception while loading is swallowed.
		/// </summary>
		public string LoadComment(string template, bool route)
		{
			string fileName = GetEventsFilePath(template, route);
			if (!File.Exists(fileName))
				return null;
			BinFile aFile = new BinFile(fileName);
			EventCollection events = new EventCollection();
			try
			{
				events.Load(aFile);
				foreach (Event anEvent in events)
				{
					if ((byte)anEvent.Kind == (short)EventKind.Info && (short)anEvent.Type == (short)EventType.Comment)
						return anEvent.Description;
				}
			}
			catch
			{}
			return null;
		}

		/// <summary>
		/// Replaces the comment event of a reading. An empty template is replaced by a new one and
		/// returned through ref, so the caller can store it in the reading row. The first existing
		/// comment event is removed and, when comment is non-empty, a new one stamped now is added;
		/// the file is rewritten when anything changed, or deleted once no events remain. eventType
		/// reports alarm when errors remain, info-with-comment when a comment is left in a file
		/// that still exists, and plain info otherwise; the return value says whether the event
		/// file exists.
		/// </summary>
		public bool StoreComment(ref string template, bool route, string comment, out MeterEventType eventType)
		{
			EventCollection events = new EventCollection();
			if (template == null || template == "")
				template = CreateFileNameTemplate();
			string fileName = GetEventsFilePath(template, route);
			bool change = false;
			BinFile aFile = new BinFile(fileName);
			if (File.Exists(fileName))
			{
				events.Load(aFile);
				foreach (Event anEvent in events)
				{
					// Only the first comment event is removed; because every call removes one
					// before adding one, a file written only here keeps at most one comment.
					if ((short)anEvent.Type == (short)EventType.Comment)
					{
						events.Remove(anEvent);
						change = true;
						break;
					}
				}
			}
			if (comment != null && comment != "")
			{
				events.Add(new Event((EventKind)EventKind.Info, (EventType)EventType.Comment, DateTime.Now, null, comment));
				change = true;
			}
			if (change)
			{
				if (events.Count > 0)
				{
					events.Store(aFile);
					aFile.Close();
				}
				else
				{
					File.Delete(fileName);
					aFile = null;
				}
			}
			if (events.HasErrors)
				eventType = MeterEventType.evnAlarm;
			else if (events.HasComment && aFile != null)
				eventType = MeterEventType.evnOnlyInfoAndComment;
			else
				eventType = MeterEventType.evnOnlyInfo;
			return File.Exists(fileName);
		}

		/// <summary>
		/// Recent-value lists kept in the configuration, each capped at 10 entries with the newest
		/// first.
		/// </summary>
		public string[] LoadLastScoutAddresses()
		{
			return LoadStringListFromConfig(cfLastScoutAddresses);
		}

		public void StoreLastScoutAddress(string address)
		{
			StoreStringListValueToConfig(cfLastScoutAddresses, address, 10);
		}

		public string[] LoadLastAlrenoRFAddresses()
		{
			return LoadStringListFromConfig(cfLastAlrenoRFAddresses);
		}

		public void StoreLastAlrenoRFAddress(string address)
		{
			StoreStringListValueToConfig(cfLastAlrenoRFAddresses, address, 10);
		}

		public void StoreLastAlrenoRFEncryptionKey(string aEncKey)
		{
			StoreStringListValueToConfig(cfLastAlrenoRFEncKeys, aEncKey, 10);
		}

		public string[] LoadLastAlrenoRFRFEncryptionKeys()
		{
			return LoadStringListFromConfig(cfLastAlrenoRFEncKeys);
		}

		public string[] LoadLastTransponderIDs()
		{
			return LoadStringListFromConfig(cfLastTransponderIDs);
		}

		public void StoreLastLastTransponderID(string aTranspID)
		{
			StoreStringListValueToConfig(cfLastTransponderIDs, aTranspID, 10);
		}

		public string[] LoadLastAlrenoMeterIDs()
		{
			return LoadStringListFromConfig(cfLastAlrenoMeterIDs);
		}

		public void StoreLastLastAlrenoMeterID(string aMeterID)
		{
			StoreStringListValueToConfig(cfLastAlrenoMeterIDs, aMeterID, 10);
		}

		/// <summary>
		/// Splits the comma list stored under aKeyName into trimmed, non-empty entries; a missing
		/// entry gives an empty array. A value that contains a comma comes back as two entries.
		/// </summary>
		public string[] LoadStringListFromConfig(string aKeyName)
		{
			string value = (string)Config.GetValue(cfDataManager, aKeyName, typeof(string), "");
			ArrayList result = new ArrayList();
			foreach (string anString in value.Split(','))
			{
				string aString = anString.Trim();
				if (aString != "")
					result.Add(aString);
			}
			return (string[])result.ToArray(typeof(string));
		}

		/// <summary>
		/// Puts aValue at the front of the list, drops its earlier occurrence, keeps at most
		/// aMaxCount entries and saves the configuration. Example with a maximum of 10: list A,B,C
		/// and value B give B,A,C.
		/// </summary>
		public void StoreStringListValueToConfig(string aKeyName, string aValue, int aMaxCount)
		{
			string[] orgValues = LoadStringListFromConfig(aKeyName);
			string newValue = aValue;
			// The loop stops before index aMaxCount-1, so at most aMaxCount-1 old entries follow
			// the new one; a skipped duplicate still uses up a place.
			for (int c = 0; c < orgValues.Length; c++)
			{
				if (c + 1 == aMaxCount)
					break;
				if (aValue != orgValues[c])
					newValue += ',' + orgValues[c];
			}
			Config.SetValue(cfDataManager, aKeyName, newValue);
			Config.Save();
		}

		/// <summary>
		/// Fills routes with the names in route.tx2, sorted; the list is cleared first and stays
		/// empty when there is no route table.
		/// </summary>
		public void GetRouteNames(ArrayList routes)
		{
			routes.Clear();
			TextFile2 aRoute = Create_route();
			aRoute.FileName	= RouteFilePath;
			if (File.Exists(aRoute.FileName))
			{
				object[] values = Create_rts_values();
				aRoute.Open();
				while (aRoute.ReadNextLine(values))
					routes.Add(values[i_rtsNAME]);
				aRoute.Close();
				routes.Sort();
			}
		}

		/// <summary>
		/// Adds to the names from route.tx2 every route name used in a channel's plan that is not
		/// already listed, comparing without case, and sorts the list again.
		/// </summary>
		public void GetRouteNames(ArrayList routes, short aChannel)
		{
			GetRouteNames(routes);
			TextFile2 aPlan = create_plan();
			aPlan.FileName = GetOffRouteDirPath(aChannel) + fn_plan + ext_tx2;
			if (File.Exists(aPlan.FileName))
			{
				object[] values = Create_pln_values();
				aPlan.Open();
				while (aPlan.ReadNextLine(values))
				{
					if (values[i_plnROUTE] != null)
					{
						bool found = false;
						string value = values[i_plnROUTE].ToString();
						foreach (string aName in routes)
						{
							if (string.Compare(aName, value, true) == 0)
							{
								found = true;
								break;
							}
						}
						if (!found)
							routes.Add(value);
					}
				}
				aPlan.Close();
				routes.Sort();
			}
		}
		#endregion //Instance

		#region RouteCollection
		/// <summary>
		/// Cache of route names with their highest sequence and their points' sequences, filled by
		/// UpdateRoutePointList and by GetPointSeq.
		/// </summary>
		private RouteCollection routeList;

		public void UpdateRoutePointList(string aRouteName, object aSeq, string aPointName, object aPointSeq)
		{
			routeList.Update(aRouteName, aSeq, aPointName, aPointSeq);
		}

		/// <summary>
		/// Fills points with the sorted point names the cache holds for route.
		/// </summary>
		public void GetPointNames(string route, ArrayList points)
		{
			points.Clear();
			RoutePointCollection routePoints = routeList[route];
			points.AddRange(routePoints.Names);
			points.Sort();
		}

		/// <summary>liefert naechste Sequence der Route</summary>
		/// <param name="routeName">Name der Route</param>
		public short GetNextSeq(string routeName)
		{
			// A cached route answers from its stored MaxSeq. Otherwise the route is found by name
			// in route.tx2 and the highest SEQ in its site table is used. Example: sites with SEQ
			// 1, 3 and 2 give 4 and cache MaxSeq 3; an unknown route or one without sites gives 1.
			int listIndex = routeList.IndexOf(routeName);
			if (listIndex != -1)
				return (short)(routeList[listIndex].MaxSeq + 1);
			short maxSeq = 0;
			string siteFilePath = RouteFilePath;
			if (File.Exists(siteFilePath))
			{
				TextFile2 route = Create_route();
				route.FileName = siteFilePath;
				int index = route.FindLine(routeName, 1);
				if (index != -1)
				{
                    object[] rts_values = route.CreateValues();
					route.ReadLine(index, rts_values);
					siteFilePath = GetRouteDirPath((short)rts_values[i_rtsROUTEID]) + fn_site + ext_tx1;
					if (File.Exists(siteFilePath))
					{
						TextFile1 site = create_site();
						site.FileName = siteFilePath;
						object[] ste_values = site.CreateValues();
						site.Open();
						try
						{
							while (site.ReadNextLine(ste_values))
							{
								if (ste_values[i_steSEQ] != null && (short)ste_values[i_steSEQ] > maxSeq)
									maxSeq = (short)ste_values[i_steSEQ];
							}
						}
						finally
						{
							site.Close();
						}
					}
				}
			}
			// Only a non-zero maximum is cached, so a route without sequenced sites is read from
			// disk again on the next call.
			if (maxSeq != 0)
				routeList[routeName].MaxSeq = maxSeq;
			return (short)(maxSeq + 1);
		}

		/// <summary>liefert naechste PointSequence der Route</summary>
		/// <param name="routeName">Name der Route</param>
		public short GetPointSeq(string routeName, string pointName)
		{
			// A point already cached returns its stored sequence. Otherwise the route's sites are
			// scanned: a site with the same point name (case ignored) and a non-zero point
			// sequence supplies that sequence, which is then cached; if there is none, the result
			// is one past the highest point sequence of the other sites. Example: with points A=1
			// and B=2, asking for C gives 3 and asking for B gives 2.
			int listIndex = routeList.IndexOf(routeName);
			if (listIndex != -1)
			{
				RoutePointCollection points = routeList[listIndex];
				listIndex = points.IndexOf(pointName);
				if (listIndex != -1)
					return points[listIndex];
			}
			short result = 0;
			short maxSeq = 0;
			string siteFilePath = RouteFilePath;
			if (File.Exists(siteFilePath))
			{
				TextFile2 route = Create_route();
				route.FileName = siteFilePath;
				int index = route.FindLine(routeName, 1);
				if (index != -1)
				{
                    object[] rts_values = route.CreateValues();
					route.ReadLine(index, rts_values);
					siteFilePath = GetRouteDirPath((short)rts_values[i_rtsROUTEID]) + fn_site + ext_tx1;
					if (File.Exists(siteFilePath))
					{
						TextFile1 site = create_site();
						site.FileName = siteFilePath;
						object[] ste_values = site.CreateValues();
						site.Open();
						try
						{
							while (site.ReadNextLine(ste_values))
							{
								object anOb = ste_values[i_stePOINTSEQ];
								if (anOb != null)
								{
									short aSeq = (short)anOb;
									if (string.Compare((string)ste_values[i_stePOINT], pointName, true) == 0 && aSeq != 0)
										result = aSeq;
									else if (aSeq > maxSeq)
										maxSeq = aSeq;
								}
							}
						}
						finally
						{
							site.Close();
						}
					}
				}
			}
			if (result != 0)
				routeList.Update(routeName, (short)0, pointName, result);
			else
				result = (short)(maxSeq + 1);
			return result;
		}
		#endregion RouteCollection

		#region RouteCollection
		
		/// <summary>
		/// Converts a plan table written with a 32-wide site-ID column to the current 41-wide
		/// layout in place. The first line's length tells the layouts apart: 213 characters is
		/// 10+1+32+64+5+32+32+5+32. Rows are read with the narrow layout, written to PlanNew.tx2
		/// with the current one, and the new file then replaces the original; any other length
		/// leaves the file as it is.
		/// </summary>
		private static void UpdatePlanStructure(TextFile2 aPlan)
		{ //Version 1.0.0.10
			StreamReader aReader = null;
			TextFile2 source = null;
			TextFile2 dest = null;
			try
			{
				if (!File.Exists(aPlan.FileName))
					return;

				aReader = new StreamReader(aPlan.FileName);
				string aLine = aReader.ReadLine();
				aReader.Close();
				aReader = null;

				if (aLine.Length == 213)
				{
					source = create_plan();
					// Each create_plan call builds a new width array, so narrowing the column here
					// leaves dest at 41.
					source.ColumnSizes[i_plnSITEID] = 32;
					source.FileName = aPlan.FileName;
					dest = create_plan();
					dest.FileName = Path.Combine(Path.GetDirectoryName(source.FileName), "PlanNew.tx2");
					object[] values = dest.CreateValues();
					File.Delete(dest.FileName);
					source.Open();
					dest.Create();
					while (source.ReadNextLine(values))
						dest.WriteNextLine(values);
					dest.Close();
					source.Close();
					File.Delete(source.FileName);
					// The original is deleted only after both files are closed; the converted copy
					// then takes its name.
					File.Move(dest.FileName, source.FileName);
				}
			}
			catch (Exception e)
			{
				// Any failure is shown to the user and the open files are closed; the original
				// plan stays in place unless the failure came after its deletion.
				UIUtils.ErrorBox(e.Message);
				if (aReader != null)
					aReader.Close();
				if (source != null)
					source.Close();
				if (dest != null)
					dest.Close();
			}
		}
		#endregion //RouteCollection


		#region Protected Variables
		/// <summary>
		/// Current channel and route selection and the paths derived from them; they are written
		/// only through the property setters, which keeps each file path in step with its folder.
		/// </summary>
		private short _Channel;
		private short _RouteID;
		private string  _OffRoutesDirPath;
		private string  _OffRouteDirPath;
		private string  _OffRouteReadingFilePath;
		private string  _OffRoutePlanFilePath;

		private string  _RoutesDirPath;
		private string  _RouteFilePath;
		private string  _RouteDirPath;
		private string  _RouteReadingFilePath;
		private string  _RouteSiteFilePath;
	
		private string _LoggerValuesDirPath;
		private string _MonthlyValuesDirPath;
		private string _LoggerValuesFilePath;
		private string _MonthlyValuesFilePath;

		/// <summary>
		/// Last ID handed out for stored-values entries; 0 until it has been read from the index.
		/// </summary>
		private int _NextLoggerValuesID;
		private int _NextMonthlyValuesID;
		#endregion

		#region Properties
		/// <summary>
		/// Picks the off-route channel whose folder the off-route methods use; 7 gives channel007
		/// below OffRoutesDirPath.
		/// </summary>
		public short ChannelID
		{
			set
			{
				_Channel = value;
				this.OffRouteDirPath = OffRoutesDirPath + dir_channel + (value).ToString("D3") + Path.DirectorySeparatorChar;
			}
		}

		/// <summary>
		/// Setting a route points RouteDirPath, and through it the route reading and site files, at
		/// routeNNN.
		/// </summary>
		public short RouteID
		{
			get
			{
				return _RouteID;
			}

			set
			{
				_RouteID = value;
				this.RouteDirPath = RoutesDirPath + dir_route + (value).ToString("D3") + Path.DirectorySeparatorChar;
			}
		}

		public string OffRoutesDirPath
		{
			get
			{
				return _OffRoutesDirPath;
			}
			set
			{
				_OffRoutesDirPath = value;
			}
		}

		/// <summary>
		/// Setting the channel folder also sets the reading and plan file paths, so both always
		/// follow it.
		/// </summary>
		public string OffRouteDirPath
		{
			get
			{
				return _OffRouteDirPath;
			}
			set
			{
				_OffRouteDirPath = value;
				this._OffRouteReadingFilePath = value + ReadingFileName;
				this._OffRoutePlanFilePath = value + PlanFileName;
			}
		}

		public string OffRouteReadingFilePath
		{
			get
			{
				return _OffRouteReadingFilePath;
			}
		}

		public string OffRoutePlanFilePath
		{
			get
			{
				return _OffRoutePlanFilePath;
			}
		}

		/// <summary>
		/// Also sets RouteFilePath, the route list inside this folder.
		/// </summary>
		public string RoutesDirPath
		{
			get
			{
				return _RoutesDirPath;
			}
			set
			{
				_RoutesDirPath = value;
				_RouteFilePath = value + RouteFileName;
			}
		}

		public string RouteFilePath
		{
			get
			{
				return _RouteFilePath;
			}
		}

		public string RouteDirPath
		{
			get
			{
				return _RouteDirPath;
			}
			set
			{
				_RouteDirPath = value;
				_RouteReadingFilePath = value + ReadingFileName;
				_RouteSiteFilePath = value + SiteFileName;
			}
		}

		public string RouteReadingFilePath
		{
			get
			{
				return _RouteReadingFilePath;
			}
		}

		public string RouteSiteFilePath
		{
			get
			{
				return _RouteSiteFilePath;
			}
		}
	
		/// <summary>
		/// The logger and monthly folder setters also set the paths of their storedvalues.tx2
		/// index.
		/// </summary>
		public string LoggerValuesDirPath
		{
			get
			{
				return _LoggerValuesDirPath;
			}
			set
			{
				_LoggerValuesDirPath = value;
				_LoggerValuesFilePath = value + StoredValuesFileName;
			}
		}

		public string MonthlyValuesDirPath
		{
			get
			{
				return _MonthlyValuesDirPath;
			}
			set
			{
				_MonthlyValuesDirPath = value;
				_MonthlyValuesFilePath = value + StoredValuesFileName;
			}
		}

		public string LoggerValuesFilePath
		{
			get
			{
				return _LoggerValuesFilePath;
			}
		}

		public string MonthlyValuesFilePath
		{
			get
			{
				return _MonthlyValuesFilePath;
			}
		}

		/// <summary>
		/// Hands out increasing logger-value IDs, starting after the highest ID in the logger
		/// index: a maximum of 7 gives 8 on the first call and 9 on the next. The index is read
		/// only on the first call; later IDs come from the counter alone.
		/// </summary>
		public int NextLoggerValuesID
		{
			get
			{
				if (_NextLoggerValuesID == 0) //not initialized
					_NextLoggerValuesID = GetMaxIDFromStoredValues(LoggerValuesFilePath);
				return ++_NextLoggerValuesID;
			}
		}

		/// <summary>
		/// Same scheme for monthly-value IDs, using the monthly index.
		/// </summary>
		public int NextMonthlyValuesID
		{
			get
			{
				if (_NextMonthlyValuesID == 0) //not initialized
					_NextMonthlyValuesID = GetMaxIDFromStoredValues(MonthlyValuesFilePath);
				return ++_NextMonthlyValuesID;
			}
		}
		#endregion

		#region Data
		private string _DataDirName;
		/// <summary>
		/// Setting the data directory derives the off-routes, routes, logger and monthly folders
		/// beneath it, so the route list becomes routes\route.tx2 there. Channel and route folders
		/// keep their old paths until ChannelID and RouteID are set again.
		/// </summary>
		public string DataDirPath
		{
			get
			{
				return _DataDirName;
			}
			set
			{
				_DataDirName = value;
				this.OffRoutesDirPath = value + DirOffRoutes + Path.DirectorySeparatorChar;
				this.RoutesDirPath = value + DirRoutes + Path.DirectorySeparatorChar;
				this.LoggerValuesDirPath = value + DirLoggerValues + Path.DirectorySeparatorChar;
				this.MonthlyValuesDirPath = value + DirMonthlyValues + Path.DirectorySeparatorChar;
			}
		}

		/// <summary>
		/// Written into the RDRID column of every reading stored by StoreReadout and
		/// StoreRouteReadout.
		/// </summary>
		private object _ReaderID;
		public object ReaderID
		{
			get
			{
				return _ReaderID;
			}
			set
			{
				_ReaderID = value;
			}
		}

		/// <summary>
		/// Setting the level also passes it to the main form when that form is an FoMain.
		/// </summary>
		private AccessLevel _AccessLevel;
		public AccessLevel AccessLevel
		{
			get
			{
				return _AccessLevel;
			}
			set
			{
				_AccessLevel = value;
				if (Program.MainForm is FoMain)
					((FoMain)Program.MainForm).AccessLevel = value;
			}
		}

		/// <summary>
		/// Application configuration holding the DataManager section with the recent-value lists;
		/// the getter calls Load on every access.
		/// </summary>
		private ConfigurationFileXml _Config;
		public ConfigurationFileXml Config
		{
			get
			{
				_Config.Load();
				return _Config;
			}
		}

		/// <summary>
		/// rdt.config in the data directory, where Mute stores its setting.
		/// </summary>
		private ConfigurationFileXml _RdtConfig;
		public ConfigurationFileXml RdtConfig
		{
			get
			{
				_RdtConfig.Load();
				return _RdtConfig;
			}
		}

		/// <summary>
		/// Communicator chosen by the caller; null until set.
		/// </summary>
		private Communicator com = null;
		public Communicator Com
		{
			get
			{
				return com;
			}
			set
			{
				com = value;
			}
		}

		private SerialCommunicator _SerialCommunicator;
		public SerialCommunicator SerialCommunicator
		{
			get
			{
				return _SerialCommunicator;
			}
		}

		private AlrenoRFCommunicator _AlrenoRFCommunicator;
		public AlrenoRFCommunicator AlrenoRFCommunicator
		{
			get
			{
				return _AlrenoRFCommunicator;
			}
		}

		public VelleriaProtocolMBus ProtocolMBus 
		{
			get
			{
				return protocolmbus; //erst bei anlegen initialisiert
			}
		}

		public VelleriaProtocolScout ProtocolScout 
		{
			get
			{
				return protocolscout; //erst bei anlegen initialisiert
			}
		}

		public VelleriaProtocolFlag ProtocolFlag 
		{
			get
			{
				return protocolflag; //erst bei anlegen initialisiert
			}
		}

		public VelleriaProtocolRamar ProtocolRamar 
		{
			get
			{
				return protocolramar; //erst bei anlegen initialisiert
			}
		}

		public VelleriaProtocolAlreno ProtocolAlreno 
		{
			get
			{
				return protocolsensus; //erst bei anlegen initialisiert
			}
		}

		public VelleriaProtocolAlrenoRF ProtocolAlrenoRF 
		{
			get
			{
				return protocolAlrenoRF; //erst bei anlegen initialisiert
			}
		}

		public ScoutExtendCommunicator ScoutCom 
		{
			get
			{
				return scoutcom; //erst bei anlegen initialisiert
			}
		}

		public ReadingManagerCollection ReadingManagers
		{
			get
			{
				return readingManagers;
			}
		}

		/// <summary>
		/// Loaded once on first use and then shared by all instances.
		/// </summary>
		private static UnitSet _UnitSet;
		public static UnitSet UnitSet
		{
			get
			{
				if (_UnitSet == null)
					_UnitSet = UnitSet.GetCurrent();
				return _UnitSet;
			}
		}

		/// <summary>
		/// Texts for the overwrite prompt in StoreMeterToRoute, taken from resources.
		/// </summary>
		private static string rsSiteAlreadyExists	{get{return Resources.DataManager_SiteAlreadyExists;}}
		private static string rsReadingWillBeDeleted{get{return Resources.DataManager_ReadingWillBeDeleted;}}
		private static string rsSite				{get{return Resources.DataManager_Site;}}
		private static string rsRoute				{get{return Resources.DataManager_Route;}}
		private static string rsInvalidEventsCount  { get { return "Error reading events file. Invalid count of values."; } }

		/// <summary>
		/// Read by the mute handler installed in the constructor. Assigning the field directly
		/// changes muting without saving it, while the Mute property also writes it to RdtConfig.
		/// </summary>
		internal bool _Mute;
		public bool Mute
		{
			get
			{
				return _Mute;
			}
			set
			{
				_Mute = value;
				this.RdtConfig.SetValue(null, rdtMute, value);
				this.RdtConfig.Save();
			}
		}

		private string oldFileName;
		private int fileNameCounter;

		#endregion //Data

		#region Push / Pop
		/// <summary>
		/// Every sound gets the same answer: the current mute flag.
		/// </summary>
		private bool MuteSounds (string aSound)
		{
			return _Mute;
		}
		#endregion Push / Pop
		
		#region DataStore	
		/// <summary>
		/// Three characters, the width of the reading table's MAN column.
		/// </summary>
		public static string ManufacturerUnknown = "000";
		#endregion DataStore

		/// <summary>
		/// Sound file paths in the program folder, built on first access and then cached.
		/// </summary>
		public static string ConnectedWav
		{
			get
			{
				if (_ConnectedWav == null)
					_ConnectedWav		= ProgrammDir + "connected.wav";
				return _ConnectedWav;
			}
		}

		public static string ReadOneWav
		{
			get
			{
				if (_ReadOneWav == null)
					_ReadOneWav			= ProgrammDir + "read_one.wav";
				return _ReadOneWav;
			}
		}

		public static string ReadAllWav
		{
			get
			{
				if (_ReadAllWav == null)
					_ReadAllWav			= ProgrammDir + "read_all.wav";
				return _ReadAllWav;
			}
		}

		private static string _ConnectedWav;
		private static string _ReadOneWav;
		private static string _ReadAllWav;
	}
}
