/*
 * Handles one radio meter-reading protocol over a SIRT device: it reads device identity and
 * version data, asks a meter module for a SEMI telegram and optionally sends it configuration
 * commands, then turns received telegrams into reading results with alarm events. WritePAM sets
 * shared fields (_ReceiptAllowed, _ModuleAddress, _WaitingForSEMI) and then polls. On each
 * received telegram, OnDataTelegramReceived filters it, decrypts it and either drops it into the
 * one-slot _ReceivedSEMI mailbox or passes it to ProcessReadout. Both sides lock _Communicator
 * around the mailbox. WritePAM's finally block always resets these fields, so receipt is enabled
 * only while a request is open.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using SelmeVia;
using SelmeVia.Communication;
using SelmeVia.Protocols.AlrenoRF;

namespace melroza
{
  /// <summary>
  /// Adds request and response handling for meter modules on top of AlrenoRFProtocol, whose
  /// received-telegram callback it overrides.
  /// </summary>
  public class VelleriaProtocolAlrenoRF : SelmeVia.Protocols.AlrenoRF.AlrenoRFProtocol
  {
    /// <summary>
    /// Limit on failed verification rounds in WritePAM. The first SEMI that does not match the
    /// commands triggers one fresh request. A second mismatch brings the counter to 2 and throws.
    /// </summary>
    private const int coWritePAMAttemptCount = 2;

    /// <summary>
    /// Gate checked first in OnDataTelegramReceived. WritePAM sets it true through ReceiptAllowed
    /// and sets it back to false in its finally block.
    /// </summary>
    internal bool _ReceiptAllowed;
    /// <summary>
    /// Address filter for received telegrams: uint.MaxValue accepts every address, and any other
    /// value accepts only that address. WritePAM sets it to the target and resets it to 0
    /// afterwards.
    /// </summary>
    internal uint _ModuleAddress;
    internal byte[] _OffRouteEncryptionKey;      // if set AND PassThrough is on this key is used

    #region public members
    /// <summary>
    /// Raised by OnShowProtocolAction before the same text goes to the communicator's progress
    /// output.
    /// </summary>
    public ShowStrProc ShowProtocolAction;

    public AlrenoRFActionStateHandler ShowActionState;

    public AlrenoRFProgresHandler ShowProgress;

    public AlrenoRFReadingCompleted ReadingCompleted;

    /// <summary>
    /// When subscribed and no SEMI is awaited, each received telegram is reported only as an RSSI
    /// level and is not processed as a reading.
    /// </summary>
    public AlrenoRFNewRSSILevel NewRSSILevel;

    /// <summary>
    /// Besides storing the flag, this setter derives the communicator log depth. A global LogDepth
    /// above 1 is copied through a byte cast, and 0 turns logging off. Any other value depends on
    /// the flag: RequestedData while receipt is allowed, ControlCommands otherwise.
    /// </summary>
    public bool ReceiptAllowed
    {
      set
      {
        _ReceiptAllowed = value;
        // Without a communicator only the flag is stored and no log depth changes.
        if (_Communicator != null)
        {
          if (melroza.ReadingManager.LogDepth > 1)
            _Communicator.LogDepth = (SIRTLogDepth) (byte) melroza.ReadingManager.LogDepth;
          else if (melroza.ReadingManager.LogDepth == 0)
            _Communicator.LogDepth = SIRTLogDepth.None;
          else
          {
            if (value)
              _Communicator.LogDepth = SIRTLogDepth.RequestedData;
            else
              _Communicator.LogDepth = SIRTLogDepth.ControlCommands;
          }
        }
      }
    }

    public uint ModuleAddress
    {
      get 
      {
        return _ModuleAddress;
      } 
      set 
      {
        _ModuleAddress = value;
      }
    }

    public byte[] OffRouteEncryptionKey
    {
      set 
      {
        _OffRouteEncryptionKey = value; 
      }
    }

    /// <summary>
    /// Last debug telegram captured while WritePAM waited. WritePAM clears it at the start but not
    /// in its finally block, so it stays readable after the call returns.
    /// </summary>
    public SIRTTelegramDebug ReceivedDebug
    {
      get { return _ReceivedDebug; }
    }

    #endregion

    /// <summary>
    /// Static cache shared by all instances, filled on first access from the DataManager singleton.
    /// </summary>
    private static ReadingManagerAlrenoRF _ReadingManager;

    private static ReadingManagerAlrenoRF ReadingManager
    {
      get
      {
        if (_ReadingManager == null)
          _ReadingManager = DataManager.Instance.ReadingManagers.AlrenoRF;
        return _ReadingManager;
      }
    }

    /// <summary>
    /// Localized text wrappers; each getter reads Resources on every access instead of caching the
    /// string.
    /// </summary>
    private static string rsHardwareVersion { get { return Resources.VelleriaProtocolAlrenoRF_HardwareVersion; } }

    private static string rsHardwareDate { get { return Resources.VelleriaProtocolAlrenoRF_HardwareDate; } }

    private static string rsFirmwareVersion { get { return Resources.VelleriaProtocolAlrenoRF_FirmwareVersion; } }

    private static string rsFirmwareDate { get { return Resources.VelleriaProtocolAlrenoRF_FirmwareDate; } }

    private static string rsDriverVersion { get { return Resources.VelleriaProtocolAlrenoRF_DriverVersion; } }

    private static string rsReadingVersionInfo { get { return Resources.VelleriaProtocolAlrenoRF_ReadingVersionInfo; } }

    private static string rsNoSEMIReceived { get { return Resources.VelleriaProtocolAlrenoRF_NoSEMIReceived; } }

    private static string rsAfterDecryption { get { return Resources.VelleriaProtocolAlrenoRF_AfterDecryption; } }

    private static string rsSendingPAM { get { return Resources.VelleriaProtocolAlrenoRF_SendingPAM; } }

    private static string rsWaitingForSEMI { get { return Resources.VelleriaProtocolAlrenoRF_WaitingForSEMI; } }

    private static string rsBackwardVolume { get { return Resources.VelleriaProtocolAlrenoRF_BackwardVolume; } }

    private static string rsReadingSIRTID { get { return Resources.VelleriaProtocolAlrenoRF_ReadingSIRTID; } }

    private static string rsWriteConfigFailed { get { return Resources.VelleriaProtocolAlrenoRF_WriteConfigFailed; } }

    private static string rsRemainingBattery { get { return Resources.DiConfigAlrenoRF_RemainingBatteryCapacity; } }

    private static string rsBatteryEnd { get { return Resources.VelleriaProtocolAlrenoRF_BatteryEnd; } }

    private static string rsReadingSIRTBatteryLevel { get { return Resources.VelleriaProtocolAlrenoRF_ReadingSIRTBatteryLevel; } }

    private static string rsDecryptionFails { get { return Resources.VelleriaProtocolAlrenoRF_DecryptionFails; } }

    private static string rsClearingPAMStack { get { return Resources.VelleriaProtocolAlrenoRF_ClearingPAMStack; } }

    #region SIRT
    /// <summary>
    /// Reads four controller bytes and assembles them into a uint with SIRT.GetDWordLSBF. The lock
    /// on the SIRT object serializes this with the other device accesses in this class.
    /// </summary>
    public uint GetSIRTID()
    {
      _Communicator.ShowProgress(rsReadingSIRTID + "...");
      SIRTTelegramCommandResponse lResponse = null;

      lock (_Communicator.SIRT)
      {
        // The direct cast means a response of any other type surfaces as an exception to the
        // caller.
        lResponse = (SIRTTelegramCommandResponse) _Communicator.SIRT.SendTransparent(new SIRTTelegramReadFromCtrl(4, 0x11001810));
      }
      return SIRT.GetDWordLSBF(lResponse.Payload, 0);
    }

    /// <summary>
    /// Reads a single controller byte and returns it widened to uint.
    /// </summary>
    public uint GetSIRTBatteryLevel()
    {
      _Communicator.ShowProgress(rsReadingSIRTBatteryLevel + "...");
      SIRTTelegramCommandResponse lResponse = null;

      lock (_Communicator.SIRT)
      {
        lResponse = (SIRTTelegramCommandResponse) _Communicator.SIRT.SendTransparent(new SIRTTelegramReadFromCtrl(1, 0x200000B2));
      }
      return lResponse.Payload[0];
    }

    /// <summary>
    /// Builds a multi-line text from several controller reads, all inside one lock, so no other
    /// SIRT traffic can interleave between them.
    /// </summary>
    public string GetSIRTVersionInfo()
    {
      _Communicator.ShowProgress(rsReadingVersionInfo + "...");
      SIRTTelegramCommandResponse lResponse;
      SIRT lSIRT = _Communicator.SIRT;
      // Starts as null, which string concatenation treats as empty, so the first += yields just
      // the appended text.
      string lMessage = null;

      lock (lSIRT)
      {
        lResponse = (SIRTTelegramCommandResponse) lSIRT.SendTransparent(new SIRTTelegramReadFromCtrl(4, 0x11001814));   // HardwareVersion
        lMessage += Resources.VelleriaProtocolAlrenoRF_HardwareVersion + ": " + lResponse.Payload[3].ToString() + '.' + lResponse.Payload[2].ToString() + '.' + lResponse.Payload[1].ToString() + '.' + lResponse.Payload[0].ToString() + "\r\n";
        lResponse = (SIRTTelegramCommandResponse) lSIRT.SendTransparent(new SIRTTelegramReadFromCtrl(4, 0x11001818));   // HardwareDate
        // The first two bytes are printed as unpadded hex, then bytes 3 and 2 as two-digit hex
        // with no separator: payload {0x01,0x02,0x03,0x04} gives "1.2.0403".
        lMessage += Resources.VelleriaProtocolAlrenoRF_HardwareDate + ": " + lResponse.Payload[0].ToString("X") + '.' + lResponse.Payload[1].ToString("X") + '.' + lResponse.Payload[3].ToString("X2") + lResponse.Payload[2].ToString("X2") + "\r\n";

        lResponse = (SIRTTelegramCommandResponse) lSIRT.SendTransparent(new SIRTTelegramReadFromCtrl(4, 0x12005C04));   // FirmwareVersion
        lMessage += Resources.VelleriaProtocolAlrenoRF_FirmwareVersion + ": " + lResponse.Payload[3].ToString() + '.' + lResponse.Payload[2].ToString() + '.' + lResponse.Payload[1].ToString() + '.' + lResponse.Payload[0].ToString() + "\r\n";
        lResponse = (SIRTTelegramCommandResponse) lSIRT.SendTransparent(new SIRTTelegramReadFromCtrl(4, 0x12005C08));   // FirmwareDate
        lMessage += Resources.VelleriaProtocolAlrenoRF_FirmwareDate + ": " + lResponse.Payload[0].ToString("X") + '.' + lResponse.Payload[1].ToString("X") + '.' + lResponse.Payload[3].ToString("X2") + lResponse.Payload[2].ToString("X2") + "\r\n";
        // Only two bytes are requested, and the value comes from CtrlValue rather than from the
        // payload bytes.
        lResponse = (SIRTTelegramCommandResponse) lSIRT.SendTransparent(new SIRTTelegramReadFromCtrl(2, 0x12005C0E));   // FirmwareInfo
        lMessage += Resources.VelleriaProtocolAlrenoRF_FirmwareInfo + ": " + lResponse.CtrlValue.ToString() + "\r\n";

        lResponse = (SIRTTelegramCommandResponse) lSIRT.SendTransparent(new SIRTTelegramReadFromCtrl(16, 0x11001830)); // ID
        // The 16-byte read is turned into text by SIRTTelegram.GetString.
        lMessage += Resources.VelleriaProtocolAlrenoRF_IDInfo + ": " + SIRTTelegram.GetString(lResponse.Payload, 0, 16) + "\r\n";

        // The last entry gets no trailing line break.
        lMessage += Resources.VelleriaProtocolAlrenoRF_DriverVersion + ": " + SIRT.DllVersion;
      }

      return lMessage;
    }

    /// <summary>
    /// Sends the ClearStack record request under the same SIRT lock as the reads.
    /// </summary>
    public void ClearBUPSEMIStack() 
    {
      lock (_Communicator.SIRT)
        _Communicator.SIRT.GetRecord(SIRTGetRecRequest.ClearStack, null);
    }

    /// <summary>
    /// Clears by closing and reopening the SIRT connection, without taking the SIRT lock. Any
    /// failure is shown as progress text and not rethrown.
    /// </summary>
    public void ClearPAMStack()
    {
      try
      {
        _Communicator.ShowProgress(rsClearingPAMStack);
        _Communicator.SIRT.Close();
        _Communicator.SIRT.Open();
      }
      catch (Exception lException)
      {
        _Communicator.ShowProgress(lException.Message);
      }
    }

    public SIRTTelegramSEMI ReadSEMI(uint aAddress)
    {
      // With no commands and no key this goes out with Authorization.None, and CheckResponse
      // accepts the first SEMI that arrives.
      return WritePAM(aAddress, null, null, SIRTP81_1.AnswerdataEncrypted_FormatB | SIRTP81_1.AnswerMaximumRetransmissionTime); // B with program mode special time
    }
    #endregion 

    #region communication
    private SIRTTelegramDebug _ReceivedDebug;
    /// <summary>
    /// Set by OnDataTelegramReceived when decryption fails; WritePAM polls it and aborts with
    /// rsDecryptionFails.
    /// </summary>
    private bool _InvalidEncryptionKey;
    /// <summary>
    /// While true, received SEMI and debug telegrams go to the mailbox fields instead of reading
    /// processing.
    /// </summary>
    private bool _WaitingForSEMI;
    /// <summary>
    /// One-slot mailbox written by the receive callback and taken by WritePAM, both under
    /// lock(_Communicator). A later SEMI overwrites one that has not yet been taken.
    /// </summary>
    private SIRTTelegramSEMI _ReceivedSEMI;
    /// <summary>
    /// Sends a request to one module and blocks the calling thread, while still pumping UI
    /// messages, until a SEMI passes CheckResponse. It throws on decryption failure, on repeated
    /// mismatch or on timeout. The shared state is set before the request goes out, so an early
    /// reply is not filtered away.
    /// </summary>
    public SIRTTelegramSEMI WritePAM(uint aAddress, AlrenoRFRemoteCommand[] aCommands, byte[] aEncryptionKey, SIRTP81_1 aRequestHandling)
    {
      SIRTTelegramSEMI lNewSemi = null;
      SIRTTelegramSEMI lReceivedSemi = null;
      int lRetryCount = 0;

      _ReceivedSEMI = null;
      _ReceivedDebug = null;
      _InvalidEncryptionKey = false;
      _WaitingForSEMI = true;
      _Communicator.LogBUPAddress = (AlrenoRFAddress)aAddress;
      _ModuleAddress = aAddress;

      ReceiptAllowed = true;

      // The configured LAT interval in seconds plus 2, converted to ms: the default of 60 gives a
      // 62000 ms wait.
      int lWaitingTime = ((int) DataManager.Instance.RdtConfig.GetValue(DataManager.rdtAlrenoRF, DataManager.rdtAlrenoRFexpLATInterval, typeof(int), 60) /*LATInterval defaults to 60 seconds.*/ + 2) * 1000; //[ms]
      FoProgress.ProgressMax = lWaitingTime;

      try
      {
        _Communicator.ShowComunicatorStatus(rsSendingPAM);
        // A key selects Password1 authorization. The last argument is true only when commands are
        // being sent.
        RequestSEMI(aAddress, aCommands, aEncryptionKey != null ? Authorization.Password1 : Authorization.None, aEncryptionKey, aRequestHandling, aCommands != null);

        _Communicator.ShowComunicatorStatus(rsWaitingForSEMI);
        int lStartTime = Environment.TickCount;
        int lEndTime = lStartTime + lWaitingTime;
        // If TestTerminate stops the loop, lReceivedSemi is null at that point (a verified SEMI
        // breaks out and a rejected one is reset), so the method returns null instead of throwing.
        while (!_Communicator.TestTerminate())
        {
          lock (_Communicator)
          {
            // Take-and-clear under the callback's lock, so a SEMI arriving meanwhile is not lost
            // or read half-assigned.
            lReceivedSemi = _ReceivedSEMI;
            _ReceivedSEMI = null;
          }
          if (_InvalidEncryptionKey)
            throw new Exception(rsDecryptionFails);

          if (lReceivedSemi != null)
          {
            if (CheckResponse(aCommands, lReceivedSemi))
              break;  // wrote successfull or no write requested
            else
            {
              _Communicator.ShowProgress(rsWriteConfigFailed);
              lRetryCount++;
              if (lRetryCount >= coWritePAMAttemptCount)
                throw new Exception(rsWriteConfigFailed);

              // The re-request carries no commands. The new SEMI is still checked against the
              // original aCommands, so it only confirms whether the earlier write took effect. The
              // timeout restarts from now.
              RequestSEMI(aAddress, null, Authorization.None, null, (SIRTP81_1) 0, false);
              lStartTime = Environment.TickCount;
              lEndTime = lStartTime + lWaitingTime;
              lReceivedSemi = null;
            }
          }

          int lNow = Environment.TickCount;
          // Timeout uses Environment.TickCount ms: with a 62000 ms wait, no SEMI 62 s after the
          // last request throws ComException.
          if (lNow > lEndTime)
            throw new ComException(rsNoSEMIReceived);

          int lDone = lNow - lStartTime;

          // The progress bar is moved only after more than 500 ms of change, which limits UI
          // updates at the 100 ms polling rate.
          if (lDone - FoProgress.ProgressValue > 500)
            FoProgress.ProgressValue = lDone;

          // Keeps the UI thread responsive while this loop blocks it.
          Application.DoEvents();
          Thread.Sleep(100);
        }
        lNewSemi = lReceivedSemi;
      }
      finally
      {
        // Runs on success, timeout and exceptions alike, so later telegrams are no longer
        // accepted, routed to the mailbox or logged for this address.
        ReceiptAllowed = false;
        _ModuleAddress = 0;
        _Communicator.LogBUPAddress = (AlrenoRFAddress)0;
        _ReceivedSEMI = null;
        _WaitingForSEMI = false;
      }

      return lNewSemi;
    }

    /// <summary>
    /// Returns true when there is nothing to verify. Otherwise each command is compared with the
    /// matching SEMI field, and the first mismatch returns false. Command IDs without a case are
    /// not checked.
    /// </summary>
    private bool CheckResponse(AlrenoRFRemoteCommand[] aCommands, SIRTTelegramSEMI aSemi)
    {
      if (aCommands == null || aCommands.Length == 0)
        return true;

      // Only these two meter types carry the SEMI data compared below; any other type throws
      // instead of returning false.
      if (aSemi.MeterType != AlrenoRFMeterType.MeterGuard && aSemi.MeterType != AlrenoRFMeterType.Dialog)
        throw new Exception("Unexpected meter type in configuration response");

      SEMIData lSemiData = aSemi.RadioData;
      foreach (AlrenoRFRemoteCommand lCommand in aCommands)
      {
        switch (lCommand.CommandID)
        {
          case AlrenoRFRemoteCommandID.ChangeLATCount:
            if (((AlrenoRFRemoteCommandChangeLATCount)lCommand).Value != lSemiData.LATFrequency)
              return false;
            break;
          case AlrenoRFRemoteCommandID.WirelessMBusMode:
            if ((byte)((AlrenoRFRemoteCommandWirelessMBusMode)lCommand).Value != (byte)lSemiData.MBusStatus)
              return false;
            break;
          case AlrenoRFRemoteCommandID.DeactivateAlarms:
            if ((byte)((AlrenoRFRemoteCommandDeactivateAlarms)lCommand).Mask != (byte)lSemiData.AlarmActiveInformation)
              return false;
            break;
          case AlrenoRFRemoteCommandID.ChangeUnits:
            if ((byte)((AlrenoRFRemoteCommandChangeUnits)lCommand).Value != (byte)lSemiData.Units)
              return false;
            break;
          case AlrenoRFRemoteCommandID.SetLeakageDetection:
            if ((byte)((AlrenoRFRemoteCommandSetLeakageDetection)lCommand).Parameter != (byte)lSemiData.LeakageDetectionParams)
              return false;
            break;
          case AlrenoRFRemoteCommandID.SetBrokenPipeDetection:
            if ((byte)((AlrenoRFRemoteCommandSetBrokenPipeDetection)lCommand).Parameter != (byte)lSemiData.BrokenPipeDetectionParams)
              return false;
            break;
          case AlrenoRFRemoteCommandID.SetHistoricalErrorLimit:
            if (((AlrenoRFRemoteCommandSetHistoricalErrorLimit)lCommand).Value != lSemiData.HistoricalErrorLimit)
              return false;
            break;
          case AlrenoRFRemoteCommandID.ChangeTransmissionInterval:
            if (((AlrenoRFRemoteCommandChangeTransmissionInterval)lCommand).Value != lSemiData.TransmissionInterval)
              return false;
            break;
          case AlrenoRFRemoteCommandID.SetOpenMeteringInterval:
            if (((AlrenoRFRemoteCommandSetOpenMeteringInterval)lCommand).Value != lSemiData.MBusTransmissionInterval)
              return false;
            break;
          case AlrenoRFRemoteCommandID.SetDateAndTime:
            // The device time minus the time sent must lie between 0 and 1 minute. Sent 10:00:00,
            // reported 10:00:40 gives 0.67 and passes; reported 09:59:50 is negative and fails.
            TimeSpan lTimeSpan = lSemiData.ActualDateAndTime - ((AlrenoRFRemoteCommandSetDateAndTime)lCommand).Value;
            if (lTimeSpan.TotalMinutes < 0 || lTimeSpan.TotalMinutes > 1)
              return false;
            break;
          case AlrenoRFRemoteCommandID.ChangeFixedDateReading:
            // The fixed-date settings are verified only for MeterGuard, whose data is cast to
            // SEMIDataiPerl; for other meter types this command always passes.
            if (aSemi.MeterType == AlrenoRFMeterType.MeterGuard)
            {
              if (((AlrenoRFRemoteCommandChangeFixedDateReading)lCommand).DayOfTheMonth != ((SEMIDataiPerl)lSemiData).DayOfTheMonth)
                return false;
              if ((ushort)((AlrenoRFRemoteCommandChangeFixedDateReading)lCommand).Mask != (ushort)lSemiData.FixedDateReadingContent)
                return false;
            }
            break;
          case AlrenoRFRemoteCommandID.ChangeDataloggerSettings:
            if ((ushort)((AlrenoRFRemoteCommandChangeDataloggerSettings)lCommand).Mask != (ushort)lSemiData.LogContent)
              return false;
            break;
          case AlrenoRFRemoteCommandID.ChangeCustomerSpecificText:
            if (((AlrenoRFRemoteCommandChangeCustomerSpecificText)lCommand).Value != lSemiData.CustomerSpecificText)
              return false;
            break;
        }
      }
      return true;
    }

    /// <summary>
    /// Maps a unit code and multiplier to a unit name and a pulse weight. A multiplier that exactly
    /// matches a larger unit folds into it with weight 1: litres with multiplier 1000 give "m3" and
    /// 1, and litres with 10 give "l" and 10.
    /// </summary>
    public static void GetUnitAndPulseWeight(AlrenoRFUnit aiPerlUnit, out string aUnit, out double aPulseWeight)
    {
      switch (aiPerlUnit.Unit)
      {
        case (int)iPerlUnit.dNDm3:
          aUnit = "m3";
          // Unlike the other cases, the multiplier is divided by a fixed constant and the unit is
          // reported as m3.
          aPulseWeight = aiPerlUnit.Multiplier / 1233.48183754752;
          break;
        case (int)iPerlUnit.dNDl:
          if (aiPerlUnit.Multiplier == 1000)
          {
            aUnit = "m3";
            aPulseWeight = 1;
          }
          else
          {
            aUnit = "l";
            aPulseWeight = aiPerlUnit.Multiplier;
          }
          break;
        case (int)iPerlUnit.dNDgal:
          aUnit = "gal";
          aPulseWeight = aiPerlUnit.Multiplier;
          break;
        case (int)iPerlUnit.dNDft3:
          aUnit = "ft3";
          aPulseWeight = aiPerlUnit.Multiplier;
          break;
        case (int)iPerlUnit.dNDELEkWh:
          if (aiPerlUnit.Multiplier == 1000)
          {
            aUnit = "kWh";
            aPulseWeight = 1;
          }
          else if (aiPerlUnit.Multiplier == 1000000)
          {
            aUnit = "MWh";
            aPulseWeight = 1;
          }
          else
          {
            aUnit = "Wh";
            aPulseWeight = aiPerlUnit.Multiplier;
          }
          break;
        case (int)iPerlUnit.dNDHEATkJ:
          if (aiPerlUnit.Multiplier == 1000)
          {
            aUnit = "kJ";
            aPulseWeight = 1;
          }
          else if (aiPerlUnit.Multiplier == 1000000)
          {
            aUnit = "MJ";
            aPulseWeight = 1;
          }
          else if (aiPerlUnit.Multiplier == 1000000000)
          {
            aUnit = "GJ";
            aPulseWeight = 1;
          }
          else
          {
            aUnit = "J";
            aPulseWeight = aiPerlUnit.Multiplier;
          }
          break;
        case (int)iPerlUnit.dNDffm3:
          aUnit = "m3";
          aPulseWeight = aiPerlUnit.Multiplier / 0.00454609;
          break;
        // Unknown unit codes fall back to litres with weight 1.
        default:
          aUnit = "l";
          aPulseWeight = 1;
          break;
      }
    }

    /// <summary>
    /// Energy and heat codes map to J; every other code is treated as volume in m3.
    /// </summary>
    public static void GetSIUnit(AlrenoRFUnit aiPerlUnit, out string aUnit)
    {
      switch (aiPerlUnit.Unit)
      {
        case (int)iPerlUnit.dNDELEkWh:
        case (int)iPerlUnit.dNDHEATkJ:
          aUnit = "J";
          break;
        default:
          aUnit = "m3";
          break;
      }
    }

    /// <summary>
    /// Display units are fixed per category whatever the multiplier: kWh/kW, GJ/(GJ/h), or
    /// m³/(m³/h) for every other code.
    /// </summary>
    public static void GetDisplayUnits(AlrenoRFUnit aiPerlUnit, out string aValueUnit, out string aFlowUnit) 
    {
      switch (aiPerlUnit.Unit)
      {
        case (int)iPerlUnit.dNDELEkWh:
          aValueUnit = "kWh";
          aFlowUnit = "kW";
          break;
        case (int)iPerlUnit.dNDHEATkJ:
          aValueUnit = "GJ";
          aFlowUnit = "GJ/h";
          break;
        default:
          aValueUnit = "m³";
          aFlowUnit = "m³/h";
          break;
      }
    }

    /// <summary>
    /// Returns 0 for any meter type other than the two handled.
    /// </summary>
    public static short AlrenoRFMeterTypeToMeterType(AlrenoRFMeterType aMeterType)
    {
      switch(aMeterType) 
      {
        case AlrenoRFMeterType.MeterGuard:
          return (short) MeterType.Wild_MeterGuard;
        case AlrenoRFMeterType.Dialog:
          return (short) MeterType.Wild_eRegister;
      }
      return 0;
    }

    /// <summary>
    /// Filters in this order: receipt flag, address, then key lookup. A null key drops the
    /// telegram, and an empty key means no decryption is tried. The telegram is then routed to the
    /// WritePAM mailbox, to the RSSI handler, or to reading processing. Exceptions are shown as
    /// progress text so the callback never throws.
    /// </summary>
    protected override void OnDataTelegramReceived(SIRTTelegramFromAir aTelegram)
    {
      try
      {
        if (_ReceiptAllowed == false)
          return;

        if (_ModuleAddress != uint.MaxValue && _ModuleAddress != aTelegram.Address)
          return; // reading unit only (never read off route with Address == uint.Max)

        ReadingResultAlrenoRF lResult = new ReadingResultAlrenoRF();
        if (aTelegram is SIRTTelegramBUP)
          lResult._UndecryptedIndex = ((SIRTTelegramBUP) aTelegram).Index;

        byte[] lKey = ReadingManager.GetEncryptionKey(aTelegram);
        if (lKey == null)
          return;
        
        if (lKey.Length > 0)
        {
          // A nonzero result counts as failure. The result is still marked decrypted with the key,
          // and ProcessReadout relies on _DecryptFailed to skip the decoded fields.
          if (aTelegram.Decrypt(lKey) != 0)
          {
            lResult.Events.Add(new Event(EventKind.Reading, EventType.DataNotDecrypted, DateTime.Now));
            lResult._DecryptFailed = true;
            // Set whether or not WritePAM is waiting; WritePAM clears it at the start of each
            // request.
            _InvalidEncryptionKey = true;
          }

          if (melroza.ReadingManager.LogDepth > 0)
            LogDecrypted(aTelegram);

          lResult._Decrypted = true;
          lResult._EncryptionKey = lKey;
        }
        
        // A SEMI that arrives while nothing is waiting reaches none of the branches below and is
        // dropped.
        if (_WaitingForSEMI)
        {
          if (aTelegram is SIRTTelegramSEMI)
          {
            lock (_Communicator)
            {
              _ReceivedSEMI = (SIRTTelegramSEMI) aTelegram;
            }
          }
          else if (aTelegram is SIRTTelegramDebug)
          {
            lock (_Communicator)
            {
              _ReceivedDebug = (SIRTTelegramDebug) aTelegram;
            }
          }
        }
        else if (NewRSSILevel != null)
          NewRSSILevel(aTelegram.GetRSSI(_Communicator.SIRT.FirmwareInfo));
        else if (aTelegram is SIRTTelegramBUP || aTelegram is SIRTTelegramDataLogger)
        {
          // An empty key on a BUP telegram records that it could not be decrypted; logger
          // telegrams are exempt.
          if (lKey.Length == 0 && !(aTelegram is SIRTTelegramDataLogger))
            lResult.Events.Add(new Event(EventKind.Reading, EventType.Undecryptable, DateTime.Now));

          ProcessReadout(aTelegram, lResult);
          OnReadingCompleted(lResult);
        }
      }
      catch (Exception lException)
      {
        _Communicator.ShowProgress(Resources.VelleriaProtocolAlrenoRF_ReadingProcessingFailed + ": " + lException.Message);
      }
    }

    /// <summary>
    /// Logs only when LogBUPAddress is nonzero and is either uint.MaxValue or this telegram's
    /// address. Data goes out as hex, 16 bytes per line separated by '|'. For 20 bytes: one full
    /// line, then a line of 4 bytes whose trailing '|' is cut off.
    /// </summary>
    private void LogDecrypted(SIRTTelegramFromAir aTelegram)
    {
      if ((uint)_Communicator.LogBUPAddress == 0 || ((uint)_Communicator.LogBUPAddress != uint.MaxValue && (uint)_Communicator.LogBUPAddress != aTelegram.Address))
        return;

      _Communicator.ShowProgress(rsAfterDecryption);
      string lLine = "<< ";
      for (int i = 0; i < aTelegram.Data.Length; i++)
      {
        lLine += aTelegram.Data[i].ToString("X2");
        if (i % 16 == 15)
        {
          _Communicator.ShowProgress(lLine);
          lLine = "<< ";
        }
        else
          lLine += '|';
      }
      // A length of exactly 3 means only the "<< " prefix is left (data length a multiple of 16),
      // so nothing more is shown.
      if (lLine.Length > 3)
        _Communicator.ShowProgress(lLine.Substring(0, lLine.Length - 1));
    }

    /// <summary>
    /// Fills a result from one telegram. The fields set first apply to every type; the rest depends
    /// on the telegram type and on whether decryption succeeded.
    /// </summary>
    public static void ProcessReadout(SIRTTelegramFromAir aTelegram, ReadingResultAlrenoRF aReadingResult)
    {
      aReadingResult._TimeStamp = DateTime.Now;
      aReadingResult.RawData = aTelegram.Data;
      aReadingResult._Address = (AlrenoRFAddress) aTelegram.Address;
      // Math.Round uses banker's rounding by default, so 50.5 percent is stored as 50.
      aReadingResult._RSSILevel = (int)System.Math.Round(aTelegram.RSSI.Percentage);

      if (aTelegram is SIRTTelegramSEMI)
      {
        aReadingResult.Status |= AlrenoRFReadoutStatus.PAMSent | AlrenoRFReadoutStatus.Alive | AlrenoRFReadoutStatus.SEMIReceived;
        if (!aReadingResult._DecryptFailed)
        {
          aReadingResult.Status |= AlrenoRFReadoutStatus.Done;
          SIRTTelegramSEMI lSemi = (SIRTTelegramSEMI) aTelegram;

          aReadingResult._Index = lSemi.Index;
          aReadingResult._PAMStatus = lSemi.PAMStatus;
          // Meter data and events are filled only for the two supported meter types; for others
          // only the status flags, index and PAM status are set.
          if (lSemi.MeterType == AlrenoRFMeterType.MeterGuard || lSemi.MeterType == AlrenoRFMeterType.Dialog)
          {
            aReadingResult.Type = AlrenoRFMeterTypeToMeterType(lSemi.MeterType);

            aReadingResult.Events           = ProcessEvents((SIRTTelegramSEMI)aTelegram, aReadingResult._TimeStamp);
            SEMIData lSemiData       = lSemi.RadioData;
            aReadingResult._BackwardIndex = lSemiData.BackwardVolume;

            aReadingResult.FabNo            = aReadingResult.Address.ToFabNo();
            GetUnitAndPulseWeight(lSemiData.Units, out aReadingResult._PulseUnit, out aReadingResult._PulseWeight);
            aReadingResult.MeterID          = lSemiData.CustomMeterID;
          }
        }
      }
      else if (aTelegram is SIRTTelegramDataLogger)
      {
        aReadingResult.Status |= AlrenoRFReadoutStatus.PAMSent | AlrenoRFReadoutStatus.Alive | AlrenoRFReadoutStatus.LoggerReceived;
        if (!aReadingResult._DecryptFailed)
        {
          // The list is created lazily, so several logger telegrams passed with the same result
          // object accumulate in one list.
          if (aReadingResult._LoggerTelegrams == null)
            aReadingResult._LoggerTelegrams = new List<SIRTTelegramDataLogger>();
          aReadingResult._LoggerTelegrams.Add((SIRTTelegramDataLogger) aTelegram);
        }
      }
      else // BUP (normal)
      {
        // Any telegram that is neither SEMI nor DataLogger is cast to BUP here and throws if it is
        // another type; OnDataTelegramReceived passes only BUP or DataLogger.
        SIRTTelegramBUP lSBUP = (SIRTTelegramBUP) aTelegram;
        aReadingResult._BUPSeq = lSBUP.ApplSequence;
        aReadingResult.Status |= AlrenoRFReadoutStatus.Alive;
        if (!aReadingResult._DecryptFailed)
        {
          aReadingResult._Index = lSBUP.Index;
          aReadingResult.Events = ProcessEvents(lSBUP);
        }
      }
    }

    /// <summary>
    /// Returns null when the alarm byte is zero, otherwise one event per set alarm flag, none with
    /// start or end times.
    /// </summary>
    private static ArrayList ProcessEvents(SIRTTelegramBUP aTelegram)
    {
      ArrayList lEvents = null;

      if ((byte) aTelegram.Alarm > 0)
      {
        lEvents = new ArrayList();

        if (aTelegram.Alarm.SpecificError)
          lEvents.Add(new Event(EventKind.Reading, EventType.AlarmMeterSpecificError));

        if (aTelegram.Alarm.MediumAbsent)
          lEvents.Add(new Event(EventKind.Reading, EventType.AlarmAirInService));

        if (aTelegram.Alarm.BrokenPipe)
          lEvents.Add(new Event(EventKind.Reading, EventType.AlarmBrokenPipe));

        if (aTelegram.Alarm.Backflow)
          lEvents.Add(new Event(EventKind.Reading, EventType.AlarmReverseFlow)); // in case of no amount, no timestamp is assigned

        if (aTelegram.Alarm.MagneticTamper)
          lEvents.Add(new Event(EventKind.Reading, EventType.AlarmTampering));

        if (aTelegram.Alarm.Leak)
          lEvents.Add(new Event(EventKind.Reading, EventType.AlarmLeak));

        if (aTelegram.Alarm.LowBattery)         // no start nor end .. actual status
          lEvents.Add(new Event(EventKind.Reading, EventType.AlarmBatteryLow)); ;
      }
      return lEvents;
    }

    /// <summary>
    /// Like the BUP overload but with start and end times, which are resolved against the reception
    /// time truncated to the minute. Air-in-service is reported only for MeterGuard and module
    /// removal only for Dialog.
    /// </summary>
    private static ArrayList ProcessEvents(SIRTTelegramSEMI aTelegram, DateTime aTimeStamp)
    {
      ArrayList lEvents = null;

      if ((byte) aTelegram.Alarm > 0)
      {
        lEvents = new ArrayList();

        SEMIData lSemi = aTelegram.RadioData;
        DateTime lRadioTime = new DateTime(aTimeStamp.Year, aTimeStamp.Month, aTimeStamp.Day, aTimeStamp.Hour, aTimeStamp.Minute, 0);

        if (aTelegram.Alarm.SpecificError)
          lEvents.Add(new Event(EventKind.Reading, EventType.AlarmMeterSpecificError));

        if (aTelegram.Alarm.MediumAbsent && aTelegram.MeterType == AlrenoRFMeterType.MeterGuard)
          lEvents.Add(new Event(EventKind.Reading, EventType.AlarmAirInService, EventTimeStamp(((SEMIDataiPerl)lSemi).AirInServiceStart, lRadioTime), EventTimeStamp(((SEMIDataiPerl)lSemi).AirInServiceEnd, lRadioTime)));

        if (aTelegram.Alarm.BrokenPipe)
          lEvents.Add(new Event(EventKind.Reading, EventType.AlarmBrokenPipe, EventTimeStamp(lSemi.BrokenPipeStart, lRadioTime), EventTimeStamp(lSemi.BrokenPipeEnd, lRadioTime)));

        if (aTelegram.Alarm.Backflow)
        {
          string lUnit;
          double lPulseWeight;
          string lPulseUnitDisplay;
          string lPulseFlowDisplay;
          double lPulsesDisplay;
          double lPulsesSIUnit;

          // The backward volume is converted twice: into the display unit for the description text
          // and into the SI unit for the numeric event parameter.
          GetUnitAndPulseWeight(lSemi.Units, out lUnit, out lPulseWeight);
          GetDisplayUnits(lSemi.Units, out lPulseUnitDisplay, out lPulseFlowDisplay);

          lPulsesDisplay = ReadingResultAlrenoRF.GetValue(lSemi.BackwardVolume, lPulseWeight, lUnit, lPulseUnitDisplay);
          // Reuses lPulseUnitDisplay for the SI unit after the display value has been computed.
          GetSIUnit(lSemi.Units, out lPulseUnitDisplay);
          lPulsesSIUnit = ReadingResultAlrenoRF.GetValue(lSemi.BackwardVolume, lPulseWeight, lUnit, lPulseUnitDisplay);
          lEvents.Add(new Event(EventKind.Reading, EventType.AlarmReverseFlow, EventTimeStamp(lSemi.BackflowStart, lRadioTime), EventTimeStamp(lSemi.BackflowEnd, lRadioTime), rsBackwardVolume + ": " + lPulsesDisplay.ToString(), (short)4/*m3*/, lPulsesSIUnit /*same unit as in case BUP*/));
        }

        if (aTelegram.Alarm.ModuleRemoved && aTelegram.MeterType == AlrenoRFMeterType.Dialog)
          lEvents.Add(new Event(EventKind.Reading, EventType.AlarmModuleRemoved, EventTimeStamp(((SEMIDataeRegister)lSemi).ModuleRemovedStart, lRadioTime), EventTimeStamp(((SEMIDataeRegister)lSemi).ModuleRemovedEnd, lRadioTime)));

        if (aTelegram.Alarm.MagneticTamper)
          lEvents.Add(new Event(EventKind.Reading, EventType.AlarmTampering, EventTimeStamp(lSemi.MagneticTamperStart, lRadioTime), EventTimeStamp(lSemi.MagneticTamperEnd, lRadioTime)));

        if (aTelegram.Alarm.Leak)
          lEvents.Add(new Event(EventKind.Reading, EventType.AlarmLeak, EventTimeStamp(lSemi.LeakStart, lRadioTime), EventTimeStamp(lSemi.LeakEnd, lRadioTime)));

        if (aTelegram.Alarm.LowBattery)
        {
          string lDescription;

          lDescription = lSemi.BatteryRemaining.ToString();
          // Guards against an empty text so the description always shows a number.
          if (lDescription == "")
            lDescription = "0";
          lDescription = rsRemainingBattery + ": " + lDescription;

          DateTime? lBatteryLow;
          // The start is the low-battery time, or the battery-end time when only that exists, or
          // null. The end time is added to the text only when both are present.
          if (!lSemi.BatteryLowDetected.IsEmpty)
          { 
            lBatteryLow = lSemi.BatteryLowDetected.DateTimeFrom(lRadioTime);
            if (!lSemi.BatteryEndDetected.IsEmpty)
              lDescription += " " + rsBatteryEnd + ": " + lSemi.BatteryEndDetected.DateTimeFrom(lRadioTime).ToString();
          }
          else
          {
            if (!lSemi.BatteryEndDetected.IsEmpty)
              lBatteryLow = lSemi.BatteryEndDetected.DateTimeFrom(lRadioTime);
            else
              lBatteryLow = null;
          }

          lEvents.Add(new Event(EventKind.Reading, EventType.AlarmBatteryLow, lBatteryLow, null, lDescription, EventParamType.BatteryRemaining, ((TimeSpan)lSemi.BatteryRemaining).TotalHours));
        }
      }

      return lEvents;
    }

    /// <summary>
    /// Returns a boxed DateTime, or null for an empty span, so events can carry an absent
    /// timestamp.
    /// </summary>
    private static object EventTimeStamp(AlrenoRFTimeSpan aTimeStamp, DateTime aNow)
    {
      if (aTimeStamp.IsEmpty)
        return null;
      else
        return aTimeStamp.DateTimeFrom(aNow);
    }
    #endregion

    #region private methods

    private void OnShowProtocolAction(string aMessage)
    {
      if (ShowProtocolAction != null)
        ShowProtocolAction(aMessage);
      _Communicator.ShowProgress(aMessage);
    }

    /// <summary>
    /// Passes the address as text; nothing is raised without a subscriber.
    /// </summary>
    private void OnShowActionState(AlrenoRFAddress aAddress, string aMessage)
    {
      if (ShowActionState != null)
        ShowActionState(aAddress.ToString(), aMessage);
    }

    private void OnShowProgress(int aDone, int aTotal)
    {
      if (ShowProgress != null)
        ShowProgress(aDone, aTotal);
    }

    /// <summary>
    /// Raised from OnDataTelegramReceived after ProcessReadout for each BUP or logger telegram
    /// handled outside a pending request.
    /// </summary>
    private void OnReadingCompleted(ReadingResultAlrenoRF aReadingResult)
    {
      if (ReadingCompleted != null)
        ReadingCompleted(aReadingResult);
    }
    #endregion 
  }
}
