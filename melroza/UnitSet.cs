/*
 * Keeps named sets of display units for counter IDs. They are stored as UnitSet elements under one
 * UnitSets root in an XML file in the data directory. Two built-in sets take their names from
 * resources and get hard-coded items when the file holds no items for them. The XML document, its
 * path and the current set name live in static fields, are loaded lazily, and every name lookup
 * goes through GetUnitSetNode, which turns the two built-in names into their fixed GUIDs first.
 * The chosen set is remembered as a GUID in the application configuration, and a UnitSet instance
 * is a list of UnitSetItem entries filled by Load and written back by Save.
 */
using System;
using System.IO;
using System.Resources;
using System.Collections.Generic;
using System.Xml;

using SelmeVia;

namespace melroza
{
    /// <summary>
    /// A loaded set is the list plus a name and a GUID; Load replaces all three, and Save uses
    /// _Name and _Guid to decide whether the stored GUID is kept.
    /// </summary>
    public class UnitSet : List<UnitSetItem>
    {
        /// <summary>
        /// The built-in set names are read from this resource on each access, so every comparison
        /// below is against the resource text, not a fixed literal.
        /// </summary>
        private static ResourceManager rm = new ResourceManagerEx("melroza.UnitSet");

        private static string rsWesternEuropeUnitSet { get { return rm.GetString("WesternEuropeUnitSet"); } }

        private static string rsEasternEuropeUnitSet { get { return rm.GetString("EasternEuropeUnitSet"); } }

        #region private
        private Guid _Guid;
        private string _Name;

        /// <summary>
        /// Fixed GUIDs that mark the two built-in sets both in the XML file and in the
        /// configuration; any other set saved by Save gets a random GUID.
        /// </summary>
        internal static Guid co_GUID_WesternEurope = new Guid(0x00000000, 0x0000, 0x0000, 0, 0, 0, 0, 0, 0, 0, 1);
        internal static Guid co_GUID_EasternEurope = new Guid(0x00000000, 0x0000, 0x0000, 0, 0, 0, 0, 0, 0, 0, 2);
        /// <summary>
        /// File layout: a UnitSets root holding UnitSet elements with Name and GUID attributes,
        /// each holding UnitSetItem elements with ID, Unit and CustomName attributes.
        /// </summary>
        internal const string co_FileName = "UnitSets.config";
        internal const string co_TagUnitSets = "UnitSets";
        internal const string co_TagUnitSet = "UnitSet";
        internal const string co_TagUnitSetItem = "UnitSetItem";
        internal const string co_AttrName = "Name";
        internal const string co_AttrGuid = "GUID";
        internal const string co_AttrID = "ID";
        internal const string co_AttrUnit = "Unit";
        internal const string co_AttrCustomName = "CustomName";
        internal const string co_KeyCurrent = "CurrentUnitSet";

        /// <summary>
        /// Static caches shared by all instances; _FileName and _XmlDocument are filled once and
        /// not reloaded, so later edits to the file on disk are not seen, while _CurrentSetName is
        /// also changed by the CurrentSetName setter.
        /// </summary>
        private static string _FileName;
        private static XmlDocument _XmlDocument;
        private static string _CurrentSetName;

        private static string FileName
        {
            get
            {
                if (_FileName == null)
                {
                    // Resolved only once, so the data directory in effect at the first call fixes
                    // the path for the rest of the process.
                    _FileName = Path.Combine(DataManager.Instance.DataDirPath, co_FileName);
                } // if
                return _FileName;
            } // get
        } // FileName

        private static XmlDocument XmlDocument
        {
            get
            {
                if (_XmlDocument == null)
                {
                    _XmlDocument = new XmlDocument();
                    // With no resolver, Load does not fetch external DTDs or entities that the
                    // file refers to.
                    _XmlDocument.XmlResolver = null;
                    if (File.Exists(FileName))
                    {
                        _XmlDocument.Load(FileName);
                    }
                    else
                    {
                        // A missing file gives a document holding only the XML declaration;
                        // UnitSetsNode adds the root later, and nothing reaches disk until Save.
                        _XmlDocument.AppendChild(_XmlDocument.CreateXmlDeclaration("1.0", "UTF-8", null));
                    } // if
                } // if
                return _XmlDocument;
            } // get
        } // XmlDocument

