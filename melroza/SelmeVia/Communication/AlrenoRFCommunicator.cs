/*
 * Drives a SIRT radio device over a COM port to receive water-meter telegrams and to send write
 * commands. openChannel first checks that the port can be opened, then opens the SIRT and starts a
 * background thread that polls the device's record stack. That thread passes each telegram to
 * OnDataReceived and tracks an activity state. closeChannel deactivates the device, stops the
 * thread and closes the SIRT. Device calls made here take a lock on the SIRT object, which both
 * the caller's thread and the listening thread use. The SIRT's MethodCall and MethodReturn events
 * are turned into progress messages filtered by LogDepth and LogBUPAddress, with some call
 * messages held back until the matching return shows they pass the filter.
 */
using System;
using System.Text;
using System.Resources;
using System.IO.Ports;
using System.Threading;
using SelmeVia;
using SelmeVia.Protocols.AlrenoRF;

namespace SelmeVia.Communication {
	///<summary>Class implementing the Read-only protocol for communication with Alreno&copy; HC SPI water meters.</summary>
	public class AlrenoRFCommunicator: AsynchronousCommunicator {

		///<summary>Name of the parameter specifying the COM port number to be used.</summary>
		public const string pnComNumber= "ComNumber";

		///<summary>Name of the of the parameter specifying the SIRT interface type.</summary>
		public const string pnSIRTInterface= "SIRTInterface";

		/// <summary>
		/// Looks up the localized texts returned by the rs* properties below; each property reads
		/// the resource again on every access.
		/// </summary>
		private static ResourceManager rm= new ResourceManagerEx("SelmeVia.Communication.AlrenoRFCommunicator");

		/// <summary>
		/// Indexed in step with SIRT.AuthorizationKey[0..3] in GetPinDescr, so the key at index i
		/// is shown with the name at index i.
		/// </summary>
		private static string[] _PinDescrs= {"0", "Level1PIN", "Level2PIN", "Level3PIN"};

		private Thread _ListenThread;
		/// <summary>
		/// Loop flag for ListenProc: set true just before the thread starts and false in
		/// closeChannel, which then waits for the thread to end.
		/// </summary>
		private bool _Listen;
		private bool _ExternalAntenna;
		private AlrenoRFAddress _LogBUPAddress;
		private SIRTLogDepth _LogDepth;
		/// <summary>
		/// Written by the listening thread inside lock(_SIRT); the SIRTActivity property reads it
		/// under the same lock.
		/// </summary>
		protected SIRTActivity _SIRTActivity;
		private SIRT _SIRT;
		/// <summary>
		/// Tick count after which the listening loop yields once with Sleep(0) while telegrams keep
		/// arriving.
		/// </summary>
		private int _SleepTimeout;
		/// <summary>
		/// These three fields carry state from SIRT_MethodCall to SIRT_MethodReturn for the same
		/// SIRT call; the call handler resets them unless LogDepth is NoDetails.
		/// </summary>
		private SIRTGetRecRequest _SIRT_Get_RECRequest;
		private string _SIRT_Get_RECMessage;
		private string _SIRT_DecryptMessage;

		/// <summary>
		/// Silence period for the activity states in ListenProc; CheckComPort retries for a third
		/// of it, 5000 ms.
		/// </summary>
		private const int coActivityCheckTimeout= 15000;	//15sec

		internal static string rsAddress{ get{ return rm.GetString("Address"); }}
		internal static string rsListening{ get{ return rm.GetString("Listening"); }}
		private static string rsOpeningSIRT{ get{ return rm.GetString("OpeningSIRT"); }}
		private static string rsClosingSIRT{ get{ return rm.GetString("ClosingSIRT"); }}
		private static string rsActivatingSIRT{ get{ return rm.GetString("ActivatingSIRT"); }}
		private static string rsDeactivatingSIRT{ get{ return rm.GetString("DeactivatingSIRT"); }}
		private static string rsTelegramReadFailed{ get{ return rm.GetString("TelegramReadFailed"); }}
		private static string rsBUPStackClearFailed{ get{ return rm.GetString("BUPStackClearFailed"); }}
		private static string rsCall{ get{ return rm.GetString("Call"); }}
		private static string rsReturn{ get{ return rm.GetString("Return"); }}
		private static string rsPort{ get{ return rm.GetString("Port"); }}
		private static string rsCTRL_00{ get{ return rm.GetString("CTRL_00"); }}
		private static string rsModule1{ get{ return rm.GetString("Module1"); }}
		private static string rsModule2{ get{ return rm.GetString("Module2"); }}
		private static string rsRequest{ get{ return rm.GetString("Request"); }}
		private static string rsCommand{ get{ return rm.GetString("Command"); }}
		private static string rsVersion{ get{ return rm.GetString("Version"); }}
		private static string rsTimeoutVal{ get{ return rm.GetString("Timeout"); }}
		private static string rsAuthLevel{ get{ return rm.GetString("AuthLevel"); }}
		private static string rsKey{ get{ return rm.GetString("Key"); }}
		private static string rsPIN{ get{ return rm.GetString("PIN"); }}

