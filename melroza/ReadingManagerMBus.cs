/*
 * Reads M-Bus meters over a serial link for route and off-route reading, and keeps per-meter-group
 * telegram limits in a static table stored in the configuration file. Off-route reading first
 * loads settings into instance fields through loadChannelOffRouteConfig. getOffRoute then either
 * scans an address range at each configured baud rate, optionally after a broadcast per baud rate,
 * or reads one configured address. Each meter is read first with MaxTelegramCount 1 to learn its
 * type. A second read follows when the table gives more telegrams, a min/max reset applies, or the
 * type needs special reading. Results collect in rdts, where isAdded keeps one entry per address,
 * and setup installs the serial settings and a parity callback that setdown removes.
 */
using System;
using SelmeVia;
using SelmeVia.Communication;
using SelmeVia.Protocols;
using SelmeVia.Protocols.MBus;

namespace melroza
{
	public class ReadingManagerMBus : ReadingManager
	{
		#region public static status and methods
		/// <summary>
		/// Shared by all instances and indexed by MeterTypeGroup value. LoadMaxTelegramCountTable
		/// fills it, GetMaxTelegramCount reads it and StoreMaxTelegramCountTable writes it back;
		/// until it is loaded, every slot holds 0.
		/// </summary>
		static internal int[] MaxTelegramCountTable = new int[5];

		/// <summary>
		/// Writes one value per group from EnergySaphirLight to WaterBasedOnOMS, named by the
		/// group, then saves the file. The NotAMeter slot is not stored.
		/// </summary>
		public static void StoreMaxTelegramCountTable(bool aForRoute)
		{
			ConfigurationFileXml config = DataManager.Instance.RdtConfig;

			string path = aForRoute ? DataManager.rdtRoute : DataManager.rdtOffRoute;
			// Built the same way as in the private Load overload, so stored values are found again
			// under the same path.
			path += "\\" + DataManager.rdtMBus + "\\" + coMaxTelegramCounts;

			for (int i = MeterTypeGroup.EnergySaphirLight; i <= MeterTypeGroup.WaterBasedOnOMS; i++)
				config.SetValue(path, ((MeterTypeGroup)i).ToString(), MaxTelegramCountTable[i]);

			config.Save();
		}

		/// <summary>
		/// Uses the shared DataManager configuration; the config loaders pass rdtConfig to the
		/// private overload instead.
		/// </summary>
		public static void LoadMaxTelegramCountTable(bool aForRoute)
		{
			ReadingManagerMBus.LoadMaxTelegramCountTable(aForRoute, DataManager.Instance.RdtConfig);
		}

		static private void LoadMaxTelegramCountTable(bool aForRoute, ConfigurationFileXml aConfig)
		{
			string path = aForRoute ? DataManager.rdtRoute : DataManager.rdtOffRoute;
			path += "\\" + DataManager.rdtMBus + "\\" + coMaxTelegramCounts;
			MaxTelegramCountTable[MeterTypeGroup.NotAMeter] = int.MaxValue; // not used, just to be safe
			for (int i = MeterTypeGroup.EnergySaphirLight; i <= MeterTypeGroup.WaterBasedOnOMS; i++)
				MaxTelegramCountTable[i] = (int)aConfig.GetValue(path, ((MeterTypeGroup)i).ToString(), typeof(int), int.MaxValue);
		}

		/// <summary>
		/// Maps the meter type to its group and returns that group's slot.
		/// </summary>
		static public int GetMaxTelegramCount(short aMeterType)
		{
			return MaxTelegramCountTable[(int)MeterTypeGroup.FromMeterType(aMeterType)];
		}

		#endregion
		#region private
		/// <summary>
		/// Marks a slot in baudrates whose broadcast already succeeded, so tryAddress skips that
		/// baud rate.
		/// </summary>
		private const int baudNone = 0;
		private const string coMaxTelegramCounts = "MaxTelegramCounts";

		// Update
		private bool monthlyValues;
		private bool resetMinMax;
		
		/// <summary>
		/// These fields are filled only by loadChannelOffRouteConfig; allMeters chooses between the
		/// address scan and the single read.
		/// </summary>
		private bool allMeters;
		private byte address;
		private Int16 baud;
		private byte minAddress;
		private byte maxAddress;
		private bool useBroadcast;
		private Int16[] baudrates;
    private WakeupType wakeup;

