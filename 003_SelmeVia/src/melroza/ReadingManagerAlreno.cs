/*
 * Reads Alreno meters through the shared Alreno protocol object. setup opens the configured serial
 * port and switches device power on through WAP_IO, and setdown switches it off again. An
 * off-route reading either reads one configured meter ID or reads all meters in a single request,
 * turning each fixed or variable item into its own result. For route reading, setupRouteReading
 * takes the meter ID from the config string and resets a cursor that GetNextReadMeterAddress then
 * moves over the last message's items. _CurrentMeterID is the shared switch: null reads every
 * meter, and any other value reads just that one.
 */
using System;

using melroza;
using SelmeVia;
using SelmeVia.Tools;
using SelmeVia.Symbol;
using SelmeVia.Protocols.Alreno;

namespace melroza
{
	public class ReadingManagerAlreno : ReadingManager
	{
		string _CurrentMeterID;
		/// <summary>
		/// Cursor into protocol.LastMessage.Items for GetNextReadMeterAddress; reset to 0 on every
		/// route reading setup.
		/// </summary>
		int _ReadMeterIndex;
		    
	    [System.Runtime.InteropServices.DllImport("WAP_IO")] 
		private static extern int S_SetPower(int On);  
	    [System.Runtime.InteropServices.DllImport("WAP_IO")] 
		private static extern int S_SetTTLMode(int Inverted);  

		private static string rsType{get{return Resources.FoPlanningTable_TYPE;}}
		private static string rsMeterID{get{return Resources.FoPlanningTable_MTRID;}}
		private static string rsNoMeterDetected{get{return Resources.ReadingManager_NoMeterDetected;}}

		private VelleriaProtocolAlreno protocol {get {return DataManager.Instance.ProtocolAlreno;}}


		protected override SelmeVia.Protocols.Protocol getProtocol()
		{
			return protocol;
		}

		protected override void setup()
		{
			base.setup();
			// The COM port number comes from config and defaults to 1 when no value is stored.
			AlrenoProtocol.SetTypicalRS232communicator(DataManager.Instance.SerialCommunicator, int.Parse(rdtConfig.GetValue(DataManager.rdtAlreno, DataManager.rdtAlrenoComNumber, typeof(int), 1).ToString()));
			S_SetTTLMode(0);
			S_SetPower(1);
			// Waits one second after power-on before setup returns.
			System.Threading.Thread.Sleep(1000);
		}

		protected override void setdown()
		{
			base.setdown();
			S_SetPower(0);
		}

		public override ReadingResult CreateReadingResult()
		{
			return new ReadingResultAlreno();
		}

		protected override  short getChannelID()
		{
			return 4;
		}

		public override bool UpdateOffRouteConfig(bool beforeReading, string selectedConfig)
		{
			bool showOptionDlg = true;

			// Before reading, a config flag (default true) decides whether the dialog is shown.
			// After reading, the passed config is dropped and the dialog is always shown.
			if (beforeReading)
			{
				showOptionDlg = bool.Parse(rdtConfig.GetValue(DataManager.rdtOffRoute+"\\"+DataManager.rdtAlreno, DataManager.rdtShowOptionDialog, typeof(bool), true).ToString());
			}
			else // selectedConfig is empty
				selectedConfig = null;

			if (showOptionDlg)
				return DiOffrouteReadOptionsAlreno.Execute(selectedConfig);
			else
			{
				// When the dialog is skipped, the meter ID of a non-empty selected config is
				// stored in the off-route settings before the base handling runs.
				if (beforeReading && selectedConfig != null && selectedConfig != "")
				{
					ConfigStr cfg = new ConfigStr(selectedConfig);
					rdtConfig.SetValue(DataManager.rdtOffRoute+"\\"+DataManager.rdtAlreno, DataManager.rdtAlrenoMeterID, cfg[DataManager.rdtAlrenoMeterID]);
				}
				return base.UpdateOffRouteConfig(beforeReading, selectedConfig);
			}
		}

		protected override void loadChannelOffRouteConfig()
		{
			base.loadChannelOffRouteConfig();
			route = (string)rdtConfig.GetValue(DataManager.rdtOffRoute+"\\"+DataManager.rdtAlreno, DataManager.rdtRouteName, typeof(string), ReadingManager.rsDefaultRoute)	;

			// The mode is stored as an int and defaults to 1. Single mode with no stored ID still
			// leaves _CurrentMeterID null, so getOffRoute then reads all meters.
			AlrenoReadoutMode mode = (AlrenoReadoutMode)int.Parse((rdtConfig.GetValue(DataManager.rdtOffRoute+"\\"+DataManager.rdtAlreno, DataManager.rdtAlrenoMode, typeof(int), 1)).ToString()) ;

			if (mode == AlrenoReadoutMode.Single)
			{
				_CurrentMeterID = (string)rdtConfig.GetValue(DataManager.rdtOffRoute+"\\"+DataManager.rdtAlreno, DataManager.rdtAlrenoMeterID, typeof(string), null);
			}
			else
				_CurrentMeterID = null;
		}

