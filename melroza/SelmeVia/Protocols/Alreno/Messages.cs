using System;
using System.Text;
using System.Collections;

namespace SelmeVia.Protocols.Alreno
{
  #region AlrenoMessage
  /// <summary>
  /// Class representing a single Alreno message.
  /// </summary>
  public class AlrenoMessage
  {
    public const byte STX = 0x02;
    public const byte ETX = 0x03;
    public const byte CR  = 0x0D;
    public const byte RS  = 0x1E;
    private byte[]             _Data;
    private AlrenoMessageItem[] _Items;
    /// <summary>
    /// Alreno message as array of bytes.
    /// </summary>
    public byte[] Data { get { return _Data; } }

    /// <summary>
    /// Creating new message mased on array of bytes.
    /// </summary>
    /// <param name="aData"></param>
    public AlrenoMessage(byte[] aData)
    {
      _Data = aData;
    }

    /// <summary>
    /// Method checks if the message contains valid data.
    /// </summary>
    /// <returns></returns>
    public bool IsValid()
    {
      return GetLength(_Data, 0) > 0;
    }
    /// <summary>
    /// Method checks if the data looks like a valid message.
    /// </summary>
    /// <returns></returns>
    public static bool IsValid(byte[] aData)
    {
      return GetLength(aData, 0) > 0;
    }

    /// <summary>
    /// Method gets the length of the message.
    /// </summary>
    public static int GetLength(byte[] aData, int aOffset)
    {
      // Packets can start with "[" or "(" (cyclic and random messages)
      int i = aOffset;
      while (i < aData.Length && (aData[i] == '[' || aData[i] == '('))
        i++;
      
      if (i < aData.Length) {
        // Get the size of message.
        switch (aData[i])
        {
          case (byte)';': // Variable message
            while (i < aData.Length && aData[i] != AlrenoMessage.CR)
              i++;
            if (i < aData.Length && aData[i] == AlrenoMessage.CR) 
              return i - aOffset + 1; 
            break;
          case AlrenoMessage.STX: // Multiple message
            int items = 0;
            while (i < aData.Length && aData[i] == AlrenoMessage.STX) i++;
            while(true) {
              int isz = AlrenoMessageItem.GetLength(aData, i);
              if (isz == 0) break;
              items++;
              i += isz;
              if (i >= aData.Length) break;
              if (aData[i] == AlrenoMessage.ETX){
                i++;
                break;
              }
              if (aData[i] == AlrenoMessage.RS) 
                i++;
            }
            if (items > 0)
              return i - aOffset;
            else
              break;
          default:  // Fixed message
            if (aData[i] == (byte)'R' && i + 14 - 1 < aData.Length && aData[i + 14 - 1] == AlrenoMessage.CR)
              return i - aOffset + 14;
            else
              break;
        }
      }
      return 0;
    }

    /// <summary>
    /// List of message fields.
    /// </summary>
    public AlrenoMessageItem[] Items 
    { 
      get 
      {
        if (_Items == null)
        {
          int i = 0;
          // Packets can start with "[" or "(" (cyclic and random messages)
          while (i < _Data.Length && (_Data[i] == '[' || _Data[i] == '('))
            i++;
          if (i >= _Data.Length)
            _Items = new AlrenoMessageItem[0];
          else 
          {
            ArrayList l = new ArrayList();
            while (true)
            {
              while(i < _Data.Length && _Data[i] == AlrenoMessage.STX) i++; // Skip messages prefixes.
              int sz = AlrenoMessageItem.GetLength(_Data, i);
              if (sz == 0) break;
              if (_Data[i] == (byte)'V')
              {
                i++;
                sz--; // Skip the 'V' prefix of variable messages.
              }  
              l.Add(AlrenoMessageItem.Create(_Data, i, sz));
              i += sz;
              if (i >= _Data.Length) break;
              if (_Data[i] == AlrenoMessage.ETX) break;
              if (_Data[i] == AlrenoMessage.RS) i++;
            }  
            _Items = new AlrenoMessageItem[l.Count];
            _Items = (AlrenoMessageItem[])l.ToArray(typeof(AlrenoMessageItem));
          }  
        }    
        return _Items;
      } 
    }
  }  
  #endregion AlrenoMessage
 
