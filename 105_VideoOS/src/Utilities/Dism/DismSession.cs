/*
 * Wraps the native DISM API, reached through an injected INativeDismWrapper, to list, inspect,
 * enable and disable optional features of the online Windows image. Calls must follow a fixed
 * order. Initialize sets a process-wide flag, and Open stores a session handle in _session. The
 * query and enable/disable methods need that handle, Close releases it and Shutdown clears the
 * flag. Native return codes are judged by Success, and failures become DismException, carrying
 * DISM's last error text when it can be read. Native result buffers are copied into managed
 * Feature and FeatureInfo objects and then freed with DismDelete. EnsureFeaturesAreInstalled runs
 * a whole open-query-enable-close cycle and reports expected outcomes as a FeatureInstallResult.
 */
using Microsoft.Win32.SafeHandles;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using VideoOS.Diagnostics.Logging;

namespace VideoOS.Utilities.Dism
{
    /// <summary>
    /// Provides APIs for applying configuration changes to Windows
    /// operating system images.
    /// </summary>
    public class DismSession : IDismSession
    {
        /// <summary>
        /// Holds the result codes compared against native return values and the struct layouts that
        /// Marshal.PtrToStructure uses to read DISM's result buffers. Open passes DISM_ONLINE_IMAGE
        /// as the image path, so every session of this class targets the online image.
        /// </summary>
        private static class NativeMethods
        {
            /// <summary>
            /// Represents the online image.
            /// </summary>
            public const string DISM_ONLINE_IMAGE = "DISM_{53BFAE52-B167-4E2F-A258-0A37B57FF845}";

            /// <summary>
            /// Operation Completed Successfully
            /// </summary>
            public const int S_OK = 0;

            /// <summary>
            /// Operation Completed Successfully - Reload Image Session Required
            /// </summary>
            public const int SUCCESS_RELOAD_IMAGE_SESSION_REQUIRED = 1;

            /// <summary>
            /// Operation Completed Successfully - Reboot Required
            /// </summary>
            public const int SUCCESS_REBOOT_REQUIRED = 3010;

            /// <summary>
            /// One element of the array returned by DismGetFeatures. QueryFeatures steps through
            /// that array by Marshal.SizeOf of this struct, so its layout decides the stride.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public struct DismFeature
            {
                [MarshalAs(UnmanagedType.LPWStr)]
                public string FeatureName;

                public PackageFeatureState State;
            }

            /// <summary>
            /// Read once from the single buffer that DismGetFeatureInfo returns. QueryFeatureInfo
            /// copies its name, state, display name, description and restart type into a
            /// FeatureInfo.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public struct DismFeatureInfo
            {
                [MarshalAs(UnmanagedType.LPWStr)]
                public string FeatureName;

                public PackageFeatureState FeatureState;

                [MarshalAs(UnmanagedType.LPWStr)]
                public string DisplayName;

                [MarshalAs(UnmanagedType.LPWStr)]
                public string Description;

                public RestartType RestartRequired;

                public IntPtr CustomProperty;
                public uint CustomPropertyCount;
            }

            /// <summary>
            /// Used only to read the message buffer from DismGetLastErrorMessage in
            /// ThrowDismApiExceptionWithLastError.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
            public struct DismString
            {
                [MarshalAs(UnmanagedType.LPWStr)]
                public string Value;
            }
        }

        /// <summary>
        /// Specifies a logging level.
        /// </summary>
        public enum LogLevel
        {
            /// <summary>
            /// Log only errors.
            /// </summary>
            Errors,

            /// <summary>
            /// Log errors and warnings.
            /// </summary>
            Warnings,

            /// <summary>
            /// Log errors, warnings, and information.
            /// </summary>
            Info
        }

        /// <summary>
        /// Specifies how to identify package features.
        /// </summary>
        public enum PackageIdentifier
        {
            /// <summary>
            /// Do not use this type of identifier.
            /// </summary>
            PackageNone,

            /// <summary>
            /// Identify features by their name.
            /// </summary>
            PackageName,

            /// <summary>
            /// Identify features by the path of their .cab files.
            /// </summary>
            PackagePath
        }

        /// <summary>
        /// Static, so the initialized state is shared by every DismSession in the process.
        /// Initialize on a second instance throws until Shutdown has run on any instance.
        /// </summary>
        private static bool _dismInitialized;
        private readonly ILog _logger;
        /// <summary>
        /// Every native call goes through this wrapper, so the constructor that takes an
        /// INativeDismWrapper can substitute it.
        /// </summary>
        private INativeDismWrapper _nativeMethods;
        /// <summary>
        /// Null while no session is open. Open sets it, Close clears it, and the query, enable and
        /// disable methods check it first.
        /// </summary>
        private uint? _session;

