using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Resources;

namespace SelmeVia
{
	public class HwidLicenseInfo
	{
		const int offsetMark0						= 0;
		const int offsetMark1						= 1;
		const int offsetMark2						= 2;
		const int offsetVersion						= 3;
		const int offset72HourLicense				= 7;
		const int offsetOwnerCheckSum				= 12;
		const int offset72HourDateLO				= 13;
		const int offset72HourDateHI				= 14;
		const int offsetCheckSum					= 15;

		const byte currentVersion = 1;

		const byte bit72HourLicense = 8;

		public const string coProduct				= "Product";
		public const string coHardwareID			= "HardwareID";
		public const string coHardwareIDOldVersion	= "HardwareIDOldVersion";
		public const string coLicenseKey			= "LicenseKey";
		public const string coLicenseOwner			= "LicenseOwner";
		public const string coAlrenoSerialNumber	= "AlrenoSerialNumber";
		public const string coContactName			= "ContactName";
		public const string coStreet				= "Street";
		public const string coZIP					= "ZIP";
		public const string coCity					= "City";
		public const string coCountry				= "Country";
		public const string coPhone					= "Phone";
		public const string coEMail					= "E-mail";
		public const string coContactInfo			= "ContactInfo";


		protected const string coLicensePref72		= "72";
		protected const string coLicensePrefWild	= "WD";
		
		private static System.Resources.ResourceManager rm = new ResourceManagerEx("SelmeVia.HwidLicenseInfo");
		
		private static string rsLicenseFileDamaged
		{
			get { return rm.GetString("LicenseFileDamaged"); }
		}

		internal string _HardwareID = null;
		protected string _HardwareIDOldVersion = null;
		protected string _HardwareIDofCurrentPC = null;
		internal string _HardwareFingerPrint = null;

		internal string _LicenseOwner = null;
		protected string _AlrenoSerialNumber = null;
		internal string _ContactName = null;
		internal string _Street = null;
		internal string _ZIP = null;
		internal string _City = null;
		internal string _Country = null;
		internal string _Phone = null;
		internal string _EMail = null;
		internal string _ContactInfo = null;

		// 100.pa - additional info for 72 hour licenses
		protected byte[] _Value = new byte[16];
		internal bool _WildLicense = false;
		
		const string coCalleRexSerialNumber	= "CalleRexSerialNumber";
		public string HardwareID			
		{
			get 
			{
				if(_HardwareID == null)
				{
					_HardwareID = HardwareFingerPrintofCurrentPC;
				}

				return _HardwareID;
			}
			set
			{
				_HardwareID = value;
			}
		}
		public string HardwareIDOldVersion	
		{
			get {return _HardwareIDOldVersion;}
			set {_HardwareIDOldVersion = value;}
		}
		public string HardwareIDofCurrentPC	
		{
			get 
			{
				if(_HardwareIDofCurrentPC == null)
				{
					_HardwareIDofCurrentPC = GetCurrentPCHardwareID();
				}
				return _HardwareIDofCurrentPC;
			}
		}
		public string HardwareFingerPrintofCurrentPC	
		{
			get 
			{
				if(_HardwareFingerPrint == null)
				{
					_HardwareFingerPrint = GetCurrentPCHardwareFingerPrint();
				}
				return _HardwareFingerPrint;
			}
		}
		public int	Version					{get {return _Value[offsetVersion];}}
		public bool	BadVersion				{get {return _Value[offsetVersion] == 0;}}
		public DateTime StartDate72Hours	
		{
			get
			{
				if(Is72HoursLicense)
					return DecodeDate(_Value, offset72HourDateLO);
				return DateTime.MaxValue;
			}
			set
			{
				_Value[offset72HourLicense] |= bit72HourLicense;
				EncodeDate(value, _Value, offset72HourDateLO);
			}
		}
		public DateTime ExpirDate72Hours
		{
			get
			{
				if(Is72HoursLicense)
					return DecodeDate(_Value, offset72HourDateLO).AddDays(3.0);
				return DateTime.MaxValue;
			}
		}
		public string		LicenseOwner		{get {return _LicenseOwner;}		set{_LicenseOwner = value;}}
		public string		AlrenoSerialNumber	{get { return _AlrenoSerialNumber; } set { _AlrenoSerialNumber = value; } }
		public string		ContactName			{get {return _ContactName;}			set{_ContactName = value;}}
		public string		Street				{get {return _Street;}				set{_Street = value;}}
		public string		ZIP					{get {return _ZIP;}					set{_ZIP = value;}}
		public string		City				{get {return _City;}				set{_City = value;}}
		public string		Country				{get {return _Country;}				set{_Country = value;}}
		public string		Phone				{get {return _Phone;}				set{_Phone = value;}}
		public string		EMail				{get {return _EMail;}				set{_EMail = value;}}
		public string		ContactInfo			{get {return _ContactInfo;}			set{_ContactInfo = value;}}

