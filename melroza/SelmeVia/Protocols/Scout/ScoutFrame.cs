using System;

namespace SelmeVia.Protocols.Scout
{
  public class ScoutFrame
  {
    // Mark of new frame.
    public const byte MARK = 0xFF;
    // offsets in frame 
    protected const int OFFSET_LENGTH = 2;
    protected const int OFFSET_CMD    = 3;
    protected const int OFFSET_DATA   = 4;
    protected const int OFFSET_DIAG_BUF = OFFSET_DATA;
    // Fram control characters 
    public const byte STX    = 0x02;
    public const byte ETX    = 0x03;
    public const byte ERROR  = 0x00;
    public const byte ACK    = 0x06;
    public const byte NAK    = 0x15;
    // Ready messages.
    public static ByteBuffer ACKFrame = new ByteBuffer(new byte[]{MARK, STX, 4,ACK, (byte)'V', STX, ETX});
    public static ByteBuffer NAKFrame = new ByteBuffer(new byte[]{MARK, STX, 4,NAK, (byte)'L', (byte)' ', ETX});
    // Data of the frame.
    protected ByteBuffer  _ByteBuffer;
    /// <summary>
    /// Byte buffer with data of the frame.
    /// </summary>
    public ByteBuffer AsByteBuffer 
    {
      get 
      {
        Validate();
        return _ByteBuffer; 
      } 
      set
      {
         _ByteBuffer = value;
      }  
    } 
    /// <summary>
    /// Length of the frame.
    /// </summary>
    public byte Length { get { return (byte)(FrameLength - 3); } set { FrameLength = value + 3;}}
    /// <summary>
    /// Length of the data in the frame.
    /// </summary>
    public byte DataLength { get { return (byte)(FrameLength - 7); } set { FrameLength = value + 7;}}
    /// <summary>
    /// Length of the whole frame.
    /// </summary>
    public int FrameLength 
    { 
      get { return _ByteBuffer.Count;} 
      set 
      { 
        if (_ByteBuffer.Count != value) 
          _ByteBuffer = new ByteBuffer(value);
      }
    }
    /// <summary>
    /// Create default empty frame.
    /// </summary>
    public ScoutFrame()
    {
      _ByteBuffer = new ByteBuffer(7);
    }

    /// <summary>
    /// Create empty frame with required command.
    /// </summary>
    /// <param name="aCommand">Command for the frame.</param>
    /// <param name="aLength">Length of the frame.</param>
    public ScoutFrame(byte aCommand, int aLength)
    {
      _ByteBuffer = new ByteBuffer(aLength);
      _ByteBuffer[ScoutFrame.OFFSET_CMD] = aCommand;
    }
    
    /// <summary>
    /// Create frame with required data.
    /// </summary>
    /// <param name="aByteBuffer">Data of the frame.</param>
    public ScoutFrame(ByteBuffer aByteBuffer)
    {
      _ByteBuffer = aByteBuffer;
    }
    
    /// <summary>
    /// Return frame length from data in frame.
    /// </summary>
    /// <param name="aFrame">Frame with data.</param>
    /// <returns>Frame length.</returns>
    public static int GetFrameLength(ByteBuffer aFrame)
    {
      return aFrame[OFFSET_LENGTH] + 3;
    }
    
    /// <summary>
    /// Checks if the frame data is valid.
    /// </summary>
    public bool IsValid()
    {
      return ScoutFrame.IsValid(_ByteBuffer);
    }
    
    /// <summary>
    /// Checks if the data is a valid frame.
    /// </summary>
    /// <param name="aFrame">ByteBuffer with frame data.</param>
    /// <returns>True is the data is valid frame.</returns>
    public static bool IsValid(ByteBuffer aFrame)
    {
      // Check if frame exist and have a proper length.
      if (aFrame == null) return false;
      if (aFrame.Count < 7) return false;
      
      // Extract frame length.
      int length = aFrame[OFFSET_LENGTH] + 3;
       
      // Check if frame has all control characters and all data is available.
      if (aFrame[0] != MARK || aFrame[1] != STX ||
          length > aFrame.Count || // Check if all frame data is available.
          aFrame[length - 1] != ETX)
        return false;
      // Calculate CRC
      ushort sum = ScoutFrame.CalcCRC(aFrame, 2, length - 5);
  
      // Check if calculated CRC equal to CRC in the frame.
      return (aFrame[length - 3] + (aFrame[length - 2] << 8)) == sum;
    }
    