		private static string rsProtocolError
		{
      get { return ""; }// zunächst deaktiviert, bis genaue Fehlercodes recherchiert wurden
		}

		private VelleriaProtocolMBus protocol
		{
			get { return DataManager.Instance.ProtocolMBus; }
		}

		/// <summary>
		/// Installed as the protocol's parity callback in setup; it needs com to be a
		/// SerialCommunicator.
		/// </summary>
		private void changeParity(string parity)
		{
			((SerialCommunicator)com).ChangeParity(parity);
		}

		/// <summary>
		/// Turns a pending user termination into a ComException of kind UserTerminate, so any loop
		/// that calls this between steps stops there.
		/// </summary>
		private void checkTermination()
		{
			if (com.TestTerminate())
				com.RaiseComException(SerialCommunicator.rsUserTermination, true, ComException.ComExceptionKind.UserTerminate);
		}

		/// <summary>
		/// Linear search by Address only, so a meter found at a second baud rate is not added
		/// twice.
		/// </summary>
		private bool isAdded(ReadingResultMBus r)
		{
			int i;

			for (i = 0; i < rdts.Count; i++)
        if (r.Address == (rdts[i] as ReadingResultMBus).Address)
					return true;

			return false;
		}

		/// <summary>
		/// Returns true when the broadcast needs no follow-up at this baud rate: either the read
		/// succeeded or the read timed out with no data at all. It returns false when the line was
		/// Disturbed, when data arrived but garbled, or after other errors.
		/// </summary>
		private bool tryBroadcastRead(Int16 baudrate)
		{
			bool ret = false;

			protocol.ChangeBaudRate(baudrate);
      MeterResponse meterResponse = protocol.FindMeter(254);
			if (meterResponse == MeterResponse.Disturbed)
				ret = false;
			else
			{
				ReadingResultMBus res = new ReadingResultMBus();
				res.Address = 254;
				res.Baud = baudrate;
				res.Type = (short)MeterTypeGroup.NotAMeter;
        res.Wakeup = wakeup;
        res.MaxTelegramCount = 1;
				bool readSucceeded = false;
        // Allows only one request attempt for the broadcast; the finally block restores the
        // default even when Read throws.
        protocol.RequestRepeatCount = 1;
				try
				{
					ret = res.Read();
          readSucceeded = ret;
				}
				catch (ComException e)
				{
					if (e.Kind == ComException.ComExceptionKind.TimeoutWithoutData)
						ret = true;
					else if (e.Kind == ComException.ComExceptionKind.TimeoutWithData)
						ret = false;
					else
					{
						// Pauses 2 s after other communication errors before the next baud rate is
						// tried.
						System.Threading.Thread.Sleep(2000);
						ret = false;
					}
				}
        finally
        {
          protocol.RequestRepeatCount = MBusProtocol.DefaultRequestRepeatCount;
        }

				checkTermination();

				// readSucceeded stays false after any exception, so only a clean first read can be
				// added.
				if (readSucceeded && !isAdded(res))
				{
					if (monthlyValues)
						res.MaxTelegramCount = ReadingManagerMBus.GetMaxTelegramCount(res.Type);
					// Example: with monthlyValues on and a table value of 3, MaxTelegramCount
					// becomes 3 and the meter is read again. With count 1 and no reset or special
					// type, the first read's result is kept.
					if (res.MaxTelegramCount > 1 || IsResetMinMax(res.Type) || VelleriaProtocolMBus.IsMeterWithSpecialReading(res.Type))
					{
						res.resetMinMax = resetMinMax;
						readSucceeded = res.Read();

						if (!readSucceeded)
							UIUtils.ErrorBox(SerialCommunicator.rsCommunicationError + " " + rsProtocolError);
					}
					if (readSucceeded)
					{
						rdts.Add(res);
						FoProgress.AddResult(res.GetOneLineReadoutInfo());
					}
				}
			}
			return ret;
		}