        /// <summary>
        /// Uses the default NativeDismWrapper. The logger may be null, since every log call uses
        /// the null-conditional operator.
        /// </summary>
        public DismSession(ILog logger)
            : this(new NativeDismWrapper(), logger)
        {

        }

        public DismSession(INativeDismWrapper injectedDismWrapper, ILog logger)
        {
            _nativeMethods = injectedDismWrapper;
            _logger = logger;
        }

        /// <summary>
        /// Initializes the DISM image management APIs.
        /// </summary>
        /// <param name="logFile">Specifies the name of the log file. If null, the
        /// default log location is used (%WINDIR%\Logs\DISM\dism.log).</param>
        /// <exception cref="System.InvalidOperationException"/>
        /// <exception cref="System.ComponentModel.Win32Exception"/>
        /// <exception cref="System.NotSupportedException"/>
        public void Initialize(string logFile)
        {
            _logger?.LogInfo("DimSession initialize");

            // Because the flag is static, this rejects a second initialization from any instance,
            // not just this one.
            if (_dismInitialized)
                throw new InvalidOperationException("Dism is already initialized.");

            try
            {
                // Always logs at Info level. A null logFile leaves the log location to DISM.
                int result = _nativeMethods.DismInitialize(LogLevel.Info, logFile, null);

                if (!Success(result))
                    ThrowDismApiExceptionWithLastError("DismInitialize", result);

                // Reached only after a success code, because a failure code throws first, so a
                // failed attempt leaves Initialize callable again.
                _dismInitialized = true;
            }
            catch (DllNotFoundException ex)
            {
                // A DllNotFoundException from the native call becomes NotSupportedException,
                // keeping the original as the inner exception.
                throw new NotSupportedException("Dism is unavailable", ex);
            }
            _logger?.LogInfo("DimSession initialized");
        }

        /// <summary>
        /// Shuts down the DISM image management APIs.
        /// </summary>
        public DismStatus Shutdown()
        {
            _logger?.LogInfo("DimSession Shutdown");

            if (!_dismInitialized)
                throw new InvalidOperationException("Dism is not initialized.");

            int result = _nativeMethods.DismShutdown();
            // 3010 is tested before Success, which also accepts 3010, so that case is reported as
            // RebootRequired rather than Success.
            if (result == NativeMethods.SUCCESS_REBOOT_REQUIRED)
            {
                _dismInitialized = false;
                _logger?.LogInfo("DimSession Shutted down");
                return DismStatus.RebootRequired;
            }

            // On failure this throws with only the result code and does not fetch DISM's last
            // error message. The flag stays set, so Shutdown can be called again.
            if (!Success(result))
                throw new DismException(string.Format(CultureInfo.InvariantCulture, "Call to 'DismShutdown' failed. Result: {0}", result));

            _dismInitialized = false;
            _logger?.LogInfo("DimSession Shutted down");
            return DismStatus.Success;
        }

        /// <summary>
        /// Raised to report the progress of enabling or disabling a feature.
        /// </summary>
        public event EventHandler<ProgressInfoEventArgs> Progress;

        /// <summary>
        /// Passed to the native enable and disable calls, it forwards current and total to the
        /// Progress event, so subscribers see, for example, Current 40 of Total 100. userData is
        /// not read.
        /// </summary>
        private void ProgressCallback(uint current, uint total, IntPtr userData)
        {
            Progress?.Invoke(this, new ProgressInfoEventArgs { Total = total, Current = current });
        }

        /// <summary>
        /// Opens an image for servicing.
        /// </summary>
        public void Open()
        {
            if (!_dismInitialized)
                throw new InvalidOperationException("Dism not initialized.");

            if (_session.HasValue)
                throw new InvalidOperationException("The session is already open.");

            uint session;

            // On failure the throw happens before the handle is stored, so _session stays null and
            // Open may be called again.
            int result = _nativeMethods.DismOpenSession(NativeMethods.DISM_ONLINE_IMAGE, null, null, out session);

            if (!Success(result))
                ThrowDismApiExceptionWithLastError("DismOpenSession", result);

            _session = session;
        }

