using System;
using SelmeVia;
using SelmeVia.Protocols;
using SelmeVia.Protocols.Flag;

namespace melroza
{
  /// <summary>
  /// Reading manager of the Flag channel (optical head, IEC 1107 meters).
  /// </summary>
  public class ReadingManagerFlag : ReadingManager
  {
    private string _Address;
    private short _MeterType;
    private bool _WakeUp;

    private static string rsType
    { get { return Resources.FoPlanningTable_TYPE; } }
    private static string rsAddress
    { get { return Resources.ReadingManagerFlag_Address; } }
    private static string rsNoMeterResponse
    { get { return Resources.ReadingManagerFlag_NoMeterResponse; } }

    protected override short getChannelID()
    {
      return 3;
    }

    private VelleriaProtocolFlag protocol
    {
      get { return DataManager.Instance.ProtocolFlag; }
    }

    protected override Protocol getProtocol()
    {
      return protocol;
    }

    protected override void setup()
    {
      base.setup();
      ProtocolFlag.SetTypicalRS232communicator(DataManager.Instance.SerialCommunicator, (int)rdtConfig.GetValue(DataManager.rdtFlag, DataManager.rdtFlagComNumber, typeof(int), 1));
    }

    protected override bool initCom()
    {
      return CheckChannelLicense(COMLicenceIdent);
    }

    public override bool UpdateOffRouteConfig(bool beforeReading, string selectedConfig)
    {
      bool showDialog = true;
      if (beforeReading)
        showDialog = (bool)rdtConfig.GetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtFlag, DataManager.rdtFlagShowOptionDialog, typeof(bool), true);
      else
        selectedConfig = null;
      if (showDialog)
        return DiOffrouteReadOptionsFlag.Execute(selectedConfig);

      if (beforeReading && selectedConfig != null && selectedConfig != "")
      {
        // let's remember it for the next time
        ConfigStr rdtConfigStr = new ConfigStr(selectedConfig);
        rdtConfig.SetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtFlag, DataManager.rdtFlagAddress, rdtConfigStr["FGAddr"]);
        rdtConfig.SetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtFlag, DataManager.rdtFlagMeterType, short.Parse(rdtConfigStr["Type"]));
      }
      return base.UpdateOffRouteConfig(beforeReading, selectedConfig);
    }

    protected override void loadChannelOffRouteConfig()
    {
      base.loadChannelOffRouteConfig();
      route = (string)rdtConfig.GetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtFlag, DataManager.rdtRouteName, typeof(string), rsDefaultRoute);
      point = (string)rdtConfig.GetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtFlag, DataManager.rdtPointName, typeof(string), rsDefaultPoint);
      _Address = (string)rdtConfig.GetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtFlag, DataManager.rdtFlagAddress, typeof(string), "");
      _MeterType = (short)rdtConfig.GetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtFlag, DataManager.rdtFlagMeterType, typeof(short), (short)0);
      _WakeUp = (bool)rdtConfig.GetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtFlag, DataManager.rdtFlagWakeup, typeof(bool), false);
    }

    protected override void storeLastRoute()
    {
      rdtConfig.SetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtFlag, DataManager.rdtRouteName, route);
      rdtConfig.SetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtFlag, DataManager.rdtPointName, point);
      rdtConfig.Save();
    }

    protected override void getOffRoute()
    {
      rdts.Clear();
      ReadingResultFlag rdt = new ReadingResultFlag(_Address, _MeterType, _WakeUp);
      if (!rdt.Read())
      {
        _OffRouteErrorMessage = rsNoMeterResponse + ' ' + _Address + (rdt.ErrorMsg == null ? "" : ": " + rdt.ErrorMsg);
        return;
      }
      rdts.Add(rdt);
    }

    protected override bool getNewMeterConfig(ReadingResult rdt)
    {
      return DiNewConfigFlag.Execute((ReadingResultFlag)rdt);
    }

    public override bool UpdateConnectionConfig(bool aOffRoute)
    {
      ClearTerminated();
      return DiConnectionOptionsFlag.Execute();
    }

    protected override void setupRouteReading(int id, ReadingResult rdt, string configStr, string aMeterID, string aFabNo)
    {
      ConfigStr rdtConfigStr = new ConfigStr(configStr);
      ReadingResultFlag flagRdt = (ReadingResultFlag)rdt;
      flagRdt.Address = rdtConfigStr["FGAddr"];
      flagRdt.Type = GetMeterTypeFromConfig(configStr);
      flagRdt.WakeUp = VelleriaProtocolFlag.NeedsWakeUp(flagRdt.Type);
    }

    public override ReadingResult CreateReadingResult()
    {
      return new ReadingResultFlag();
    }

    public override short GetMeterTypeFromConfig(string configStr)
    {
      ConfigStr rdtConfigStr = new ConfigStr(configStr);
      string type = rdtConfigStr["Type"];
      if (type == null || type == "") return 0;
      return short.Parse(type);
    }

    public override bool IsThatConfig(ConfigStr aConfisStr, string aMeterAddress, object aDetail)
    {
      string address = aConfisStr["FGAddr"];
      return address != null && address == aMeterAddress;
    }

    public override string GetConfigDescription(string configStr)
    {
      string rv = "";
      if (configStr != null && configStr != "")
      {
        ConfigStr rdtConfigStr = new ConfigStr(configStr);
        string val = rdtConfigStr["Type"];
        if (val != null) rv = rsType + " = " + MeterType.GetName(short.Parse(val));
        val = rdtConfigStr["FGAddr"];
        if (val != null && val != "")
        {
          if (rv != "") rv += ", ";
          rv = rv + rsAddress + " = " + val;
        }
      }
      return rv;
    }
  }
}
