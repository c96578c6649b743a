using System;

namespace SelmeVia.Protocols.AlrenoRF
{
	public class SIRTIDNumber
	{
    /// <summary>
    /// Holds at most eight bytes of the identity block. Each property below reads one fixed
    /// position, so a shorter copy makes the later properties throw when they index past its end.
    /// </summary>
    internal byte[] _Data;
    public int ProductionYear 
    {
      // Reads the byte as two decimal digits by printing it in hex and parsing that text: 0x23
      // prints "23" and yields 23. A byte with a nibble above 9, such as 0x1A, makes int.Parse
      // throw FormatException.
      get {return int.Parse(_Data[0].ToString("X2"));}
    }
    public int ProductionWeek 
    {
      // Same digit-per-nibble reading as the year, so 0x52 gives week 52.
      get {return int.Parse(_Data[1].ToString("X2"));}
    }
    public SIRTDeviceType DeviceType 
    {
      // The raw byte is cast directly, so a value with no named enum member passes through as a
      // plain number.
      get {return (SIRTDeviceType)_Data[2];}
    }
    public SIRTManufacturer Manufacturer 
    {
      get {return (SIRTManufacturer)_Data[3];}
    }
    public int RadioNumber 
    {
      // Combines bytes 4 to 7 big-endian: 00 01 02 03 gives 0x00010203 = 66051. A first byte of
      // 0x80 or more sets the sign bit, so the int comes out negative.
      get {return (_Data[4]<<24) | (_Data[5]<<16) | (_Data[6]<<8) | _Data[7];}
    }

    internal SIRTIDNumber(byte[] aData, int aIndex)
    {
      // Copies up to eight bytes starting at aIndex, and fewer near the end of the buffer. An
      // aIndex past the end gives a negative length, and the array allocation then throws.
      int la = aData.Length-aIndex;
      if (la>8) la = 8;
      _Data = new byte[la];
      Array.Copy(aData, aIndex, _Data, 0, la);
    }
  }

  /// <summary>
  /// Wraps one status byte whose bits mark which module data arrived, CRC failures, overflow,
  /// attention and radio mode. The implicit conversions let telegram properties return it straight
  /// from a byte.
  /// </summary>
  public struct SIRTP11
  {
    /// <summary>
    /// Bits 0 and 1 encode three data sources: neither set means module 1, bit 0 alone means module
    /// 2 only, and bit 1 means both regardless of bit 0.
    /// </summary>
    public const byte Module2DataOnly     =  1;
    public const byte BothModuleData      =  2;
    public const byte Module1WrongCRC     =  4;
    public const byte Module2WrongCRC     =  8;
    public const byte Overflow            =  16;
    public const byte PAMAttention        =  32;
    /// <summary>
    /// Bits 6 and 7 select the radio mode. Bit 7 wins as Barracuda, otherwise bit 6 gives wM-Bus T,
    /// and with neither set the text reports mode S, which has no constant of its own.
    /// </summary>
    public const byte ModeWMBusT          =  64;
    public const byte ModeBarracuda       =  128;

    private byte _Value;

    /// <summary>
    /// Every rs property below does a fresh lookup by key in the SIRTTelegram resource set; none of
    /// them caches the text.
    /// </summary>
    private static ResourceManagerEx rm = new ResourceManagerEx("SelmeVia.Protocols.AlrenoRF.SIRTTelegram");
    public  static string rsModule1Data {get {return rm.GetString("Module1Data");}}
    public  static string rsModule2Data {get {return rm.GetString("Module2Data");}}
    public  static string rsBothModuleData {get {return rm.GetString("BothModuleData");}}
    public  static string rsModule1WrongCRC {get {return rm.GetString("Module1WrongCRC");}}
    public  static string rsModule2WrongCRC {get {return rm.GetString("Module2WrongCRC");}}
    public  static string rsOverflow {get {return rm.GetString("Overflow");}}
    public  static string rsPAMAttention {get {return rm.GetString("PAMAttention");}}
    public  static string rsModeWMBusT {get {return rm.GetString("ModeWMBusT");}}
    public  static string rsModeWMBusS {get {return rm.GetString("ModeWMBusS");}}
    public  static string rsModeBarracuda {get {return rm.GetString("ModeBarracuda");}}

    private SIRTP11(byte aValue)
    {
      _Value = aValue;
    }

    public static implicit operator byte(SIRTP11 aValue)
    {
      return aValue._Value;
    }

    public static implicit operator SIRTP11(byte aValue)
    {
      return new SIRTP11(aValue);
    }

    public override string ToString()
    {
      string ls = "";
      // The data-source branch and the mode branch each always append one entry, so the string is
      // never empty and the final Substring always has a trailing ", " to drop. For example, 0x42
      // gives the both-module text followed by the wM-Bus T text.
      if ((_Value & BothModuleData) != 0) ls += rsBothModuleData+", ";
      else if ((_Value & Module2DataOnly) != 0) ls += rsModule2Data+", ";
      else ls += rsModule1Data+", ";
      if ((_Value & Module1WrongCRC) != 0) ls += rsModule1WrongCRC+", ";
      if ((_Value & Module2WrongCRC) != 0) ls += rsModule2WrongCRC+", ";
      if ((_Value & Overflow) != 0) ls += rsOverflow+", ";
      if ((_Value & PAMAttention) != 0) ls += rsPAMAttention+", ";
      if ((_Value & ModeBarracuda) != 0) ls += rsModeBarracuda+", ";
      else if ((_Value&ModeWMBusT) != 0) ls += rsModeWMBusT+", ";
      else ls += rsModeWMBusS+", ";
      return ls.Substring(0, ls.Length-2);
    }