  /// <summary>
  /// Base class for message items. 
  /// </summary>
  public class AlrenoMessageItem
  {
    protected byte[]     _Message;
    protected int        _Offset;
    protected int        _Size;
    protected AlrenoMessageItemKind _Kind;
    protected byte[]     _Data;
    /// <summary>
    /// Kind of message item.
    /// </summary>
    public AlrenoMessageItemKind Kind { get { return _Kind; } }// Kind of message.
    /// <summary>
    /// Meter ID.
    /// </summary>
    public virtual  string  MeterID { get { return null; }} 
    /// <summary>
    /// Meter reading.
    /// </summary>
    public virtual double   Value   { get { return double.NaN; }}
    /// <summary>
    /// Unit in which meter reading is presented.
    /// </summary>
    public virtual AlrenoUnit Unit    { get { return null; }}
    /// <summary>
    /// Message item as array of bytes.
    /// </summary>
    public byte[] Data
    {
      get
      { 
        if (_Data == null)
        {
          _Data = new byte[_Size];
          Array.Copy(_Message, _Offset, _Data, 0, _Size);
        }
        return _Data;
      }
    }
    
    /// <summary>
    /// Constructor of message item based on array of bytes.
    /// </summary>
    /// <param name="aData">Array of bytes with message.</param>
    /// <param name="aOffset">Offset for message in array of bytes.</param>
    /// <param name="aSize">Size of message.</param>
    internal AlrenoMessageItem(byte[] aData, int aOffset, int aSize)
    {
      _Message = aData;
      _Offset = aOffset;
      _Size = aSize;
      switch (aData[aOffset])
      {
        case (byte)'R':
          _Kind = AlrenoMessageItemKind.Fixed;
          break;
        case (byte)';': // Variable message
          _Kind = AlrenoMessageItemKind.Variable;
          break;
        case (byte)' ':
          if (aSize == 1)
            _Kind = AlrenoMessageItemKind.NotUsedPort;
          break;
        case (byte)'?':
          if (aSize == 1)
            _Kind = AlrenoMessageItemKind.MalfunctioningPort;
          break;
      }
    }
    
    /// <summary>
    /// Message item length.
    /// </summary>
    /// <param name="aData">Array of bytes with message</param>
    /// <param name="aOffset">Offset to message in aData array.</param>
    /// <returns></returns>
    internal static int GetLength(byte[] aData, int aOffset)
    {
      if (aOffset < aData.Length)
        switch (aData[aOffset])
        {
          case (byte)'R': 
            if (aOffset + 14 - 1 < aData.Length && aData[aOffset + 14 - 1] == AlrenoMessage.CR)
              return 14;
            break;
          case (byte)';':
          case (byte)'V':
            int o = aOffset;
            aOffset++;
            while (aOffset < aData.Length)
              if (aData[aOffset] == AlrenoMessage.CR)
                return aOffset + 1 - o;
              else
                aOffset++;
            break;
          case (byte)' ':
          case (byte)'?':
            return 1;
        }
      return 0;
    }
    
    /// <summary>
    /// Creating message item base on message in array of bytes.
    /// </summary>
    /// <param name="aData">Array of bytes that will be stored inside message object.</param>
    /// <param name="aOffset">Offset of message in aData array.</param>
    /// <param name="aSize">Size of message.</param>
    /// <returns></returns>
    internal static AlrenoMessageItem Create(byte[] aData, int aOffset, int aSize)
    {
      switch (aData[aOffset])
      {
        case (byte)'R': 
          return new AlrenoECRFixed(aData, aOffset, aSize);
        case (byte)'V': 
          return new AlrenoECRVariable(aData, aOffset + 1, aSize - 1);
        case (byte)';':
          return new AlrenoECRVariable(aData, aOffset, aSize);
      }
      return new AlrenoMessageItem(aData, aOffset, aSize); 
    }
  }  
  
  #region ECR
  /// <summary>
  /// Class represents fixed port message.
  /// </summary>
  public class AlrenoECRFixed : AlrenoMessageItem
  {
    internal const int MessageSize = 14; // Fixed message size.
    internal const int OffsetValue = 1;  // Offset to meter reading in a message.
    internal const int OffsetID    = 5;  // Offset to meter ID in a message.
    internal AlrenoECRFixed(byte[] aData, int aOffset, int aSize) : base(aData, aOffset, aSize) { }
    /// <summary>
    /// Reimplementing Value property for Fixed Message port.
    /// </summary>
    public override double Value
    {
      get 
      {
        try 
        {
          return double.Parse(Encoding.ASCII.GetString(_Message, _Offset + AlrenoECRFixed.OffsetValue, 4));
        }
        catch
        {
          return double.NaN;
        }  
      }
    }

