/*
 * Wraps a 16-bit mask that selects which values an Alreno RF logger writes into each log record.
 * Each of the 13 single-bit constants from 0x0001 to 0x1000 has a boolean property that reads or
 * sets that bit, and the further constants are alias names for some of those bits. A value enters
 * from two big-endian telegram bytes or from an int through the implicit conversion, and it leaves
 * as a ushort. ToString turns the set bits into a comma-separated list of texts looked up in
 * AlrenoRFRemoteCommand.rm, which is how the options dialog labels its check boxes.
 */
using System;
using System.Resources;
using System.Text;

namespace SelmeVia.Protocols.AlrenoRF
{
  //
  // Which value should logged to log record.
  //
  // To make this structure usable C# macros would be very helpful.
  //
  public struct AlrenoRFLogContent
  {
    /// <summary>
    /// The empty mask; ToString shows it as the NoLogging resource text.
    /// </summary>
    public const ushort None                  = 0x0000;

    /// <summary>
    /// Bit i is 1 &lt;&lt; i, in the same order as the properties and the names in ToString, so the
    /// options dialog's i-th check box maps to the i-th constant here.
    /// </summary>
    public const ushort bitAlarmState         = 0x0001;
    public const ushort bitCounter            = 0x0002;
    public const ushort bitBackwardVolume     = 0x0004;
    public const ushort bitMaximumFlow        = 0x0008;
    public const ushort bitTimeOfMaximumFlow  = 0x0010;
    public const ushort bitPeakFlow           = 0x0020;
    public const ushort bitTimeOfPeakFlow     = 0x0040;
    public const ushort bitCurrentFlow        = 0x0080;
    public const ushort bitBrokenPipeFlow     = 0x0100;
    public const ushort bitTimeOfBrokenPipeFlow = 0x0200;
    public const ushort bitMinimumFlow        = 0x0400;
    public const ushort bitTimeOfMinimumFlow  = 0x0800;
    public const ushort bitForwardCounter     = 0x1000;
    // number of the bits above
    public const ushort Max                   = 13;
    // the registers AlrenoRFLoggerValue converts: none, alarm state, and the time stamps
    public const ushort bitNone               = None;
    /// <summary>
    /// Each alias has the same value as the bit it names, e.g. bitMaxFlow is 0x0010 and
    /// bitTapChange is 0x0200, so aliases never add new bits.
    /// </summary>
    public const ushort bitAlarm              = bitAlarmState;
    public const ushort bitMaxFlow            = bitTimeOfMaximumFlow;
    public const ushort bitRelValue           = bitTimeOfPeakFlow;
    public const ushort bitTapChange          = bitTimeOfBrokenPipeFlow;
    public const ushort bitDOCMinMaxRef       = bitTimeOfMinimumFlow;
    // the counter: logged by default, the actual value, the monthly volumes
    public const ushort Alreno                = bitCounter;
    /// <summary>
    /// Alreno, ActualValue and BilMza19FibMza1 all equal bitCounter, so combining them with OR
    /// still sets only 0x0002.
    /// </summary>
    public const ushort ActualValue           = bitCounter;
    public const ushort BilMza19FibMza1       = bitCounter;

    /// <summary>
    /// The whole mask. Bits above 0x1000 can be stored here but have no property or name.
    /// </summary>
    private ushort _Value;

    /// <summary>
    /// Each text is fetched from the resource manager by key on every access, not cached.
    /// </summary>
    private static string rsNoLogging           { get { return AlrenoRFRemoteCommand.rm.GetString( "NoLogging" ); } }
    private static string rsAlarmState          { get { return AlrenoRFRemoteCommand.rm.GetString( "AlarmState" ); } }
    private static string rsCounter             { get { return AlrenoRFRemoteCommand.rm.GetString( "Counter" ); } }
    private static string rsBackwardVolume      { get { return AlrenoRFRemoteCommand.rm.GetString( "BackwardVolume" ); } }
    private static string rsMaximumFlow         { get { return AlrenoRFRemoteCommand.rm.GetString( "MaximumFlow" ); } }
    private static string rsTimeOfMaximumFlow   { get { return AlrenoRFRemoteCommand.rm.GetString( "TimeOfMaximumFlow" ); } }
    private static string rsPeakFlow            { get { return AlrenoRFRemoteCommand.rm.GetString( "PeakFlow" ); } }
    private static string rsTimeOfPeekFlow      { get { return AlrenoRFRemoteCommand.rm.GetString( "TimeOfPeakFlow" ); } }
    private static string rsCurrentFlow         { get { return AlrenoRFRemoteCommand.rm.GetString( "CurrentFlow" ); } }
    private static string rsBrokenPipeFlow      { get { return AlrenoRFRemoteCommand.rm.GetString( "BrokenPipeFlow" ); } }
    private static string rsTimeOfBrokenPipeFlow { get { return AlrenoRFRemoteCommand.rm.GetString( "TimeOfBrokenPipeFlow" ); } }
    private static string rsMinimumFlow         { get { return AlrenoRFRemoteCommand.rm.GetString( "MinimumFlow" ); } }
    private static string rsTimeOfMinimumFlow   { get { return AlrenoRFRemoteCommand.rm.GetString( "TimeOfMinimumFlow" ); } }
    private static string rsForwardCounter      { get { return AlrenoRFRemoteCommand.rm.GetString( "ForwardCounter" ); } }