    public static string ToString(byte aValue)
    {
      return new SIRTP11(aValue).ToString();
    }
  }

  /// <summary>
  /// Adds accessors for the fixed header of a received telegram. The raw bytes live in the
  /// inherited _Data, and the i-constants give the byte offsets.
  /// </summary>
  public class SIRTTelegramFromAir : SIRTTelegram
  {
    public const int iRSSI    =  2;
    public const int iAPC     =  8;
    public const int iCounter =  9;
    public const int iAddress = 10;

    public SIRTP11 Param11 {get {return _Data[1];}}
    /// <summary>
    /// The implicit byte conversion builds the RSSI with no firmware info, so IndBm uses the middle
    /// 70.5 shift. GetRSSI applies the 868 or 433 MHz shift instead.
    /// </summary>
    public AlrenoRFRSSI RSSI {get {return _Data[2];}}
    public byte APC {get {return _Data[8];}}
    /// <summary>
    /// Byte 9 packs two 4-bit counters: 0x5A gives RFSequence 5 from the high nibble and
    /// ApplSequence 10 from the low nibble, each ranging from 0 to 15.
    /// </summary>
    public int RFSequence {get {return (_Data[9]>>4);}}
    public int ApplSequence {get {return (_Data[9]&0x0F);}}
    /// <summary>
    /// SIRT.GetDWord combines the four bytes that start at offset 10.
    /// </summary>
    public uint Address {get {return SIRT.GetDWord(_Data, iAddress);}}

    public SIRTTelegramFromAir(byte aParam, byte[] aData)
      : base(aParam, aData)
    {
    }

    public SIRTTelegramFromAir(byte aParam, byte[] aData, byte[] aEncryptionKey)
      : base(aParam, aData, aEncryptionKey)
    {
    }

    public AlrenoRFRSSI GetRSSI(SIRTFirmwareInfo aFWInfo)
    {
      return new AlrenoRFRSSI(_Data[2], aFWInfo);
    }
  }

  /// <summary>
  /// Names the application code byte. Values outside the six named codes, such as 2, 3 or 10, print
  /// as unknown.
  /// </summary>
  public struct AlrenoRFAppCode
  {
    public const byte BUP              = 0;
    public const byte BUPLATFollows    = 1;
    public const byte RAT              = 4;
    public const byte SEMI             = 8;
    public const byte DataLogger       = 9;
    public const byte Debug            = 11;

    /// <summary>
    /// These names are fixed strings returned as they are rather than looked up in the resource
    /// set.
    /// </summary>
    public const string rsBUP           = "BUP";
    public const string rsBUPLATFollows = "BUPLATFollows";
    public const string rsRAT           = "RAT";
    public const string rsSEMI          = "SEMI";
    public const string rsDataLogger    = "DataLogger";
    public const string rsDebug         = "Debug";

    private byte _Value;

    private AlrenoRFAppCode(byte aValue)
    {
      _Value = aValue;
    }

    public static implicit operator byte(AlrenoRFAppCode aValue)
    {
      return aValue._Value;
    }

    public static implicit operator AlrenoRFAppCode(byte aValue)
    {
      return new AlrenoRFAppCode(aValue);
    }

    public override string ToString()
    {
      switch (_Value)
      {
        case BUP           : return rsBUP;
        case BUPLATFollows : return rsBUPLATFollows;
        case RAT           : return rsRAT;
        case SEMI          : return rsSEMI;
        case DataLogger    : return rsDataLogger;
        case Debug         : return rsDebug;
      }
      // Unnamed codes print in two-digit hex, so 12 gives "Unknown (0C)".
      return "Unknown ("+_Value.ToString("X2")+")";
    }

    public static string ToString(byte aValue)
    {
      return new AlrenoRFAppCode(aValue).ToString();
    }
  }

  /// <summary>
  /// Adds a counter index and an alarm byte after the common header. The SEMI telegram extends this
  /// layout further.
  /// </summary>
  public class SIRTTelegramBUP : SIRTTelegramFromAir
  {
    public const int iIndex = 14;
    public const int iAlarm = 18;

    public uint Index
    {
      // Reads bytes 14 to 17 big-endian into an unsigned value, so a first byte of 0x80 gives
      // 2147483648 or more rather than a negative number.
      get {return (uint)(_Data[iIndex]<<24 | _Data[iIndex+1]<<16 | _Data[iIndex+2]<<8 | _Data[iIndex+3]);}
    }

    /// <summary>
    /// Takes only byte 18; AlrenoRFAlarmFlag decodes its bits.
    /// </summary>
    public AlrenoRFAlarmFlag Alarm {get {return _Data[iAlarm];}}

