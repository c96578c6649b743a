/*
 * Drives an AlrenoRF communicator in SIRT mode: it switches SIRT on and off, sends PAM write
 * requests, reads the PAM pool and control registers, and raises received telegrams as events. Com
 * must be assigned first, because most members dereference _Communicator without a null check.
 * Activation subscribes to the communicator's DataReceived event and sets SIRTActive, and
 * RequestSEMI and WritePAM activate it themselves before sending. Each call that touches the SIRT
 * object locks on it, and Active also locks on the communicator, so requests from different
 * threads are serialized.
 */
using System;
using System.Collections.Generic;

using SelmeVia.Communication;

namespace SelmeVia.Protocols.AlrenoRF
  {
  public class AlrenoRFProtocol : Protocol
    {

    /// <summary>
    /// The base property is assigned before the cast, so assigning null leaves _Communicator null
    /// too.
    /// </summary>
    public override Communicator Com
      {
      set
        {
        base.Com = value;
        _Communicator = (AlrenoRFCommunicator)value;
        }
      }
    protected AlrenoRFCommunicator _Communicator;

    /// <summary>
    /// Holds the last state set through Active, which can differ from what the getter reports from
    /// SIRTActive; comparing against it stops a repeated set from subscribing the handler twice.
    /// </summary>
    private bool _Active = false;

    internal Dictionary <uint , byte[] > _EncryptionKeys = new Dictionary<uint,byte[]>();
    /// <summary>
    /// Returns the stored dictionary itself, so callers add and remove keys in place.
    /// </summary>
    public Dictionary<uint, byte[]> EncryptionKeys
      {
      get
        {
          return _EncryptionKeys;
        }
      }

    /// <summary>
    /// Gets or sets whether the D-BUM is in SIRT mode.
    /// If false, the telegram events stay silent.
    /// </summary>
    /// <exception cref="System.IO.IOException"></exception>
    public bool Active
      {
      get
        {
        return (_Communicator != null && _Communicator.SIRTActive);
        }
      set
        {
        // Turning off with no communicator does nothing; turning on requires Com, since locking a
        // null reference throws ArgumentNullException.
        if (!value && _Communicator == null)
          return;
        lock (_Communicator)
          {
          if (value != _Active)
            {
            if (value)
              {
              // The handler is attached before SIRT is switched on, so it is in place as soon as
              // telegrams can arrive.
              _Communicator.DataReceived += new DataReceivedEventHandler(Communicator_DataReceived);
              try
                {
                _Communicator.SIRTActive = true;
                lock (_Communicator.SIRT)
                  {
                  // Sends UInt32.MaxValue as the address with transparent raw handling, no
                  // command, no authorization and no key; deactivation sends the same request.
                  _Communicator.SIRT.WritePAM(
                      UInt32.MaxValue
                    , SIRTP81_1.P81_1_TransparentRaw
                    , SIRTP81_2.P81_2_nPA
                    , (AlrenoRFRemoteCommand)null
                    , Authorization.None, null);
                  }

                }
              catch (Exception ex)
                {
                // A new delegate for the same method and target removes the earlier subscription.
                // _Active stays false, so setting Active to true later tries again.
                _Communicator.DataReceived -= new DataReceivedEventHandler(Communicator_DataReceived);
                throw ex;
                }
              }
            else if (_Communicator != null)
              {
              // When turning off, each step is tried on its own and errors only go to
              // ShowProgress, so _Active still becomes false.
              _Communicator.DataReceived -= new DataReceivedEventHandler(Communicator_DataReceived);
              try
                {
                lock (_Communicator.SIRT)
                  {
                  _Communicator.SIRT.WritePAM(
                        UInt32.MaxValue
                      , SIRTP81_1.P81_1_TransparentRaw
                      , SIRTP81_2.P81_2_nPA
                      , (AlrenoRFRemoteCommand)null
                      , Authorization.None, null);
                  }
                }
              catch (Exception ex)
                {
                _Communicator.ShowProgress (ex.Message);
                }
              try
                {
                _Communicator.SIRTActive = false;
                }
              catch (Exception ex)
                {
                _Communicator.ShowProgress(ex.Message);
                }
              }
            _Active = value;
            }
          }
        }
      }

    public bool ReconnectNeeded
      {
      get
        {
        // Throws NullReferenceException when Com is unset.
        return _Communicator.SIRT.ReconnectNeeded || _Communicator.SIRTActivity  == SIRTActivity.Off;
        }
      }




    /// <summary>
    /// Gets the references of IWMBUS sensors, requested before the PAM pool.
    /// This function can be called several times.
    /// Returns null if the pool could not be read.
    /// </summary>
    /// <exception cref="System.NullReferenceException"> if Com is null</exception>
    public AlrenoRFAddress[] PAMPoolRequests
      {
      get
        {
        // Makes up to three attempts, reporting each failure through ShowProgress; returns null
        // once all three have failed.
        for (int i = 0; i < 3; i++)
          {
          try
            {
            SIRTTelegramCommandResponse response = null;
            lock (_Communicator.SIRT)
              {
              response = _Communicator.SIRT.ReadPAMReg(UInt32.MaxValue, SIRTP82_1.P82_1, SIRTP82_2.P82_2);
              }
            List<AlrenoRFAddress> pamList = new List<AlrenoRFAddress>();
            // Reads the payload as five 4-byte words at offsets 0, 4, 8, 12 and 16, and skips
            // words equal to UInt32.MaxValue. For example, if the words at offsets 4 and 12 are
            // 0xFFFFFFFF, three addresses are returned.
            for (int j = 0; j < 5 * 4; j += 4)
              {
              AlrenoRFAddress address = (AlrenoRFAddress)SIRT.GetDWord(response.Payload, j);
              if ((UInt32)address != UInt32.MaxValue)
                pamList.Add(address);
              }
            return pamList.ToArray();
            }
          catch (Exception ex)
            {
            _Communicator.ShowProgress(ex.Message);
            }
          }
        return null;
        }
      }

    public void RequestSEMI(UInt32 aAddress)
      {
      // Listens with SemiListenRawBUP and no commands or key, leaves the stack alone, and drops
      // the result.
      RequestSEMI(aAddress, (AlrenoRFRemoteCommand[])null, Authorization.None, (byte[])null, SIRTP81_1.P81_1_SemiListenRawBUP, false);
      }
    public bool RequestSEMI(
        UInt32 aAddress
      , AlrenoRFRemoteCommand[] aCommands
      , Authorization aAuthLevel
      , byte[] aEncryptionKey
      , SIRTP81_1 aRequstHandling
      , bool aClearBUPStack)
      {
      Active = true;
      lock (_Communicator.SIRT)
        {
        // The loop ends only through break, return false or a rethrow. A failure on the third
        // attempt always propagates.
        for (int i = 0; i < 3; i++)
          {
          try
            {
            _Communicator.SIRT.WritePAM(aAddress, aRequstHandling, SIRTP81_2.P81_2_nPA, aCommands, aAuthLevel, aEncryptionKey);
            break;
            }
          catch (Exception ex)
            {
            // Only the first two failures can be retried, and only for a SIRTException with one of
            // the listed error codes.
            bool lEndless = i <2;
            if (lEndless && ex is SIRTException)
              {
              SIRTException sex = (SIRTException)ex;

              lEndless = sex.ErrorCode == SIRTErrorCode.Salve || sex.ErrorCode == SIRTErrorCode.BusyUnknownDeviceTypeConfig || sex.ErrorCode == SIRTErrorCode.UnknownDevice || sex.ErrorCode == SIRTErrorCode.Busy || sex.ErrorCode == SIRTErrorCode.BusyWarning;

              if (lEndless)
                {
                // With transparent handling, Salve returns false without retrying and the other
                // listed codes retry. With any Semi flag set, the request is not retried and the
                // exception is rethrown. For example, Busy with TransparentRaw on attempt one
                // leads to a second attempt.
                if (sex.P12 == SIRTP81_1.P81_1_TransparentRaw || sex.P12 == SIRTP81_1.P81_1_TransparentRawBUP)
                  {
                  if (sex.ErrorCode == SIRTErrorCode.Salve)
                    return false;
                  }
                else
                  if ((sex.P12 & SIRTP81_1.P81_1_SemiActive) != 0 || (sex.P12 & SIRTP81_1.P81_1_SemiPassive) != 0 || (sex.P12 & SIRTP81_1.P81_1_SemiListen) != 0 || (sex.P12 & SIRTP81_1.P81_1_SemiListenRawBUP) != 0)
                  {
                  lEndless = false;
                  }
                }
              }
            if (!lEndless)
              throw ex;
            }
          }
        // The stack is cleared only after a successful write. A failure here is reported but does
        // not change the return value.
        if (aClearBUPStack)
          {
          try
            {
            _Communicator.SIRT.GetRecord(SIRTGetRecRequest.ClearStack, null);
            }
          catch (Exception ex)
            {
            _Communicator.ShowProgress(ex.Message);
            }
          }
        }
      return true;
      }


    /// <summary>
    /// Sends one command, always with P81_2_nPA. Unlike RequestSEMI it does not retry, so
    /// exceptions reach the caller.
    /// </summary>
    public void WritePAM(
        UInt32 aAddress
      , SIRTP81_1 aParam1
      , AlrenoRFRemoteCommand aCommand
      , Authorization aAuthLevel
      , byte[] aEncryptionKey)
      {
      Active = true;
      lock (_Communicator.SIRT)
        {
        _Communicator.SIRT.WritePAM(
            aAddress
          , aParam1
          , SIRTP81_2.P81_2_nPA
          , aCommand
          , aAuthLevel
          , aEncryptionKey);
        }
      }

    /// <summary>
    /// Same as the single-command overload, but passes an array of commands.
    /// </summary>
    public void WritePAM(
        UInt32 aAddress
      , SIRTP81_1 aParam1
      , AlrenoRFRemoteCommand[] aCommands
      , Authorization aAuthLevel
      , byte[] aEncryptionKey)
      {
      Active = true;
      lock (_Communicator.SIRT)
        {
        _Communicator.SIRT.WritePAM(
            aAddress
          , aParam1
          , SIRTP81_2.P81_2_nPA
          , aCommands
          , aAuthLevel
          , aEncryptionKey);
        }
      }


    #region Telegram, Alert
    public delegate void AlrenoRFTelegramReceived(SIRTTelegram aTelegram);

    public event AlrenoRFTelegramReceived DataTelegramReceived;
    public event AlrenoRFTelegramReceived AlertTelegramReceived;
    /// <summary>
    /// Only air and alert telegrams are forwarded; other received data is ignored.
    /// </summary>
    void Communicator_DataReceived(object aSender, DataReceivedEventArgs aEventArgs)
      {
      if (aEventArgs.Data is SIRTTelegramFromAir)
        OnDataTelegramReceived((SIRTTelegramFromAir)aEventArgs.Data);
      else if (aEventArgs.Data is SIRTTelegramAlert)
        OnAlertTelegramReceived((SIRTTelegramAlert)aEventArgs.Data);
      }
    /// <summary>
    /// Virtual so that subclasses can intercept telegrams. Nothing is raised when there are no
    /// subscribers.
    /// </summary>
    protected virtual void OnDataTelegramReceived(SIRTTelegramFromAir aTelegram)
      {
      if (DataTelegramReceived != null)
        DataTelegramReceived(aTelegram);
      }
    protected virtual void OnAlertTelegramReceived(SIRTTelegramAlert aTelegram)
      {
      if (AlertTelegramReceived != null)
        AlertTelegramReceived(aTelegram);
      }
    #endregion

    #region registers
    public object ReadFromCtrlRegister(SIRTCtrlAddress aAddress)
      {
      lock (_Communicator.SIRT)
        {
        // Takes the byte count from the address's DataLength. The cast throws InvalidCastException
        // if the reply is not a command response.
        SIRTTelegramCommandResponse response = (SIRTTelegramCommandResponse)_Communicator.SIRT.SendTransparent(new SIRTTelegramReadFromCtrl((byte)aAddress.DataLength, (UInt32)aAddress));
        return response.CtrlValue;
        }
      }
    /// <summary>
    /// Reads the number of bytes the caller gives instead of DataLength.
    /// </summary>
    public object ReadFromCtrlRegister(SIRTCtrlAddress aAddress, byte aBytesCount)
      {
      lock (_Communicator.SIRT)
        {
        SIRTTelegramCommandResponse response = (SIRTTelegramCommandResponse)_Communicator.SIRT.SendTransparent(new SIRTTelegramReadFromCtrl(aBytesCount, (UInt32)aAddress));
        return response.CtrlValue;
        }
      }

    /// <summary>
    /// Writes one byte through a transparent telegram and discards the reply.
    /// </summary>
    public void WriteToCtrlRegister(SIRTCtrlAddress aAddress, byte aValue)
      {
      lock (_Communicator.SIRT)
        {
        _Communicator.SIRT.SendTransparent(new SIRTTelegramWriteToCtrl((UInt32)aAddress, aValue));
        }
      }


    #endregion


    }
  }
