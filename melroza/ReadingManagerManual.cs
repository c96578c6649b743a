/*
 * Supports manual meter readouts. It keeps the off-route route and point names under a manual
 * subkey of the reading configuration and builds readings as ReadingResultManual objects. It
 * derives the meter type from the "Type" key of a configuration string. loadChannelOffRouteConfig
 * reads the same keys that storeLastRoute writes, so a route stored in one session is offered
 * again later. setupRouteReading fills each route reading's type and, when the record asks for it,
 * loads its comment.
 */
using System;
using System.IO.Ports;
using System.Data;

using SelmeVia;

namespace melroza
{
  public class ReadingManagerManual : ReadingManager
  {
    private static string rsReadingManual { get { return Resources.ReadingManagerManual_ManualReadout; } }

    public ReadingManagerManual()
    {
      update = false;
    }

    protected override short getChannelID()
    {
      return 0;
    }

    public override short GetMeterTypeFromConfig(string configStr)
    {
      ConfigStr aConfig = new ConfigStr(configStr);
      string aValue = aConfig["Type"];

      // A config string without a Type key yields type 0. A Type value that isn't a number makes
      // short.Parse throw a FormatException to the caller.
      if (aValue == null) { return 0; }
      return short.Parse(aValue);
    }

    protected override void loadChannelOffRouteConfig()
	  {
      base.loadChannelOffRouteConfig();
      // The base configuration loads first. Both values then come from the manual subkey of the
      // off-route section, falling back to rsDefaultRoute and rsDefaultPoint when nothing is
      // stored.
      route = (string)rdtConfig.GetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtManual, DataManager.rdtRouteName, typeof(System.String), rsDefaultRoute);
      point = (string)rdtConfig.GetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtManual, DataManager.rdtPointName, typeof(System.String), rsDefaultPoint);
	  }

    protected override void storeLastRoute()
    {
      rdtConfig.SetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtManual, DataManager.rdtRouteName, route);
      rdtConfig.SetValue(DataManager.rdtOffRoute + "\\" + DataManager.rdtManual, DataManager.rdtPointName, point);
      // Save persists the two values just written, so the next loadChannelOffRouteConfig finds
      // them.
      rdtConfig.Save();
    }

    protected override void getOffRoute()
    {
      // Off-route reading holds exactly one manual result of type 0. Clearing first drops readings
      // left from a previous route.
      rdts.Clear();
      ReadingResultManual rdt;

      rdt = new ReadingResultManual();
      rdt.Type = 0;
      rdts.Add(rdt);
    }

    protected override void setupRouteReading(int id, ReadingResult rdt, string configStr, string aMeterID, string aFabNo)
    {
      ConfigStr aConfig = new ConfigStr(configStr);

      // Only ArgumentException falls back to type 0. That covers a missing Type key, since
      // Int16.Parse(null) throws ArgumentNullException. A non-numeric value throws
      // FormatException, which this catch does not handle.
      try { rdt.Type = Int16.Parse(aConfig["Type"]); }
      catch (ArgumentException) { rdt.Type = 0; }
      rdt.Comment = null;
      // The comment is loaded only for a reading bound to a record row (Row != -1) whose field 13
      // is true and whose field 12 is a string for LoadComment. Otherwise Comment stays null.
      if (rdt.Row != -1 && rdt.Record[12] != null && rdt.Record[13] != null && (bool)rdt.Record[13])
      {
        rdt.Comment = dataManager.LoadComment((string)rdt.Record[12], true);
      }
    }

    public override ReadingResult CreateReadingResult()
    {
      return new ReadingResultManual();
    }

    public override string GetConfigDescription(string configStr)
    {
      string aField = "";
      // A null or empty config gives an empty description. A config without Type is described as
      // type 0, and a Type value of 5 gives the meter type label followed by MeterType.GetName(5).
      if (configStr != null && configStr != "")
      {
        ConfigStr rdtConfig = new ConfigStr(configStr);
        if (rdtConfig["Type"] == null)
        {
          aField = ReadingResultManual.rsMeterType + " = " + MeterType.GetName(0);
        }
        else 
        {
          aField = ReadingResultManual.rsMeterType + " = " + MeterType.GetName(short.Parse(rdtConfig["Type"]));
        }
      }
      return aField;
    }

	  public override bool UpdateOffRouteConfig(bool beforeReading, string selectedConfig)
	  {
      // After reading, the manual options dialog decides the result. Before reading, the base
      // behaviour applies.
      if (!beforeReading)
      {
        return melroza.DiOffrouteReadOptionsManual.Execute();
      }
      return base.UpdateOffRouteConfig(beforeReading, selectedConfig);
	  }
  }
}