    public SIRTTelegramBUP(byte aParam, byte[] aData)
      : base(aParam, aData)
    {
    }

    public SIRTTelegramBUP(byte aParam, byte[] aData, byte[] aEncryptionKey)
      : base(aParam, aData, aEncryptionKey)
    {
    }
  }

  /// <summary>
  /// Converts a raw RSSI byte to dBm and to a 0–100 percentage. The offset depends on the firmware
  /// band, and a value built from a bare byte carries SIRTFirmwareInfo.None.
  /// </summary>
  public struct AlrenoRFRSSI
  {
    internal const double coScaledBm = 0.5;
    internal const double coShiftdBm868 = 62;
    internal const double coShiftdBm433 = 79;
    internal const double coShiftdBmUnk = 70.5;
    internal const double coQutientPercentage = 68;

    private byte _Value;
    private SIRTFirmwareInfo _FW;

    /// <summary>
    /// Subtracts the band shift and halves the result. With FW868Mhz a raw 100 gives (100-62)*0.5 =
    /// 19; with the unknown shift the same byte gives 14.75. Bytes below the shift produce negative
    /// values.
    /// </summary>
    public double IndBm 
    {
      get 
      {
        double ld;
        switch (_FW)
        {
          case SIRTFirmwareInfo.FW868Mhz : ld = coShiftdBm868;
            break;
          case SIRTFirmwareInfo.FW433Mhz : ld = coShiftdBm433;
            break;
          default : ld = coShiftdBmUnk;
            break;
        }
        return (_Value-ld)*coScaledBm;
      }
    }

    public double Percentage
    {
      get
      {
        // Treats 68 dBm as full scale: 19 gives 27.94 after rounding to two places. A raw 255 on
        // 868 MHz gives 96.5, which clamps to 100, and any negative dBm clamps to 0.
        double ld = IndBm*100/coQutientPercentage;
        if (ld > 100) ld = 100;
        else if (ld < 0) ld = 0;
        return Math.Round(ld, 2);
      }
    }

    private AlrenoRFRSSI(byte aValue)
    {
      _Value = aValue;
      _FW = SIRTFirmwareInfo.None;
    }

    public AlrenoRFRSSI(byte aValue, SIRTFirmwareInfo aFWInfo)
    {
      _Value = aValue;
      _FW = aFWInfo;
    }

    public static implicit operator byte(AlrenoRFRSSI aValue)
    {
      return aValue._Value;
    }

    public static implicit operator AlrenoRFRSSI(byte aValue)
    {
      return new AlrenoRFRSSI(aValue);
    }

    public override string ToString()
    {
      // Double.ToString uses the current culture, so the decimal separator varies with it.
      return Percentage.ToString()+" %";
    }

    public static string ToString(byte aValue)
    {
      // The static form always uses no firmware info, so it applies the unknown-band shift.
      return new AlrenoRFRSSI(aValue).ToString();
    }
  }

  /// <summary>
  /// Decodes the alarm byte of BUP telegrams and logger entries. Most bits are independent flags,
  /// but the two low bits also form a combined code.
  /// </summary>
  public struct AlrenoRFAlarmFlag 
  {
    public const byte bitNoAlarm            = 0;
    public const byte bitSpecificError      = 1;
    public const byte bitMediumAbsent       = 2;
    /// <summary>
    /// Value 3 is not a bit of its own but bits 0 and 1 together. When bits are read one by one, a
    /// min/max flow alarm therefore looks like specific error plus medium absent.
    /// </summary>
    public const byte bitMinMaxFlow         = 3;
    public const byte bitBrokenPipe         = 4;
    public const byte bitBackflow           = 8;
    /// <summary>
    /// Bit 16 carries two meanings that share one value. Both properties read and write the same
    /// bit, and ToString picks the text by meter type.
    /// </summary>
    public const byte bitMeterologyUnavailable = 16;
    public const byte bitModuleRemoved         = 16;
    public const byte bitMagneticTamper     = 32;
    public const byte bitLeak               = 64;
    public const byte bitLowBattery         = 128;

    private byte _Value;

    private static ResourceManagerEx rm = new ResourceManagerEx("SelmeVia.Protocols.AlrenoRF.SIRTTelegram");
    private static string rsNoAlarm                {get {return rm.GetString("NoAlarm");}}
    private static string rsSpecificError          {get {return rm.GetString("SpecificError");}}
    private static string rsMinMaxFlow             {get {return rm.GetString("MinMaxFlow");}}
    private static string rsMediumAbsent           {get {return rm.GetString("MediumAbsent");}}
    private static string rsBrokenPipe             {get {return rm.GetString("BrokenPipe");}}
    private static string rsBackflow               {get {return rm.GetString("Backflow");}}
    private static string rsMeterologyUnavailable  {get {return rm.GetString("MeterologyUnavailable");}}
    private static string rsModuleRemoved          {get {return rm.GetString("ModuleRemoved");}}
    private static string rsMagneticTamper         {get {return rm.GetString("MagneticTamper");}}
    private static string rsLeak                   {get {return rm.GetString("Leak");}}
    private static string rsLowBattery             {get {return rm.GetString("LowBattery");}}