		public bool		Is72HoursLicense	{get {return (_Value[offset72HourLicense] & bit72HourLicense) != 0;}}
		// 100.pa - additional info for 72 hour licenses
		public bool		WildLicense			{get {return _WildLicense;}set {_WildLicense = value;}}

		// 100.p
		virtual protected string ApplicationID	
		{
			get {return "";}
		}
		virtual protected bool UseHDD	
		{
			get {return false;}
		}
		virtual protected bool UseNIC
		{
			get {return false;}
		}
		virtual protected bool UseCPU
		{
			get {return false;}
		}
		virtual protected bool UseBIOS
		{
			get {return false;}
		}
		virtual protected string Prefix
		{
			get {return null;}
		}
		virtual protected string PrefixTrial
		{
			get {return null;}
		}

		// 100.pa - additional info for 72 hour licenses
		virtual protected string Prefix72
		{
			get {return coLicensePref72;}
		}
		virtual protected string PrefixWild
		{
			get {return coLicensePrefWild;}
		}

		virtual protected byte[] AESkey
		{
			get {return null;}
		}

		public void Reset()
		{
			_Value = new byte[16];
			_HardwareID = null;
			_LicenseOwner = null;
			_ContactName = null;
			_Street = null;
			_ZIP = null;
			_City = null;
			_Country = null;
			_ContactInfo = null;
		}

		private byte[] KeyFromHardwareID
		{
			get
			{
				byte[] key = new byte[16];
				if(HardwareID.Length == 19)
				{
					key[ 0] = byte.Parse(HardwareID.Substring( 0, 2), System.Globalization.NumberStyles.HexNumber);
					key[ 2] = byte.Parse(HardwareID.Substring( 2, 2), System.Globalization.NumberStyles.HexNumber);
					key[ 4] = byte.Parse(HardwareID.Substring( 5, 2), System.Globalization.NumberStyles.HexNumber);
					key[ 6] = byte.Parse(HardwareID.Substring( 7, 2), System.Globalization.NumberStyles.HexNumber);
					key[ 8] = byte.Parse(HardwareID.Substring(10, 2), System.Globalization.NumberStyles.HexNumber);
					key[10] = byte.Parse(HardwareID.Substring(12, 2), System.Globalization.NumberStyles.HexNumber);
					key[12] = byte.Parse(HardwareID.Substring(15, 2), System.Globalization.NumberStyles.HexNumber);
					key[14] = byte.Parse(HardwareID.Substring(17, 2), System.Globalization.NumberStyles.HexNumber);
				}
				else
				{
					key[ 0] = byte.Parse(HardwareID.Substring( 0, 2), System.Globalization.NumberStyles.HexNumber);
					key[ 1] = byte.Parse(HardwareID.Substring( 2, 2), System.Globalization.NumberStyles.HexNumber);
					key[ 2] = byte.Parse(HardwareID.Substring( 4, 2), System.Globalization.NumberStyles.HexNumber);
					key[ 3] = byte.Parse(HardwareID.Substring( 6, 2), System.Globalization.NumberStyles.HexNumber);
					key[ 4] = byte.Parse(HardwareID.Substring( 9, 2), System.Globalization.NumberStyles.HexNumber);
					key[ 5] = byte.Parse(HardwareID.Substring(11, 2), System.Globalization.NumberStyles.HexNumber);
					key[ 6] = byte.Parse(HardwareID.Substring(14, 2), System.Globalization.NumberStyles.HexNumber);
					key[ 7] = byte.Parse(HardwareID.Substring(16, 2), System.Globalization.NumberStyles.HexNumber);
					key[ 8] = byte.Parse(HardwareID.Substring(19, 2), System.Globalization.NumberStyles.HexNumber);
					key[ 9] = byte.Parse(HardwareID.Substring(21, 2), System.Globalization.NumberStyles.HexNumber);
					key[10] = byte.Parse(HardwareID.Substring(24, 2), System.Globalization.NumberStyles.HexNumber);
					key[11] = byte.Parse(HardwareID.Substring(26, 2), System.Globalization.NumberStyles.HexNumber);
					key[12] = byte.Parse(HardwareID.Substring(28, 2), System.Globalization.NumberStyles.HexNumber);
					key[13] = byte.Parse(HardwareID.Substring(30, 2), System.Globalization.NumberStyles.HexNumber);
					key[14] = byte.Parse(HardwareID.Substring(32, 2), System.Globalization.NumberStyles.HexNumber);
					key[15] = byte.Parse(HardwareID.Substring(34, 2), System.Globalization.NumberStyles.HexNumber);
				}
				return key;
			}
		}