        /// <summary>
        /// Closes a session.
        /// </summary>
        public DismStatus Close()
        {
            _logger?.LogInfo("DimSession Close");

            if (_session == null)
                throw new InvalidOperationException("The session is not open.");

            int result = _nativeMethods.DismCloseSession(_session.Value);
            // A 3010 result still clears the session and reports the needed reboot through the
            // returned status.
            if (result == NativeMethods.SUCCESS_REBOOT_REQUIRED)
            {
                _session = null;
                _logger?.LogInfo("DimSession Closed");
                return DismStatus.RebootRequired;
            }

            // On any other failure the throw skips the reset, so _session keeps its value and
            // Close can be retried.
            if (!Success(result))
                ThrowDismApiExceptionWithLastError("DismCloseSession", result);

            _session = null;
            _logger?.LogInfo("DimSession Closed");
            return DismStatus.Success;
        }

        /// <summary>
        /// Gets the features of the image being serviced.
        /// </summary>
        public IEnumerable<Feature> QueryFeatures()
        {
            if (_session == null)
                throw new InvalidOperationException("The session is not open.");

            IntPtr pFeatures;
            uint count;

            // No package is named, with PackageNone as the identifier, so DISM is asked for
            // features without a package filter.
            int result = _nativeMethods.DismGetFeatures(_session.Value, null, PackageIdentifier.PackageNone, out pFeatures, out count);

            if (!Success(result))
                ThrowDismApiExceptionWithLastError("DismGetFeatures", result);

            // pFeatures stays unchanged for DismDelete, and the walk advances a copy.
            IntPtr pFeatureTemp = pFeatures;
            // If count is zero the array is empty, the loop is skipped and the buffer is still
            // freed.
            var nativeFeatures = new NativeMethods.DismFeature[count];

            for (int i = 0; i < nativeFeatures.Length; i++)
            {
                nativeFeatures[i] = (NativeMethods.DismFeature)Marshal.PtrToStructure(pFeatureTemp,
                                                                                       typeof(NativeMethods.DismFeature));
                // Advances by the managed struct size. With count 3 and size S, it reads at
                // pFeatures, pFeatures+S and pFeatures+2S.
                pFeatureTemp += Marshal.SizeOf(typeof(NativeMethods.DismFeature));
            }

            // Freed only after every element is copied. PtrToStructure marshals the LPWStr fields
            // into managed strings, so nothing returned points into the freed buffer.
            _nativeMethods.DismDelete(pFeatures);

            // ToList materializes the result now, so no lazy query outlives the method.
            return nativeFeatures.Select(f => new Feature(f.FeatureName, f.State)).ToList();
        }

        /// <summary>
        /// Gets information about a feature.
        /// </summary>
        public FeatureInfo QueryFeatureInfo(string featureName)
        {
            if (_session == null)
                throw new InvalidOperationException("The session is not open.");

            if (featureName == null)
                throw new ArgumentNullException("featureName");

            IntPtr pFeatureInfo;

            int result = _nativeMethods.DismGetFeatureInfo(_session.Value, featureName, null, PackageIdentifier.PackageNone,
                                                            out pFeatureInfo);

            if (!Success(result))
                ThrowDismApiExceptionWithLastError("DismGetFeatureInfo", result);

            var featureInfoNative = (NativeMethods.DismFeatureInfo)Marshal.PtrToStructure(pFeatureInfo,
                                                                                           typeof(NativeMethods.DismFeatureInfo));

            // Freed after the struct has been copied, as in QueryFeatures.
            _nativeMethods.DismDelete(pFeatureInfo);

            return new FeatureInfo(
                featureInfoNative.FeatureName,
                featureInfoNative.FeatureState, featureInfoNative.DisplayName,
                featureInfoNative.Description, featureInfoNative.RestartRequired);
        }

        /// <summary>
        /// Names joined with ';' by EnableFeatures arrive here as one string. The cancel event is
        /// created unsignaled and handed to DISM, then disposed in finally whether the call
        /// returns, returns early or throws.
        /// </summary>
        public DismStatus EnableFeature(string featureName, bool enableAll)
        {
            if (_session == null)
                throw new InvalidOperationException("The session is not open.");

            if (featureName == null)
                throw new ArgumentNullException("featureName");

            var cancelEvent = new ManualResetEvent(false);

            try
            {
                int result = _nativeMethods.DismEnableFeature(_session.Value, featureName, null,
                                                             PackageIdentifier.PackageNone, true, null, 0, enableAll,
                                                             cancelEvent.SafeWaitHandle, ProgressCallback, IntPtr.Zero);

                // As in Shutdown, 3010 is tested before Success so it becomes RebootRequired.
                if (result == NativeMethods.SUCCESS_REBOOT_REQUIRED)
                    return DismStatus.RebootRequired;

                // The text naming the feature(s) appears only when DISM's last error message
                // cannot be read.
                if (!Success(result))
                    ThrowDismApiExceptionWithLastError(
                        string.Format(CultureInfo.InvariantCulture, "DismEnableFeature - Feature(s) = {0}", featureName),
                        result);

                return DismStatus.Success;
            }
            finally
            {
                cancelEvent.Dispose();
            }
        }

