/*
 * Runs meter readings over the Scout channel on top of ReadingManager. Per-channel settings are
 * loaded from rdtConfig into fields, and an off-route read then runs one of three readout modes.
 * Status, progress and module-answer callbacks are hooked onto the shared protocol object before
 * each protocol call and unhooked in finally blocks, so the protocol stops reporting into this
 * manager's progress form when the call ends. Results are post-checked before they are added to
 * rdts. Meter configuration is carried as ConfigStr key/value strings using keys such as ScAdd,
 * Input, R1–R3, MBAdd, Type, ID, FN, Weight and Unit, which are parsed, described and matched
 * here.
 */
using System;
using System.Windows.Forms;
using System.Data;

using Microsoft.Win32;

using SelmeVia;
using SelmeVia.Communication;

using SelmeVia.Protocols;
using SelmeVia.Protocols.Scout;
using System.Collections.Generic;
using System.Globalization;



namespace melroza
{
	public class ReadingManagerScout : ReadingManager
	{
		/// <summary>
		/// Message texts come from the resource table on each access, so they follow the current UI
		/// culture.
		/// </summary>
		private static string rsMissingMeterID {get {return Resources.ReadingManagerScout_MissingMeterID;}}
		private static string rsMissingFabNo {get {return Resources.ReadingManagerScout_rsMissingFabNo;}}
		private static string rsPulseCount {get {return Resources.ReadingManagerScout_rsPulseCount;}}

		/// <summary>
		/// Picks the off-route readout path in getOffRoute. It is set only by
		/// loadChannelOffRouteConfig, where it defaults to OneMeter.
		/// </summary>
		private ScoutReadoutMode _Mode;
		private string _Address;
		private string _Input;
		private string _Repeater1;
		private string _Repeater2;
		private string _Repeater3;
		private byte _MBusAddress;
		/// <summary>
		/// Filled by splitting the stored comma-separated list, so an empty stored value still
		/// gives a one-element array holding "".
		/// </summary>
		private string[] _Addrs;
		private bool _FastMode;
		private bool _FastEvents;
		private bool _StoredValues;
		/// <summary>
		/// Upper limit passed only to MeterListReadout in the selected-meters path. It defaults to
		/// 40.
		/// </summary>
		private int _MaxPollingPoints;
		
		/// <summary>
		/// Each access returns the DataManager singleton, so the flags and handlers set on it are
		/// shared state and not owned by this instance.
		/// </summary>
		private VelleriaProtocolScout protocol {get {return DataManager.Instance.ProtocolScout;}}
		
		public bool UpdateScoutR1WeightAndLogger;
		public bool UpdateScoutSWakeup;
		public bool PolluAllTelegrams;
		public bool CheckAutoAdaptionMode;
		public byte ScoutSWakeupPeriod;
		private bool _UpdateScoutSMeterID;
		/// <summary>
		/// The getter is true only when the stored flag is set and the access level, cast to int,
		/// is at least 3. Reading it back after setting true can therefore still give false.
		/// </summary>
		public bool UpdateScoutSMeterID
		{	get {return _UpdateScoutSMeterID && (int)DataManager.Instance.AccessLevel >= 3;} 
			set {_UpdateScoutSMeterID = value;}
		}

		/// <summary>
		/// Both fields are filled from the aMeterID and aFabNo parameters of setupRouteReading.
		/// </summary>
		public string ExMeterID;			// exitsting Sc meter ID
		public string ExFabNo;				// exitsting Sc fabrication Number
	
		
		// used to distinguish the communication channels. Has to be overridden in subclasses.
		protected override short getChannelID() 
		{	return 2;
		}
		/// <summary>
		/// Returns 0 when the config has no Type key. A non-numeric value or one outside the short
		/// range, such as 40000, makes Int16.Parse throw.
		/// </summary>
		public override short GetMeterTypeFromConfig(string configStr)
		{
			ConfigStr msc = new ConfigStr(configStr);
			string mt = msc["Type"];
            if (mt == null)
            {
                return 0;
            }
            return Int16.Parse(mt);
		}

		
		/// <summary>
		/// Reads every reachable meter by broadcast. Counts are reset to 0 first because the
		/// protocol reports progress through UpdateProgress. Neither the polling limit nor relay
		/// mode is set on this path.
		/// </summary>
		private void getAllOffRoute()
		{		
			try
			{
				FoProgress.TotalCount = 0;
				FoProgress.DoneCount = 0;
				protocol.ShowProtocolAction = new ShowStrProc(ShowProtocolAction);
				protocol.ShowActionState = new VelleriaProtocolScout.ActionStateHandler(UpdateActionState);
				protocol.ShowProgress = new VelleriaProtocolScout.ProgresHandler(UpdateProgress);
				protocol.FastMode = _FastMode;
				protocol.EventsInFastMode = _FastEvents;
				protocol.StoredValues = _StoredValues;
				// A null result adds nothing, and rdts keeps whatever it held before.
				ReadingResultScout[] results = protocol.BroadcastReadout();
				if (results != null)
				{	checkReadout(results);
					rdts.AddRange(results);
				}
			}
			finally
			{	protocol.ShowProtocolAction = null;
				protocol.ShowActionState = null;
				protocol.ShowProgress = null;
			}
		}

