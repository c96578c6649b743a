/*
 * Builds and parses the byte payloads of Scout applicative commands. Each command object holds a
 * ByteBuffer whose byte 0 is the command code, followed by command-specific fields at fixed
 * offsets. Subclasses set the code and buffer size in their constructors and expose fields as
 * properties that read and write that buffer directly, storing four-byte values most-significant
 * byte first. Callers take the finished payload from AsByteBuffer, which two subclasses override
 * to drop unused trailing bytes. CreateFromBytes goes the other way and picks a class from the
 * first byte of received data, while APPLCMD converts codes to and from names, with some codes
 * having two names chosen by module type.
 */
namespace SelmeVia.Protocols.Scout
{
    #region ScoutCommand

    /// <summary>
    /// Base for every command. It keeps the payload in _ByteBuffer and reads or writes the command
    /// code at OFFSET_APPLCMD; subclasses add their own fields at the offsets that follow it.
    /// </summary>
    public class ScoutCommand
    {
      /// <summary>
      /// The command code always sits at the first byte of the buffer, and all field offsets in the
      /// subclasses are counted from here.
      /// </summary>
      protected const int OFFSET_APPLCMD = 0;
      /// <summary>
      /// Equals the largest read-parameters request: 2 header bytes plus MaxParameterCount (75)
      /// pairs of 2 bytes gives 2 + 150 = 152.
      /// </summary>
      public const int MaxCommandLength = 152;

      /// <summary>
      /// Wraps a single command byte. The implicit conversions below let the byte constants be used
      /// wherever an APPLCMD is expected and the reverse, and a default instance holds 0, which is
      /// None.
      /// </summary>
      public struct APPLCMD
      {
        // Public const fields
        public const byte None = 0x00;
        public const byte READ_IMMEDIATE_INDEXES = 0x01;        //< Get the 4 indexes
        public const byte WRITE_NEW_INDEXES = 0x02;
        public const byte READ_DATALOGGER_AB = 0x03;
        public const byte READ_LEAK_EVENT_TABLE = 0x04;
        /// <summary>
        /// Shares 0x04 with READ_LEAK_EVENT_TABLE, so the byte alone cannot tell the two apart;
        /// ToString(aType) uses the module type to choose the name.
        /// </summary>
        public const byte CLEAR_MBUS_DATALOGGER = 0x04;
        public const byte READ_GLOBAL_INDEXES = 0x05;
        public const byte READ_EXTENDED_INDEXES = 0x06;
        public const byte READ_DATALOGGER_CD = 0x07;
        public const byte READ_BACKFLOW_EVENT_TABLE = 0x08;
        public const byte SEND_MBUS_FRAME = 0x0C;
        public const byte GET_MBUS_METER_DETECTION = 0x0D;
        public const byte READ_INTERNAL_PARAMETERS = 0x10;
        public const byte WRITE_INTERNAL_PARAMETERS = 0x11;
        public const byte READ_MODULE_DATETIME = 0x12;
        public const byte WRITE_MODULE_DATETIME = 0x13;
        public const byte READ_METER_ID = 0x18;
        /// <summary>
        /// Shares 0x18 with READ_METER_ID, and WRITE_INTERNAL_PARAMETERS_V2 below shares 0x19 with
        /// WRITE_METER_ID; the meaning depends on the module type.
        /// </summary>
        public const byte READ_INTERNAL_PARAMETERS_V2 = 0x18;
        public const byte WRITE_METER_ID = 0x19;
        public const byte WRITE_INTERNAL_PARAMETERS_V2 = 0x19;
        public const byte READ_METER_ID_V2 = 0x1A;
        public const byte WRITE_METER_ID_V2 = 0x1B;
        public const byte WRITE_SECRET_INTERNAL_PARAMETERS = 0x1F;
        public const byte GET_TYPE = 0x20;
        public const byte SET_ALARM_CONFIGURATION = 0x23;
        public const byte READ_DAILY_CONSUMPTION = 0x27;
        public const byte GET_FIRMWARE_VERSION = 0x28;

        /// <summary>
        /// The only state of the struct; every conversion and name lookup reads this byte.
        /// </summary>
        private byte _Value;

        // Methods

        public override string ToString()
        {
          // With an Unknown module type, the shared codes resolve to their first names: 0x04
          // becomes READ_LEAK_EVENT_TABLE and 0x18 becomes READ_METER_ID.
          return ToString(ScoutModuleType.Unknown);
        }

