/*
 * Checks a new meter reading against the previous one, and records the licensed features of the
 * CalleRex application in a byte array. The caller fills PlausibilityCheck's public fields with
 * the last reading's data and then calls Execute, which runs the meter ID, LastFabNo and value
 * checks in that order. The value check builds lower and upper bounds from the days since the last
 * readout, the per-day rate LastADC and its deviation LastADCDev. HwidLicenseInfoCalleRex maps
 * keyfile entries onto bytes 4 to 7 of the inherited _Value array. It ties the license to a
 * hardware ID built from the disk only.
 */
using System;
using System.Management;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.ComponentModel;
using SelmeVia;


namespace melroza
{
  /// <summary>
  /// Holds the previous reading's data in public fields that the caller sets before checking. An
  /// unset numeric field is NaN, and an unset string is null or empty.
  /// </summary>
  public class PlausibilityCheck
  {
    public string LastMeterID;        // null for unused oder invalid
    public string LastFabNo;          // null for unused oder invalid
    /// <summary>
    /// When set, it must hold a boxed DateTime, because both bound getters cast it, and only its
    /// date part is used.
    /// </summary>
    public object LastReadoutDate;    // null for unused or invalid
    public double LastValue;          // double.NaN for unused or invalid
    public string LastUnit;           // currently unused!
    public double LastADC;            // double.NaN for unused or invalid
    public double LastADCDev;         // double.NaN for unused or invalid
    public Int16 LastType;            //  0: unused or invalid
                                      //  1: read value
                                      //  2: manual input
                                      //  3: manual input corrected
    public string Address;            // Link for IPMeters

    // passing IDs as string for D4MreadoutData compatibility!

    public PlausibilityCheck()
    {
      // NaN marks each numeric figure as unknown, so CheckValue accepts any value until LastValue,
      // LastADC and LastADCDev are all set.
      LastValue = double.NaN;
      LastADC = double.NaN;
      LastADCDev = double.NaN;
      LastType = 0;
    }
    /// <summary>
    /// Returns the first check that fails, so a wrong meter ID hides any later mismatch. The result
    /// is OK only when all three checks pass.
    /// </summary>
    public PlausibilityCheckResult Execute(string aMeterID, string aFabNo, double aValue)
    {
      if (!CheckMeterId(aMeterID))
        return PlausibilityCheckResult.MeterID;
      if (!CheckFabNo(aFabNo))
        return PlausibilityCheckResult.FabNo;
      if (!CheckValue(aValue))
        return PlausibilityCheckResult.Value;
      return PlausibilityCheckResult.OK;
    }

    public bool CheckMeterId(string aMeterID)
    {
      // An empty stored ID is turned into null, so it counts as unset.
      if (LastMeterID == "")
        LastMeterID = null;
      // A missing ID on either side cannot contradict the other, so the check passes.
      if (LastMeterID == null || aMeterID == null)
        return true;
      return LastMeterID == aMeterID;
    }

    public bool CheckFabNo(string aFabNo)
    {
      if (LastFabNo == "")
        LastFabNo = null;
      // Unlike the meter ID check, a null aFabNo fails once a number is stored.
      return LastFabNo == null || aFabNo == LastFabNo;
    }

    public bool CheckValue(double aValue)
    {
      // A missing new value is accepted only when there is no previous value either.
      if (double.IsNaN(aValue))
        return double.IsNaN(LastValue);
      else
        return double.IsNaN(LastValue) || double.IsNaN(LastADC) || LastADC == 0
               || double.IsNaN(LastADCDev) || LastADCDev == 0
               || aValue - ExpectedMin > -0.001 && aValue <= ExpectedMax;
    }

    /// <summary>
    /// Lowest plausible reading is the last value plus the elapsed days times the rate minus its
    /// deviation. Example: LastValue 100.5, LastADC 2, LastADCDev 0.5 and a readout ten days ago
    /// give 100.5 + 10 × 1.5 = 115.5.
    /// </summary>
    public double ExpectedMin
    {
      get
      {
        if (double.IsNaN(LastValue) || double.IsNaN(LastADC) || LastADC == 0 
            || double.IsNaN(LastADCDev) || LastADCDev == 0 
            || LastReadoutDate == null)
          return double.NaN;
        double days = (DateTime.Today - ((DateTime)LastReadoutDate).Date).TotalDays;
        double result = LastValue + days * (LastADC - LastADCDev);
        // The lower bound never drops below the last value, so a negative growth term or a readout
        // dated in the future returns LastValue itself.
        if (result < LastValue)
          return LastValue;
        // The result is rounded to as many decimals as the last value shows, for example 1 decimal
        // for 100.5.
        return Math.Round(result, GetValuePrecision(LastValue));
      }
    }