        private static XmlNode UnitSetsNode
        {
            get
            {
                // Reading the XmlDocument property first guarantees _XmlDocument exists, which is
                // why the next lines can use the field directly.
                if (XmlDocument.DocumentElement == null)
                {
                    _XmlDocument.AppendChild(_XmlDocument.CreateElement(co_TagUnitSets));
                } // if
                return _XmlDocument.DocumentElement;
            } // get
        } // UnitSetsNode

        /// <summary>
        /// The getter turns the configured GUID into a display name once and caches it; the setter
        /// turns a name back into a GUID and persists it.
        /// </summary>
        public static string CurrentSetName
        {
            get
            {
                if (_CurrentSetName == null)
                {
                    ConfigurationFileXml conf = DataManager.Instance.RdtConfig;
                    // The configuration holds a GUID string, not a name, so the built-in sets are
                    // found again even when their resource text changes.
                    String unitSetGuid = (String)conf.GetValue(null, co_KeyCurrent, typeof(String), null);
                    if (unitSetGuid != null)
                    {
                        // An unparsable value becomes Guid.Empty, which matches neither built-in
                        // GUID, so it goes to the search among stored nodes.
                        Guid g = GuidFromString(unitSetGuid);
                        if (g == co_GUID_WesternEurope)
                        {
                            _CurrentSetName = rsWesternEuropeUnitSet;
                        }
                        else if (g == co_GUID_EasternEurope)
                        {
                            _CurrentSetName = rsEasternEuropeUnitSet;
                        }
                        else
                        {
                            XmlNode n = GetUnitSetNode(g);
                            if (n != null)
                            {
                                XmlAttribute a = n.Attributes[co_AttrName];
                                if (a != null)
                                {
                                    _CurrentSetName = a.Value;
                                } // if
                            } // if
                        } // if
                    } // if
                    // A missing key, an unknown GUID, or a stored set whose Name is empty or
                    // whitespace all fall back to the Western Europe name.
                    if ((_CurrentSetName == null) || (_CurrentSetName.Trim() == ""))
                    {
                        _CurrentSetName = rsWesternEuropeUnitSet;
                    } // if
                } // if
                return _CurrentSetName;
            } // get
            set
            {
                // Assigning the cached name again writes nothing; this comparison is
                // case-sensitive, while the name lookups below ignore case.
                if (value != _CurrentSetName)
                {
                    // Default kept when the name matches no built-in set and no stored node with a
                    // GUID attribute, so such a name is persisted as the Western Europe GUID while
                    // _CurrentSetName still takes the given text.
                    Guid g = co_GUID_WesternEurope;
                    if (String.Compare(value, rsWesternEuropeUnitSet, true) == 0)
                    {
                        g = co_GUID_WesternEurope;
                    }
                    else if (String.Compare(value, rsEasternEuropeUnitSet, true) == 0)
                    {
                        g = co_GUID_EasternEurope;
                    }
                    else
                    {
                        // Built-in names were handled above, so this call only reaches the
                        // Name-attribute search in GetUnitSetNode.
                        XmlNode n = GetUnitSetNode(value);
                        if (n != null)
                        {
                            XmlAttribute a = n.Attributes[co_AttrGuid];
                            if (a != null)
                            {
                                g = GuidFromString(a.Value);
                            } // if
                        } // if
                    } // if
                    ConfigurationFileXml conf = DataManager.Instance.RdtConfig;
                    conf.SetValue(null, co_KeyCurrent, g);
                    // The configuration is written to disk at once on every change of the current
                    // set.
                    conf.Save();
                    _CurrentSetName = value;
                } // if
            } // set
        } // CurrentSetName

