using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Principal;
using System.Threading;
using System.Windows;
using Calbevia.Patch.Bootstrapper.NET8.Services.Processing;
using WixToolset.BootstrapperApplicationApi;

namespace Calbevia.Patch.Bootstrapper.NET8.Services;

/// <summary>
/// The state of one bootstrapper run: the product (the bundle's ProductName variable), the setup
/// mode, the exit code handed to the engine, the single-instance lock and the product's running
/// applications.
/// </summary>
public static class ApplicationService
{
    /// <summary>Windows Installer's "fatal error during installation".</summary>
    private const int InstallFailure = 1603;
    /// <summary>Windows Installer's "user cancelled installation".</summary>
    private const int UserExit = 1602;
    /// <summary>Windows Installer's "a restart is required to complete the install".</summary>
    private const int RestartRequired = 3010;
    private const string InstanceMutexName = @"Global\Calbevia.Patch.Bootstrapper";

    /// <summary>The programs of each product that must not run while it is patched.</summary>
    private static readonly Dictionary<ProductName, string[]> ProductApplications = new()
    {
        { NET8.ProductName.ManagementClient, new[] { "VideoOS.Administration" } },
        { NET8.ProductName.SmartClient, new[] { "Client" } },
        { NET8.ProductName.ManagementServer, new[] { "VideoOS.Server.Service.TrayController" } },
        { NET8.ProductName.RecordingServer, new[] { "VideoOS.Recorder.Service.TrayController", "VideoOS.Failover.Service.TrayController" } },
        { NET8.ProductName.EventServer, new[] { "VideoOS.Event.Server.TrayController" } },
        { NET8.ProductName.MobileServer, new[] { "VideoOS.MobileServer.TrayController" } }
    };

    /// <summary>The event each server's tray controller waits on to close.</summary>
    private static readonly Dictionary<ProductName, string> TrayControllerEvents = new()
    {
        { NET8.ProductName.ManagementServer, @"Global\VideoOS.Server.Service.TrayController" },
        { NET8.ProductName.RecordingServer, @"Global\VideoOS.Recorder.Service.TrayController" },
        { NET8.ProductName.EventServer, @"Global\VideoOS.Event.Server.TrayController" },
        { NET8.ProductName.MobileServer, @"Global\VideoOS.MobileServer.TrayController" }
    };

    private static Mutex _instanceMutex;

    public static int ExitCode { get; private set; }

    public static bool IsInSilentMode { get; set; }

    /// <summary>Set by the command line's -debug switch.</summary>
    public static bool IsInDebugMode =>
        PatchBootstrapper.Command?.CommandLine?.Contains("-debug", StringComparison.OrdinalIgnoreCase) == true;