    public bool NoAlarm   
    {
      // Only an all-zero byte counts as no alarm.
      get {return _Value == bitNoAlarm;}
    }

    public bool SpecificError
    {
      // True only when bit 0 is set and bit 1 is clear, so the combined code 3 does not count as a
      // specific error. Setting false clears bit 0 with the mask 255-1 = 254.
      get {return (_Value & (bitMinMaxFlow|bitSpecificError)) == bitSpecificError;}
      set {_Value = (byte)(value ? (_Value | bitSpecificError) : (_Value & (byte.MaxValue-bitSpecificError)));}
    }

    public bool MediumAbsent
    {
      // Unlike SpecificError this ignores bit 0, so code 3 also reports MediumAbsent as true.
      get {return (_Value & (bitMediumAbsent)) == bitMediumAbsent;}
      set {_Value = (byte)(value ? (_Value | bitMediumAbsent) : (_Value & (byte.MaxValue-bitMediumAbsent)));}
    }

    public bool MinMaxFlow
    {
      get {return (_Value & (bitMinMaxFlow)) == bitMinMaxFlow;}
      // Setting false masks with 255-3 = 252, which clears both low bits and with them
      // SpecificError and MediumAbsent.
      set {_Value = (byte)(value ? (_Value | bitMinMaxFlow) : (_Value & (byte.MaxValue-bitMinMaxFlow)));}
    }

    public bool BrokenPipe
    {
      get {return (_Value & (bitBrokenPipe)) != 0;}
      set {_Value = (byte)(value ? (_Value | bitBrokenPipe) : (_Value & (byte.MaxValue-bitBrokenPipe)));}
    }

    public bool Backflow
    {
      get {return (_Value & (bitBackflow)) != 0;}
      set {_Value = (byte)(value ? (_Value | bitBackflow) : (_Value & (byte.MaxValue-bitBackflow)));}
    }

    public bool MeterologyUnavailable
    {
      get {return (_Value & (bitMeterologyUnavailable)) != 0;}
      set {_Value = (byte)(value ? (_Value | bitMeterologyUnavailable) : (_Value & (byte.MaxValue-bitMeterologyUnavailable)));}
    }

    public bool ModuleRemoved
    {
      get {return (_Value & (bitModuleRemoved)) != 0;}
      set {_Value = (byte)(value ? (_Value | bitModuleRemoved) : (_Value & (byte.MaxValue-bitModuleRemoved)));}
    }

    public bool MagneticTamper
    {
      get {return (_Value & (bitMagneticTamper)) != 0;}
      set {_Value = (byte)(value ? (_Value | bitMagneticTamper) : (_Value & (byte.MaxValue-bitMagneticTamper)));}
    }

    public bool Leak
    {
      get {return (_Value & (bitLeak)) != 0;}
      set {_Value = (byte)(value ? (_Value | bitLeak) : (_Value & (byte.MaxValue-bitLeak)));}
    }

    public bool LowBattery
    {
      get {return (_Value & (bitLowBattery)) != 0;}
      set {_Value = (byte)(value ? (_Value | bitLowBattery) : (_Value & (byte.MaxValue-bitLowBattery)));}
    }

    public static implicit operator byte(AlrenoRFAlarmFlag aValue)
    {
      return aValue._Value;
    }

    public static implicit operator AlrenoRFAlarmFlag(byte aValue)
    {
      return new AlrenoRFAlarmFlag(aValue);
    }

    public static string ToString(byte aValue)
    {
      return ToString(aValue, AlrenoRFMeterType.iPerl, false);
    }

    public static string ToString(byte aValue, AlrenoRFMeterType aMeterType)
    {
      return ToString(aValue, aMeterType, false);
    }

    public static string ToString(byte aValue, bool aReset)
    {
      return ToString(aValue, AlrenoRFMeterType.iPerl, aReset);
    }

