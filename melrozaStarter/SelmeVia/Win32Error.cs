/*
 * Turns a Win32 error code into readable text on a platform whose system library is Coredll.dll.
 * The text comes from FormatMessage when the system has a message for the code. Otherwise
 * Win32ErrorCode supplies a symbolic name or the raw number, prefixed with a localized
 * "rsErrorCode" label. Win32ErrorCode wraps an int and converts implicitly both ways, so codes
 * pass between plain ints, the named constants and the message lookup without casts.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Resources;

namespace SelmeVia
{
    /// <summary>
    /// Win32 APIのエラーコードに対応する文字列を取得する機能
    /// Functionality to obtain characters corresponding to Win32 API error codes
    /// （エラーコードはWin32ErrorCodeのstaticのメンバ参照、便利なので涙をのんで.NETのものをわざわざ再定義）
    /// (Refer to Win32ErrorCode's static member for error code)
    /// </summary>
    public class Win32Error
    {
        private const string KernelDLL = "Coredll.dll";

        /// <summary>
        /// FROM_SYSTEM asks for the system message table; IGNORE_INSERTS leaves %1-style
        /// placeholders unexpanded, which matters because no argument array is passed.
        /// </summary>
        private const int FORMAT_MESSAGE_FROM_SYSTEM = 0x00001000;
        private const int FORMAT_MESSAGE_IGNORE_INSERTS = 0x00000200;

        #region DLLエントリ
        [DllImport(KernelDLL)]
        private static extern int GetLastError();

        [DllImport(KernelDLL, CharSet = CharSet.Auto)]
        private static extern int FormatMessage(uint dwFlags,
            IntPtr lpSource,
            int dwMessageId,
            int dwLanguageId,
            System.Text.StringBuilder lpBuffer,
            int nSize,
            IntPtr Arguments);
        #endregion

        #region リソース
        /// <summary>
        /// Resources resolve from the type's full name, SelmeVia.Win32Error, in its assembly; a
        /// missing rsErrorCode key gives null, which concatenates as an empty prefix.
        /// </summary>
        private static ResourceManager rm = new ResourceManager(typeof(Win32Error));

        private static string rsErrorCode
        {
            get
            {
                return rm.GetString("rsErrorCode");
            }
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// 直前のエラーコード
        /// Last error code
        /// </summary>
        public static Win32ErrorCode LastErrorCode
        {
            // Marshal.GetLastWin32Error reports the code saved after the last P/Invoke that set
            // the last error; the int is wrapped by the implicit conversion.
            get { return Marshal.GetLastWin32Error(); }
        }

        /// <summary>
        /// 直前のエラーメッセージ
        /// Last error message
        /// </summary>
        public static string LastErrorMessage
        {
            get { return Win32Error.GetLastErrorMessage(Marshal.GetLastWin32Error()); }
        }

        #endregion

        public static string GetLastErrorMessage(int aErrorCode)
        {
            // Capacity is the IGNORE_INSERTS value, 0x200, so the buffer holds 512 characters and
            // that same size is passed as nSize.
            System.Text.StringBuilder buffer = new System.Text.StringBuilder(FORMAT_MESSAGE_IGNORE_INSERTS);
            // FormatMessage returns the number of characters written, so zero means no system
            // message was found for the code and the fallback below runs.
            if (FormatMessage(FORMAT_MESSAGE_FROM_SYSTEM | FORMAT_MESSAGE_IGNORE_INSERTS, IntPtr.Zero, aErrorCode, 0, buffer, buffer.Capacity, IntPtr.Zero) != 0)
            {
                return buffer.ToString();
            }

            // 言語変換して対応する文字列を返す
            // Convert language and return corresponding character string.
            string result = ((Win32ErrorCode)aErrorCode).ToString();
            // The cast above selects Win32ErrorCode.ToString, so 1460 gives the label followed by
            // ": ERROR_TIMEOUT", while an unnamed code such as 18 gives the label followed by ":
            // 18".
            return Win32Error.rsErrorCode + ": " + result;
        }

        public static string GetLastErrorMessage()
        {
            return Win32Error.GetLastErrorMessage(Marshal.GetLastWin32Error());
        }
    }

    /// <summary>
    /// Win32API用エラーコード
    /// .NET 2.0のCompactFramework3.5には System.Runtime.InteropServices.Win32Error
    /// という構造体定義があるが、これはWin32API用エラーコードではないため、
    /// その名前空間から読み込み、Win32APIのエラーコードで明確に定義されている
    /// ものをここで再定義する。
    /// </summary>
    public struct Win32ErrorCode
    {

        /// <summary>
        /// エラーが無いときの値
        /// </summary>
        public const int NOERROR = 0;
        /// <summary>
        /// 無効なハンドル
        /// </summary>
        public const int ERROR_INVALID_HANDLE = 6;
        /// <summary>
        /// 見つからないファイルをこれ以上見つけることができません。
        /// </summary>
        public const int ERROR_NO_MORE_FILES = 18;
        /// <summary>
        /// ファイルが存在します
        /// </summary>
        public const int ERROR_FILE_EXISTS = 80;
        /// <summary>
        /// データ エリアが、渡された条件に対して小さすぎます。
        /// </summary>
        public const int ERROR_INSUFFICIENT_BUFFER = 122;
        /// <summary>
        /// パイプは接続されていません。
        /// </summary>
        public const int ERROR_PIPE_NOT_CONNECTED = 233;
        public const int ERROR_NO_TOKEN = 1008;
        public const int ERROR_TIMEOUT = 1460;

        public const int WSAENOTSOCK = 10038;

        public const int E_POINTER = unchecked((int)0x80000005);
        public const int E_FAIL = unchecked((int)0x80004005);

        /// <summary>
        /// Only some of the constants have names here; ERROR_NO_MORE_FILES, ERROR_FILE_EXISTS and
        /// WSAENOTSOCK fall to the default branch and print as decimal numbers.
        /// </summary>
        public override string ToString()
        {
            switch (_Value)
            {
                case NOERROR:
                    return "NOERROR";

                case ERROR_INVALID_HANDLE:
                    return "ERROR_INVALID_HANDLE";

                case E_POINTER:
                    return "E_POINTER";

                case E_FAIL:
                    return "E_FAIL";

                case ERROR_INSUFFICIENT_BUFFER:
                    return "ERROR_INSUFFICIENT_BUFFER";

                case ERROR_PIPE_NOT_CONNECTED:
                    return "ERROR_PIPE_NOT_CONNECTED";

                case ERROR_NO_TOKEN:
                    return "ERROR_NO_TOKEN";

                case ERROR_TIMEOUT:
                    return "ERROR_TIMEOUT";

                default:
                    // Negative values, which are HRESULT-style codes with the top bit set, print
                    // as eight hex digits, e.g. unchecked((int)0x80070005) gives "80070005";
                    // non-negative ones print in decimal.
                    if (_Value < 0)
                    {
                        return _Value.ToString("X8");

                    }
                    else
                    {
                        return _Value.ToString();
                    }
            }
        }

        public static implicit operator int(Win32ErrorCode aValue)
        {
            return aValue._Value;
        }

        public static implicit operator Win32ErrorCode(int aValue)
        {
            return new Win32ErrorCode(aValue);
        }

        int _Value;

        /// <summary>
        /// The constructor is private, so values come only from the int conversion or
        /// default(Win32ErrorCode), whose _Value of 0 prints "NOERROR".
        /// </summary>
        Win32ErrorCode(int aValue)
        {
            _Value = aValue;
        }
    }

}
