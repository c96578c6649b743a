/*
 * Parses and rebuilds a comma-separated list of name=value pairs, keeping them in input order in a
 * NameValueCollection. The constructor walks the string with one shared index that getNextName,
 * getNextValue and getNextQuotedValue each advance, so each helper must leave the index on the
 * character where it stopped. A value with a comma or a leading quote is wrapped in double quotes,
 * with inner quotes doubled. ToString applies the same quoting, so its output parses back to the
 * same pairs.
 */
using System;
using System.Collections.Specialized;

namespace melroza
{
  public class ConfigStr
  {
    #region Constructors
    public ConfigStr()
    {
      list = new NameValueCollection();
    }

    /// <summary>
    /// Null or empty input gives an empty list. Example "a=1,b=\"x,y\"": name a stops on '=', value
    /// 1 stops on ',', then name b and quoted value x,y. Repeated names are merged by
    /// NameValueCollection.Add, so the indexer returns their values joined by commas.
    /// </summary>
    public ConfigStr(string str)
      : this()
    {
      if (str == null)
      {
        return;
      }
      string name, rawvalue;

      int i = 0;
      while (i < str.Length)
      {
        name = getNextName(str, ref i);
        // Steps over the '=' that getNextName left i on.
        i++;
        if (i < str.Length && str[i] == '"')
        {
          rawvalue = getNextQuotedValue(str, ref i);
        }
        else
        {
          rawvalue = getNextValue(str, ref i);
        }
        // Steps over the ',' after the value. At the end of the string this pushes i past Length
        // and ends the loop.
        i++;
        list.Add(name, rawvalue);
      }
    }
    #endregion

    #region Locals
    static private string rsParseError = "Error parsing";
    static private string rsParsePosition = "at position";
    static private string rsUnexpectedComa = "Unexpected coma (',').";
    static private string rsUnexpectedEnd = "Unexpected end of string.";
    static private string rsComaExpected = "Coma expected.";
    static private string rsInvalidName = "Invalid name";
    #endregion
    #region Properties
    public int Count
    {
      get { return list.Count; }
    }

    public System.Collections.Specialized.NameObjectCollectionBase.KeysCollection Names
    {
      get { return list.Keys; }
    }

    /// <summary>
    /// The getter returns null for an absent name. The setter rejects names containing ',' or '=',
    /// because those could not be parsed back, and stores a null value as an empty string.
    /// </summary>
    public string this[string name]
    {
      get
      {
        return list[name]; 
      }
      set 
      {
        if (name == null)
        {
          throw new ArgumentException(rsInvalidName + " 'null'.");
        }
        if (name.IndexOf(',') != -1 ||
          name.IndexOf('=') != -1)
        {
          throw new ArgumentException(rsInvalidName + " '" + name + "'.");
        }
        if (value == null)
        {
          list[name] = "";
          return;
        }
        list[name] = value; 
      }
    }
    #endregion
    #region Public methods

    public void Clear()
    {
      list.Clear();
    }

    public void Delete(string name)
    {
      list.Remove(name);
    }

    #endregion
    #region Private methods
    /// <summary>
    /// Collects every character up to '=', so value.Length equals the number of characters consumed
    /// and i lands on the '='. A ',' before the '=', or reaching the end of the string, throws
    /// FormatException, so a trailing name without a value is rejected.
    /// </summary>
    private static string getNextName(string str, ref int i)
    {
      string value = "";

      for (int j = i; j < str.Length; j++)
      {
        if (str[j] == '=')
        {
          break;
        }
        else if (str[j] == ',')
        {
          throw new FormatException(rsParseError + " '" + str + "'\r\n" +
            rsParsePosition + " " + j + ". " + rsUnexpectedComa);
        }
        else
        {
          value += str[j];
        }
      }
      i += value.Length;
      if (i >= str.Length)
      {
        throw new FormatException(rsParseError + " '" + str + "'\r\n" +
          rsParsePosition + " " + i + ". " + rsUnexpectedEnd);
      }

      return value;
    }

    private static string getNextValue(string str, ref int i)
    {
      string value = "";

      for (int j = i; j < str.Length; j++)
      {
        if (str[j] == ',')
        {
          break;
        }
        else
        {
          value += str[j];
        }
      }
      i += value.Length;
      return value;
    }

    /// <summary>
    /// i starts on the opening quote. A doubled quote yields one quote, so "a""b" reads as a"b.
    /// After the closing quote, i moves past it and must then be at the end or on a ','. A missing
    /// closing quote throws.
    /// </summary>
    private static string getNextQuotedValue(string str, ref int i)
    {
      string rvalue = "";
      int j;

      for (j = i + 1; j < str.Length; j++)
      {
        if (str[j] == '"')
        {
          if (j < str.Length - 1 &&
            str[j + 1] == '"')
          {
            j++;
          }
          else
          {
            break;
          }
        }
        rvalue += str[j];
      }

      if (j >= str.Length)
      {
        throw new FormatException(rsParseError + " '" + str + "'\r\n" +
          rsParsePosition + " " + i + ". " + rsUnexpectedEnd);
      }
      i = j + 1;
      if (i < str.Length && str[i] != ',')
      {
        throw new FormatException(rsParseError + " '" + str + "'\r\n" +
          rsParsePosition + " " + i + ". " + rsComaExpected);
      }

      return rvalue;
    }
    #endregion
    #region Public shared methods
    public static ConfigStr Parse(string str)
    {
      return new ConfigStr(str);
    }
    #endregion
    #region Conversions

    public override string ToString()
    {
      string sstr = "";

      for (int i = 0; i < list.Count; i++)
      {
        string name = list.Keys[i];
        string rawvalue = list[i];
        // Quotes only when needed: say "hi", ok becomes "say ""hi"", ok", while plain values,
        // including those with '=', are written as they are.
        if (rawvalue.IndexOf(',') != -1 ||
          (rawvalue.Length > 0 && rawvalue[0] == '"'))
        {
          rawvalue = rawvalue.Replace("\"", "\"\"");
          rawvalue = "\"" + rawvalue + "\"";
        }
        if (sstr.Length > 0)
        {
          sstr += ",";
        }
        sstr += name + "=" + rawvalue;
      }

      return sstr;
    }
    #endregion
    #region Private variables
    private NameValueCollection list;
    #endregion
  }
}
