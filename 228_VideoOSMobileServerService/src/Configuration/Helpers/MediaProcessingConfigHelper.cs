/*
 * Decides at runtime whether media processing should run in a forked process. HasCompatibleNvidia
 * probes the NVIDIA hardware and logs what it finds. IsForkingEnabled reads the configured forking
 * setting and, only when it is "auto", turns it into "True" or "False" using that probe and the
 * adaptive streaming flag.
 */
using Microsoft.Extensions.Logging;
using VideoOS.Mobile.Configuration.Section;
using VideoOS.Mobile.Portable;
using VideoOS.Platform.MediaProcessing;

namespace VideoOS.Mobile.Server.Service.Configuration.Helpers
{
    internal class MediaProcessingConfigHelper
    {
        public static bool HasCompatibleNvidia()
        {
            bool hasCompatibleDevice = false;
            // Any exception from the probe is logged and swallowed. If it is thrown before
            // HasHACapability returns, the result stays false, but a failure while listing device
            // names keeps the capability already found.
            try
            {
                using (NvidiaInformation nvidiaInformation = new NvidiaInformation())
                {
                    hasCompatibleDevice = nvidiaInformation.HasHACapability();
                    Log.Instance.LogInformation("HasCompatibleNvidia, Compatible hardware found: {HasCompatibleDevice}", hasCompatibleDevice);

                    foreach (string id in nvidiaInformation.GetDeviceIds())
                    {
                        Log.Instance.LogInformation("HasCompatibleNvidia, Device: {Device}", nvidiaInformation.GetDeviceName(id));
                    }
                }
            }
            catch (System.Exception ex)
            {
                Log.Instance.LogError(ex, "HasCompatibleNvidia");
            }

            return hasCompatibleDevice;
        }

        /// <summary>
        /// Returns a string, not a bool: values other than "auto" (in any casing) are passed
        /// through unchanged and only logged.
        /// </summary>
        public static string IsForkingEnabled(MediaProcessingConfig mediaProcessing, bool adaptiveStreamingEnabled)
        {
            string forkingState = mediaProcessing.ToolkitForkingEnabled;
            // The hardware probe runs on every call, even when the setting is not "auto" and its
            // result goes unused.
            bool nvidiaFound = HasCompatibleNvidia();
            if (mediaProcessing.ToolkitForkingEnabled.ToLowerInvariant().Equals("auto"))
            {
                forkingState = "True";

                // Fork when no HA decoding. It runs faster in the main process if HA decoding is enabled
                if (mediaProcessing.HardwareDecodingMode.ToLowerInvariant().Contains("nvidia") && nvidiaFound)
                {
                    forkingState = "False";
                    Log.Instance.LogInformation("IsForkingEnabled, Found compatible nVidia and acceleration enabled - thus disabling forking");
                }
                else if (adaptiveStreamingEnabled)
                {
                    forkingState = "False";
                    Log.Instance.LogInformation("IsForkingEnabled, Adaptive streaming is enabled - thus disabling forking");
                }
            }
            Log.Instance.LogInformation("IsForkingEnabled, ToolkitForkingEnabled: {Result}", forkingState);
            return forkingState;
        }
    }
}