        /// <summary>
        /// With bulk true, all names go in one native call, e.g. {"A","B"} becomes "A;B", and that
        /// one status is returned. With bulk false they are enabled one at a time, and
        /// RebootRequired is returned if any call needed it; the first failure throws and later
        /// names are not attempted.
        /// </summary>
        public DismStatus EnableFeatures(bool enableAll, bool bulk, params string[] featureNames)
        {
            if (featureNames == null)
                throw new ArgumentNullException("featureNames");

            if (bulk)
            {
                var names = string.Join(";", featureNames);
                return EnableFeature(names, enableAll);
            }

            var result = DismStatus.Success;
            foreach (var name in featureNames)
            {
                if (EnableFeature(name, enableAll) == DismStatus.RebootRequired)
                    result = DismStatus.RebootRequired;
            }
            return result;
        }

        /// <summary>
        /// Disables the specified Windows feature and any features whose behavior is dependent
        /// on the feature.
        /// </summary>
        /// <param name="featureName">Specifies a Windows feature to disable.</param>
        /// <returns>DismStatus.RebootRequired if a reboot is required, DismStatus.Success otherwise.</returns>
        public DismStatus DisableFeature(string featureName)
        {
            if (_session == null)
                throw new InvalidOperationException("The session is not open.");

            if (featureName == null)
                throw new ArgumentNullException("featureName");

            // Same flow as EnableFeature: an unsignaled cancel event, progress through
            // ProgressCallback, and 3010 reported as RebootRequired before the Success check.
            var cancelEvent = new ManualResetEvent(false);

            try
            {
                int result = _nativeMethods.DismDisableFeature(_session.Value, featureName, null,
                                                                true, cancelEvent.SafeWaitHandle, ProgressCallback, IntPtr.Zero);

                if (result == NativeMethods.SUCCESS_REBOOT_REQUIRED)
                    return DismStatus.RebootRequired;

                if (!Success(result))
                    ThrowDismApiExceptionWithLastError("DismDisableFeature", result);

                return DismStatus.Success;
            }
            finally
            {
                cancelEvent.Dispose();
            }
        }