		protected override void getOffRoute()
		{
			rdts.Clear();
			if (_CurrentMeterID == null)
				getAllOffRoute();
			else
				getOneOffRoute();
		}

		private void getOneOffRoute()
		{
			ReadingResultAlreno aRdt = new ReadingResultAlreno();
			aRdt.MeterID = _CurrentMeterID;
			// Log text written from here on is attached to the result. A failed read adds no
			// result.
			int startLen = LogLength;
			if (aRdt.Read())
			{
				aRdt.Log = Log.Substring(startLen);
				rdts.Add(aRdt);
			}
		}

		private void getAllOffRoute()
		{
			int startLen = LogLength;
			if (!protocol.ReadAllMeters())
				return;
			// Each fixed or variable item becomes its own result, and every one of them carries
			// the whole log written since the request started. Items of other kinds are skipped.
			foreach(AlrenoMessageItem item in protocol.LastMessage.Items)
				if (item.Kind == AlrenoMessageItemKind.Fixed || item.Kind == AlrenoMessageItemKind.Variable)
				{
					ReadingResultAlreno aRdt = new ReadingResultAlreno();
					aRdt.FillResult(item);
					aRdt.Log = Log.Substring(startLen);
					rdts.Add(aRdt);
				}
		}

		protected override  bool initCom()
		{
			return CheckChannelLicense(COMLicenceIdent);
		}
		
		public override bool UpdateConnectionConfig(bool aOffRoute)
		{
			ClearTerminated();
			return DiConnectionOptionsAlreno.Execute();
		}

		protected override void setupRouteReading(int id, ReadingResult rdt, string configStr, string aMeterID, string aFabNo)
		{
			ConfigStr cfg = new ConfigStr(configStr);
			_CurrentMeterID = cfg["ID"];
			((ReadingResultAlreno)rdt).MeterID = _CurrentMeterID;
			_ReadMeterIndex = 0;
		}

		protected override bool SingleReadoutResult()
		{
			// Returns true when the last message holds at most one reading, or when there is no
			// message. A reading is a fixed item, or a variable item whose field 82 is present and
			// available.
			if (protocol.LastMessage != null)
			{
				int cnt = 0;
				foreach(AlrenoMessageItem item in protocol.LastMessage.Items)
					if (item.Kind == AlrenoMessageItemKind.Fixed)
						cnt++;
					else if (item.Kind == AlrenoMessageItemKind.Variable)
					{
						AlrenoFieldReading field = (AlrenoFieldReading)((AlrenoECRVariable)item).Fields[82];
						if (field != null && field.Available)
							cnt++;
					}
				return cnt <= 1;
			}
			return true;
		}

		protected override string GetNextReadMeterAddress()
		{
			// Skips items whose ID is null and leaves the cursor past the item it returns.
			// Example: items with IDs A, null, B give A, then B, then null.
			if (protocol.LastMessage != null)
				while (_ReadMeterIndex < protocol.LastMessage.Items.Length)
				{
					string currentMeterID = protocol.LastMessage.Items[_ReadMeterIndex++].MeterID;
					if (currentMeterID != null)
						return currentMeterID;
				}
			return null;
		}

		public override bool IsThatConfig(ConfigStr aConfisStr, string aMeterAddress, object aDetail)
		{
			string str = aConfisStr["ID"];
			// Matches the config's ID key case-insensitively; a config without an ID never
			// matches.
			return str != null && string.Compare(str, aMeterAddress, true) == 0;			
		}

		public override short GetMeterTypeFromConfig(string configStr)
		{
			return 256;
		}

		public override string GetConfigDescription(string configStr)
		{
			// Builds text such as "<type label> = <name>, <meter ID label> = <id>", leaving out
			// any part that is missing. Null or empty input gives "", and a Type value that is not
			// a number makes short.Parse throw.
			string res = "";
			if (configStr != null && configStr != "")
			{
				ConfigStr cfg = new ConfigStr(configStr);
				string str = cfg["Type"];
				if (str != null)
					res = rsType + " = " + MeterType.GetName(short.Parse(str));
				str = cfg["ID"];
				if (str != null && str != "")
				{
					if (res != "")
						res += ", ";
					res += rsMeterID + " = " + str;
				}
			}
			return res;
		}
	}
}