		///<summary>COM port for communication. Value must start with "COM", eg. <tt>COMPort= "COM3"</tt>.</summary>
		public string COMPort {
			// Builds the name from the stored byte, so a port number of 3 gives "COM3".
			get	{ return "COM" + _SIRT.COMPort.ToString(); }
			set	{
					// The prefix check ignores case, so "com3" is accepted. The rest is parsed as
					// a byte, so "COM3" stores 3, while "COMX" or "COM300" throw from byte.Parse.
					// ConnectionParams keeps only the number text.
					if ( !value.StartsWith("COM", StringComparison.InvariantCultureIgnoreCase) )
						throw new Exception("Invalid COM port specified");
					string comNumber= value.Substring(3);
					_SIRT.COMPort= byte.Parse(comNumber);
					ConnectionParams[pnComNumber]= comNumber;
				}
		}

		///<summary>COM port for communication. Eg. <tt>COMNumber= 3</tt> corresponds to "COM3" port.</summary>
		public int COMNumber {
			get	{ return _SIRT.COMPort; }
			set	{
					// The int is cast to byte, so only 0–255 keeps its value.
					_SIRT.COMPort= (byte)value;
					ConnectionParams[pnComNumber]= value.ToString();
				}
		}

		///<summary>Interface type</summary>
		public SIRTInterface SIRTInterface {
			// A zero Interface bit in the channel flags is reported as USB, any other value as
			// Bluetooth.
			get	{ return (SIRTInterface)((_SIRT.Channel & SIRTCtrl00Operating.Interface)== 0 ? "USB" : "Bluetooth"); }
			set	{
					// Any name other than "USB" or "Bluetooth" selects the USB channel, but
					// ConnectionParams still records the name as given.
					switch( (string)value ) {
						case "USB":			_SIRT.Channel= SIRTCtrl00Operating.USB; break;
						case "Bluetooth":	_SIRT.Channel= SIRTCtrl00Operating.Bluetooth; break;
						default:			_SIRT.Channel= SIRTCtrl00Operating.USB; break;
					}
					ConnectionParams[pnSIRTInterface]= (string)value;
				}
		}

		///<summary>Open interface RX/TX Timeout.</summary>
		public int OpenChannelTimeout {
			get { return _SIRT.InterfaceTimeout; }
			set { _SIRT.InterfaceTimeout= value; }
		}

		///<summary>Inactivity timeout.</summary>
		public int InactivityTimeout {
			get { return _SIRT.InactivityTimeout; }
			// Stored as a byte, so only 0–255 keeps its value.
			set { _SIRT.InactivityTimeout= (byte)value; }
		}

		///<summary>If <tt>true</tt>, external antenna is used.</summary>
		public bool ExternalAntenna {
			get { return _ExternalAntenna; }
			set { _ExternalAntenna= value; }
		}

		///<summary>Default encryption key. Must be 16 bytes long</summary>
		public byte[] DefaultEncryptionKey {
			get { return _SIRT.DefaultEncryptionKey; }
			set { _SIRT.DefaultEncryptionKey= value; }
		}

		///<summary>Only BUP with this address will be logged (if log address filtering is requested).</summary>
		public AlrenoRFAddress LogBUPAddress {
			get { return _LogBUPAddress; }
			set { _LogBUPAddress= value; }
		}

		///<summary>Specifies what will be logged.</summary>
		public SIRTLogDepth LogDepth {
			get { return _LogDepth; }
			set { _LogDepth= value; }
		}

