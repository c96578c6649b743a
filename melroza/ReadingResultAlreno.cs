/*
 * Reads one meter from an Alreno bus by matching its meter ID in the protocol's last message. All
 * meters are read again only when no message exists or the ID is missing from it. The matched item
 * is kept in _MeterItem. FillResult converts it into the meter ID, value and unit fields, and the
 * info methods format it for display. encodeReadout stores the item's raw bytes in a BinFile and
 * decodeReadout rebuilds an item from those bytes, so a stored readout can be shown again without
 * reading the bus.
 */
using System;
using System.IO.Ports;

using SelmeVia;
using SelmeVia.Protocols;
using SelmeVia.Protocols.Alreno;

namespace melroza
{
  public class ReadingResultAlreno : ReadingResult
  {
    private AlrenoMessageItem _MeterItem = null;

    private static string rsValue { get { return Resources.ReadingResultManual_Value; } }
    private static string rsMeterID { get { return Resources.ReadingResultManual_MeterID; } }
    private static string rsMeterType { get { return Resources.ReadingResultManual_MeterType; } }
    private static string rsUnsupportedMeterType { get { return Resources.ReadingResultAlreno_UnsupportedMeterType; } }
    private static string rsReqMeterNotDetected { get { return Resources.ReadingResultAlreno_ReqMeterNotDetected; } }

    protected override bool doReadout()
    {
      // Clearing first keeps a previous meter's item from surviving a readout that fails.
      _MeterItem = null;
      // A message left from an earlier ReadAllMeters is searched first, so several readings can be
      // served by one bus read.
      if (dataManager.ProtocolAlreno.LastMessage != null)
      {
        _MeterItem = FindMeterItem();
      }
      if (_MeterItem == null)
      {
        // ReadAllMeters returns false when no item in the answer is valid, and its error message
        // is reported. A null answer from CommandedRead throws out of ReadAllMeters instead.
        if (!dataManager.ProtocolAlreno.ReadAllMeters())
        {
          ErrorMsg = dataManager.ProtocolAlreno.ErrorMessage;
          return false;
        }
        _MeterItem = FindMeterItem();
      }
      // The fresh message can still lack this meter, which is reported as not detected.
      if (_MeterItem == null)
      {
        ErrorMsg = rsReqMeterNotDetected;
        return false;
      }

      FillResult(_MeterItem);
      return true;
    }
    
    private AlrenoMessageItem FindMeterItem()
    {
      // Meter IDs compare case-insensitively and the first match wins; null means no match.
      // LastMessage must be non-null here because it is dereferenced directly.
      foreach (AlrenoMessageItem aMessageItem in dataManager.ProtocolAlreno.LastMessage.Items)
      {
        if (String.Compare(aMessageItem.MeterID, _MeterID, true) == 0)
        {
          return aMessageItem;
        }
      }
      return null;
    }

    protected override bool encodeReadout(BinFile bin)
    {
      // Nothing is encoded when no item was read or its raw data is empty. Returning false tells
      // the caller there is no readout to store.
      if (_MeterItem == null || _MeterItem.Data.Length == 0) { return false; }
      bin.Add(BinFileElementID.AlrenoRawData, _MeterItem.Data);
      return true;
    }

    protected override void decodeReadout(BinFile bin)
    {
      // Every AlrenoRawData element is decoded in turn, so if several are present the last one
      // decides the result.
      foreach (BinFileElement aElement in bin.Values)
      {
        if (aElement.ElementID == BinFileElementID.AlrenoRawData)
        {
          byte[] aBuf = aElement.AsBytes;
          FillResult(AlrenoMessageItem.Create(aBuf, 0, aBuf.Length));
        }
      }
    }

    public override void FillResult(string aMeterAddress)
    {
      // The address becomes the meter ID before the search, so the last message is searched for
      // it. When nothing matches, _MeterItem becomes null and the value fields keep their earlier
      // contents.
      _MeterID = aMeterAddress;
      _MeterItem = FindMeterItem();
      if (_MeterItem != null)
      {
        FillResult(_MeterItem);
      }
    }

    public override void FillReadout(object [] rdt_values)
    {
      base.FillReadout(rdt_values);
    }