    /// <summary>
    /// Reimplementing MeterID property for Fixed Message port.
    /// </summary>
    public override string MeterID
    {
      get
      {
        if (_Message[_Offset + AlrenoECRFixed.OffsetID] != (byte)'?')
          return Encoding.ASCII.GetString(_Message, _Offset + AlrenoECRFixed.OffsetID, 8);
        else
          return null;
      }
    }
  }
  
  /// <summary>
  /// Class represents variable port message.
  /// </summary>
  public class AlrenoECRVariable : AlrenoMessageItem
  {
    private AlrenoFieldCollection _Fields;
    /// <summary>
    /// Fields collection. 
    /// </summary>
    public AlrenoFieldCollection Fields 
    { 
      get 
      {
        if (_Fields == null) 
          _Fields = new AlrenoFieldCollection(_Message, _Offset);
        return _Fields;
      }
    }
    
    /// <summary>
    /// Reimplementing MeterID property for Variable Message port. 
    /// </summary>
    public override string MeterID 
    { 
      get 
      {
        AlrenoFieldIdentification field = (AlrenoFieldIdentification)Fields[(byte)'I'];
        if (field != null)
          return field.MeterID;
        return null; 
      }
    }
    
    /// <summary>
    /// Reimplementing Value property for a Variable Message port.
    /// </summary>
    public override double Value 
    {
      get
      {
        AlrenoFieldReading field = (AlrenoFieldReading)Fields[(byte)'R'];
        if (field != null)
          return field.Value;
        return double.NaN;
      }
    }

    /// <summary>
    /// Reimplementing Unit property for a Variable Message port.
    /// </summary>
    public override AlrenoUnit Unit 
    { 
      get
      {
        AlrenoFieldReading field = (AlrenoFieldReading)Fields[(byte)'R'];
        if (field != null)
          return field.Unit;
        return null;  
      }
    }
    internal AlrenoECRVariable(byte[] aData, int aOffset, int aSize) : base(aData, aOffset, aSize) { }
  }
  #endregion
  
  #region Field
  #region AlrenoFieldKind
  /// <summary>
  /// Struct for fields types.
  /// </summary>
  public struct AlrenoFieldKind
  {
    public const byte Unknown               = 0x00;// Flag for unknown field kind.
    public const byte Reading               = (byte)'R';// Flag for a field that contain Reading data.
    public const byte Identification        = (byte)'I';// Flag for a field that contain Identification data.
    public const byte Alarm                 = (byte)'A';// Flag for a field that contain Alarm data.
    public const byte Flowrate              = (byte)'G';// Flag for a field that contain Flowrate data.
    public const byte TransducerMeasurement = (byte)'X';// Flag for a field that contain TransducerMeasurement data.
    public const byte DateAndTime           = (byte)'Z';// Flag for a field that contain DateAndTime data.
    public const byte ProgrammableText      = (byte)'J';// Flag for a field that contain ProgrammableText data.
    public const byte ManufacturerField     = (byte)'M';// Flag for a field that contain ManufacturerField data.
    public const byte FactoryID             = (byte)'K';// Flag for a field that contain FactoryID data.
    
    private byte _Value;
    /// <summary>
    /// Field kind as a byte.
    /// </summary>
    public byte AsByte { get { return _Value; }} 
    /// <summary>
    /// Field kind as a char.
    /// </summary>
    public char AsChar { get { return (char)_Value; }} 
    
