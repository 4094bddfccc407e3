/*
 * Gives the service typed access to its appSettings, parsing each value again on every property
 * read rather than caching it. Required settings go through GetAppSetting, which throws
 * ConfigurationErrorsException naming the key when the value is missing or empty. The cluster
 * settings are optional and come back null when absent. Numbers are parsed with the invariant
 * culture.
 */
using System;
using System.Configuration;
using System.Globalization;
using VideoOS.DataCollector.Service.Services;

namespace VideoOS.DataCollector.Service
{
    /// <summary>
    /// The service's settings: the appSettings of its VideoOS.DataCollector.Service.exe.config, and
    /// the application id that the installer keeps in the registry.
    /// </summary>
    internal static class Config
    {
        /// <summary>
        /// Created once, when the class is first used, and shared by every read of ApplicationId.
        /// </summary>
        private static readonly IApplicationIdService _applicationIdService = new ApplicationIdService();

        internal static string ManagementServerAddress => GetAppSetting("ManagementServerAddress");

        /// <summary>
        /// A present but malformed value throws UriFormatException here, and a malformed
        /// ClientRegistrationId throws FormatException from Guid.Parse.
        /// </summary>
        internal static Uri AuthorizationServerUri => new Uri(GetAppSetting("AuthorizationServerUri"));

        internal static Guid ClientRegistrationId => Guid.Parse(GetAppSetting("ClientRegistrationId"));

        internal static string ClusterAddress => ConfigurationManager.AppSettings["ClusterAddress"];

        internal static string ClusterApplicationId => ConfigurationManager.AppSettings["ClusterApplicationId"];

        internal static string ApplicationId => _applicationIdService.ApplicationId;

        /// <summary>
        /// This is the local NetBIOS machine name, not a setting.
        /// </summary>
        internal static string HostName => Environment.MachineName;

        internal static int DataCollectorVersion => GetAppSettingInt("DataCollectorVersion");

        internal static int BatchSize => GetAppSettingInt("BatchSize");

        internal static int MaxQueueSize => GetAppSettingInt("MaxQueueSize");

        internal static int BatchSenderTimeInSeconds => GetAppSettingInt("BatchSenderTimeInSeconds");

        internal static int BatchSenderRetryTimeInMilliseconds => GetAppSettingInt("BatchSenderRetryTimeInMilliseconds");

        internal static int ConfigurationRefreshTimeInSec => GetAppSettingInt("ConfigurationRefreshTimeInSec");

        internal static int LiveCounterInactivityTimeoutInSeconds => GetAppSettingInt("LiveCounterInactivityTimeoutInSeconds");

        internal static int CounterStateMinSampleIntervalMS => GetAppSettingInt("CounterStateMinSampleIntervalMS");

        internal static int CounterStateSampleCount => GetAppSettingInt("CounterStateSampleCount");

        internal static int StateChangeLatency => GetAppSettingInt("StateChangeLatency");

        /// <summary>
        /// Only an absent or empty setting falls back: a key missing from the file returns
        /// defaultValue, while "12a" still throws FormatException.
        /// </summary>
        internal static int GetAppSettingInt(string key, int defaultValue)
        {
            string value = ConfigurationManager.AppSettings[key];
            return string.IsNullOrEmpty(value) ? defaultValue : int.Parse(value, CultureInfo.InvariantCulture);
        }

        private static int GetAppSettingInt(string key)
        {
            // With the invariant culture, "1000" parses but "1,000" throws FormatException.
            return int.Parse(GetAppSetting(key), CultureInfo.InvariantCulture);
        }

        private static string GetAppSetting(string key)
        {
            string value = ConfigurationManager.AppSettings[key];
            if (string.IsNullOrEmpty(value))
            {
                throw new ConfigurationErrorsException(string.Format(CultureInfo.InvariantCulture, "The setting '{0}' is missing from the service's configuration file.", key));
            }
            return value;
        }
    }
}
