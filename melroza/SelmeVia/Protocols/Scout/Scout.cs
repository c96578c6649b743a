/*
 * Builds the byte frames for a meter-module command protocol. Each command class passes an
 * application command code and a frame length to ScoutCommand, then writes its own fields into the
 * inherited _ByteBuffer at fixed offsets starting at 1. The two parameter-writing commands rebuild
 * their variable tail each time AsByteBuffer is read, so edits made to Parameters after
 * construction are still sent. The small value types pack fields into compact forms: a
 * transmission period into one byte, a working mode into a ushort, and a date-time into six bytes,
 * which the module date write command copies into its frame.
 */
using System;
using SelmeVia;



namespace SelmeVia.Protocols.Scout
{

  /// <summary>
  /// Packs the unit into the low two bits and the count into the upper six bits of one byte; for
  /// example 0x16 (binary 00010110) decodes as unit value 2 and count 5.
  /// </summary>
  public struct PushFrameTransmissionPeriod
  {

    private byte _Value;

    public PushFrameTransmissionUnit Unit
    {
      get { return (PushFrameTransmissionUnit)(_Value & 0x03); }
      // The unit is ORed in without masking, so its numeric value must fit in two bits or it would
      // also change the count bits.
      set { _Value = (byte)((_Value & 0xFC) | ((byte)value)); }
    }

    public int Count
    {
      get { return _Value >> 2; }
      // The count is masked to six bits, so the usable range is 0 to 63, and larger values wrap:
      // 70 & 0x3F stores 6.
      set { _Value = (byte)((_Value & 0x03) | ((value & 0x3F) << 2)); }
    }

    public TimeSpan AsTimeSpan
    {
      get
      {
        int multiplier;
        switch (Unit)
        {
          case PushFrameTransmissionUnit.Minute: multiplier = 1; break;
          case PushFrameTransmissionUnit.Hour: multiplier = 60; break;
          // Every unit other than Minute and Hour is read as days, including a fourth two-bit
          // value that no case names.
          default: multiplier = 24 * 60; break;
        }

        return new TimeSpan(0, Count * multiplier, 0);
      }
      set
      {
        // Fractional minutes are truncated, and the unit is then chosen so that the count fits: 45
        // minutes stays in minutes, while 150 minutes becomes Hour with count 2, which reads back
        // as 120 minutes.
        int totalMinutes = (int)value.TotalMinutes;
        if (totalMinutes < 64)
        {
          Unit = PushFrameTransmissionUnit.Minute;
          Count = totalMinutes;
        }
        else if (totalMinutes < 240 * 16)
        {
          Unit = PushFrameTransmissionUnit.Hour;
          Count = totalMinutes / 60;
        }
        else
        {
          Unit = PushFrameTransmissionUnit.Day;
          Count = totalMinutes / (24 * 60);
        }
      }
    }

    public override string ToString()
    {
      return AsTimeSpan.ToString();
    }


    public static implicit operator byte(PushFrameTransmissionPeriod aValue)
    {
      return aValue._Value;
    }

    public static implicit operator PushFrameTransmissionPeriod(byte aValue)
    {
      return new PushFrameTransmissionPeriod(aValue);
    }


    public PushFrameTransmissionPeriod(byte aValue)
    {
      _Value = aValue;
    }

    public PushFrameTransmissionPeriod(TimeSpan aValue)
    {
      // Every field of a struct must be assigned before a property setter can run on this, and
      // clearing the byte also leaves both bit groups at zero before they are filled.
      _Value = 0;
      AsTimeSpan = aValue;
    }

    public PushFrameTransmissionPeriod(int aCount, PushFrameTransmissionUnit aUnit)
    {
      // Cleared first for the same struct assignment rule; the order of Unit and Count does not
      // matter because each setter keeps the other's bits.
      _Value = 0;
      Unit = aUnit;
      Count = aCount;
    }

  } // PushFrameTransmissionPeriod



  public class ScoutCommandReadModuleDatetime : ScoutCommand
  {
    public ScoutCommandReadModuleDatetime()
      : base(APPLCMD.READ_MODULE_DATETIME)
    {
    }

    public ScoutCommandReadModuleDatetime(ByteBuffer aByteBuffer, int aOffset)
      : base(aByteBuffer, aOffset, 1)
    {
    }
  }