		/// <summary>
		/// Returns null when FindMeter does not report exactly one meter, or when Read times out.
		/// Other ComExceptions go to the caller. When the second read fails, the result comes back
		/// with ErrorMsg set.
		/// </summary>
		private ReadingResultMBus tryRead(byte address, Int16 baudrate)
		{
			ReadingResultMBus ret = null;

			bool readSucceeded = false;
			protocol.ChangeBaudRate(baudrate);
      MeterResponse meterResponse = protocol.FindMeter(address);
			if (meterResponse == MeterResponse.OneMeter)
			{
				ret = new ReadingResultMBus();
				ret.Address = address;
				ret.Baud = baudrate;
				ret.Type = (short)MeterTypeGroup.NotAMeter;
        ret.Wakeup = wakeup;
        ret.MaxTelegramCount = 1;

				try
				{
					readSucceeded = ret.Read();
				}
				catch (ComException e)
				{
					if (e.TimedOut)
						return null;
					throw e;
				}

				checkTermination();

				if (readSucceeded && !isAdded(ret))
				{
					if (monthlyValues)
						ret.MaxTelegramCount = ReadingManagerMBus.GetMaxTelegramCount(ret.Type);
					if (ret.MaxTelegramCount > 1 || IsResetMinMax(ret.Type) || VelleriaProtocolMBus.IsMeterWithSpecialReading(ret.Type))
					{
						ret.resetMinMax = resetMinMax;
						readSucceeded = ret.Read();
            if( !readSucceeded )
              ret.ErrorMsg = SerialCommunicator.rsCommunicationError + " " + rsProtocolError;
					}
				}
			}
			return ret;
		}

		/// <summary>
		/// One broadcast per configured baud rate and one progress step each, which matches the
		/// extra unit getAllOffRoute counts for broadcasting.
		/// </summary>
		private void tryBroadcast()
		{
			for (int i = 0; i < baudrates.Length; i++)
			{
				if (tryBroadcastRead(baudrates[i]))
				{
					// no further baud rates needed
					baudrates[i] = ReadingManagerMBus.baudNone;
        }
				FoProgress.ProgressValue++;

				// check for exit
				checkTermination();
			}
		}

		/// <summary>
		/// Tries each remaining baud rate up to 3 times until a result without ErrorMsg arrives,
		/// then stops trying further rates. Progress still advances once per baud rate, including
		/// skipped ones, which keeps it in step with ProgressMax. Example: with bauds {2400, 300}
		/// and a successful broadcast at 2400, only 300 is tried.
		/// </summary>
		private void tryAddress(byte address)
		{
			String lastError = null;
			bool done = false;

			for (int i = 0; i < baudrates.Length; i++)
			{
				if (!done && baudrates[i] != ReadingManagerMBus.baudNone)
				{
					for (int j = 0; !done && j < 3; j++)
					{
						ReadingResultMBus res = tryRead(address, baudrates[i]);
						if (res != null)
						{
							if (res.ErrorMsg != null)
								lastError = res.ErrorMsg;
							else
							{
								if (!isAdded(res))
								{
									rdts.Add(res);
									FoProgress.AddResult(res.GetOneLineReadoutInfo());
								}
								done = true;
								lastError = null;
							}
						}
					}
				}
				FoProgress.ProgressValue++;

				// check for exit
				checkTermination();
			}
			// Reported only when no later attempt for this address succeeded, because a success
			// resets lastError.
			if (lastError != null)
				FoProgress.AddResult(address.ToString("000") + " - " + lastError);
		}

		private void getAllOffRoute()
		{
			int num;

			// Example: minAddress 0, maxAddress 250 and broadcast on give 252 units, and a
			// ProgressMax of 504 with two baud rates.
			num = (maxAddress - minAddress + 1);
			if (useBroadcast)
				num++;
			FoProgress.TotalCount = num;
			FoProgress.ProgressMax = num * baudrates.Length;
			FoProgress.DoneCount = 0;
			FoProgress.ProgressValue = 0;

			if (useBroadcast)
			{
				tryBroadcast();
				FoProgress.DoneCount++;

				// check for exit
				checkTermination();
			}

			for (byte i = minAddress; i <= maxAddress; i++)
			{
				// A ComException for one address skips it without counting it as done. The
				// termination check after the catch runs outside the try, so a termination it
				// raises ends the scan.
				try
				{
					tryAddress(i);
					FoProgress.DoneCount++;
				}
				catch (ComException)
				{
				}

				// check for exit
				checkTermination();
			}
		}

