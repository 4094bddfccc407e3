using Microsoft.Extensions.Logging;
using Microsoft.Win32;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.InteropServices;
using VideoOS.Installer.Logging;
using VideoOS.Installer.Common;
using VideoOS.Installer.Common.Dism;

namespace VideoOS.Installer.IIS7
{
    public class InstallIIS7
    {
        /// <summary>
        /// Stays HasNotStarted when the feature session throws before a result is mapped, so
        /// callers can tell an exception apart from a reported failure; Install then returns false.
        /// </summary>
        public ErrorType ErrorType { get; private set; } = ErrorType.HasNotStarted;

        public bool Install()
        {
            // Embedded 7/8 is treated as success with no feature call, so the console flag is also
            // recorded on these systems.
            if (NativeMethods.IsWindows7or8Embedded())
            {
                // IIS7 is build into the OS and not available:
                LogManager.Write("Windows 7 or 8 Embedded detected - skipping IIS installation");
                ErrorType = ErrorType.Success;
                return true;
            }

            DismSession dism = null;
            FeatureInstallResult installResult = null;
            try
            {
                dism = new DismSession(new LogWrapper());
                dism.Initialize(null);

                // The call reports a single status and feature name, so only one failing feature
                // is named in the log even if several are missing.
                installResult = dism.EnsureFeaturesAreInstalled(new[] { 
                    VideoOS.Installer.Common.Dism.Feature.IISCommonHttpFeature,
                    VideoOS.Installer.Common.Dism.Feature.IISWebserverRole,
                    VideoOS.Installer.Common.Dism.Feature.IISWebserver,
                    VideoOS.Installer.Common.Dism.Feature.IISStaticContent,
                    VideoOS.Installer.Common.Dism.Feature.IISDefaultDocument,
                    VideoOS.Installer.Common.Dism.Feature.IISDirectoryBrowsing,
                    VideoOS.Installer.Common.Dism.Feature.IISHttpErrors,
                    VideoOS.Installer.Common.Dism.Feature.IISApplicationDevelopment,
                    VideoOS.Installer.Common.Dism.Feature.IISHealthAndDiagnostics,
                    VideoOS.Installer.Common.Dism.Feature.IISHttpLogging,
                    VideoOS.Installer.Common.Dism.Feature.IISRequestMonitor,
                    VideoOS.Installer.Common.Dism.Feature.IISSecurity,
                    VideoOS.Installer.Common.Dism.Feature.IISBasicAuthentication,
                    VideoOS.Installer.Common.Dism.Feature.IISWindowsAuthentication,
                    VideoOS.Installer.Common.Dism.Feature.IISRequestFiltering,
                    VideoOS.Installer.Common.Dism.Feature.IISPerformance,
                    VideoOS.Installer.Common.Dism.Feature.IISHttpCompressionStatic,
                    VideoOS.Installer.Common.Dism.Feature.IISWebserverManagementTools,
                    VideoOS.Installer.Common.Dism.Feature.IISManagementConsole,
                    VideoOS.Installer.Common.Dism.Feature.WasWindowsActivationService,
                    VideoOS.Installer.Common.Dism.Feature.WasProcessModel,
                    VideoOS.Installer.Common.Dism.Feature.WasConfigurationApi,
                    VideoOS.Installer.Common.Dism.Feature.IIS_ISApiFilter,
                    VideoOS.Installer.Common.Dism.Feature.IIS_ISApiExtensions,
                    VideoOS.Installer.Common.Dism.Feature.IISAspNet45,
                    VideoOS.Installer.Common.Dism.Feature.IISNetFxExtensibility45,
                    VideoOS.Installer.Common.Dism.Feature.WcfHttpActivation45,
                    VideoOS.Installer.Common.Dism.Feature.IISApplicationInit
                });

                ErrorType? errType = null;
                // Only the two success statuses set errType; every other status leaves it null and
                // is resolved by the workstation check below.
                switch (installResult.Status)
                {
                    case InstallStatus.SucessNoReboot:
                        errType = ErrorType.Success;
                        break;
                    case InstallStatus.SuccessReboot:
                        errType = ErrorType.NeedReboot;
                        break;
                    case InstallStatus.FeatureNotPresent:
                        LogManager.Write(string.Format(CultureInfo.InvariantCulture, "The feature {0} is not available", installResult.FeatureName));
                        break;
                    case InstallStatus.FailedToInstall:
                        LogManager.Write(string.Format(CultureInfo.InvariantCulture, "The Installation of the feature {0} failed with error message \"{1}\"", installResult.FeatureName, installResult.ErrorMessage));
                        break;
                    default:
                        LogManager.Write(string.Format(CultureInfo.InvariantCulture, "Unexpeced result of the installation : {0}", installResult.FeatureName));
                        break;
                }

                // A null errType means the feature call reported no success; on a workstation a
                // missing or failed feature is reported as NeedAddRole, otherwise as
                // FailedToInstall, and if IsWorkstation cannot read the version it counts as not a
                // workstation.
                ErrorType = errType ?? (NativeMethods.IsWorkstation() ? ErrorType.NeedAddRole : ErrorType.FailedToInstall);
            }
            catch (Exception ex)
            {
                LogManager.Write(ex.TypeAndMessage());
            }
            finally
            {
                // Shutdown runs in its own try so a failure while closing the session is logged
                // without replacing the outcome already stored in ErrorType.
                try
                {
                    // dism is null when the constructor threw, so there is no session to close.
                    dism?.Shutdown();
                }
                catch (Exception ex)
                {
                    LogManager.Write(ex.TypeAndMessage());
                }
            }

            // installResult is null when Initialize or EnsureFeaturesAreInstalled threw, so the
            // log then shows FailedToInstall even though ErrorType may still be HasNotStarted.
            LogManager.Write(string.Format(CultureInfo.InvariantCulture, "Install status: {0}", installResult?.Status ?? InstallStatus.FailedToInstall));
            // The console flag is recorded only on a clean success; NeedReboot also installs the
            // features but leaves the flag unset and makes Install return false.
            if (ErrorType == ErrorType.Success)
                GlobalData.SetValue("IISManagementConsoleInstalled", true.ToString(), "IISSetupPageActions()");
            return ErrorType == ErrorType.Success;
        }
    }