  /// <summary>
  /// The frame is 7 bytes long: the six-byte ScoutDateTime is written starting at offset 1.
  /// </summary>
  public class ScoutCommandWriteModuleDateTime : ScoutCommand
  {
    const int OFFSET_DATETIME = 1;

    public ScoutCommandWriteModuleDateTime(DateTime aDateTime)
      : base(APPLCMD.WRITE_MODULE_DATETIME, 7)
    {
      ScoutDateTime dt = new ScoutDateTime(aDateTime);
      dt.ToByteBuffer(_ByteBuffer, OFFSET_DATETIME);
    }
  }


  /// <summary>
  /// Two-byte frame whose only argument is the ID kind at offset 1; Field reads and writes that
  /// byte directly, so a change after construction goes straight into the frame.
  /// </summary>
  public class ScoutCommandReadMeterIDbase : ScoutCommand
  {
    protected const int OFFSET_FIELD = 1;

    public ScoutMeterIDKind Field
    {
      get { return (ScoutMeterIDKind)_ByteBuffer[OFFSET_FIELD]; }
      set { _ByteBuffer[OFFSET_FIELD] = (byte)value; }
    }

    public ScoutCommandReadMeterIDbase(APPLCMD aApplicativeCommand, ScoutMeterIDKind aField)
      : base(aApplicativeCommand, 2)
    {
      _ByteBuffer[OFFSET_FIELD] = (byte)aField;
    }
  }


  public class ScoutCommandReadMeterID : ScoutCommandReadMeterIDbase
  {
    public ScoutCommandReadMeterID(ScoutMeterIDKind aField)
      : base(APPLCMD.READ_METER_ID, aField)
    {
    }
  }


  public class ScoutCommandReadMeterIDV2 : ScoutCommandReadMeterIDbase
  {
    public ScoutCommandReadMeterIDV2(ScoutMeterIDKind aField)
      : base(APPLCMD.READ_METER_ID_V2, aField)
    {
    }
  }


  /// <summary>
  /// 18-byte frame: the ID kind is at offset 1 and a fixed 16-byte value field is at offsets 2 to
  /// 17.
  /// </summary>
  public class ScoutCommandWriteMeterIDbase : ScoutCommand
  {
    protected const int OFFSET_FIELD = 1;
    protected const int OFFSET_VALUE = 2;
    public const int MaxValueLength = 16;

    public ScoutMeterIDKind Field
    {
      get { return (ScoutMeterIDKind)_ByteBuffer[OFFSET_FIELD]; }
      set { _ByteBuffer[OFFSET_FIELD] = (byte)value; }
    }

    public byte[] Value
    {
      // Always returns all 16 bytes, including any zero padding after the written value.
      get
      {
        byte[] result = new byte[MaxValueLength];
        for (int i = 0; i < MaxValueLength; i++)
        {
          result[i] = _ByteBuffer[OFFSET_VALUE + i];
        }
        return result;
      }
      set
      {
        // Longer arrays are cut to 16 bytes; shorter arrays overwrite only their own length and
        // leave the following bytes as they were.
        int length = value.Length;
        if (length > MaxValueLength) length = MaxValueLength;
        for (int i = 0; i < length; i++)
        {
          _ByteBuffer[OFFSET_VALUE + i] = value[i];
        }
      }
    }

    public string ValueAsString
    {
      // Each byte becomes the char with the same code, and reading stops at the first zero byte; a
      // value with no zero byte yields all 16 characters.
      get
      {
        string result = "";
        for (int i = 0; i < MaxValueLength; i++)
        {
          char c = (char)_ByteBuffer[OFFSET_VALUE + i];
          if (c == '\0') break;
          result += c;
        }
        return result;
      }
      set
      {
        // Stops at an embedded '\0', and the (byte) cast keeps only the low 8 bits of each char.
        // Every byte after the copied text is then zeroed, so writing "AB" gives 0x41 0x42
        // followed by 14 zeros and clears any longer earlier value.
        int length = value.Length;
        if (length > MaxValueLength) length = MaxValueLength;
        int i;
        for (i = 0; i < length; i++)
        {
          char c = value[i]; 
          if (c == '\0') break;
          _ByteBuffer[OFFSET_VALUE + i] = (byte)c;
        }

        for (; i < MaxValueLength; i++)
        {
          _ByteBuffer[OFFSET_VALUE + i] = 0;
        }
      }
    }