    /// <summary>
    /// Every other ToString overload calls this one, defaulting the meter type to iPerl and aReset
    /// to false.
    /// </summary>
    public static string ToString(byte aValue, AlrenoRFMeterType aMeterType, bool aReset)
    {
      if (aValue == AlrenoRFAlarmFlag.bitNoAlarm) return rsNoAlarm;
      string ls = "";
      // With aReset the two low bits are read as one exclusive code: 3 is min/max flow, 1 is
      // specific error and 2 is medium absent. Without it, bits 0 and 1 print separately. For
      // 0x83, aReset gives min/max flow and low battery, while plain reading gives specific error,
      // medium absent and low battery.
      if (aReset)
      {
        if ((aValue & (AlrenoRFAlarmFlag.bitMinMaxFlow | AlrenoRFAlarmFlag.bitSpecificError)) == (AlrenoRFAlarmFlag.bitMinMaxFlow | AlrenoRFAlarmFlag.bitSpecificError)) 
          ls += rsMinMaxFlow+", ";
        else if ((aValue & (AlrenoRFAlarmFlag.bitMinMaxFlow | AlrenoRFAlarmFlag.bitSpecificError)) == (AlrenoRFAlarmFlag.bitSpecificError))
          ls += rsSpecificError+", ";
        else if ((aValue & (AlrenoRFAlarmFlag.bitMediumAbsent)) == (AlrenoRFAlarmFlag.bitMediumAbsent))
          ls += rsMediumAbsent+", ";
      }
      else
      {
        if ((aValue&AlrenoRFAlarmFlag.bitSpecificError) != 0) ls += rsSpecificError+", ";
        if ((aValue&AlrenoRFAlarmFlag.bitMediumAbsent) != 0) ls += rsMediumAbsent+", ";
      }
      if ((aValue&AlrenoRFAlarmFlag.bitBrokenPipe) != 0) ls += rsBrokenPipe+", ";
      if ((aValue&AlrenoRFAlarmFlag.bitBackflow) != 0) ls += rsBackflow+", ";
      // Only the eRegister type words bit 16 as module removed; iPerl and every other type keep
      // the metrology text.
      if ((aValue&AlrenoRFAlarmFlag.bitMeterologyUnavailable) != 0) 
      {
        if (aMeterType == AlrenoRFMeterType.eRegister) ls += rsModuleRemoved+", ";
        else ls += rsMeterologyUnavailable+", ";
      }
      if ((aValue&AlrenoRFAlarmFlag.bitMagneticTamper) != 0) ls += rsMagneticTamper+", ";
      if ((aValue&AlrenoRFAlarmFlag.bitLeak) != 0) ls += rsLeak+", ";
      if ((aValue&AlrenoRFAlarmFlag.bitLowBattery) != 0) ls += rsLowBattery+", ";
      // Drops the trailing ", " when anything was appended.
      if (ls != "") ls = ls.Substring(0, ls.Length-2);
      return ls;
    }

    public override string ToString()
    {
      return ToString(_Value, AlrenoRFMeterType.iPerl, false);
    }

    private AlrenoRFAlarmFlag(byte aValue)
    {
      _Value = aValue;
    }
  }

  /// <summary>
  /// Adds PAM status, PAM RSSI and meter type bytes, followed by a radio-data block starting at
  /// byte 22 whose decoder depends on the meter type.
  /// </summary>
  public class SIRTTelegramSEMI : SIRTTelegramBUP
  {
    public const int iPAMStatus = 19;
    public const int iPAMRSSI   = 20;
    public const int iMeterType = 21;
    public const int iRadioData = 22;

    private SEMIData _RadioData;

    public PAMStatus PAMStatus  {get {return _Data[iPAMStatus];}}
    /// <summary>
    /// Goes through the byte conversion, so no firmware band is applied.
    /// </summary>
    public AlrenoRFRSSI RSSIPAM {get {return _Data[iPAMRSSI];}}
    public AlrenoRFMeterType MeterType  {get {return _Data[iMeterType];}}

    public SEMIData RadioData
    {
      get
      {
        // The decoder is built on the first read and then reused. MeterType is read at that
        // moment, so the chosen decoder does not change afterwards for this instance.
        if (_RadioData == null)
        {
          switch(MeterType)
          {
            case AlrenoRFMeterType.iPerl: 
              // The iPerl and eRegister decoders get every byte from offset 22 to the end of
              // _Data.
              _RadioData = new SEMIDataiPerl(_Data, iRadioData, _Data.Length-iRadioData);
              break;
            case AlrenoRFMeterType.eRegister: 
              _RadioData = new SEMIDataeRegister(_Data, iRadioData, _Data.Length-iRadioData);
              break;
            default:
              // Other meter types get the generic decoder with a length of Length minus 14 rather
              // than the buffer remainder.
              _RadioData = new SEMIData(_Data, iRadioData, Length-14);
              break;
          }
        }
        return _RadioData;
      }
    }

    public SIRTTelegramSEMI(byte aParam, byte[] aData)
      : base(aParam, aData)
    {
    }

    public SIRTTelegramSEMI(byte aParam, byte[] aData, byte[] aEncryptionKey)
      : base(aParam, aData, aEncryptionKey)
    {
    }
  }

  /// <summary>
  /// Holds independent PAM error bits, and zero means no error.
  /// </summary>
  public struct PAMStatus
  {
    public const byte NoError              = 0;
    public const byte CommandNotSupported  = 0x01;
    public const byte InvalidAccessLevel   = 0x02;
    public const byte PINAccessLocked      = 0x04;
    public const byte CommandMixed         = 0x08;
    public const byte ValueOutOfRange      = 0x10;

    private byte _Value;

    private static ResourceManagerEx rm = new ResourceManagerEx("SelmeVia.Protocols.AlrenoRF.SIRTTelegram");
    private static string rsNoError             {get {return rm.GetString("NoError");}}
    private static string rsCommandNotSupported {get {return rm.GetString("CommandNotSupported");}}
    private static string rsInvalidAccessLevel  {get {return rm.GetString("InvalidAccessLevel");}}
    private static string rsPINAccessLocked     {get {return rm.GetString("PINAccessLocked");}}
    private static string rsCommandMixed        {get {return rm.GetString("CommandMixed");}}
    private static string rsValueOutOfRange     {get {return rm.GetString("ValueOutOfRange");}}

    public static implicit operator byte(PAMStatus aValue)
    {
      return aValue._Value;
    }

    public static implicit operator PAMStatus(byte aValue)
    {
      return new PAMStatus(aValue);
    }