    //
    // Create structure from received telegram.
    //
    //   aData          Telegram bytes.
    //   aOffset        Offset of the value (bit structure) in telegram.
    // 
    internal AlrenoRFLogContent( byte[] aData, int aOffset )
    {
      // The first byte is the high byte: bytes 0x10 then 0x02 give 0x1002, i.e. ForwardCounter and
      // Counter.
      _Value = (ushort) (aData[ aOffset ] << 8 | aData[ aOffset + 1 ]);
    }

    //
    // Create from int.
    //
    //   aValue         Int value.
    //
    private AlrenoRFLogContent( int aValue )
    {
      // The cast keeps only the low 16 bits, e.g. 0x12345 becomes 0x2345.
      _Value = (ushort) aValue;
    }

    //
    // Conversion to ushort.
    //
    public static implicit operator ushort( AlrenoRFLogContent aValue )
    {
      return aValue._Value;
    }

    //
    // Conversion from int.
    //
    public static implicit operator AlrenoRFLogContent( int aValue )
    {
      // Lets plain int values and combined constants be passed wherever an AlrenoRFLogContent is
      // expected, such as the logging-data request command.
      return new AlrenoRFLogContent( aValue );
    }

    //
    // Convert bit to boolean.
    //
    public bool AlarmState
    {
      get
      {
        // True whenever this bit is set, whatever the other bits hold.
        return (_Value & bitAlarmState) != 0;
      }

      set
      {
        // OR sets the bit and AND with its complement clears it, leaving the other bits unchanged.
        // The complement is an int, so the result is cast back to ushort. Every setter below
        // follows this pattern.
        _Value = (ushort) (value ? _Value | bitAlarmState : _Value & ~bitAlarmState);
      }
    }

    //
    // Convert bit to boolean.
    //
    public bool Counter
    {
      get
      {
        return (_Value & bitCounter) != 0;
      }

      set
      {
        _Value = (ushort) (value ? _Value | bitCounter : _Value & ~bitCounter);
      }
    }

    //
    // Convert bit to boolean.
    //
    public bool BackwardVolume
    {
      get
      {
        return (_Value & bitBackwardVolume) != 0;
      }

      set
      {
        _Value = (ushort)(value ? _Value | bitBackwardVolume : _Value & ~bitBackwardVolume);
      }
    }

    //
    // Convert bit to boolean.
    //
    public bool MaximumFlow
    {
      get
      {
        return (_Value & bitMaximumFlow) != 0;
      }

      set
      {
        _Value = (ushort)(value ? _Value | bitMaximumFlow : _Value & ~bitMaximumFlow);
      }
    }

    //
    // Convert bit to boolean.
    //
    public bool TimeOfMaximumFlow
    {
      get
      {
        return (_Value & bitTimeOfMaximumFlow) != 0;
      }

      set
      {
        _Value = (ushort)(value ? _Value | bitTimeOfMaximumFlow : _Value & ~bitTimeOfMaximumFlow);
      }
    }

    //
    // Convert bit to boolean.
    //
    public bool PeakFlow
    {
      get
      {
        return (_Value & bitPeakFlow) != 0;
      }

      set
      {
        _Value = (ushort)(value ? _Value | bitPeakFlow : _Value & ~bitPeakFlow);
      }
    }

    //
    // Convert bit to boolean.
    //
    public bool TimeOfPeakFlow
    {
      get
      {
        return (_Value & bitTimeOfPeakFlow) != 0;
      }

      set
      {
        _Value = (ushort)(value ? _Value | bitTimeOfPeakFlow : _Value & ~bitTimeOfPeakFlow);
      }
    }

