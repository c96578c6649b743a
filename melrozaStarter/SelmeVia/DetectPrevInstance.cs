/*
 * Keeps a second copy of the program from starting on Windows CE by creating a mutex named after
 * the assembly. When that name already exists, it brings the earlier copy's window to the front.
 * That window is found by a caption equal to the assembly title, not the assembly name.
 */
using System;
using System.Runtime.InteropServices;
using System.Reflection;

namespace SelmeVia
{
    /// <summary>
    /// Windows CE用の多重起動防止クラス
    /// Multiple launch prevention class for Windows CE
    /// </summary>
    class DetectPrevInstance
    {
        [DllImport("coredll.dll", SetLastError = true)]
        public static extern IntPtr CreateMutex(IntPtr security, bool initialOwner, string name);
        [DllImport("coredll.dll", SetLastError = true)]
        public static extern int GetLastError();
        [DllImport("coredll.dll", SetLastError = true)]
        public static extern int CloseHandle(IntPtr hObject);
        [DllImport("coredll.dll", SetLastError = true)]
        public static extern IntPtr FindWindow(char[] className, char[] WindowsName);
        [DllImport("coredll.dll", SetLastError = true)]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        private static int ERROR_ALREADY_EXISTS = 183;///< CreateMutex関数が返す多重起動エラーのコード

        static private string getAppName()
        {
          Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();
          AssemblyTitleAttribute asmTitle;
          AssemblyName asmName;

          asmTitle = (AssemblyTitleAttribute)Attribute.GetCustomAttribute(asm, typeof(AssemblyTitleAttribute)); 
          asmName = asm.GetName();
          // The AssemblyTitle text is what FindWindow later matches as the caption of the earlier
          // instance's window.
          return asmTitle.Title;
        }

        /// <summary>
        /// プログラムが多重起動していないか確認する
        /// Check for prior instances of the application
        /// </summary>
        /// <returns>多重起動していたらtrue、していなかったらfalse。</returns>
        static public bool IsRunning()
        {
            // 多重起動防止
            IntPtr mutex = CreateMutex(IntPtr.Zero, false, Assembly.GetExecutingAssembly().GetName().Name);
            // This check works because CreateMutex is declared with SetLastError. When the name
            // already exists, the call still returns a handle to the same mutex, and that handle
            // is closed here.
            if (Marshal.GetLastWin32Error() == ERROR_ALREADY_EXISTS)
            {
                CloseHandle(mutex);

                IntPtr hFormerInstance = IntPtr.Zero;
                hFormerInstance = FindWindow(null, getAppName().ToCharArray());
                if (hFormerInstance != IntPtr.Zero)
                {
                    SetForegroundWindow(hFormerInstance);
                }
                // Reports a running instance even when no window with that caption was found.
                return true;
            }
            // On this path the mutex handle stays open, so the name stays taken while this process
            // lives and later launches detect it.
            return false;
        }
    }

}