        /// <summary>
        /// Maps the byte to its constant name. aType only matters for the shared codes 0x04, 0x18
        /// and 0x19; every other code ignores it.
        /// </summary>
        public string ToString(ScoutModuleType aType)
        {
          switch (_Value)
          {
            case None:
              return "None";
            case READ_IMMEDIATE_INDEXES:
              return "READ_IMMEDIATE_INDEXES";
            case WRITE_NEW_INDEXES:
              return "WRITE_NEW_INDEXES";
            case READ_DATALOGGER_AB:
              return "READ_DATALOGGER_AB";
            case READ_LEAK_EVENT_TABLE:
              // On an MBus module the shared 0x04 code is shown as CLEAR_MBUS_DATALOGGER.
              if (aType == ScoutModuleType.ScoutMB)
                return "CLEAR_MBUS_DATALOGGER";
              return "READ_LEAK_EVENT_TABLE";
            case READ_GLOBAL_INDEXES:
              return "READ_GLOBAL_INDEXES";
            case READ_EXTENDED_INDEXES:
              return "READ_EXTENDED_INDEXES";
            case READ_DATALOGGER_CD:
              return "READ_DATALOGGER_CD";
            case READ_BACKFLOW_EVENT_TABLE:
              return "READ_BACKFLOW_EVENT_TABLE";
            case SEND_MBUS_FRAME:
              return "SEND_MBUS_FRAME";
            case GET_MBUS_METER_DETECTION:
              return "GET_MBUS_METER_DETECTION";
            case READ_INTERNAL_PARAMETERS:
              return "READ_INTERNAL_PARAMETERS";
            case WRITE_INTERNAL_PARAMETERS:
              return "WRITE_INTERNAL_PARAMETERS";
            case READ_MODULE_DATETIME:
              return "READ_MODULE_DATETIME";
            case WRITE_MODULE_DATETIME:
              return "WRITE_MODULE_DATETIME";
            case READ_METER_ID:
              // On a WaveflowV2 module 0x18 is shown as the V2 internal-parameter read instead of
              // the meter-ID read; the 0x19 case below does the same for writes.
              if (aType == ScoutModuleType.WaveflowV2)
                return "READ_INTERNAL_PARAMETERS_V2";
              return "READ_METER_ID";
            case WRITE_METER_ID:
              if (aType == ScoutModuleType.WaveflowV2)
                return "WRITE_INTERNAL_PARAMETERS_V2";
              return "WRITE_METER_ID";
            case READ_METER_ID_V2:
              return "READ_METER_ID_V2";
            case WRITE_METER_ID_V2:
              return "WRITE_METER_ID_V2";
            case WRITE_SECRET_INTERNAL_PARAMETERS:
              return "WRITE_SECRET_INTERNAL_PARAMETERS";
            case GET_TYPE:
              return "GET_TYPE";
            case SET_ALARM_CONFIGURATION:
              return "SET_ALARM_CONFIGURATION";
            case READ_DAILY_CONSUMPTION:
              return "READ_DAILY_CONSUMPTION";
            case GET_FIRMWARE_VERSION:
              return "GET_FIRMWARE_VERSION";
            default:
              // Unknown codes come out as a decimal number, so 0x30 is shown as "48".
              return _Value.ToString();
          }
        }

        /// <summary>
        /// Reverse of ToString. Both names of a shared code return the same byte, so
        /// "CLEAR_MBUS_DATALOGGER" and "READ_LEAK_EVENT_TABLE" both give 0x04. Any unmatched text,
        /// including null, gives None (0).
        /// </summary>
        public static byte FromString(string aValue)
        {
          switch (aValue)
          {
            case "READ_IMMEDIATE_INDEXES": return READ_IMMEDIATE_INDEXES;
            case "WRITE_NEW_INDEXES": return WRITE_NEW_INDEXES;
            case "READ_DATALOGGER_AB": return READ_DATALOGGER_AB;
            case "READ_LEAK_EVENT_TABLE": return READ_LEAK_EVENT_TABLE;
            case "CLEAR_MBUS_DATALOGGER": return CLEAR_MBUS_DATALOGGER;
            case "READ_GLOBAL_INDEXES": return READ_GLOBAL_INDEXES; 
            case "READ_EXTENDED_INDEXES": return READ_EXTENDED_INDEXES;
            case "READ_DATALOGGER_CD": return READ_DATALOGGER_CD;
            case "READ_BACKFLOW_EVENT_TABLE": return READ_BACKFLOW_EVENT_TABLE;
            case "SEND_MBUS_FRAME": return SEND_MBUS_FRAME;
            case "GET_MBUS_METER_DETECTION": return GET_MBUS_METER_DETECTION;
            case "READ_INTERNAL_PARAMETERS": return READ_INTERNAL_PARAMETERS;
            case "WRITE_INTERNAL_PARAMETERS": return WRITE_INTERNAL_PARAMETERS;
            case "READ_MODULE_DATETIME": return READ_MODULE_DATETIME;
            case "WRITE_MODULE_DATETIME": return WRITE_MODULE_DATETIME;
            case "READ_METER_ID": return READ_METER_ID;
            case "READ_INTERNAL_PARAMETERS_V2": return READ_INTERNAL_PARAMETERS_V2;
            case "WRITE_METER_ID": return WRITE_METER_ID;
            case "WRITE_INTERNAL_PARAMETERS_V2": return WRITE_INTERNAL_PARAMETERS_V2;
            case "READ_METER_ID_V2": return READ_METER_ID_V2;
            case "WRITE_METER_ID_V2": return WRITE_METER_ID_V2;
            case "WRITE_SECRET_INTERNAL_PARAMETERS": return WRITE_SECRET_INTERNAL_PARAMETERS;
            case "GET_TYPE": return GET_TYPE;
            case "SET_ALARM_CONFIGURATION": return SET_ALARM_CONFIGURATION;
            case "READ_DAILY_CONSUMPTION": return READ_DAILY_CONSUMPTION;
            case "GET_FIRMWARE_VERSION": return GET_FIRMWARE_VERSION;
            default:
              return None;
          }
        }