    public static bool IsElevated => new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator);

    public static bool IsRestartRequired => ExitCode == RestartRequired;

    public static SetupMode SetupMode { get; set; }

    /// <summary>The bundle's ProductName variable, such as ManagementServer.</summary>
    public static string ProductName { get; private set; }

    /// <summary>This version of the bootstrapper has no per-product process actions.</summary>
    public static IProcessAction ProcessAction { get; private set; }

    /// <summary>The product code of an earlier patch found at detection, which is removed first.</summary>
    public static string PreviousBundleTag { get; set; } = string.Empty;

    /// <summary>The service account that the user account page confirmed.</summary>
    public static NetworkCredential ServiceAccountInfo { get; set; }

    public static void SetExitCode(int exitCode)
    {
        ExitCode = exitCode;
    }

    /// <summary>Lets pack URIs find this assembly's XAML resources without a WPF Application.</summary>
    public static void LoadResources()
    {
        Application.ResourceAssembly ??= typeof(PatchBootstrapper).Assembly;
    }

    public static bool IsSingletonInstance()
    {
        _instanceMutex = new Mutex(true, InstanceMutexName, out var createdNew);
        return createdNew;
    }

    public static void ReleaseInstance()
    {
        _instanceMutex?.Dispose();
        _instanceMutex = null;
    }

    public static void SetupVariables(IEngine engine, IBootstrapperCommand command)
    {
        ProductName = engine.ContainsVariable("ProductName") ? engine.GetVariableString("ProductName") : null;
        if (SetupMode is SetupMode.None or SetupMode.Dismiss)
        {
            SetupMode = command.Action == LaunchAction.Uninstall ? SetupMode.Uninstall : SetupMode.Install;
        }
        Trace.WriteLine($"{nameof(SetupVariables)}: Product={ProductName}, SetupMode={SetupMode}");
    }

    private static ProductName? Product => Enum.TryParse(ProductName, true, out ProductName product) ? product : null;

    /// <summary>The named event of the product's tray controller; null for a product without one.</summary>
    public static EventWaitHandle GetOrCreateEventWaitHandler(string productName)
    {
        return Enum.TryParse(productName, true, out ProductName product) && TrayControllerEvents.TryGetValue(product, out var name)
            ? new EventWaitHandle(false, EventResetMode.ManualReset, name)
            : null;
    }

    /// <summary>The names of the product's applications that run now.</summary>
    public static bool IsProductApplicationStillRunning(out List<string> runningApplications)
    {
        runningApplications = Product is { } product && ProductApplications.TryGetValue(product, out var names)
            ? names.Where(name => Process.GetProcessesByName(name).Length > 0).ToList()
            : new List<string>();
        return runningApplications.Count > 0;
    }

    /// <summary>
    /// Without a window to ask in, the product's running applications are asked to close, and
    /// ended where they do not within ten seconds.
    /// </summary>
    public static void ProcessRunningApplications()
    {
        IsProductApplicationStillRunning(out var names);
        foreach (var process in names.SelectMany(Process.GetProcessesByName))
        {
            Trace.WriteLine($"{nameof(ProcessRunningApplications)}: Closing {process.ProcessName} ({process.Id})");
            if (!process.CloseMainWindow() || !process.WaitForExit(10000))
            {
                process.Kill();
            }
        }
    }

    /// <summary>
    /// Removes the earlier patch (PreviousBundleTag) with Windows Installer after IIS is stopped,
    /// both as administrator; a dry run only logs the two commands. Each result is the program's
    /// exit code, or 1603 where it cannot start.
    /// </summary>
    public static (int IisResult, int MsiResult) UninstallUpdates(bool dryRun)
    {
        var commands = new[] { ("iisreset", "/stop"), ("msiexec", $"/x {PreviousBundleTag} /qn /norestart") };
        if (dryRun)
        {
            foreach (var (fileName, arguments) in commands)
            {
                Trace.WriteLine($"{nameof(UninstallUpdates)}: would run {fileName} {arguments}");
            }
            return (0, 0);
        }
        return (RunElevated(commands[0].Item1, commands[0].Item2), RunElevated(commands[1].Item1, commands[1].Item2));
    }

    private static int RunElevated(string fileName, string arguments)
    {
        try
        {
            using var process = Process.Start(new ProcessStartInfo(fileName, arguments) { UseShellExecute = true, Verb = "runas" });
            process.WaitForExit();
            return process.ExitCode;
        }
        catch (Exception ex)
        {
            Trace.WriteLine($"{nameof(RunElevated)}: {fileName} {arguments}: {ex.Message}");
            return InstallFailure;
        }
    }

    /// <summary>Copies the bundle's log into the common application data folder.</summary>
    public static void CopyLogs()
    {
        var log = PatchBootstrapper.Engine.ContainsVariable("WixBundleLog") ? PatchBootstrapper.Engine.GetVariableString("WixBundleLog") : null;
        if (string.IsNullOrEmpty(log) || !File.Exists(log))
        {
            return;
        }
        var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "VideoOS");
        Directory.CreateDirectory(folder);
        File.Copy(log, Path.Combine(folder, Path.GetFileName(log)), true);
    }

    /// <summary>Asks whether a running patch may be cancelled.</summary>
    public static bool ShowExitMessage()
    {
        return MessageBox.Show("The patch is being applied. Do you want to cancel it?", $"{Variables.BrandName} Patch Installer",
            MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes;
    }

    /// <summary>Ends the window's dispatcher; cancelled by the user, the exit code is 1602.</summary>
    public static void Exit(bool cancelled)
    {
        if (cancelled)
        {
            SetExitCode(UserExit);
        }
        ViewNavigationService.Instance.BootstrapperDispatcher?.InvokeShutdown();
    }
}