    public static string ToString(byte aValue)
    {
      if (aValue == 0) return rsNoError;
      string ls = "";
      if ((aValue & CommandNotSupported) != 0) ls += rsCommandNotSupported+", ";
      if ((aValue & InvalidAccessLevel) != 0) ls += rsInvalidAccessLevel+", ";
      if ((aValue & PINAccessLocked) != 0) ls += rsPINAccessLocked+", ";
      if ((aValue & CommandMixed) != 0) ls += rsCommandMixed+", ";
      if ((aValue & ValueOutOfRange) != 0) ls += rsValueOutOfRange+", ";
      // Bits without a name (0x20, 0x40, 0x80) are not listed, so a value with only those bits
      // yields an empty string.
      if (ls != "") ls = ls.Substring(0, ls.Length-2);
      return ls;
    }
  
    public override string ToString()
    {
      return ToString(_Value);
    }
  
    private PAMStatus(byte aValue)
    {
      _Value = aValue;
    }
  }

  /// <summary>
  /// MeterGuard, Dialog and the debug aliases share the iPerl and eRegister values. They cannot be
  /// told apart once stored, and they print as iPerl or eRegister.
  /// </summary>
  public struct AlrenoRFMeterType
  {
    public const byte iPerl     = 0x08;
    public const byte eRegister = 0x0A;
    public const byte MeterGuard = iPerl;
    public const byte Dialog = eRegister;
    public const byte iPordDebugiPerl = iPerl;
    public const byte iPordDebugeRegisterPrepaid = eRegister;

    private byte _Value;

    public static string rsiPerl     {get {return "iPerl";}}
    public static string rseRegister {get {return "eRegister";}}

    private AlrenoRFMeterType(byte aValue)
    {
      _Value = aValue;
    }

    public static implicit operator byte(AlrenoRFMeterType aValue)
    {
      return aValue._Value;
    }

    public static implicit operator AlrenoRFMeterType(byte aValue)
    {
      return new AlrenoRFMeterType(aValue);
    }

    public override string ToString()
    {
      switch(_Value)
      {
        case iPerl     : return rsiPerl;
        case eRegister : return rseRegister;
      }
      // Unknown types print in decimal, so 12 gives "Unknown (12)", unlike the hex form used for
      // application codes.
      return "Unknown ("+_Value.ToString()+")"; 
    }

    public static string ToString(byte aValue)
    {
      return new AlrenoRFMeterType(aValue).ToString();
    }
  }

  /// <summary>
  /// A 16-bit duration whose top bit picks the unit: when it is clear, the low 15 bits count
  /// minutes; when it is set, they count 6-hour steps.
  /// </summary>
  public struct AlrenoRFTimeSpan
  {
    private const ushort co6HoursBase = 0x8000;

    private ushort _Value;

    private static ResourceManagerEx rm = new ResourceManagerEx("SelmeVia.Protocols.AlrenoRF.SIRTTelegram");
    private static string rsDays {get {return rm.GetString("Days");}}
    private static string rsHours {get {return rm.GetString("Hours");}}
    private static string rsMinutes {get {return rm.GetString("Minutes");}}

    internal AlrenoRFTimeSpan(byte[] aData, int aOffset)
    {
      // Reads two bytes big-endian. The short cast turns the intermediate negative when the high
      // byte is 0x80 or more, but the final ushort cast keeps just the 16 bits, so 0x80 0x04 gives
      // 0x8004.
      _Value = (ushort)((short)(aData[aOffset]<<8) | aData[aOffset+1]);
    }

    internal AlrenoRFTimeSpan(ushort aValue)
    {
      _Value = aValue;
    }

    public static implicit operator TimeSpan(AlrenoRFTimeSpan aValue)
    {
      // For example, 0x005A is 90 minutes, or 1 h 30 min, and 0x8004 is 4*6 = 24 hours, or one
      // day. The minute form tops out at 32767 minutes, about 22.75 days.
      if ((aValue._Value&co6HoursBase) == 0)
        return new TimeSpan(0, (int)(aValue._Value&~co6HoursBase), 0);
      return new TimeSpan((int)(aValue._Value&~co6HoursBase)*6, 0, 0);
    }

    public static implicit operator ushort(AlrenoRFTimeSpan aValue)
    {
      return aValue._Value;
    }

    public static implicit operator AlrenoRFTimeSpan(ushort aValue)
    {
      return new AlrenoRFTimeSpan(aValue);
    }

    public DateTime DateTimeFrom(DateTime aReadoutTimeStamp)
    {
      // Counts back from the readout time by the decoded span, giving the moment the span began.
      return aReadoutTimeStamp-this;
    }

    public bool IsEmpty
    {
      get {return _Value == 0;}
    }

    public override string ToString()
    {
      if (_Value == 0) return "";
      string ls = "";
      TimeSpan time = this;
      if (time.Days != 0) ls += time.Days.ToString()+" "+rsDays+" ";
      // Hours also print as zero when days and minutes are both non-zero, so 1441 minutes reads as
      // 1 day 0 hours 1 minute, while 1500 minutes reads as 1 day 1 hour.
      if (time.Hours != 0 || (time.Days != 0 && time.Minutes != 0)) ls += time.Hours.ToString()+" "+rsHours+" ";
      if (time.Minutes != 0) ls += time.Minutes.ToString()+" "+rsMinutes;
      return ls.TrimEnd();
    }