		public void Load(string aFileName)
		{
			Reset();

			StreamReader SR = new StreamReader(aFileName);
			string Text = SR.ReadToEnd();
			SR.Close();

			bool Ok = false;
			byte[] key = new byte[16];
			string licString = LoadFromString(Text, false);

			if((licString != null) && (licString != ""))
			{
				if((_HardwareID != null) && (_HardwareID != ""))
				{
					key = KeyFromHardwareID;
					Ok = true;
				}
				else
				{
					string LicPrefix = licString.Substring(0, 2);
					if((LicPrefix == Prefix72) || (LicPrefix == PrefixWild))
					{
						byte[] buf = Encoding.UTF8.GetBytes(_LicenseOwner);
						int l  = buf.Length;
						if(l > key.Length)
							l = key.Length;
						Array.Copy(buf, key, l);
						_WildLicense = LicPrefix == PrefixWild;
						Ok = true;
					}
				}
			}

			if(!Ok)
				throw new FormatException(rsLicenseFileDamaged);

			_Value = Base32.Decode(licString.Substring(2));

			AES aes = new AES(AESkey, null);
			_Value = aes.Decrypt(_Value);

			LicViolation violate = Check();
			if((violate == LicViolation.None) && this.BadVersion)
				return;

			aes = new AES(key, null);
			_Value = aes.Decrypt(_Value);

			if(Check() != LicViolation.None)
				throw new Exception(rsLicenseFileDamaged);
		}

		private LicViolation Check()
		{
			byte cs = 0;
			int i;
			for(i = 0; i < offsetCheckSum; i++)
				cs ^= _Value[i];

			if(_Value[offsetCheckSum] != cs)
				return LicViolation.TotalCheckSumInvalid;

			if((_Value[offsetMark0] != 'A') || (_Value[offsetMark1] != 'L') || (_Value[offsetMark2] != 'I'))
				return LicViolation.MarkInvalid;

			cs = 0;
			byte[] buf = Encoding.Unicode.GetBytes(_LicenseOwner);
			for(int j = 0; j < buf.Length; j++)
				cs ^= buf[j];

			if(_Value[offsetOwnerCheckSum] != cs)
				return LicViolation.OwnerCheckSumInvalid;

			return LicViolation.None;
		}

		public void LoadRequest(string aFileName)
		{
			StreamReader SR = new StreamReader(aFileName, System.Text.Encoding.Default);
			string Text = SR.ReadToEnd();
			SR.Close();

			LoadFromString(Text, true);
			if(string.IsNullOrEmpty(_HardwareID) && string.IsNullOrEmpty(_LicenseOwner) && string.IsNullOrEmpty(_ContactName))
				throw new FormatException(rsLicenseFileDamaged);
		}

