/*
 * Reads meters through the Alreno protocol, which it takes from the shared DataManager, over a
 * serial port set up in setup. Off-route reading either reads one stored meter ID or asks the
 * protocol for all meters and turns each meter item of that one message into a result. Route
 * reading stores the configured meter ID and restarts the walk that GetNextReadMeterAddress makes
 * over the last message's items. The shared field _CurrentMeterID is set by
 * loadChannelOffRouteConfig or setupRouteReading, and getOffRoute uses it to choose between the
 * two paths.
 */
using System;
using System.Resources;
using System.Security.Cryptography;
using System.Windows.Forms;
using SelmeVia.Protocols;
using SelmeVia.Protocols.Alreno;
using SelmeVia;

namespace melroza
{
    public class ReadingManagerAlreno : ReadingManager
    {

		/// <summary>
		/// Null means read all meters. Otherwise it holds the one meter ID to read.
		/// </summary>
		private string _CurrentMeterID = null;
		/// <summary>
		/// Position in LastMessage.Items for GetNextReadMeterAddress. setupRouteReading resets it
		/// to 0 for each route reading.
		/// </summary>
		private int _ReadMeterIndex = 0;

		// language dependent strings
        private static String rsType
        {
            get
            {
                return Resources.FoPlanningTable_TYPE;
            }
        }
        private static String rsMeterID
        {
            get
            {
                return Resources.FoPlanningTable_MTRID;
            }
        }
        private static String rsNoMeterDetected
        {
            get
            {
                return Resources.ReadingManager_NoMeterDetected;
            }
        }

		private VelleriaProtocolAlreno protocol
		{
			get { return DataManager.Instance.ProtocolAlreno; }
		}
		// Protocol
		protected override Protocol getProtocol()
		{
			return protocol;
		}

		protected override void setup()
		{
			base.setup();

            // The COM port number comes from the configuration and defaults to 1.
            AlrenoProtocol.SetTypicalRS232communicator(DataManager.Instance.SerialCommunicator,
	            (int)rdtConfig.GetValue(DataManager.rdtAlreno, DataManager.rdtAlrenoComNumber, typeof(int), 1));
		}

		protected override void	setdown()
		{
			base.setdown();
		}

		public override ReadingResult CreateReadingResult()
		{
			return new ReadingResultAlreno();
		}

		protected override short getChannelID()
		{
			return 4;
		}		


		public override bool UpdateOffRouteConfig(bool beforeReading, string selectedConfig)
		{
			// Before reading, a config flag decides whether the dialog appears, and it defaults to
			// showing it. After reading, the dialog is always shown and gets no preselected
			// config.
			bool show = true;
			if (beforeReading)
                show = (bool)rdtConfig.GetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtAlreno, DataManager.rdtShowOptionDialog, typeof(bool), true);
			else
                selectedConfig = null;

