using System;
using Microsoft.Win32.SafeHandles;

namespace VideoOS.Installer.Common.Dism
{
    /// <summary>
    /// The outcome of a servicing call that succeeded: done, or done once the machine restarts.
    /// </summary>
    public enum DismStatus
    {
        Success,
        RebootRequired,
    }

    /// <summary>
    /// The state of a feature as the servicing API reports it (DismPackageFeatureState).
    /// </summary>
    public enum PackageFeatureState
    {
        NotPresent = 0,
        UninstallPending = 1,
        Staged = 2,
        Removed = 3,
        Installed = 4,
        InstallPending = 5,
        Superseded = 6,
        PartiallyInstalled = 7,
    }

    /// <summary>
    /// Whether changing a feature needs a restart (DismRestartType).
    /// </summary>
    public enum RestartType
    {
        No = 0,
        Possible = 1,
        Required = 2,
    }

    /// <summary>
    /// The result of DismSession.EnsureFeaturesAreInstalled. The installer's IIS task (068) reads
    /// the same four results under its own names.
    /// </summary>
    public enum InstallStatus
    {
        Installed,
        NeedsReboot,
        FeatureNotAvailable,
        InstallationFailure,
        SucessNoReboot = Installed,
        SuccessReboot = NeedsReboot,
        FeatureNotPresent = FeatureNotAvailable,
        FailedToInstall = InstallationFailure,
    }

    /// <summary>
    /// Called by the servicing API while a feature is enabled or disabled.
    /// </summary>
    public delegate void DismProgressCallback(uint current, uint total, IntPtr userData);

    /// <summary>
    /// A servicing session as its users drive it: open, enable features, close, shut down.
    /// </summary>
    public interface IDismSession
    {
        void Open();

        DismStatus EnableFeature(string featureName, bool enableAll);

        DismStatus Close();

        DismStatus Shutdown();
    }

    /// <summary>
    /// The servicing API calls that DismSession makes; NativeDismWrapper passes them to DismApi.dll.
    /// </summary>
    public interface INativeDismWrapper
    {
        int DismGetLastErrorMessage(out IntPtr errorMessage);

        int DismInitialize(DismSession.LogLevel logLevel, string logFilePath, string scratchDirectory);

        int DismShutdown();

        int DismOpenSession(string imagePath, string windowsDirectory, string systemDrive, out uint session);

        int DismCloseSession(uint session);

        int DismDelete(IntPtr dismStructure);

        int DismGetFeatures(uint session, string identifier, DismSession.PackageIdentifier packageIdentifier, out IntPtr feature, out uint count);

        int DismEnableFeature(uint session, string featureName, string identifier, DismSession.PackageIdentifier packageIdentifier, bool limitAccess,
            string sourcePaths, uint sourcePathCount, bool enableAll, SafeWaitHandle cancelEvent, DismProgressCallback progress, IntPtr userData);

        int DismDisableFeature(uint session, string featureName, string packageName, bool removePayload, SafeWaitHandle cancelEvent,
            DismProgressCallback progress, IntPtr userData);

        int DismGetFeatureInfo(uint session, string featureName, string identifier, DismSession.PackageIdentifier packageIdentifier, out IntPtr featureInfo);
    }

    /// <summary>
    /// A servicing call that failed; the message is the API's last error text when it has one.
    /// </summary>
    public class DismException : Exception
    {
        public DismException(string message)
            : base(message)
        {
        }
    }
}
