/*
 * Installs the configured Visual C++ redistributable executables as an installer task and reports
 * whether they are already present. Install and CheckPrequisite first give each runner its
 * executable path from the first package parameter whose Target matches the runner's parameter
 * name. DoRun later runs, one after another, every runner that has a path but fails the registry
 * check. While each executable runs, a one-second timer advances the shared progress values and
 * notifies observers. Exit codes are collected across all runners, and a reboot-requesting code
 * sets NeedsReboot and raises an exception once every runner has finished.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Timers;
using VideoOS.Installer.Core.Task;
using VideoOS.Installer.Interfaces;
using VideoOS.Installer.Logging;
using VideoOS.Installer.VCRedistributableInstallPlugin.Properties;
using Timer = System.Timers.Timer;

namespace VideoOS.Installer.VCRedistributableInstallPlugin
{
  public class VCRedistributableInstallTask : InstallerTask, IInstallationAdapter
  {
    /// <summary>
    /// Both runners start without a path; only those given one by InitializeExeToRun count as
    /// defined and are considered by DoRun and CheckPrequisite.
    /// </summary>
    private readonly VCRedistributableInstaller[] _exeToRunList = new VCRedistributableInstaller[]
    {
      new VCRedistributableInstaller("VCREDISTTORUNX64", "x64"),
      new VCRedistributableInstaller("VCREDISTTORUNX86", "x86")
    };

    /// <summary>
    /// Progress step added on each timer tick; it also scales MaximumProgress, so each run spans 15
    /// steps.
    /// </summary>
    private readonly int _interval = 4;

    public override bool RunInHardwareManufacturerMode => true;
    public override bool RunInFinalizeMode => false;

    string IInstallationAdapter.DisplayName
    {
      get { return base.DisplayName; }
      set { base.DisplayName = value; }
    }

    protected override void DoRun()
    {
      // In plugin-only mode nothing is executed and the task reports success.
      if (RunOnlyPlugin)
      {
        _result = TaskResult.Success;
        return;
      }
      List<int> resultsFromInstaller = new List<int>();
      string displayName = string.Empty;
      VCRedistributableInstaller[] toRun =
        Array.FindAll(_exeToRunList, delegate (VCRedistributableInstaller x) { return x.IsDefined() && !x.IsInstalled(); });
      // runs a number of runners (we allow more than one parameter to install (x64, x86, ...)
      foreach (VCRedistributableInstaller vcRedistributable in toRun)
      {

        displayName = vcRedistributable.DisplayName;
        Message = string.Format(CultureInfo.CurrentCulture, Resources.Installing, displayName);
        CurrentProgress = 0;
        // With an interval of 4 the bar spans 0 to 60.
        MaximumProgress = _interval * 15; // 15 is roughly the maximum duration in seconds.
        NotifyObservers(); // must be called in order for the UI thread to update with actual value.


        // Use a separate update thread to update the progress bar every second
        using (Timer timerUp = new Timer())
        {
          timerUp.Elapsed += OnTimedProgressUpdate;
          timerUp.Interval = 1000.0;
          timerUp.Enabled = true;

          try
          {
            LogManager.Write("DoRun(): " + displayName + " installation started");
            int resultCode = vcRedistributable.RunProcess();
            resultsFromInstaller.Add(resultCode);
            LogManager.Write(string.Format(CultureInfo.InvariantCulture,
              "{0} installation exited with code {1}", displayName, resultCode));
          }
          // Forward all exceptions (and set an appropriate message)
          catch (Exception ex)
          {
            throw new InstallationAdapterException(
              string.Format(CultureInfo.InvariantCulture, Resources.InstallError, displayName, ex.Message), ex);
          }
          finally
          {
            timerUp.Enabled = false;
            // Runs even when the process fails, so the timer stops and the bar shows complete
            // before the exception propagates; zeroing MaximumProgress afterwards makes any late
            // tick return early, since 60 + 4 >= 0.
            CurrentProgress = MaximumProgress;
            NotifyObservers();
            MaximumProgress = 0;
          }
        }
      }

      // Either code from any runner marks a reboot as required; the exception comes only after
      // every runner has finished.
      if (resultsFromInstaller.Exists(exitCode => exitCode == 1641 || exitCode == 3010))
      {
        NeedsReboot = true;
        throw new InstallationAdapterException("Reboot needed to complete the installation");
      }
    }

    /// <summary>
    /// Stops one step short of the maximum so that completion is left to DoRun: at 56 of 60,
    /// another step of 4 would reach 60, so the value stays at 56.
    /// </summary>
    private void OnTimedProgressUpdate(object source, ElapsedEventArgs e)
    {
      if (CurrentProgress + _interval >= MaximumProgress)
        return;

      CurrentProgress += _interval;
      NotifyObservers();
    }

    /// <summary>
    /// A runner with no matching parameter is reset to undefined. A relative value is resolved
    /// against the directory of this plugin's assembly, so a bare "vc_redist.x64.exe" is looked for
    /// next to the plugin DLL.
    /// </summary>
    private void InitializeExeToRun(IEnumerable<IPackageParameter> installParameters)
    {
      foreach (VCRedistributableInstaller vcRedist in _exeToRunList)
      {
        IPackageParameter verification = installParameters.FirstOrDefault(x =>
          string.Compare(x.Target, vcRedist.ParameterName, StringComparison.OrdinalIgnoreCase) == 0);
        string path = null;
        if (verification != null)
        {
          if (Path.IsPathRooted(verification.Value))
          {
            path = verification.Value;
          }
          else
          {
            path = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), verification.Value);
          }
        }
        vcRedist.SetInstallerFile(path);
      }
    }

    /// <summary>
    /// True when every runner either has no path or is already installed; the call also sets the
    /// paths that DoRun later uses.
    /// </summary>
    public bool CheckPrequisite(string fileName, List<IPackageParameter> installParameters)
    {
      InitializeExeToRun(installParameters);
      //return all configured runners are installed
      return Array.TrueForAll(_exeToRunList, delegate (VCRedistributableInstaller x) { return !x.IsDefined() || x.IsInstalled(); });
    }

    public void Finalize(List<IPackageParameter> installParameters)
    {
    }

    public void Initialize(List<IPackageParameter> installParameters)
    {
    }

    public void Install(string fileName, List<IPackageParameter> installParameters)
    {
      // Only records the paths; the executables are run later in DoRun.
      InitializeExeToRun(installParameters);
    }

    public void Uninstall(string fileName, List<IPackageParameter> installParameters)
    {
    }
  }
}
