using System;

namespace SelmeVia.Protocols.AlrenoRF
{
  /// <summary>
  /// Data of a debug telegram (SIRTTelegramDebug), from the meter type byte on.
  /// </summary>
  public class DebugData
  {
    protected internal byte[] _Data;

    internal DebugData(byte[] aData, int aOffset, int aSize)
    {
      if (aSize > aData.Length-aOffset) aSize = aData.Length-aOffset;
      if (aSize < 0) aSize = 0;
      _Data = new byte[aSize];
      Array.Copy(aData, aOffset, _Data, 0, aSize);
    }
  }

  /// <summary>
  /// Debug data of an iPerl module.
  /// </summary>
  public class DebugDataiPerl : DebugData
  {
    internal DebugDataiPerl(byte[] aData, int aOffset, int aSize)
      : base(aData, aOffset, aSize)
    {
    }
  }
}
