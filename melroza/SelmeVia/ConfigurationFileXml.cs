using System;
using System.Xml;
using System.IO;
using System.Reflection;
using System.Collections.Generic;
using System.Globalization;

namespace SelmeVia
{
  /// <summary>
  /// Represents a configuration (*.config) file.
  /// </summary>
  public class ConfigurationFileXml
  {
    private string configDir;
    private string fileName;
    private XmlDocument doc;
    private XmlNode appSettings;
    private FileInfo _codeBaseInfo;
    private FileInfo codeBaseInfo
    {
      get
      {
        if (_codeBaseInfo == null)
          _codeBaseInfo = new FileInfo(Assembly.GetExecutingAssembly().Location);
        return _codeBaseInfo;
      }
    }

    private static string rsNotLoaded = "Config file is not loaded.";
    private static string rsKeyIsNull = "Key cannot be null.";
    private static string rsInvalidFile = "Invalid configuration file. Cannot find a root element 'configuration'.";

    private bool changed
    {
      get
      {
        FileInfo vInfo = new FileInfo(fileName);
        return vInfo.LastWriteTime != _LastWriteTime;
      }
      set
      {
        if (!value)
        {
          FileInfo vInfo = new FileInfo(fileName);
          _LastWriteTime = vInfo.LastWriteTime;
        }
      }
    }
    private DateTime _LastWriteTime = DateTime.MinValue;

    /// <summary>
    /// Creates an instance of a ConfigurationFileXml class in the same directory as the executable and having the same
    /// basename as the executable, plus the extension ".config".
    /// </summary>
    public ConfigurationFileXml()
    {
      configDir = codeBaseInfo.DirectoryName + '\\';
      fileName = getFileName();
      doc = new XmlDocument();
    }

    /// <summary>
    /// Creates an instance of a ConfigurationFileXml class in the specified directory, having the same
    /// basename as the executable, plus the extension ".config".
    /// </summary>
    /// <param name="aConfigDir">The directory to save and load the configuration file to and from.</param>
    public ConfigurationFileXml(string aConfigDir)
    {
      configDir = aConfigDir;
      if ((configDir.Length > 0) && (configDir[configDir.Length - 1] != '\\'))
        configDir += "\\";
      fileName = this.getFileName();
      doc = new XmlDocument();
    }

    /// <summary>
    /// Creates an instance of a ConfigurationFileXml class in the specified directory and filename.
    /// </summary>
    /// <param name="aConfigDir">The directory to save and load the configuration file to and from.</param>
    /// <param name="aConfigFileName">The name of the configuration file to save and load settings to and from.</param>
    public ConfigurationFileXml(string aConfigDir, string aConfigFileName)
    {
      configDir = aConfigDir;
      if ((configDir.Length > 0) && (configDir[configDir.Length - 1] != '\\'))
        configDir += "\\";
      fileName = configDir + aConfigFileName;
      doc = new XmlDocument();
    }

    /// <summary>
    /// Removes the specified section, if it exists, along with all of its keys.  You must call Save to save changes to the actual file.
    /// </summary>
    /// <param name="section">Name of the section, or backslash delimited path to the section.  You can include a leading and/or
    /// trailing backslash between section names.</param>
    public void DeleteSection(string section)
    {
      XmlNode curSection = getCurrentSection(section, false);
      if ((curSection != null) && (curSection.ParentNode != null) && (curSection != appSettings))
        curSection.ParentNode.RemoveChild(curSection);
    }

    /// <summary>
    /// Gets a reference to the current section specified, or null if the section specified does not exist.
    /// </summary>
    /// <param name="section">Section name, or backslash delimited path to the section.  You can include a leading and/or
    /// trailing backslash between section names.</param>
    /// <param name="create">True to automatically create the section if it does not exist; otherwise false.</param>
    /// <returns>A reference to the specified section.</returns>
    private XmlNode getCurrentSection(string section, bool create)
    {
      if (appSettings == null)
        throw new InvalidOperationException(rsNotLoaded);

      if (section == null)
        section = "";
      if ((section.Length > 0) && (section[0] == '\\'))
        section = section.Remove(0, 1);
      if ((section.Length > 0) && (section[section.Length - 1] == '\\'))
        section = section.Remove(section.Length - 1, 1);
      string[] vNames = section.Split('\\');

      XmlNode vCurrent = this.appSettings;
      if (vNames[0] != "")
        for (int i = 0; i < vNames.Length; i++)
        {
          XmlNode vPrev = vCurrent;
          vCurrent = vCurrent[vNames[i]];
          if (vCurrent == null)
          {
            if (!create)
              break;
            vCurrent = doc.CreateNode(XmlNodeType.Element, vNames[i], null);
            vPrev.AppendChild(vCurrent);
          }
        }

      return vCurrent;
    }