		/// <summary>
		/// Converts each configured address string to a ScoutAddress, then reads them as a list
		/// with the configured polling limit.
		/// </summary>
		private void getSelectedOffRoute(string[] aAddressList)
		{
			try
			{
				ScoutAddress[] al = new ScoutAddress[aAddressList.Length];
				for (int i=0;   i<aAddressList.Length;   i++)
				{
					al[i] = new ScoutAddress(aAddressList[i]);
				}
				FoProgress.TotalCount = 0;
				FoProgress.DoneCount = 0;
				protocol.ShowProtocolAction = new ShowStrProc(ShowProtocolAction);
				protocol.ShowActionState = new VelleriaProtocolScout.ActionStateHandler(UpdateActionState);
				protocol.ShowProgress = new VelleriaProtocolScout.ProgresHandler(UpdateProgress);
				protocol.FastMode = _FastMode;
				protocol.EventsInFastMode = _FastEvents;
                protocol.StoredValues = _StoredValues;
                protocol.MaxPollingPoints = _MaxPollingPoints;
                ReadingResultScout[] results = protocol.MeterListReadout(al);
				if (results != null)
				{	checkReadout(results);
					rdts.AddRange(results);
				}
			}
			finally
			{	protocol.ShowProtocolAction = null;
				protocol.ShowActionState = null;
				protocol.ShowProgress = null;
			}
		}

		/// <summary>
		/// Reads a single meter addressed by the stored address, input, repeaters and M-Bus
		/// address. It reports progress itself as 0/1 and then 1/1 instead of handing a
		/// ShowProgress handler to the protocol.
		/// </summary>
		private void getOneOffRoute()
		{
			try
			{	
				UpdateProgress(0, 1);
				protocol.ShowProtocolAction = new ShowStrProc(ShowProtocolAction);
				protocol.ShowActionState = new VelleriaProtocolScout.ActionStateHandler(UpdateActionState);
				ScoutAddress address = new ScoutAddress(_Address);
				protocol.FastMode = _FastMode;
				protocol.EventsInFastMode = _FastEvents;
				protocol.StoredValues = _StoredValues;
				// The repeater strings default to "" when they are not configured.
				protocol.SetRelayMode(_Repeater1, _Repeater2, _Repeater3);
				ReadingResultScout[] results = protocol.OneMeterReadout(address, ScoutModuleInputID.Parse(_Input), _MBusAddress);
				UpdateProgress(1, 1);

				if (results != null)
				{	checkReadout(results);
					rdts.AddRange(results);
				}
			}
			finally
			{	protocol.ShowProtocolAction = null;
				protocol.ShowActionState = null;
				// ShowProgress is cleared although it was not assigned here, so no handler left by
				// an earlier call stays attached.
				protocol.ShowProgress = null;
			}
		}