        /// <summary>
        /// Names offered for selection: stored sets in file order, built-in sets under their
        /// resource names, then each built-in name not yet listed, so both appear even with an
        /// empty file.
        /// </summary>
        public static string[] SetNames
        {
            get
            {
                List<string> result = new List<string>();
                if (UnitSetsNode != null)
                {
                    foreach (XmlNode n in UnitSetsNode)
                    {
                        // Nodes without a GUID attribute are skipped here, even when they carry a
                        // Name.
                        XmlAttribute a = n.Attributes[co_AttrGuid];
                        if (a != null)
                        {
                            Guid g = GuidFromString(a.Value);
                            // A stored node carrying a built-in GUID is listed under the resource
                            // name, whatever its Name attribute says.
                            if (g == co_GUID_WesternEurope)
                            {
                                result.Add(rsWesternEuropeUnitSet);
                            }
                            else if (g == co_GUID_EasternEurope)
                            {
                                result.Add(rsEasternEuropeUnitSet);
                            }
                            else
                            {
                                a = n.Attributes[co_AttrName];
                                if (a != null)
                                {
                                    result.Add(a.Value);
                                } // if
                            } // if
                        } // if
                    } // foreach node
                } // if Root
                // Appended after the stored sets, so built-in sets missing from the file come
                // last, Western Europe before Eastern Europe.
                if (result.IndexOf(rsWesternEuropeUnitSet) == -1)
                {
                    result.Add(rsWesternEuropeUnitSet);
                } // if
                if (result.IndexOf(rsEasternEuropeUnitSet) == -1)
                {
                    result.Add(rsEasternEuropeUnitSet);
                } // if
                return result.ToArray();
            } // get
        } // SetNames
        #endregion private

        #region public
        public string Name
        {
            get { return _Name; }
        } // Name

		/// <summary>
		/// Gives an empty set with no name and an empty GUID; Save on it writes a new random GUID.
		/// </summary>
		public UnitSet()
		{
		} // UnitSet

        public UnitSet(string aSetName)
        {
            Load(aSetName);
        } // UnitSet

        /// <summary>
        /// Builds a new instance from the cached name on each call, so callers never share one
        /// list.
        /// </summary>
        public static UnitSet GetCurrent()
        {
            return new UnitSet(CurrentSetName);
        } // GetCurrent