    /// <summary>
    /// Fields kind string representation.
    /// </summary>
    public override string ToString()
    {
      switch (_Value)
      {
        case AlrenoFieldKind.Alarm:                 return "Alarm";
        case AlrenoFieldKind.Flowrate:              return "Flowrate";
        case AlrenoFieldKind.Identification:        return "Identification";
        case AlrenoFieldKind.FactoryID:             return "Factory ID";
        case AlrenoFieldKind.ManufacturerField:     return "Manufacturer Field";
        case AlrenoFieldKind.ProgrammableText:      return "Programmable Text";
        case AlrenoFieldKind.Reading:               return "Reading";
        case AlrenoFieldKind.TransducerMeasurement: return "Transducer measurement";
        case AlrenoFieldKind.DateAndTime:           return "Date and Time ";
      }
      string s = "Unknown ";
      if (char.IsLetterOrDigit(this.AsChar))
        s += this.AsChar;
      else
        s += _Value.ToString("X2");
      return s;
    }
    public static implicit operator byte(AlrenoFieldKind aValue) { return aValue._Value; } // Casting to a byte.
    public static explicit operator char(AlrenoFieldKind aValue) { return (char)aValue._Value; } // Casting to a char.

    internal AlrenoFieldKind(byte aValue)
    {
      _Value = aValue;
    }  
  }  
  #endregion AlrenoFieldKind
  
  #region AlrenoField
  /// <summary>
  /// Class for message fields.
  /// </summary>
  public class AlrenoField
  {
    private byte[]   _Message;
    private int      _Offset;
    private int      _Size;
    protected AlrenoFieldKind _Kind;
    protected byte[]  _Data;
    /// <summary>
    /// Field kind.
    /// </summary>
    public AlrenoFieldKind Kind { get { return _Kind; } }
    /// <summary>
    /// Field as array of bytes.
    /// </summary>
    public byte[] Data 
    { 
      get 
      { 
        if (_Data == null)
        {
          _Data = new byte[_Size];
          Array.Copy(_Message, _Offset, _Data, 0, _Size);
        }
        return _Data; 
      } 
    }

    /// <summary>
    /// Is data available in this field.
    /// </summary>
    public bool Available 
    { 
      get 
      { 
        return (_Size > 3) || (_Offset + 2 < _Message.Length && _Message[_Offset + 2] != '?');
      } 
    }
    
    /// <summary>
    /// Constructor of field based on array of bytes with offset.
    /// </summary>
    /// <param name="aData">Array of bytes with field data.</param>
    /// <param name="aOffset">Offset of a field.</param>
    /// <param name="aSize">Field size.</param>
    internal AlrenoField(byte[] aData, int aOffset, int aSize)
    {
      _Message = aData;
      _Offset = aOffset;
      _Size = aSize;
      if (aSize >= 2)
        _Kind = new AlrenoFieldKind(aData[aOffset + 1]);
    }
  }
  #endregion AlrenoField
  
  /// <summary>
  /// Class contains all fields of a message. 
  /// </summary>
  public class AlrenoFieldCollection
  {
    private ArrayList _List;
    public int Count { get { return _List.Count; }}
    /// <summary>
    /// Creating collection of fields based on array of bytes with offset.
    /// </summary>
    /// <param name="aData">Array ov bytes with fields.</param>
    /// <param name="aOffset">Offset of fields.</param>
    internal AlrenoFieldCollection(byte[] aData, int aOffset)
    {
      _List = new ArrayList();
      while (aOffset < aData.Length && aData[aOffset] != AlrenoMessage.CR)
      {
        int  offset = aOffset;
        do
        { 
          aOffset++; 
        }
        while (aOffset < aData.Length && aData[aOffset] != (byte)';' && aData[aOffset] != AlrenoMessage.CR);
        int size = aOffset - offset;
        if (size < 2 || aData[offset] != (byte)';') 
        {
          _List.Add(new AlrenoField(aData, offset, size));
          continue;
        }
        switch (aData[offset + 1])
        {
          case (byte)'R':
            _List.Add(new AlrenoFieldReading(aData, offset, size));
            break;
          case (byte)'I':
            _List.Add(new AlrenoFieldIdentification(aData, offset, size));
            break;
          default:
            _List.Add(new AlrenoField(aData, offset, size));
            break;
        }  
      }
    }
    
    /// <summary>
    /// Field by index.
    /// </summary>
    /// <param name="aIndex">Field index in collection.</param>
    /// <returns></returns>
    public AlrenoField this[int aIndex] { get { return (AlrenoField)_List[aIndex]; }}
    