    /// <summary>
    /// Checks if the buffer contains full frame.
    /// </summary> 
    public static bool IsWhole(ByteBuffer aFrame)
    {
      if (aFrame == null) return false;
      int count = aFrame.Count;
      
      // Check if frame exist and have a proper length.
      if (count < 7) return false;

      // Check if at least there is a beginning of the frame.
      if (aFrame[0] != MARK || aFrame[1] != STX || 
          count < aFrame[2] + 3) // Check if all frame data is available.
        return false;

      return true;
    }

    /// <summary>
    /// Checks if the frame is an acknowledgment frame.
    /// </summary>
    /// <param name="aFrame">ByteBuffer with frame.</param>
    /// <returns></returns>
    public static bool IsACK(ByteBuffer aFrame)
    {
      return aFrame[OFFSET_CMD] == ScoutFrame.ACK;
    }
    
    /// <summary>
    /// Checks if the frame is not acknowledge frame.
    /// </summary>
    /// <param name="aFrame">ByteBuffer with frame.</param>
    /// <returns></returns>
    public static bool IsNAK(ByteBuffer aFrame)
    {
      return aFrame[OFFSET_CMD] == ScoutFrame.NAK;
    }
    
    /// <summary>
    /// Checks if the frame contain error.
    /// </summary>
    /// <param name="aFrame">ByteBuffer with frame.</param>
    /// <returns></returns>
    public static bool IsERROR(ByteBuffer aFrame)
    {
      return aFrame[OFFSET_CMD] == ScoutFrame.ERROR;
    }
     
    /// <summary>
    /// Method calculates CRC for part of frame.
    /// </summary>
    public static ushort CalcCRC(ByteBuffer aData, int aStart, int aCount)
    {
      // Check if data is valid.
      if (aData == null || aData.Count < aStart + aCount)
        throw new Exception("Wrong parameters for CRC calculation."); 
      
      ushort  sum  = 0;
      // Go throught data bytes.
      for (int iByte = aStart; iByte < aStart + aCount; iByte++)
      {
        sum ^= aData[iByte];
        for (int iBit = 0; iBit < 8; iBit++)
        {
          bool flag = ((sum & 1) != 0);
          sum /= 2;
          if (flag)
            sum ^= 33800;
        }
      }
      return sum;
    }
    
    /// <summary>
    /// Method invalidates frame data.
    /// </summary>
    protected void Invalidate()
    {
      _ByteBuffer[0] = 0;
    }
    /// <summary>
    /// Method completes the frame's control data if the frame is invalidated.
    /// </summary>
    protected virtual void Validate()
    {
      if (_ByteBuffer[0] != MARK)
      {
        int length = _ByteBuffer.Count;
        
        _ByteBuffer[1] = ScoutFrame.STX;
        _ByteBuffer[2] = (byte)(length - 3); //Length
        
        //Calculate CRC
        ushort sum = ScoutFrame.CalcCRC(_ByteBuffer, 2, length - 5);
        
        _ByteBuffer[length - 3] = (byte)(sum & 0xFF);
        _ByteBuffer[length - 2] = (byte)(sum >> 8);
        _ByteBuffer[length - 1] = ScoutFrame.ETX;
        _ByteBuffer[0] = ScoutFrame.MARK;    
      }
    }
    
    /// <summary>
    /// AsByteBuffer cast.
    /// </summary>
    public static explicit operator ByteBuffer (ScoutFrame aFrame)
    {
      return aFrame.AsByteBuffer;
    }
  }
}