    protected ScoutCommandWriteMeterIDbase(APPLCMD aApplicativeCommand, ScoutMeterIDKind aField, byte[] aValue)
      : base(aApplicativeCommand, 2 + MaxValueLength)
    {
      Field = aField;
      Value = aValue;
    }

    public ScoutCommandWriteMeterIDbase(APPLCMD aApplicativeCommand, ScoutMeterIDKind aField, string aValue)
      : base(aApplicativeCommand, 2 + MaxValueLength)
    {
      Field = aField;
      ValueAsString = aValue;
    }
  }


  public class ScoutCommandWriteMeterID : ScoutCommandWriteMeterIDbase
  {
    public ScoutCommandWriteMeterID(ScoutMeterIDKind aField, byte[] aValue)
      : base(APPLCMD.WRITE_METER_ID, aField, aValue)
    {
    }

    public ScoutCommandWriteMeterID(ScoutMeterIDKind aField, string aValue)
      : base(APPLCMD.WRITE_METER_ID, aField, aValue)
    {
    }
  }


  public class ScoutCommandWriteMeterIDV2 : ScoutCommandWriteMeterIDbase
  {
    protected ScoutCommandWriteMeterIDV2(ScoutMeterIDKind aField, byte[] aValue)
      : base(APPLCMD.WRITE_METER_ID_V2, aField, aValue)
    {
    }

    public ScoutCommandWriteMeterIDV2(ScoutMeterIDKind aField, string aValue)
      : base(APPLCMD.WRITE_METER_ID_V2, aField, aValue)
    {
      Field = aField;
      ValueAsString = aValue;
    }
  }


  /// <summary>
  /// Six-byte header: the working mode is at offsets 1 and 2 (extended mode first), the mask is at
  /// offsets 3 and 4, and the parameter count is at offset 5. The encoded parameters are appended
  /// from offset 6.
  /// </summary>
  public class ScoutCommandWriteInternalParametersV2 : ScoutCommand
  {
    const int OFFSET_WORKING_MODE = 1;
    const int OFFSET_WORKING_MODE_MASK = 3;
    const int OFFSET_PARAM_COUNT = 5;
    const int OFFSET_PARAMS = 6;

    public ScoutWorkingMode WorkingMode;
    public ScoutWorkingMode WorkingModeMask;
    public ScoutInternalParameterList Parameters
    {
      get { return _Parameters; }
    }

    public override ByteBuffer AsByteBuffer
    {
      get
      {
        // Anything past the header is removed first, so reading this property again rebuilds the
        // tail rather than appending the parameters a second time.
        if (_ByteBuffer.Count > OFFSET_PARAMS)
        {
          _ByteBuffer.RemoveRange(OFFSET_PARAMS, _ByteBuffer.Count - OFFSET_PARAMS);
        }
        _ByteBuffer[OFFSET_WORKING_MODE + 0] = (byte)WorkingMode.ExtendedOperationMode;
        _ByteBuffer[OFFSET_WORKING_MODE + 1] = (byte)WorkingMode.OperationMode;
        _ByteBuffer[OFFSET_WORKING_MODE_MASK + 0] = (byte)WorkingModeMask.ExtendedOperationMode;
        _ByteBuffer[OFFSET_WORKING_MODE_MASK + 1] = (byte)WorkingModeMask.OperationMode;
        // The count is cast to byte, so 256 parameters would be sent as a count of 0.
        _ByteBuffer[OFFSET_PARAM_COUNT] = (byte)_Parameters.Count;
        for (int i = 0; i < _Parameters.Count; i++)
        {
          _ByteBuffer.Add(_Parameters[i].AsBytes);
        }
        return _ByteBuffer;
      }
    }

    /// <summary>
    /// Created at declaration, so every constructor starts with an empty list before adding to it.
    /// </summary>
    ScoutInternalParameterList _Parameters = new ScoutInternalParameterList();

    public ScoutCommandWriteInternalParametersV2()
      : base(APPLCMD.WRITE_INTERNAL_PARAMETERS_V2, OFFSET_PARAMS)
    {
    }

    public ScoutCommandWriteInternalParametersV2(ScoutWorkingMode aWorkingMode)
      : base(APPLCMD.WRITE_INTERNAL_PARAMETERS_V2, OFFSET_PARAMS)
    {
      // With a single working mode, the same value also serves as the mask.
      WorkingMode = aWorkingMode;
      WorkingModeMask = aWorkingMode;
    }