    private string getFileName()
    {
      string result = configDir + codeBaseInfo.Name;
      result += ".config";
      return result;
    }

    /// <summary>
    /// Gets the value of specified key in the last section specified.  If the key does not exist or is null, null is 
    /// returned.
    /// </summary>
    /// <param name="section">Section name, or a backslash-delimited path to the section.  You can include a
    /// leading and/or trailing backslash.</param>
    /// <param name="key">Name of the key.</param>
    /// <param name="valueType">The .NET type that the value should be returned as.</param>
    /// <returns>An object containing the value of the key, or null if the key does not exist or was not
    /// previously set.</returns>
    public object GetValue(string section, string key, Type valueType)
    {
      if (key == null)
        throw new ArgumentException(rsKeyIsNull);
      XmlNode vCurrent = getCurrentSection(section, false);
      if (vCurrent == null)
        return null;

      foreach (XmlNode vKey in vCurrent.ChildNodes)
      {
        if ((vKey.Name.ToLower() == "add") && (vKey.Attributes["key"] != null) && 
            (vKey.Attributes["key"].Value.ToLower() == key.ToLower()) && (vKey.Attributes["value"] != null))
          return parseValue(vKey.Attributes["value"].Value, valueType);
      }
      return null;
    }

    /// <summary>
    /// Gets the value of specified key in the last section specified.  If the key does not exist or is null, the
    /// default value specified is returned.
    /// </summary>
    /// <param name="section">Section name, or a backslash-delimited path to the section.  You can include a
    /// leading and/or trailing backslash.</param>
    /// <param name="key">Name of the key.</param>
    /// <param name="valueType">The .NET type that the value should be returned as.</param>
    /// <param name="defaultValue">Value to return if the key does not exist or is null.</param>
    /// <returns>An object containing the value of the key, or the specified default value if the key does not exist or 
    /// was not previously set.</returns>
    public object GetValue(string section, string key, Type valueType, object defaultValue)
    {
      object result = GetValue(section, key, valueType);
      if (result == null)
        return defaultValue;
      return result;
    }

    /// <summary>
    /// Returns an array of key names in the current or specified section.  Null is returned if the section does not exist.
    /// </summary>
    /// <param name="section">name of the section to retrieve, or a backslash-delimited path to the section.  You can include a
    /// leading and/or trailing backslash.</param>
    /// <returns>An array of key names.</returns>
    public string[] GetKeyNames(string section)
    {
      XmlNode vCurrent = getCurrentSection(section, false);
      if (vCurrent == null)
        return null;
      List<string> result = new List<string>();
      foreach (XmlNode vKey in vCurrent.ChildNodes)
        if (vKey.Name.ToLower() == "add")
        {
          string vStr = (vKey.Attributes["key"] != null) ? vKey.Attributes["key"].Value : null;
          if (vStr != null)
            result.Add(vStr);
        }
      return result.ToArray();
    }

    /// <summary>
    /// Loads a configuration file from disk, parsing its contents.
    /// </summary>
    public void Load()
    {
      if (changed)
      {
        if (!Directory.Exists(configDir))
          Directory.CreateDirectory(configDir);
        doc.XmlResolver = null;
        try
        {
          doc.Load(fileName);
        }catch(FileNotFoundException) { }
        if (doc.DocumentElement == null)
          doc.LoadXml("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<configuration>\n</configuration>");
        if (doc.DocumentElement.Name.ToLower() != "configuration")
          throw new IOException(rsInvalidFile);
        appSettings = doc.DocumentElement["appSettings"];
        if (appSettings == null)
        {
          appSettings = doc.CreateNode(XmlNodeType.Element, "appSettings", null);
          doc.DocumentElement.AppendChild(appSettings);
        }
        changed = false;
      }
    }

