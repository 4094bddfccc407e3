/*
 * Turns environment options read from EnvironmentManager into the settings a new decoder or player
 * needs. The decoder choice flows in steps. GetDecoderImplementation maps the HardwareDecodingMode
 * option to an implementation name. That name either goes to GetDecoderImplementationValue(string)
 * for a level of 3, 2, 1 or 0, or through IsImplementationAutomatic into the bool overload for 3
 * or 0. The other members each read one option, with a fixed fallback when it is absent.
 */
using System;
using System.Globalization;

namespace VideoOS.Platform.Common.Util
{
    /// <summary>
    /// Utility class that contains helper methods for Media.
    /// </summary>
    public static class MediaCommonUtility
    {
        /// <summary>
        /// Serves as the fallback result and as a case label in GetDecoderImplementationValue, so
        /// both uses must keep the same string.
        /// </summary>
        private const string DefaultImplementation = "autonvidia";

        /// <summary>
        /// Returns the implementation that the caller needs to set on a new Decoder or Player instance, based on 
        /// environment options.
        /// </summary>
        /// <returns>“auto*” for automatic scaling or “only*” for enforced scaling.</returns>
        public static string GetDecoderImplementation()
        {
            string result = DefaultImplementation;
            if (EnvironmentManager.Instance.EnvironmentOptions.TryGetValue("HardwareDecodingMode", out string scaling))
            {
                // The option is compared case-insensitively, but the returned names have fixed
                // casing, such as onlyNvidia, which the case-sensitive checks below depend on.
                switch (scaling.ToLower(CultureInfo.InvariantCulture))
                {
                    case "auto":
                    // Both auto and autonvidia keep the default, so a setting of auto comes back
                    // as autonvidia.
                    case "autonvidia":
                        break;
                    case "onlynvidia":
                        result = "onlyNvidia";
                        break;
                    case "onlyintel":
                        result = "onlyIntel";
                        break;
                    case "no":
                    case "false":
                    case "off":
                        // Every form of switching hardware decoding off selects ipp. Later, ipp
                        // maps to value 0 and counts as not automatic.
                        result = "ipp";
                        break;
                    default:
                        // Unrecognized values are logged and leave the default in place.
                        EnvironmentManager.Instance.Log(false, "MediaService", "EnvironmentOption not recognized:" + scaling);
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// Typically used to check the return value of <see cref="GetDecoderImplementation"/>
        /// </summary>
        /// <param name="decoderImplementation">“auto*” for automatic scaling or “only*” for enforced scaling.</param>
        /// <returns></returns>
        public static bool IsImplementationAutomatic(string decoderImplementation)
        {
            // Case-sensitive prefix test: autonvidia, onlyNvidia and onlyIntel give true, while
            // ipp gives false.
            return decoderImplementation.StartsWith("auto", StringComparison.InvariantCulture) ||
                   decoderImplementation.StartsWith("only", StringComparison.InvariantCulture);
        }

        /// <summary>
        /// Returns the GPU scaling value needed to set on a new Decoder or Player instance, based on 
        /// environment options. 
        /// </summary>
        /// <param name="hardwareAccelerated">Pass the value returned from <see cref="IsImplementationAutomatic"/></param>
        /// <returns>3 for automatic scaling or 0 for scaling by CPU</returns>
        public static int GetDecoderImplementationValue(bool hardwareAccelerated)
        {
            if (hardwareAccelerated)
                return 3;
            else
                return 0;
        }

        /// <summary>
        /// Returns the GPU scaling value needed to set on a new Decoder or Player instance, based on 
        /// environment options.
        /// </summary>
        /// <param name="decoderImplementation">Pass the value returned from <see cref="GetDecoderImplementation"/></param>
        /// <returns>
        /// 3 for automatic GPU scaling.
        /// 2 or 1 for NVIDIA or Intel GPU scaling.
        /// 0 for CPU scaling. 
        /// </returns>
        public static int GetDecoderImplementationValue(string decoderImplementation)
        {
            // Exact, case-sensitive match against the names GetDecoderImplementation returns. For
            // example, onlyIntel gives 1, while ipp or any unknown text gives 0.
            switch (decoderImplementation)
            {
                case "auto":
                case DefaultImplementation:
                    return 3;
                case "onlyNvidia":
                    return 2;
                case "onlyIntel":
                    return 1;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Returns the decoding multithreading decision.
        /// </summary>
        /// <param name="activeStreams">The number of currently in use/selected streams.</param>
        /// <returns></returns>
        public static string GetDecoderThreads(int activeStreams)
        {
            // Two threads, unless the option supplies exactly two comma-separated values.
            string result = "2";
            if (EnvironmentManager.Instance.EnvironmentOptions.TryGetValue("SoftwareDecodingThreads", out string tMode))
            {
                string[] threads = tMode.Split(new char[] {','});
                if (threads.Length == 2)
                {
                    // The second value applies while any stream is active and the first when none
                    // is. With the option 4,1 and three active streams, the result is 1. Parts are
                    // returned as written, with no trimming or numeric check.
                    if (activeStreams > 0)
                        result = threads[1];
                    else
                        result = threads[0];
                }
            }

            return result;
        }

        /// <summary>
        /// Returns "yes" or "no" from a provided bool, to use in a XML doc
        /// </summary>
        /// <param name="value">value to convert to the respective text</param>
        /// <returns></returns>
        public static string GetYesNoValue(bool value)
        {
            return !value ? "no" : "yes";
        }

        /// <summary>
        /// Returns the level of detail in the diagnostic output based on the environment option PlayerDiagnosticLevel.
        /// If the option is not defined, always return 0 (same as disabled).
        /// </summary>
        /// <returns></returns>
        public static int GetPlayerDiagnosticLevel()
        {
            int result = 0;
            if (EnvironmentManager.Instance.EnvironmentOptions.TryGetValue("PlayerDiagnosticLevel", out string diagnosticLevel))
            {
                // A value that does not parse as an integer leaves the result at 0, because
                // TryParse writes 0 on failure.
                int.TryParse(diagnosticLevel, out result);
            }

            return result;

        }

        /// <summary>
        /// Checks whether a specified environment option is enabled (i.e. set to "yes", "true", or "on").
        /// Environment options are defined in the Management Server configuration file.
        /// </summary>
        /// <param name="optionName">Name of the option to check</param>
        /// <returns>True if the option is set to "yes", "true", or "on"; otherwise, false.</returns>
        public static bool IsOptionEnabled(string optionName)
        {
            if (EnvironmentManager.Instance.EnvironmentOptions.TryGetValue(optionName, out string val))
            {
                // The comparison ignores case, so Yes, TRUE and On all count. Any other value, or
                // a missing option, gives false.
                var v = val.ToLowerInvariant();
                if (v == "yes" || v == "true" || v == "on")
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Returns a flag indicating whether the XPCO/SDD stack should be used (i.e. the toolkit fork), which is set
        /// as an environment option variable (the option is in the Management Server configuration file).
        /// </summary>
        /// <returns></returns>
        public static bool IsToolkitForkEnabled()
        {
            // Reads the ToolkitFork option under the same yes, true or on rule.
            return IsOptionEnabled("ToolkitFork");
        }
    }
}
namespace VideoOS.Platform.Common.Util
{
    /// <summary>
    /// Extension form of GetYesNoValue, so a flag can be written as value.ToYesNo() when building
    /// XML text.
    /// </summary>
    public static class BoolExtensions
    {
        public static string ToYesNo(this bool value)
        {
            return MediaCommonUtility.GetYesNoValue(value);
        }
    }
}