    /// <summary>
    /// Field by kind.
    /// </summary>
    /// <param name="aIndex">Field kind.</param>
    /// <returns></returns>
    public AlrenoField this[byte aIndex] 
    { 
      get 
      { 
        foreach (AlrenoField iField in _List) 
          if (iField.Kind.AsByte == aIndex)
            return iField;
        return null;
      }
    }
  }
  #endregion Field
  
  #region AlrenoFieldReadingType
  /// <summary>
  /// Struct for reading types.
  /// </summary>
  public struct AlrenoFieldReadingType
  {
    public const byte CurrentReading  = (byte)'B'; // Flag for current reading.
    public const byte TimeDatedReading = (byte)'T'; // Flag for time dated reading.
    
    private byte _Value;
    /// <summary>
    /// Reading type as a byte.
    /// </summary>
    public byte AsByte { get { return _Value; }} 
    /// <summary>
    /// Reading type as char.
    /// </summary>
    public char AsChar { get { return (char)_Value; }} 
    
    /// <summary>
    /// Reading type as a string.
    /// </summary>
    public override string ToString()
    {
      switch (this.AsChar)
      {
        case 'B': return "Current Reading";
        case 'T': return "Time Dated Reading";
        case 'A':
        case 'M':
        case 'N':
        case 'P':
        case 'Q':
          return "Reserved";  
        default :
          return "Unknown";
      }
    }
    
    public static implicit operator byte(AlrenoFieldReadingType aValue) { return aValue._Value; } // Casting to a byte.
    public static implicit operator char(AlrenoFieldReadingType aValue) { return (char)aValue._Value; } // Casting to a char.

    internal AlrenoFieldReadingType(byte aValue)
    {
      _Value = aValue;
    }  
  }  
  #endregion AlrenoFieldReadingType

  /// <summary>
  /// Field that contain meter reading data.
  /// </summary>
  public class AlrenoFieldReading : AlrenoField
  {
    public const int InvalidExponent = int.MaxValue;
    private AlrenoFieldReadingType _Type;
    private double  _Mantisa;
    private int     _Exponent;
    private AlrenoUnit _Unit;
    /// <summary>
    /// Reading Type.
    /// </summary>
    public AlrenoFieldReadingType Type  { get { return _Type; }}
    /// <summary>
    /// Mantissa.
    /// </summary>
    public double   Mantisa { get { return _Mantisa; }}
    /// <summary>
    /// Exponent.
    /// </summary>
    public int      Exponent { get { return _Exponent; }}
    /// <summary>
    /// Unit.
    /// </summary>
    public AlrenoUnit Unit { get { return _Unit; }}

    /// <summary>
    /// Value combining Mantissa and Exponent. Represent actual meter reading.
    /// </summary>
    public double Value 
    { 
      get 
      {
        if (double.IsNaN(_Mantisa) || (_Exponent == AlrenoFieldReading.InvalidExponent))
          return double.NaN;
        return _Mantisa * Math.Pow(10, _Exponent); 
      }
    }

    internal AlrenoFieldReading(byte[] aData, int aOffset, int aSize) : base(aData, aOffset, aSize)
    {
      aOffset += 2;
      if (aOffset >= aData.Length)
      {
        _Mantisa = double.NaN;
        return;
      }
      _Type = new AlrenoFieldReadingType(aData[aOffset]);
      aOffset++;
      int offset = aOffset;
      // Find the end of a field.
      while (aOffset < aData.Length && aData[aOffset] != (byte)',' && aData[aOffset] != (byte)';' && aData[aOffset] != AlrenoMessage.CR)
        aOffset++;
      try
      {
        _Mantisa = double.Parse(Encoding.ASCII.GetString(aData, offset, aOffset - offset), System.Globalization.CultureInfo.InvariantCulture);
      }
      catch 
      {
        _Mantisa = double.NaN;
      }
      if (aOffset < aData.Length && aData[aOffset] == (byte)',') // There in exponent.
      {
        aOffset++;
        offset = aOffset;
        // Find the end of a field.
        while (aOffset < aData.Length && aData[aOffset] != (byte)',' && aData[aOffset] != (byte)';' && aData[aOffset] != AlrenoMessage.CR)
          aOffset++;
        try
        {
          _Exponent = int.Parse(Encoding.ASCII.GetString(aData, offset, aOffset - offset));
        }
        catch 
        {
          _Exponent = AlrenoFieldReading.InvalidExponent;
        }
        if (aOffset < aData.Length && aData[aOffset] == (byte)',') // And unit.
          _Unit = new AlrenoUnit(aData, aOffset + 1);
      }
    }
  }
  
