using System;

namespace SelmeVia.Protocols.Flag
{
	/// <summary>
	/// Base Type for specyfigt types of connection speed.
	/// </summary>
	public struct OperBaudRate
	{
		public const int byMeterReply = 0;
		public const int bd300 = 300;
		public const int bd600 = 600;
		public const int bd1200 = 1200;
		public const int bd2400 = 2400;
		public const int bd4800 = 4800;
		public const int bd9600 = 9600;
		public const int bd19200 = 19200;

		private int _Value;

		public static implicit operator int (OperBaudRate aValue)
		{
			return aValue._Value;
		}

		public static implicit operator OperBaudRate(int aValue)
		{
			return new OperBaudRate(aValue);
		}

		private OperBaudRate (int aValue)
		{
			_Value = aValue;
		}

		public char AsChar
		{
			get
			{
				switch (_Value)
				{
					case bd600: return '1';
					case bd1200: return '2';
					case bd2400: return '3';
					case bd4800: return '4';
					case bd9600: return '5';
					case bd19200: return '6';
					default: return '0';
				}
			}
		}
	}

	/// <summary>
	/// Base Class for specific types of flag modes.
	/// </summary>
	public struct FlagMode
	{
		public const char byMeterReply = '\0';
		public const char A = 'A';
		public const char B = 'B';
		public const char C = 'C';

		private char _Value;

		public static implicit operator char (FlagMode aValue)
		{
			return aValue._Value;
		}

		public static implicit operator FlagMode(char aValue)
		{
			return new FlagMode(aValue);
		}

		private FlagMode (char aValue)
		{
			_Value = aValue;
		}
	}

	/// <summary>
	/// Class storing a Meter Identification Message,
	/// according to IEC 62056-21 Ed. 3.
	/// </summary>
	public class FlagIdent
	{
		private string _Manufacturer;
		private char _FlagModeChar;
		private FlagMode _FlagMode;
		private OperBaudRate _OperBaudRate;
		private char _EModeChar;
		private EModeIdentification _EMode;
		private string _MeterType;

		/// <summary>
		/// Manufacturer ID read from the Identification Message.
		/// </summary>
		public string Manufacturer
		{
			get { return _Manufacturer; }
		}

		/// <summary>
		/// Byte value of the FlagModeChar from the Identification
		/// Message.
		/// </summary>
		public char FlagModeChar
		{
			get { return _FlagModeChar; }
		}

		/// <summary>
		/// FlagMode read from the Identification Message.
		/// </summary>
		public FlagMode FlagMode
		{
			get { return _FlagMode; }
		}

		/// <summary>
		/// OperBaudRate read from the Identification Message.
		/// </summary>
		public OperBaudRate OperBaudRate
		{
			get { return _OperBaudRate; }
		}

		/// <summary>
		/// Char value of the EModeCharacter read from the ident.
		/// </summary>
		public char EModeChar
		{
			get { return _EModeChar; }
		}

		/// <summary>
		/// Enumerated EMode as interpreted from the Ident Message.
		/// </summary>
		public EModeIdentification EMode
		{
			get { return _EMode; }
		}

		/// <summary>
		/// Meter Type identification, read from the Identification Message.
		/// </summary>
		public string MeterType
		{
			get { return _MeterType; }
		}

		internal FlagIdent (string aIdent)
		{
			if (aIdent == null || aIdent.Length < 5)
				throw new FlagException(FlagError.WrongDataFormat, ProtocolFlag.rsWrongDataFormat);

			_Manufacturer = aIdent.Substring(1, 3);
			_FlagModeChar = aIdent[4];
			_FlagMode = GetFlagMode(aIdent[4]);
			_OperBaudRate = GetOperBaudRate(aIdent[4]);
			if (aIdent.Length >= 7 && aIdent[5]=='\\')
			{
				_EModeChar = aIdent[6];
				if (_EModeChar >= '0' && _EModeChar <= '9')
					_EMode = (EModeIdentification)(_EModeChar - '0');
				_MeterType = aIdent.Substring(7, aIdent.Length - 7 - 2);
			}
			else
			{
				_MeterType = aIdent.Substring(5, aIdent.Length - 5 - 2);
			}
		}