			if (show)
                return DiOffrouteReadOptionsAlreno.Execute(selectedConfig);
            else
            {
                if (beforeReading)
                {
                    if (selectedConfig != null && selectedConfig != "")
                    {
                        ConfigStr Co = new ConfigStr(selectedConfig);
                        // When the dialog is skipped, the meter ID is stored so that
                        // loadChannelOffRouteConfig picks it up later.
                        rdtConfig.SetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtAlreno, DataManager.rdtAlrenoMeterID, Co[DataManager.rdtAlrenoMeterID]);
                    }
                }
                return base.UpdateOffRouteConfig(beforeReading, selectedConfig);
            }
		}

		protected override void loadChannelOffRouteConfig()
		{
			base.loadChannelOffRouteConfig();

            route = (string)rdtConfig.GetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtAlreno, DataManager.rdtRouteName, typeof(string), rsDefaultRoute);
            // Mode defaults to AllMeters. In OneMeter mode the stored ID may still be null, and
            // then getOffRoute falls back to reading all meters.
            AlrenoReadoutMode mode = (AlrenoReadoutMode)rdtConfig.GetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtAlreno, DataManager.rdtAlrenoMode, typeof(int), (int)AlrenoReadoutMode.AllMeters);
			if (mode == AlrenoReadoutMode.OneMeter)
			{
                _CurrentMeterID = (string)rdtConfig.GetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtAlreno, DataManager.rdtAlrenoMeterID, typeof(string), (string)null);
			}
			else
			{
				_CurrentMeterID = null;
			}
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
			ReadingResultAlreno rdt = new ReadingResultAlreno();
			rdt.MeterID = _CurrentMeterID;
			// The log length is taken before the read so that rdt.Log keeps only what this read
			// appended. For example, a length of 120 before and 180 after gives Substring(120),
			// which is the 60 new characters.
			int curLogLen = LogLength;
			if (rdt.Read())
			{
				rdt.Log = Log.Substring(curLogLen);
				rdts.Add(rdt);
			}
		}

		private void getAllOffRoute()
		{
			int curLogLen = LogLength;
			// On failure rdts stays empty, because getOffRoute cleared it before this call.
			if (!protocol.ReadAllMeters())
				return;
			foreach(AlrenoMessageItem item in protocol.LastMessage.Items)
			{
				// Only Fixed and Variable items become results. Each one gets the same log slice,
				// the whole exchange for the single read-all message.
				if (item.Kind == AlrenoMessageItemKind.Fixed
					|| item.Kind == AlrenoMessageItemKind.Variable)
				{
					ReadingResultAlreno rdt = new ReadingResultAlreno();
					rdt.FillResult(item);
					rdt.Log = Log.Substring(curLogLen);
					rdts.Add(rdt);
				}
			}
		}

		// Reading
		protected override bool initCom()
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
            ConfigStr cs = new ConfigStr(configStr);
			_CurrentMeterID = cs["ID"];
			rdt.MeterID = _CurrentMeterID;
			_ReadMeterIndex = 0;
		}

		protected override bool SingleReadoutResult()
		{
			// Counts Fixed items, plus Variable items whose reading field is available, and
			// returns false as soon as the count passes 1. One Fixed item plus one Variable item
			// with a reading gives 2, so the result is false. A null message, or zero or one
			// meters, gives true.
			if (protocol.LastMessage != null)
			{
				int countMeters = 0;
				foreach (AlrenoMessageItem item in protocol.LastMessage.Items)
				{
					if (item.Kind == AlrenoMessageItemKind.Fixed)
					{
						countMeters++;
					}
					else if (item.Kind == AlrenoMessageItemKind.Variable)
					{
						AlrenoFieldReading f = (AlrenoFieldReading)((AlrenoECRVariable)item).Fields[(byte)AlrenoFieldKind.Reading];
						if (f != null && f.Available)
							countMeters++;
					}
					if (countMeters > 1)
						return false;
				}
			}
			return true;
		}

		protected override string GetNextReadMeterAddress()
		{
			if (protocol.LastMessage != null)
				while (_ReadMeterIndex < protocol.LastMessage.Items.Length)
				{
					// The post-increment skips items with a null MeterID, so the next call resumes
					// after the address just returned. Once the items run out the result is null.
					string meterAddress = protocol.LastMessage.Items[_ReadMeterIndex++].MeterID;
					if (meterAddress != null)
						return meterAddress;
				}
			return null;
		}

		// Configuration

		public override bool IsThatConfig(ConfigStr aConfisStr, string aMeterAddress, object aDetail)
		{
			string meterID = aConfisStr["ID"];
			// The match ignores case. A config without an ID never matches.
			return meterID != null && string.Compare(meterID, aMeterAddress, true) == 0;
		}

		public override short GetMeterTypeFromConfig(string configStr)
		{
			return 256;
		}

		public override string GetConfigDescription(string configStr)
		{
			string r = "";
			if (configStr != null && configStr != "")
			{
                ConfigStr Cs = new ConfigStr(configStr);
				string s = Cs["Type"];
				if (s != null)
					r = rsType + " = " + MeterType.GetName(short.Parse(s));
				s = Cs["ID"];
				if (s != null && s != "")
				{
					if (r != "")
						r += ", ";
					r += rsMeterID + " = " + s;
				}
			}
			return r;
		}
	 }
}