    /// <summary>
    /// Highest plausible reading uses the rate plus its deviation. With the example above it is
    /// 100.5 + 10 × 2.5 = 125.5.
    /// </summary>
    public double ExpectedMax
    {
      get
      {
        if (double.IsNaN(LastValue) || double.IsNaN(LastADC) || LastADC == 0 
            || double.IsNaN(LastADCDev) || LastADCDev == 0
            || LastReadoutDate == null)
          return double.NaN;
        double days = (DateTime.Today - ((DateTime)LastReadoutDate).Date).TotalDays;
        // At least one day of growth is allowed, so a second reading on the same day, or a readout
        // dated later than today, still has room above the last value.
        if (days < 1)
          days = 1.0;
        double result = LastValue + days * (LastADC + LastADCDev);
        return Math.Round(result, GetValuePrecision(LastValue));
      }
    }

    /// <summary>
    /// Counts the decimal places of aValue, up to 3, by shifting the fractional part left one digit
    /// at a time until it is nearly whole. Example: 2.25 gives .25, then .5, then 0, and returns 2.
    /// </summary>
    private int GetValuePrecision(double aValue)
    {
      double frac = aValue - Math.Floor(aValue);
      int result = 0;
      for (; result < 3; result++)
      {
        // The 0.001 margins treat a fraction that binary rounding leaves just above 0 or just
        // below 1 as whole.
        if (frac < 0.001 || frac > 0.999)
          break;
        frac *= 10;
        frac -= Math.Floor(frac);
      }
      return result;
    }
  }
}

namespace melroza
{
  /// <summary>
  /// Exposes license features as bits and counters inside the inherited _Value byte array. It also
  /// tells the base class which hardware parts, key prefixes and key to use.
  /// </summary>
  public class HwidLicenseInfoCalleRex: HwidLicenseInfo
  {
    // member variables offset in the license info array from 0 to 3 and 8 to 23
    private const int offsetCountLO = 4;
    private const int offsetCountHI = 5;
    private const int offsetPlugins = 6;
    private const int offsetMobileReadings = 7;

    /// <summary>
    /// Stored as 255 in both count bytes, the largest number the two bytes can hold.
    /// </summary>
    public const int UnlimitedMeterCount = 0xffff;

    // bits set in byte *_Value[6] for PluginkVASy, PluginSigi, PluginTemetra
    private const byte bitPluginkVASy = 1;
    private const byte bitPluginSigi = 2;
    private const byte bitPluginTemetra = 4;

    // bits set in byte *_Value[7] for MediaLogControl
    private const byte bitUploadDownLoad = 0x80;
    private const byte bitNetFiles = 0x40;
    private const byte bitEmulatorSerial = 0x20;
    private const byte bitEmulatorScout = 0x10;
    private const byte bitDBLocationChange = 0x04; // 20080512 added

    #region License section/key/ID strings
    // license key is distributed by partner
    private const string coLicensePref = "SR";
    private const string coLicensePrefTrial = "WD";

    // license entries in keyfile
    private const string coCalleRexSerialNumber = "CalleRexSerialNumber";
    private const string coDBLocationChange = "DBLocationChange";
    private const string coUnlimited = "Unlimited";
    private const string coMaxMeterCount = "MaxMeterCount";
    private const string coPluginkVASy = "PluginkVASy";
    private const string coPluginSigi = "PluginSigi";
    private const string coPluginTemetra = "PluginTemetra";
    private const string coUploadDownload = "UploadDownload";
    private const string coNetFiles = "NetFiles";
    private const string coEmulatorSerial = "EmulatorSerial";
    private const string coEmulatorScout = "EmulatorScout";
    #endregion License section/key/ID strings

    internal const string coApplicationID = "CalleRex";

    #region Security byte arrays
    private static byte[] coAESkey = new byte[] { 
      0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 
    };
    #endregion Security byte arrays

    #region Public members
    public int MaxMeterCount
    {
      // Reads a little-endian 16-bit count: the low byte plus the high byte shifted left by 8, so
      // 44 and 1 give 300.
      get { return (int)_Value[offsetCountLO] + (((int)_Value[offsetCountHI]) << 8); }
      // Only the low 16 bits survive, because the high byte is cast from value >> 8. For example,
      // 300 is stored as 44 and 1.
      set { _Value[offsetCountLO] = (byte)(value % 256); _Value[offsetCountHI] = (byte)(value >> 8); }
    }

    // Bit masking for loading/exporting melroza Data
    public bool PluginkVASy
    {
      get { return (_Value[offsetPlugins] & bitPluginkVASy) != 0; }
      // Setting ORs the bit in. Clearing ANDs the byte with itself without that bit, which leaves
      // the other plugin bits unchanged. The flag properties below follow the same pattern.
      set
      {
        if (value)
          _Value[offsetPlugins] |= bitPluginkVASy;
        else
          _Value[offsetPlugins] &= (byte)(_Value[offsetPlugins] & ~bitPluginkVASy);
      }
    }
    public bool PluginSigi
    {
      get { return (_Value[offsetPlugins] & bitPluginSigi) != 0; }
      set
      {
        if (value)
          _Value[offsetPlugins] |= bitPluginSigi;
        else
          _Value[offsetPlugins] &= (byte)(_Value[offsetPlugins] & ~bitPluginSigi);
      }
    }
    public bool PluginTemetra
    {
      get { return (_Value[offsetPlugins] & bitPluginTemetra) != 0; }
      set
      {
        if (value)
          _Value[offsetPlugins] |= bitPluginTemetra;
        else
          _Value[offsetPlugins] &= (byte)(_Value[offsetPlugins] & ~bitPluginTemetra);
      }
    }