    public ScoutCommandWriteInternalParametersV2(ScoutWorkingMode aWorkingMode, ScoutWorkingMode aWorkingModeMask)
      : base(APPLCMD.WRITE_INTERNAL_PARAMETERS_V2, OFFSET_PARAMS)
    {
      WorkingMode = aWorkingMode;
      WorkingModeMask = aWorkingModeMask;
    }

    public ScoutCommandWriteInternalParametersV2(ScoutInternalParameterID aParamID, object aParamValue)
      : base(APPLCMD.WRITE_INTERNAL_PARAMETERS_V2, OFFSET_PARAMS)
    {
      // The explicit byte casts select the two-byte constructor rather than the ushort one, which
      // leaves both mode and mask all zero.
      WorkingMode = new ScoutWorkingMode((byte)0, (byte)0);
      WorkingModeMask = new ScoutWorkingMode((byte)0, (byte)0);
      _Parameters.Add(new ScoutInternalParameter(aParamID, aParamValue));
    }

    public ScoutCommandWriteInternalParametersV2(ScoutInternalParameter[] aParams)
      : base(APPLCMD.WRITE_INTERNAL_PARAMETERS_V2, OFFSET_PARAMS)
    {
      WorkingMode = new ScoutWorkingMode((byte)0, (byte)0);
      WorkingModeMask = new ScoutWorkingMode((byte)0, (byte)0);
      _Parameters.AddRange(aParams);
    }

    public ScoutCommandWriteInternalParametersV2(ScoutWorkingMode aWorkingMode, ScoutInternalParameter[] aParams)
      : base(APPLCMD.WRITE_INTERNAL_PARAMETERS_V2, OFFSET_PARAMS)
    {
      WorkingMode = aWorkingMode;
      WorkingModeMask = aWorkingMode;
      _Parameters.AddRange(aParams);
    }

    public ScoutCommandWriteInternalParametersV2(ScoutWorkingMode aWorkingMode, ScoutWorkingMode aWorkingModeMask, ScoutInternalParameter[] aParams)
      : base(APPLCMD.WRITE_INTERNAL_PARAMETERS_V2, OFFSET_PARAMS)
    {
      WorkingMode = aWorkingMode;
      WorkingModeMask = aWorkingModeMask;
      _Parameters.AddRange(aParams);
    }
  }

  /// <summary>
  /// Holds the operation mode as the low byte and the extended mode as the high byte of a ushort:
  /// 0x0312 gives operation mode 0x12 and extended mode 0x03.
  /// </summary>
  public struct ScoutWorkingMode
  {
    public ScoutOperationMode OperationMode;
    public ScoutExtendedOperationMode ExtendedOperationMode;

    public ScoutWorkingMode(byte aOperationMode, byte aExtendedOperationMode)
    {
      OperationMode = (ScoutOperationMode)aOperationMode;
      ExtendedOperationMode = (ScoutExtendedOperationMode)aExtendedOperationMode;
    }

    public ScoutWorkingMode(ushort aWorkingMode)
    {
      OperationMode = (ScoutOperationMode)(aWorkingMode & 0xFF);
      ExtendedOperationMode = (ScoutExtendedOperationMode)(aWorkingMode >> 8);
    }

    public override string ToString()
    {
      return OperationMode.ToString() + "  " + ExtendedOperationMode.ToString();
    }

    public static implicit operator ushort(ScoutWorkingMode aValue)
    {
      // Each enum is cast to byte before shifting, so only its low 8 bits survive the round trip.
      return (ushort)((byte)aValue.OperationMode | (((byte)aValue.ExtendedOperationMode) << 8));
    }

    public static implicit operator ScoutWorkingMode(ushort aValue)
    {
      return new ScoutWorkingMode((byte)(aValue & 0xFF), (byte)(aValue >> 8));
    }
  }


  /// <summary>
  /// Three-byte header: the fixed subcommand byte is at offset 1, the parameter count is at offset
  /// 2, and the parameters are appended from offset 3.
  /// </summary>
  public class ScoutCommandWriteSecretInternalParameters : ScoutCommand
  {
    const int OFFSET_SUBCOMMAND = 1;
    const int OFFSET_PARAM_COUNT = 2;
    const int OFFSET_PARAMS = 3;

    const byte SUB_COMMAND = 0x06;

    public ScoutInternalParameterList Parameters
    {
      get { return _Parameters; }
    }