		///<summary>Sets SIRT active state.</summary>
		public bool SIRTActive{
			get { return _SIRT.State == SIRTState.Active; }
			set {
					if ( value ) {
						try {
							string message= rsActivatingSIRT + "...";
							ShowProgress(message);
							showState(message);
							System.Windows.Forms.Application.DoEvents();
							// Both radio modules default to send and receive. With an external
							// antenna, module 1 is switched off and module 2 gets the external
							// antenna flag added.
							SIRTCtrl02RadioMode
								module1Mode= SIRTCtrl02RadioMode.BarracudaRxTx,
								module2Mode= SIRTCtrl02RadioMode.BarracudaRxTx;
							if ( _ExternalAntenna ) {
								module1Mode= SIRTCtrl02RadioMode.RadioOff;
								module2Mode= SIRTCtrl02RadioMode.BarracudaRxTx | SIRTCtrl02RadioMode.ExternalAntenna;
							}
							_SIRT.Module1= module1Mode;
							_SIRT.Module2= module2Mode;
							// Locked because the listening thread may be calling GetRecord on the
							// same SIRT at this moment.
							lock(_SIRT)
								_SIRT.Activate();
							message= rsListening + "...";
							ShowProgress(message);
							showState(message);
						} catch(Exception e) {
							// If activation fails after the device became active, it is
							// deactivated again. Errors from that step are swallowed so the
							// original exception is the one rethrown.
							try {
								if ( _SIRT.State == SIRTState.Active )
									lock(_SIRT)
										_SIRT.Deactivate();
							} catch { }
							throw e;
						}
					} else if ( _SIRT.State == SIRTState.Active ) {
						string message= rsDeactivatingSIRT + "...";
						ShowProgress(message);
						showState(message);
						lock(_SIRT)
							_SIRT.Deactivate();
					}
				}
		}

		///<summary>Reports SIRT activity state.</summary>
		public SIRTActivity SIRTActivity{
			get {
					SIRTActivity state;
					lock(_SIRT)
						state= _SIRTActivity;
					return state;
			}
		}

		///<summary>Direct access to the included <see cref="SIRT"/> class</summary>
		public SIRT SIRT { get { return _SIRT; } }

		///<summary>Creates a new instance of the <see cref="AlrenoRFCommunicator"/> class with default initial parameter values.</summary>
		public AlrenoRFCommunicator() : base() {
			// One SIRT per communicator; the two event handlers are attached once here and turn
			// every SIRT call into log output.
			_SIRT= new SIRT();
			SIRT.MethodCall+= new SIRTMethodCallEventHandler(SIRT_MethodCall);
			SIRT.MethodReturn+= new SIRTMethodreturnEventHandler(SIRT_MethodReturn);
		}

		///<summary>Returns prameters info suitable for use in e.g. <see cref="_PrgResources.taComm_PortOpened"/> message.</summary>
		protected override string getParamsInfo() {
			// Gives text such as "COM3, USB".
			return COMPort + ", " + (string)SIRTInterface;
		}

		///<summary>Opens communication channel</summary>
		protected override void openChannel() {
			try {
				// Keeps any earlier listening loop from running while the device is being
				// reopened.
				_Listen= false;
				System.Windows.Forms.Application.DoEvents();
				string message= rsOpeningSIRT + "...";
				ShowProgress(message);
				showState(message);
				
				// Probes the port before SIRT.Open, retrying for up to 5 seconds while the port is
				// busy.
				CheckComPort();

				System.Windows.Forms.Application.DoEvents();
				lock(_SIRT)
					_SIRT.Open();
				// _Listen must be true before the thread starts, or ListenProc would exit at once.
				// The activity state starts as Active so the 15-second countdown begins from here.
				_Listen= true;
				_ListenThread= new Thread(new ThreadStart(ListenProc));
				_ListenThread.Start();
				_SIRTActivity= SelmeVia.Communication.SIRTActivity.Active;

				System.Windows.Forms.Application.DoEvents();
			} catch(Exception e) {
				// On any failure a partly opened SIRT is closed again and the original exception
				// is rethrown.
				try {
					if ( _SIRT.State != SIRTState.Closed ) {
						showState(rsClosingSIRT + "...");
						_SIRT.Close();
					}
				} catch { }
				throw e;
			}
		}

