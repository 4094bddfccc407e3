/*
 * Drives the Windows DISM API against the running OS to list, inspect, enable and disable optional
 * features, turning native HRESULTs into DismStatus values or exceptions. Calls must go
 * Initialize, then Open, then feature queries or changes, then Close, then Shutdown. The
 * initialized flag is static and so shared by every instance in the process, while the open
 * session handle belongs to one instance. Every native call goes through an INativeDismWrapper,
 * and native buffers DISM returns are copied into managed objects before being freed with
 * DismDelete. EnsureFeaturesAreInstalled wraps its own Open/Close pair and tries one bulk enable
 * before falling back to one feature at a time.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;

namespace VideoOS.Installer.Common.Dism
{
    public class DismSession : IDismSession
    {
        /// <summary>
        /// Passed to DismInitialize. Values follow declaration order, so Errors is 0, Warnings 1
        /// and Info 2; Initialize always asks for Info.
        /// </summary>
        public enum LogLevel : int
        {
            Errors,
            Warnings,
            Info,
        }

        /// <summary>
        /// Tells DISM how to read the identifier argument. Every call here passes PackageNone with
        /// a null identifier, so features are looked up across the whole image rather than within
        /// one package.
        /// </summary>
        public enum PackageIdentifier : int
        {
            PackageNone,
            PackageName,
            PackagePath,
        }

        private static class NativeMethods
        {
            // See https://msdn.microsoft.com/en-us/library/windows/hardware/dn481353.aspx
            [StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
            public struct DismString
            {
                /// <summary>
                /// The native error-message structure wraps one wide-string pointer, which
                /// PtrToStructure copies into a managed string.
                /// </summary>
                [MarshalAs(UnmanagedType.LPWStr)]
                public string Value;
            }

            // See https://msdn.microsoft.com/en-us/library/windows/hardware/mt574532.aspx
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public struct DismFeature
            {
                /// <summary>
                /// Pack = 1 fixes the marshaled size used to step through the array DismGetFeatures
                /// returns, so these two fields and their order must match the native entry.
                /// </summary>
                [MarshalAs(UnmanagedType.LPWStr)]
                public string FeatureName;
                public PackageFeatureState State;
            }

            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public struct DismFeatureInfo
            {
                [MarshalAs(UnmanagedType.LPWStr)]
                public string FeatureName;

                /// <summary>
                /// Field order must match the native structure, since PtrToStructure maps fields by
                /// position; reordering would shift every later field.
                /// </summary>
                public PackageFeatureState FeatureState;  
                
                [MarshalAs(UnmanagedType.LPWStr)]
                public string DisplayName;

                [MarshalAs(UnmanagedType.LPWStr)]
                public string Description;

                public RestartType RestartRequired;

                /// <summary>
                /// Read from native memory along with the rest, but FeatureInfo is built without
                /// them.
                /// </summary>
                public IntPtr CustomProperty;
                public uint CustomPropertyCount;
            }

            /// <summary>
            /// DISM's online-image value: passed as the image path so the session targets the
            /// running Windows installation rather than an offline image.
            /// </summary>
            public const string DISM_ONLINE_IMAGE = "DISM_{53BFAE52-B167-4E2F-A258-0A37B57FF845}";
    
            // The operation completed successfully.
            public const int S_OK = 0x00000000;

            // The changes will take effect the next time the image is loaded.
            public const int SUCCESS_RELOAD_IMAGE_SESSION_REQUIRED = 0x00000001;

            // The requested operation requires a reboot to continue.
            public const int SUCCESS_REBOOT_REQUIRED = 0x00000BC2; // 3010
        }

        /// <summary>
        /// Static, so it is shared across all DismSession instances. Once one instance initializes
        /// DISM, Initialize on any other instance throws until Shutdown clears the flag.
        /// </summary>
        private static bool _dismInitialized;
        private readonly ILogger _logger;
        /// <summary>
        /// Every native call goes through this wrapper, so another INativeDismWrapper can stand in
        /// for DismApi.dll.
        /// </summary>
        private INativeDismWrapper _nativeMethods;
        /// <summary>
        /// Handle of the open DISM session, or null when none is open; Open sets it and Close
        /// clears it.
        /// </summary>
        private uint? _session;

        /// <summary>
        /// Uses NativeDismWrapper, which calls DismApi.dll directly.
        /// </summary>
        public DismSession(ILogger logger) : this(new NativeDismWrapper(), logger)
        {
        }

        public DismSession(INativeDismWrapper injectedDismWrapper, ILogger logger)
        {
            _nativeMethods = injectedDismWrapper;
            _logger = logger;
        }

        public void Initialize(string logFile)
        {
            _logger?.LogInformation($"DismSession initialize");
            if (_dismInitialized)
            {
                throw new InvalidOperationException("Dism is already initialized.");
            }
            try
            {
                // DllNotFoundException surfaces on the first call into DismApi.dll if it cannot be
                // loaded, and the catch below turns it into NotSupportedException. The log file
                // path goes to DISM as is, and the scratch directory is left null.
                int result = _nativeMethods.DismInitialize(LogLevel.Info, logFile, null);

                if (!Success(result))
                {
                    ThrowDismApiExceptionWithLastError("DismInitialize", result);
                }
                // Set only after success, so a failed call leaves DISM uninitialized and
                // Initialize can be tried again.
                _dismInitialized = true;
            }
            catch (DllNotFoundException e)
            {
                throw new NotSupportedException("Dism is unavailable", e);
            }
            _logger?.LogInformation($"DismSession initialized");
        }

        /// <summary>
        /// Clears the flag and returns RebootRequired when DISM reports the reboot code, or Success
        /// for the other success codes. On any other result it throws with the raw value and leaves
        /// the flag set.
        /// </summary>
        public DismStatus Shutdown()
        {
            _logger?.LogInformation($"DismSession Shutdown");
            if (!_dismInitialized)
            {
                throw new InvalidOperationException("Dism is not initialized.");
            }

            int result = _nativeMethods.DismShutdown();
            // Checked before Success, which also accepts this code, so the reboot status is not
            // lost.
            if (result == NativeMethods.SUCCESS_REBOOT_REQUIRED)
            {
                _dismInitialized = false;
                _logger?.LogInformation($"DismSession Shut down");
                return DismStatus.RebootRequired;
            }

            if (!Success(result))
            {
                throw new DismException(String.Format(CultureInfo.InvariantCulture, "Call to 'DismShutdown' failed. Result: {0}", result));
            }

            _dismInitialized = false;
            _logger?.LogInformation($"DismSession Shut down");
            return DismStatus.Success;

        }

        public event EventHandler<ProgressInfoEventArgs> Progress;

        /// <summary>
        /// Handed to DISM as the progress delegate for enable and disable. Each report is forwarded
        /// to Progress subscribers with DISM's counts, e.g. Current 40 of Total 100; with no
        /// subscribers it does nothing.
        /// </summary>
        private void ProgressCallback(uint current, uint total, IntPtr userData)
        {
            if (Progress != null) Progress.Invoke(this, new ProgressInfoEventArgs { Total = total, Current = current });
        }

        /// <summary>
        /// Requires Initialize first and no session already open on this instance. The session
        /// opens on the running OS, with the Windows directory and system drive left null.
        /// </summary>
        public void Open()
        {
            if (!_dismInitialized)
            {
                throw new InvalidOperationException("Dism not initialized.");
            }
            if (_session.HasValue)
            {
                throw new InvalidOperationException("The session is already open.");
            }

            uint session;
            var result = _nativeMethods.DismOpenSession(NativeMethods.DISM_ONLINE_IMAGE, null, null, out session);

            if (!Success(result))
            {
                ThrowDismApiExceptionWithLastError("DismOpenSession", result);
            }

            // Stored only after success, so a failed Open leaves the instance free to try again.
            _session = session;
        }

        /// <summary>
        /// Clears the session on both success outcomes and returns RebootRequired when DISM reports
        /// it. On other failures the handle is kept and the call throws.
        /// </summary>
        public DismStatus Close()
        {
            _logger?.LogInformation($"DismSession Close");
            if (!_session.HasValue)
            {
                throw new InvalidOperationException("The session is not open.");
            }

            var result = _nativeMethods.DismCloseSession(_session.Value);
            if (result == NativeMethods.SUCCESS_REBOOT_REQUIRED)
            {
                _session = null;
                _logger?.LogInformation($"DismSession Closed");
                return DismStatus.RebootRequired;
            }

            if (!Success(result))
            {
                ThrowDismApiExceptionWithLastError("DismCloseSession", result);
            }

            _session = null;
            _logger?.LogInformation($"DismSession Closed");
            return DismStatus.Success;
        }

        /// <summary>
        /// Returns a materialized list of every feature in the image with its state; needs an open
        /// session.
        /// </summary>
        public IEnumerable<Feature> QueryFeatures()
        {
            if (!_session.HasValue)
            {
                throw new InvalidOperationException("The session is not open.");
            }

            IntPtr featureList;
            uint count;
            var result = _nativeMethods.DismGetFeatures(_session.Value, null, PackageIdentifier.PackageNone, out featureList, out count);

            if (!Success(result))
            {
                ThrowDismApiExceptionWithLastError("DismGetFeatures", result);
            }

            // DISM returns one contiguous array. For count 3 and entry size s, entries are read at
            // offsets 0, s and 2s.
            IntPtr item = featureList;
            var featureInfos = new NativeMethods.DismFeature[count];

            for (int i = 0; i < featureInfos.Length; i++)
            {
				featureInfos[i] = (NativeMethods.DismFeature)Marshal.PtrToStructure(item, typeof(NativeMethods.DismFeature));
                item += Marshal.SizeOf(typeof(NativeMethods.DismFeature));
            }

            // Freed only after every entry is copied. PtrToStructure has already copied each name
            // into a managed string, so the managed copies stay valid once the native buffer is
            // released.
            _nativeMethods.DismDelete(featureList);

            return featureInfos.Select(f2 => new Feature(f2.FeatureName, f2.State)).ToList();
        }

        /// <summary>
        /// Reads a single DismFeatureInfo from the returned pointer, then frees the native memory
        /// with DismDelete after copying.
        /// </summary>
        public FeatureInfo QueryFeatureInfo(string featureName)
        {
            if (!_session.HasValue)
            {
                throw new InvalidOperationException("The session is not open.");
            }
            if (featureName == null)
            {
                throw new ArgumentNullException("featureName");
            }

            IntPtr featureList;

            var result = _nativeMethods.DismGetFeatureInfo(_session.Value, featureName, null, PackageIdentifier.PackageNone, out featureList);

            if (!Success(result))
            {
                ThrowDismApiExceptionWithLastError("DismGetFeatureInfo", result);
            }

            NativeMethods.DismFeatureInfo item = (NativeMethods.DismFeatureInfo)Marshal.PtrToStructure(featureList, typeof(NativeMethods.DismFeatureInfo));

            _nativeMethods.DismDelete(featureList);

            return new FeatureInfo(item.FeatureName, item.FeatureState, item.DisplayName, item.Description, item.RestartRequired);
        }

        /// <summary>
        /// enableAll asks DISM to also enable the feature's parent features.
        /// </summary>
        public DismStatus EnableFeature(string featureName, bool enableAll)
        {
            if (!_session.HasValue)
            {
                throw new InvalidOperationException("The session is not open.");
            }
            if (featureName == null)
            {
                throw new ArgumentNullException("featureName");
            }

            // Never signalled here, so the operation cannot be cancelled from this class; it is
            // disposed in finally whatever the outcome.
            var cancelEvent = new System.Threading.ManualResetEvent(false);
            try
            {
                // LimitAccess true stops DISM from checking Windows Update for source files, and
                // no source paths are given. featureName may be several names joined with
                // semicolons when EnableFeatures runs in bulk.
                var result = _nativeMethods.DismEnableFeature(_session.Value, featureName, null, PackageIdentifier.PackageNone, true, null, 0, enableAll, cancelEvent.SafeWaitHandle, ProgressCallback, IntPtr.Zero);

                // Returned before the Success check, which would also treat this code as success.
                if (result == NativeMethods.SUCCESS_REBOOT_REQUIRED)
                {
                    return DismStatus.RebootRequired;
                }

                if (!Success(result))
                {
                    // The feature names appear only in the fallback message; when DISM has a
                    // last-error message, that text is thrown instead.
                    ThrowDismApiExceptionWithLastError(String.Format(CultureInfo.InvariantCulture, "DismEnableFeature - Feature(s) = {0}", featureName), result);
                }
            }
            finally
            {
                cancelEvent.Dispose();
            }

            return DismStatus.Success;
        }

        /// <summary>
        /// bulk true makes one native call, so ["A", "B"] becomes "A;B". bulk false enables each
        /// name in turn and returns RebootRequired if any call did; the first failure throws, so
        /// later names are skipped. An empty array still sends an empty name in bulk mode, but
        /// returns Success at once otherwise.
        /// </summary>
        public DismStatus EnableFeatures(bool enableAll, bool bulk, params string[] featureNames)
        {
            if (featureNames == null)
            {
                throw new ArgumentNullException("featureNames");
            }

            if(bulk)
            {
                var features = string.Join(";", featureNames);
                return EnableFeature(features, enableAll);
            }
            else
            {
                var ret = DismStatus.Success;
                foreach(var featureName in featureNames)
                {
                    if(EnableFeature(featureName, enableAll) == DismStatus.RebootRequired)
                    {
                        ret = DismStatus.RebootRequired;
                    }
                }

                return ret;
            }
        }

        /// <summary>
        /// Disables with RemovePayload true, so DISM also removes the feature's files. Status
        /// handling matches EnableFeature.
        /// </summary>
        public DismStatus DisableFeature(string featureName)
        {
            if (!_session.HasValue)
            {
                throw new InvalidOperationException("The session is not open.");
            }
            if (featureName == null)
            {
                throw new ArgumentNullException("featureName");
            }

            var cancelEvent = new System.Threading.ManualResetEvent(false);
            try
            {
                var result = _nativeMethods.DismDisableFeature(_session.Value, featureName, null, true, cancelEvent.SafeWaitHandle, ProgressCallback, IntPtr.Zero);

                if (result == NativeMethods.SUCCESS_REBOOT_REQUIRED)
                {
                    return DismStatus.RebootRequired;
                }

                if (!Success(result))
                {
                    ThrowDismApiExceptionWithLastError("DismDisableFeature", result);
                }
            }
            finally
            {
                cancelEvent.Dispose();
            }
            return DismStatus.Success;
        }

        /// <summary>
        /// Opens its own session, so DISM must be initialized and no session may be open on this
        /// instance; the finally closes it on every path, including early returns. A non-Installed
        /// result names the first feature that is unavailable, pending, in an unexpected state or
        /// failing.
        /// </summary>
        public FeatureInstallResult EnsureFeaturesAreInstalled(params string[] featureNamesToEnsure)
        {
            Open();
            try
            {
                // Matching here ignores case. QueryFeatures runs once, while the lazy Where
                // re-filters that list each time availableFeatures is enumerated.
                var availableFeatures = QueryFeatures().Where(f1 => featureNamesToEnsure.Any(f2 => string.Equals(f1.Name, f2, StringComparison.OrdinalIgnoreCase)));

                // Except uses default, case-sensitive string equality, so a requested name counts
                // as present only if it matches DISM's spelling exactly.
                var feauturesNotAvailableOnClient = featureNamesToEnsure.Except(availableFeatures.Select(f => f.Name));
                if (feauturesNotAvailableOnClient.Any())
                {
                    return new FeatureInstallResult(InstallStatus.FeatureNotAvailable, 
                        feauturesNotAvailableOnClient.First(), null);
                }

                // Starts with every matched feature, keyed by DISM's name; the switch below
                // removes those that need nothing.
                var featureNamesNeedsInstall = availableFeatures.ToDictionary(f => f.Name);

                // Iterates a copy because removing from the dictionary while enumerating its
                // Values would throw. The first feature in a blocking state ends the whole method
                // with that feature's result.
                foreach (var availableFeature in featureNamesNeedsInstall.Values.ToArray())
                {
                    switch (availableFeature.State)
                    {
                        case PackageFeatureState.Staged:
                        case PackageFeatureState.PartiallyInstalled:
                            // Go to common install logic
                            break;
                        case PackageFeatureState.Installed:
                        case PackageFeatureState.Superseded:
                            // Don't need to do anything for this feature
                            featureNamesNeedsInstall.Remove(availableFeature.Name);
                            break;
                        case PackageFeatureState.NotPresent:
                        case PackageFeatureState.Removed:
                            // The feature isn't available to be installed without more runtime actions
                            return new FeatureInstallResult(InstallStatus.FeatureNotAvailable, 
                                availableFeature.Name, null);

                        case PackageFeatureState.InstallPending:
                        case PackageFeatureState.UninstallPending:
                            // We have a feature pending a reboot, tell the client and let it know to try again
                            return new FeatureInstallResult(InstallStatus.NeedsReboot, availableFeature.Name, null);

                        default:
                            // Unknown state, report it as a failure
                            return new FeatureInstallResult(InstallStatus.InstallationFailure, 
                                availableFeature.Name, 
                                String.Format(CultureInfo.InvariantCulture, "The feature is in an unexpected state: {0}", availableFeature.State));
                    }
                }


                // 1. Enable features for first time Bulk.
                // 2. If warning/exception then one of the features failed. Find the one(s) that need to be installed and install each one
                //    individually
                // 3. If a feature failed to install then we need to return an error message saying that a feature installation failed

                if (featureNamesNeedsInstall.Any())
                {
                    try
                    {
                        // One semicolon-joined call enables all remaining features and their
                        // parents; a plain success falls through to Installed.
                        var result = EnableFeatures(true, true, featureNamesNeedsInstall.Values.Select(f => f.Name).ToArray());
                        if (result == DismStatus.RebootRequired)
                        {
                            return new FeatureInstallResult(InstallStatus.NeedsReboot, null, null);
                        }
                    }
                    catch (DismException)
                    {
                        // A failed bulk call may still have installed some features, so each state
                        // is re-read and only features not Installed are retried one by one. A
                        // DismException from the query itself is not caught here and leaves the
                        // method.
                        var ret = false;      // Will be true when a feature needs a reboot
                        foreach (var feature in featureNamesNeedsInstall.Values)
                        {
                            var state = this.QueryFeatureInfo(feature.Name).FeatureState;
                            if (state != PackageFeatureState.Installed)
                            {
                                try
                                {
                                    var result = EnableFeatures(true, false, new[] { feature.Name });
                                    if (result == DismStatus.RebootRequired)
                                    {
                                        ret = true;
                                    }
                                }
                                catch (DismException de)
                                {
                                    // Stops at the first feature that fails on its own and reports
                                    // DISM's message; features after it are not attempted.
                                    return new FeatureInstallResult(InstallStatus.InstallationFailure, feature.Name, de.Message);
                                }
                            }
                        }

                        if (ret)
                        {
                            return new FeatureInstallResult(InstallStatus.NeedsReboot, null, null);
                        }
                    }

                }
                return new FeatureInstallResult(InstallStatus.Installed, null, null);
            }
            finally
            {
                Close();
            }

        }

        /// <summary>
        /// True for S_OK, the reload-image code and the reboot code. Every other value, including
        /// all negative HRESULTs, is a failure.
        /// </summary>
        private static bool Success(int hresult)
        {
            return hresult == NativeMethods.S_OK || hresult == NativeMethods.SUCCESS_RELOAD_IMAGE_SESSION_REQUIRED || hresult == NativeMethods.SUCCESS_REBOOT_REQUIRED;
        }

        /// <summary>
        /// Always throws. If DISM supplies a last-error message, that text, trimmed, becomes the
        /// exception message and the native string is freed after copying. Otherwise the message
        /// names the function and raw result, e.g. "Call to 'DismOpenSession' failed. Result: -1".
        /// </summary>
        private void ThrowDismApiExceptionWithLastError(string failingFunction, int result)
        {
            IntPtr lastError;
            var errorResult = _nativeMethods.DismGetLastErrorMessage(out lastError);

            if (errorResult == NativeMethods.S_OK)
            {
                var errorMessageValue = Marshal.PtrToStructure<NativeMethods.DismString>(lastError);
                _nativeMethods.DismDelete(lastError);
                throw new DismException(errorMessageValue.Value.Trim());
            }

            throw new DismException(String.Format(CultureInfo.InvariantCulture, "Call to '{0}' failed. Result: {1}", failingFunction, result));
        }
    }
}
