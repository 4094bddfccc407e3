/*
 * Supplies the machine- and license-specific values used by client telemetry. License values come
 * from the SystemLicenseInfo given at construction and fall back to empty strings when it is null,
 * and the version falls back to "1.0.0". OS, screen and monitor values are read from the runtime,
 * WPF and Windows Forms on each access. HWInfo gathers session flags and CPU, GPU and Windows
 * details through WMI queries into a string dictionary. Each query is wrapped on its own, so a
 * failing query is logged and only its keys are left out.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Management;
using System.Windows;
using Microsoft.Extensions.Logging;
using VideoOS.RemoteClient.Application.Data;
using VideoOS.Shared.ServerAPI;
using VideoOS.Shared.Telemetry;

namespace VideoOS.RemoteClient.Application.Common.Telemetry
{
    /// <inheritdoc />
    public class SCTelemetrySpecifics : ISCTelemetrySpecifics
    {
        /// <summary>
        /// May be null; the SLC and SKU properties then return an empty string instead of
        /// dereferencing it.
        /// </summary>
        private SystemLicenseInfo _systemLicenseInfo;
        private readonly SmartClientVersion _smartClientVersion;

        /// <summary>
        /// Creates the telemetry specifics for the client.
        /// </summary>
        /// <param name="systemLicenseInfo"></param>
        /// <param name="smartClientVersion"></param>
        public SCTelemetrySpecifics(SystemLicenseInfo systemLicenseInfo, SmartClientVersion smartClientVersion)
        {
            _systemLicenseInfo = systemLicenseInfo;
            _smartClientVersion = smartClientVersion;
        }

        /// <inheritdoc />
        public string SLC => _systemLicenseInfo == null ? string.Empty : _systemLicenseInfo.SLC;

        /// <inheritdoc />
        public string SKU => _systemLicenseInfo == null ? string.Empty : _systemLicenseInfo.ProductSku;

        /// <inheritdoc />
        public string OSFullName => System.Runtime.InteropServices.RuntimeInformation.OSDescription;

        /// <inheritdoc />
        public string ProductDisplayVersion
        {
            get
            {
                // The static Equals(object, object) is a null-safe check, so a missing version
                // gives the fixed "1.0.0" rather than throwing.
                if (Equals(_smartClientVersion, null))
                    return "1.0.0";
                return _smartClientVersion.ToString();
            }
        }

        /// <inheritdoc />
        public string Resolution => string.Format(CultureInfo.InvariantCulture, "{0}X{1}",
            SystemParameters.PrimaryScreenWidth, SystemParameters.PrimaryScreenHeight);

        /// <inheritdoc />
        public string NumberOfMonitors
            => System.Windows.Forms.Screen.AllScreens.Length.ToString(CultureInfo.InvariantCulture);

        /// <summary>
        /// Returns a dictionary with HW info.
        /// </summary>
        /// <returns>A dictionary with HW info.</returns>
        public IDictionary<string, string> HWInfo()
        {
            var result = new Dictionary<string, string>();
            var commonObjectType = "Win32_Processor";
            var graphicObjectType = "Win32_VideoController";
            var nameOfCommonObject = "Name";
            var driverVersionGraphicsObject = "DriverVersion";
            var BitsPerPixelGraphicsObject = "CurrentBitsPerPixel";
            var horizontallyResolutionGraphicsObject = "CurrentHorizontalResolution";
            // GetSystemMetrics with SM_REMOTESESSION returns a nonzero integer inside a remote
            // desktop session. This value is therefore the integer as text, for example "0" on a
            // local console, rather than "True" or "False".
            result["Is RDP session"] = VideoOS.RemoteClient.Application.Common.Telemetry.NativeMethods.GetSystemMetrics(VideoOS.RemoteClient.Application.Common.Telemetry.NativeMethods.SM_REMOTESESSION).ToString();
            // A missing SessionName variable becomes an empty string, which makes the prefix test
            // below false. Upper-casing with the invariant culture lets a value such as
            // "ica-tcp#0" match the "ICA" prefix.
            var sessionName = (Environment.GetEnvironmentVariable("SessionName") ?? "").ToUpper(CultureInfo.InvariantCulture);
            result["Is Citrix session"] = sessionName.StartsWith("ICA").ToString();

            // Each WMI query sits in its own try block, so a GPU query failure, for instance,
            // still leaves the CPU names and Windows version in the result.
            try
            {
                using var searcher = new ManagementObjectSearcher($"select * from {commonObjectType}");

                if (searcher != null)
                {
                    var cpuList = new List<string>();

                    // One entry is added per processor object, so a two-socket machine yields two
                    // names. The list is stored as JSON text, and the key is omitted when no
                    // processor is returned.
                    foreach (var @object in searcher.Get())
                    {
                        cpuList.Add(@object[nameOfCommonObject].ToString());
                    }

                    if (cpuList.Count > 0)
                    {
                        result["CPU names"] = TelemetryJsonHelper.EncodeStringListToJson(cpuList);
                    }
                }
            }
            catch (Exception e)
            {
                // Failures are logged as warnings and not rethrown; the method still returns the
                // dictionary built so far.
                Application.Logger.LogWarning("Telemetry - Something went wrong when getting CPU info:{Exception}", e);
            }

            try
            {
                // Gets which GPUs are used at the moment. There could be multiple in systems with windows update etc.
                using var usedGpuSearcher = new ManagementObjectSearcher($"select * from {graphicObjectType}");

                if (usedGpuSearcher != null)
                {
                    var name = new List<string>();
                    var driver = new List<string>();

                    foreach (var queryObj in usedGpuSearcher.Get())
                    {
                        // Only controllers that report a current bits-per-pixel value and
                        // horizontal resolution are counted, which keeps adapters that are not
                        // driving a display out of the lists.
                        if (queryObj[BitsPerPixelGraphicsObject] != null &&
                            queryObj[horizontallyResolutionGraphicsObject] != null)
                        {
                            // Name and driver version are added together, so the two JSON lists
                            // line up by index.
                            name.Add(queryObj[nameOfCommonObject].ToString());
                            driver.Add(queryObj[driverVersionGraphicsObject].ToString());
                        }
                    }

                    if (name.Count > 0 && driver.Count > 0)
                    {
                        result["GPU names"] = TelemetryJsonHelper.EncodeStringListToJson(name);
                        result["GPU driver versions"] = TelemetryJsonHelper.EncodeStringListToJson(driver);
                    }
                }
            }
            catch (Exception e)
            {
                Application.Logger.LogWarning("Telemetry - Something went wrong when getting GPU info:{Exception}", e);
            }

            try
            {
                var query = new SelectQuery("SELECT Caption FROM Win32_OperatingSystem");

                using var productName = new ManagementObjectSearcher(query);

                // Each returned object overwrites the same key, so if several were returned, the
                // last one's caption is kept.
                foreach (var mo in productName.Get())
                {
                    result["Windows version"] = mo["Caption"].ToString();
                }
            }
            catch (Exception e)
            {
                Application.Logger.LogWarning("Telemetry - Something went wrong when getting Windows Version:{Exception}", e);
            }

            return result;
        }
    }
}