        /// <summary>
        /// Precedence: a stored node with at least one item wins, even for a built-in name;
        /// otherwise a built-in name gets its hard-coded list; any other name leaves the set empty,
        /// and _Name takes the given text in every case.
        /// </summary>
        public void Load(string aSetName)
        {
            Clear();
            _Guid = Guid.Empty;
            XmlNode n = GetUnitSetNode(aSetName);
            // A stored node with no items counts as absent, so a built-in set saved empty comes
            // back with its hard-coded items on the next Load.
            if ((n != null) && (n.ChildNodes.Count > 0))
            {
                foreach (XmlNode child in n)
                {
                    // Every child node becomes an item, without checking its element name.
                    Add(new UnitSetItem(child));
                } // for
                // A node without a GUID attribute leaves _Guid empty, so the next Save under this
                // name writes a new random GUID.
                XmlNode a = n.Attributes[co_AttrGuid];
                if (a != null)
                {
                    _Guid = GuidFromString(a.Value);
                } // if
            }
            else if (String.Compare(aSetName, rsWesternEuropeUnitSet, true) == 0)
            {
                // Hard-coded defaults; the two-argument constructor fills each CustomName from
                // Counter.GetName.
                Add(new UnitSetItem((int)Counter.Enum.Energy_e, "MWh"));
                Add(new UnitSetItem((int)Counter.Enum.Energy_E, "kWh"));
                Add(new UnitSetItem((int)Counter.Enum.Power_P, "kW"));
                Add(new UnitSetItem((int)Counter.Enum.Power_P_1, "kW"));
                Add(new UnitSetItem((int)Counter.Enum.Volume_v, "m3"));
                Add(new UnitSetItem((int)Counter.Enum.Flow_q, "m3/h"));
                Add(new UnitSetItem((int)Counter.Enum.Temperature_t, "C"));
                Add(new UnitSetItem((int)Counter.Enum.Temperature_T, "K"));
                Add(new UnitSetItem((int)Counter.Enum.Weight_m, "kg"));
                Add(new UnitSetItem((int)Counter.Enum.Flow_qmperH, "kg/h"));
                Add(new UnitSetItem((int)Counter.Enum.Pressure_p, "bar"));
                Add(new UnitSetItem((int)Counter.Enum.Voltage_U, "V"));
                Add(new UnitSetItem((int)Counter.Enum.Current_I, "A"));
                Add(new UnitSetItem((int)Counter.Enum.Volume_vb, "m3"));
                Add(new UnitSetItem((int)Counter.Enum.Volume_vs, "m3"));
                Add(new UnitSetItem((int)Counter.Enum.Flow_qs, "m3/h"));
                Add(new UnitSetItem((int)Counter.Enum.Flow_qb, "m3/h"));
                Add(new UnitSetItem((int)Counter.Enum.Power_Pb, "kW"));
                Add(new UnitSetItem((int)Counter.Enum.Power_Ps, "kW"));
                Add(new UnitSetItem((int)Counter.Enum.Temperature_tb, "C"));
                Add(new UnitSetItem((int)Counter.Enum.Temperature_ts, "C"));
                Add(new UnitSetItem((int)Counter.Enum.Temperature_tT, "C"));
                Add(new UnitSetItem((int)Counter.Enum.Temperature_tK, "C"));
                Add(new UnitSetItem((int)Counter.Enum.Temperature_tR, "C"));
                Add(new UnitSetItem((int)Counter.Enum.Temperature_tz, "C"));
                Add(new UnitSetItem((int)Counter.Enum.Energy_eb, "MWh"));
                Add(new UnitSetItem((int)Counter.Enum.Energy_es, "MWh"));
                Add(new UnitSetItem((int)Counter.Enum.Energy_ews, "MWh"));
                Add(new UnitSetItem((int)Counter.Enum.DigVolume_vb, "m3"));
                Add(new UnitSetItem((int)Counter.Enum.DigVolume_vs, "m3"));
                Add(new UnitSetItem((int)Counter.Enum.DigVolume_ws, "m3"));
                Add(new UnitSetItem((int)Counter.Enum.Energy_angf, "MWh"));
                Add(new UnitSetItem((int)Counter.Enum.Energy_tnb, "kWh"));
                Add(new UnitSetItem((int)Counter.Enum.Energy_tns, "kWh"));
                Add(new UnitSetItem((int)Counter.Enum.Energy_ewsn, "kWh"));
                // Gives the built-in GUID, so a Save under the same name stores the list under
                // that GUID and later lookups by GUID find it.
                _Guid = co_GUID_WesternEurope;
            }
            else if (String.Compare(aSetName, rsEasternEuropeUnitSet, true) == 0)
            {
                // Same counters in the same order as the Western Europe list; only the entries
                // that use MWh there use GJ here.
                Add(new UnitSetItem((int)Counter.Enum.Energy_e, "GJ"));
                Add(new UnitSetItem((int)Counter.Enum.Energy_E, "kWh"));
                Add(new UnitSetItem((int)Counter.Enum.Power_P, "kW"));
                Add(new UnitSetItem((int)Counter.Enum.Power_P_1, "kW"));
                Add(new UnitSetItem((int)Counter.Enum.Volume_v, "m3"));
                Add(new UnitSetItem((int)Counter.Enum.Flow_q, "m3/h"));
                Add(new UnitSetItem((int)Counter.Enum.Temperature_t, "C"));
                Add(new UnitSetItem((int)Counter.Enum.Temperature_T, "K"));
                Add(new UnitSetItem((int)Counter.Enum.Weight_m, "kg"));
                Add(new UnitSetItem((int)Counter.Enum.Flow_qmperH, "kg/h"));
                Add(new UnitSetItem((int)Counter.Enum.Pressure_p, "bar"));
                Add(new UnitSetItem((int)Counter.Enum.Voltage_U, "V"));
                Add(new UnitSetItem((int)Counter.Enum.Current_I, "A"));
                Add(new UnitSetItem((int)Counter.Enum.Volume_vb, "m3"));
                Add(new UnitSetItem((int)Counter.Enum.Volume_vs, "m3"));
                Add(new UnitSetItem((int)Counter.Enum.Flow_qs, "m3/h"));
                Add(new UnitSetItem((int)Counter.Enum.Flow_qb, "m3/h"));
                Add(new UnitSetItem((int)Counter.Enum.Power_Pb, "kW"));
                Add(new UnitSetItem((int)Counter.Enum.Power_Ps, "kW"));
                Add(new UnitSetItem((int)Counter.Enum.Temperature_tb, "C"));
                Add(new UnitSetItem((int)Counter.Enum.Temperature_ts, "C"));
                Add(new UnitSetItem((int)Counter.Enum.Temperature_tT, "C"));
                Add(new UnitSetItem((int)Counter.Enum.Temperature_tK, "C"));
                Add(new UnitSetItem((int)Counter.Enum.Temperature_tR, "C"));
                Add(new UnitSetItem((int)Counter.Enum.Temperature_tz, "C"));
                Add(new UnitSetItem((int)Counter.Enum.Energy_eb, "GJ"));
                Add(new UnitSetItem((int)Counter.Enum.Energy_es, "GJ"));
                Add(new UnitSetItem((int)Counter.Enum.Energy_ews, "GJ"));
                Add(new UnitSetItem((int)Counter.Enum.DigVolume_vb, "m3"));
                Add(new UnitSetItem((int)Counter.Enum.DigVolume_vs, "m3"));
                Add(new UnitSetItem((int)Counter.Enum.DigVolume_ws, "m3"));
                Add(new UnitSetItem((int)Counter.Enum.Energy_angf, "GJ"));
                Add(new UnitSetItem((int)Counter.Enum.Energy_tnb, "kWh"));
                Add(new UnitSetItem((int)Counter.Enum.Energy_tns, "kWh"));
                Add(new UnitSetItem((int)Counter.Enum.Energy_ewsn, "kWh"));
                _Guid = co_GUID_EasternEurope;
            } // if
            _Name = aSetName;
        } // Load