		protected virtual void SetLicensedFeature(string aName, string aValue)
		{}
		
		private void Load(string[] lines)
		{}

		public string LoadFromString(string aText, bool aRequest)
		{
			string Text = aText;
			string[] valLines;
			string LicenseKey = null;

			valLines = Text.Split('\r','\n');

			foreach(string valLine in valLines)
			{
				if(valLine.Trim() != "")
				{
					string[] Nvp = valLine.Split('=');
					if(Nvp.Length != 2)
						throw new FormatException(rsLicenseFileDamaged);

					string Name = Nvp[0].Trim();
					string Value = Nvp[1].Trim();

					switch(Name)
					{
						case coHardwareID:
							_HardwareID = Value;
							break;

						case coHardwareIDOldVersion:
							_HardwareIDOldVersion = Value;
							break;

						case coLicenseKey:
							LicenseKey = Value;
							break;

						case coLicenseOwner:
							_LicenseOwner = Value;
							break;

						case coAlrenoSerialNumber:case coCalleRexSerialNumber:
							_AlrenoSerialNumber = Value;
							break;

						case coContactName:
							_ContactName = Value;
							break;

						case coStreet:
							_Street = Value;
							break;

						case coZIP:
							_ZIP = Value;
							break;

						case coCity:
							_City = Value;
							break;

						case coCountry:
							_Country = Value;
							break;

						case coPhone:
							_Phone = Value;
							break;

						case coEMail:
							_EMail = Value;
							break;

						case coContactInfo:
							if(_ContactInfo == null)
								_ContactInfo = Value + "\r\n";
							else
								_ContactInfo += Value + "\r\n";
							break;
						default:
							if(aRequest)
								SetLicensedFeature(Name, Value);
							break;
					}
				}
			}
			return LicenseKey;
		}
		
#if LICENCE_KEYMAKING // makes licence keys: out of the build (the program only checks licences)
		public void Save(string aFileName)
		{
			_Value[offsetMark0] = (byte)'A';
			_Value[offsetMark1] = (byte)'L';
			_Value[offsetMark2] = (byte)'I';
			_Value[offsetVersion] = currentVersion;
			
			byte checkSum = 0;
			byte[] buf = Encoding.Unicode.GetBytes(_LicenseOwner);
			for(int j = 0; j < buf.Length; j++)
				checkSum ^= buf[j];
			_Value[offsetOwnerCheckSum] = checkSum;

			checkSum = 0;
			for(int j = 0; j < offsetCheckSum; j++)
				checkSum ^= _Value[j];
			_Value[offsetCheckSum] = checkSum;

			string Prefix;
			byte[] Key = new byte[16];
			// 100.pa - 72 hours license
			if(Is72HoursLicense || _WildLicense)
			{
				byte[] buf2 = Encoding.UTF8.GetBytes(LicenseOwner);
				int l  = buf2.Length;
				if(l > Key.Length)
					l = Key.Length;
				Array.Copy(buf2, Key, l);
				if(_WildLicense)
					Prefix = PrefixWild;
				else
					Prefix = Prefix72;
			}
			else
			{
				Key = KeyFromHardwareID;
				Prefix = this.Prefix;
			}

			AES aes = new AES(Key, null);
			byte[] cValue = aes.Encrypt(_Value);

			aes = new AES(AESkey, null);
			cValue = aes.Encrypt(cValue);

			string LicenseKey = Base32.Encode(cValue);

			string Text = 
				"LicenseKey = " + Prefix + LicenseKey.Substring(0,2) + '-' + LicenseKey.Substring(2,4) + '-' + LicenseKey.Substring(6,4) + '-' + LicenseKey.Substring(10,4)
				+ '-' + LicenseKey.Substring(14,4) + '-' + LicenseKey.Substring(18,4) + '-' + LicenseKey.Substring(22,4)
				+ "\r\nProduct = " + this.ApplicationID
				+ "\r\nLicenseOwner = " + _LicenseOwner + "\r\n";

			if(!string.IsNullOrEmpty(_AlrenoSerialNumber))
				Text += "AlrenoSerialNumber = " + _AlrenoSerialNumber + "\r\n";

			// 100.pa - 72 hours license
			if(!Is72HoursLicense && !_WildLicense)
			{
				Text += "HardwareID = " + _HardwareID + "\r\n";

				if(!string.IsNullOrEmpty(_HardwareIDOldVersion))
					Text += "HardwareIDOldVersion = " + _HardwareIDOldVersion + "\r\n";
			}

			if(!string.IsNullOrEmpty(_ContactName))
				Text += "ContactName = " + _ContactName + "\r\n";
			if(!string.IsNullOrEmpty(_Street))
				Text += "Street = " + _Street + "\r\n";
			if(!string.IsNullOrEmpty(_ZIP))
				Text += "ZIP = " + _ZIP + "\r\n";
			if(!string.IsNullOrEmpty(_City))
				Text += "City = " + _City + "\r\n";
			if(!string.IsNullOrEmpty(_Country))
				Text += "Country = " + _Country + "\r\n";
			if(!string.IsNullOrEmpty(_Phone))
				Text += "Phone = " + _Phone + "\r\n";
			if(!string.IsNullOrEmpty(_EMail))
				Text += "E-mail = " + _EMail + "\r\n";
			if(!string.IsNullOrEmpty(_ContactInfo))
			{
				string[] info = _ContactInfo.Split('\n');

				int c = info.Length;
				while(c > 0 && info[c - 1].Trim() == "")
					c--;

				for(int l = 0; l < c; l++)
					Text += "ContactInfo = " + info[l].Trim() + "\r\n";
			}

			StreamWriter SW = new StreamWriter(aFileName, false, Encoding.Unicode);
			SW.Write(Text);
			SW.Close();
		}

#endif