    public override ByteBuffer AsByteBuffer
    {
      get
      {
        // The tail is trimmed before rebuilding, the same as in the V2 parameter write, so
        // repeated reads produce the same frame.
        if (_ByteBuffer.Count > OFFSET_PARAMS)
        {
          _ByteBuffer.RemoveRange(OFFSET_PARAMS, _ByteBuffer.Count - OFFSET_PARAMS);
        }
        _ByteBuffer[OFFSET_SUBCOMMAND] = SUB_COMMAND;
        _ByteBuffer[OFFSET_PARAM_COUNT] = (byte)_Parameters.Count;
        for (int i = 0; i < _Parameters.Count; i++)
        {
          _ByteBuffer.Add(_Parameters[i].AsBytes);
        }
        return _ByteBuffer;
      }
    }

    ScoutInternalParameterList _Parameters = new ScoutInternalParameterList();

    public ScoutCommandWriteSecretInternalParameters()
      : base(APPLCMD.WRITE_SECRET_INTERNAL_PARAMETERS, OFFSET_PARAMS)
    {
    }

    public ScoutCommandWriteSecretInternalParameters(ScoutInternalParameterID aParamID, object aParamValue)
      : base(APPLCMD.WRITE_SECRET_INTERNAL_PARAMETERS, OFFSET_PARAMS)
    {
      _Parameters.Add(new ScoutInternalParameter(aParamID, aParamValue));
    }

    public ScoutCommandWriteSecretInternalParameters(ScoutInternalParameter[] aParams)
      : base(APPLCMD.WRITE_SECRET_INTERNAL_PARAMETERS, OFFSET_PARAMS)
    {
      _Parameters.AddRange(aParams);
    }

    public ScoutCommandWriteSecretInternalParameters(ScoutInternalParameter[] aParams, int aParamCount)
      : base(APPLCMD.WRITE_SECRET_INTERNAL_PARAMETERS, OFFSET_PARAMS)
    {
      // Copies only the first aParamCount entries; a count larger than the array throws
      // IndexOutOfRangeException.
      for (int i = 0; i < aParamCount; i++)
      {
        _Parameters.Add(aParams[i]);
      }
    }
  }

  public class ScoutCommandGetType : ScoutCommand
  {
    public ScoutCommandGetType()
      : base(APPLCMD.GET_TYPE)
    {
    }

    public ScoutCommandGetType(ByteBuffer aByteBuffer, int aOffset)
      : base(aByteBuffer, aOffset, 1)
    {
    }
  }


  public class ScoutCommandSetAlarmConfiguration : ScoutCommand
  {
    protected const int OFFSET_CONFIGURATION = 1;

    /// <summary>
    /// The configuration value is cast to one byte at offset 1 of a two-byte frame.
    /// </summary>
    public ScoutCommandSetAlarmConfiguration(ScoutAlarmConfiguration aConfiguration)
      : base(APPLCMD.SET_ALARM_CONFIGURATION, 2)
    {
      _ByteBuffer[OFFSET_CONFIGURATION] = (byte)aConfiguration;
    }
  }


  public class ScoutCommandReadDailyConsumption : ScoutCommand
  {
    public ScoutCommandReadDailyConsumption()
      : base(APPLCMD.READ_DAILY_CONSUMPTION, 1)
    {
    }
  }


  public class ScoutCommandGetFirmwareVersion : ScoutCommand
  {
    public ScoutCommandGetFirmwareVersion()
      : base(APPLCMD.GET_FIRMWARE_VERSION)
    {
    }

    public ScoutCommandGetFirmwareVersion(ByteBuffer aByteBuffer, int aOffset)
      : base(aByteBuffer, aOffset, 1)
    {
    }
  }


  /// <summary>
  /// Six bytes in the order day, month, year minus 2000, day of week, hour and minute, with no
  /// seconds field.
  /// </summary>
  class ScoutDateTime
  {
    public const int Length = 6;
    public byte[] Value;

    #region Construction

    public ScoutDateTime()
    {
      Value = new byte[Length];
    }

    public ScoutDateTime(byte[] aValue, int aIndex)
    {
      Value = new byte[Length];
      // Array.Copy throws if fewer than six bytes follow aIndex.
      Array.Copy(aValue, aIndex, Value, 0, Length);
    }

    public ScoutDateTime(ByteBuffer aValue, int aIndex)
    {
      Value = new byte[Length];
      for (int i = 0; i < Length; i++)
      {
        Value[i] = aValue[aIndex + i];
      }
    }