		///<summary>Tries to open the SerialPort for a while.</summary>
		private void CheckComPort() {
			// Opens and closes the port repeatedly with no pause between tries until one attempt
			// works or 15000/3 = 5000 ms have passed.
			SerialPort cp= new SerialPort( COMPort );
			int stopTichCount= Environment.TickCount + coActivityCheckTimeout/3;
			while(true) {
				try {
					cp.Open();
					cp.Close();
					cp.Dispose();
					break;
				} catch(Exception ex) {
					// Only after the deadline is the last open error passed to the caller; earlier
					// errors just trigger another try.
					if (Environment.TickCount>stopTichCount) {
						cp.Dispose();
						throw ex;
					}
				}
			}

		}

		///<summary>Closes communication channel.</summary>
		protected override void closeChannel() {
			// Deactivates through the property first, which does nothing if the device is not
			// active. Then the loop is stopped, the thread gets up to 1 second to finish, and only
			// then is the SIRT closed under the lock.
			SIRTActive= false;
			string message= rsClosingSIRT + "...";
			ShowProgress(message);
			showState(message);

			System.Windows.Forms.Application.DoEvents();
			_Listen= false;
			if ( _ListenThread != null ) _ListenThread.Join(1000);
			System.Windows.Forms.Application.DoEvents();
			lock(_SIRT)
				_SIRT.Close();
		}

		///<summary>Returns whether this instance is connected to the external device.</summary>
		protected override bool getConnected() {
			// An Open or Active SIRT counts as connected; any other state counts as disconnected.
			return (_SIRT.State == SIRTState.Active || _SIRT.State == SIRTState.Open);
		}

		///<summary>Method running in separate thread which listens for incomming telegrams from the SIRT and asynchronously notifies all delegates</summary>
		private void ListenProc() {
			SIRTTelegram telegram= null;
			int tickCount= Environment.TickCount;
			// Both deadlines start 15 seconds after the thread begins, so with no traffic the
			// state moves from Active to Inactive and then to Off after about 15 seconds.
			int activeStampCheckTimeout= tickCount + coActivityCheckTimeout;
			int inactiveStampCheckTimeout= activeStampCheckTimeout;
			_SleepTimeout= tickCount + 1000; //1sec
			bool stackWasEmpty= false;
			//Clear SIRT stack
			try {
				// Empties the device's record stack so records buffered before this session are
				// not delivered. A failure is only reported, and polling starts anyway.
				lock(_SIRT)
					_SIRT.GetRecord( SIRTGetRecRequest.ClearStack, null );
			} catch(Exception e) {
				ShowProgress( rsBUPStackClearFailed + ": " + e.Message );
			}
			while(_Listen) {
				try {
					lock(_SIRT) {
						// The lock covers both the read and the activity update, so a reader of
						// SIRTActivity never sees a state from half an update.
						telegram= _SIRT.GetRecord(SIRTGetRecRequest.OldestEntry, null);
						if ( telegram != null ) {
							//Log data
							if ( _LogDepth >= SIRTLogDepth.AllReceivedData || (_LogDepth >= SIRTLogDepth.BUP && (_LogBUPAddress==AlrenoRFAddress.None || _LogBUPAddress==(AlrenoRFAddress)telegram.Address)) ) {
								bytesToDisplay.Clear();
								bytesToDisplay.Add(telegram.Data);
								displayBytes(ByteFlowDirection.Input, true);
							}
						}
						tickCount= Environment.TickCount;
						// Worked example: a BUP telegram at t=10000 sets the active deadline to
						// 25000. If nothing arrives, then at t=25001 Active becomes Inactive, and
						// because the inactive deadline (15000) has already passed, the second
						// check in the same pass turns it into Off.
						if( telegram==null ) {
							if ( tickCount > activeStampCheckTimeout && _SIRTActivity==SelmeVia.Communication.SIRTActivity.Active )
								_SIRTActivity= SelmeVia.Communication.SIRTActivity.Inactive;
							if ( tickCount > inactiveStampCheckTimeout && _SIRTActivity==SelmeVia.Communication.SIRTActivity.Inactive )
								_SIRTActivity= SelmeVia.Communication.SIRTActivity.Off;
						} else if(telegram is SIRTTelegramBUP ) {
							_SIRTActivity= SelmeVia.Communication.SIRTActivity.Active;
							activeStampCheckTimeout= tickCount + coActivityCheckTimeout;
						} else {
							// A non-BUP telegram never lowers Active. Otherwise it sets Inactive
							// and moves the inactive deadline 15 seconds ahead.
							if ( _SIRTActivity != SelmeVia.Communication.SIRTActivity.Active )
								_SIRTActivity= SelmeVia.Communication.SIRTActivity.Inactive;
							inactiveStampCheckTimeout= tickCount + coActivityCheckTimeout;
						}
					}
					//Telegram received -> Notify
					if ( telegram != null ) {
						// Subscribers are notified outside the lock, so slow handlers do not block
						// other SIRT calls.
						OnDataReceived(telegram);
						// Under steady traffic the loop yields with Sleep(0) at most about once
						// per second.
						if ( tickCount > _SleepTimeout ) {
							Thread.Sleep(0);
							_SleepTimeout= tickCount + 1000; //1sec
						}
						stackWasEmpty= false;
					} else if ( _Listen ) {
						//REC stack is empty - nothing received
						if ( !stackWasEmpty ) {
							if ( _LogDepth>=SIRTLogDepth.AllREC ) ShowProgress("BUP/SEMI stack is empty");
							stackWasEmpty= true;
						}
						//Sleep before next try
						Thread.Sleep(100);
						// Restarts the yield deadline after a 100 ms idle sleep, since that sleep
						// already gave up the processor.
						_SleepTimeout= tickCount + 1000; //1sec
					}
				} catch(Exception e) {
					// A read error is reported and the loop carries on; nothing stops it except
					// _Listen becoming false.
					ShowProgress( rsTelegramReadFailed + ": " + e.Message );
				}

			}
		}


