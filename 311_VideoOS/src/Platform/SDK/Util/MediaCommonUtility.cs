using System;
using System.Linq;
using System.Text;

namespace VideoOS.Platform.SDK.Util
{
    /// <summary>
    /// Methods for processing common code to process Environment options for some videodisplay methods
    /// duplicated code is converted to a shared utility class
    /// </summary>
    public static class MediaCommonUtility
    {
        /// <summary>
        /// Get Decoder Implementation from Environment option HardwareDecodingMode
        /// </summary>
        /// <returns>"ipp" or "automatic"</returns>
        public static string GetDecoderImplementation()
        {
            string impl = "automatic";
            if (EnvironmentManager.Instance.EnvironmentOptions.ContainsKey("HardwareDecodingMode"))
            {
                // Lowercased with invariant culture so "OFF" or "Auto" match; values like "yes" or
                // "on" are logged and leave "automatic".
                string mode = EnvironmentManager.Instance.EnvironmentOptions["HardwareDecodingMode"].ToLower(System.Globalization.CultureInfo.InvariantCulture);
                switch (mode)
                {
                    case "auto":
                        impl = "automatic";
                        break;
                    case "no":
                    case "false":
                    case "off":
                        impl = "ipp";
                        break;
                    default:
                        EnvironmentManager.Instance.Log(false, "MediaService", "EnvironmentOption not recognized:" + EnvironmentManager.Instance.EnvironmentOptions["HardwareDecodingMode"]);
                        break;
                }
            }
            return impl;
        }

        /// <summary>
        /// Get the defaults for the decoder threads, as appropriate for the current bitness of this process
        /// </summary>
        /// <returns>"n,m" where n is initial number of threads and m is final number of threads</returns>
        public static string GetDecoderThreadsDefault()
        {
            // Same "initial,final" form as SoftwareDecodingThreads, so the result can be read by
            // GetDecoderThreads.
            if (System.Environment.Is64BitProcess)
                return "2,2";
            else
                return "2,1";
        }

        /// <summary>
        /// Get Decoder threads corresponding to the number of active streams from Environment option SoftwareDecodingThreads
        /// </summary>
        /// <param name="activeStreams">number of active streams</param>
        /// <returns>number as string - or "2" if not defined</returns>
        public static string GetDecoderThreads(int activeStreams)
        {
            string threads = "2";
            if (EnvironmentManager.Instance.EnvironmentOptions.ContainsKey("SoftwareDecodingThreads"))
            {
                string[] threadsStrings = EnvironmentManager.Instance.EnvironmentOptions["SoftwareDecodingThreads"].Split(',');
                // Only exactly two comma-separated parts are used; "4" or "4,2,1" falls back to
                // "2". Parts are not trimmed or checked, so "4, 2" returns " 2".
                if (threadsStrings.Length == 2)
                {
                    // Any positive stream count takes the second part; zero or negative takes the
                    // first, so "3,1" gives "1" for 5 streams.
                    if (activeStreams > 0)
                        threads = threadsStrings[1];
                    else
                        threads = threadsStrings[0];
                }
            }
            return threads;
        }

        /// <summary>
        /// Get the UseActiveX option
        /// </summary>
        /// <returns>true if option = YES</returns>
        public static bool UseActiveX()
        {
            // Only "YES" in any letter case counts; "true" or "1" give false.
            return EnvironmentManager.Instance.EnvironmentOptions.ContainsKey("UseActiveX") &&
                   (string.Compare(EnvironmentManager.Instance.EnvironmentOptions["UseActiveX"], "YES", StringComparison.OrdinalIgnoreCase) == 0);
        }

        /// <summary>
        /// Return the diagnostic level from the option PlayerDiagnosticLevel
        /// </summary>
        /// <returns>value parsed from PlayerDiagnosticLevel or 0</returns>
        public static int GetPlayerDiagnosticLevel()
        {
            int value = 0;
            if (EnvironmentManager.Instance.EnvironmentOptions.ContainsKey("PlayerDiagnosticLevel"))
            {
                // TryParse sets value to 0 on failure, so text that is not an integer gives 0, the
                // same as a missing option.
                int.TryParse(EnvironmentManager.Instance.EnvironmentOptions["PlayerDiagnosticLevel"], out value);
            }
            return value;
        }
    }
}