		private void EncodeDate (DateTime aDate, byte[] aArray, int aOffset)
		{
			aArray[aOffset    ] = (byte)((aDate.Day & 31) | ((aDate.Month & 7) << 5));
			aArray[aOffset + 1] = (byte)((aDate.Year - 2000) | ((aDate.Month >> 3) << 7));
		}

		private DateTime DecodeDate (byte[] aDate, int aOffset)
		{
			if(aDate[aOffset] == 0)
				return DateTime.MinValue;

			int Day   =  aDate[aOffset] & 31;
			int Month = (aDate[aOffset] >> 5) | (((aDate[aOffset + 1] >> 7) & 1) << 3);
			int Year  = (aDate[aOffset + 1] & 127) + 2000;

			return new DateTime(Year, Month, Day);
		}

#if LICENCE_KEYMAKING // makes trial keys: out of the build
		public string EncodeTrialStartDate (DateTime aDate)
		{
			AES aes = new AES(AESkey, KeyFromHardwareID);
			byte[] aValue = BitConverter.GetBytes(aDate.ToOADate());
			byte[] cValue = aes.Encrypt(aValue);

			string sDate = Base32.Encode(cValue);

			return PrefixTrial + sDate.Substring(0,2) + '-' + sDate.Substring(2,4) + '-' + sDate.Substring(6,4) + '-' + sDate.Substring(10,4)
				+ '-' + sDate.Substring(14,4) + '-' + sDate.Substring(18,4) + '-' + sDate.Substring(22,4);
		}

#endif

		public DateTime DecodeTrialStartDate (string aKey)
		{
			byte[] cValue = Base32.Decode(aKey.Substring(2));
			AES aes = new AES(AESkey, KeyFromHardwareID);
			byte[] aValue = aes.Decrypt(cValue);

			return DateTime.FromOADate(BitConverter.ToDouble(aValue, 0));
		}

		public virtual string GetCurrentPCHardwareID()
		{
			return null;
		}

		public virtual string GetCurrentPCHardwareFingerPrint()
		{
			return HardwareFingerPrint.Get(ApplicationID);
		}

		private	enum LicViolation
		{
			None,
			TotalCheckSumInvalid,
			OwnerCheckSumInvalid,
			MarkInvalid
		}
	}
}