		/// <summary>
		/// Results that are not valid are skipped unchanged. For type 916, only the first event of
		/// type 11 is shown, together with the address. For other types, a MeterID or FabNo that is
		/// null or only whitespace (e.g. "  " trims to "") is replaced by DefaultMeterID. An error
		/// box is shown for this only when the type is 917 or 921.
		/// </summary>
		private void checkReadout(ReadingResultScout aResult)
		{	
			if (!aResult.IsValid)
			{
				return;
			}
			if (aResult.Type == 916)
			{
				foreach (EventScout ev in aResult.Events)
				{	if ((short)ev.Type == 11)
					{
						SelmeVia.UIUtils.ErrorBox(ev.Description + " (" + ReadingResultScout.rsAddress + ": " + aResult.Address.ToString() + ')');
						break;
					}
				}
			}
			else
			{	if (aResult.MeterID == null  ||  aResult.MeterID.Trim() == "")
				{	aResult.MeterID = aResult.DefaultMeterID;
					if (aResult.Type==917  ||  aResult.Type==921)
					{
						SelmeVia.UIUtils.ErrorBox(rsMissingMeterID + " " + aResult.MeterID);
					}
				}
				if (aResult.FabNo == null  ||  aResult.FabNo.Trim() == "")
				{	aResult.FabNo = aResult.DefaultMeterID;
					if (aResult.Type==917  ||  aResult.Type==921)
					{
						SelmeVia.UIUtils.ErrorBox(rsMissingFabNo + " " + aResult.FabNo);
					}
				}
			}
		}

		private void checkReadout(ReadingResultScout[] aResults)
		{	foreach(ReadingResultScout r in aResults)
			{	checkReadout(r);
			}
		}

		/// <summary>
		/// Reads one meter during a route, using the address, input, repeaters and M-Bus address
		/// held in aRes, which setupRouteReading fills from the config string. Only the first
		/// result is used, and its dynamic values are copied into aRes. The method then scans
		/// aRes.Events: a type-11 or type-13 event sets ErrorMsg and returns false, and type 13
		/// also reports Index as the pulse count. It returns false as well when the readout yields
		/// nothing.
		/// </summary>
		public bool GetRoute(ReadingResultScout aRes)
		{	
			try
			{
				protocol.ShowProtocolAction = new ShowStrProc(ShowProtocolAction);
				protocol.ShowProgress = new VelleriaProtocolScout.ProgresHandler(UpdateProgress);
				protocol.ModuleAnswers = new VelleriaProtocolScout.ModuleAnswersHandler(ModuleAnswers);
				// ForRoute is left true after this call. getOffRoute sets it back to false itself.
				protocol.ForRoute = true;
				protocol.SetRelayMode(aRes.Repeater1, aRes.Repeater2, aRes.Repeater3);
				ReadingResult[] results = protocol.OneMeterReadout(aRes.Address, aRes.Input, aRes.MBusAddress);

				if (results == null  ||  results.Length==0)
				{
					return false;
				}
				
				((ReadingResultScout)results[0]).CopyDynamicValues(aRes);

				foreach(EventScout ev in aRes.Events)
				{	if ((short)ev.Type == 11)
					{	aRes.ErrorMsg = ev.Description + ". (" + ReadingResultScout.rsAddress + ": " + aRes.Address.ToString() + ')';
						return false;
					}
					else if ((short)ev.Type == 13)
					{	aRes.ErrorMsg = ev.Description + ". (" + ReadingResultScout.rsAddress + ": " + aRes.Address.ToString() + 
							", " + rsPulseCount + ": " + aRes.Index + ')';
						return false;
					}
				}
				return true;
			}
			finally
			{	protocol.ShowProtocolAction = null;
				protocol.ShowProgress = null;
				protocol.ModuleAnswers = null;
			}
		}
		
		private void ShowProtocolAction(string aMessage)
		{
			FoProgress.ProtocolAction = aMessage;
		}
		
		/// <summary>
		/// A null key clears the displayed result. Any other key sets the result text for that key.
		/// </summary>
		private void UpdateActionState(string aKey, string aMessage)
		{	if (aKey == null)
			{	FoProgress.ClearResult();
			}
			else
			{	FoProgress.SetResult(aKey, aMessage);
			}
		}
		/// <summary>
		/// Counts and progress bar get the same values, e.g. (3, 10) shows 3 of 10 done with the
		/// bar at 3 of a maximum of 10.
		/// </summary>
		private void UpdateProgress(int aDone, int aTotal)
		{	FoProgress.DoneCount = aDone;
			FoProgress.TotalCount = aTotal;
			FoProgress.ProgressValue = aDone;
			FoProgress.ProgressMax = aTotal;
		}
		/// <summary>
		/// Maps the protocol's answered/not-answered flag onto the form's meter talk indicator.
		/// </summary>
		private void ModuleAnswers(bool aValue)
		{	FoProgress.MeterTalkState = aValue?MeterTalk.Answers:MeterTalk.Mute;
		}