		///<summary>Writes data to SIRT</summary>
		public override void SendData(object aData) {
			// aData must be a SIRTTelegramWriteToPAM, or the cast throws. The write always uses
			// the default authorization and a null key argument.
			SIRTTelegramWriteToPAM telegram= (SIRTTelegramWriteToPAM)aData;
			lock(_SIRT)
				_SIRT.WritePAM(telegram.Address, (SIRTP81_1)telegram.Param1, (SIRTP81_2)telegram.Param2, telegram.RemoteCommand, Authorization.Default, null);
		}


		///<summary>Handles and logs method call</summary>
		private void SIRT_MethodCall(object aSender, SIRTMethodCallEventArgs aEventArgs) {
			//Detailed logging not required at all
			if ( _LogDepth == SIRTLogDepth.NoDetails ) return;

			string friendlyMessage;
			byte[] telegram= null;
			// Reset on every logged call so a return handler never picks up a message left from an
			// earlier call.
			_SIRT_Get_RECRequest= SIRTGetRecRequest.OldestEntry;
			_SIRT_Get_RECMessage= null;
			_SIRT_DecryptMessage= null;
			//Handle individual calls
			friendlyMessage= aEventArgs.Method + ' ' + rsCall + "  ";
			// The positions in Arguments differ for each method and must match the argument order
			// the SIRT passes for that call.
			switch(aEventArgs.Method) {
				case "SIRT_Open":
					friendlyMessage+=
						rsPort + ": COM" + aEventArgs.Arguments[0].ToString() + ", " +
						rsCTRL_00 + ": " + ((byte)(SIRTCtrl00Operating)aEventArgs.Arguments[1]).ToString("X2") +
						" - " + ((SIRTCtrl00Operating)aEventArgs.Arguments[1]).ToString() + ", " +
						rsTimeoutVal + ": " + aEventArgs.Arguments[2].ToString();
					break;
				case "SIRT_Activate_SIRT":
					friendlyMessage+=
						rsModule1 + ": " + ((byte)(SIRTCtrl02RadioMode)(byte)aEventArgs.Arguments[0]).ToString("X2") +
						" - " + ((SIRTCtrl02RadioMode)(byte)aEventArgs.Arguments[0]).ToString() + ", " +
						rsModule2 + ": " + ((byte)(SIRTCtrl02RadioMode)(byte)aEventArgs.Arguments[1]).ToString("X2") +
						" - " + ((SIRTCtrl02RadioMode)(byte)aEventArgs.Arguments[1]).ToString() + ", " +
						rsTimeoutVal + ": " + aEventArgs.Arguments[2].ToString();
					break;
				// Building the Get_REC message is skipped for ordinary oldest-entry polling unless
				// detailed or address-filtered logging is on. The message is only stored here; the
				// return handler prints it once the result passes the filter.
				case "SIRT_Get_REC":
					_SIRT_Get_RECRequest= (SIRTGetRecRequest)aEventArgs.Arguments[0];
					if (_SIRT_Get_RECRequest != SIRTGetRecRequest.OldestEntry 
						|| _LogDepth >= SIRTLogDepth.AllReceivedData 
						||(_LogDepth >= SIRTLogDepth.BUP && _LogBUPAddress!= 0))
						_SIRT_Get_RECMessage= friendlyMessage + rsRequest + ":  " + ((byte)_SIRT_Get_RECRequest).ToString("X2") +
							" - " + _SIRT_Get_RECRequest.ToString();
					return;
				// Rebuilds the WriteToPAM telegram from the command so its bytes can be shown as
				// output after the message.
				case "SIRT_Write_PAM":
					{
						SIRTP81_1 p1;
						p1= (SIRTP81_1)aEventArgs.Arguments[0];
						SIRTP81_2 p2;
						p2= (SIRTP81_2)aEventArgs.Arguments[1];
						AlrenoRFAddress address;
						address= (AlrenoRFAddress)(uint)aEventArgs.Arguments[2];
						SIRTWritePAMCmd command;
						command= (SIRTWritePAMCmd)aEventArgs.Arguments[3];
						friendlyMessage+=
							rsAddress + ": " + (address).ToString() +
							", P81-1: " + ((byte)p1).ToString("X2") + " - " + p1.ToString() +
							", P81-2: " + ((byte)p2).ToString("X2") + " - " + p2.ToString() +
							", " + rsAuthLevel + ": " + ((byte)aEventArgs.Arguments[4]).ToString() +
							", " + rsPIN + ": " + ((GetPinDescr((UInt32)aEventArgs.Arguments[5]))) +
							", " + rsKey + ": " + ((GetKeyDescr((byte[])aEventArgs.Arguments[6])));
						SIRTTelegramWriteToPAM telegramForPAM= new SIRTTelegramWriteToPAM(p1, (uint)address, (byte[])command.CMD, command.Length);
						telegram= telegramForPAM.Data;
					}
					break;
				case "SIRT_Read_PAMreg":
					{
						SIRTP82_1 p1;
						p1= (SIRTP82_1)aEventArgs.Arguments[0];
						SIRTP82_2 p2;
						p2= (SIRTP82_2)aEventArgs.Arguments[1];
						AlrenoRFAddress address;
						address= (AlrenoRFAddress)(uint)aEventArgs.Arguments[2];
						friendlyMessage+=
							rsAddress + ": " + (address).ToString() +
							", P82-1: " + ((byte)p1).ToString("X2") + " - " + p1.ToString() +
							", P82-2: " + ((byte)p2).ToString("X2") + " - " + p2.ToString();
					}
					break;
				case "SIRT_SendTransparent":
					{
						SIRTTransparentCmd cmd;
						cmd= (SIRTTransparentCmd)aEventArgs.Arguments[0];
						// Drops the leading CTRL byte before parsing; a command with LengthCMD 10
						// gives 9 bytes copied from index 1.
						telegram= new byte[ cmd.LengthCMD-1 ]; //For displaying reasons, remove CTRL byte
						Array.Copy( cmd.CMD, 1, telegram, 0, telegram.Length );
						SIRTTelegram t;
						t= SIRTTelegram.Create(telegram);
						SIRTCommand c;
						c= t.Command;
						string address;
						// PAM write and read commands show a radio meter address; other commands
						// use the control-address text.
						if((byte)c == (byte)SIRTCommands.WRITE_TO_PAM ||(byte)c == (byte)SIRTCommands.READ_FROM_PAMREG)
							address= ((AlrenoRFAddress)t.Address).ToString();
						else
							address= SIRTCtrlAddress.ToString(t.Address);

						friendlyMessage+=
							"" + ' ' + rsCommand + ": " + ((byte)c).ToString("X2") +
							" - " +c.ToString() +
							' '+rsAddress+": "+address;
					}
					break;
				case "SIRT_Decrypt":
					// Records of other addresses are dropped when a filter address is set.
					// Otherwise the message is stored for SIRT_MethodReturn to print.
					if( (_LogDepth >= SIRTLogDepth.AllReceivedData) || (_LogDepth >= SIRTLogDepth.BUP && _LogBUPAddress!= 0) ) {
						if( _LogBUPAddress!= AlrenoRFAddress.None) { //filter on BUP address
							telegram= (byte[])aEventArgs.Arguments[0];
							AlrenoRFAddress address= ((AlrenoRFAddress)SIRTTelegram.GetAddress(telegram));
							if(address!=_LogBUPAddress)
								return; //Address do not match BUP address => BUP is not to be logged
						}
						// Only a description of the key is logged, never its bytes.
						_SIRT_DecryptMessage= friendlyMessage + rsKey + ": " + (aEventArgs.Arguments[1] is byte[] ? GetKeyDescr((byte[])aEventArgs.Arguments[1]) : (aEventArgs.Arguments[1] == null ? "NULL" : "NOT NULL"));
					}
					return;
				default:
					break;
			}
			//Display info
			ShowProgress(friendlyMessage);
			// The bytes built for write and transparent calls are dumped as output after the text
			// line.
			if ( telegram != null ) {
				bytesToDisplay.Clear();
				bytesToDisplay.Add(telegram);
				displayBytes(ByteFlowDirection.Output, true);
			}
		}

