/*
 * Keeps a single copy of the app running by way of coredll.dll calls. IsRunning creates a named
 * mutex keyed by the assembly name, and an existing mutex means another instance holds it. In that
 * case it looks for that instance's window by the assembly title, brings it to the front and
 * reports true.
 */
using System;
using System.Reflection;


namespace SelmeVia
{
  class DetectPrevInstance
  {
    private static int ERROR_ALREADY_EXISTS = 183;

    [System.Runtime.InteropServices.DllImport("coredll.dll", SetLastError = true)]
    public static extern IntPtr CreateMutex(
      IntPtr security,
      bool initialOwner,
      string name
    );

    [System.Runtime.InteropServices.DllImport("coredll.dll", SetLastError = true)]
    public static extern int GetLastError();

    [System.Runtime.InteropServices.DllImport("coredll.dll", SetLastError = true)]
    public static extern int CloseHandle(IntPtr hObject);

    [System.Runtime.InteropServices.DllImport("coredll.dll", SetLastError = true)]
    public static extern IntPtr FindWindow(char[] className ,char[] WindowsName);
    
    [System.Runtime.InteropServices.DllImport("coredll.dll", SetLastError = true)]
    public static extern bool SetForegroundWindow(IntPtr hWnd);

    static string getAppName()
    {
      Assembly asm = Assembly.GetExecutingAssembly();
      System.Reflection.AssemblyTitleAttribute attr1 = (System.Reflection.AssemblyTitleAttribute)System.Reflection.AssemblyTitleAttribute.GetCustomAttribute(asm, typeof(System.Reflection.AssemblyTitleAttribute));
      AssemblyName asmName = asm.GetName();
      return attr1.Title;
    }

    public static bool IsRunning()
    {
      IntPtr handle = CreateMutex(IntPtr.Zero, false, Assembly.GetExecutingAssembly().GetName().Name);
      // Reading GetLastWin32Error right after CreateMutex works because the import sets
      // SetLastError = true.
      if (System.Runtime.InteropServices.Marshal.GetLastWin32Error() == ERROR_ALREADY_EXISTS)
      {           
        CloseHandle(handle);        
        // A null class name lets any window class match, so only the title text from getAppName
        // selects the window.
        handle = FindWindow(null, getAppName().ToCharArray());
        if (handle != IntPtr.Zero)
        {
          SetForegroundWindow(handle);
        }
        
        // This returns true even when no window is found.
        return true;
      }
      else
      {
        // A false result means this process created the mutex and holds its handle.
        return false;
      }
    }  

  }
}