		protected override Protocol getProtocol()
		{	return protocol;
		}
		
		/// <summary>
		/// After base setup, the shared serial communicator is configured with the stored COM
		/// number, which defaults to 5.
		/// </summary>
		protected override void setup() 
		{	base.setup();
			ScoutProtocol.SetTypicalRS232communicator(DataManager.Instance.SerialCommunicator, 
					(int)rdtConfig.GetValue(DataManager.rdtScout, DataManager.rdtScoutComNumber, typeof(int), 5));
		}


		/// <summary>
		/// The communicator is reset after base teardown.
		/// </summary>
		protected override void setdown() 
		{
			base.setdown();
			protocol.ResetCommunicator();
		}
		

		/// <summary>
		/// All keys are read under the off-route Scout section, and each missing key falls back to
		/// the default given here, e.g. M-Bus address 254 and wakeup period 2. Meter-ID updating is
		/// forced off for off-route reading, whatever is stored.
		/// </summary>
		protected override void loadChannelOffRouteConfig()
		{	
			base.loadChannelOffRouteConfig();
			route = (string)rdtConfig.GetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtScout, DataManager.rdtRouteName, typeof(string), rsDefaultRoute);
			point = (string)rdtConfig.GetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtScout, DataManager.rdtPointName, typeof(string), rsDefaultPoint);
			
