/*
 * Builds the Property objects for a recording server item and for the forms of its directory
 * browsing and remove methods. Each one is a single call to a GeneralPropertyDefinitions helper
 * with a fixed key, a resource display text and that text's resource name as translation id.
 * Integers are formatted with the invariant culture and booleans as "True" or "False", so the
 * strings do not depend on the server's locale.
 */
using System.Collections.Generic;
using System.Globalization;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// The properties of a recording server and of its methods, under the keys the client (030's RecordingServer)
    /// and the recording server Configuration API read; settable where the client writes them.
    /// </summary>
    internal static class RecordingServerPropertyDefinition
    {
        public static Property HostNameProperty(string hostName)
        {
            return GeneralPropertyDefinitions.GetStringProperty("HostName", hostName, ConfigurationApiResources.PropertyRecordingServerHostName, "PropertyRecordingServerHostName", false);
        }

        /// <summary>
        /// Unlike GetStringProperty, GetIntProperty and GetTickProperty take the display name
        /// before the value. Both arguments are strings, so swapping them still compiles and only
        /// shows up as wrong text.
        /// </summary>
        public static Property PortNumberProperty(int port)
        {
            return GeneralPropertyDefinitions.GetIntProperty("PortNumber", ConfigurationApiResources.PropertyRecordingServerPortNumber, port.ToString(CultureInfo.InvariantCulture), "PropertyRecordingServerPortNumber", false);
        }

        public static Property WebServerUriProperty(string uri)
        {
            return GeneralPropertyDefinitions.GetStringProperty("WebServerUri", uri, ConfigurationApiResources.PropertyRecordingServerWebServerUri, "PropertyRecordingServerWebServerUri", false);
        }

        public static Property ActiveWebServerUriProperty(string uri)
        {
            return GeneralPropertyDefinitions.GetStringProperty("ActiveWebServerUri", uri, ConfigurationApiResources.PropertyRecordingServerActiveWebServerUri, "PropertyRecordingServerActiveWebServerUri", false);
        }

        public static Property TimeZoneProperty(string timeZoneName)
        {
            // The key is "TimeZoneName", while the display text is the general time zone resource
            // shared with other items.
            return GeneralPropertyDefinitions.GetStringProperty("TimeZoneName", timeZoneName, ConfigurationApiResources.PropertyGeneralTimeZone, "PropertyGeneralTimeZone", false);
        }

        public static Property PublicAccessEnabledProperty(bool enabled)
        {
            // From here down to the synchronization time, the properties pass true for the final
            // flag; the five above pass false.
            return GeneralPropertyDefinitions.GetTickProperty("PublicAccessEnabled", ConfigurationApiResources.PropertyPublicAccessEnabled, enabled.ToString(), "PropertyPublicAccessEnabled", true);
        }

        public static Property PublicWebServerHostnameProperty(string hostName)
        {
            // The keys "PublicWebserverHostName" and "PublicWebserverPort" spell Webserver with a
            // lower-case s. They are the literals that readers look up, so the spelling must stay
            // as it is.
            return GeneralPropertyDefinitions.GetStringProperty("PublicWebserverHostName", hostName, ConfigurationApiResources.PropertyPublicWebServerHostname, "PropertyPublicWebServerHostname", true);
        }

        public static Property PublicWebServerPortProperty(int port)
        {
            return GeneralPropertyDefinitions.GetIntProperty("PublicWebserverPort", ConfigurationApiResources.PropertyPublicWebServerPort, port.ToString(CultureInfo.InvariantCulture), "PropertyPublicWebServerPort", true);
        }

        public static Property MulticastServerAddressProperty(string address)
        {
            // The multicast address is kept as a plain string; no address format is checked here.
            return GeneralPropertyDefinitions.GetStringProperty("MulticastServerAddress", address, ConfigurationApiResources.PropertyMulticastServerAddress, "PropertyMulticastServerAddress", true);
        }

        public static Property ShutdownOnStorageFailureProperty(bool shutdown)
        {
            return GeneralPropertyDefinitions.GetTickProperty("ShutdownOnStorageFailure", ConfigurationApiResources.PropertyShutdownOnStorageFailure, shutdown.ToString(), "PropertyShutdownOnStorageFailure", true);
        }

        public static Property SynchronizationTimeProperty(int synchronizationTime)
        {
            return GeneralPropertyDefinitions.GetIntProperty("SynchronizationTime", ConfigurationApiResources.PropertyRecordingServerSynchronizationTime, synchronizationTime.ToString(CultureInfo.InvariantCulture), "PropertyRecordingServerSynchronizationTime", true);
        }

        public static Property CurrentDirectoryProperty(string directory)
        {
            // The directory and drive keys come from RecordingServerConfigurationApi's constants,
            // so these properties and that class use the same keys.
            return GeneralPropertyDefinitions.GetStringProperty(RecordingServerConfigurationApi.CurrentDirectoryKey, directory, ConfigurationApiResources.PropertyCurrentDirectoryOnRecorder, "PropertyCurrentDirectoryOnRecorder", true);
        }

        public static Property NewDirectoryNameProperty(string directory)
        {
            return GeneralPropertyDefinitions.GetStringProperty(RecordingServerConfigurationApi.NewDirectoryFullNameKey, directory, ConfigurationApiResources.PropertyNewDirectoryNameOnRecorder, "PropertyNewDirectoryNameOnRecorder", true);
        }

        public static Property DrivesProperty(IEnumerable<string> drives)
        {
            // The list is flattened into one ';'-joined string, so drives "C:\" and "D:\" give
            // "C:\;D:\". An empty sequence gives an empty string, and string.Join throws on a null
            // sequence.
            return GeneralPropertyDefinitions.GetListProperty(string.Join(";", drives), RecordingServerConfigurationApi.DrivesKey, ConfigurationApiResources.PropertyDrivesOnRecorder, "PropertyDrivesOnRecorder", false);
        }

        public static Property DirectoriesProperty(IEnumerable<string> directories)
        {
            return GeneralPropertyDefinitions.GetListProperty(string.Join(";", directories), RecordingServerConfigurationApi.DirectoriesKey, ConfigurationApiResources.PropertyDirectoriesOnRecorder, "PropertyDirectoriesOnRecorder", false);
        }

        /// <summary>
        /// The recorder that the remove form selected, sent back selected (MethodTypesHelper reads it again).
        /// </summary>
        public static Property PreselectedRecorderProperty(string recorderPath)
        {
            // The generic key "ItemSelection" is used, and the path is limited to recording server
            // items.
            return GeneralPropertyDefinitions.GetPathProperty("ItemSelection", ConfigurationApiResources.PropertyRemoveRecordingServer, recorderPath,
                new[] { ConfigurationItemTypes.RecordingServer }, "PropertyRemoveRecordingServer", false);
        }

        /// <summary>
        /// Whether the recorder may hold evidence locked data ("MarkedData" or "NoMarkedData").
        /// </summary>
        public static Property DeleteEvidenceLockedDataProperty(string markedData)
        {
            return GeneralPropertyDefinitions.GetStringProperty(RecordingServerConfigurationApi.DeleteLockedDataPropertyKey, markedData, ConfigurationApiResources.PropertyRemoveRecordingServerLockedData, "PropertyRemoveRecordingServerLockedData", false);
        }

        /// <summary>
        /// "Warning" when the recorder's storage cannot be read, else "Ready".
        /// </summary>
        public static Property StorageNotificationProperty(string state)
        {
            // The display text is chosen by an exact comparison with "Warning", but the
            // translation id embeds the state as given. "Warning" gives
            // PropertyRemoveRecordingServerWarningStorage and "Ready" gives
            // PropertyRemoveRecordingServerReadyStorage; only these two values match resource
            // names.
            return GeneralPropertyDefinitions.GetStringProperty(RecordingServerConfigurationApi.StorageInfoPropertyKey, state,
                state == "Warning" ? ConfigurationApiResources.PropertyRemoveRecordingServerWarningStorage : ConfigurationApiResources.PropertyRemoveRecordingServerReadyStorage, "PropertyRemoveRecordingServer" + state + "Storage", false);
        }

        /// <summary>
        /// "Warning" when other devices have recordings on the recorder, else "Ready".
        /// </summary>
        public static Property OtherDeviceRecordingsProperty(string state)
        {
            // Uses the same scheme as the storage notice, with the HasOther resources; for
            // example, "Ready" gives the id PropertyRemoveRecordingServerReadyHasOther.
            return GeneralPropertyDefinitions.GetStringProperty(RecordingServerConfigurationApi.OtherDeviceRecordingsPropertyKey, state,
                state == "Warning" ? ConfigurationApiResources.PropertyRemoveRecordingServerWarningHasOther : ConfigurationApiResources.PropertyRemoveRecordingServerReadyHasOther, "PropertyRemoveRecordingServer" + state + "HasOther", false);
        }

        /// <summary>
        /// The confirmation that the second call of the remove method reads (false until the user accepts).
        /// </summary>
        public static Property UserAcceptProperty()
        {
            // Always starts unticked as bool.FalseString, "False". It is the only remove form
            // property here that passes true for the final flag.
            return GeneralPropertyDefinitions.GetTickProperty(RecordingServerConfigurationApi.UserAcceptPropertyKey, ConfigurationApiResources.PropertyUserAcceptance, bool.FalseString, "PropertyUserAcceptance", true);
        }
    }
}