        /// <summary>
        /// Lets an APPLCMD be stored straight into a buffer byte, as the ApplicativeCommand setter
        /// does.
        /// </summary>
        public static implicit operator byte(APPLCMD aValue)
        {
          return (aValue._Value);
        }

        /// <summary>
        /// Lets a raw byte, such as one read from the buffer, be used as an APPLCMD without a cast;
        /// any byte is accepted, known or not.
        /// </summary>
        public static implicit operator APPLCMD(byte aValue)
        {
          return new APPLCMD(aValue);
        }

        /// <summary>
        /// Kept private so that instances are created only through the implicit conversion from
        /// byte.
        /// </summary>
        private APPLCMD(byte aValue)
        {
          _Value = aValue;
        }
      }


      // Fields

      protected ByteBuffer _ByteBuffer;

      // Properties
      public virtual ByteBuffer AsByteBuffer
      {
        // Callers take the payload to send from here. Overrides may trim the buffer before
        // returning it.
        get { return _ByteBuffer; }
      }

      public APPLCMD ApplicativeCommand
      {
        // The getter wraps byte 0 through the implicit byte-to-APPLCMD conversion, and the setter
        // writes it back through the reverse conversion.
        get { return _ByteBuffer[OFFSET_APPLCMD]; }
        set { _ByteBuffer[OFFSET_APPLCMD] = value; }
      }

      public virtual int Length
      {
        get { return _ByteBuffer.Count; }
        // Setting a length builds a fresh buffer of that size, so the previous contents are
        // discarded, including the command code; set the code again afterwards.
        set { _ByteBuffer = new ByteBuffer(value); }
      }

      public ScoutCommand(APPLCMD aApplicativeCommand)
      {
        // A one-byte payload that holds just the command code, used by commands that take no
        // arguments.
        _ByteBuffer = new ByteBuffer(1);
        _ByteBuffer[OFFSET_APPLCMD] = aApplicativeCommand;
      }

      public ScoutCommand(APPLCMD aApplicativeCommand, int aLength)
      {
        // aLength is the whole payload size, including the code byte, so the arguments start at
        // offset 1.
        _ByteBuffer = new ByteBuffer(aLength);
        _ByteBuffer[OFFSET_APPLCMD] = aApplicativeCommand;
      }
      
      public ScoutCommand(ByteBuffer aByteBuffer, int aOffset, int aLength)
      {
        // Takes aLength bytes starting at aOffset as the whole command, so the byte at aOffset
        // becomes the command code.
        _ByteBuffer = aByteBuffer.GetRange(aOffset, aLength);
      }

      /// <summary>
      /// Chooses the class from the code byte at aOffset. Codes that have no case here produce a
      /// plain ScoutCommand covering aLength bytes.
      /// </summary>
      public static ScoutCommand CreateFromBytes(ByteBuffer aByteBuffer, int aOffset, int aLength)
      {
        switch (aByteBuffer[aOffset])
        {
          case ScoutCommand.APPLCMD.READ_GLOBAL_INDEXES:
            // The typed branches do not pass aLength. For global indexes, the constructor shown
            // below always takes exactly one byte.
            return new ScoutCommandReadGlobalIndexes(aByteBuffer, aOffset);
          case ScoutCommand.APPLCMD.READ_MODULE_DATETIME:
            return new ScoutCommandReadModuleDatetime(aByteBuffer, aOffset);
          case ScoutCommand.APPLCMD.GET_TYPE:
            return new ScoutCommandGetType(aByteBuffer, aOffset);
          case ScoutCommand.APPLCMD.GET_FIRMWARE_VERSION:
            return new ScoutCommandGetFirmwareVersion(aByteBuffer, aOffset);
          default:
            return new ScoutCommand(aByteBuffer, aOffset, aLength);
        }
      }

      // Methods
      protected uint GetMSBUint(int aOffset)
      {
        // Assembles a big-endian uint from four bytes. Each byte is promoted to int before
        // shifting, so a top byte of 0x80 or more gives a negative int, but the cast to uint keeps
        // the same bits: bytes 80 00 00 01 read as 0x80000001.
        return (uint)(_ByteBuffer[aOffset] << 24 | 
                      _ByteBuffer[aOffset + 1] << 16 | 
                      _ByteBuffer[aOffset + 2] << 8 | 
                      _ByteBuffer[aOffset + 3]);
      }

