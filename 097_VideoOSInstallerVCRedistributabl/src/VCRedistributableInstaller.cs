/*
 * Wraps one redistributable executable for a given architecture: it holds the executable path,
 * runs the executable silently and checks the registry for a matching installed runtime. The path
 * stays null until SetInstallerFile is called, and IsDefined reports whether it has been set. The
 * installed check reads the executable's version info, so a path must be set and point to an
 * existing file before IsInstalled is called.
 */
using System.Diagnostics;
using System.Globalization;

namespace VideoOS.Installer.VCRedistributableInstallPlugin
{
  public class VCRedistributableInstaller
  {
    private readonly string _target;
    private string _exeToRun;
    /// <summary>
    /// Quiet install that suppresses restarts; any need to reboot shows up only in the exit code.
    /// </summary>
    private readonly string _arguments = "/QUIET /NORESTART";
    /// <summary>
    /// {0} is the executable's file major version and {1} the architecture; the key is read under
    /// HKEY_LOCAL_MACHINE.
    /// </summary>
    private const string _registryBaseVCRuntime = @"SOFTWARE\WOW6432Node\Microsoft\VisualStudio\{0}.0\VC\Runtimes\{1}";

    public VCRedistributableInstaller(string parameterName, string target)
    {
      ParameterName = parameterName;
      _target = target;
    }

    public void SetInstallerFile(string path)
    {
      _exeToRun = path;
    }

    public bool IsDefined()
    {
      return _exeToRun != null;
    }

    public string DisplayName
    {
      get
      {
        if (_exeToRun == null)
        {
          return string.Empty;
        }
        FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(_exeToRun);
        // Falls back to the file name when the executable has no product name.
        return versionInfo.ProductName ?? versionInfo.FileName;
      }
    }

    public int RunProcess()
    {
      VideoOS.Installer.Logging.LogManager.Write(string.Format(CultureInfo.InvariantCulture,
        "RunProcess: '{0}' {1}", _exeToRun, _arguments));
      using (Process p = new Process())
      {
        p.StartInfo.FileName = _exeToRun;
        p.StartInfo.Arguments = _arguments;
        // Starts the executable directly with no shell and no window, then blocks until it exits
        // and returns its raw exit code.
        p.StartInfo.UseShellExecute = false;
        p.StartInfo.CreateNoWindow = true;
        p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
        p.Start();
        p.WaitForExit();
        return p.ExitCode;
      }
    }

    public bool IsInstalled()
    {
      bool res = false;

      // From https://msdn.microsoft.com/en-us/library/ms235291(v=vs.110).aspx:
      //
      // The following are key registry settings that indicate whether Visual C++ Redistributable Package x64
      // is installed:
      //    HKEY_LOCAL_MACHINE
      //      SOFTWARE
      //        Wow6432Node
      //          Microsoft
      //            VisualStudio
      //              12.0
      //                VC
      //                  Runtimes
      //                    x64
      //                      Installed = 1
      //                      Bld = 21005
      //                      Major = 12
      //                      Minor = 0
      //
      //

      FileVersionInfo fileVersionInfo = FileVersionInfo.GetVersionInfo(_exeToRun);
      // For example, an executable with file version 14.x and target x64 gives
      // ...\VisualStudio\14.0\VC\Runtimes\x64.
      string keyPath = string.Format(CultureInfo.InvariantCulture, _registryBaseVCRuntime,
        fileVersionInfo.FileMajorPart, _target);
      using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(keyPath))
      {
        if (key != null)
        {
          int? installed = key.GetValue("Installed") as int?;
          int? major = key.GetValue("Major") as int?;
          int? minor = key.GetValue("Minor") as int?;

          // Counts as installed only if Installed is 1, Major equals the executable's major part
          // and Minor is at least its minor part; a missing key, or values missing or not stored
          // as integers, count as not installed.
          res = installed.HasValue && installed.Value == 1 &&
                      major.HasValue && major.Value == fileVersionInfo.FileMajorPart &&
                      minor.HasValue && minor.Value >= fileVersionInfo.FileMinorPart;
        }
      }

      return res;
    }

    /// <summary>
    /// Matched case-insensitively against package parameter targets in InitializeExeToRun.
    /// </summary>
    public string ParameterName { get; }
  }
}