        /// <summary>
        /// Writes this list under aSetName, replacing the node GetUnitSetNode finds or appending a
        /// new one, then saves the whole document.
        /// </summary>
        public void Save(string aSetName)
        {
            // Reading UnitSetsNode first loads the document and makes sure the root exists, which
            // the later direct uses of _XmlDocument depend on.
            XmlNode root = UnitSetsNode;
            XmlNode n = GetUnitSetNode(aSetName);
            if (n != null)
            {
                // RemoveAll drops the old attributes along with the items, which is why Name and
                // GUID are written again below.
                n.RemoveAll();
            }
            else
            {
                n = _XmlDocument.CreateElement(co_TagUnitSet);
                root.AppendChild(n);
            } // if
            XmlAttribute a = _XmlDocument.CreateAttribute(co_AttrName);
            a.Value = aSetName;
            n.Attributes.Append(a);
            a = _XmlDocument.CreateAttribute(co_AttrGuid);
            // The loaded GUID is kept only when saving under the name it was loaded with, ignoring
            // case. Example: load the Western Europe set and save it as a new name, and the copy
            // gets a random GUID instead of the built-in one.
            if ((_Guid == Guid.Empty) || (String.Compare(aSetName, _Name, true) != 0))
            {
                a.Value = Guid.NewGuid().ToString();
            }
            else
            {
                a.Value = _Guid.ToString();
            } // if
            n.Attributes.Append(a);
            // Items are written in list order, one element each with ID, Unit and CustomName.
            foreach (UnitSetItem i in this)
            {
                XmlNode c = _XmlDocument.CreateElement(co_TagUnitSetItem);
                XmlAttribute b = _XmlDocument.CreateAttribute(co_AttrID);
                b.Value = i.ID.ToString();
                c.Attributes.Append(b);
                b = _XmlDocument.CreateAttribute(co_AttrUnit);
                b.Value = i.Unit;
                c.Attributes.Append(b);
                b = _XmlDocument.CreateAttribute(co_AttrCustomName);
                b.Value = i.CustomName;
                c.Attributes.Append(b);
                n.AppendChild(c);
            } // for
            // The whole document is written each time, including every other stored set.
            _XmlDocument.Save(FileName);
        } // Save