      protected void SetMSBUint(int aOffset, uint aValue)
      {
        // Writes aValue most-significant byte first, the layout GetMSBUint reads: 0x12345678 is
        // stored as 12 34 56 78 from aOffset onward.
        _ByteBuffer[aOffset] = (byte)(aValue >> 24);
        _ByteBuffer[aOffset + 1] = (byte)((aValue >> 16) & 0xFF);
        _ByteBuffer[aOffset + 2] = (byte)((aValue >> 8) & 0xFF);
        _ByteBuffer[aOffset + 3] = (byte)(aValue & 0xFF);
      }
    }

    #endregion ScoutCommand

    #region ScoutCommandReadImmediateIndexes
    // Get the 4 indexes
    public class ScoutCommandReadImmediateIndexes : ScoutCommand
    {
      public ScoutCommandReadImmediateIndexes()
        : base(APPLCMD.READ_IMMEDIATE_INDEXES)
      {
      }
    }
    #endregion ScoutCommandReadImmediateIndexes

    #region ScoutCommandWriteNewIndexes
    // Write given index
    public class ScoutCommandWriteNewIndexes : ScoutCommand
    {
      /// <summary>
      /// Layout: byte 1 holds the flags of the indexes being written, and indexes A to D follow as
      /// four-byte values at offsets 2, 6, 10 and 14, for 18 bytes in all.
      /// </summary>
      protected const int OFFSET_WRITING_TYPE = 1;
      protected const int OFFSET_INDEX_A = 2;
      protected const int OFFSET_INDEX_B = 2 + sizeof(uint);
      protected const int OFFSET_INDEX_C = 2 + sizeof(uint) + sizeof(uint);
      protected const int OFFSET_INDEX_D = 2 + sizeof(uint) + sizeof(uint) + sizeof(uint);

      /// <summary>
      /// The flags byte is cast straight to ScoutWritingIndexesType, so it can hold a combination
      /// of index flags.
      /// </summary>
      public ScoutWritingIndexesType WritingType
      {
        get { return (ScoutWritingIndexesType)(_ByteBuffer[OFFSET_WRITING_TYPE]); }
        set { _ByteBuffer[OFFSET_WRITING_TYPE] = (byte)value; }
      }

      public uint IndexA
      {
        get { return GetMSBUint(OFFSET_INDEX_A); }
        set
        {
          SetMSBUint(OFFSET_INDEX_A, value);
          // Each index setter ORs in its own flag and keeps the flags already set, so setting
          // IndexA and then IndexC leaves A|C marked.
          _ByteBuffer[OFFSET_WRITING_TYPE] |= (byte)ScoutWritingIndexesType.IndexA;
        }
      }

      public uint IndexB
      {
        get { return GetMSBUint(OFFSET_INDEX_B); }
        set
        {
          SetMSBUint(OFFSET_INDEX_B, value);
          _ByteBuffer[OFFSET_WRITING_TYPE] |= (byte)ScoutWritingIndexesType.IndexB;
        }
      }
      public uint IndexC
      {
        get { return GetMSBUint(OFFSET_INDEX_C); }
        set
        {
          SetMSBUint(OFFSET_INDEX_C, value);
          _ByteBuffer[OFFSET_WRITING_TYPE] |= (byte)ScoutWritingIndexesType.IndexC;
        }
      }

      public uint IndexD
      {
        get { return GetMSBUint(OFFSET_INDEX_D); }
        set
        {
          SetMSBUint(OFFSET_INDEX_D, value);
          _ByteBuffer[OFFSET_WRITING_TYPE] |= (byte)ScoutWritingIndexesType.IndexD;
        }
      }

      /// <summary>
      /// Allocates the full 18 bytes even when fewer indexes are used; AsByteBuffer drops the C and
      /// D slots when neither is flagged.
      /// </summary>
      public ScoutCommandWriteNewIndexes()
        : base(APPLCMD.WRITE_NEW_INDEXES, 2 + 4 * sizeof(uint))
      {
      }

      public ScoutCommandWriteNewIndexes(uint aIndexA)
        : base(APPLCMD.WRITE_NEW_INDEXES, 2 + 4 * sizeof(uint))
      {
        SetMSBUint(OFFSET_INDEX_A, aIndexA);
        // Assigns the flags instead of ORing them, which marks only index A; the other slots stay
        // as the new buffer holds them.
        _ByteBuffer[OFFSET_WRITING_TYPE] = (byte)ScoutWritingIndexesType.IndexA;
      }