        /// <summary>
        /// Installs one or more features automatically handling needed reboots and unavailable features.
        /// </summary>
        /// <param name="featureNamesToEnsure">The feature to install. Specify only the feature name
        /// (non case-sensitive) and not any 'state:' information (see Feature.cs).</param>
        /// <returns>An object describing the result of the installation attempt.</returns>
        public FeatureInstallResult EnsureFeaturesAreInstalled(params string[] featureNamesToEnsure)
        {
            // Needs Initialize to have run and no session to be open. Open sits outside the try,
            // so if it throws, Close is not called.
            Open();
            try
            {
                // Keeps the image's features whose names match a requested name, ignoring case, so
                // "iis-webserver" matches "IIS-WebServer". The kept Feature holds DISM's spelling.
                IEnumerable<Feature> installedFeatures = QueryFeatures().Where(f1 => featureNamesToEnsure.Any(f2 => string.Equals(f1.Name, f2, StringComparison.OrdinalIgnoreCase)));
                // Requested names with no match, compared ignoring case. For example, requesting
                // "IIS-WebServer" and "Foo" on an image without Foo leaves "Foo", and only the
                // first missing name is reported.
                IEnumerable<string> missingFeatures = featureNamesToEnsure.Except(installedFeatures.Select(f => f.Name), StringComparer.OrdinalIgnoreCase);
                if (missingFeatures.Any())
                {
                    return new FeatureInstallResult(InstallStatus.FeatureNotAvailable, missingFeatures.First(), null);
                }

                var featuresToEnsure = installedFeatures.ToDictionary(f => f.Name, f => f);
                // Iterates a copy of the values because Remove changes the dictionary, which
                // enumerating it directly would not allow.
                foreach (Feature f in featuresToEnsure.Values.ToArray())
                {
                    // Staged and partially installed features stay to be enabled, and installed or
                    // superseded ones are dropped. The first feature in any other state ends the
                    // method with that feature's name.
                    switch (f.State)
                    {
                        case PackageFeatureState.Staged:
                        case PackageFeatureState.PartiallyInstalled:
                            break; //Still need to install it.
                        case PackageFeatureState.Installed:
                        case PackageFeatureState.Superseded:
                            featuresToEnsure.Remove(f.Name);
                            break;
                        case PackageFeatureState.NotPresent:
                        case PackageFeatureState.Removed:
                            return new FeatureInstallResult(InstallStatus.FeatureNotAvailable, f.Name, null);
                        case PackageFeatureState.UninstallPending:
                        case PackageFeatureState.InstallPending:
                            return new FeatureInstallResult(InstallStatus.NeedsReboot, f.Name, null);
                        default:
                            return new FeatureInstallResult(InstallStatus.InstallationFailure, f.Name,
                                                            string.Format(CultureInfo.InvariantCulture, "The feature is in an unexpected state: {0}",
                                                                          f.State));
                    }
                }
                // Every requested feature was already installed or superseded, so nothing is
                // enabled.
                if (!featuresToEnsure.Any())
                {
                    return new FeatureInstallResult(InstallStatus.Installed, null, null);
                }

                //First try a bulk-enable which some features require.
                try
                {
                    // One bulk call with enableAll true. A DismException from it falls through to
                    // the one-by-one retry below.
                    if (EnableFeatures(true, true, featuresToEnsure.Values.Select(f => f.Name).ToArray()) == DismStatus.RebootRequired)
                    {
                        return new FeatureInstallResult(InstallStatus.NeedsReboot, null, null);
                    }
                    return new FeatureInstallResult(InstallStatus.Installed, null, null);
                }
                catch (DismException)
                {
                    // Retry path: re-reads each remaining feature's state and enables, one at a
                    // time, only those not reporting Installed.
                    bool needsReboot = false;
                    foreach (Feature f in featuresToEnsure.Values)
                    {
                        // A DismException from QueryFeatureInfo is not caught here and leaves the
                        // method after Close.
                        if (QueryFeatureInfo(f.Name).FeatureState != PackageFeatureState.Installed)
                        {
                            try
                            {
                                if (EnableFeatures(true, false, f.Name) == DismStatus.RebootRequired)
                                {
                                    needsReboot = true;
                                }
                            }
                            catch (DismException e)
                            {
                                // The first individual failure stops the loop and returns that
                                // feature with DISM's message, and features after it are not
                                // tried.
                                return new FeatureInstallResult(InstallStatus.InstallationFailure, f.Name, e.Message);
                            }
                        }
                    }

                    if (needsReboot)
                    {
                        return new FeatureInstallResult(InstallStatus.NeedsReboot, null, null);
                    }

                    return new FeatureInstallResult(InstallStatus.Installed, null, null);
                }
            }
            finally
            {
                // Runs on every return path and on exceptions thrown after Open succeeded, so the
                // session opened above is closed unless Close itself throws.
                Close();
            }
        }

        /// <summary>
        /// Determines whether the specified result code is a success result.
        /// </summary>
        private static bool Success(int hresult)
        {
            // Codes 0, 1 and 3010 count as success, and any other value, including negative
            // HRESULTs, is a failure.
            return hresult == NativeMethods.S_OK || hresult == NativeMethods.SUCCESS_RELOAD_IMAGE_SESSION_REQUIRED || hresult == NativeMethods.SUCCESS_REBOOT_REQUIRED;
        }

        /// <summary>
        /// Always throws, so callers never continue past a failed native call.
        /// </summary>
        private void ThrowDismApiExceptionWithLastError(string failingFunction, int result)
        {
            IntPtr lastError;
            // If the last error message can be read (result 0), its trimmed text becomes the
            // exception message and the buffer is freed. Otherwise the message names the call and
            // its code, e.g. "Call to 'DismOpenSession' failed. Result: 5".
            int errorResult = _nativeMethods.DismGetLastErrorMessage(out lastError);
            if (errorResult == 0)
            {
                var errorRsl = (NativeMethods.DismString)Marshal.PtrToStructure(lastError, typeof(NativeMethods.DismString));
                _nativeMethods.DismDelete(lastError);
                throw new DismException(errorRsl.Value.Trim());
            }
            throw new DismException(
                string.Format(CultureInfo.InvariantCulture, "Call to '{0}' failed. Result: {1}", failingFunction, result));
        }
    }

}