		/// <summary>
		/// Reads the configured address at the configured baud rate without a FindMeter probe. One
		/// error box covers failure of either read, and exceptions from Read are not caught here.
		/// </summary>
		private void getOneOffRoute()
		{
			FoProgress.TotalCount = 1;
			FoProgress.ProgressMax = 1;
			FoProgress.DoneCount = 0;

			bool status;
			ReadingResultMBus res = new ReadingResultMBus();
			res.Address = address;
			res.Baud = baud;
			res.Type = (short)MeterTypeGroup.NotAMeter;
      res.Wakeup = wakeup;
      res.MaxTelegramCount = 1;
			status = res.Read();
			if (status)
			{
				if (monthlyValues)
					res.MaxTelegramCount = ReadingManagerMBus.GetMaxTelegramCount(res.Type);
				if (res.MaxTelegramCount > 1 || IsResetMinMax(res.Type) || VelleriaProtocolMBus.IsMeterWithSpecialReading(res.Type))
				{
					res.resetMinMax = resetMinMax;
					status = res.Read();
				}
				if (status)
				{
					rdts.Add(res);
					FoProgress.AddResult(res.GetOneLineReadoutInfo());

					FoProgress.DoneCount++;
					FoProgress.ProgressValue++;
				}
			}
			if (!status)
			{
				UIUtils.ErrorBox(SerialCommunicator.rsCommunicationError + " " + rsProtocolError);
			}
    }

    /// <summary>
    /// True only when the reset option is on and the meter type supports resetting.
    /// </summary>
    private bool IsResetMinMax(short aMeterType)
    {
      return resetMinMax && VelleriaProtocolMBus.IsMeterWithResetMinMax(aMeterType);
    }
		#endregion
		#region protected
		protected override Protocol getProtocol()
		{
			return protocol;
		}

		protected override Int16 getChannelID()
		{
			return (Int16)ReadingManager.ChannelID.MBusID;
		}

		/// <summary>
		/// A missing "Type" gives NotAMeter; a non-numeric value makes Int16.Parse throw.
		/// </summary>
		public override Int16 GetMeterTypeFromConfig(string configStr)
		{
			ConfigStr cfg = new ConfigStr(configStr);
      string type = cfg["Type"];
			if (type == null)
				return (Int16)MeterTypeGroup.NotAMeter;
			else
				return Int16.Parse(type);
		}

		protected override bool initCom()
		{
			// The induction head is initialised before the licence check; the method returns only
			// the check's result.
			protocol.InitInductionHead();

			return CheckChannelLicense(ReadingManager.COMLicenceIdent);
    }

    protected override void setup()
    {
      base.setup();

      // Only the COM port number comes from the configuration, with a default of 1; the other
      // serial settings are fixed here.
      com.ConnectionParams[SerialCommunicator.SerialParamNames[0]] = rdtConfig.GetValue(DataManager.rdtMBus, DataManager.rdtMBusComNumber, typeof(byte), (byte)1).ToString();
      com.ConnectionParams[SerialCommunicator.SerialParamNames[1]] = "2400";
      com.ConnectionParams[SerialCommunicator.SerialParamNames[2]] = "E";
      com.ConnectionParams[SerialCommunicator.SerialParamNames[3]] = "8";//MUss auf "8" stehen
      com.ConnectionParams[SerialCommunicator.SerialParamNames[4]] = "1";
      com.ConnectionParams[SerialCommunicator.SerialParamNames[5]] = "False";
      com.ConnectionParams[SerialCommunicator.SerialParamNames[6]] = "False";
      com.ConnectionParams[SerialCommunicator.SerialParamNames[7]] = "800";
      com.ReplyDelay = 1500;
      com.TimeoutScale = 5;
      com.ClearEcho = true;
      com.SleepTime = 100;
      com.ByteDisplayMode = Communicator.ByteDisplayModes.Hex;

      // Cleared again in setdown before the base teardown.
      protocol.ChangeParityProc = new ChangeParityProc(changeParity);
    }