      public ScoutCommandWriteNewIndexes(uint aIndexA, uint aIndexB)
        : base(APPLCMD.WRITE_NEW_INDEXES, 2 + 4 * sizeof(uint))
      {
        SetMSBUint(OFFSET_INDEX_A, aIndexA);
        SetMSBUint(OFFSET_INDEX_B, aIndexB);
        // The multi-index constructors combine their flags as ints before casting down to one
        // byte.
        _ByteBuffer[OFFSET_WRITING_TYPE] = (byte)(((int)ScoutWritingIndexesType.IndexA) | ((int)ScoutWritingIndexesType.IndexB));
      }

      public ScoutCommandWriteNewIndexes(uint aIndexA, uint aIndexB, uint aIndexC)
        : base(APPLCMD.WRITE_NEW_INDEXES, 2 + 4 * sizeof(uint))
      {
        SetMSBUint(OFFSET_INDEX_A, aIndexA);
        SetMSBUint(OFFSET_INDEX_B, aIndexB);
        SetMSBUint(OFFSET_INDEX_C, aIndexC);
        _ByteBuffer[OFFSET_WRITING_TYPE] = (byte)(((int)ScoutWritingIndexesType.IndexA) | ((int)ScoutWritingIndexesType.IndexB) | ((int)ScoutWritingIndexesType.IndexC));
      }

      public ScoutCommandWriteNewIndexes(uint aIndexA, uint aIndexB, uint aIndexC, uint aIndexD)
        : base(APPLCMD.WRITE_NEW_INDEXES, 2 + 4 * sizeof(uint))
      {
        SetMSBUint(OFFSET_INDEX_A, aIndexA);
        SetMSBUint(OFFSET_INDEX_B, aIndexB);
        SetMSBUint(OFFSET_INDEX_C, aIndexC);
        SetMSBUint(OFFSET_INDEX_D, aIndexD);
        _ByteBuffer[OFFSET_WRITING_TYPE] = (byte)(((int)ScoutWritingIndexesType.IndexA) | ((int)ScoutWritingIndexesType.IndexB) | ((int)ScoutWritingIndexesType.IndexC) | ((int)ScoutWritingIndexesType.IndexD));
      }

      public ScoutCommandWriteNewIndexes(ScoutWritingIndexesType aWritingType, uint aIndex)
          : base(APPLCMD.WRITE_NEW_INDEXES, 2 + 4 * sizeof(uint))
      {
        // Expects a single flag. Any other value, such as None or a combination, writes no index
        // and forces the flags byte to None.
        if (aWritingType == ScoutWritingIndexesType.IndexA)
          SetMSBUint(OFFSET_INDEX_A, aIndex);
        else if (aWritingType == ScoutWritingIndexesType.IndexB)
          SetMSBUint(OFFSET_INDEX_B, aIndex);
        else if (aWritingType == ScoutWritingIndexesType.IndexC)
          SetMSBUint(OFFSET_INDEX_C, aIndex);
        else if(aWritingType == ScoutWritingIndexesType.IndexD)
          SetMSBUint(OFFSET_INDEX_D, aIndex);
        else
          aWritingType = ScoutWritingIndexesType.None;

        // Stores the flag as validated above, so at most one index is ever marked here.
        _ByteBuffer[OFFSET_WRITING_TYPE] = (byte)(aWritingType);
      }

      public ScoutCommandWriteNewIndexes(ScoutWritingIndexesType aWritingType, uint aIndexA, uint aIndexB, uint aIndexC, uint aIndexD)
        : base(APPLCMD.WRITE_NEW_INDEXES, 2 + 4 * sizeof(uint))
      {
        // Only the flagged indexes are written, and the values for unflagged ones are ignored. The
        // full aWritingType is then stored as the flags byte.
        if ((aWritingType & ScoutWritingIndexesType.IndexA) != 0)
          SetMSBUint(OFFSET_INDEX_A, aIndexA);
        if ((aWritingType & ScoutWritingIndexesType.IndexB) != 0)
          SetMSBUint(OFFSET_INDEX_B, aIndexB);
        if ((aWritingType & ScoutWritingIndexesType.IndexC) != 0)
          SetMSBUint(OFFSET_INDEX_C, aIndexC);
        if ((aWritingType & ScoutWritingIndexesType.IndexD) != 0)
          SetMSBUint(OFFSET_INDEX_D, aIndexD);

        // The flags are copied unchanged, so any bits outside A to D are sent as they are.
        _ByteBuffer[OFFSET_WRITING_TYPE] = (byte)(aWritingType);
      }

      public override ByteBuffer AsByteBuffer
      {
        get 
        {
          // When neither C nor D is flagged, the eight bytes from offset 10 are removed in place,
          // leaving a 10-byte payload: code, flags, A and B. Flags of A|C keep all 18 bytes.
          if ((WritingType & (ScoutWritingIndexesType.IndexC | ScoutWritingIndexesType.IndexD)) == 0)
            _ByteBuffer.RemoveRange(OFFSET_INDEX_C, 2 * sizeof(uint));

          return _ByteBuffer;
        }
      }
    }
    #endregion ScoutCommandWriteNewIndexes