  #region AlrenoUnit
  /// <summary>
  /// Class represent a unit with which a value is specified. 
  /// </summary>
  public class AlrenoUnit
  {
    // Quantity identifiers.
    public const byte None = 0xFF; // Uses when a unit falg wasn't set in message.
    public const byte CubicMeter   = 0x00;// Identifier for quantity type.
    public const byte CubicFeet    = 0x01;// Identifier for quantity type.
    public const byte CubicInch    = 0x02;// Identifier for quantity type.
    public const byte CubicYard    = 0x03;// Identifier for quantity type.
    public const byte USGallon     = 0x04;// Identifier for quantity type.
    public const byte ImperialGallon = 0x05;// Identifier for quantity type.
    public const byte AcreFeet     = 0x06;// Identifier for quantity type. 
    public const byte KiloLiter    = 0x07;// Identifier for quantity type. 
    public const byte Liter        = 0x08;// Identifier for quantity type. 
    public const byte WattHour     = 0x09;// Identifier for quantity type. 
    public const byte KiloWattHour = 0x0A;// Identifier for quantity type. 
                                          
    // Division identifiers
    public const byte MilliSecond = 0x00; // Identifier for a divisor.
    public const byte Second      = 0x01; // Identifier for a divisor.
    public const byte Minute      = 0x02; // Identifier for a divisor. 
    public const byte Hour        = 0x03; // Identifier for a divisor. 
    public const byte Day         = 0x04; // Identifier for a divisor. 
    public const byte Year        = 0x05; // Identifier for a divisor. 
                                          
    private byte _Quantity;// Identifier for quantity type. 
    private byte _Per;    // Identifier for the divisor. 
    /// <summary>
    /// Identifier for quantity type. 
    /// </summary>
    public byte Quantity { get { return _Quantity; }}// Return quantity identifier.
    /// <summary>
    /// Identifier for the divisor. 
    /// </summary>
    public byte Per { get { return _Per; }}// Return division identifier.

    /// <summary>
    /// Constructor of unit based on array of bytes.
    /// </summary>
    /// <param name="aData">Array of bytes with unit.</param>
    /// <param name="aOffset">Offset of a unit.</param>
    internal AlrenoUnit(byte[] aData, int aOffset)
    {
      _Per = AlrenoUnit.None;
      int offset = aOffset;
      // Find the end of a quantity.
      while (aOffset < aData.Length && aData[aOffset] != ':' && aData[aOffset] != ';' && aData[aOffset] != AlrenoMessage.CR)
        aOffset++;
      try
      {
        _Quantity = byte.Parse(Encoding.ASCII.GetString(aData, offset, aOffset - offset));
      }
      catch 
      {
        _Quantity = AlrenoUnit.None;
      }
      if (aOffset < aData.Length && aData[aOffset] == ':') // There is a divisor.
      {
        try
        {
          aOffset++;
          offset = aOffset;
          // Find the end of a divisor
          while (aOffset < aData.Length && aData[aOffset] != ';' && aData[aOffset] != AlrenoMessage.CR)
            aOffset++;
          _Per = byte.Parse(Encoding.ASCII.GetString(aData, offset, aOffset - offset));
        }
        catch
        {
        }  
      }
    }
    /// <summary>
    /// Unit string representation.
    /// </summary>
    public override string ToString()
    {
      string s = "";
      switch (_Quantity)
      {
        case 0x00: s = "m3"; break;
        case 0x01: s = "ft3"; break;
        case 0x02: s = "in3"; break;
        case 0x03: s = "yd3"; break;
        case 0x04: s = "(US) gal"; break;
        case 0x05: s = "(Imperial) gal"; break;
        case 0x06: s = "acre-ft"; break;
        case 0x07: s = "kl"; break;
        case 0x08: s = "l"; break;
        case 0x09: s = "Wh"; break;
        case 0x0A: s = "kWh"; break;
        default :
          if  (_Quantity != AlrenoUnit.None)
            s = "Unknown " + _Quantity.ToString();
          break;
      }
      if (s != "")
        switch (_Per)
        {
          case 0x00: s += "/ms"; break;
          case 0x01: s += "/s"; break;
          case 0x02: s += "/min"; break;
          case 0x03: s += "/h"; break;
          case 0x04: s += "/day"; break;
          case 0x05: s += "/year"; break;
          default :
            if  (_Per != AlrenoUnit.None)
              s += "/Unknown " + _Per.ToString();
            break;
        }
      return s;  
    }
  }
  #endregion AlrenoUnit
  