		protected override void loadChannelOffRouteConfig()
		{
			base.loadChannelOffRouteConfig();

			// Every off-route setting is read from the off-route M-Bus section and falls back to
			// the given default when missing.
			route = (string)rdtConfig.GetValue(DataManager.rdtOffRoute + @"\" + DataManager.rdtMBus, DataManager.rdtRouteName, typeof(string), ReadingManager.rsDefaultRoute);
			point = (string)rdtConfig.GetValue(DataManager.rdtOffRoute + @"\" + DataManager.rdtMBus, DataManager.rdtPointName, typeof(string), ReadingManager.rsDefaultPoint);

			monthlyValues = (bool)rdtConfig.GetValue(DataManager.rdtOffRoute + @"\" + DataManager.rdtMBus, DataManager.rdtMBusMonthlyValues, typeof(bool), false);
			resetMinMax = (bool)rdtConfig.GetValue(DataManager.rdtOffRoute + @"\" + DataManager.rdtMBus, DataManager.rdtMBusResetMinMax, typeof(bool), false);

			allMeters = (bool)rdtConfig.GetValue(DataManager.rdtOffRoute + @"\" + DataManager.rdtMBus, DataManager.rdtMBusAllMeters, typeof(bool), true);
			address = (byte)rdtConfig.GetValue(DataManager.rdtOffRoute + @"\" + DataManager.rdtMBus, DataManager.rdtMBusAddress, typeof(byte), (byte)0);
			baud = (Int16)rdtConfig.GetValue(DataManager.rdtOffRoute + @"\" + DataManager.rdtMBus, DataManager.rdtMBusBaud, typeof(Int16), (Int16)2400);
			minAddress = (byte)rdtConfig.GetValue(DataManager.rdtOffRoute + @"\" + DataManager.rdtMBus, DataManager.rdtMBusMinAddress, typeof(byte), (byte)0);
			maxAddress = (byte)rdtConfig.GetValue(DataManager.rdtOffRoute + @"\" + DataManager.rdtMBus, DataManager.rdtMBusMaxAddress, typeof(byte), (byte)250);
			useBroadcast = (bool)rdtConfig.GetValue(DataManager.rdtOffRoute + @"\" + DataManager.rdtMBus, DataManager.rdtMBusUseBroadcast, typeof(bool), true);

			// A comma-separated list with default "2400,300"; an entry that is not a number makes
			// Int16.Parse throw.
			string stBauds = (string)rdtConfig.GetValue(DataManager.rdtOffRoute + @"\" + DataManager.rdtMBus, DataManager.rdtMBusBauds, typeof(string), "2400,300");
			string[] sBaud = stBauds.Split(',');
			baudrates = new Int16[sBaud.Length];
			for (int i = 0; i < sBaud.Length; i++)
			{
				baudrates[i] = Int16.Parse(sBaud[i]);
			}

      // Stored as an int and cast to WakeupType.
      wakeup = (WakeupType)rdtConfig.GetValue(DataManager.rdtOffRoute + @"\" + DataManager.rdtMBus, DataManager.rdtMBusWakeup, typeof(int), 0);

			LoadMaxTelegramCountTable(false, rdtConfig);
		}

		/// <summary>
		/// Route reading takes only the two flags and the route section of the telegram table; the
		/// address and baud settings come per meter from setupRouteReading.
		/// </summary>
		protected override void loadChannelRouteConfig()
		{
			base.loadChannelRouteConfig();
			monthlyValues = (bool)rdtConfig.GetValue(DataManager.rdtRoute + @"\" + DataManager.rdtMBus, DataManager.rdtMBusMonthlyValues, typeof(bool), false);
			resetMinMax = (bool)rdtConfig.GetValue(DataManager.rdtRoute + @"\" + DataManager.rdtMBus, DataManager.rdtMBusResetMinMax, typeof(bool), false);

			LoadMaxTelegramCountTable(true, rdtConfig);
    }

    /// <summary>
    /// The off-route settings are not persisted by this channel.
    /// </summary>
    protected override void storeOffRouteConfig()
    {
      // do nothing
    }

    protected override void storeLastRoute()
    {
      // The last route will only be kept in its own storage place.
      rdtConfig.SetValue(DataManager.rdtOffRoute + @"\" + DataManager.rdtMBus, DataManager.rdtRouteName, route);
      rdtConfig.SetValue(DataManager.rdtOffRoute + @"\" + DataManager.rdtMBus, DataManager.rdtPointName, point);
      rdtConfig.Save();
    }

		protected override void setdown()
		{
			protocol.ChangeParityProc = null;
			base.setdown();
		}

		/// <summary>
		/// After reading, the selected configuration is dropped and the dialog is always shown.
		/// Before reading, the stored flag decides between the dialog and the base behaviour.
		/// </summary>
		public override bool UpdateOffRouteConfig(bool beforeReading, string selectedConfig)
		{
			bool showOptionDialog = true;

			if (!beforeReading)
				selectedConfig = null;
			else
				showOptionDialog = (bool)rdtConfig.GetValue(DataManager.rdtOffRoute + @"\" + DataManager.rdtMBus, DataManager.rdtMBusShowOptionDialog, typeof(bool), true);

			if (showOptionDialog)
				return DiOffrouteReadOptionsMBus.Execute(selectedConfig);
			else
				return base.UpdateOffRouteConfig(beforeReading, selectedConfig);
		}

		public override void UpdateRouteConfig()
		{
			DiRouteReadOptionsMBus.Execute();
		}

		public override bool UpdateConnectionConfig(bool aOffRoute)
		{
			return DiConnectionOptionsMBus.Execute();
    }

    protected override void getOffRoute()
    {
      // Clears the previous results and progress list so isAdded only sees meters from this run.
      rdts.Clear();
      FoProgress.ClearResult();

      if (allMeters)
        getAllOffRoute();
      else
        getOneOffRoute();
    }

		protected override bool getNewMeterConfig(ReadingResult rdt)
		{
			string fabNo;
			string id;
      Int16 type;

			// On success, the dialog's values go into the ConfigStr and MeterID columns and the
			// result's type.
			bool success = DiNewConfigMBus.Execute(out fabNo, out type, out id);
			if (success)
      {
        rdt.Record[(int)Column.ConfigStr]/*[7]*/ = fabNo;
        rdt.Record[(int)Column.MeterID]/*[4]*/ = id;
        rdt.Type = type;
      }
			return success;
		}

		/// <summary>
		/// "Type" and "MBAdd" must be present and numeric, or the parse throws. "Baud" is optional:
		/// if it does not parse, rdt keeps its existing baud rate. The telegram limit comes from
		/// the table only when monthly values are on, and is 1 otherwise.
		/// </summary>
		protected override void setupRouteReading(int id, ReadingResult rdt, string configStr, string aMeterID, string aFabNo)
		{
			ConfigStr cfg = new ConfigStr(configStr);
      string type = cfg["Type"];
      string address = cfg["MBAdd"];
			
      rdt.Type = Int16.Parse(type);
			(rdt as ReadingResultMBus).Address = byte.Parse(address);

			string baud = cfg["Baud"];
			Int16 baudrate;
			if (Utils.TryParse(baud, out baudrate))
				(rdt as ReadingResultMBus).Baud = baudrate;
      (rdt as ReadingResultMBus).Wakeup = WakeupType.Unknown;
      (rdt as ReadingResultMBus).MaxTelegramCount = monthlyValues ? ReadingManagerMBus.GetMaxTelegramCount(rdt.Type) : 1;
			(rdt as ReadingResultMBus).resetMinMax = resetMinMax;
		}

		public override ReadingResult CreateReadingResult()
		{
			return new ReadingResultMBus();
		}

    /// <summary>
    /// Returns "" for null or empty input. Otherwise the text names the type, the primary address
    /// and the baud rate, for example "... = 5, ... = 2400 bps", with NotAMeter's name when "Type"
    /// is missing.
    /// </summary>
    public override string GetConfigDescription(string configStr)
    {
      string description = "";
      if (configStr != null && configStr != "")
      {
        ConfigStr cfg = new ConfigStr(configStr);
        if (cfg["Type"] == null)
          description = ReadingResultMBus.rsMeterType + " = " + MeterType.GetName((short)MeterTypeGroup.NotAMeter);
        else
          description = ReadingResultMBus.rsMeterType + " = " + MeterType.GetName(Int16.Parse(cfg["Type"]));
        description = description + ", " + ReadingResultMBus.rsPrimaryAddress + " = " + cfg["MBAdd"];
        description = description + ", " + ReadingResultMBus.rsBaudRate + " = " + cfg["Baud"] + " bps";
      }
      return description;
    }
		#endregion
	}
}