    #region ScoutCommandReadDataloggerAB
    public class ScoutCommandReadDataloggerAB : ScoutCommand
    {
      public ScoutCommandReadDataloggerAB()
        : base(APPLCMD.READ_DATALOGGER_AB)
      {
      }

      /// <summary>
      /// Wraps exactly the one code byte at aOffset; this command carries no arguments.
      /// </summary>
      public ScoutCommandReadDataloggerAB(ByteBuffer aByteBuffer, int aOffset)
        : base(aByteBuffer, aOffset, 1)
      {
      }

    }
    #endregion ScoutCommandReadDataloggerAB

    #region ScoutCommandReadLeakEventTable

    // Micrologger (W120) Read EventBuffer,  MBus Module (MB)  Clear MBus datalogger
    public class ScoutCommandReadLeakEventTable : ScoutCommand
    {
      public ScoutCommandReadLeakEventTable()
        : base(APPLCMD.READ_LEAK_EVENT_TABLE)
      {
      }

    }

    #endregion ScoutCommandReadLeakEventTable

    #region ScoutCommandClearMBusDatalogger

    // MBus Module (MB) Clear MBus datalogger
    public class ScoutCommandClearMBusDatalogger : ScoutCommand
    {
      /// <summary>
      /// None is 0, so the MBus address is the byte right after the command code.
      /// </summary>
      protected const int OFFSET_MBUS_ADDRESS = APPLCMD.None + 1;


      public byte MBusAddress
      {
        get { return _ByteBuffer[OFFSET_MBUS_ADDRESS]; }
        set { _ByteBuffer[OFFSET_MBUS_ADDRESS] = value; }
      }


      /// <summary>
      /// Sends code 0x04, the same value as CLEAR_MBUS_DATALOGGER, in a 2-byte payload: the code
      /// plus the MBus address.
      /// </summary>
      public ScoutCommandClearMBusDatalogger()
        : base(APPLCMD.READ_LEAK_EVENT_TABLE, 2)
      {
      }

      public ScoutCommandClearMBusDatalogger(byte aMBusAddress)
        : base(APPLCMD.READ_LEAK_EVENT_TABLE, 2)
      {
        _ByteBuffer[OFFSET_MBUS_ADDRESS] = aMBusAddress;
      }

    }

    #endregion ScoutCommandClearMBusDatalogger

    #region ScoutCommandReadGlobalIndexes

    public class ScoutCommandReadGlobalIndexes : ScoutCommand
    {
      public ScoutCommandReadGlobalIndexes()
        : base(APPLCMD.READ_GLOBAL_INDEXES)
      {
      }

      public ScoutCommandReadGlobalIndexes(ByteBuffer aByteBuffer, int aOffset)
        : base(aByteBuffer, aOffset, 1)
      {
      }
    }
    #endregion ScoutCommandReadGlobalIndexes

    #region ScoutCommandReadExtendedIndexes

    public class ScoutCommandReadExtendedIndexes : ScoutCommand
    {
      public ScoutCommandReadExtendedIndexes()
        : base(APPLCMD.READ_EXTENDED_INDEXES)
      {
      }
    }

    #endregion ScoutCommandReadExtendedIndexes

    #region ScoutCommandReadDataloggerCD

    public class ScoutCommandReadDataloggerCD : ScoutCommand
    {
      public ScoutCommandReadDataloggerCD()
        : base(APPLCMD.READ_DATALOGGER_CD)
      {
      }

      public ScoutCommandReadDataloggerCD(ByteBuffer aByteBuffer, int aOffset)
        : base(aByteBuffer, aOffset, 1)
      {
      }
    }
    #endregion ScoutCommandReadDataloggerCD

    #region ScoutCommandReadBackflowEventTable

    public class ScoutCommandReadBackflowEventTable : ScoutCommand
    {
      public ScoutCommandReadBackflowEventTable()
        : base(APPLCMD.READ_BACKFLOW_EVENT_TABLE)
      {
      }
    }
    #endregion ScoutCommandReadBackflowEventTable

    #region ScoutCommandSendMBusFrame

    public class ScoutCommandSendMBusFrame : ScoutCommand
    {
      public ScoutCommandSendMBusFrame()
        : base(ScoutCommand.APPLCMD.SEND_MBUS_FRAME)
      {
      }

      /// <summary>
      /// Starts as the one-byte command, then appends the frame bytes after the code.
      /// </summary>
      public ScoutCommandSendMBusFrame(ByteBuffer aFrame)
        : base(ScoutCommand.APPLCMD.SEND_MBUS_FRAME)
      {
        _ByteBuffer.Add(aFrame);
      }

