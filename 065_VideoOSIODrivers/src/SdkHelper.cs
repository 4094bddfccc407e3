/*
 * Performs one-time, process-wide setup of the VMS SDK in multi-user mode and provides a strict
 * lookup into string property dictionaries. Initialize uses a check, lock and re-check sequence so
 * that concurrent callers run the setup once. The environment options are set before the media and
 * export environments are initialized.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using VideoOS.Common.Integration;
using VideoOS.Platform;
using VideoOS.Platform.SDK.Media;
using VideoOS.Platform.SDK.Export;

namespace VideoOS.IO.Drivers
{
    public static class SdkHelper
    {
        private static readonly object _sdkLock = new object();
        private static bool _initialized;
        public static void Initialize()
        {
            if (_initialized == false)
            {
                lock (_sdkLock)
                {
                    if (_initialized == false)
                    {
                        VideoOS.Platform.SDK.MultiUserEnvironment.Properties.EnableConfigurationRefresh = false;
                        VideoOS.Platform.SDK.MultiUserEnvironment.InitializeUsingUserContext();
                        EnvironmentManager.Instance.EnvironmentOptions["CompanyNameFolder"] = OemResources.Instance.App.CompanyName;
                        EnvironmentManager.Instance.EnvironmentOptions["UseControlForMessaging"] = "No";
                        EnvironmentManager.Instance.EnvironmentOptions["UsePing"] = "No";

                        VideoOS.Platform.SDK.Media.Environment.Initialize();
                        VideoOS.Platform.SDK.Export.Environment.Initialize();
                        // Set only after every step has succeeded; if any step throws, the flag
                        // stays false and the next call repeats the whole sequence.
                        _initialized = true;
                    }
                }
            }
        }
        /// <summary>
        /// Returns the stored value even when it is empty. A null dictionary, a null or empty key,
        /// or a missing key each throw ICPDriverException, and the last case names the key.
        /// </summary>
        public static string GetProperty(string key, Dictionary<string, string> properties)
        {
            if (properties == null)
            {
                throw new ICPDriverException("Properties list is null.");
            }
            if (string.IsNullOrEmpty(key))
            {
                throw new ICPDriverException("Key is null or empty.");
            }

            if (properties.TryGetValue(key, out string value))
            {
                return value;
            }
            else
            {
                throw new ICPDriverException(string.Format(CultureInfo.InvariantCulture, "Key: '{0}' not found in a list of properties.", key));
            }
        }
    }
}
