using System;
using SelmeVia;
using SelmeVia.Protocols;
using SelmeVia.Protocols.Ramar;
using System.Collections.Generic;

namespace melroza
{
  /// <summary>
  /// Handles meter readout over the Ramar protocol for the base ReadingManager. It pulls its
  /// settings from the off-route Ramar section of rdtConfig, reads either one transponder or all
  /// meters into rdts, and turns Ramar config strings into addresses, types and descriptions.
  /// </summary>
  public class ReadingManagerRamar : ReadingManager
  {
    /// <summary>
    /// Loaded in loadChannelOffRouteConfig with a default of 1 cast to the enum. getOffRoute uses
    /// it to choose between getAllOffRoute and getOneOffRoute.
    /// </summary>
    private RamarReadoutMode _Mode;
    /// <summary>
    /// Used only by getOneOffRoute. It defaults to an empty string when the setting is absent.
    /// </summary>
    private string _TransponderID;
    /// <summary>
    /// Defaults to 0. In all-meters mode it is also stamped on every result that getAllOffRoute
    /// creates.
    /// </summary>
    private short _TransponderType;

    private static string rsNoTransponderResponse
    { get { return Resources.ReadingManagerRamar_NoTransponderResponse; } }

    private static string rsType
    { get { return Resources.FoPlanningTable_TYPE; } }
    private static string rsTransponderID
    { get { return Resources.ReadingManagerRamar_TransponderID; } }
    private static string rsMeterID
    { get { return Resources.FoPlanningTable_MTRID; } }
    private static string rsFabNo
    { get { return Resources.FoPlanningTable_FABNO; } }
    private static string rsPulseOff
    { get { return Resources.ReadingManagerRamar_PulseOff; } }
    private static string rsMultiplier
    { get { return Resources.ReadingManagerRamar_Multiplier; } }
    private static string rsMultiplierUnit
    { get { return Resources.ReadingManagerRamar_MultiplierUnit; } }
    private static string rsMeterOff
    { get { return Resources.ReadingManagerRamar_MeterOff; } }
    private static string rsMeterUnit
    { get { return Resources.ReadingManagerRamar_MeterUnit; } }
    private static string rsMeterType
    { get { return Resources.ReadingResultManual_MeterType; } }
    private static string rsNoAddress
    { get { return Resources.ReadingManagerRamar_NoAddress; } }

    protected override short getChannelID()
    {
      return 5;
    }

    /// <summary>
    /// Resolved through the DataManager singleton on every access, so each method uses whatever
    /// Ramar protocol instance DataManager holds at that moment.
    /// </summary>
    private VelleriaProtocolRamar protocol
    {
      get { return DataManager.Instance.ProtocolRamar; }
    }

    protected override Protocol getProtocol()
    {
      return protocol;
    }

    protected override void setup()
    {
      base.setup();
      // The base setup runs first, and only then is the serial communicator attached. The COM
      // number comes from the Ramar config section and falls back to 1 when it is missing.
      ProtocolRamar.SetTypicalRS232communicator(DataManager.Instance.SerialCommunicator, (int)rdtConfig.GetValue(DataManager.rdtRamar, DataManager.rdtRamarComNumber, typeof(int), 1));
    }

    protected override void setdown()
    {
      base.setdown();
    }

    protected override bool initCom()
    {
      // The channel licence is checked only after hand-track initialisation succeeds. On failure
      // the protocol's error message is shown and false is returned with no licence check.
      if (protocol.InitHandTrack())
        return CheckChannelLicense(COMLicenceIdent);

      UIUtils.ErrorBox(protocol.ErrorMessage);
      return false;
    }