      public ByteBuffer MBusFrame
      {
        set 
        {
          // Removes everything after the code byte before appending, so assigning a new frame
          // replaces the old one instead of adding to it.
          _ByteBuffer.RemoveRange(APPLCMD.None + 1, _ByteBuffer.Count - 1);
          _ByteBuffer.Add(value); 
        }
      }
    }

    #endregion ScoutCommandSendMBusFrame

    #region ScoutCommandGetMBusMeterDetection

    public class ScoutCommandGetMBusMeterDetection : ScoutCommand
    {
      public ScoutCommandGetMBusMeterDetection()
        : base(ScoutCommand.APPLCMD.GET_MBUS_METER_DETECTION)
      {
      }
    }

    #endregion ScoutCommandGetMBusMeterDetection

    #region ScoutCommandReadInternalParameters

    public class ScoutCommandReadInternalParametersBase : ScoutCommand
    {
      /// <summary>
      /// Layout: byte 1 holds the parameter count, and from byte 2 each parameter takes two bytes,
      /// its ID followed by its size from ScoutInternalParameter.GetSize.
      /// </summary>
      private const int OFFSET_PARAM_COUNT = APPLCMD.None + 1;
      private const int OFFSET_PARAMS = APPLCMD.None + 2;

      /// <summary>
      /// Caps the count so that 2 + 75 * 2 equals MaxCommandLength.
      /// </summary>
      public const int MaxParameterCount = 75;

      /// <summary>
      /// A view over the command's own buffer: the constructors pass in _ByteBuffer, so changes
      /// made through this list change the payload.
      /// </summary>
      public class ParameterList
      {
        private ByteBuffer _ByteBuffer;

        public int Count
        {
          get { return _ByteBuffer[OFFSET_PARAM_COUNT] ; }
          set
          {
            // Requests above 75 are clamped to 75 instead of failing.
            if (value > MaxParameterCount)
              value = MaxParameterCount;
            // Growing adds two bytes per new slot: going from 2 to 5 parameters appends 6 bytes.
            // Shrinking adds nothing and removes nothing, so the extra bytes stay in the buffer.
            if (value > _ByteBuffer[OFFSET_PARAM_COUNT])
              _ByteBuffer.Add(new byte[(value - _ByteBuffer[OFFSET_PARAM_COUNT]) * 2]);
            // Only the count byte marks how many pairs are valid; AsByteBuffer uses it to cut the
            // payload.
            if (value != _ByteBuffer[OFFSET_PARAM_COUNT])
              _ByteBuffer[OFFSET_PARAM_COUNT] = (byte)value;
          }
        }

        public byte this[int aIndex]
        {
          get { return _ByteBuffer[OFFSET_PARAMS + aIndex * 2]; }
          set
          {
            // Writing past the end grows the list first: with a count of 2, setting index 4 raises
            // the count to 5, and slots 2 and 3 keep the bytes that growing added.
            if (aIndex >= _ByteBuffer[OFFSET_PARAM_COUNT])
              Count = aIndex + 1;
            _ByteBuffer[OFFSET_PARAMS + aIndex * 2] = value;
            // The size byte is always derived from the ID, so callers set only the ID.
            _ByteBuffer[OFFSET_PARAMS + aIndex * 2 + 1] = ScoutInternalParameter.GetSize((ScoutInternalParameterID)value);
          }
        }

        public ParameterList(ByteBuffer aByteBuffer)
        {
          _ByteBuffer = aByteBuffer;
        }

      }

      /// <summary>
      /// Created in every constructor after the buffer is sized, so it refers to the same buffer as
      /// the command.
      /// </summary>
      private ParameterList _Parameters;


      public ParameterList Parameters
      {
        get { return _Parameters; }
      }


      public override ByteBuffer AsByteBuffer
      {
        get 
        {
          // Valid length = 2 + count * 2. With 1 parameter that is 4, so a buffer that grew to 8
          // bytes and was then shrunk to a count of 1 returns only its first 4 bytes.
          int vCount = OFFSET_PARAMS + _ByteBuffer[OFFSET_PARAM_COUNT] * 2;
          // When trimming is needed, a range is returned and _ByteBuffer itself keeps its larger
          // size.
          if (_ByteBuffer.Count != vCount)
            return _ByteBuffer.GetRange(0, vCount);
          return _ByteBuffer;
        }
      }

      /// <summary>
      /// Starts with just the code and count bytes, for a count of 0, and leaves callers to add
      /// parameters through Parameters.
      /// </summary>
      protected ScoutCommandReadInternalParametersBase(ScoutCommand.APPLCMD aApplicativeCommand)
        : base(aApplicativeCommand, OFFSET_PARAMS)
      {
        _Parameters = new ParameterList(_ByteBuffer);
      }