		/// <summary>
		/// Gets the Flag Access Mode from a Mode Char.
		/// </summary>
		/// <param name="aModeChar">A Mode Char of an Identification Mesasge.</param>
		/// <returns>Flag Mode (as interpreted from the ModeChar)</returns>
		public static FlagMode GetFlagMode (char aModeChar)
		{
			if (aModeChar >= '0' && aModeChar <= '9')
				return (FlagMode)FlagMode.C;
			else if (aModeChar >= 'A' && aModeChar <= 'I')
				return (FlagMode)FlagMode.B;
			else
				return (FlagMode)FlagMode.A;
		}

		/// <summary>
		/// Gets the Operational Baud Rate from a Mode Char.
		/// </summary>
		/// <param name="aModeChar">A Mode Char of an Identification Mesasge.</param>
		/// <returns>Operational Baud Rate (as interpreted from the ModeChar)</returns>
		public static OperBaudRate GetOperBaudRate (char aModeChar)
		{
			if (aModeChar >= '0' && aModeChar <= '6')
				return _OperBaudRates[aModeChar - '0'];
			else if (aModeChar >= 'A' && aModeChar <= 'F')
				return _OperBaudRates[aModeChar - 'A' + 1];
			else
				return OperBaudRate.bd300;
		}

		private static int[] _OperBaudRates = new int[] {
															OperBaudRate.bd300,
															OperBaudRate.bd600,
															OperBaudRate.bd1200,
															OperBaudRate.bd2400,
															OperBaudRate.bd4800,
															OperBaudRate.bd9600,
															OperBaudRate.bd19200 };
	}

	/// <summary>
	/// A class representing a single Flag Counter
	/// retrieved from a Flag meter. Contains register name (OBIS), value, and unit.
	/// </summary>
	public class FlagCounter
	{
		private string _Register;
		private string _Value;
		private string _Unit;

		/// <summary>
		/// Register name.
		/// </summary>
		public string Register
		{
			get { return _Register; }
		}

		/// <summary>
		/// Recorded value.
		/// </summary>
		public string Value
		{
			get { return _Value; }
		}

		/// <summary>
		/// Unit quantified in this counter.
		/// </summary>
		public string Unit
		{
			get { return _Unit; }
		}

		internal FlagCounter (string aData)
		{
			int i = aData.IndexOf('(');
			if (i == -1)
				throw new FlagException(FlagError.DataParsingFailed, ProtocolFlag.rsDataParsingFailed);
			_Register = aData.Substring(0, i);
			int j = -1;
			if (aData.IndexOf('&', i)==-1)
			{
				j = aData.IndexOf('*', i);
				if (j == -1)
					j = aData.IndexOf('#', i);
			}
			if (j==-1)
			{
				_Value = aData.Substring(i + 1);
			}
			else
			{
				_Value = aData.Substring(i + 1, j - i - 1);
				_Unit = aData.Substring(j + 1);
			}
		}
	}

	/// <summary>
	/// A collection of FlagCounter objects retrieved from a meter.
	/// </summary>
	public class FlagCounterCollection : System.Collections.ArrayList
	{
		/// <summary>
		/// Indexer by integer index.
		/// </summary>
		public new FlagCounter this[int aIndex]
		{
			get { return (FlagCounter)base[aIndex]; }
		}

		/// <summary>
		/// Indexer by Counter Register (OBIS).
		/// </summary>
		public FlagCounter this[string aIndex]
		{
			get
			{
				foreach (FlagCounter c in this)
					if (c.Register == aIndex)
						return c;
				return null;
			}
		}

		internal FlagCounterCollection (FlagCounter[] aCounters, int aCount)
		{
			for (int i = 0; i < aCount; i++)
				base.Add(aCounters[i]);
		}
	}

	/// <summary>
	/// Signals a protocol transmission exception.
	/// </summary>
	public class FlagException : Exception
	{
		private FlagError _ErrorCode;

		/// <summary>
		/// Enumerated error code object.
		/// </summary>
		public FlagError ErrorCode
		{
			get { return _ErrorCode; }
		}

		/// <param name="aErrorCode">Error type.</param>
		/// <param name="aMessage">Human-readable description.</param>
		public FlagException (FlagError aErrorCode, string aMessage)
			: base(aMessage)
		{
			_ErrorCode = aErrorCode;
		}
	}
}