		///<summary>Returns friendly name for PIN constant</summary>
		private string GetPinDescr(uint aPIN) {
			// Compares against the four authorization keys in order; a PIN matching none of them
			// is shown as "Unknown".
			for (int i= 0; i < 4; i++ ) {
				if ( aPIN == SIRT.AuthorizationKey[i] ) return _PinDescrs[i];
			}
			return "Unknown";
		}

		///<summary>Returns friendly name for the key</summary>
		private string GetKeyDescr(byte[] aKey) {
			// Returns "NULL" for no key, "Invalid" unless the key has 16 bytes, "Default" when
			// every byte equals the default key, and otherwise "NOT NULL".
			if ( aKey == null ) return "NULL";
			if ( aKey.Length != 16 )  return "Invalid";
			for (int i= 0; i < 16; i++) {
				if (aKey[i] != SIRT.DefaultEncryptionKey[i]) return "NOT NULL";
			}
			return "Default";
		}

		///<summary>Handles and logs method return</summary>
		private void SIRT_MethodReturn(object aSender, SIRTMethodReturnEventArgs aEventArgs) {
			//Detailed logging not required at all
			if ( _LogDepth == SIRTLogDepth.NoDetails )
				return;
			byte[] telegram= null;
			string friendlyMessage;
			SIRTError errorCode;
			errorCode= aEventArgs.ErrorCode;
			friendlyMessage= aEventArgs.Method + ' ' + rsReturn + ": "; 
			// The DLL version call returns a string, so its result is shown in place of an error
			// code.
			if (aEventArgs.Method=="SIRT_GetDLLVersion")
				friendlyMessage+= (string)(aEventArgs.Result);
			else {
				// Codes with bit 0x8000 set are shown as four hex digits, for example 0x8001 as
				// "8001"; other codes are shown in decimal.
				if ( ((int)errorCode & 0x8000) != 0 ) friendlyMessage+= ((int)errorCode).ToString("X4");
				else friendlyMessage+= ((int)errorCode).ToString();
				friendlyMessage+= " - " + errorCode.ToString();
			}

			//Handle individual results
			switch(aEventArgs.Method) {
				case "SIRT_Get_Version":
					{
						SIRTVersion sirtVersion;
						sirtVersion= (SIRTVersion)aEventArgs.Result;
						friendlyMessage+=
							", P12: " + sirtVersion.P12.ToString("X2") + " - " + SIRTP12.ToString(sirtVersion.P12) +
							", " + rsVersion + ": " + sirtVersion.ToString();
					}
					break;
				case "SIRT_Open":
					friendlyMessage+=
						", P12: " + ((byte)aEventArgs.Result).ToString("X2") +
						" - " + SIRTP12.ToString((byte)aEventArgs.Result);
					break;
				case "SIRT_Close":
					friendlyMessage+=
						", P12: " + ((byte)aEventArgs.Result).ToString("X2") +
						" - " + SIRTP12.ToString((byte)aEventArgs.Result);
					break;
				case "SIRT_Activate_SIRT":
					{
						SIRTResActivate resultActivate;
						resultActivate= (SIRTResActivate)aEventArgs.Result;
						friendlyMessage+=
							", P12_02: " + resultActivate.P12_02.ToString("X2") + " - " + SIRTP12.ToString(resultActivate.P12_02) +
							", P12_07: " + resultActivate.P12_07.ToString("X2") + " - " + SIRTP12.ToString(resultActivate.P12_07);
					}
					break;
				case "SIRT_Deactivate_SIRT":
					friendlyMessage+=
						", P12: " + ((byte)aEventArgs.Result).ToString("X2") +
						" - " + SIRTP12.ToString((byte)aEventArgs.Result);
					break;
				case "SIRT_Write_PAM":
					friendlyMessage+=
						", P12: " + ((byte)aEventArgs.Result).ToString("X2") +
						" - " + SIRTP12.ToString((byte)aEventArgs.Result);
					break;
				// Below BUP depth nothing is logged. Without AllReceivedData, timeouts are also
				// skipped, since the empty-stack message already covers them.
				case "SIRT_Get_REC":
					{
						if ( _LogDepth < SIRTLogDepth.BUP ) return;
						if ( _LogDepth  < SIRTLogDepth.AllReceivedData && errorCode == SIRTError.TimeoutExpired ) return; //If we have no OCC log, do not log cause timeout expired
						SIRTResREC sirtResREC;
						sirtResREC= (SIRTResREC)aEventArgs.Result;
						// When polling with a filter address set, a record from a different
						// address suppresses both the stored call message and this return message.
						if ( _LogDepth >= SIRTLogDepth.BUP && _SIRT_Get_RECRequest == SIRTGetRecRequest.OldestEntry && _LogBUPAddress != AlrenoRFAddress.None ) {
							AlrenoRFAddress address;
							address= (AlrenoRFAddress)SIRTTelegram.GetAddress(sirtResREC.ResponseBuffer);
							if ( _LogBUPAddress != address ) return; //Address do not match BUP address => BUP is not to be logged
						}
						if ( _SIRT_Get_RECMessage != null ) ShowProgress(_SIRT_Get_RECMessage);
						friendlyMessage+=
							", P12: " + ((byte)sirtResREC.P12).ToString("X2") +
							" - " + SIRTP12.ToString((byte)sirtResREC.P12);
					}
					break;
				case "SIRT_Read_PAMreg":
					{
						SIRTResREC sirtResREC;
						sirtResREC= (SIRTResREC)aEventArgs.Result;
						friendlyMessage+=
							", P12: " + ((byte)sirtResREC.P12).ToString("X2") +
							" - " + SIRTP12.ToString((byte)sirtResREC.P12);
						break;
					}
				case "SIRT_SendTransparent":
					{
						SIRTTransparentCmd cmd;
						cmd= (SIRTTransparentCmd)aEventArgs.Result;
						// With no acknowledgement bytes nothing is dumped. Otherwise byte 1 of the
						// response holds the P12 status.
						if ( cmd.LengthACK <= 0 ) break;
						telegram= new byte[ cmd.LengthACK ];
						Array.Copy( cmd.ResponseBuffer, 0, telegram, 0, telegram.Length );
						friendlyMessage+=
							", P12: " + telegram[1].ToString("X2") +
							" - " + SIRTP12.ToString(telegram[1]);
					}
					break;
				case "SIRT_Decrypt":
					// The decrypt message is printed only if the application-wide ReadingManager
					// log depth is not None and the call handler stored a message. Otherwise
					// nothing is printed for this return.
					if ( melroza.ReadingManager.LogDepth != (int)melroza.ReadingManager.LogDepthEnum.None && _SIRT_DecryptMessage != null )
						ShowProgress(_SIRT_DecryptMessage);
					else return;
					break;
				default:
					break;
			}
			//Display info
			ShowProgress(friendlyMessage);
			// Response bytes are dumped as input, unlike the output dump in SIRT_MethodCall.
			if ( telegram != null ) {
				bytesToDisplay.Clear();
				bytesToDisplay.Add(telegram);
				displayBytes(ByteFlowDirection.Input, true);
			}
		}

		///<summary>Shows the communicator state.</summary>
		public void ShowComunicatorStatus(string aMessage)
		{
			// Lets outside code show a status text through the protected showState.
			showState(aMessage);
		}

	}
}