    /// <summary>
    /// Results from installing IIS
    /// </summary>
    public enum ErrorType
    {
        /// <summary>
        /// The install process has not been started
        /// </summary>
        HasNotStarted = -1,

        /// <summary>
        /// if install process have been success
        /// </summary>
        Success = 0,

        /// <summary>
        /// Failed to install the iis
        /// </summary>
        FailedToInstall = 2,

        /// <summary>
        /// IIS role is not availeble, need addon to the windows OS
        /// </summary>
        NeedAddRole = 3,

        /// <summary>
        /// Needs reboot for completion
        /// </summary>
        NeedReboot = 3010
    }

    /// <summary>
    /// Native methods mainly used for version checking
    /// </summary>
    internal static class NativeMethods
    {
        internal const int VER_NT_WORKSTATION = 1;
        internal const int VER_NT_DOMAIN_CONTROLLER = 2;
        internal const int VER_NT_SERVER = 3;

        /// <summary>
        /// Field order and sizes must match the native structure exactly, since it is marshalled by
        /// position and its size is passed in dwOSVersionInfoSize.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct OSVERSIONINFOEX
        {
            public int dwOSVersionInfoSize;
            public int dwMajorVersion;
            public int dwMinorVersion;
            public int dwBuildNumber;
            public int dwPlatformId;
            /// <summary>
            /// Fixed 128-character inline buffer, as in the native layout; changing SizeConst
            /// shifts every field after it.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string szCSDVersion;
            public short wServicePackMajor;
            public short wServicePackMinor;
            /// <summary>
            /// Declared as ushort to keep the native 16-bit width, so the flag values must fit in
            /// 16 bits.
            /// </summary>
            public SuiteMask wSuiteMask;
            public byte wProductType;
            public byte wReserved;
        }