    // Bit masking for mobile Reading Devices
    public bool UploadDownload
    {
      // Byte 7 carries five independent flags (0x80, 0x40, 0x20, 0x10, 0x04), and each property
      // touches only its own bit.
      get { return (_Value[offsetMobileReadings] & bitUploadDownLoad) != 0; }
      set
      {
        if (value)
          _Value[offsetMobileReadings] |= bitUploadDownLoad;
        else
          _Value[offsetMobileReadings] &= (byte)(_Value[offsetMobileReadings] & ~bitUploadDownLoad);
      }
    }
    public bool NetFiles
    {
      get { return (_Value[offsetMobileReadings] & bitNetFiles) != 0; }
      set
      {
        if (value)
          _Value[offsetMobileReadings] |= bitNetFiles;
        else
          _Value[offsetMobileReadings] &= (byte)(_Value[offsetMobileReadings] & ~bitNetFiles);
      }
    }
    public bool EmulatorSerialChannel
    {
      get { return (_Value[offsetMobileReadings] & bitEmulatorSerial) != 0; }
      set
      {
        if (value)
          _Value[offsetMobileReadings] |= bitEmulatorSerial;
        else
          _Value[offsetMobileReadings] &= (byte)(_Value[offsetMobileReadings] & ~bitEmulatorSerial);
      }
    }
    public bool EmulatorScoutChannel
    {
      get { return (_Value[offsetMobileReadings] & bitEmulatorScout) != 0; }
      set
      {
        if (value)
          _Value[offsetMobileReadings] |= bitEmulatorScout;
        else
          _Value[offsetMobileReadings] &= (byte)(_Value[offsetMobileReadings] & ~bitEmulatorScout);
      }
    }

    // 20080512 added Bit masking for database locaition change
    public bool DBLocationChange
    {
      get { return (_Value[offsetMobileReadings] & bitDBLocationChange) != 0; }
      set
      {
        if (value)
          _Value[offsetMobileReadings] |= bitDBLocationChange;
        else
          _Value[offsetMobileReadings] &= (byte)(_Value[offsetMobileReadings] & ~bitDBLocationChange);
      }
    }
    #endregion Public members

    #region Protected members
    protected override string ApplicationID { get { return coApplicationID; } }
    protected override bool UseHDD { get { return true; } }
    /// <summary>
    /// Only the disk flag is true, and these flags are passed to HardwareID.Get, so the hardware ID
    /// comes from the disk alone.
    /// </summary>
    protected override bool UseNIC { get { return false; } }
    protected override bool UseCPU { get { return false; } }
    protected override bool UseBIOS { get { return false; } }

    // used for license key string
    protected override string Prefix { get { return coLicensePref; } }
    protected override string PrefixTrial { get { return coLicensePrefTrial; } }
    protected override string Prefix72 { get { return coLicensePref72; } }
    /// <summary>
    /// The wildcard prefix reuses the trial prefix.
    /// </summary>
    protected override string PrefixWild { get { return coLicensePrefTrial; } }

    // used for Encryption
    protected override byte[] AESkey { get { return coAESkey; } }

    // Evaluate license entries in keyfile
    protected override void SetLicensedFeature(string aName, string aValue)
    {
      // Names are matched case-sensitively, and unknown names are ignored. Each flag entry
      // switches its feature on regardless of aValue, and nothing here switches one off.
      switch (aName)
      {
        case coMaxMeterCount:
          // "Unlimited" is recognised in any letter case. Any other text must parse as an integer,
          // because int.Parse throws otherwise.
          if (string.Compare(aValue, coUnlimited, true) == 0)
            MaxMeterCount = UnlimitedMeterCount;
          else
            MaxMeterCount = int.Parse(aValue);
          break;
        case coDBLocationChange:
          DBLocationChange = true;
          break;
        case coUploadDownload:
          UploadDownload = true;
          break;
        case coNetFiles:
          NetFiles = true;
          break;
        case coEmulatorSerial:
          EmulatorSerialChannel = true;
          break;
        case coEmulatorScout:
          EmulatorScoutChannel = true;
          break;
        case coPluginkVASy:
          PluginkVASy = true;
          break;
        case coPluginSigi:
          PluginSigi = true;
          break;
        case coPluginTemetra:
          PluginTemetra = true;
          break;
        default: break;
      }
    }
    #endregion Protected members

    #region Public functions
    /// <summary>
    /// Combines the application ID with the part selection above into this machine's ID string.
    /// </summary>
    public override string GetCurrentPCHardwareID()
    {
      return SelmeVia.HardwareID.Get(ApplicationID, UseHDD, UseNIC, UseCPU, UseBIOS);
    }
    #endregion Public functions
  }
}