    public override string GetFullReadoutInfo()
    {
      string aInfo = "";
      if (_MeterItem != null)
      {
        // Fixed items show the value, then the meter ID. Variable items show the identification
        // and reading parts, and each part is left out when its field is missing.
        if (_MeterItem.Kind == AlrenoMessageItemKind.Fixed)
        {
          aInfo = rsValue + ": " + ((AlrenoECRFixed)_MeterItem).Value.ToString() + "\r\n" +
              rsMeterID + ": " + ((AlrenoECRFixed)_MeterItem).MeterID + "\r\n";
        }
        else if (_MeterItem.Kind == AlrenoMessageItemKind.Variable)
        {
          AlrenoFieldIdentification aField;
          AlrenoFieldReading aReading;

          aField = (AlrenoFieldIdentification) ((AlrenoECRVariable)_MeterItem).Fields[AlrenoFieldKind.Identification];
          if (aField != null)
          {
            aInfo = rsMeterType + ": " + aField.MeterType.AsChar + " - " + aField.MeterType.ToString() + "\r\n" +
                rsMeterID + ": " + aField.MeterID + "\r\n";
          }

          aReading = (AlrenoFieldReading) ((AlrenoECRVariable)_MeterItem).Fields[AlrenoFieldKind.Reading];
          if (aReading != null)
          {
            aInfo += rsValue + ": " + aReading.Value.ToString();
            if (aReading.Unit != null)
            {
              // The unit is appended after a space only when the reading carries one.
              aInfo += ' ' + aReading.Unit.ToString();
            }
          }
        }
      }
      return aInfo;
    }

    public override string GetOneLineReadoutInfo()
    {
      string aInfo = "";
      if (_MeterItem != null)
      {
        if (_MeterItem.Kind == AlrenoMessageItemKind.Fixed)
        {
          // The one-line form is just the meter ID. It is empty when a variable item has no
          // identification field.
          aInfo = ((AlrenoECRFixed)_MeterItem).MeterID;
        }
        else if (_MeterItem.Kind == AlrenoMessageItemKind.Variable)
        {
          AlrenoFieldIdentification aField = (AlrenoFieldIdentification) ((AlrenoECRVariable)_MeterItem).Fields[AlrenoFieldKind.Identification];
          if (aField != null)
          {
            aInfo = aField.MeterID;
          }
        }
      }
      return aInfo;
    }

    public override string GetConfigStr()
    {
      ConfigStr aConfig = new ConfigStr();
      // Type is always written, and ID only when it is known and non-empty.
      aConfig["Type"] = Type.ToString();
      if (_MeterID != null && _MeterID != "") { aConfig["ID"] = _MeterID; }
      return aConfig.ToString();
    }

    internal void FillResult(AlrenoMessageItem aMeterItem)
    {
      _MeterItem = aMeterItem;
      if (aMeterItem != null)
      {
        // Any non-null item sets Type to 256, whatever its kind.
        Type = 256;
        if (aMeterItem.Kind == AlrenoMessageItemKind.Fixed)
        {
          _MeterID = aMeterItem.MeterID;
          _Value = aMeterItem.Value;
          // Fixed items are taken as already being in cubic meters.
          _ValueUnit = "m3";
        }
        else if (aMeterItem.Kind == AlrenoMessageItemKind.Variable)
        {
          _MeterID = aMeterItem.MeterID;
          double aValue = aMeterItem.Value;
          // A NaN value leaves _Value and _ValueUnit untouched. Otherwise the value is converted
          // from the meter's unit to m3, and a failed conversion throws.
          if (!Double.IsNaN(aValue))
          {
            string aUnit = GetUnit(aMeterItem.Unit);
            if (!Unit.Transform(aValue, aUnit, "m3", out _Value)) { throw new Exception(); }
            _ValueUnit = "m3";
          }
        }
      }
    }

    private string GetUnit(AlrenoUnit aAlrenoUnit)
    {
      // A missing unit means cubic meters. A Per value other than 0xFF, or a quantity outside the
      // six volume units mapped below, throws the unsupported meter type message.
      if (aAlrenoUnit == null) { return "m3"; }
      if (aAlrenoUnit.Per != 0xFF) { throw new Exception(rsUnsupportedMeterType); }
      switch(aAlrenoUnit.Quantity)
      {
        case AlrenoUnit.CubicMeter: return "m3";
        case AlrenoUnit.CubicFeet: return "ft3";
        case AlrenoUnit.CubicInch: return "in3";
        case AlrenoUnit.CubicYard: return "yd3";
        case AlrenoUnit.USGallon: return "gal";
        case AlrenoUnit.Liter: return "l";
      }
      throw new Exception(rsUnsupportedMeterType);
    }
  }
}