        /// <summary>
        /// Search order: this set, then a freshly loaded Western Europe set (stored items if the
        /// file has them, else the hard-coded list), then a new item with an empty unit; the first
        /// match by ID wins. Example: a custom set lacking Energy_e gives the Western Europe MWh
        /// entry.
        /// </summary>
        public UnitSetItem GetItemByCounterID(int aCounterID)
        {
            foreach (UnitSetItem i in this)
            {
                if (i.ID == aCounterID)
                {
                    return i;
                } // if
            } // for
            // Skipped when this set is the Western Europe set, which was just searched; the name
            // test ignores case.
            if (String.Compare(_Name, rsWesternEuropeUnitSet, true) != 0)
            {
                UnitSet wset = new UnitSet(rsWesternEuropeUnitSet);
                foreach (UnitSetItem i in wset)
                {
                    if (i.ID == aCounterID)
                    {
                        return i;
                    } // if
                } // for
            }
            // This fallback item is not added to the set; its CustomName comes from
            // Counter.GetName.
            return new UnitSetItem(aCounterID, "");
        } // GetItemByCounterID

        public string GetUnitByCounterID(int aCounterID)
        {
            // GetItemByCounterID always returns an item, so an unknown ID gives an empty unit
            // here.
            return GetItemByCounterID(aCounterID).Unit;
        } // GetUnitByCounterID
        #endregion public

        #region private

        /// <summary>
        /// Built-in names are resolved only by GUID, so a stored node that has a built-in name but
        /// another GUID is never found by that name.
        /// </summary>
        private static XmlNode GetUnitSetNode(string aSetName)
        {
            Guid g = Guid.Empty;
            if (String.Compare(aSetName, rsWesternEuropeUnitSet, true) == 0)
            {
                g = co_GUID_WesternEurope;
            }
            else if (String.Compare(aSetName, rsEasternEuropeUnitSet, true) == 0)
            {
                g = co_GUID_EasternEurope;
            } // if
            if (g != Guid.Empty)
            {
                return GetUnitSetNode(g);
            } // if
            // Any other name matches the first node whose Name equals aSetName, ignoring case.
            foreach (XmlNode n in UnitSetsNode.ChildNodes)
            {
                XmlAttribute a = n.Attributes[co_AttrName];
                if ((a != null) && (String.Compare(a.Value, aSetName, true) == 0))
                {
                    return n;
                } // if
            } // for
            return null;
        } // GetUnitSetNode

        /// <summary>
        /// Returns the first UnitSet node whose GUID attribute parses to aGuid; a GUID attribute
        /// that can't be parsed counts as Guid.Empty.
        /// </summary>
        private static XmlNode GetUnitSetNode(Guid aGuid)
        {
            foreach (XmlNode n in UnitSetsNode.ChildNodes)
            {
                XmlAttribute a = n.Attributes[co_AttrGuid];
                if ((a != null) && (GuidFromString(a.Value) == aGuid))
                {
                    return n;
                } // if
            } // for
            return null;
        } // GetUnitSetNode

