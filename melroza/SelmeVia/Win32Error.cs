#region Uwagi
/*
 * ----- Win32Error.cs -----
 * Klasa Win32Error i struktura Win32ErrorCode umożliwiają ustalenie bieżącego kodu błędu oraz 
 * jego komunikatu opisowego.
 * */
#endregion

#region Using directives
using System;
using System.Runtime.InteropServices; //Marshal
using System.Text; //StringBuilder
using System.Resources;
#endregion

namespace SelmeVia
{
  public class Win32Error
  {
    #region Fields
    private static ResourceManager rm = new ResourceManager(typeof(Win32Error));
    private const string KernelDLL = "Coredll.dll";

    // Constants for FormatMessage
    const int FORMAT_MESSAGE_FROM_SYSTEM = 0x00001000;
    const int FORMAT_MESSAGE_IGNORE_INSERTS = 0x00000200;

    // Function GetLastError() is used to find out the last error
    [DllImport(KernelDLL)]
    private extern static int GetLastError();


    [DllImport("Coredll.dll", CharSet = CharSet.Auto)]
    private extern static int FormatMessage(
      uint dwFlags,
      IntPtr lpSource,
      int dwMessageId,
      int dwLanguageId,
      StringBuilder lpBuffer,
      int nSize,
      IntPtr Arguments);

    #endregion
    #region Resources & Properties
    private static string rsErrorCode { get { return Win32Error.rm.GetString("rsErrorCode"); } }

    public static Win32ErrorCode LastErrorCode
    {
      get { return Marshal.GetLastWin32Error(); }
    }

    public static string LastErrorMessage
    {
      get { return GetLastErrorMessage(Marshal.GetLastWin32Error()); }
    }
    #endregion

    #region Methods
    public static string GetLastErrorMessage(int aErrorCode)
    {
      StringBuilder sMsg = new StringBuilder(FORMAT_MESSAGE_IGNORE_INSERTS);
      if (FormatMessage(FORMAT_MESSAGE_FROM_SYSTEM | FORMAT_MESSAGE_IGNORE_INSERTS, IntPtr.Zero, aErrorCode, 0, sMsg, sMsg.Capacity, IntPtr.Zero) != 0)
        return sMsg.ToString();
      else
        return rsErrorCode + ": " + ((Win32ErrorCode)aErrorCode).ToString();
    }

    public static string GetLastErrorMessage()
    {
      return GetLastErrorMessage(Marshal.GetLastWin32Error());
    }
    #endregion
    #region Constructors
    public Win32Error()
    {
    }
    #endregion
  }

  /// <summary>
  /// Matrioszka- klasa Win32Error służy do ustalenia bieżącego błędu natomiast ta struktura
  /// do określenia jaki to jest błąd oraz daje możliwość sprawdzenia tej wartości. 
  /// </summary>
  public struct Win32ErrorCode
  {
    #region Fields
    public const int NOERROR = 0;
    public const int ERROR_INVALID_HANDLE = 6;
    public const int ERROR_NO_MORE_FILES = 18;
    public const int ERROR_FILE_EXISTS = 80;
    public const int ERROR_INSUFFICIENT_BUFFER = 122;
    public const int ERROR_PIPE_NOT_CONNECTED = 233;
    public const int ERROR_NO_TOKEN = 1008;
    public const int ERROR_TIMEOUT = 1460;
    public const int WSAENOTSOCK = 10038;
    public const int E_POINTER = unchecked((int)0x80000005);
    public const int E_FAIL = unchecked((int)0x80004005);
    #endregion

    private int _Value;

    public override string ToString()
    {
      switch (_Value)
      {
        case NOERROR:
          return "NOERROR";
        case ERROR_INVALID_HANDLE:
          return "ERROR_INVALID_HANDLE";
        case ERROR_INSUFFICIENT_BUFFER:
          return "ERROR_INSUFFICIENT_BUFFER";
        case ERROR_PIPE_NOT_CONNECTED:
          return "ERROR_PIPE_NOT_CONNECTED";
        case ERROR_NO_TOKEN:
          return "ERROR_NO_TOKEN";
        case ERROR_TIMEOUT:
          return "ERROR_TIMEOUT";
        case E_POINTER:
          return "E_POINTER";
        case E_FAIL:
          return "E_FAIL";
        default:
          if (_Value < 0)
            return _Value.ToString("X8");
          else
            return _Value.ToString();
      }
    }

    #region Przeciążenia operatorów
    /// <summary>
    /// Operator konwertujący typ Win32ErrorCode np. ERROR_INVALID_HANDLE na Int32
    /// </summary>
    /// <param name="aValue"> Win32ErrorCode</param>
    /// <returns> Int32</returns>
    public static implicit operator int(Win32ErrorCode aValue)
    {
      return aValue._Value;
    }

    /// <summary>
    /// Operator konwertujący typ Int32 na Win32ErrorCode
    /// </summary>
    /// <param name="aValue">Int32</param>
    /// <returns> Win32ErrorCode</returns>
    public static implicit operator Win32ErrorCode(Int32 aValue)
    {
      return new Win32ErrorCode(aValue);
    }

    private Win32ErrorCode(int aValue)
    {
      _Value = aValue;
    }
    #endregion
  }
}