    public string ToString(DateTime aReadoutTimeStamp)
    {
      if (_Value == 0) return "";
      // A zero span gives an empty string rather than the readout time. In a custom format, "/"
      // becomes the current culture's date separator.
      return DateTimeFrom(aReadoutTimeStamp).ToString("dd/MM/yyyy HH:mm");
    }
  }

  /// <summary>
  /// Reads telegram count and actuality words at offsets 14 and 16 and the status byte at 18.
  /// </summary>
  public class SIRTTelegramRAT : SIRTTelegramFromAir
  {
    public const int iTelegramCount = 14;
    public const int iActuality     = 16;
    public const int iRATStatus     = 18;

    public int TelegramCount {get {return SIRT.GetWord(_Data, iTelegramCount);}}
    public int Actuality     {get {return SIRT.GetWord(_Data, iActuality);}}
    public AlrenoRFRATStatus RATStatus {get {return _Data[iRATStatus];}}

    public SIRTTelegramRAT(byte aParam, byte[] aData)
      : base (aParam, aData)
    {
    }

    public SIRTTelegramRAT(byte aParam, byte[] aData, byte[] aEncryptionKey)
      : base(aParam, aData, aEncryptionKey)
    {
    }
  }

  /// <summary>
  /// Bits 0x04, 0x08, 0x10 and 0x40 have no name and are skipped by ToString, so a value with only
  /// those bits yields an empty string.
  /// </summary>
  public struct AlrenoRFRATStatus
  {
    public const byte bitNone             = 0x00;
    public const byte bitNoLAT            = 0x01;
    public const byte bitAlarmDetected    = 0x02;
    public const byte bitFinishedIndication  = 0x20;
    public const byte bitLowBattery       = 0x80;

    private byte _Value;

    private static ResourceManagerEx rm = new ResourceManagerEx("SelmeVia.Protocols.AlrenoRF.SIRTTelegram");
    private static string rsNone {get {return rm.GetString("None");}}
    private static string rsNoLAT {get {return rm.GetString("NoLAT");}}
    private static string rsAlarmDetected {get {return rm.GetString("AlarmDetected");}}
    private static string rsFinishedIndication {get {return rm.GetString("FinishedIndication");}}
    private static string rsLowBattery {get {return rm.GetString("LowBattery");}}

    public bool None   
    {
      get {return _Value == 0;}
    }

    public bool NoLat   
    {
      get {return (_Value & bitNoLAT) != 0;}
    }

    public bool AlarmDetected   
    {
      get {return (_Value & bitAlarmDetected) != 0;}
    }

    public bool FinishedIndication
    {
      get {return (_Value & bitFinishedIndication) != 0;}
    }

    public bool LowBattery  
    {
      get {return (_Value & bitLowBattery) != 0;}
    }

    public static implicit operator byte(AlrenoRFRATStatus aValue)
    {
      return aValue._Value;
    }

    public static implicit operator AlrenoRFRATStatus(byte aValue)
    {
      return new AlrenoRFRATStatus(aValue);
    }

    public static string ToString(byte aValue)
    {
      if (aValue == bitNone) return rsNone;
      string ls = "";
      if ((aValue&bitNoLAT) != 0) ls += rsNoLAT+", ";
      if ((aValue&bitAlarmDetected) != 0) ls += rsAlarmDetected+", ";
      if ((aValue&bitFinishedIndication) != 0) ls += rsFinishedIndication+", ";
      if ((aValue&bitLowBattery) != 0) ls += rsLowBattery+", ";
      if (ls != "") ls = ls.Substring(0, ls.Length-2);
      return ls;
    }
  
    public override string ToString()
    {
      return ToString(_Value);
    }
  
    private AlrenoRFRATStatus(byte aValue)
    {
      _Value = aValue;
    }
  }

  /// <summary>
  /// Reads content, interval and start-index words from the header, with the logged values
  /// following from byte 20. Header fields and derived values are read lazily and cached in the
  /// fields below.
  /// </summary>
  public class SIRTTelegramDataLogger : SIRTTelegramFromAir
  {
    public const int iLogContent     = 14;
    public const int iLoggingInterval = 16;
    public const int iStartIndex   = 18;
    public const int iLoggerData     = 20;

    private AlrenoRFLogContent _LogContent;
    /// <summary>
    /// -1 marks the interval as not yet read, and any value read from the telegram, zero included,
    /// is then cached.
    /// </summary>
    private int _LoggingInterval = -1;
    private int _EndIndex;
    private DateTime _JungestTimeStamp;
    private DateTime _OldestTimeStamp;
    private AlrenoRFLoggerValues _Values;

    public AlrenoRFLogContent LogContent 
    {
      get 
      {
        // Zero doubles as the not-yet-read marker, so a content word of zero is read again on each
        // access.
        if ((ushort)_LogContent == 0) 
          _LogContent = (AlrenoRFLogContent)SIRT.GetWord(_Data, iLogContent);
        return _LogContent;
      }
    }