			_Mode = (ScoutReadoutMode)(int)rdtConfig.GetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtScout, DataManager.rdtScoutMode, typeof(int), (int)ScoutReadoutMode.OneMeter);
			_Address = (string)rdtConfig.GetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtScout, DataManager.rdtScoutAddress, typeof(string), "");
			_Input = (string)rdtConfig.GetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtScout, DataManager.rdtScoutInput, typeof(string), "");
			_Repeater1 = (string)rdtConfig.GetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtScout, DataManager.rdtScoutRepeater1, typeof(string), "");
			_Repeater2 = (string)rdtConfig.GetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtScout, DataManager.rdtScoutRepeater2, typeof(string), "");
			_Repeater3 = (string)rdtConfig.GetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtScout, DataManager.rdtScoutRepeater3, typeof(string), "");
			_MBusAddress = (byte)rdtConfig.GetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtScout, DataManager.rdtScoutMBusAddress, typeof(byte), (byte)254);
			_FastMode = (bool)rdtConfig.GetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtScout, DataManager.rdtScoutFastMode, typeof(bool), false);
			_FastEvents = (bool)rdtConfig.GetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtScout, DataManager.rdtScoutFastEvents, typeof(bool), false);
			_StoredValues = (bool)rdtConfig.GetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtScout, DataManager.rdtScoutStoredValues, typeof(bool), false);
			_MaxPollingPoints = (int)rdtConfig.GetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtScout, DataManager.rdtScoutPollingPoints, typeof(int), 40);
			_Addrs = ((string)rdtConfig.GetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtScout, DataManager.rdtScoutAddresses, typeof(string), "")).Split(',');
			UpdateScoutSWakeup = (bool)rdtConfig.GetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtScout, DataManager.rdtScoutUpdateWakeup, typeof(bool), true);
			ScoutSWakeupPeriod = (byte)rdtConfig.GetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtScout, DataManager.rdtScoutWakeupPeriod, typeof(byte), (byte)2);
			UpdateScoutSMeterID = false;
			UpdateScoutR1WeightAndLogger = (bool)rdtConfig.GetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtScout, DataManager.rdtScoutR1WeightAndLogger, typeof(bool), false);
			PolluAllTelegrams = (bool)rdtConfig.GetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtScout, DataManager.rdtScoutMBPolluAllTelegrams, typeof(bool), false);
			CheckAutoAdaptionMode = (bool)rdtConfig.GetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtScout, DataManager.rdtScoutCheckAutoAdaption, typeof(bool), true);
		}
		
		/// <summary>
		/// Reads only the flags used during route reading from the route Scout section. Mode,
		/// addresses, repeaters and polling limit keep their off-route values.
		/// </summary>
		protected override void loadChannelRouteConfig()
		{	
			base.loadChannelRouteConfig();
			_FastMode = (bool)rdtConfig.GetValue(DataManager.rdtRoute + "\\" + DataManager.rdtScout, DataManager.rdtScoutFastMode, typeof(bool), false);
			_FastEvents = (bool)rdtConfig.GetValue(DataManager.rdtRoute + "\\" + DataManager.rdtScout, DataManager.rdtScoutFastEvents, typeof(bool), false);
			_StoredValues = (bool)rdtConfig.GetValue(DataManager.rdtRoute + "\\" + DataManager.rdtScout, DataManager.rdtScoutStoredValues, typeof(bool), false);
			UpdateScoutSWakeup = (bool)rdtConfig.GetValue(DataManager.rdtRoute + "\\" + DataManager.rdtScout, DataManager.rdtScoutUpdateWakeup, typeof(bool), true);
			ScoutSWakeupPeriod = (byte)rdtConfig.GetValue(DataManager.rdtRoute + "\\" + DataManager.rdtScout, DataManager.rdtScoutWakeupPeriod, typeof(byte), (byte)2);
			UpdateScoutSMeterID = (bool)rdtConfig.GetValue(DataManager.rdtRoute + "\\" + DataManager.rdtScout, DataManager.rdtScoutUpdateMeterID, typeof(bool), false);
			UpdateScoutR1WeightAndLogger = (bool)rdtConfig.GetValue(DataManager.rdtRoute + "\\" + DataManager.rdtScout, DataManager.rdtScoutR1WeightAndLogger, typeof(bool), false);
			PolluAllTelegrams = (bool)rdtConfig.GetValue(DataManager.rdtRoute + "\\" + DataManager.rdtScout, DataManager.rdtScoutMBPolluAllTelegrams, typeof(bool), false);
			CheckAutoAdaptionMode = (bool)rdtConfig.GetValue(DataManager.rdtRoute + "\\" + DataManager.rdtScout, DataManager.rdtScoutCheckAutoAdaption, typeof(bool), true);
		}
		
		protected override void storeOffRouteConfig()
		{	// this does not concern any channel-specific settings, because they are handled in various DI*Options classes
		}
		
		/// <summary>
		/// Writes the current route and point names and saves at once, so they are restored by
		/// loadChannelOffRouteConfig.
		/// </summary>
		protected override void storeLastRoute()
		{
			rdtConfig.SetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtScout, DataManager.rdtRouteName, route);
			rdtConfig.SetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtScout, DataManager.rdtPointName, point);
			rdtConfig.Save();
		}
		
		/// <summary>
		/// Decides whether the Scout options dialog is shown. Before reading, the stored
		/// show-dialog flag (default true) decides, but the dialog is still forced in two cases:
		/// OneMeter mode with no selectedConfig and an empty stored address, or SelectedMeters mode
		/// with an empty address list. For example, with the flag false, AllMeters mode goes
		/// straight to the base handling. When called after reading, selectedConfig is dropped and
		/// the dialog always opens.
		/// </summary>
		public override bool UpdateOffRouteConfig(bool beforeReading, string selectedConfig)
		{	
			bool res = true;
			if (beforeReading)
			{	res = (bool)rdtConfig.GetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtScout, DataManager.rdtScoutShowOptionDialog, typeof(bool), true);
				if (!res)
				{	ScoutReadoutMode mode = (ScoutReadoutMode)(int)rdtConfig.GetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtScout, DataManager.rdtScoutMode, typeof(int), (int)ScoutReadoutMode.OneMeter);
					if (mode == ScoutReadoutMode.OneMeter)
					{	if (selectedConfig == null)
						{	if ((string)rdtConfig.GetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtScout, DataManager.rdtScoutAddress, typeof(string), "") ==  "")
							{	res = true;
							}
						}
					}	
					else if (mode == ScoutReadoutMode.SelectedMeters)
					{	if ((string)rdtConfig.GetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtScout, DataManager.rdtScoutAddresses, typeof(string), "") == "")
						{	res = true;
						}
					}
				}	
			}
			else
			{	selectedConfig = null;
			}
			if (res)
			{	return DiOffrouteReadOptionsScout.Execute(selectedConfig);
			}
			else
			{	return base.UpdateOffRouteConfig(beforeReading, selectedConfig);
			}
		}
		
		
		public override void UpdateRouteConfig()
		{	DiRouteReadOptionsScout.Execute();
		}
		
		/// <summary>
		/// For route connections, the communicator is set up before the dialog and torn down in
		/// finally, so it is reset even if the dialog throws. Off-route connections leave it
		/// untouched.
		/// </summary>
		public override bool UpdateConnectionConfig(bool aOffRoute)
		{
			ClearTerminated();
			bool res = false;
			if (!aOffRoute)
			{
				setup();
			}
			try
			{
				res = DiConnectionOptionsScout.Execute(aOffRoute);
			}
			finally
			{
				if (!aOffRoute)
				{
					setdown();
				}
			}
			return res;
		}
		
		/// <summary>
		/// Wakes the wave card with the stored wakeup time (default 1). It succeeds only when a
		/// channel ID string comes back and passes the channel license check. DoEvents lets pending
		/// UI messages run before the blocking init call.
		/// </summary>
		protected override bool initCom()
		{
			bool res = false;
			int wakeupTime = (int)rdtConfig.GetValue(DataManager.rdtScout, DataManager.rdtScoutWakeup, typeof(int), 1);
			protocol.ShowProtocolAction = new ShowStrProc(ShowProtocolAction);
			try
			{	
				System.Windows.Forms.Application.DoEvents();
				string channelIDstr = protocol.InitWavecard(wakeupTime);
				if (channelIDstr != null)
				{	if (CheckChannelLicense(channelIDstr))
					{	res = true;
					}
				}
			}
			finally
			{	protocol.ShowProgress = null;
				protocol.ShowProtocolAction = null;
			}
			return res;
		}

		/// <summary>
		/// rdts is cleared first, so only this read's results remain. Any mode other than
		/// SelectedMeters or AllMeters falls through to the single-meter read. A ScoutException is
		/// shown in an error box and not rethrown; other exceptions propagate.
		/// </summary>
		protected override void getOffRoute()
		{			
			rdts.Clear();
			try
			{	protocol.ForRoute = false;
				if (_Mode == ScoutReadoutMode.SelectedMeters)
				{
					getSelectedOffRoute(_Addrs);
				}
				else if (_Mode == ScoutReadoutMode.AllMeters)
				{
					getAllOffRoute();
				}
				else
				{			
					getOneOffRoute();
				}
			}
			catch(ScoutException e)
			{
				SelmeVia.UIUtils.ErrorBox(e.Message);
			}
		}
		
		
		public override ReadingResult CreateReadingResult() 
		{	return new ReadingResultScout();
		}
		
		public override bool ConfigMeter(ref string configstr) 
		{	return DiConfigScout.Execute(ref configstr);
		}

		
		/// <summary>
		/// Offers the last stored Scout addresses to the new-config dialog for this result.
		/// </summary>
		protected override bool getNewMeterConfig(ReadingResult rdt) 
		{
			return DiNewConfigScout.Execute(dataManager.LoadLastScoutAddresses(), (ReadingResultScout)rdt);
		}
	
		/// <summary>
		/// Copies the meter's routing data from the config string onto the result and applies the
		/// route-mode flags to the shared protocol. Without an MBAdd key, the M-Bus address falls
		/// back to 254. Type, Weight and Unit are set only when present, so a missing key leaves
		/// the result's existing value.
		/// </summary>
		protected override void setupRouteReading(int id, ReadingResult rdt, string configStr, string aMeterID, string aFabNo) 
		{	
			ConfigStr msc = new ConfigStr(configStr);
			((ReadingResultScout)rdt).Address = new ScoutAddress(msc["ScAdd"]);
			((ReadingResultScout)rdt).Input = ScoutModuleInputID.Parse(msc["Input"]);
			((ReadingResultScout)rdt).Repeater1 = msc["R1"];
			((ReadingResultScout)rdt).Repeater2 = msc["R2"];
			((ReadingResultScout)rdt).Repeater3 = msc["R3"];
			if (msc["MBAdd"] != null)
			{
				((ReadingResultScout)rdt).MBusAddress = byte.Parse(msc["MBAdd"]);
			}
			else
			{
				((ReadingResultScout)rdt).MBusAddress = 254;
			}
			if (msc["Type"] != null)
			{
				((ReadingResultScout)rdt).Type = Int16.Parse(msc["Type"]);
			}
			((ReadingResultScout)rdt).MeterID = msc["ID"];
			((ReadingResultScout)rdt).FabNo = msc["FN"];
			if (msc["Weight"] != null)
			{
				((ReadingResultScout)rdt).PulseWeight = Double.Parse(msc["Weight"], CultureInfo.InvariantCulture);
			}
            if (msc["Unit"] != null)
            {
				((ReadingResultScout)rdt).PulseUnit = msc["Unit"];
            }
			
			protocol.FastMode = _FastMode;
			protocol.EventsInFastMode = _FastEvents;
            protocol.StoredValues = _StoredValues;
            
			ExMeterID = aMeterID;
			ExFabNo = aFabNo;
		}
		
		/// <summary>
		/// Builds "label = value" pairs in the order of msc.Names. Input, Weight and Unit are
		/// skipped when empty, and unknown keys are shown as "key = value". For example, ScAdd "A1"
		/// with Input "" gives just the address label followed by "= A1". A null or empty configStr
		/// returns "". A non-numeric Type or MeterType makes Int16.Parse throw.
		/// </summary>
		public override string GetConfigDescription(string configStr)
		{
			string res ="";
			if (configStr != null  &&  configStr!="")
			{
				ConfigStr msc = new ConfigStr(configStr);
				foreach(string key in msc.Names)
				{
					switch (key)
					{
						case "Type": 
							res += ReadingResultScout.rsModuleType + " = " + SelmeVia.MeterType.GetName(Int16.Parse(msc["Type"])) + ", ";
							break;
						case "ScAdd": 
							res += ReadingResultScout.rsAddress + " = " + msc["ScAdd"] + ", ";
							break;
						case "Input": 
							string input = msc["Input"];
							if (input != "")
							{
								res += ReadingResultScout.rsInput + " = " + input + ", ";
							}
							break;
						case "R1": 
							res += ReadingResultScout.rsRepeater + "1 = " + msc["R1"] + ", ";
							break;
						case "R2": 
							res += ReadingResultScout.rsRepeater + "2 = " + msc["R2"] + ", ";
							break;
						case "R3": 
							res += ReadingResultScout.rsRepeater + "3 = " + msc["R3"] + ", ";
							break;
						case "MBAdd": 
							res += ReadingResultScout.rsMBusAddress + " = " + msc["MBAdd"] + ", ";
							break;
						case "MeterType": 
							res += ReadingResultScout.rsMeterType + " = " + SelmeVia.MeterType.GetName(Int16.Parse(msc["MeterType"])) + ", ";
							break;
						case "Weight": 
							string weight = msc["Weight"];
							if (weight != "")
							{
								res += ReadingResultScout.rsPulseWeight + " = " + weight + ", ";
							}
							break;
						case "Unit": 
							string unit = msc["Unit"];
							if (unit != "")
							{
								res += ReadingResultScout.rsScoutUnit + " = " + msc["Unit"] + ", ";
							}
							break;
						case "ID": 
							res += ReadingResultScout.rsMeterID + " = " + msc["ID"] + ", ";
							break;
						case "FN": 
							res += ReadingResultScout.rsFabricationNumber + " = " + msc["FN"] + ", ";
							break;
						case "WP": 
							res += "WP = " + msc["WP"] + ", ";
							break;
						default:
							res += key + " = " + msc[key] + ", ";
							break;
					}
				}
				if (res != "")
				{
					// Removes the trailing ", " left after the last pair.
					res = res.Substring(0, res.Length-2);
				}
			}
			return res;
		}
		
		/// <summary>
		/// The address must exactly equal aMeterAddress, and then an empty detail matches any
		/// input. Otherwise the detail must equal Input, or be "A" when there is no Input key, or
		/// equal MBAdd. For example, with no Input key and MBAdd "5", the details "A" and "5"
		/// match, while "B" does not.
		/// </summary>
		public override bool IsThatConfig(ConfigStr aConfisStr, string aMeterAddress, object aDetail)
		{	string addr = aConfisStr["ScAdd"];
			if (addr == null)
			{	return false;
			}
			else if (addr != aMeterAddress)
			{	return false;
			}
			else if ((string)aDetail == "")
			{	return true;
			}
			
			string input = aConfisStr["Input"];
			if (input != null)
			{	if (input == (string)aDetail)
				{	return true;
				}
			}
			else
			{	if ((string)aDetail == "A")
				{	return true;
				}
			}		
			string mBus = aConfisStr["MBAdd"];
			if (mBus != null)
			{	if (mBus == (string)aDetail)
				{	return true;
				}
			}
			return false;
		}	
	}
}