    private object parseValue(string val, Type valType)
    {
      if (valType == typeof(bool))
        return bool.Parse(val);
      if (valType == typeof(byte))
        return byte.Parse(val);
      if (valType == typeof(DateTime))
        return DateTime.Parse(val, CultureInfo.InvariantCulture);
      if (valType == typeof(decimal))
        return decimal.Parse(val, CultureInfo.InvariantCulture);
      if (valType == typeof(double))
        return double.Parse(val, CultureInfo.InvariantCulture);
      if (valType == typeof(short))
        return short.Parse(val);
      if (valType == typeof(int))
        return int.Parse(val);
      if (valType == typeof(long))
        return long.Parse(val);
      if (valType == typeof(float))
        return float.Parse(val, CultureInfo.InvariantCulture);
      if (valType == typeof(ushort))
        return ushort.Parse(val);
      if (valType == typeof(uint))
        return uint.Parse(val);
      if (valType == typeof(ulong))
        return ulong.Parse(val);
      if (valType == typeof(char))
      {
        if (val.Length == 0)
          return '\x00';
        return val[0];
      }
      if (valType.IsEnum)
        return Enum.ToObject(valType, int.Parse(val));
      return val;
    }

    /// <summary>
    /// Saves the current configuration file to disk.
    /// </summary>
    public void Save()
    {
      doc.Save(fileName);
      changed = false;
    }

    /// <summary>
    /// Checks a section for existence.
    /// </summary>
    /// <param name="section">Section name, or a backslash-delimited path to the section.  You may include
    /// the leading and/or trailing backslash.</param>
    /// <returns>True if the section exists; false otherwise.</returns>
    public bool SectionExists(string section)
    {
      return (getCurrentSection(section, false) != null);
    }

    /// <summary>
    /// Sets the value for the specified key in the last section specified.  Call Save to save the changes to 
    /// the actual file.
    /// </summary>
    /// <param name="section">The section or backslash-delimited path to the section that the specified key is stored in.</param>
    /// <param name="key">Name of the key to save.  Cannot be null.</param>
    /// <param name="val">The value this key should be set to.</param>
    public void SetValue(string section, string key, object val)
    {
      if (key == null)
        throw new ArgumentException(rsKeyIsNull);

      XmlNode vCurrent = getCurrentSection(section, true);
      // see if a node exists using the existing key to replace.
      foreach (XmlNode vKey in vCurrent.ChildNodes)
      {
        if ((vKey.Name.ToLower() == "add") && (vKey.Attributes["key"] != null) && (vKey.Attributes["key"].Value.ToLower() == key.ToLower()))
          // replace previous value by first removing, then re-adding after.
          vCurrent.RemoveChild(vKey);
      }

      if (val != null)
      {
        XmlNode vChild = doc.CreateNode(XmlNodeType.Element, "add", null);
        XmlAttribute vKey = doc.CreateAttribute(null, "key", null);
        vKey.Value = key;
        vChild.Attributes.Append(vKey);
        vKey = doc.CreateAttribute(null, "value", null);
        vKey.Value = valueToString(val);
        vChild.Attributes.Append(vKey);
        vCurrent.AppendChild(vChild);
      }
    }

    private string valueToString(object val)
    {
      if (val == null)
        return null;
      if (val.GetType() == typeof(double))
        return ((double)val).ToString(CultureInfo.InvariantCulture);
      if (val.GetType() == typeof(float))
        return ((float)val).ToString(CultureInfo.InvariantCulture);
      if (val.GetType() == typeof(decimal))
        return ((decimal)val).ToString(CultureInfo.InvariantCulture);
      if (val.GetType() == typeof(DateTime))
        return ((DateTime)val).ToString(CultureInfo.InvariantCulture);
      if (val.GetType().IsEnum)
        return ((int)val).ToString();
      return val.ToString();
    }
  }

}