  #region AlrenoFieldIdentification
  /// <summary>
  /// Struct for meter type.
  /// </summary>
  public struct AlrenoMeterType
  {
    public const byte Unknown                  = 0x00;
    public const byte MasterMeter              = (byte)'A'; // Flag for Master meter
    public const byte AlrenoEquimeterLG        = (byte)'B'; // Flag for Alreno ECR, Equimeter ECI, Landis&Gyr
    public const byte AlrenoTTR                = (byte)'D'; // Flag for Alreno TTR
    public const byte SchlumbergerARB          = (byte)'E'; // Flag for Schlumberger ARB I, II-V
    public const byte Kent                     = (byte)'K'; // Flag for Kent meter
    public const byte LandisAndGyr             = (byte)'L'; // Flag for Landis & Gyr
    public const byte ManualRead               = (byte)'M'; // Flag for Manual Read
    public const byte SchlumbergerARB_VI       = (byte)'P'; // Flag for Schlumberger ARB VI (Proread)
    public const byte PrecisionMeter           = (byte)'R'; // Flag for Precision meter
    
    private byte _Value;
    /// <summary>
    /// Meter type as a byte.
    /// </summary>
    public byte AsByte { get { return _Value; }} 
    /// <summary>
    /// Meter type as a char.
    /// </summary>
    public char AsChar { get { return (char)_Value; }} 
    
    /// <summary>
    /// Meter type as string.
    /// </summary>
    public override string ToString()
    {
      switch (_Value)
      {
        case AlrenoMeterType.MasterMeter: return "Master Meter";
        case AlrenoMeterType.AlrenoEquimeterLG: return "Alreno ECR, Equimeter ECI, Landis & Gyr";
        case AlrenoMeterType.AlrenoTTR: return "Alreno TTR";
        case AlrenoMeterType.SchlumbergerARB: return "Schlumberger ARB I, II-V";
        case AlrenoMeterType.Kent: return "Kent";
        case AlrenoMeterType.LandisAndGyr: return "Landis & Gyr";
        case AlrenoMeterType.ManualRead: return "Manual Read";
        case AlrenoMeterType.SchlumbergerARB_VI: return "Schlumberger ARB VI (Proread)";
        case AlrenoMeterType.PrecisionMeter: return "Precision Meter";
      }
      string s = "Unknown ";
      if (char.IsLetterOrDigit(this.AsChar))
        s += this.AsChar;
      else
        s += _Value.ToString("X2");
      return s;
    }
    public static implicit operator byte(AlrenoMeterType aValue) { return aValue._Value; } // Casting to a byte.
    public static explicit operator char(AlrenoMeterType aValue) { return (char)aValue._Value; } // Casting to a char.

    internal AlrenoMeterType(byte aValue)
    {
      _Value = aValue;
    }  
  }  
  
  /// <summary>
  /// Field that contain meter identification.
  /// </summary>
  public class AlrenoFieldIdentification : AlrenoField
  {
    private AlrenoMeterType _MeterType;
    private string _MeterID;
    public AlrenoMeterType MeterType { get { return _MeterType; }}
    public string MeterID { get { return _MeterID; }}

    internal AlrenoFieldIdentification(byte[] aData, int aOffset, int aSize) : base(aData, aOffset, aSize)
    {
      if (aOffset + 2 >= aData.Length)
        return;
      _MeterType = new AlrenoMeterType(aData[aOffset + 2]);
      aOffset += 3;
      // Check if the meter ID is available.
      if (aOffset < aData.Length && aData[aOffset] != AlrenoMessage.CR && aData[aOffset] != (byte)'?')
      {
        _MeterID = "";
        // Read up to the end of a field.
        while (aOffset < aData.Length && aData[aOffset] != AlrenoMessage.CR && aData[aOffset] != ';')
          _MeterID += (char)aData[aOffset++];
      }    
    }
  }
  #endregion AlrenoFieldIdentification
}