      public ScoutCommandReadInternalParametersBase(ScoutCommand.APPLCMD aApplicativeCommand, ScoutInternalParameterID aParamNO)
        : base(aApplicativeCommand, OFFSET_PARAMS + 2)
      {
        // A single parameter: count 1, then its ID and size at offsets 2 and 3, for a 4-byte
        // payload.
        _ByteBuffer[OFFSET_PARAM_COUNT] = 1;
        _ByteBuffer[OFFSET_PARAMS] = (byte)aParamNO;
        _ByteBuffer[OFFSET_PARAMS + 1] =  ScoutInternalParameter.GetSize(aParamNO);

        _Parameters = new ParameterList(_ByteBuffer);
      }

      public ScoutCommandReadInternalParametersBase(ScoutCommand.APPLCMD aApplicativeCommand, ScoutInternalParameterID[] aParamList)
        : base(aApplicativeCommand, aParamList.Length * 2 + 2)
      {
        // The buffer was sized as Length * 2 + 2, one pair per ID, so the count byte matches it
        // exactly. The count is cast to a byte, so only the low 8 bits of Length are stored.
        _ByteBuffer[OFFSET_PARAM_COUNT] = (byte)aParamList.Length;
        for (int i = 0; i < aParamList.Length; i++)
        {
          _ByteBuffer[OFFSET_PARAMS + i * 2] = (byte)aParamList[i];
          _ByteBuffer[OFFSET_PARAMS + i * 2 + 1] = ScoutInternalParameter.GetSize(aParamList[i]);
        }
        _Parameters = new ParameterList(_ByteBuffer);
      }

      public ScoutCommandReadInternalParametersBase(ScoutCommand.APPLCMD aApplicativeCommand, ScoutInternalParameterID[] aParamList, int aParamListLen)
        : base(aApplicativeCommand, aParamListLen * 2 + 2)
      {
        // Uses only the first aParamListLen entries of aParamList, which lets a larger array be
        // partly filled; aParamListLen must not exceed the array length.
        _ByteBuffer[OFFSET_PARAM_COUNT] = (byte)aParamListLen;
        for (int i = 0; i < aParamListLen; i++)
        {
          _ByteBuffer[OFFSET_PARAMS + i * 2] = (byte)aParamList[i];
          _ByteBuffer[OFFSET_PARAMS + i * 2 + 1] = ScoutInternalParameter.GetSize(aParamList[i]);
        }

        _Parameters = new ParameterList(_ByteBuffer);
      }
    }

    /// <summary>
    /// Sends code 0x10 and shares all layout and trimming rules with the base class.
    /// </summary>
    public class ScoutCommandReadInternalParameters : ScoutCommandReadInternalParametersBase
    {
      public ScoutCommandReadInternalParameters()
        : base(ScoutCommand.APPLCMD.READ_INTERNAL_PARAMETERS)
      {
      }

      public ScoutCommandReadInternalParameters(ScoutInternalParameterID aParamNO)
        : base(ScoutCommand.APPLCMD.READ_INTERNAL_PARAMETERS, aParamNO)
      {
      }

      public ScoutCommandReadInternalParameters(ScoutInternalParameterID[] aParamList)
        : base(ScoutCommand.APPLCMD.READ_INTERNAL_PARAMETERS, aParamList)
      {
      }

      public ScoutCommandReadInternalParameters(ScoutInternalParameterID[] aParamList, int aParamListLen)
        : base(ScoutCommand.APPLCMD.READ_INTERNAL_PARAMETERS, aParamList, aParamListLen)
      {
      }

    }


    /// <summary>
    /// Sends code 0x18, the same byte as READ_METER_ID, with the same parameter layout as the base
    /// class.
    /// </summary>
    public class ScoutCommandReadInternalParametersV2 : ScoutCommandReadInternalParametersBase
    {
      public ScoutCommandReadInternalParametersV2()
        : base (ScoutCommand.APPLCMD.READ_INTERNAL_PARAMETERS_V2)
      {
      }

      public ScoutCommandReadInternalParametersV2(ScoutInternalParameterID aParamNO)
        : base(ScoutCommand.APPLCMD.READ_INTERNAL_PARAMETERS_V2, aParamNO)
      {
      }

      public ScoutCommandReadInternalParametersV2(ScoutInternalParameterID[] aParamList)
        : base(ScoutCommand.APPLCMD.READ_INTERNAL_PARAMETERS_V2, aParamList)
      {
      }

      public ScoutCommandReadInternalParametersV2(ScoutInternalParameterID[] aParamList, int aParamListLen)
        : base(ScoutCommand.APPLCMD.READ_INTERNAL_PARAMETERS_V2, aParamList, aParamListLen)
      {
      }
    }

    #endregion ScoutCommandReadInternalParameters

    #region ScoutApplicativeCommands

    // applicative commands sent by REQ_SEND_MESSAGE instead of REQ_SEND_FRAME: none (None is no command)
    public struct ScoutApplicativeCommands
    {
      /// <summary>
      /// Zero, the same value as APPLCMD.None.
      /// </summary>
      public const byte SendMessage = ScoutCommand.APPLCMD.None;
    }

    #endregion ScoutApplicativeCommands
}