    //
    // Convert bit to boolean.
    //
    public bool CurrentFlow
    {
      get
      {
        return (_Value & bitCurrentFlow) != 0;
      }

      set
      {
        _Value = (ushort)(value ? _Value | bitCurrentFlow : _Value & ~bitCurrentFlow);
      }
    }

    //
    // Convert bit to boolean.
    //
    public bool BrokenPipeFlow
    {
      get
      {
        return (_Value & bitBrokenPipeFlow) != 0;
      }

      set
      {
        _Value = (ushort)(value ? _Value | bitBrokenPipeFlow : _Value & ~bitBrokenPipeFlow);
      }
    }

    //
    // Convert bit to boolean.
    //
    public bool TimeOfBrokenPipeFlow
    {
      get
      {
        return (_Value & bitTimeOfBrokenPipeFlow) != 0;
      }

      set
      {
        _Value = (ushort)(value ? _Value | bitTimeOfBrokenPipeFlow : _Value & ~bitTimeOfBrokenPipeFlow);
      }
    }

    //
    // Convert bit to boolean.
    //
    public bool MinimumFlow
    {
      get
      {
        return (_Value & bitMinimumFlow) != 0;
      }

      set
      {
        _Value = (ushort)(value ? _Value | bitMinimumFlow : _Value & ~bitMinimumFlow);
      }
    }

    //
    // Convert bit to boolean.
    //
    public bool TimeOfMinimumFlow
    {
      get
      {
        return (_Value & bitTimeOfMinimumFlow) != 0;
      }

      set
      {
        _Value = (ushort)(value ? _Value | bitTimeOfMinimumFlow : _Value & ~bitTimeOfMinimumFlow);
      }
    }

    //
    // Convert bit to boolean.
    //
    public bool ForwardCounter
    {
      get
      {
        return (_Value & bitForwardCounter) != 0;
      }

      set
      {
        // ForwardCounter is the highest defined bit, 0x1000.
        _Value = (ushort)(value ? _Value | bitForwardCounter : _Value & ~bitForwardCounter);
      }
    }

    //
    // Return text representation of object.
    //
    public static string ToString( ushort aValue )
    {
      // Used by the options dialog to label one check box per bit; a single bit such as 0x0008
      // yields only that bit's name.
      return new AlrenoRFLogContent( aValue ).ToString();
    }

    //
    // Return text representation of object.
    //
    public override string ToString()
    {
      // An empty mask returns the NoLogging text instead of an empty string.
      if ( _Value == 0 )
      {
        return rsNoLogging;
      }

      // Names are appended in bit order, each followed by ", ". For example, 0x0003 gives the
      // AlarmState text then the Counter text.
      string _Text = "";

      if ( AlarmState )
      {
        _Text += rsAlarmState + ", ";
      }

      if ( Counter )
      {
        _Text += rsCounter + ", ";
      }

      if ( BackwardVolume )
      {
        _Text += rsBackwardVolume + ", ";
      }

      if ( MaximumFlow )
      {
        _Text += rsMaximumFlow + ", ";
      }

      if ( TimeOfMaximumFlow )
      {
        _Text += rsTimeOfMaximumFlow + ", ";
      }

      if ( PeakFlow )
      {
        _Text += rsPeakFlow + ", ";
      }

      if ( TimeOfPeakFlow )
      {
        _Text += rsTimeOfPeekFlow + ", ";
      }

      if ( CurrentFlow )
      {
        _Text += rsCurrentFlow + ", ";
      }

      if ( BrokenPipeFlow )
      {
        _Text += rsBrokenPipeFlow + ", ";
      }

      if ( TimeOfBrokenPipeFlow )
      {
        _Text += rsTimeOfBrokenPipeFlow + ", ";
      }

      if ( MinimumFlow )
      {
        _Text += rsMinimumFlow + ", ";
      }

      if ( TimeOfMinimumFlow )
      {
        _Text += rsTimeOfMinimumFlow + ", ";
      }

      if ( ForwardCounter )
      {
        _Text += rsForwardCounter + ", ";
      }

      // Reached when only bits above 0x1000 are set: 0x2000 gives "0x2000" through the four-digit
      // hex format. When such bits are mixed with known ones, only the known names appear.
      if ( _Text.Length == 0 )
      {
        return "0x" + _Value.ToString( "X4" );
      }

      // Drops the final ", " left after the last appended name.
      return _Text.Substring( 0, _Text.Length - 2 );
    }
  }
}
