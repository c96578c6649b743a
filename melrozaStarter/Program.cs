/*
 * Launches the application's main binary on Windows CE, but only when no copy is already running
 * and .NET Compact Framework 2.0 or later is present. Main first asks DetectPrevInstance whether a
 * copy is running. It then looks for a Compact Framework System.Windows.Forms GAC file, first
 * under \Windows and then under the whole file system from the root. If no such file qualifies, it
 * installs two CAB files from a neighbouring iDotNetCf folder through wceload, one after the
 * other, and exits asking the user to start again. Otherwise it starts the .bin file that sits
 * next to the starter. All user-facing texts come from localized resources with English fallbacks.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;
using SelmeVia;
using System.Windows.Forms;
using SelmeVia.MultiLanguage;
using System.Reflection;
using System.Resources;

namespace melrozaStarter
{
    class Program
    {
        private const uint WAIT_TIMEOUT         =  0x00000102;
        
        private const uint CREATE_NEW_CONSOLE   =  0x00000010;

        private const uint SEE_MASK_NOCLOSEPROCESS =  0x00000040;
        private const uint SEE_MASK_FLAG_NO_UI = 0x00000400;
        private const uint SW_SHOW = 5;

        /// <summary>
        /// Mirrors the native PROCESS_INFORMATION layout, with handles as 32-bit values. It is a
        /// class so it is passed by reference and CreateProcess can fill it in.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private class PROCESS_INFORMATION
        {
            public uint hProcess = 0;
            public uint hThread = 0;
            public uint dwProcessId = 0;
            public uint dwThreadId = 0;
        }

        private const uint LMEM_ZEROINIT = 0x0040;

        /// <summary>
        /// The optional arguments are typed as object so the calls below can pass null for each
        /// unused native parameter.
        /// </summary>
        [DllImport("Coredll.dll", EntryPoint = "CreateProcessW", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool CreateProcess(string pszImageName, string pszCmdLine, [MarshalAs(UnmanagedType.AsAny)] object psaProcess, [MarshalAs(UnmanagedType.AsAny)] object psaThread, bool fInheritHandles, uint fdwCreate, [MarshalAs(UnmanagedType.AsAny)] object pvEnvironment, [MarshalAs(UnmanagedType.AsAny)] object pszCurDir, [MarshalAs(UnmanagedType.AsAny)] object psiStartInfo, [Out] PROCESS_INFORMATION pProcInfo);
        [DllImport("Coredll.dll")]
        private static extern uint WaitForSingleObject(uint hHandle, int dwMilliseconds);

        #region リソース
        /// <summary>
        /// Texts are looked up in melrozaStarter.Properties.Resources. Each property below returns
        /// the localized string, or the English default given as the third argument.
        /// </summary>
        private static ResourceManager rm = Translate.CreateResourceManager("melrozaStarter.Properties", "Resources");

        public static string rsError
        {
            get { return Translate.GetRMString(rm, "rsError", "Error"); }
        }

        public static string rsAdvice
        {
            get { return Translate.GetRMString(rm, "rsAdvice", "Advice"); }
        }

        public static string rsCFNotInstalled
        {
            get { return Translate.GetRMString(rm, "rsCFNotInstalled", "Application cannot be activated, .NET Compact Framework 2.0 is not installed."); }
        }
        public static string rsInstallationCorrupted
        {
            get { return Translate.GetRMString(rm, "rsInstallationCorrupted", "Application is not correctly installed, please reinstall it."); }
        }
        public static string rsStartFailed
        {
            get { return Translate.GetRMString(rm, "rsStartFailed", "Application start failed."); }
        }
        public static string rsCFInstallation
        {
            get { return Translate.GetRMString(rm, "rsCFInstallation", "The .NET Compact Framework version 2.0 or higher required to run CalleRex. Installation file will be invoked."); }
        }
        public static string rsCFInstalled
        {
            get { return Translate.GetRMString(rm, "rsCFInstalled", "The .NET Compact Framework installed successfully. Please run CalleRex again."); }
        }
        #endregion


        static void Main(string[] args)
        {
            // A second launch ends here silently, because IsRunning has already brought the
            // earlier window to the front.
            if (DetectPrevInstance.IsRunning())
            {
                return;
            }
            // On Windows CE, CodeBase is a file path, so GetDirectoryName yields the folder that
            // holds this starter.
            string myUrl = Assembly.GetExecutingAssembly().GetName().CodeBase;
            string myDirName = Path.GetDirectoryName(myUrl);
            // Searching from the root walks the whole device, so the usual \Windows location is
            // tried first, and the || skips the root search when it matches.
            if (!(CheckCompactFramework20(new DirectoryInfo(@"\Windows"))
                || CheckCompactFramework20(new DirectoryInfo(@"\"))))
            {
                // The CAB folder is a sibling of the starter's folder: for a starter in \Program
                // Files\App it is \Program Files\iDotNetCf.
                string cabDir = Path.Combine(Path.GetDirectoryName(myDirName), "iDotNetCf");
                FileInfo[] cabInfos = null;
                FileInfo[] cab2Infos = null;
                DirectoryInfo cabDirInfo = new DirectoryInfo(cabDir);
                if (cabDirInfo.Exists)
                {
                    cabInfos = cabDirInfo.GetFiles("NETCFv2*.cab");
                    cab2Infos = cabDirInfo.GetFiles("System_SR_ENU.CAB");
                }
                // Both the runtime CAB and the System_SR_ENU CAB must be present. A missing folder
                // leaves both arrays null and also ends here.
                if (cabInfos == null || cabInfos.Length == 0
                    || cab2Infos == null || cab2Infos.Length == 0)
                {

                    MessageBox.Show(rsCFNotInstalled, rsError, MessageBoxButtons.OK, MessageBoxIcon.Stop, MessageBoxDefaultButton.Button1);
                    return;
                }
                MessageBox.Show(rsCFInstallation, rsAdvice, MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);

                const string WCELOAD = @"\Windows\wceload.exe";
                // Only the first matching CAB is installed. Its path is quoted so folders with
                // spaces stay one argument.
                string wceCmdLine = "/noaskdest /delete 0 \"" + cabInfos[0].FullName + "\"";
                PROCESS_INFORMATION procInfo = new PROCESS_INFORMATION();
                if (!CreateProcess(WCELOAD, wceCmdLine, null, null, false, 0, null, null, null, procInfo))
                {
                    MessageBox.Show( rsStartFailed + "\r\n" + Win32Error.GetLastErrorMessage(), rsError, MessageBoxButtons.OK, MessageBoxIcon.Stop, MessageBoxDefaultButton.Button1);
                    return;
                }
                // The wait has no timeout (-1), so the second CAB is installed only after the
                // first installer has finished.
                WaitForSingleObject(procInfo.hProcess, -1);
                // procInfo is reused, and the second CreateProcess call overwrites its fields.
                wceCmdLine = "/noaskdest /delete 0 \"" + cab2Infos[0].FullName + "\"";
                if (!CreateProcess(WCELOAD, wceCmdLine, null, null, false, 0, null, null, null, procInfo))
                {
                    MessageBox.Show( rsStartFailed + "\r\n" + Win32Error.GetLastErrorMessage(), rsError, MessageBoxButtons.OK, MessageBoxIcon.Stop, MessageBoxDefaultButton.Button1);
                    return;
                }
                WaitForSingleObject(procInfo.hProcess, -1);
                // After installing, the starter exits instead of launching the binary, so the user
                // must start it again to run on the new runtime.
                MessageBox.Show(rsCFInstalled, rsAdvice, MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                return;
            }

            // 動作させたいバイナリファイルの名前を決定する
            string binName = Path.Combine(myDirName, "CalleRex.bin");
            // A missing binary points to a damaged installation rather than a failed start, so it
            // gets its own message.
            if (!File.Exists(binName))
            {
                MessageBox.Show(rsInstallationCorrupted, rsError, MessageBoxButtons.OK, MessageBoxIcon.Stop, MessageBoxDefaultButton.Button1);
                return;
            }
            PROCESS_INFORMATION pi = new PROCESS_INFORMATION();

            // The binary is started with no command line, and the starter does not wait for it, so
            // it returns while the new process keeps running.
            if (!CreateProcess(binName, null, null, null, false
                , CREATE_NEW_CONSOLE, null, null, null, pi))
            {
                MessageBox.Show(rsStartFailed + "\r\n" + Win32Error.GetLastErrorMessage(), rsError, MessageBoxButtons.OK, MessageBoxIcon.Stop, MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// 選ばれたディレクトリとその下以下のすべてのディレクトリから
        /// 名前が GAC_System.Windows.Forms_v2.x.xxxx_neutral_x_xxxxxx_xxxx.dll
        /// であるファイルを探す。xはバージョンであり 2.0 以上の数値が示されます。
        /// xxxxxは16進数のチェックサムが入ります（普通は 3c2f8baf ですが、たまに違うものが入る）
        /// </summary>
        /// <param name="aDirInfo">検索対象のルートディレクトリ</param>
        static bool CheckCompactFramework20(DirectoryInfo aDirInfo)
        {
            // Only this directory itself is matched here. Subdirectories are searched only when it
            // holds no such file.
            FileInfo[] systemWindowsFormsInfos = aDirInfo.GetFiles("GAC_System.Windows.Forms_v*.dll");
            if (systemWindowsFormsInfos != null && systemWindowsFormsInfos.Length > 0)
            {
                foreach (FileInfo fi in systemWindowsFormsInfos)
                {
                    // Index 26 is the first character after the fixed prefix
                    // GAC_System.Windows.Forms_v. The text from there up to the next underscore is
                    // taken as the major version.
                    int underScorePos = fi.Name.IndexOf('_', 26);
                    if (underScorePos >= 0)
                    {
                        string versionMajor = fi.Name.Substring(26, underScorePos - 26);
                        try
                        {
                            // A segment that does not parse as an integer throws and that file is
                            // skipped, so only a segment that is a whole number of 2 or more
                            // counts.
                            int majorNo = int.Parse(versionMajor);
                            if (majorNo >= 2)
                            {
                                return true;
                            }
                        }
                        catch 
                        { 
                            // データが数字に変換できないし、文字列の検索方法が変わるとちょっと怖いので無視
                        }
                    }
                }
                // Matching files were found but none qualified, so the search ends without looking
                // in subdirectories.
                return false;
            }
            else
            {
                DirectoryInfo[] subDirInfos = aDirInfo.GetDirectories();
                foreach (DirectoryInfo subDir in subDirInfos)
                {
                    // Depth-first: the first subtree that reports true ends the whole search.
                    if (CheckCompactFramework20(subDir)) return true;
                 }
                return false;
            }

        }
    }
}