    public override bool UpdateOffRouteConfig(bool beforeReading, string selectedConfig)
    {
      bool showDialog = true;
      // Before a reading, the stored show-dialog setting decides whether the dialog appears,
      // defaulting to true. After a reading the dialog is always shown and gets a null selection.
      if (beforeReading)
      {
        showDialog = (bool)rdtConfig.GetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtRamar, DataManager.rdtRamarShowOptionDialog, typeof(bool), true);
      }
      else
        selectedConfig = null;
      if (showDialog)
        return DiOffrouteReadOptionsRamar.Execute(selectedConfig);
      else
      {
        // Address and type are persisted only when the dialog is skipped before a reading and a
        // non-empty config was given. short.Parse throws if the Type key is missing or not
        // numeric.
        if (beforeReading && selectedConfig != null && selectedConfig != "")
        {
          // let's remember it for the next time
          ConfigStr rdtConfigStr = new ConfigStr(selectedConfig);

          rdtConfig.SetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtRamar, DataManager.rdtRamarAddress, rdtConfigStr["RMAdd"]);
          rdtConfig.SetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtRamar, DataManager.rdtRamarType, short.Parse(rdtConfigStr["Type"]));
        }

        return
          base.UpdateOffRouteConfig(beforeReading, selectedConfig);
      }
    }

    protected override void loadChannelOffRouteConfig()
    {
      base.loadChannelOffRouteConfig();
      // Each value has its own fallback: route uses rsDefaultRoute, transponder ID uses empty,
      // type uses 0 and mode uses 1.
      route = (string)rdtConfig.GetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtRamar, DataManager.rdtRouteName, typeof(string), rsDefaultRoute);
      _TransponderID = (string)rdtConfig.GetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtRamar, DataManager.rdtRamarAddress, typeof(string), "");
      _TransponderType = (short)rdtConfig.GetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtRamar, DataManager.rdtRamarType, typeof(short), (short)0);
      _Mode = (RamarReadoutMode)rdtConfig.GetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtRamar, DataManager.rdtRamarMode, typeof(int), 1);
    }

    protected override void getOffRoute()
    {
      // Clearing first means every off-route read replaces the earlier results instead of adding
      // to them.
      rdts.Clear();
      if (_Mode == RamarReadoutMode.AllMeters)
        getAllOffRoute();
      else
        getOneOffRoute();
    }

    private void getOneOffRoute()
    {
      ReadingResultRamar rdt = new ReadingResultRamar();
      rdt.TransponderID = _TransponderID;
      rdt.Type = _TransponderType;
      // The log length is taken before the readout so that Log.Substring(logBegin) keeps only the
      // text logged during this read. For example, a length of 120 before and 200 after leaves 80
      // characters.
      int logBegin = LogLength;
      protocol.ResetReadout();
      // When the transponder does not answer, an error box naming its ID is shown and nothing is
      // added to rdts.
      if (!rdt.Read())
      {
        UIUtils.ErrorBox(rsNoTransponderResponse + ' ' + _TransponderID);
        return;
      }
      checkMeterID(rdt);
      rdt.Log = Log.Substring(logBegin);

      rdts.Add(rdt);
    }

    private void getAllOffRoute()
    {
      // The log snapshot is taken once. Each new result gets the log from logBegin up to the
      // moment it is created, so later results carry more text.
      int logBegin = LogLength;
      protocol.ResetReadout();
      if (!protocol.ReadAllMeters())
      {
        UIUtils.ErrorBox(protocol.ErrorMessage);
        return;
      }
      // protocol.Values can hold several values for one transponder, and a linear search over rdts
      // merges them. The first value creates the result, and later ones refill it only while its
      // Flags equal 128.
      foreach (RamarReadoutValue value in protocol.Values)
      {
        ReadingResultRamar rdt = null;
        // search
        foreach (ReadingResultRamar o in rdts)
          if (o.TransponderID == value.TransponderID)
          {
            rdt = o;
            break;
          }
        if (rdt == null)
        {
          rdt = new ReadingResultRamar();
          rdt.Type = _TransponderType;
          rdt.Log = Log.Substring(logBegin);
          rdt.FillResult(value);
          checkMeterID(rdt);
          rdts.Add(rdt);
        }
        else if (rdt.Flags == 128)
        {
          rdt.FillResult(value);
          checkMeterID(rdt);
        }
      }
    }

    /// <summary>
    /// A null or empty MeterID is replaced with DefaultMeterID. A MeterID that is already filled is
    /// left as it is.
    /// </summary>
    private void checkMeterID(ReadingResultRamar aResult)
    {
      if (aResult.MeterID == null || aResult.MeterID == "")
        aResult.MeterID = aResult.DefaultMeterID;
    }

    protected override bool getNewMeterConfig(ReadingResult rdt)
    {
      // The dialog receives the last transponder IDs that DataManager loads. The cast throws if
      // rdt is not a ReadingResultRamar.
      return DiNewConfigRamar.Execute(DataManager.Instance.LoadLastTransponderIDs(), (ReadingResultRamar)rdt);
    }

    public override bool ConfigMeter(ref string configstr)
    {
      return DiConfigRamar.Execute(ref configstr);
    }

    protected override void setupRouteReading(int id, ReadingResult rdt, string configStr, string aMeterID, string aFabNo)
    {
      ConfigStr rdtConfigStr = new ConfigStr(configStr);

      // A missing or empty address throws ArgumentException with rsNoAddress before the result is
      // changed at all.
      string ramarAdd = rdtConfigStr["RMAdd"];
      if (ramarAdd == null || ramarAdd == "")
        throw new ArgumentException(rsNoAddress);

      (rdt as ReadingResultRamar).TransponderID = ramarAdd;
      (rdt as ReadingResultRamar).Type = short.Parse(rdtConfigStr["Type"]);
      // Resetting the iterator state makes GetNextReadMeterAddress rebuild its ID list from the
      // next protocol.Values.
      _ReadMeterIndex = 0;
      _ReadTransponderIDs = null;
    }

    protected override bool SingleReadoutResult()
    {
      // Returns true for zero values as well as for exactly one.
      return protocol.Values.Count <= 1;
    }

    private int _ReadMeterIndex = 0;
    private List<string> _ReadTransponderIDs;
    /// <summary>
    /// On the first call after setupRouteReading, it builds a list of distinct transponder IDs from
    /// protocol.Values in order of first appearance. Each later call returns the next ID, or null
    /// once the list is used up. For example, values with IDs A, B, A give A, then B, then null.
    /// When Values is null the list stays null, and the next call tries to build it again.
    /// </summary>
    protected override string GetNextReadMeterAddress()
    {
      if (_ReadTransponderIDs == null)
      {
        RamarReadoutValueCollection values = protocol.Values;
        if (values != null)
        {
          _ReadTransponderIDs = new List<string>();
          foreach (RamarReadoutValue value in values)
            if (_ReadTransponderIDs.IndexOf(value.TransponderID) == -1)
              _ReadTransponderIDs.Add(value.TransponderID);
        }
      }
      if (_ReadTransponderIDs == null || _ReadMeterIndex >= _ReadTransponderIDs.Count)
        return null;
      return _ReadTransponderIDs[_ReadMeterIndex++];
    }

    public override bool IsThatConfig(ConfigStr aConfisStr, string aMeterAddress, object aDetail)
    {
      string address = aConfisStr["RMAdd"];
      // Addresses are compared as integers, so "007" matches "7". A missing RMAdd gives false,
      // while non-numeric text makes int.Parse throw.
      return address != null && int.Parse(address) == int.Parse(aMeterAddress);
    }

    public override short GetMeterTypeFromConfig(string configStr)
    {
      ConfigStr rdtConfigStr = new ConfigStr(configStr);
      string type = rdtConfigStr["Type"];
      // A missing Type gives 0, the same default that loadChannelOffRouteConfig uses for the
      // transponder type.
      if (type == null) return 0;
      return short.Parse(type);
    }

    public override ReadingResult CreateReadingResult()
    {
      return new ReadingResultRamar();
    }

    /// <summary>
    /// Builds "label = value" pairs joined by ", " in a fixed key order, skipping keys that are
    /// missing or empty. Type and MType codes are turned into names by MeterType.GetName. For
    /// example, Type 3 with RMAdd "12" gives "&lt;type label&gt; = &lt;name of 3&gt;,
    /// &lt;transponder label&gt; = 12", and a null or empty config gives "".
    /// </summary>
    public override string GetConfigDescription(string configStr)
    {
      string rv = "";
      if (configStr != null && configStr != "")
      {
        ConfigStr rdtConfigStr = new ConfigStr(configStr);
        string val = rdtConfigStr["Type"];
        // Unlike the other keys, Type is checked only for null, so an empty Type value reaches
        // short.Parse and throws.
        if (val != null) rv = rsType + " = " + MeterType.GetName(short.Parse(val));
        val = rdtConfigStr["RMAdd"];
        if (val != null && val != "")
        {
          if (rv != "") rv += ", ";
          rv = rv + rsTransponderID + " = " + val;
        }
        val = rdtConfigStr["ID"];
        if (val != null && val != "")
        {
          if (rv != "") rv += ", ";
          rv = rv + rsMeterID + " = " + val;
        }
        val = rdtConfigStr["FN"];
        if (val != null && val != "")
        {
          if (rv != "") rv += ", ";
          rv = rv + rsFabNo + " = " + val;
        }
        val = rdtConfigStr["POff"];
        if (val != null && val != "")
        {
          if (rv != "") rv += ", ";
          rv = rv + rsPulseOff + " = " + val;
        }
        val = rdtConfigStr["Mltp"];
        if (val != null && val != "")
        {
          if (rv != "") rv += ", ";
          rv = rv + rsMultiplier + " = " + val;
        }
        val = rdtConfigStr["MltpU"];
        if (val != null && val != "")
        {
          if (rv != "") rv += ", ";
          rv = rv + rsMultiplierUnit + " = " + val;
        }
        val = rdtConfigStr["MOff"];
        if (val != null && val != "")
        {
          if (rv != "") rv += ", ";
          rv = rv + rsMeterOff + " = " + val;
        }
        val = rdtConfigStr["MUnit"];
        if (val != null && val != "")
        {
          if (rv != "") rv += ", ";
          rv = rv + rsMeterUnit + " = " + val;
        }

        val = rdtConfigStr["MType"];
        if (val != null && val != "")
        {
          if (rv != "") rv += ", ";
          rv = rv + rsMeterType + " = " + MeterType.GetName(short.Parse(val));
        }
      }
      return rv;
    }

    public override bool UpdateConnectionConfig(bool aOffRoute)
    {
      ClearTerminated();
      return DiConnectionOptionsRamar.Execute();
    }

    protected override void storeLastRoute()
    {
      // Route and point are written to the off-route Ramar section and saved at once.
      // loadChannelOffRouteConfig reads the route back as the default for the next session.
      rdtConfig.SetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtRamar, DataManager.rdtRouteName, route);
      rdtConfig.SetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtRamar, DataManager.rdtPointName, point);
      rdtConfig.Save();
    }

    /// <summary>
    /// The offset pulse count is scaled by the multiplier, converted to the meter unit, shifted by
    /// the meter offset, and then converted to the destination unit. Either failed conversion
    /// returns NaN. For example, with 1500 pulses, an offset of 500, a multiplier of 0.01, a meter
    /// offset of 3 and matching units, the result is 1000 × 0.01 + 3 = 13.
    /// </summary>
    public double GetValue(
      int aPulseCount,
      int aPulseOffset,
      double aMultilier,
      string aMultiplierUnit,
      int aMeterOffset,
      string aMeterUnit,
      string aDestUnit)
    {
      double val = (aPulseCount - aPulseOffset) * aMultilier;
      // Units are compared with ordinal string equality, so the same unit spelled differently
      // still goes through Unit.Transform.
      if (aMultiplierUnit != aMeterUnit)
        if (!Unit.Transform(val, aMultiplierUnit, aMeterUnit, out val))
          return double.NaN;
      // The meter offset is added after the first conversion, so it is in the meter unit and not
      // the multiplier unit.
      val = val + aMeterOffset;
      if (aMeterUnit != aDestUnit)
        if (!Unit.Transform(val, aMeterUnit, aDestUnit, out val))
          return double.NaN;
      return val;
    }
  }
}
