/*
 * Reads radio meter modules through a SIRT device in three ways: off-route (one addressed module
 * or every module heard), route (meters taken in order from the meter-site list), and stored
 * values (logger or fixed-date registers of one module). Each readout registers callbacks on the
 * protocol object, activates the device through EnsureActive, sets the module address filter and
 * then polls a DoEvents/Sleep loop against tick-count deadlines. Meanwhile the ReadingCompleted
 * callback merges each incoming telegram into the shared rdts list through
 * UpdateOffRouteResultList or UpdateRouteResultList and may set _ReadoutDone. The merge returns a
 * ReadoutAction that tells the completed-handler whether to request a SEMI or move on. On every
 * exit path the address filter, the reception flag and the callbacks are reset so the next readout
 * starts clean, and timeouts and modes come from rdtConfig through the loadChannel*Config and
 * setup overrides.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.CodeDom.Compiler;
using Microsoft;
using Microsoft.CSharp;
using Microsoft.VisualBasic;
using System.Windows.Forms;
using System.Threading;
using SelmeVia;
using SelmeVia.Communication;
using SelmeVia.Protocols.AlrenoRF;

namespace melroza
{
	/// <summary>
	/// The result list rdts, the progress form FoProgress, the terminated flag and com are not
	/// declared here; they are shared between the polling loops below and the protocol callbacks
	/// that fill rdts.
	/// </summary>
	public class ReadingManagerAlrenoRF : ReadingManager
	{
		/// <summary>
		/// Pairs a module address with its key for GetEncryptionKey(address), which searches
		/// linearly. An empty array means the meter has no configured key, which is different from
		/// the null returned for an address that is not listed.
		/// </summary>
		private class EnckKeyListItem
		{
			public AlrenoRFAddress Address;

			public byte[] EncKey;

			public EnckKeyListItem(AlrenoRFAddress aAddress, byte[] aEncKey)
			{
				this.Address = aAddress;
				this.EncKey = aEncKey;
			}
		}

		/// <summary>
		/// Result of merging one telegram. SEMIArrived and BUPArrivedSlow make the
		/// completed-handlers act (BUPArrivedSlow means a SEMI still has to be requested).
		/// BUPArrivedFast means a fast-mode BUP has completed the meter. None means no follow-up.
		/// </summary>
		private enum ReadoutAction
		{
			None,
			SEMIArrived,
			BUPArrivedSlow,
			BUPArrivedFast
		}

		private const int MAX_LOGGER_TELEGRAM_COUNT = 5;

		/// <summary>
		/// Milliseconds after which ReadOffRouteOneMeter resends the wake-up request if no BUP has
		/// marked the wake-up as successful. With the retry counter the request goes out at most
		/// three times: resends happen on the first and second expiry, and the third expiry fails
		/// the readout.
		/// </summary>
		private const int coWakeTimeout = 6200;

		/// <summary>
		/// When true, EnsureActive sets the communicator inactivity timeout to 0 instead of
		/// _SIRTInactivityTimeout.
		/// </summary>
		public bool KeepSIRTOn;

		/// <summary>
		/// Off-route mode switch: true listens for every module, false reads only _Address. It also
		/// changes how decrypt failures and repeated SEMIs are merged in UpdateOffRouteResultList.
		/// </summary>
		private bool _AllMeters;

		/// <summary>
		/// In ReadOffRouteAllMeters this skips the deadline check and makes CheckTeminateOffRoute
		/// return early, so in all-meter mode only cancellation ends the loop.
		/// </summary>
		private bool _DontStopSIRT;

		/// <summary>
		/// Route mode in which a BUP alone completes a meter and no SEMI is requested.
		/// loadChannelOffRouteConfig always clears it.
		/// </summary>
		private bool _FastMode;

		/// <summary>
		/// Adds a fixed-date reading command to each SEMI request and adds 3 instead of 2 seconds
		/// to the LAT timeout.
		/// </summary>
		private bool _StoredValues;

		/// <summary>
		/// Single off-route: the first request carries a wake-up command. If _StoredValues is also
		/// set, a second SEMI request follows once the first completes, and this flag is then
		/// cleared.
		/// </summary>
		private bool _WakeUpMeter;

		/// <summary>
		/// Set by the completed-callbacks and the termination checks, polled by every wait loop,
		/// and reset before each wait.
		/// </summary>
		private bool _ReadoutDone;

		/// <summary>
		/// Set by DoConnect when the user cancels a retry during a route readout; EnsureActive
		/// checks it to stop reconnecting.
		/// </summary>
		private bool _ReconnectCancelled;

		/// <summary>
		/// Milliseconds, computed as (configured seconds + 2 or 3) * 1000; see the
		/// loadChannel*Config methods.
		/// </summary>
		private int _LATTimeout;

		private int _BUPTimeout;

		/// <summary>
		/// uint.MaxValue is also the value that the all-meter readouts write to ModuleAddress and
		/// LogBUPAddress.
		/// </summary>
		private AlrenoRFAddress _Address = (AlrenoRFAddress)uint.MaxValue;

		/// <summary>
		/// Cursor for GetNextReadMeterAddress; getRoute resets it to 0.
		/// </summary>
		private int _ResultIndex;

		/// <summary>
		/// None means the value has not yet been loaded from config; CheckAntennaSettingChange
		/// loads it lazily and prompts only when it is Changed.
		/// </summary>
		private ExtAntennaState _ExtAntennaState;

		/// <summary>
		/// Key for off-route, configuration and stored-values readouts; null means no key. Route
		/// readouts use the per-meter keys in _EncKeyList instead.
		/// </summary>
		private byte[] _EncryptionKey;

		private int _MeterCurrentlyRead;

		/// <summary>
		/// Meter currently being asked for by order during a route readout. ReadRouteAllMeters
		/// picks the next meter whenever this is null.
		/// </summary>
		private ReadingResultAlrenoRF _CurrentRouteReading;

		/// <summary>
		/// Tick count at which the current wait started; progress values are measured from it.
		/// </summary>
		private int _ReadoutStart;

		/// <summary>
		/// Absolute tick-count deadline of the current wait. Callbacks and CheckRequestTimeout move
		/// it while a loop is running.
		/// </summary>
		private int _Timeout;

		/// <summary>
		/// Set in setup from config (default 5); EnsureActive passes it to the communicator unless
		/// KeepSIRTOn is set.
		/// </summary>
		internal int _SIRTInactivityTimeout;

		/// <summary>
		/// Next row of FoProgress results used by ReadLoggerTelegrams; it advances for each failed
		/// attempt and each received block.
		/// </summary>
		private int _StoredValuesResultRow;

		/// <summary>
		/// Chooses the key source in GetEncryptionKey(telegram) and lets
		/// ShowProtocolActionWithAddress show every address in the progress header.
		/// </summary>
		private bool _OffRouteReadout;

		/// <summary>
		/// True only while ReadStoredValues runs. It suppresses the per-address progress rows in
		/// UpdateOffRouteResultList.
		/// </summary>
		private bool _StoredValuesReadout;

		/// <summary>
		/// Set when any BUP arrives, or in single mode when anything from _Address arrives. Until
		/// then ReadOffRouteOneMeter keeps resending the wake-up request.
		/// </summary>
		private bool _WakeUpSuccessfull;

		/// <summary>
		/// Accumulates one "content: range" line per content register, or a not-available note;
		/// GetStoredValuesReadoutStatistics returns it.
		/// </summary>
		private string _StoredValuesReadoutStatistics;

		/// <summary>
		/// Filled by SetupMeterList for route reads or by PrepareStoredValuesReadoutRoute;
		/// GetEncryptionKey(address) searches it.
		/// </summary>
		private List<EnckKeyListItem> _EncKeyList = new List<EnckKeyListItem>();

		/// <summary>
		/// The rs* properties below read localized text from resource classes on every access and
		/// keep no state.
		/// </summary>
		private static string rsTimeout
		{
			get
			{
				return SIRTErrorResources.rsTIMEOUT;
			}
		}

		private static string rsSIRTProbablyOff
		{
			get
			{
				return SIRTErrorResources.rsSirtIsProbablyOff;
			}
		}

		private static string rsAddress
		{
			get
			{
				return AlrenoRFCommunicator.rsAddress;
			}
		}

		private static string rsListening
		{
			get
			{
				return AlrenoRFCommunicator.rsListening;
			}
		}

		private static string rsEncryptionKey
		{
			get
			{
				return Resources.ReadingManagerAlrenoRF_EncryptionKey;
			}
		}

		private static string rsReconnectFailed
		{
			get
			{
				return Resources.ReadingManagerAlrenoRF_ReconnectFailed;
			}
		}

		private static string rsOpenChannelFailed
		{
			get
			{
				return Resources.ReadingManagerAlrenoRF_OpenChannelFailed;
			}
		}

		private static string rsCheckSIRTOn
		{
			get
			{
				return Resources.ReadingManagerAlrenoRF_CheckSIRTOn;
			}
		}

		private static string rsReadingAllOffRoute
		{
			get
			{
				return Resources.ReadingManagerAlrenoRF_ReadingAllOffRoute;
			}
		}

		private static string rsReadingOffRouteSuccessful
		{
			get
			{
				return Resources.ReadingManagerAlrenoRF_ReadingOffRouteSuccessful;
			}
		}

		private static string rsReadingDataLoggerSuccessful
		{
			get
			{
				return Resources.ReadingManagerAlrenoRF_ReadingDataLoggerSuccessful;
			}
		}

		private static string rsReadingFDRSuccessful
		{
			get
			{
				return Resources.ReadingManagerAlrenoRF_ReadingFDRSuccessful;
			}
		}

		private static string rsReadingOffRouteFailed
		{
			get
			{
				return Resources.ReadingManagerAlrenoRF_ReadingOffRouteFailed;
			}
		}

		private static string rsReadingOneOffRoute
		{
			get
			{
				return Resources.ReadingManagerAlrenoRF_ReadingOneOffRoute;
			}
		}

		private static string rsReadingOneRoute
		{
			get
			{
				return Resources.ReadingManagerAlrenoRF_ReadingOneRoute;
			}
		}

		private static string rsReadingDataLogger
		{
			get
			{
				return Resources.ReadingManagerAlrenoRF_ReadingDataLogger;
			}
		}

		private static string rsReadingFDR
		{
			get
			{
				return Resources.ReadingManagerAlrenoRF_ReadingFDR;
			}
		}

		private static string rsReadingAllRoute
		{
			get
			{
				return Resources.ReadingManagerAlrenoRF_ReadingAllRoute;
			}
		}

		private static string rsSIRTActivationFailed
		{
			get
			{
				return Resources.ReadingManagerAlrenoRF_SIRTActivationFailed;
			}
		}

		private static string rsReadingRouteSuccessful
		{
			get
			{
				return Resources.ReadingManagerAlrenoRF_ReadingRouteSuccessful;
			}
		}

		private static string rsReadingRouteFailed
		{
			get
			{
				return Resources.ReadingManagerAlrenoRF_ReadingRouteFailed;
			}
		}

		private static string rsSIRTBatteryGoesDown
		{
			get
			{
				return Resources.ReadingManagerAlrenoRF_SIRTBatteryGoesDown;
			}
		}

		private static string rsPAMPoolFullTimeoutReset
		{
			get
			{
				return Resources.ReadingManagerAlrenoRF_PAMPoolFullTimeoutReset;
			}
		}

		private static string rsCanceledByUser
		{
			get
			{
				return Resources.ReadingManagerAlrenoRF_CanceledByUser;
			}
		}

		private static string rsTimeoutProlonged
		{
			get
			{
				return Resources.ReadingManagerAlrenoRF_TimeoutProlonged;
			}
		}

		private static string rsNoAnswer
		{
			get
			{
				return Resources.ReadingManagerAlrenoRF_NoAnswer;
			}
		}

		private static string rsSEMIRequestFailed
		{
			get
			{
				return Resources.ReadingManagerAlrenoRF_SEMIRequestFailed;
			}
		}

		private static string rsReadingByOrder
		{
			get
			{
				return Resources.ReadingManagerAlrenoRF_ReadingByOrder;
			}
		}

		private static string rsReadingOutOfOrder
		{
			get
			{
				return Resources.ReadingManagerAlrenoRF_ReadingOutOfOrder;
			}
		}

		private static string rsWaitingForResponse
		{
			get
			{
				return Resources.ReadingManagerAlrenoRF_WaitingForResponse;
			}
		}

		private static string rsSEMIWasLost
		{
			get
			{
				return Resources.ReadingManagerAlrenoRF_SEMIWasLost;
			}
		}

		private static string rsInvalidEncryptionKey
		{
			get
			{
				return Resources.ReadingManagerAlrenoRF_InvalidEncryptionKey;
			}
		}

		private static string rsLoggerRequestFailed
		{
			get
			{
				return Resources.ReadingManagerAlrenoRF_LoggerRequestFailed;
			}
		}

		private static string rsLogContent
		{
			get
			{
				return Resources.ReadingManagerAlrenoRF_LogContent;
			}
		}

		private static string rsReceived
		{
			get
			{
				return Resources.ReadingManagerAlrenoRF_Received;
			}
		}

		private static string rsReading
		{
			get
			{
				return Resources.ReadingManagerAlrenoRF_StoredValuesProgressReading;
			}
		}

		private static string rsAttempt
		{
			get
			{
				return Resources.ReadingManagerAlrenoRF_Attempt;
			}
		}

		private static string rsFrom
		{
			get
			{
				return Resources.ReadingManagerAlrenoRF_From;
			}
		}

		private static string rsNotAvailable
		{
			get
			{
				return Resources.ReadingManagerAlrenoRF_NotAvailable;
			}
		}

		private static string rsWakeUpFailed
		{
			get
			{
				return Resources.ReadingManagerAlrenoRF_WakeUpFailed;
			}
		}

		private static string rsExternalIsActive
		{
			get
			{
				return Resources.ReadingManagerAlrenoRF_ExternalIsActive;
			}
		}

		private static string rsInternalIsActive
		{
			get
			{
				return Resources.ReadingManagerAlrenoRF_InternalIsActive;
			}
		}

		private static string rsDoYouWantChangeThisSetting
		{
			get
			{
				return Resources.ReadingManagerAlrenoRF_DoYouWantChangeThisSetting;
			}
		}

		private static string rsAlrenoRFAntenna
		{
			get
			{
				return Resources.ReadingManagerAlrenoRF_AlrenoRFAntenna;
			}
		}

		private static string rsDoNotShowNextTime
		{
			get
			{
				return Resources.ReadingManagerAlrenoRF_DoNotShowNextTime;
			}
		}

		/// <summary>
		/// Counts the results whose merged state is SEMI. UpdateOffRouteResultList uses it as the
		/// done count in the off-route progress.
		/// </summary>
		private int SEMICount
		{
			get
			{
				int num = 0;
				foreach (ReadingResultAlrenoRF rdt in rdts)
				{
					if (rdt.IsSEMI)
					{
						num++;
					}
				}
				return num;
			}
		}

		/// <summary>
		/// Only the first result is counted because stored-values readouts clear rdts and work on
		/// one address. ReadLoggerTelegrams compares this value before and after a request to see
		/// whether new blocks arrived.
		/// </summary>
		private int LoggerTelegramCount
		{
			get
			{
				if (rdts.Count > 0)
				{
					ReadingResultAlrenoRF readingResultAlrenoRF = (ReadingResultAlrenoRF)rdts[0];
					if (readingResultAlrenoRF.LoggerTelegrams != null)
					{
						return readingResultAlrenoRF.LoggerTelegrams.Count;
					}
				}
				return 0;
			}
		}

		/// <summary>
		/// Casts the shared protocol held by DataManager on every access; no instance is cached
		/// here.
		/// </summary>
		private VelleriaProtocolAlrenoRF protocol
		{
			get
			{
				return (VelleriaProtocolAlrenoRF)DataManager.Instance.ProtocolAlrenoRF;
			}
		}

		/// <summary>
		/// Reads one addressed module off-route. It sends a SEMI request (optionally carrying a
		/// wake-up or fixed-date command) and waits until the callback reports the SEMI, the LAT
		/// deadline passes, the wake-up fails three times or the user cancels. It then classifies
		/// the outcome into _OffRouteErrorMessage and the log.
		/// </summary>
		private void ReadOffRouteOneMeter()
		{
			try
			{
				LogWrite(rsReadingOneOffRoute);
				_OffRouteReadout = true;
				_ReadoutDone = false;
				FoProgress.DoneCount = 0;
				FoProgress.TotalCount = 1;
				FoProgress.ProgressMax = _LATTimeout;
				FoProgress.ProtocolAction = Resources.ReadingManagerAlrenoRF_ReadingOneMeter;
				// The callbacks are attached before activation and cleared in finally, so a later
				// readout never receives this method's handlers.
				protocol.ShowProtocolAction = ShowProtocolAction;
				protocol.ShowActionState = UpdateActionState;
				protocol.ReadingCompleted = ReadingOffRouteOneMeterCompleted;
				CheckAntennaSettingChange();
				// When activation fails the method returns quietly; finally still detaches the
				// callbacks, and rdts stays as getOffRoute left it.
				if (!EnsureActive())
				{
					return;
				}
				ShowProtocolAction(rsListening);
				AlrenoRFRemoteCommand[] array = null;
				Authorization authorization = Authorization.None;
				((AlrenoRFCommunicator)com).LogBUPAddress = _Address;
				protocol.ModuleAddress = (uint)_Address;
				protocol.ReceiptAllowed = true;
				// Default telegram selection is BUPorSEMI; the wake-up path widens it to
				// BURorBUPorSEMI.
				SIRTP81_1 sIRTP81_ = SIRTP81_1.BUPorSEMI;
				// Wake-up takes priority over stored values. The stored-values command asks for
				// one fixed-date telegram with ActualValue content, and Level2 authorization is
				// used only for a wake-up when a key is present.
				if (_WakeUpMeter || _StoredValues)
				{
					array = new AlrenoRFRemoteCommand[1];
					if (_WakeUpMeter)
					{
						_WakeUpSuccessfull = false;
						sIRTP81_ = SIRTP81_1.BURorBUPorSEMI;
						array[0] = new AlrenoRFRemoteCommandChangeWakeUp(0);
						if (_EncryptionKey != null)
						{
							authorization = Authorization.Level2;
						}
					}
					else
					{
						array[0] = new AlrenoRFRemoteCommandRequestFixedDateReading(0, 1, AlrenoRFLogContent.ActualValue);
					}
				}
				protocol.RequestSEMI((uint)_Address, array, authorization, _EncryptionKey, sIRTP81_, false);
				// Two deadlines run from here: the overall one at start + LAT, and the wake-up
				// retry point at start + 6200 ms.
				_ReadoutStart = Environment.TickCount;
				_Timeout = _ReadoutStart + _LATTimeout;
				int num = _ReadoutStart + coWakeTimeout;
				int num2 = 0;
				while (!terminated)
				{
					int num3;
					if ((num3 = Environment.TickCount) > _Timeout)
					{
						break;
					}
					// With both wake-up and stored values set, the first completion only ends the
					// wake-up phase. The flag is cleared, and a second request goes through
					// RequestSEMI, which adds the fixed-date command. Example: LAT 62000,
					// completion 10000 ms after start gives ProgressMax 72000 and a new deadline
					// 62000 ms from now.
					if (_ReadoutDone)
					{
						if (!_WakeUpMeter || !_StoredValues)
						{
							break;
						}
						_WakeUpMeter = false;
						_ReadoutDone = false;
						RequestSEMI(new ReadingResultAlrenoRF(_Address, _EncryptionKey));
						FoProgress.ProgressMax = num3 - _ReadoutStart + _LATTimeout;
						_Timeout = num3 + _LATTimeout;
					}
					else if (_WakeUpMeter && !_WakeUpSuccessfull && num3 > num)
					{
						num2++;
						if (num2 >= 3)
						{
							_OffRouteErrorMessage = rsWakeUpFailed;
							break;
						}
						protocol.RequestSEMI((uint)_Address, array, authorization, _EncryptionKey, sIRTP81_, false);
						num3 = Environment.TickCount;
						num = num3 + coWakeTimeout;
						_Timeout = num3 + _LATTimeout;
					}
					// Elapsed time is clamped at zero, and the bar only moves when it has advanced
					// by more than 500 ms, which limits UI updates.
					int num4 = num3 - _ReadoutStart;
					if (num4 < 0)
					{
						num4 = 0;
					}
					if (num4 - FoProgress.ProgressValue > 500)
					{
						FoProgress.ProgressValue = num4;
					}
					Application.DoEvents();
					Thread.Sleep(100);
				}
				// Off-route reads are never fast mode, so this drops out-of-portion entries that
				// are not SEMI and tags the remaining non-SEMI results with a not-available event.
				CheckSEMIReception();
				protocol.ReceiptAllowed = false;
				((AlrenoRFCommunicator)com).LogBUPAddress = (AlrenoRFAddress)0u;
				protocol.ModuleAddress = 0u;
				protocol.Active = false;
				string value;
				// Outcome: nothing heard gives "no answer". A first result marked invalid (set by
				// the decrypt-failure path) is discarded and reported as an invalid key. Otherwise
				// the read counts as successful.
				if (rdts.Count == 0)
				{
					value = rsNoAnswer;
					_OffRouteErrorMessage = value;
				}
				else if (!((ReadingResult)rdts[0]).IsValid)
				{
					rdts.Clear();
					value = ReadingManager.rsReadoutFailed + ' ' + rsInvalidEncryptionKey;
					_OffRouteErrorMessage = value;
				}
				else
				{
					value = rsReadingOffRouteSuccessful;
				}
				LogWrite(value);
			}
			catch (Exception ex)
			{
				// The reset here mirrors the success path, and the exception is rethrown;
				// getOffRoute turns it into an error box.
				LogWrite(rsReadingOffRouteFailed + ": " + ex.Message);
				protocol.ReceiptAllowed = false;
				((AlrenoRFCommunicator)com).LogBUPAddress = (AlrenoRFAddress)0u;
				protocol.ModuleAddress = 0u;
				protocol.Active = false;
				throw ex;
			}
			finally
			{
				protocol.ShowProtocolAction = null;
				protocol.ShowActionState = null;
				protocol.ReadingCompleted = null;
			}
		}

		/// <summary>
		/// Completed-callback for single off-route and stored-values reads. BUPs never finish the
		/// wait; a merged SEMI does. In single mode, decrypt failures finish it through
		/// UpdateOffRouteResultList, which sets _ReadoutDone itself.
		/// </summary>
		private void ReadingOffRouteOneMeterCompleted(ReadingResultAlrenoRF aReadingResult)
		{
			ReadoutAction readoutAction = UpdateOffRouteResultList(ref aReadingResult);
			if (readoutAction == ReadoutAction.SEMIArrived)
			{
				_ReadoutDone = aReadingResult.IsSEMI || aReadingResult.DecryptFailed;
			}
		}

		/// <summary>
		/// Listens to every module until each one heard has delivered a SEMI (checked by
		/// CheckTeminateOffRoute), the deadline passes or the user cancels. The first deadline is
		/// BUP + LAT; example: 15000 + 62000 = 77000 ms. Callbacks push it out as new modules
		/// appear.
		/// </summary>
		private void ReadOffRouteAllMeters()
		{
			try
			{
				LogWrite(rsReadingAllOffRoute);
				_OffRouteReadout = true;
				_ReadoutDone = false;
				FoProgress.TotalCount = 0;
				FoProgress.DoneCount = 0;
				FoProgress.ProgressMax = _BUPTimeout + _LATTimeout;
				FoProgress.ProtocolAction = Resources.ReadingManagerAlrenoRF_ReadingAllMeters;
				protocol.ShowProtocolAction = ShowProtocolAction;
				protocol.ShowActionState = UpdateActionState;
				protocol.ReadingCompleted = ReadingOffRouteAllMetersCompleted;
				CheckAntennaSettingChange();
				if (!EnsureActive())
				{
					return;
				}
				ShowProtocolAction(rsListening);
				((AlrenoRFCommunicator)com).LogBUPAddress = (AlrenoRFAddress)uint.MaxValue;
				protocol.ModuleAddress = uint.MaxValue;
				protocol.ReceiptAllowed = true;
				_ReadoutStart = Environment.TickCount;
				_Timeout = _ReadoutStart + _BUPTimeout + _LATTimeout;
				while (!terminated && !_ReadoutDone)
				{
					// With _DontStopSIRT the deadline is ignored and the progress bar is not
					// advanced.
					if (!_DontStopSIRT)
					{
						int num;
						if ((num = Environment.TickCount) > _Timeout)
						{
							break;
						}
						int num2 = num - _ReadoutStart;
						if (num2 < 0)
						{
							num2 = 0;
						}
						if (num2 - FoProgress.ProgressValue > 500)
						{
							FoProgress.ProgressValue = num2;
						}
					}
					Application.DoEvents();
					Thread.Sleep(100);
				}
				CheckSEMIReception();
				protocol.ReceiptAllowed = false;
				((AlrenoRFCommunicator)com).LogBUPAddress = (AlrenoRFAddress)0u;
				protocol.ModuleAddress = 0u;
				protocol.Active = false;
				// The PAM stack is cleared after an all-meter read on both the success and the
				// failure path, unlike the single-meter read.
				protocol.ClearPAMStack();
				LogWrite(rsReadingOffRouteSuccessful);
			}
			catch (Exception ex)
			{
				protocol.ReceiptAllowed = false;
				((AlrenoRFCommunicator)com).LogBUPAddress = (AlrenoRFAddress)0u;
				protocol.ModuleAddress = 0u;
				protocol.Active = false;
				protocol.ClearPAMStack();
				LogWrite(rsReadingOffRouteFailed + ": " + ex.Message);
				throw ex;
			}
			finally
			{
				protocol.ShowProtocolAction = null;
				protocol.ShowActionState = null;
				protocol.ReadingCompleted = null;
			}
		}

		/// <summary>
		/// A first BUP from a module triggers its SEMI request and extends the deadline. A SEMI
		/// arriving while the protocol reports five or more pending pool requests also extends it,
		/// so queued requests can still be answered. Termination is checked after every telegram.
		/// </summary>
		private void ReadingOffRouteAllMetersCompleted(ReadingResultAlrenoRF aReadingResult)
		{
			switch (UpdateOffRouteResultList(ref aReadingResult))
			{
			case ReadoutAction.BUPArrivedSlow:
				RequestSEMIOffRoute(aReadingResult);
				ResetOffRouteTimeout();
				break;
			case ReadoutAction.SEMIArrived:
			{
				AlrenoRFAddress[] pAMPoolRequests = protocol.PAMPoolRequests;
				if (pAMPoolRequests != null && pAMPoolRequests.Length >= 5)
				{
					LogWrite(rsPAMPoolFullTimeoutReset);
					ResetOffRouteTimeout();
				}
				break;
			}
			}
			CheckTeminateOffRoute();
		}

		/// <summary>
		/// Only ever moves the deadline later, to now + LAT. Example: start 0, deadline 77000, now
		/// 30000, LAT 62000 gives a deadline and ProgressMax of 92000; at now 10000 the value 72000
		/// is smaller and is ignored.
		/// </summary>
		private void ResetOffRouteTimeout()
		{
			int num = Environment.TickCount + _LATTimeout;
			if (num > _Timeout)
			{
				_Timeout = num;
				FoProgress.ProgressMax = num - _ReadoutStart;
			}
		}

		/// <summary>
		/// Exceptions from the request are logged and turned into false so the callback keeps
		/// running.
		/// </summary>
		private bool RequestSEMIOffRoute(ReadingResultAlrenoRF aReadingResult)
		{
			try
			{
				RequestSEMI(aReadingResult);
				return true;
			}
			catch (Exception ex)
			{
				LogWrite(rsSEMIRequestFailed + ": " + ex.Message);
				return false;
			}
		}

		/// <summary>
		/// The lock on the result plus the PAMSent check ensure that the callback path and
		/// ReadNextMeterRoute send at most one SEMI request per result. The wait depends on state:
		/// 2 * BUP when the meter has not been heard yet, LAT when the request returned true, and 2
		/// * LAT otherwise. The value overwrites the global deadline.
		/// </summary>
		private void RequestSEMIRoute(ReadingResultAlrenoRF aReadingResult)
		{
			lock (aReadingResult)
			{
				if ((aReadingResult.Status & AlrenoRFReadoutStatus.PAMSent) == 0)
				{
					try
					{
						bool flag = RequestSEMI(aReadingResult);
						aReadingResult.Status |= AlrenoRFReadoutStatus.PAMSent;
						int num;
						if (!aReadingResult.Alive)
						{
							num = 2 * _BUPTimeout;
						}
						else if (flag)
						{
							num = _LATTimeout;
						}
						else
						{
							num = 2 * _LATTimeout;
						}
						_Timeout = Environment.TickCount + num;
						aReadingResult.Timeout = _Timeout;
					}
					catch (Exception ex)
					{
						// RequestSEMI sets PAMSent only after the protocol call returns, so after
						// an exception the flag stays clear and a later call for this result sends
						// again.
						LogWrite(rsSEMIRequestFailed + ": " + ex.Message);
					}
				}
			}
		}

		/// <summary>
		/// Merges one off-route telegram into rdts by address and returns the follow-up action.
		/// Through the ref parameter the caller gets the stored result whenever one already
		/// existed. It also sets the encryption classification and, outside stored-values reads,
		/// writes a per-address progress row.
		/// </summary>
		private ReadoutAction UpdateOffRouteResultList(ref ReadingResultAlrenoRF aReadingResult)
		{
			ReadoutAction result = ReadoutAction.None;
			// flag marks a SEMI and flag2 a plain BUP (neither SEMI nor logger); flag3 below marks
			// a logger telegram.
			bool flag = aReadingResult.IsSEMI;
			bool flag2 = !aReadingResult.IsDataLogger && !flag;
			bool flag3 = false;
			string text = null;
			ReadingResultAlrenoRF readingResult = GetReadingResult(aReadingResult.Address);
			string text2;
			if (flag)
			{
				text2 = Resources.ReadingManagerAlrenoRF_SEMIReceived;
				result = ReadoutAction.SEMIArrived;
			}
			else if (aReadingResult.IsDataLogger)
			{
				flag3 = true;
				text2 = Resources.ReadingManagerAlrenoRF_LoggerReceived;
			}
			else
			{
				int bUPSeq = aReadingResult.BUPSeq;
				text2 = bUPSeq + ". " + Resources.ReadingManagerAlrenoRF_BUPReceived;
				result = ReadoutAction.BUPArrivedSlow;
				_WakeUpSuccessfull = true;
			}
			ShowProtocolActionWithAddress(aReadingResult.Address, text2);
			// In single mode any telegram from the target counts as a successful wake-up, not only
			// a BUP.
			if (!_AllMeters && (uint)_Address == (uint)aReadingResult._Address)
			{
				_WakeUpSuccessfull = true;
			}
			// Decrypt failure produces no action. In all-meter mode an existing entry is only
			// flagged and a new address is not added. In single mode the entry is created if
			// needed, marked invalid and the readout is ended, which ReadOffRouteOneMeter reports
			// as an invalid key.
			if (aReadingResult.DecryptFailed)
			{
				text = Resources.ReadingManagerAlrenoRF_InvalidKey;
				result = ReadoutAction.None;
				if (readingResult != null)
				{
					readingResult._DecryptFailed = true;
				}
				if (!_AllMeters)
				{
					if (readingResult == null)
					{
						readingResult = aReadingResult;
						lock (rdts)
						{
							rdts.Add(readingResult);
						}
					}
					readingResult._DecryptFailedCount++;
					if (readingResult._DecryptFailedCount >= 1 || aReadingResult.IsSEMI)
					{
						readingResult.IsValid = false;
						_ReadoutDone = true;
					}
				}
			}
			else if (readingResult == null)
			{
				// First telegram from this address: the incoming object itself becomes the stored
				// result.
				lock (rdts)
				{
					rdts.Add(aReadingResult);
				}
			}
			else
			{
				uint previousIndex = readingResult.Index;
				// In all-meter mode, once a module has delivered a SEMI, its later telegrams are
				// still merged below but produce no action and no new progress row.
				if (readingResult.IsSEMI && !_StoredValuesReadout && _AllMeters)
				{
					flag = false;
					flag2 = false;
					result = ReadoutAction.None;
				}
				if (aReadingResult.IsSEMI)
				{
					UpdateResultSEMI(readingResult, aReadingResult);
				}
				else if (aReadingResult.IsDataLogger)
				{
					readingResult.IncludeLoggerTelegram(aReadingResult.LoggerTelegrams[0]);
				}
				else
				{
					// A BUP from a module whose SEMI was already requested produces no action, so
					// the handler does not send a second request.
					UpdateResultBUP(readingResult, aReadingResult);
					if (readingResult.SEMIRequested)
					{
						result = ReadoutAction.None;
					}
				}
				AlrenoRFEncryption alrenoRFEncryption = AlrenoRFEncryption.OK;
				if (!aReadingResult.IsDataLogger)
				{
					// A jump of more than 10000 in Index, or a drop, is treated as encrypted data
					// (see IsModuleEncrypted). Without a key that means Encrypted; with a key and
					// a telegram that was decrypted it means EncryptedWithOtherKey. A key given
					// but not used for decryption means NotEncrypted. Logger telegrams are not
					// checked.
					if (previousIndex != ReadingResultAlrenoRF.NoIndex && IsModuleEncrypted(previousIndex, aReadingResult.Index))
					{
						if (_EncryptionKey == null)
						{
							alrenoRFEncryption = AlrenoRFEncryption.Encrypted;
							text = Resources.ReadingManagerAlrenoRF_ModuleEncrypted;
						}
						else if (aReadingResult._Decrypted)
						{
							alrenoRFEncryption = AlrenoRFEncryption.EncryptedWithOtherKey;
							text = Resources.ReadingManagerAlrenoRF_EncryptedWithOtherKey;
						}
					}
					else if (_EncryptionKey != null && !aReadingResult._Decrypted)
					{
						alrenoRFEncryption = AlrenoRFEncryption.NotEncrypted;
						text = Resources.ReadingManagerAlrenoRF_ModuleNotEncrypted;
					}
				}
				// A zero classification leaves the stored _Encryption unchanged.
				if (alrenoRFEncryption != 0)
				{
					readingResult._Encryption = alrenoRFEncryption;
				}
				aReadingResult = readingResult;
			}
			// The row key is the address text, so later telegrams from the same module overwrite
			// its row. TotalCount follows the number of known modules on each BUP, and DoneCount
			// follows the SEMI count.
			if (!_StoredValuesReadout)
			{
				text2 = null;
				if (flag2)
				{
					text2 = ": " + aReadingResult.BUPSeq + ". " + Resources.ReadingManagerAlrenoRF_BUPReceived;
					FoProgress.TotalCount = rdts.Count;
				}
				else if (flag3)
				{
					text2 = ": " + Resources.ReadingManagerAlrenoRF_LoggerReceived;
				}
				else if (flag)
				{
					text2 = ": " + Resources.ReadingManagerAlrenoRF_SEMIReceived;
					FoProgress.DoneCount = SEMICount;
				}
				if (text2 != null)
				{
					if (text != null)
					{
						text2 = text2 + ", " + text;
					}
					string text3 = aReadingResult.Address.ToString();
					FoProgress.SetResult(text3, text3 + text2);
				}
			}
			return result;
		}

		/// <summary>
		/// Holds off until the BUP timeout has elapsed since the start, so modules have time to
		/// announce themselves. After that the readout is done when every result is a SEMI or a
		/// decrypt failure; an empty list counts as done. Example: with BUP 15000 nothing is
		/// checked at 10000 ms.
		/// </summary>
		private void CheckTeminateOffRoute()
		{
			if (_DontStopSIRT || Environment.TickCount - _ReadoutStart <= _BUPTimeout)
			{
				return;
			}
			foreach (ReadingResultAlrenoRF rdt in rdts)
			{
				if (!rdt.IsSEMI && !rdt.DecryptFailed)
				{
					return;
				}
			}
			_ReadoutDone = true;
		}

		/// <summary>
		/// Resets the cursor used by GetNextReadMeterAddress before choosing the single-meter or
		/// ordered route readout.
		/// </summary>
		internal bool getRoute(ReadingResultAlrenoRF aResult)
		{
			_ResultIndex = 0;
			_OffRouteReadout = false;
			if (ReadingManager.routeSingleReadout)
			{
				return ReadRouteOneMeter(aResult);
			}
			return ReadRouteAllMeters(aResult);
		}

		/// <summary>
		/// Reads one route meter: its address filter comes from setupRouteReading, and the wait is
		/// BUP in fast mode or LAT otherwise. Returns true and copies the first result into aRes
		/// when anything was heard. Otherwise the mute meters are reported as errors and it returns
		/// false.
		/// </summary>
		private bool ReadRouteOneMeter(ReadingResultAlrenoRF aRes)
		{
			string text = null;
			int num = (_FastMode ? _BUPTimeout : _LATTimeout);
			_ReadoutDone = false;
			try
			{
				protocol.ShowProtocolAction = ShowProtocolAction;
				protocol.ReadingCompleted = ReadingRouteOneMeterCompleted;
				FoProgress.ProgressMax = num;
				LogWrite(rsReadingOneRoute);
				CheckAntennaSettingChange();
				if (!EnsureActive())
				{
					text = rsSIRTActivationFailed;
					// Setting terminated stops the surrounding route run; finally logs the failure
					// text.
					terminated = true;
					return false;
				}
				ShowProtocolAction(rsListening);
				protocol.ModuleAddress = (uint)_Address;
				((AlrenoRFCommunicator)com).LogBUPAddress = _Address;
				_ReadoutStart = Environment.TickCount;
				_Timeout = _ReadoutStart + num;
				// The first request is sent before reception is allowed, so in slow mode the SEMI
				// request is already pending when telegrams start to be merged.
				ReadNextMeterRoute();
				protocol.ReceiptAllowed = true;
				while (true)
				{
					// For a single meter both Abort and Ignore from the timeout dialog end the
					// readout. Retry has already moved _Timeout, so only the bar's maximum is
					// refreshed.
					switch (CheckRequestTimeout())
					{
					case DialogResult.Abort:
					case DialogResult.Ignore:
						terminated = true;
						break;
					case DialogResult.Retry:
						FoProgress.ProgressMax = _Timeout - _ReadoutStart;
						break;
					}
					if (terminated || _ReadoutDone)
					{
						break;
					}
					int num2 = Environment.TickCount - _ReadoutStart;
					if (num2 < 0)
					{
						num2 = 0;
					}
					if (num2 - FoProgress.ProgressValue > 500)
					{
						FoProgress.ProgressValue = num2;
					}
					Application.DoEvents();
					// Sleep(0) only yields, so this loop polls much faster than the off-route
					// loops.
					Thread.Sleep(0);
				}
				// The callback is detached before the final DoEvents so that no more merges change
				// rdts while the outcome is evaluated.
				protocol.ReadingCompleted = null;
				Application.DoEvents();
				if (terminated)
				{
					LogWrite(rsCanceledByUser);
				}
				// When some meters have no SEMI, the alive ones with a BUP are still counted as
				// done and the log keeps reporting success.
				if (!CheckSEMIReception())
				{
					UpdateDoneCount();
					text = null;
				}
				if (rdts.Count > 0)
				{
					((ReadingResultAlrenoRF)rdts[0]).CopyTo(aRes);
					return true;
				}
				UpdateErrorCount();
				return false;
			}
			catch (Exception ex)
			{
				text = ex.Message;
				throw ex;
			}
			finally
			{
				protocol.ReceiptAllowed = false;
				protocol.ModuleAddress = 0u;
				((AlrenoRFCommunicator)com).LogBUPAddress = (AlrenoRFAddress)0u;
				protocol.ShowProtocolAction = null;
				protocol.ReadingCompleted = null;
				protocol.Active = false;
				if (text == null)
				{
					text = rsReadingRouteSuccessful;
				}
				else
				{
					text = rsReadingRouteFailed + ": " + text;
				}
				LogWrite(text);
			}
		}

		/// <summary>
		/// Fast mode finishes on the first merged telegram; slow mode waits until the first result
		/// holds a SEMI.
		/// </summary>
		private void ReadingRouteOneMeterCompleted(ReadingResultAlrenoRF aReadingResult)
		{
			UpdateRouteResultList(ref aReadingResult);
			_ReadoutDone = _FastMode || (rdts.Count > 0 && ((ReadingResultAlrenoRF)rdts[0]).IsSEMI);
		}

		/// <summary>
		/// Reads every listed route meter in list order while listening to all addresses. Telegrams
		/// from other meters are merged as they arrive, and the loop ends when CheckTeminateRoute
		/// finds every result done or out of portion, or on cancel. It returns true even when
		/// nothing was heard, but then logs a failure with rsNoMeter.
		/// </summary>
		private bool ReadRouteAllMeters(ReadingResultAlrenoRF aRes)
		{
			string text = null;
			int num = (_FastMode ? _BUPTimeout : _LATTimeout);
			_ReadoutDone = false;
			try
			{
				protocol.ShowProtocolAction = ShowProtocolAction;
				protocol.ReadingCompleted = ReadingRouteAllMetersCompleted;
				LogWrite(rsReadingAllRoute);
				CheckAntennaSettingChange();
				if (!EnsureActive())
				{
					text = rsSIRTActivationFailed;
					terminated = true;
					return false;
				}
				ShowProtocolAction(rsListening);
				protocol.ModuleAddress = uint.MaxValue;
				((AlrenoRFCommunicator)com).LogBUPAddress = (AlrenoRFAddress)uint.MaxValue;
				_ReadoutStart = Environment.TickCount;
				_Timeout = _ReadoutStart + num;
				// In fast mode every pending meter shares one deadline, because no per-meter
				// request is sent.
				if (_FastMode)
				{
					foreach (ReadingResultAlrenoRF rdt in rdts)
					{
						rdt.Timeout = _Timeout;
					}
				}
				ReadNextMeterRoute();
				protocol.ReceiptAllowed = true;
				while (true)
				{
					// Only Ignore is handled here, by skipping the current meter. Abort has
					// already set terminated inside CheckRequestTimeout, and Retry has moved the
					// deadlines.
					if (CheckRequestTimeout() == DialogResult.Ignore)
					{
						SkipRequest(_CurrentRouteReading);
						_CurrentRouteReading = null;
					}
					if (terminated || _ReadoutDone)
					{
						break;
					}
					// Clearing _CurrentRouteReading in the callback is what advances the loop to
					// the next meter.
					if (_CurrentRouteReading == null)
					{
						ReadNextMeterRoute();
					}
					Application.DoEvents();
					Thread.Sleep(0);
				}
				protocol.ReadingCompleted = null;
				Application.DoEvents();
				if (terminated)
				{
					LogWrite(rsCanceledByUser);
				}
				if (rdts.Count == 0)
				{
					text = ReadingManager.rsNoMeter;
				}
				else
				{
					((ReadingResultAlrenoRF)rdts[0]).CopyTo(aRes);
				}
				if (!CheckSEMIReception())
				{
					UpdateDoneCount();
				}
				UpdateErrorCount();
				return true;
			}
			catch (Exception ex)
			{
				text = ex.Message;
				throw ex;
			}
			finally
			{
				protocol.ReceiptAllowed = false;
				protocol.ModuleAddress = 0u;
				((AlrenoRFCommunicator)com).LogBUPAddress = (AlrenoRFAddress)0u;
				protocol.ShowProtocolAction = null;
				protocol.ReadingCompleted = null;
				protocol.Active = false;
				// After deactivation, GetRecord for the oldest entry is called under a lock on the
				// SIRT object until it returns null, and the number of records returned is logged.
				AlrenoRFCommunicator alrenoRFCommunicator = (AlrenoRFCommunicator)com;
				lock (alrenoRFCommunicator.SIRT)
				{
					int num2 = 0;
					if (alrenoRFCommunicator.SIRT.GetRecord(SIRTGetRecRequest.OldestEntry, null) != null)
					{
						LogWrite("Checking BUP stack");
						do
						{
							num2++;
						}
						while (alrenoRFCommunicator.SIRT.GetRecord(SIRTGetRecRequest.OldestEntry, null) != null);
						LogWrite("BUP stack contains " + num2 + " telegrams");
					}
				}
				if (text == null)
				{
					text = rsReadingRouteSuccessful;
				}
				else
				{
					text = rsReadingRouteFailed + ": " + text;
				}
				LogWrite(text);
			}
		}

		/// <summary>
		/// A fast BUP or a SEMI from the meter being waited for releases it, so the loop requests
		/// the next one. A slow-mode BUP from a meter not yet asked for is logged as out of order
		/// and its SEMI is requested at once. Each SEMI also refreshes the PAM pool bookkeeping.
		/// </summary>
		private void ReadingRouteAllMetersCompleted(ReadingResultAlrenoRF aReadingResult)
		{
			switch (UpdateRouteResultList(ref aReadingResult))
			{
			case ReadoutAction.BUPArrivedFast:
				if (_CurrentRouteReading != null && (uint)aReadingResult.Address == (uint)_CurrentRouteReading.Address)
				{
					_CurrentRouteReading = null;
				}
				break;
			case ReadoutAction.BUPArrivedSlow:
				if (!aReadingResult.SEMIRequested)
				{
					LogWrite(string.Concat(aReadingResult.Address.ToString(), ' ', rsReadingOutOfOrder));
					RequestSEMIRoute(aReadingResult);
				}
				break;
			case ReadoutAction.SEMIArrived:
				if (_CurrentRouteReading != null && (uint)aReadingResult.Address == (uint)_CurrentRouteReading.Address)
				{
					_CurrentRouteReading = null;
				}
				CheckPAMPool();
				break;
			}
			CheckTeminateRoute();
		}

		/// <summary>
		/// Compares the protocol's pending pool with results that have PAMSent and are not Done.
		/// Results in the pool get PAMIsInPool and their deadline capped at now + LAT. Results that
		/// were in the pool and have left get PAMWasInPool. Results never seen in the pool get now
		/// + 2 * LAT and are logged. Example: LAT 62000, now 100000 gives a cap of 162000 or a
		/// reset to 224000.
		/// </summary>
		private void CheckPAMPool()
		{
			AlrenoRFAddress[] pAMPoolRequests = protocol.PAMPoolRequests;
			if (pAMPoolRequests == null)
			{
				return;
			}
			// The full pool list is logged only at log depth 3 or more; the trailing ", " is cut
			// off.
			if (ReadingManager.LogDepth >= 3)
			{
				string text = "";
				AlrenoRFAddress[] array = pAMPoolRequests;
				foreach (AlrenoRFAddress alrenoRFAddress in array)
				{
					text = text + alrenoRFAddress + ", ";
				}
				if (text != "")
				{
					LogWrite("PAM Pool: " + text.Substring(0, text.Length - 2));
				}
			}
			int num = Environment.TickCount + _LATTimeout;
			string text2 = "";
			lock (rdts)
			{
				foreach (ReadingResultAlrenoRF rdt in rdts)
				{
					if ((rdt.Status & (AlrenoRFReadoutStatus.PAMSent | AlrenoRFReadoutStatus.Done)) != AlrenoRFReadoutStatus.PAMSent)
					{
						continue;
					}
					if (Array.IndexOf(pAMPoolRequests, rdt.Address) >= 0)
					{
						rdt.Status |= AlrenoRFReadoutStatus.PAMIsInPool;
						if (rdt.Timeout > num)
						{
							rdt.Timeout = num;
						}
					}
					else if ((rdt.Status & AlrenoRFReadoutStatus.PAMIsInPool) != 0)
					{
						rdt.Status |= AlrenoRFReadoutStatus.PAMWasInPool;
					}
					else
					{
						rdt.Timeout = num + _LATTimeout;
						text2 = text2 + rdt.Address + ", ";
					}
				}
			}
			if (text2 != "")
			{
				LogWrite(rsPAMPoolFullTimeoutReset + " (" + text2.Substring(0, text2.Length - 2) + ')');
			}
		}

		/// <summary>
		/// Picks the first meter that is neither done nor out of portion. Fast mode only stamps a
		/// BUP deadline. In slow mode a SEMI is requested right away when the meter was dropped
		/// from the pool or never timed (Timeout 0). Otherwise its deadline is checked first, where
		/// Abort stops without a request and Ignore skips to the next meter. With no meter left it
		/// runs the termination check.
		/// </summary>
		private void ReadNextMeterRoute()
		{
			ReadingResultAlrenoRF readingResultAlrenoRF;
			while (true)
			{
				readingResultAlrenoRF = GetNextReadoutRequest();
				_CurrentRouteReading = readingResultAlrenoRF;
				if (readingResultAlrenoRF == null)
				{
					CheckTeminateRoute();
					return;
				}
				ShowProtocolActionWithAddress(readingResultAlrenoRF.Address, rsReadingByOrder);
				FoProgress.MeterTalkState = (readingResultAlrenoRF.Alive ? MeterTalk.Answers : MeterTalk.Mute);
				DoBeforeReadout(readingResultAlrenoRF.MeterSite);
				if (_FastMode)
				{
					readingResultAlrenoRF.Timeout = Environment.TickCount + _BUPTimeout;
					break;
				}
				if ((readingResultAlrenoRF.Status & AlrenoRFReadoutStatus.PAMWasInPool) != 0 || readingResultAlrenoRF.Timeout == 0)
				{
					break;
				}
				switch (CheckRequestTimeout())
				{
				case DialogResult.Abort:
					return;
				case DialogResult.Ignore:
					SkipRequest(readingResultAlrenoRF);
					continue;
				}
				break;
			}
			// RequestSEMIRoute does nothing if PAMSent is already set, so re-selecting a meter
			// whose request is still pending sends nothing new.
			if (!_FastMode)
			{
				RequestSEMIRoute(readingResultAlrenoRF);
			}
			ShowProtocolActionWithAddress(readingResultAlrenoRF.Address, rsWaitingForResponse);
		}

		/// <summary>
		/// Returns OK while there is no current meter, or while its deadline has not passed and it
		/// has fewer than 3 decrypt failures. Otherwise it logs the reason, then either prolongs
		/// automatically (repeatUntilDone, returns Retry) or shows the error dialog. A Retry from
		/// the dialog prolongs by BUP in fast mode, 2 * BUP for a mute meter, otherwise LAT, and
		/// resets the decrypt counter. Abort sets terminated.
		/// </summary>
		private DialogResult CheckRequestTimeout()
		{
			ReadingResultAlrenoRF currentRouteReading = _CurrentRouteReading;
			if (currentRouteReading == null)
			{
				return DialogResult.OK;
			}
			if (currentRouteReading.Timeout >= Environment.TickCount && currentRouteReading._DecryptFailedCount < 3)
			{
				return DialogResult.OK;
			}
			string value;
			// Reason order: never heard, then invalid key once any decrypt failure is counted,
			// otherwise a plain timeout.
			if ((currentRouteReading.Status & AlrenoRFReadoutStatus.Alive) == 0)
			{
				value = rsNoAnswer;
			}
			else if (currentRouteReading._DecryptFailedCount >= 1)
			{
				value = rsInvalidEncryptionKey;
			}
			else
			{
				value = rsTimeout;
			}
			FoProgress.MeterTalkState = MeterTalk.Mute;
			Thread.Sleep(100);
			Application.DoEvents();
			LogWrite(currentRouteReading.Address.ToString() + ' ' + value);
			if (ReadingManager.repeatUntilDone)
			{
				LogWrite(currentRouteReading.Address.ToString() + ' ' + rsTimeoutProlonged);
				if (_FastMode)
				{
					_Timeout = Environment.TickCount + _BUPTimeout;
					currentRouteReading.Timeout = _Timeout;
				}
				else
				{
					currentRouteReading.Timeout = Environment.TickCount + _LATTimeout;
					if (currentRouteReading.Timeout > _Timeout)
					{
						_Timeout = currentRouteReading.Timeout;
					}
				}
				return DialogResult.Retry;
			}
			Form currentForm = UIUtils.CurrentForm;
			// Column 10 of the meter-site row is shown as the site ID in the dialog.
			DialogResult dialogResult = DiRouteReadoutError.Show(currentForm, ReadingManager.rsReadoutFailed + ": " + value + "\r\n" + ReadingManager.rsSiteID + ": " + currentRouteReading.MeterSite[10]);
			FoProgress.Enable();
			switch (dialogResult)
			{
			case DialogResult.Abort:
				FoProgress.MeterTalkState = MeterTalk.Unknown;
				terminated = true;
				break;
			case DialogResult.Ignore:
				FoProgress.MeterTalkState = MeterTalk.Unknown;
				break;
			default:
			{
				int num = (_FastMode ? _BUPTimeout : ((!currentRouteReading.Alive) ? (2 * _BUPTimeout) : _LATTimeout));
				currentRouteReading.Timeout = Environment.TickCount + num;
				if (currentRouteReading.Timeout > _Timeout)
				{
					_Timeout = currentRouteReading.Timeout;
				}
				currentRouteReading._DecryptFailedCount = 0;
				LogWrite(currentRouteReading.Address.ToString() + ' ' + rsTimeoutProlonged);
				break;
			}
			}
			return dialogResult;
		}

		/// <summary>
		/// Marks the result Abandoned and Done so it is no longer selected and no longer blocks
		/// termination. In slow mode it also writes a PAM with the skipping selection to that
		/// address. Already-done results and null are ignored, and errors are only logged.
		/// </summary>
		private void SkipRequest(ReadingResultAlrenoRF aResult)
		{
			try
			{
				if (aResult != null && (aResult.Status & AlrenoRFReadoutStatus.Done) == 0)
				{
					aResult.Status |= AlrenoRFReadoutStatus.Abandoned | AlrenoRFReadoutStatus.Done;
					if (!_FastMode)
					{
						((AlrenoRFProtocol)protocol).WritePAM((uint)aResult.Address, SIRTP81_1.BUPorBURorSEMIorPAMandSkipping, (AlrenoRFRemoteCommand)null, Authorization.None, (byte[])null);
					}
				}
			}
			catch (Exception ex)
			{
				LogWrite(ex.Message);
			}
		}

		/// <summary>
		/// Merges one route telegram by address and returns the follow-up action. A telegram from
		/// an address not yet in rdts is accepted only if it belongs to a route meter site that has
		/// not been read (unless in single readout), and it is added flagged OutOffPortion. A known
		/// address is merged and finished once it becomes Done.
		/// </summary>
		private ReadoutAction UpdateRouteResultList(ref ReadingResultAlrenoRF aReadingResult)
		{
			ReadoutAction result = ReadoutAction.None;
			bool flag = aReadingResult.IsSEMI;
			bool flag2 = !aReadingResult.IsDataLogger && !flag;
			ReadingResultAlrenoRF readingResult = GetReadingResult(aReadingResult.Address);
			string text;
			if (flag)
			{
				text = Resources.ReadingManagerAlrenoRF_SEMIReceived;
			}
			else if (aReadingResult.IsDataLogger)
			{
				text = Resources.ReadingManagerAlrenoRF_LoggerReceived;
			}
			else
			{
				int bUPSeq = aReadingResult.BUPSeq;
				text = bUPSeq + ". " + Resources.ReadingManagerAlrenoRF_BUPReceived;
			}
			if (_CurrentRouteReading != null && (uint)aReadingResult.Address == (uint)_CurrentRouteReading.Address)
			{
				FoProgress.MeterTalkState = MeterTalk.Answers;
			}
			// A SEMI that fails to decrypt sets the counter straight to 3, which makes
			// CheckRequestTimeout act immediately; a failed BUP adds one.
			if (aReadingResult.DecryptFailed)
			{
				if (readingResult != null)
				{
					if (aReadingResult.IsSEMI)
					{
						readingResult._DecryptFailedCount = 3;
					}
					else
					{
						readingResult._DecryptFailedCount++;
					}
				}
				result = ReadoutAction.None;
			}
			if (readingResult == null)
			{
				string text2 = aReadingResult.Address.ToString();
				aReadingResult.MeterSite = ReadingManager.GetMeterSiteByAddress(this, text2, null);
				// No site, or a site already read during an all-meter run, means the telegram is
				// dropped without being added.
				if (aReadingResult.MeterSite == null || (aReadingResult.WasRead && !ReadingManager.routeSingleReadout))
				{
					result = ReadoutAction.None;
				}
				else
				{
					ShowProtocolActionWithAddress(aReadingResult.Address, text);
					// Record column 0 carries the site row ID, the same key SetupMeterList copies.
					aReadingResult.Record[0] = aReadingResult.MeterSite[0];
					if (flag2)
					{
						// A new out-of-order BUP in fast mode completes that meter immediately,
						// but progress and after-readout work run only when the meter was not read
						// before (or in single readout).
						if (_FastMode)
						{
							aReadingResult.Status |= AlrenoRFReadoutStatus.Done;
							if (ReadingManager.routeSingleReadout || !aReadingResult.WasRead)
							{
								DoUpdateRouteProgress(1, 1, RouteReadingError.None, null);
								aReadingResult.UpdateStatus();
								DoAfterReadout(aReadingResult.MeterSite);
								SelmeVia.Sound.Play(DataManager.ReadOneWav);
								result = ReadoutAction.BUPArrivedFast;
							}
						}
						else
						{
							result = ReadoutAction.BUPArrivedSlow;
						}
						ConfigStr configStr = aReadingResult.ConfigStr;
						if (configStr != null)
						{
							string text3 = configStr["Type"];
							if (text3 != null)
							{
								// Type from the module config; short.Parse throws if the value is
								// not numeric.
								aReadingResult.Type = short.Parse(text3);
							}
						}
					}
					// OutOffPortion keeps the entry out of GetNextReadoutRequest and lets
					// CheckTeminateRoute ignore it; CheckSEMIReception later drops it unless it
					// delivered a SEMI.
					aReadingResult.Status |= AlrenoRFReadoutStatus.OutOffPortion;
					lock (rdts)
					{
						rdts.Add(aReadingResult);
						return result;
					}
				}
			}
			else
			{
				ShowProtocolActionWithAddress(aReadingResult.Address, text);
				// The first telegram from a meter that was mute when its SEMI was requested resets
				// its deadline to now + LAT.
				if (!readingResult.Alive && readingResult.SEMIRequested)
				{
					readingResult.Timeout = Environment.TickCount + _LATTimeout;
				}
				if (aReadingResult.IsSEMI)
				{
					UpdateResultSEMI(readingResult, aReadingResult);
					result = ReadoutAction.SEMIArrived;
				}
				else if (aReadingResult.IsDataLogger)
				{
					readingResult.IncludeLoggerTelegram(aReadingResult.LoggerTelegrams[0]);
				}
				else
				{
					// CheckSEMILoss runs before the merge, so it still sees the meter's Done state
					// as it was before this BUP.
					CheckSEMILoss(readingResult, aReadingResult);
					UpdateResultBUP(readingResult, aReadingResult);
					if (_FastMode)
					{
						result = ReadoutAction.BUPArrivedFast;
					}
					else if (!readingResult.SEMIRequested)
					{
						result = ReadoutAction.BUPArrivedSlow;
					}
				}
				// Finishes a meter exactly once: it must be Done but neither Abandoned nor already
				// Finished, and not read before unless in single readout. Setting Finished stops a
				// later telegram from counting it again.
				if ((readingResult.Status & (AlrenoRFReadoutStatus.Abandoned | AlrenoRFReadoutStatus.Done | AlrenoRFReadoutStatus.Finished)) == AlrenoRFReadoutStatus.Done && (ReadingManager.routeSingleReadout || !readingResult.WasRead))
				{
					DoUpdateRouteProgress(1, 1, RouteReadingError.None, null);
					readingResult.Status |= AlrenoRFReadoutStatus.Finished;
					readingResult.UpdateStatus();
					DoAfterReadout(readingResult.MeterSite);
					SelmeVia.Sound.Play(DataManager.ReadOneWav);
				}
				aReadingResult = readingResult;
			}
			return result;
		}

		/// <summary>
		/// The readout is done when every result is Done or OutOffPortion; an empty list is done at
		/// once.
		/// </summary>
		private void CheckTeminateRoute()
		{
			lock (rdts)
			{
				foreach (ReadingResultAlrenoRF rdt in rdts)
				{
					if ((rdt.Status & (AlrenoRFReadoutStatus.Done | AlrenoRFReadoutStatus.OutOffPortion)) == 0)
					{
						return;
					}
				}
				_ReadoutDone = true;
			}
		}

		/// <summary>
		/// Slow mode only: a meter that is still waiting, is not the current one, has left the pool
		/// and now sends a BUP with BUPSeq above 0 is taken to have lost its SEMI. Clearing PAMSent
		/// and setting Timeout to 0 makes ReadNextMeterRoute request it again without a timeout
		/// check.
		/// </summary>
		private void CheckSEMILoss(ReadingResultAlrenoRF aTargetReading, ReadingResultAlrenoRF aSourceReading)
		{
			if (!_FastMode && (aTargetReading.Status & AlrenoRFReadoutStatus.Done) == 0 && (object)aTargetReading != (object)_CurrentRouteReading && (aTargetReading.Status & AlrenoRFReadoutStatus.PAMWasInPool) != 0 && aSourceReading.BUPSeq > 0)
			{
				aTargetReading.Status &= ~AlrenoRFReadoutStatus.PAMSent;
				aTargetReading.Timeout = 0;
				LogWrite(aTargetReading.Address.ToString() + ' ' + rsSEMIWasLost);
			}
		}

		/// <summary>
		/// List order is the request order, so meters are asked for in the sequence SetupMeterList
		/// added them.
		/// </summary>
		private ReadingResultAlrenoRF GetNextReadoutRequest()
		{
			lock (rdts)
			{
				foreach (ReadingResultAlrenoRF rdt in rdts)
				{
					if ((rdt.Status & (AlrenoRFReadoutStatus.Done | AlrenoRFReadoutStatus.OutOffPortion)) == 0)
					{
						return rdt;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Fast mode reports success without touching the list. Otherwise out-of-portion entries
		/// without a SEMI are removed, iterating backwards so RemoveAt does not shift unvisited
		/// indexes. Each remaining non-SEMI, non-decrypt-failed result gets a not-available event.
		/// The method returns false if any such event was added.
		/// </summary>
		private bool CheckSEMIReception()
		{
			if (_FastMode)
			{
				return true;
			}
			bool result = true;
			for (int num = rdts.Count - 1; num >= 0; num--)
			{
				ReadingResultAlrenoRF readingResultAlrenoRF = (ReadingResultAlrenoRF)rdts[num];
				if ((readingResultAlrenoRF.Status & AlrenoRFReadoutStatus.OutOffPortion) != 0 && !readingResultAlrenoRF.IsSEMI)
				{
					rdts.RemoveAt(num);
				}
			}
			for (int i = 0; i < rdts.Count; i++)
			{
				ReadingResultAlrenoRF readingResultAlrenoRF2 = (ReadingResultAlrenoRF)rdts[i];
				if (!readingResultAlrenoRF2.IsSEMI && !readingResultAlrenoRF2.DecryptFailed)
				{
					readingResultAlrenoRF2.Events.Add(new Event(EventKind.SIRTEvent, EventType.MeterNOTAvailOrOOR, DateTime.Now, null, null));
					result = false;
				}
			}
			return result;
		}

		/// <summary>
		/// Counts alive meters that delivered only a BUP and were not read before, and reports them
		/// as done in one progress call; fast mode is skipped because its meters finish in the
		/// merge.
		/// </summary>
		private void UpdateDoneCount()
		{
			if (_FastMode)
			{
				return;
			}
			int num = 0;
			foreach (ReadingResultAlrenoRF rdt in rdts)
			{
				if (rdt.Alive && !rdt.IsSEMI && !rdt.IsDataLogger && !rdt.WasRead)
				{
					num++;
				}
			}
			if (num != 0)
			{
				DoUpdateRouteProgress(num, num, RouteReadingError.None, null);
			}
		}

		/// <summary>
		/// Each meter never heard is reported as a communication error and removed, iterating
		/// backwards for safe removal.
		/// </summary>
		private void UpdateErrorCount()
		{
			for (int num = rdts.Count - 1; num >= 0; num--)
			{
				ReadingResultAlrenoRF readingResultAlrenoRF = (ReadingResultAlrenoRF)rdts[num];
				if (!readingResultAlrenoRF.Alive)
				{
					DoUpdateRouteProgress(0, 1, RouteReadingError.Com, rsNoAnswer);
					rdts.RemoveAt(num);
				}
			}
		}

		/// <summary>
		/// Passes the configured SRFAdd, or an empty string when there is no config, to the options
		/// dialog.
		/// </summary>
		protected override bool UpdateStoredValuesReadoutConfig(ConfigStr aConfigStr, bool aDataLogger, bool aRoute)
		{
			string aSRFAdd = "";
			if (aConfigStr != null)
			{
				aSRFAdd = aConfigStr["SRFAdd"];
			}
			return DiLoggerReadOptionsAlrenoRF.Execute(aSRFAdd, aDataLogger, aRoute);
		}

		/// <summary>
		/// Loads the logger request from config and reads it. The defaults are content 2, from now,
		/// to one month earlier and period 0. "From" is the newer bound, and reading moves back
		/// towards "to". The LAT wait is (configured seconds + 3) * 1000; example: 60 gives 63000.
		/// </summary>
		public override void ReadLoggerValues(bool aRoute)
		{
			AlrenoRFAddress aAddress = AlrenoRFAddress.Parse((string)ReadingManager.rdtConfig.GetValue(DataManager.rdtAlrenoRF, DataManager.rdtAlrenoRFLoggerAddress, typeof(string)));
			AlrenoRFLogContent aContent = (AlrenoRFLogContent)(ushort)ReadingManager.rdtConfig.GetValue(DataManager.rdtAlrenoRF, DataManager.rdtAlrenoRFLoggerContent, typeof(ushort), (ushort)2);
			DateTime aFrom = (DateTime)ReadingManager.rdtConfig.GetValue(DataManager.rdtAlrenoRF, DataManager.rdtAlrenoRFLoggerFrom, typeof(DateTime), DateTime.Now);
			DateTime aTo = (DateTime)ReadingManager.rdtConfig.GetValue(DataManager.rdtAlrenoRF, DataManager.rdtAlrenoRFLoggerTo, typeof(DateTime), DateTime.Now.AddMonths(-1));
			LoggerPeriod aPeriod = (LoggerPeriod)(ushort)ReadingManager.rdtConfig.GetValue(DataManager.rdtAlrenoRF, DataManager.rdtAlrenoRFLoggerPeriod, typeof(ushort), (ushort)0);
			_LATTimeout = ((int)ReadingManager.rdtConfig.GetValue(DataManager.rdtAlrenoRF, DataManager.rdtAlrenoRFexpLATInterval, typeof(int), 60) + 3) * 1000;
			ReadStoredValues(aAddress, aFrom, aTo, aContent, aPeriod, true, aRoute);
		}

		/// <summary>
		/// Same as ReadLoggerValues but for fixed-date readings, with the "to" default twelve
		/// months before now.
		/// </summary>
		public override void ReadMonthlyValues(bool aRoute)
		{
			AlrenoRFAddress aAddress = AlrenoRFAddress.Parse((string)ReadingManager.rdtConfig.GetValue(DataManager.rdtAlrenoRF, DataManager.rdtAlrenoRFFDRAddress, typeof(string)));
			AlrenoRFLogContent aContent = (AlrenoRFLogContent)(ushort)ReadingManager.rdtConfig.GetValue(DataManager.rdtAlrenoRF, DataManager.rdtAlrenoRFFDRContent, typeof(ushort), (ushort)2);
			DateTime aFrom = (DateTime)ReadingManager.rdtConfig.GetValue(DataManager.rdtAlrenoRF, DataManager.rdtAlrenoRFFDRFrom, typeof(DateTime), DateTime.Now);
			DateTime aTo = (DateTime)ReadingManager.rdtConfig.GetValue(DataManager.rdtAlrenoRF, DataManager.rdtAlrenoRFFDRTo, typeof(DateTime), DateTime.Now.AddMonths(-12));
			LoggerPeriod aPeriod = (LoggerPeriod)(ushort)ReadingManager.rdtConfig.GetValue(DataManager.rdtAlrenoRF, DataManager.rdtAlrenoRFFDRPeriod, typeof(ushort), (ushort)0);
			_LATTimeout = ((int)ReadingManager.rdtConfig.GetValue(DataManager.rdtAlrenoRF, DataManager.rdtAlrenoRFexpLATInterval, typeof(int), 60) + 3) * 1000;
			ReadStoredValues(aAddress, aFrom, aTo, aContent, aPeriod, false, aRoute);
		}

		/// <summary>
		/// Route stored-values reads use a single-entry key list; a missing key becomes an empty
		/// array, as in SetupMeterList.
		/// </summary>
		protected override void PrepareStoredValuesReadoutRoute(ConfigStr aConfigStr)
		{
			_EncKeyList.Clear();
			byte[] aEncKey;
			string text = aConfigStr["EncKey"];
			if (string.IsNullOrEmpty(text))
			{
				aEncKey = new byte[0];
			}
			else
			{
				aEncKey = HexString.ToByteArray(text);
			}
			_EncKeyList.Add(new EnckKeyListItem(AlrenoRFAddress.Parse(aConfigStr["SRFAdd"]), aEncKey));
		}

		/// <summary>
		/// Runs one stored-values readout for one address. It picks the key (meter config EncKey;
		/// without a config, the off-route key or the SIRT standard key off-route, or an empty
		/// string on a route), activates the device, reads every requested content register and
		/// reports success or an invalid key. The progress form is shown for the whole call and
		/// hidden in finally.
		/// </summary>
		private void ReadStoredValues(AlrenoRFAddress aAddress, DateTime aFrom, DateTime aTo, AlrenoRFLogContent aContent, LoggerPeriod aPeriod, bool aDataLogger, bool aRoute)
		{
			try
			{
				FoProgress.Show(UIUtils.CurrentForm);
				_OffRouteReadout = !aRoute;
				_StoredValuesReadout = true;
				_StoredValuesResultRow = 0;
				_StoredValuesReadoutStatistics = "";
				ConfigStr configByAddress = ReadingManager.GetConfigByAddress(this, aAddress.ToString(), null);
				string text;
				if (configByAddress == null)
				{
					if (_OffRouteReadout)
					{
						text = (string)ReadingManager.rdtConfig.GetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtAlrenoRF, DataManager.rdtAlrenoRFEncryptionKey, typeof(string));
						if (text == null)
						{
							text = HexString.ToString(SIRT.StandardKey);
						}
					}
					else
					{
						text = "";
					}
				}
				else
				{
					text = configByAddress["EncKey"];
					if (text == null)
					{
						text = "";
					}
				}
				_EncryptionKey = HexString.ToByteArray(text);
				string text2 = ((!aDataLogger) ? (rsReadingFDR + "  " + aFrom.ToString() + " - " + aTo.ToString() + "  " + rsLogContent + ": " + ((ushort)aContent).ToString("X4")) : (rsReadingDataLogger + "  " + aFrom.ToString() + " - " + aTo.ToString() + "  " + rsLogContent + ": " + ((ushort)aContent).ToString("X4")));
				LogWrite(text2);
				FoProgress.DoneCount = 0;
				// One progress step per set bit in the content mask.
				FoProgress.TotalCount = GetContentCount(aContent);
				FoProgress.ProgressMax = _LATTimeout;
				FoProgress.ProtocolAction = text2;
				terminated = false;
				protocol.ShowProtocolAction = ShowProtocolAction;
				protocol.ShowActionState = UpdateActionState;
				// Stored-values telegrams are merged by the single off-route handler, so a SEMI or
				// logger block from the addressed module ends each wait.
				protocol.ReadingCompleted = ReadingOffRouteOneMeterCompleted;
				CheckAntennaSettingChange();
				if (!EnsureActive())
				{
					return;
				}
				ShowProtocolAction(rsListening);
				protocol.ModuleAddress = (uint)aAddress;
				((AlrenoRFCommunicator)com).LogBUPAddress = aAddress;
				protocol.ReceiptAllowed = true;
				DoReadDataLogger(aAddress, aFrom, aTo, aContent, aPeriod, aDataLogger);
				protocol.ReceiptAllowed = false;
				((AlrenoRFCommunicator)com).LogBUPAddress = (AlrenoRFAddress)0u;
				protocol.ModuleAddress = 0u;
				protocol.Active = false;
				// An empty rdts here ends without a message; a first result marked invalid is
				// reported as an invalid key, both in the log and in an error box.
				if (rdts.Count > 0)
				{
					if (((ReadingResult)rdts[0]).IsValid)
					{
						LogWrite(aDataLogger ? rsReadingDataLoggerSuccessful : rsReadingFDRSuccessful);
						return;
					}
					text2 = ReadingManager.rsReadoutFailed + ' ' + rsInvalidEncryptionKey;
					LogWrite(text2);
					UIUtils.ErrorBox(text2);
				}
			}
			catch (Exception ex)
			{
				LogWrite(ReadingManager.rsReadoutFailed + ": " + ex.Message);
				protocol.ReceiptAllowed = false;
				((AlrenoRFCommunicator)com).LogBUPAddress = (AlrenoRFAddress)0u;
				protocol.ModuleAddress = 0u;
				protocol.Active = false;
				throw ex;
			}
			finally
			{
				protocol.ShowProtocolAction = null;
				protocol.ShowActionState = null;
				protocol.ReadingCompleted = null;
				_StoredValuesReadout = false;
				FoProgress.Hide();
			}
		}

		/// <summary>
		/// Counts set bits in the 16-bit content mask; example: 0x0005 gives 2.
		/// </summary>
		private int GetContentCount(AlrenoRFLogContent aContent)
		{
			int num = 0;
			for (ushort num2 = (ushort)aContent; num2 != 0; num2 = (ushort)(num2 >> 1))
			{
				if ((num2 & 1) != 0)
				{
					num++;
				}
			}
			return num;
		}

		/// <summary>
		/// Reads each content register of one module from aFrom back to aTo. A first probe uses a
		/// start index estimated from the local clock. If the returned data does not cover the
		/// range, the period is taken from the module and the start index is recomputed from the
		/// module's own time before the probe is repeated. Older blocks are then requested until
		/// RegisterReadoutFinished. The blocks are stored and the same walk restarts at the aFrom
		/// index for the next content bit.
		/// </summary>
		private void DoReadDataLogger(AlrenoRFAddress aAddress, DateTime aFrom, DateTime aTo, AlrenoRFLogContent aContent, LoggerPeriod aPeriod, bool aDataLogger)
		{
			int num = CalculateStartIndex(DateTime.Now, aFrom, aPeriod, aDataLogger);
			byte aTelegramCount = CalculateTelegramCount(aFrom, aTo, aPeriod, aDataLogger);
			AlrenoRFLogContent nextRequestedContent = GetNextRequestedContent(aContent, 1);
			rdts.Clear();
			ReadingResultAlrenoRF readingResultAlrenoRF = ReadLoggerTelegrams(aAddress, num, aFrom, aTelegramCount, nextRequestedContent, aDataLogger);
			if (readingResultAlrenoRF == null || terminated)
			{
				return;
			}
			AlrenoRFLoggerData loggerData = readingResultAlrenoRF.LoggerData;
			// The probe is accepted when its oldest stamp is not after aFrom and its youngest is
			// not before aTo; otherwise the start index may be re-estimated.
			if (loggerData == null || loggerData.OldestTimeStamp > aFrom || loggerData.JungestTimeStamp < aTo)
			{
				if ((loggerData == null || loggerData.JungestTimeStamp < aTo) && num > 0 || (loggerData != null && loggerData.OldestTimeStamp > aFrom && !loggerData.NoMoreData))
				{
					rdts.Clear();
					if (aDataLogger)
					{
						// Period after the probe: the module's logging interval for a logger, 1440
						// when the fixed-date day of month is 0, and 65535 otherwise;
						// CalculateStartIndex and CalculateTelegramCount branch on these values.
						aPeriod = readingResultAlrenoRF.LoggingInterval;
					}
					else if (readingResultAlrenoRF.DayOfTheMonth == 0)
					{
						aPeriod = (LoggerPeriod)1440;
					}
					else
					{
						aPeriod = (LoggerPeriod)65535;
					}
					num = CalculateStartIndex(readingResultAlrenoRF.ActualTime, aFrom, aPeriod, aDataLogger);
					readingResultAlrenoRF = ReadLoggerTelegrams(aAddress, num, aFrom, aTelegramCount, nextRequestedContent, aDataLogger);
				}
			}
			else
			{
				num = readingResultAlrenoRF.LoggerData.OldestIndex + 1;
				if (aDataLogger)
				{
					aPeriod = readingResultAlrenoRF.LoggingInterval;
				}
				else if (readingResultAlrenoRF.DayOfTheMonth == 0)
				{
					aPeriod = (LoggerPeriod)1440;
				}
				else
				{
					aPeriod = (LoggerPeriod)65535;
				}
			}
			bool flag = false;
			int aStartIndex = 0;
			DateTime dateTime = aFrom;
			if (readingResultAlrenoRF != null && readingResultAlrenoRF.LoggerData != null)
			{
				// The index of aFrom in the first content's data becomes the start point for every
				// later content bit.
				aStartIndex = readingResultAlrenoRF.LoggerData.IndexOf(aFrom);
				dateTime = readingResultAlrenoRF.LoggerData.OldestTimeStamp;
			}
			while (true)
			{
				// flag skips the finish check on the first pass after switching content, because
				// rdts has just been cleared and a fresh read is needed.
				if (terminated || (!flag && RegisterReadoutFinished(readingResultAlrenoRF, aTo)))
				{
					if (readingResultAlrenoRF != null && readingResultAlrenoRF.LoggerData != null)
					{
						StoreLoggerValues(aAddress, aFrom, aTo, nextRequestedContent, aPeriod, aDataLogger);
					}
					if (!terminated)
					{
						FoProgress.DoneCount++;
						// Moves on to the next set bit above the current one; after the highest
						// bit the value becomes 0 and the outer loop ends.
						nextRequestedContent = GetNextRequestedContent(aContent, (ushort)((ushort)nextRequestedContent << 1));
						if ((ushort)nextRequestedContent == 0)
						{
							break;
						}
						num = aStartIndex;
						readingResultAlrenoRF = null;
						flag = true;
						dateTime = aFrom;
						rdts.Clear();
						continue;
					}
				}
				else
				{
					flag = false;
					aTelegramCount = CalculateTelegramCount(dateTime, aTo, aPeriod, aDataLogger);
					readingResultAlrenoRF = ReadLoggerTelegrams(aAddress, num, dateTime, aTelegramCount, nextRequestedContent, aDataLogger);
					if (readingResultAlrenoRF != null && readingResultAlrenoRF.LoggerData != null)
					{
						num = readingResultAlrenoRF.LoggerData.OldestIndex + 1;
						dateTime = readingResultAlrenoRF.LoggerData.OldestTimeStamp;
					}
					continue;
				}
				break;
			}
		}

		/// <summary>
		/// Finished when there is no data, when the module reported no more data, or when the
		/// oldest stamp has reached aTo or gone past it.
		/// </summary>
		private bool RegisterReadoutFinished(ReadingResultAlrenoRF aReadout, DateTime aTo)
		{
			if (aReadout != null && aReadout.LoggerData != null)
			{
				if (!aReadout.LoggerData.NoMoreData)
				{
					return aReadout.LoggerData.OldestTimeStamp <= aTo;
				}
				return true;
			}
			return true;
		}

		/// <summary>
		/// Returns the lowest set bit of the mask at or above aCurrentBit, or 0 if there is none.
		/// Example: mask 0x0005 with current bit 2 returns 4.
		/// </summary>
		private AlrenoRFLogContent GetNextRequestedContent(AlrenoRFLogContent aContent, ushort aCurrentBit)
		{
			while (((ushort)aContent & aCurrentBit) == 0)
			{
				aCurrentBit = (ushort)(aCurrentBit << 1);
				if (aCurrentBit == 0)
				{
					break;
				}
			}
			return (AlrenoRFLogContent)aCurrentBit;
		}

		/// <summary>
		/// Estimates how many periods back aFrom lies, minus one and floored at 0. It returns 0
		/// when the period is 0 or aFrom is less than 15 minutes ago. Example: logger period 15,
		/// 100 minutes gives floor(6.67) = 6 and then 5. Monthly, month 3 against month 1 of the
		/// same year gives 2 and then 1.
		/// </summary>
		private int CalculateStartIndex(DateTime aNow, DateTime aFrom, LoggerPeriod aPeriod, bool aDataLogger)
		{
			int num = 0;
			TimeSpan timeSpan = aNow - aFrom;
			if ((ushort)aPeriod != 0 && timeSpan.TotalMinutes >= 15.0)
			{
				if (aDataLogger)
				{
					num = (int)Math.Floor(timeSpan.TotalMinutes / (double)(ushort)aPeriod);
				}
				else if ((ushort)aPeriod == 1440)
				{
					num = (int)Math.Floor(timeSpan.TotalDays);
				}
				else
				{
					num = aNow.Year * 12 + aNow.Month - aFrom.Year * 12 - aFrom.Month;
				}
				num--;
				if (num < 0)
				{
					num = 0;
				}
			}
			return num;
		}

		/// <summary>
		/// Number of blocks to request: 5 when the period is 0. Otherwise it is periods between
		/// aFrom and aTo divided by 37, plus one, capped at 5 and raised to at least 1. Examples:
		/// 100 periods give 3, 200 give 5, and a negative span of -40 gives 0 and then 1.
		/// </summary>
		private byte CalculateTelegramCount(DateTime aFrom, DateTime aTo, LoggerPeriod aPeriod, bool aDataLogger)
		{
			byte result = 5;
			if ((ushort)aPeriod != 0)
			{
				int num;
				if (aDataLogger)
				{
					TimeSpan timeSpan = aFrom - aTo;
					num = (int)Math.Floor(timeSpan.TotalMinutes / (double)(ushort)aPeriod);
				}
				else if ((ushort)aPeriod == 1440)
				{
					TimeSpan timeSpan = aFrom - aTo;
					num = (int)Math.Floor(timeSpan.TotalDays);
				}
				else
				{
					num = aFrom.Year * 12 + aFrom.Month - aTo.Year * 12 - aTo.Month;
				}
				int num2 = num / 37 + 1;
				if (num2 < result)
				{
					result = (byte)num2;
					if (result < 1)
					{
						result = 1;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Requests a block run and waits up to LAT, making up to three attempts, until the logger
		/// telegram count grows. A non-zero PAM status throws, and a register reported as
		/// unavailable returns at once. With no growth after three attempts it throws a timeout, or
		/// returns null if cancelled. After a successful request, IsMissingLoggerTelegram may send
		/// a further request for a gap in the chain.
		/// </summary>
		private ReadingResultAlrenoRF ReadLoggerTelegrams(AlrenoRFAddress aAddress, int aStartIndex, DateTime aStartTimeStamp, byte aTelegramCount, AlrenoRFLogContent aLogContent, bool aDataLogger)
		{
			ReadingResultAlrenoRF readingResultAlrenoRF = null;
			DateTime minValue = DateTime.MinValue;
			string text = aLogContent.ToString();
			// Count taken before any request; it marks where this call's blocks start in the
			// telegram list and is what IsMissingLoggerTelegram scans from.
			int loggerTelegramCount = LoggerTelegramCount;
			string text2 = aStartTimeStamp.ToString();
			do
			{
				AlrenoRFRemoteCommand[] aCommands = new AlrenoRFRemoteCommand[1]
				{
				aDataLogger ? ((AlrenoRFRemoteCommand)new AlrenoRFRemoteCommandRequestLoggingData(aStartIndex, aTelegramCount, aLogContent)) : ((AlrenoRFRemoteCommand)new AlrenoRFRemoteCommandRequestFixedDateReading(aStartIndex, aTelegramCount, aLogContent))
				};
				int num2 = LoggerTelegramCount;
				for (int i = 0; i < 3; i++)
				{
					int num3 = _StoredValuesResultRow;
					FoProgress.SetResult(num3, rsReading + ' ' + text + ' ' + rsFrom + ' ' + text2);
					protocol.RequestSEMI((uint)aAddress, aCommands, Authorization.None, _EncryptionKey, SIRTP81_1.BUPorSEMI, false);
					FoProgress.ProgressValue = 0;
					_ReadoutStart = Environment.TickCount;
					_Timeout = _ReadoutStart + _LATTimeout;
					_ReadoutDone = false;
					int num4;
					while (!terminated && (num4 = Environment.TickCount) <= _Timeout && !_ReadoutDone)
					{
						int num5 = num4 - _ReadoutStart;
						if (num5 < 0)
						{
							num5 = 0;
						}
						if (num5 - FoProgress.ProgressValue > 500)
						{
							FoProgress.ProgressValue = num5;
						}
						Application.DoEvents();
						Thread.Sleep(100);
					}
					if (rdts.Count > 0 && rdts[0] != null)
					{
						readingResultAlrenoRF = (ReadingResultAlrenoRF)rdts[0];
						if (readingResultAlrenoRF.PAMStatus != 0)
						{
							throw new Exception(rsLoggerRequestFailed + ". " + readingResultAlrenoRF.PAMStatus);
						}
						if (readingResultAlrenoRF.RequestedLoggerRegisterNotAvailable)
						{
							FoProgress.SetResult(_StoredValuesResultRow++, text + ' ' + rsNotAvailable);
							_StoredValuesReadoutStatistics = _StoredValuesReadoutStatistics + text + ": " + rsNotAvailable + "\r\n";
							return readingResultAlrenoRF;
						}
						if (LoggerTelegramCount > num2)
						{
							// A short final block marks the end of the module's data, and its
							// stamp stops the gap search.
							minValue = GetOldestAvailableTimeStamp();
							break;
						}
					}
					// After the first and second failed attempts, the row is labelled with the
					// number of the next attempt and a new row is used.
					if (i < 2)
					{
						_StoredValuesResultRow = num3 + 1;
						FoProgress.SetResult(num3, rsTimeout + ' ' + rsAttempt + ' ' + (i + 2));
					}
				}
				if (LoggerTelegramCount <= num2)
				{
					if (terminated)
					{
						return null;
					}
					throw new Exception(rsTimeout);
				}
			}
			while (!terminated && IsMissingLoggerTelegram(loggerTelegramCount, ref aStartIndex, ref aStartTimeStamp, ref aTelegramCount, minValue));
			FoProgress.SetResult(_StoredValuesResultRow++, rsReceived + ": " + aLogContent.ToString() + ' ' + rsFrom + ' ' + text2);
			return readingResultAlrenoRF;
		}

		/// <summary>
		/// Follows the received blocks from aBlockIndex as a chain from StartIndex to EndIndex. It
		/// returns false when aTelegramCount blocks are linked or the oldest available stamp is
		/// reached. On a gap it sets the next request to start at the last linked EndIndex.
		/// Example: count 5, two linked blocks and two received gives a count of 3; more received
		/// than linked gives 1.
		/// </summary>
		private bool IsMissingLoggerTelegram(int aBlockIndex, ref int aStartIndex, ref DateTime aStartTimeStamp, ref byte aTelegramCount, DateTime aOldestTimeStamp)
		{
			int num = 0;
			int endIndex = aStartIndex;
			SIRTTelegramDataLogger loggerTelegramByStartIndex;
			while (true)
			{
				loggerTelegramByStartIndex = GetLoggerTelegramByStartIndex(aBlockIndex, endIndex);
				if (loggerTelegramByStartIndex == null)
				{
					break;
				}
				num++;
				if (num >= aTelegramCount || loggerTelegramByStartIndex.OldestTimeStamp <= aOldestTimeStamp)
				{
					return false;
				}
				endIndex = loggerTelegramByStartIndex.EndIndex;
			}
			aStartIndex = endIndex;
			int num2 = ((ReadingResultAlrenoRF)rdts[0]).LoggerTelegrams.Count - aBlockIndex;
			if (num < num2)
			{
				aTelegramCount = 1;
			}
			else
			{
				aTelegramCount = (byte)(aTelegramCount - num);
			}
			return true;
		}

		/// <summary>
		/// The scan stops at the first block with a larger StartIndex, so it relies on blocks being
		/// stored in ascending StartIndex order.
		/// </summary>
		private SIRTTelegramDataLogger GetLoggerTelegramByStartIndex(int aBlockIndex, int aStartIndex)
		{
			if (rdts.Count > 0)
			{
				ReadingResultAlrenoRF readingResultAlrenoRF = (ReadingResultAlrenoRF)rdts[0];
				int count = readingResultAlrenoRF.LoggerTelegrams.Count;
				for (int i = aBlockIndex; i < count; i++)
				{
					SIRTTelegramDataLogger sIRTTelegramDataLogger = readingResultAlrenoRF.LoggerTelegrams[i];
					if (sIRTTelegramDataLogger.StartIndex > aStartIndex)
					{
						break;
					}
					if (sIRTTelegramDataLogger.StartIndex == aStartIndex)
					{
						return sIRTTelegramDataLogger;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// A last block shorter than 120 is treated as the end of the module's data: NoMoreData is
		/// set and its oldest stamp returned. Otherwise DateTime.MinValue is returned, which the
		/// gap search never reaches.
		/// </summary>
		private DateTime GetOldestAvailableTimeStamp()
		{
			if (rdts.Count > 0)
			{
				ReadingResultAlrenoRF readingResultAlrenoRF = (ReadingResultAlrenoRF)rdts[0];
				if (readingResultAlrenoRF.LoggerTelegrams != null)
				{
					SIRTTelegramDataLogger sIRTTelegramDataLogger = readingResultAlrenoRF.LoggerTelegrams[readingResultAlrenoRF.LoggerTelegrams.Count - 1];
					if (sIRTTelegramDataLogger.Length < 120)
					{
						readingResultAlrenoRF.LoggerData._NoMoreData = true;
						return sIRTTelegramDataLogger.OldestTimeStamp;
					}
				}
			}
			return DateTime.MinValue;
		}

		/// <summary>
		/// Writes one binary file holding the last result's raw data and every block that lies
		/// within the range. Blocks newer than aFrom are skipped, and the first block older than
		/// aTo stops that result. An index line is then appended to the text file with the youngest
		/// and oldest stored stamps, and the range is added to the statistics. Column 2 holds 7,
		/// the same value getChannelID returns.
		/// </summary>
		private void StoreLoggerValues(AlrenoRFAddress aAddress, DateTime aFrom, DateTime aTo, AlrenoRFLogContent aLogContent, LoggerPeriod aPeriod, bool aDataLogger)
		{
			Directory.CreateDirectory(aDataLogger ? DataManager.Instance.LoggerValuesDirPath : DataManager.Instance.MonthlyValuesDirPath);
			DateTime minValue = DateTime.MinValue;
			DateTime minValue2 = DateTime.MinValue;
			int num = (aDataLogger ? dataManager.NextLoggerValuesID : dataManager.NextMonthlyValuesID);
			BinFile binFile = new BinFile(dataManager.GetStoredValuesBinFileName(num, aDataLogger));
			binFile.Add(BinFileElementID.StoredValueRawData, ((ReadingResultAlrenoRF)rdts[rdts.Count - 1]).RawData);
			foreach (ReadingResultAlrenoRF rdt in rdts)
			{
				foreach (SIRTTelegramDataLogger loggerTelegram in rdt.LoggerTelegrams)
				{
					DateTime oldestTimeStamp = loggerTelegram.OldestTimeStamp;
					if (oldestTimeStamp > aFrom)
					{
						continue;
					}
					DateTime jungestTimeStamp = loggerTelegram.JungestTimeStamp;
					if (jungestTimeStamp < aTo)
					{
						break;
					}
					if (minValue == DateTime.MinValue)
					{
						minValue = jungestTimeStamp;
					}
					minValue2 = oldestTimeStamp;
					binFile.Add(BinFileElementID.StoredValue, loggerTelegram.Data);
				}
			}
			binFile.Close();
			TextFile2 textFile = DataManager.Create_storedvalues();
			textFile.FileName = (aDataLogger ? dataManager.LoggerValuesFilePath : dataManager.MonthlyValuesFilePath);
			object[] values = textFile.CreateValues();
			values[0] = num;
			values[1] = DateTime.Now;
			values[2] = (short)7;
			values[3] = aAddress.ToString();
			values[4] = minValue;
			values[5] = minValue2;
			values[6] = (short)(ushort)aLogContent;
			values[7] = (ushort)aPeriod;
			textFile.WriteLine(-1, values);
			string text = (aDataLogger ? "dd/MM/yyyy HH:mm" : "dd/MM/yyyy");
			_StoredValuesReadoutStatistics += aLogContent.ToString();
			_StoredValuesReadoutStatistics = _StoredValuesReadoutStatistics + ": " + minValue.ToString(text) + '-' + minValue2.ToString(text) + "\r\n";
		}

		protected override string GetStoredValuesReadoutStatistics()
		{
			return _StoredValuesReadoutStatistics;
		}

		/// <summary>
		/// Activates the device with up to three attempts. On success it warns when the battery
		/// level is below 20, clears the BUP/SEMI stack and returns true. After three failures it
		/// disconnects and tells the user, then reconnects until Connect succeeds and tries
		/// activation again. It returns false on cancel, on termination or when the user declines
		/// (a route prompt, the route reconnect flag, or the connection dialog off route).
		/// </summary>
		public bool EnsureActive()
		{
			DataManager.Instance.AlrenoRFCommunicator.InactivityTimeout = (KeepSIRTOn ? 0 : _SIRTInactivityTimeout);
			while (true)
			{
				for (int i = 0; i < 3; i++)
				{
					try
					{
						protocol.Active = true;
						if (protocol.GetSIRTBatteryLevel() < 20)
						{
							UIUtils.InfoBox(rsSIRTBatteryGoesDown);
						}
						protocol.ClearBUPSEMIStack();
						return true;
					}
					catch
					{
					}
					if (com.TestTerminate())
					{
						return false;
					}
				}
				try
				{
					Disconnect();
				}
				catch
				{
				}
				if (ReadingManager.InRouteReadout)
				{
					if (UIUtils.OKCancelBox(rsSIRTProbablyOff, DialogResult.OK) != DialogResult.OK)
					{
						break;
					}
				}
				else
				{
					UIUtils.ErrorBox(rsSIRTProbablyOff);
				}
				_ReconnectCancelled = false;
				bool flag;
				string log;
				do
				{
					if (com.TestTerminate())
					{
						return false;
					}
					if (ReadingManager.InRouteReadout)
					{
						if (_ReconnectCancelled)
						{
							return false;
						}
					}
					else if (!DiConnectionOptionsAlrenoRF.ExecuteForReconnect())
					{
						return false;
					}
					// Log is saved and restored around Connect so that reconnecting does not
					// replace it.
					log = Log;
					flag = Connect();
					Log = log;
				}
				while (!flag);
			}
			return false;
		}

		/// <summary>
		/// Adds the fixed-date command when stored values are configured and uses the result's own
		/// per-meter key. PAMSent is set only after the protocol call returns, and the protocol's
		/// boolean is passed back.
		/// </summary>
		private bool RequestSEMI(ReadingResultAlrenoRF aReadingResult)
		{
			AlrenoRFRemoteCommand[] array = null;
			if (_StoredValues)
			{
				array = new AlrenoRFRemoteCommand[1] { new AlrenoRFRemoteCommandRequestFixedDateReading(0, 1, AlrenoRFLogContent.ActualValue) };
			}
			bool result = protocol.RequestSEMI((uint)aReadingResult.Address, array, Authorization.None, aReadingResult.EncryptionKey, SIRTP81_1.BUPorSEMI, false);
			aReadingResult.Status |= AlrenoRFReadoutStatus.PAMSent;
			return result;
		}

		/// <summary>
		/// Decrypt-failed BUPs are ignored. The raw data is replaced only when none is stored or
		/// the stored data is itself a BUP, so a SEMI already held is not overwritten. The meter
		/// becomes Alive, and in fast mode also Done.
		/// </summary>
		private void UpdateResultBUP(ReadingResultAlrenoRF aTargetReading, ReadingResultAlrenoRF aSourceReading)
		{
			if (aSourceReading._DecryptFailed)
			{
				return;
			}
			aTargetReading._TimeStamp = aSourceReading._TimeStamp;
			aTargetReading._Index = aSourceReading._Index;
			aTargetReading._BUPSeq = aSourceReading._BUPSeq;
			aTargetReading.Events = aSourceReading.Events;
			aTargetReading.IsValid = true;
			if (aTargetReading._RawData == null || SIRTTelegram.IsBUP(aTargetReading._RawData))
			{
				aTargetReading._RawData = aSourceReading._RawData;
			}
			aTargetReading._Status |= AlrenoRFReadoutStatus.Alive;
			if (_FastMode)
			{
				aTargetReading._Status |= AlrenoRFReadoutStatus.Done;
			}
		}

		/// <summary>
		/// Copies the full SEMI content and marks the meter Alive, SEMIReceived and Done in one
		/// step; decrypt-failed SEMIs are ignored.
		/// </summary>
		private void UpdateResultSEMI(ReadingResultAlrenoRF aTargetReading, ReadingResultAlrenoRF aSourceReading)
		{
			if (aSourceReading._DecryptFailed)
			{
				return;
			}
			aTargetReading._RawData = aSourceReading._RawData;
			aTargetReading._Index = aSourceReading._Index;
			aTargetReading._PAMStatus = aSourceReading._PAMStatus;
			aTargetReading._BackwardIndex = aSourceReading._BackwardIndex;
			aTargetReading.Type = aSourceReading.Type;
			aTargetReading.Events = aSourceReading.Events;
			aTargetReading.MeterID = aSourceReading.MeterID;
			aTargetReading.FabNo = aSourceReading.FabNo;
			aTargetReading._PulseUnit = aSourceReading._PulseUnit;
			aTargetReading._PulseWeight = aSourceReading._PulseWeight;
			aTargetReading._TimeStamp = aSourceReading._TimeStamp;
			aTargetReading.IsValid = true;
			aTargetReading._Status |= AlrenoRFReadoutStatus.Alive | AlrenoRFReadoutStatus.SEMIReceived | AlrenoRFReadoutStatus.Done;
		}

		/// <summary>
		/// Route readouts use the per-address list, which returns null for unlisted modules.
		/// Off-route uses the single configured key, or an empty array when none is set.
		/// </summary>
		internal byte[] GetEncryptionKey(SIRTTelegramFromAir aTelegram)
		{
			if (!_OffRouteReadout)
			{
				return GetEncryptionKey((AlrenoRFAddress)aTelegram.Address);
			}
			if (_EncryptionKey != null)
			{
				return _EncryptionKey;
			}
			return new byte[0];
		}

		internal byte[] GetEncryptionKey(AlrenoRFAddress aAddress)
		{
			for (int i = 0; i < _EncKeyList.Count; i++)
			{
				EnckKeyListItem enckKeyListItem = _EncKeyList[i];
				if ((uint)enckKeyListItem.Address == (uint)aAddress)
				{
					return enckKeyListItem.EncKey;
				}
			}
			return null;
		}

		private ReadingResultAlrenoRF GetReadingResult(AlrenoRFAddress aAddress)
		{
			foreach (ReadingResultAlrenoRF rdt in rdts)
			{
				if ((uint)rdt.Address == (uint)aAddress)
				{
					return rdt;
				}
			}
			return null;
		}

		/// <summary>
		/// Treats a drop in Index, or a rise of more than 10000, as encrypted data. Example: 100 to
		/// 10200 is a rise of 10100, true; 100 to 150 is false; 100 to 50 is true.
		/// </summary>
		private bool IsModuleEncrypted(uint aPreviousIndex, uint aCurrentIndex)
		{
			if (aCurrentIndex >= aPreviousIndex)
			{
				return aCurrentIndex - aPreviousIndex > 10000;
			}
			return true;
		}

		internal void LogDepthChanged()
		{
			if (com != null && com is AlrenoRFCommunicator)
			{
				((AlrenoRFCommunicator)com).LogDepth = (SIRTLogDepth)ReadingManager.LogDepth;
			}
		}

		private void ShowProtocolAction(string aMessage)
		{
			FoProgress.ProtocolAction = aMessage;
		}

		/// <summary>
		/// The message is always logged, but it reaches the progress header only off route, during
		/// stored-values reads, or for the route meter currently being read, so background
		/// telegrams do not hide the current meter.
		/// </summary>
		protected void ShowProtocolActionWithAddress(AlrenoRFAddress aAddress, string aMessage)
		{
			aMessage = aAddress.ToString() + " " + aMessage;
			if (_OffRouteReadout || _StoredValuesReadout || (_CurrentRouteReading != null && (uint)aAddress == (uint)_CurrentRouteReading.Address))
			{
				FoProgress.ProtocolAction = aMessage;
			}
			LogWrite(aMessage);
		}

		/// <summary>
		/// A null key clears all result rows; otherwise the row with that key is set.
		/// </summary>
		private void UpdateActionState(string aKey, string aMessage)
		{
			if (aKey == null)
			{
				FoProgress.ClearResult();
			}
			else
			{
				FoProgress.SetResult(aKey, aMessage);
			}
		}

		protected override short getChannelID()
		{
			return 7;
		}

		/// <summary>
		/// Returns 0 when the config has no Type; a non-numeric Type makes short.Parse throw.
		/// </summary>
		public override short GetMeterTypeFromConfig(string configStr)
		{
			string text = new ConfigStr(configStr)["Type"];
			if (text == null)
			{
				return 0;
			}
			return short.Parse(text);
		}

		protected override SelmeVia.Protocols.Protocol getProtocol()
		{
			return DataManager.Instance.ProtocolAlrenoRF;
		}

		protected override Communicator GetCommunicator()
		{
			return DataManager.Instance.AlrenoRFCommunicator;
		}

		/// <summary>
		/// Applies the communicator settings after the base setup. The open-channel timeout is 3000
		/// ms for the "Bluetooth" interface and 1000 ms for any other.
		/// </summary>
		protected override void setup()
		{
			base.setup();
			LogDepthChanged();
			_SIRTInactivityTimeout = (int)ReadingManager.rdtConfig.GetValue(DataManager.rdtAlrenoRF, DataManager.rdtAlrenoRFautoOffTimeout, typeof(int), 5);
			AlrenoRFCommunicator alrenoRFCommunicator = DataManager.Instance.AlrenoRFCommunicator;
			alrenoRFCommunicator.COMNumber = (int)ReadingManager.rdtConfig.GetValue(DataManager.rdtAlrenoRF, DataManager.rdtAlrenoRFComNumber, typeof(int), 1);
			alrenoRFCommunicator.ExternalAntenna = (int)ReadingManager.rdtConfig.GetValue(DataManager.rdtAlrenoRF, DataManager.rdtAlrenoRFuseExternalAntena, typeof(int), 0) != 0;
			alrenoRFCommunicator.SIRTInterface = (SIRTInterface)(string)ReadingManager.rdtConfig.GetValue(DataManager.rdtAlrenoRF, DataManager.rdtAlrenoRFSIRTInterface, typeof(string), "Bluetooth");
			alrenoRFCommunicator.OpenChannelTimeout = (((string)alrenoRFCommunicator.SIRTInterface == "Bluetooth") ? 3000 : 1000);
			ShowProtocolAction(Resources.ReadingManagerAlrenoRF_ConnectingSIRT);
		}

		/// <summary>
		/// Loads the antenna state lazily, and only when it is Changed asks whether to keep the
		/// active antenna. Yes opens the connection dialog; "don't show again" writes 1 to config,
		/// saves it and sets the state to Unchanged. The owning form is re-enabled after the
		/// dialog.
		/// </summary>
		private void CheckAntennaSettingChange()
		{
			if (_ExtAntennaState == ExtAntennaState.None)
			{
				_ExtAntennaState = (ExtAntennaState)ReadingManager.rdtConfig.GetValue(DataManager.rdtAlrenoRF, DataManager.rdtAlrenoRFAntenaChanged, typeof(int), 1);
			}
			if (_ExtAntennaState != ExtAntennaState.Changed)
			{
				return;
			}
			bool dontNextTime = false;
			bool flag = (int)ReadingManager.rdtConfig.GetValue(DataManager.rdtAlrenoRF, DataManager.rdtAlrenoRFuseExternalAntena, typeof(int), 0) != 0;
			string text = (flag ? rsExternalIsActive : rsInternalIsActive) + ".\r\n" + rsDoYouWantChangeThisSetting;
			Form form = null;
			form = (FoProgress.Visible ? FoProgress.Instance : UIUtils.CurrentForm);
			DialogResult dialogResult = MessageBoxWithCheck.Show(form, text, rsAlrenoRFAntenna, MessageBoxButtons.YesNo, rsDoNotShowNextTime, ref dontNextTime);
			if (form != null)
			{
				form.Enabled = true;
			}
			Application.DoEvents();
			if (dialogResult == DialogResult.Yes)
			{
				UpdateConnectionConfig(ReadingManager.InRouteReadout);
			}
			if (dontNextTime)
			{
				_ExtAntennaState = ExtAntennaState.Unchanged;
				ReadingManager.rdtConfig.SetValue(DataManager.rdtAlrenoRF, DataManager.rdtAlrenoRFAntenaChanged, 1);
				ReadingManager.rdtConfig.Save();
			}
		}

		/// <summary>
		/// Keeps retrying the channel while in a route readout and the user confirms. Declining
		/// sets _ReconnectCancelled, which stops EnsureActive. Off route a failure is shown once,
		/// and success returns false if the run was terminated meanwhile.
		/// </summary>
		protected override bool DoConnect()
		{
			_ReconnectCancelled = false;
			string message;
			while (true)
			{
				try
				{
					com.Connect();
					return !terminated;
				}
				catch (Exception ex)
				{
					message = rsOpenChannelFailed + ":\r\n" + ex.Message + "\r\n" + rsCheckSIRTOn;
				}
				if (!ReadingManager.InRouteReadout)
				{
					break;
				}
				if (!terminated && UIUtils.OKCancelBox(message, DialogResult.OK) == DialogResult.OK)
				{
					continue;
				}
				_ReconnectCancelled = true;
				return false;
			}
			if (!terminated)
			{
				UIUtils.ErrorBox(message);
			}
			return false;
		}

		protected override void BeforeDisconnect()
		{
			ShowProtocolAction(Resources.ReadingManagerAlrenoRF_DeactivatingSIRT);
			Application.DoEvents();
		}

		/// <summary>
		/// Off-route settings. Fast mode is always off, and the address is loaded only in single
		/// mode, with uint.MaxValue when it is missing. LAT example: 60 seconds gives 62000 ms, or
		/// 63000 with stored values. An empty key string means null, so no key is used.
		/// </summary>
		protected override void loadChannelOffRouteConfig()
		{
			base.loadChannelOffRouteConfig();
			_FastMode = false;
			_AllMeters = (bool)ReadingManager.rdtConfig.GetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtAlrenoRF, DataManager.rdtAlrenoRFRdtMode, typeof(bool), true);
			_DontStopSIRT = (bool)ReadingManager.rdtConfig.GetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtAlrenoRF, DataManager.rdtAlrenoRFDontStopSIRT, typeof(bool), false);
			_StoredValues = (bool)ReadingManager.rdtConfig.GetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtAlrenoRF, DataManager.rdtAlrenoRFStoredValues, typeof(bool), false);
			_WakeUpMeter = (bool)ReadingManager.rdtConfig.GetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtAlrenoRF, DataManager.rdtAlrenoRFWakeUp, typeof(bool), false);
			_BUPTimeout = (int)ReadingManager.rdtConfig.GetValue(DataManager.rdtAlrenoRF, DataManager.rdtAlrenoRFexpBUPInterval, typeof(int), 15) * 1000;
			_LATTimeout = ((int)ReadingManager.rdtConfig.GetValue(DataManager.rdtAlrenoRF, DataManager.rdtAlrenoRFexpLATInterval, typeof(int), 60) + (_StoredValues ? 3 : 2)) * 1000;
			route = (string)ReadingManager.rdtConfig.GetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtAlrenoRF, DataManager.rdtRouteName, typeof(string), ReadingManager.rsDefaultRoute);
			point = (string)ReadingManager.rdtConfig.GetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtAlrenoRF, DataManager.rdtPointName, typeof(string), ReadingManager.rsDefaultPoint);
			string text = (string)ReadingManager.rdtConfig.GetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtAlrenoRF, DataManager.rdtAlrenoRFEncryptionKey, typeof(string));
			if (!_AllMeters)
			{
				string text2 = (string)ReadingManager.rdtConfig.GetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtAlrenoRF, DataManager.rdtAlrenoRFAddress, typeof(string));
				if (text2 == null)
				{
					_Address = (AlrenoRFAddress)uint.MaxValue;
				}
				else
				{
					_Address = AlrenoRFAddress.Parse(text2);
				}
			}
			if (string.IsNullOrEmpty(text))
			{
				_EncryptionKey = null;
			}
			else
			{
				_EncryptionKey = HexString.ToByteArray(text);
			}
		}

		/// <summary>
		/// Route settings: fast mode defaults to on. The LAT rule matches the off-route rule, and
		/// the route section supplies only the fast-mode and stored-values flags.
		/// </summary>
		protected override void loadChannelRouteConfig()
		{
			base.loadChannelRouteConfig();
			_FastMode = (bool)ReadingManager.rdtConfig.GetValue(DataManager.rdtRoute + "\\" + DataManager.rdtAlrenoRF, DataManager.rdtAlrenoRFFastMode, typeof(bool), true);
			_StoredValues = (bool)ReadingManager.rdtConfig.GetValue(DataManager.rdtRoute + "\\" + DataManager.rdtAlrenoRF, DataManager.rdtAlrenoRFStoredValues, typeof(bool), false);
			_BUPTimeout = (int)ReadingManager.rdtConfig.GetValue(DataManager.rdtAlrenoRF, DataManager.rdtAlrenoRFexpBUPInterval, typeof(int), 15) * 1000;
			_LATTimeout = ((int)ReadingManager.rdtConfig.GetValue(DataManager.rdtAlrenoRF, DataManager.rdtAlrenoRFexpLATInterval, typeof(int), 60) + (_StoredValues ? 3 : 2)) * 1000;
		}

		/// <summary>
		/// Writes the configured auto-PAM timeout (default 3) to the general BUP/PAM control
		/// register. A failure is only logged and initialisation still succeeds.
		/// </summary>
		protected override bool initCom()
		{
			try
			{
				object value = ReadingManager.rdtConfig.GetValue(DataManager.rdtAlrenoRF, DataManager.rdtAlrenoRFAutoPAMTimeout, typeof(int), 3);
				if (value != null)
				{
					protocol.WriteToCtrlRegister(SIRTCtrlAddress.GeneralBUPandPAM, (byte)(int)value);
				}
			}
			catch (Exception ex)
			{
				LogWrite(ex.Message);
			}
			return true;
		}

		protected override void storeLastRoute()
		{
			ReadingManager.rdtConfig.SetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtAlrenoRF, DataManager.rdtRouteName, route);
			ReadingManager.rdtConfig.SetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtAlrenoRF, DataManager.rdtPointName, point);
			ReadingManager.rdtConfig.Save();
		}

		/// <summary>
		/// Before reading, the options dialog appears if configured. It is also forced in single
		/// mode when neither a selected config nor a stored address exists. Otherwise the base
		/// handling runs. After reading, the selected config is ignored.
		/// </summary>
		public override bool UpdateOffRouteConfig(bool beforeReading, string selectedConfig)
		{
			bool flag = true;
			if (beforeReading)
			{
				flag = (bool)ReadingManager.rdtConfig.GetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtAlrenoRF, DataManager.rdtAlrenoRFShowOptionDialog, typeof(bool), true);
				if (!flag)
				{
					bool flag2 = (bool)ReadingManager.rdtConfig.GetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtAlrenoRF, DataManager.rdtAlrenoRFRdtMode, typeof(bool), false);
					if (!flag2 && selectedConfig == null && (string)ReadingManager.rdtConfig.GetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtAlrenoRF, DataManager.rdtAlrenoRFAddress, typeof(string), "") == "")
					{
						flag = true;
					}
				}
			}
			else
			{
				selectedConfig = null;
			}
			bool flag3;
			if (flag)
			{
				flag3 = DiOffrouteReadOptionsAlrenoRF.Execute(selectedConfig);
			}
			else
			{
				flag3 = base.UpdateOffRouteConfig(beforeReading, selectedConfig);
			}
			if (!flag3)
			{
				return false;
			}
			return flag3;
		}

		public override void UpdateRouteConfig()
		{
			DiRouteReadOptionsAlrenoRF.Execute();
		}

		/// <summary>
		/// After the dialog, the antenna flag and the antenna state are reloaded from config so the
		/// next CheckAntennaSettingChange sees the new values.
		/// </summary>
		public override bool UpdateConnectionConfig(bool aOffRoute)
		{
			ClearTerminated();
			bool result = DiConnectionOptionsAlrenoRF.Execute(aOffRoute);
			dataManager.AlrenoRFCommunicator.ExternalAntenna = (int)ReadingManager.rdtConfig.GetValue(DataManager.rdtAlrenoRF, DataManager.rdtAlrenoRFuseExternalAntena, typeof(int), 0) != 0;
			_ExtAntennaState = (ExtAntennaState)ReadingManager.rdtConfig.GetValue(DataManager.rdtAlrenoRF, DataManager.rdtAlrenoRFAntenaChanged, typeof(int), 1);
			return result;
		}

		/// <summary>
		/// Starts each off-route read with an empty result list; exceptions end up in an error box
		/// and are not rethrown.
		/// </summary>
		protected override void getOffRoute()
		{
			rdts.Clear();
			try
			{
				if (_AllMeters)
				{
					ReadOffRouteAllMeters();
				}
				else
				{
					ReadOffRouteOneMeter();
				}
			}
			catch (Exception ex)
			{
				UIUtils.ErrorBox(ex.Message);
			}
		}

		public override ReadingResult CreateReadingResult()
		{
			return new ReadingResultAlrenoRF();
		}

		/// <summary>
		/// Sets off-route mode and the meter's key so that telegrams received while the
		/// configuration dialog runs decrypt with that key. The config string is rewritten only
		/// when the dialog returns true.
		/// </summary>
		public override bool ConfigMeter(ref string configstr)
		{
			CheckAntennaSettingChange();
			_OffRouteReadout = true;
			ConfigStr configStr = new ConfigStr(configstr);
			string text = configStr["EncKey"];
			if (string.IsNullOrEmpty(text))
			{
				_EncryptionKey = null;
			}
			else
			{
				_EncryptionKey = HexString.ToByteArray(text);
			}
			bool result = DiConfigAlrenoRF.Execute(configStr);
			if (result)
			{
				configstr = configStr.ToString();
			}
			return result;
		}

		/// <summary>
		/// Same key and mode preparation as ConfigMeter, for an RSSI check.
		/// </summary>
		public void PrepareRSSILevelCheck(string aEncryptionKey)
		{
			CheckAntennaSettingChange();
			_OffRouteReadout = true;
			if (string.IsNullOrEmpty(aEncryptionKey))
			{
				_EncryptionKey = null;
			}
			else
			{
				_EncryptionKey = HexString.ToByteArray(aEncryptionKey);
			}
		}

		protected override bool getNewMeterConfig(ReadingResult rdt)
		{
			return true;
		}

		/// <summary>
		/// Walks meter sites until none is returned, keeping rows of channel 7 that have a config
		/// and, in all-meter mode, are not yet read. Rows whose ID is in aRowIDList become results.
		/// In all-meter mode every kept row also adds its key, so out-of-order telegrams from
		/// unselected meters can still be decrypted; single readout adds only the selected ones.
		/// </summary>
		protected override void SetupMeterList(int[] aRowIDList)
		{
			rdts.Clear();
			_EncKeyList.Clear();
			int num = 0;
			SelmeVia.SimpleRow simpleRow;
			while (true)
			{
				simpleRow = ReadingManager.GetMeterSite(num);
				if (simpleRow == null)
				{
					break;
				}
				if ((short)simpleRow[5] != 7)
				{
					num++;
					continue;
				}
				if (!ReadingManager.routeSingleReadout && RdtStatus.IsRead(simpleRow[27]))
				{
					num++;
					continue;
				}
				byte[] array = null;
				ConfigStr configStr = null;
				string text = (string)simpleRow[FoRouteTable.cnMTRCNF];
				if (string.IsNullOrEmpty(text))
				{
					num++;
					continue;
				}
				configStr = new ConfigStr(text);
				AlrenoRFAddress alrenoRFAddress = AlrenoRFAddress.Parse(configStr["SRFAdd"]);
				string text2 = configStr["EncKey"];
				if (string.IsNullOrEmpty(text2))
				{
					array = new byte[0];
				}
				else
				{
					array = HexString.ToByteArray(text2);
				}
				bool flag = Array.IndexOf(aRowIDList, (int)simpleRow[0]) >= 0;
				if (flag)
				{
					ReadingResultAlrenoRF readingResultAlrenoRF = new ReadingResultAlrenoRF();
					readingResultAlrenoRF.MeterSite = simpleRow;
					readingResultAlrenoRF.Record[0] = simpleRow[0];
					readingResultAlrenoRF.ConfigStr = configStr;
					readingResultAlrenoRF.Address = alrenoRFAddress;
					readingResultAlrenoRF.EncryptionKey = array;
					rdts.Add(readingResultAlrenoRF);
				}
				if (!ReadingManager.routeSingleReadout || flag)
				{
					_EncKeyList.Add(new EnckKeyListItem(alrenoRFAddress, array));
				}
				num++;
			}
		}

		/// <summary>
		/// Single readout filters on the meter's SRFAdd; an all-meter run uses uint.MaxValue as the
		/// any-address value.
		/// </summary>
		protected override void setupRouteReading(int id, ReadingResult rdt, string configStr, string aMeterID, string aFabNo)
		{
			_MeterCurrentlyRead = id;
			ConfigStr configStr2 = new ConfigStr(configStr);
			if (ReadingManager.routeSingleReadout)
			{
				_Address = AlrenoRFAddress.Parse(configStr2["SRFAdd"]);
			}
			else
			{
				_Address = (AlrenoRFAddress)uint.MaxValue;
			}
			FoProgress.MeterTalkState = MeterTalk.Unknown;
		}

		/// <summary>
		/// Builds "name = value" pairs, with localized labels for Type, SRFAdd and EncKey and raw
		/// names for the rest, and cuts off the final ", ". Type is shown through MeterType.GetName
		/// and must be numeric.
		/// </summary>
		public override string GetConfigDescription(string configStr)
		{
			string text = "";
			if (configStr != null && configStr != "")
			{
				ConfigStr configStr2 = new ConfigStr(configStr);
				string[] names = new string[configStr2.Names.Count];
				((System.Collections.ICollection)configStr2.Names).CopyTo(names, 0);
				foreach (string text2 in names)
				{
					switch (text2)
					{
					case "Type":
						text = text + ReadingResultScout.rsModuleType + " = " + MeterType.GetName(short.Parse(configStr2["Type"])) + ", ";
						continue;
					case "SRFAdd":
						text = text + rsAddress + " = " + configStr2["SRFAdd"] + ", ";
						continue;
					case "EncKey":
						text = text + rsEncryptionKey + " = " + configStr2["EncKey"] + ", ";
						continue;
					}
					text = text + text2 + " = " + configStr2[text2] + ", ";
				}
				if (text != "")
				{
					text = text.Substring(0, text.Length - 2);
				}
			}
			return text;
		}

		protected override bool SingleReadoutResult()
		{
			return false;
		}

		/// <summary>
		/// Both addresses must parse and be equal as uint; any parse failure or a missing SRFAdd
		/// gives false.
		/// </summary>
		public override bool IsThatConfig(ConfigStr aConfisStr, string aMeterAddress, object aDetail)
		{
			if (!AlrenoRFAddress.TryParse(aMeterAddress, out var result))
			{
				return false;
			}
			string text = aConfisStr["SRFAdd"];
			if (text == null)
			{
				return false;
			}
			if (!AlrenoRFAddress.TryParse(text, out var result2))
			{
				return false;
			}
			return (uint)result2 == (uint)result;
		}

		/// <summary>
		/// Returns each address in rdts order once and then null; getRoute resets the cursor.
		/// </summary>
		protected override string GetNextReadMeterAddress()
		{
			if (_ResultIndex >= rdts.Count)
			{
				return null;
			}
			return ((ReadingResultAlrenoRF)rdts[_ResultIndex++]).Address.ToString();
		}

		/// <summary>
		/// The address must be present in rdts, as one from GetNextReadMeterAddress is; otherwise
		/// the lookup yields null and CopyTo throws.
		/// </summary>
		protected override void FillResult(string aMeterAddress, ReadingResult aResult)
		{
			AlrenoRFAddress aAddress = AlrenoRFAddress.Parse(aMeterAddress);
			ReadingResultAlrenoRF readingResult = GetReadingResult(aAddress);
			readingResult.CopyTo((ReadingResultAlrenoRF)aResult);
		}
	}
}