        /// <summary>
        /// Values are individual bits and may be combined; test one with a mask, as
        /// IsWindows7or8Embedded does.
        /// </summary>
        [Flags]
        internal enum SuiteMask : ushort
        {
            VER_SUITE_BACKOFFICE = 0x00000004, // Microsoft BackOffice components are installed.
            VER_SUITE_BLADE = 0x00000400, // Windows Server 2003, Web Edition is installed.
            VER_SUITE_COMPUTE_SERVER = 0x00004000, // Windows Server 2003, Compute Cluster Edition is installed.
            VER_SUITE_DATACENTER = 0x00000080, // Windows Server 2003, Datacenter Edition is installed.
            VER_SUITE_ENTERPRISE = 0x00000002, // Windows Server 2003, Enterprise Edition is installed.
            VER_SUITE_EMBEDDEDNT = 0x00000040, // Windows XP Embedded is installed.
            VER_SUITE_PERSONAL = 0x00000200, // Windows Professional (32/64-bit) or Windows Home edition (32-bit only) is installed.
            VER_SUITE_SINGLEUSERTS = 0x00000100, // Windows XP Professional (32/64-bit) or Windows Vista Business (32/64-bit) or Windows 7 Professional (32/64-bit) or Windows 8/8.1 Professional (32/64-bit) is installed.
            VER_SUITE_SMALLBUSINESS = 0x00000001, // Microsoft Small Business Server is installed
            VER_SUITE_SMALLBUSINESS_RESTRICTED = 0x00000020, // Microsoft Small Business Server is installed with the restrictive client license in force.
            VER_SUITE_STORAGE_SERVER = 0x00002000, // Windows Storage Server 2003 (R2) operating system is installed.
            VER_SUITE_TERMINAL = 0x00000010, // Windows Server 2003, Terminal Services is installed.
            VER_SUITE_WH_SERVER = 0x00008000, // Windows Home (32/64-bit) Server or Windows Storage Server 2003, Express Edition is installed.
        }

        /// <summary>
        /// The Windows::GetVersionEx function returns version information about the operating system.
        /// </summary>
        /// <param name="osVersionInfo">A pointer to an OSVERSIONINFOEX structure</param>
        /// <returns>If the function succeeds, the return value is a nonzero value</returns>
        [DllImport("kernel32.dll")]
        internal static extern bool GetVersionEx(ref OSVERSIONINFOEX osVersionInfo);

        /// <summary>
        /// Gets if we are running on the workstation (desktop) version of windows
        /// </summary>
        /// <returns>True if on a workstation</returns>
        [SuppressMessage("Style", "IDE0059:Unnecessary assignment of a value", Justification = "Use the struct to get the arguments required by GetVersionEx call")]
        internal static bool IsWorkstation()
        {
            OSVERSIONINFOEX osVersionInfo = default(OSVERSIONINFOEX);
            // GetVersionEx reads dwOSVersionInfoSize to decide which structure layout to fill;
            // setting it to the full OSVERSIONINFOEX size is what makes wSuiteMask and
            // wProductType get filled in.
            osVersionInfo.dwOSVersionInfoSize = Marshal.SizeOf(typeof(OSVERSIONINFOEX));

            if (!GetVersionEx(ref osVersionInfo))
            {
                // A failed version query is treated as a non-workstation, which makes
                // IsWindows7or8Embedded return false too.
                return false;
            }

            // wProductType is 1 for workstations, 2 for domain controllers and 3 for servers, so
            // only desktop editions return true here.
            return osVersionInfo.wProductType == VER_NT_WORKSTATION;
        }

        /// <summary>
        /// Checks if we are running on windows 7 or windows 8 embedded
        /// </summary>
        /// <returns>True if the version is Windows 7 or 8 and the embedded suite flag is set</returns>
        [SuppressMessage("Style", "IDE0059:Unnecessary assignment of a value", Justification = "Use the struct to get the arguments required by GetVersionEx call")]
        internal static bool IsWindows7or8Embedded()
        {
            // Only workstation editions are checked, so embedded server editions are never
            // skipped.
            if (IsWorkstation())
            {
                OSVERSIONINFOEX osVersionInfo = default(OSVERSIONINFOEX);
                // Major and minor come from Environment.OSVersion, while the suite flags come from
                // the native call, so both sources must agree on the same system.
                OperatingSystem osInfo = Environment.OSVersion;
                osVersionInfo.dwOSVersionInfoSize = Marshal.SizeOf(typeof(OSVERSIONINFOEX));
                if (!GetVersionEx(ref osVersionInfo))
                {
                    return false;
                }

                // Version 6.1 is Windows 7 and 6.2 is Windows 8; 8.1 (6.3) is not matched.
                bool is7 = osInfo.Version.Major == 6 && osInfo.Version.Minor == 1; // Win 7.
                bool is8 = osInfo.Version.Major == 6 && osInfo.Version.Minor == 2; // Win 8.

                // Masking tests only the embedded bit, so other suite bits set at the same time do
                // not affect the result.
                bool isEmbedded = (osVersionInfo.wSuiteMask & SuiteMask.VER_SUITE_EMBEDDEDNT) == SuiteMask.VER_SUITE_EMBEDDEDNT;

                return (is7 || is8) && isEmbedded;
            }

            return false;
        }
    }
}