    public int LoggingInterval 
    {
      get 
      {
        if (_LoggingInterval < 0) 
          _LoggingInterval = SIRT.GetWord(_Data, iLoggingInterval);
        return _LoggingInterval;
      }
    }

    public int StartIndex
    {
      get {return SIRT.GetWord(_Data, iStartIndex);}
    }

    public int EndIndex
    {
      get 
      {
        // Zero means not yet scanned; ScanEnd also fills the oldest timestamp.
        if (_EndIndex == 0) ScanEnd();
        return _EndIndex;
      }
    }

    public bool IsEmpty
    {
      // A telegram of 14 bytes or fewer has no room for the content word at offset 14.
      get {return Length <= iLogContent;}
    }

    public DateTime JungestTimeStamp
    {
      get
      {
        // The first value yielded after a rewind supplies this timestamp, and it stays cached
        // unless it equals DateTime.MinValue.
        if (_JungestTimeStamp == DateTime.MinValue)
        {
          //_Values == null na ten moment
          Values.Reset();
          _Values.MoveNext();
          _JungestTimeStamp = _Values.Current.TimeStamp;
        }
        return _JungestTimeStamp;
      }
    }

    public DateTime OldestTimeStamp
    {
      get
      {
        if (_OldestTimeStamp == DateTime.MinValue) ScanEnd();
        return _OldestTimeStamp;
      }
    }
    
    /// <summary>
    /// Walks every logged value once, counting them and keeping the last timestamp. StartIndex 100
    /// with five values gives li 105 and EndIndex 103. With no values, EndIndex becomes StartIndex
    /// minus 2 and the oldest timestamp stays MinValue, so the next read scans again.
    /// </summary>
    private void ScanEnd()
    {
      int li = StartIndex;
      DateTime ld = DateTime.MinValue;
      foreach (AlrenoRFLoggerValue ljlv in Values)
      {
        li++;
        ld = ljlv.TimeStamp;
      }
      _EndIndex = li-2;
      _OldestTimeStamp = ld;
    }

    public AlrenoRFLoggerValues Values
    {
      get
      {
        // Created once over the whole _Data buffer with the content and interval read above, and
        // shared by JungestTimeStamp and ScanEnd.
        if (_Values == null)
          _Values = new AlrenoRFLoggerValues(_Data, LogContent, LoggingInterval);
        return _Values;
      }
    }

    public SIRTTelegramDataLogger(byte aParam, byte[] aData)
      : base(aParam, aData)
    {
    }

    public SIRTTelegramDataLogger(byte aParam, byte[] aData, byte[] aEncryptionKey)
      : base(aParam, aData, aEncryptionKey)
    {
    }
  }

  /// <summary>
  /// A logged entry pairs a timestamp with a value already converted to the type its content code
  /// implies. The internal fields record where the entry sat and are set only by the internal
  /// constructor.
  /// </summary>
  public class AlrenoRFLoggerValue
  {
    DateTime _TimeStamp;
    object _Value;
    internal int _BitOffset;
    internal int _BitSize;
    internal AlrenoRFLoggerValueKey _Key;
    internal int _Decrement;

    public DateTime TimeStamp
    {
      get {return _TimeStamp;}
    }

    public object Value
    {
      get {return _Value;}
    }

    /// <summary>
    /// Leaves the bit offset, size, key and decrement at their defaults.
    /// </summary>
    public AlrenoRFLoggerValue(DateTime aTimeStamp, uint aValue, AlrenoRFLogContent aLoggedRegister)
    {
      _TimeStamp = aTimeStamp;
      _Value = ConvertValue(aValue, aLoggedRegister);
    }

    internal AlrenoRFLoggerValue(DateTime aTimeStamp, uint aValue, AlrenoRFLogContent aLoggedRegister, int aBitOffset, int aBitSize, AlrenoRFLoggerValueKey aKey, int aDecrement)
    {
      _TimeStamp = aTimeStamp;
      _Value = ConvertValue(aValue, aLoggedRegister);
      _BitOffset = aBitOffset;
      _BitSize = aBitSize;
      _Key = aKey;
      _Decrement = aDecrement;
    }

    private object ConvertValue(uint aValue, AlrenoRFLogContent aLoggedRegister)
    {
      // Matches exact content codes only, so a combination of several codes falls through to the
      // raw uint.
      switch ((ushort)aLoggedRegister)
      {
        case AlrenoRFLogContent.bitNone : return aValue;
        // Keeps only the low byte for alarm entries.
        case AlrenoRFLogContent.bitAlarm : return (AlrenoRFAlarmFlag)(byte)aValue;
        case AlrenoRFLogContent.bitMaxFlow :
        case AlrenoRFLogContent.bitRelValue :
        case AlrenoRFLogContent.bitTapChange :
        case AlrenoRFLogContent.bitDOCMinMaxRef : 
          // For the four date-like contents, an all-ones value (0xFFFFFFFF) becomes null instead
          // of a date.
          if (aValue == uint.MaxValue) return null;
          return new AlrenoRFDateTime(aValue);
        default : return aValue;
      }
    }
  }

}