        /// <summary>
        /// Any parse failure, including null, gives Guid.Empty instead of an exception, so callers
        /// only compare against Empty or the built-in GUIDs.
        /// </summary>
        private static Guid GuidFromString(string aValue)
        {
            try
            {
                return new Guid(aValue);
            }
            catch
            {
                return Guid.Empty;
            }
        } // GuidFromString
        #endregion private
    } // UnitSet

    /// <summary>
    /// One counter entry of a set, holding the same ID, unit and display name as the attributes of
    /// a UnitSetItem element.
    /// </summary>
    public class UnitSetItem
    {
        #region private
        private int _ID;

        private string _Unit;

        private string _CustomName;
        #endregion private

        #region public
        public int ID
        {
            get { return _ID; }
            set { _ID = value; }
        } // ID

        public string Unit
        {
            get { return _Unit; }
            set { _Unit = value; }
        } // Unit

        public string CustomName
        {
            get { return _CustomName; }
            set { _CustomName = value; }
        } // CustomName

        /// <summary>
        /// Reads the three attributes; each missing one leaves its field at its default, 0 or null.
        /// </summary>
        internal UnitSetItem(XmlNode aSource)
        {
            XmlAttribute a = aSource.Attributes[UnitSet.co_AttrID];
            if (a != null)
            {
                Utils.TryParse(a.Value, out _ID);
            }
            a = aSource.Attributes[UnitSet.co_AttrUnit];
            if (a != null)
            {
                _Unit = a.Value;
            } // if
            a = aSource.Attributes[UnitSet.co_AttrCustomName];
            if (a != null)
            {
                _CustomName = a.Value;
            } // if
        } // UnitSetItem

        /// <summary>
        /// The ID is narrowed to short for the name lookup.
        /// </summary>
        internal UnitSetItem(int aID, string aUnit)
        {
            _ID = aID;
            _Unit = aUnit;
            _CustomName = Counter.GetName((short)aID);
        } // UnitSetItem
        #endregion public
    } // UnitSetItem

    /// <summary>
    /// Wraps one byte kind code; the implicit conversions both ways let a byte and an EventKind
    /// stand in for each other.
    /// </summary>
    public struct EventKind
    {
        #region private
        private byte _Value;

        private EventKind(byte aValue)
        {
            _Value = aValue;
        } // EventKind
        #endregion private

        #region consts
        /// <summary>
        /// The four codes GetName knows; every other byte gets the unknown text.
        /// </summary>
        public const byte Info = 0;
        public const byte Warning = 1;
        public const byte Alarm = 2;
        public const byte Error = 3;

        // names the readers use for the kinds above
        public const byte ekInfo = Info;
        /// <summary>
        /// These aliases share values with the four codes above, so GetName can't tell them apart;
        /// Reading, for example, gives the Alarm text.
        /// </summary>
        public const byte beSetupComment = Info;
        public const byte Alert = Warning;
        public const byte Reading = Alarm;
        public const byte SIRTEvent = Error;
        #endregion consts

        #region public
        /// <summary>
        /// Maps a code to its resource text; for example 2 gives the Alarm text and 7 the unknown
        /// text.
        /// </summary>
        public static string GetName(byte id)
        {
            switch (id)
            {
                case Info:
                    return EventKindResources.rsInfo;
                case Warning:
                    return EventKindResources.rsWarning;
                case Alarm:
                    return EventKindResources.rsAlarm;
                case Error:
                    return EventKindResources.rsError;
                default:
                    return EventKindResources.rsUnknown;
            } // switch
        } // GetName

        public static implicit operator byte(EventKind aValue)
        {
            return aValue._Value;
        } // byte

        /// <summary>
        /// Any byte is accepted, including values outside the four named codes.
        /// </summary>
        public static implicit operator EventKind(byte aValue)
        {
            return new EventKind(aValue);
        } // EventKind
        #endregion public
    } // EventKind
} // melroza