    public ScoutDateTime(DateTime aValue)
    {
      Value = new byte[Length];
      Value[0] = (byte)aValue.Day;
      Value[1] = (byte)aValue.Month;
      // The year is stored as an offset from 2000 in one byte, so only 2000 to 2255 round-trip;
      // 2300 would be stored as 44. The day of week uses DayOfWeek numbering, with Sunday as 0.
      Value[2] = (byte)(aValue.Year - 2000);
      Value[3] = (byte)(int)aValue.DayOfWeek;
      Value[4] = (byte)aValue.Hour;
      Value[5] = (byte)aValue.Minute;
    }

    #endregion

    #region Properties

    public bool IsValid
    {
      // Relies on AsDateTime returning DateTime.MaxValue as its failure marker; a decoded value
      // never equals it, because seconds are always 0 and the year is at most 2255.
      get { return (AsDateTime != DateTime.MaxValue); }
    }

    public DateTime AsDateTime
    {
      get
      {
        try
        {
          // The day-of-week byte is ignored when decoding. Impossible combinations such as day 31
          // in month 2, or an all-zero value, make the DateTime constructor throw, and that is
          // caught below.
          return new DateTime(Value[2] + 2000, (int)Value[1], (int)Value[0], (int)Value[4], (int)Value[5], 0);
        }
        catch
        {
          return DateTime.MaxValue;
        }
      }
    }

    #endregion

    #region Methods

    public override string ToString()
    {
      if (!IsValid)
      {
        return "Invalid datetime";
      }

      return AsDateTime.ToString();
    }

    public string ToString(string aFormat)
    {
      if (!IsValid)
      {
        return "Invalid datetime";
      }

      return AsDateTime.ToString(aFormat);
    }

    public static bool TryParse(string aValue, out ScoutDateTime aResult)
    {
      try
      {
        // Parsing follows the current culture; on failure aResult is an all-zero value that
        // IsValid reports as false.
        DateTime dt = DateTime.Parse(aValue);
        aResult = new ScoutDateTime(dt);
        return true;
      }
      catch
      {
        aResult = new ScoutDateTime();
        return false;
      }
    }

    #endregion

    #region Operators

    public static explicit operator byte[](ScoutDateTime aDateTime)
    {
      // Returns the instance's own array rather than a copy, so writing to the result changes this
      // ScoutDateTime.
      return aDateTime.Value;
    }

    public static explicit operator DateTime(ScoutDateTime aDateTime)
    {
      return aDateTime.AsDateTime;
    }

    /// <summary>
    /// Writes the six bytes over existing positions from aOffset onward; the module date write
    /// command calls this with offset 1.
    /// </summary>
    public void ToByteBuffer(ByteBuffer aByteBuffer, int aOffset)
    {
      for (int i = 0; i < Length; i++)
      {
        aByteBuffer[aOffset + i] = Value[i];
      }
    }

    #endregion

    /// <summary>
    /// Checks the length and each field's range, but neither the year byte nor whether the day
    /// exists in that month, so 31/02 passes here yet AsDateTime still fails.
    /// </summary>
    public static bool CheckDateTime(ByteBuffer aData, int aOffset)
    {
      if (aData == null) return false;
      if (aData.Count - aOffset < Length) return false;
      if (aData[aOffset + 0] < 1 || aData[aOffset + 0] > 31) return false;
      if (aData[aOffset + 1] < 1 || aData[aOffset + 1] > 12) return false;
      if (aData[aOffset + 3] > 6) return false;
      if (aData[aOffset + 4] > 23) return false;
      if (aData[aOffset + 5] > 59) return false;
      return true;
    }

    /// <summary>
    /// Same checks as the ByteBuffer overload, applied to a plain array.
    /// </summary>
    public static bool CheckDateTime(byte[] aData, int aOffset)
    {
      if (aData == null) return false;
      if (aData.Length - aOffset < Length) return false;
      if (aData[aOffset + 0] < 1 || aData[aOffset + 0] > 31) return false;
      if (aData[aOffset + 1] < 1 || aData[aOffset + 1] > 12) return false;
      if (aData[aOffset + 3] > 6) return false;
      if (aData[aOffset + 4] > 23) return false;
      if (aData[aOffset + 5] > 59) return false;
      return true;
    }

  } // ScoutDateTime

}
