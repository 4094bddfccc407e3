/*
 * Turns the outcomes of recording server tasks into read-only configuration properties and child
 * items: a single hardware scan, an express scan with many results, and a recorder deletion. The
 * scan and child-item methods return empty arrays unless the task's async status is Succeeded. On
 * success they parse the result XML carried in the status's LastException field. A scan result
 * becomes address, user name, password, MAC flags, validation and MAC address properties. It also
 * gets a driver path property when the scanned driver number matches an active driver on the
 * recorder named by the task's idRecorder property. Express scan and delete results wrap their
 * properties in task result items under the caller's parent path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Management.Common;
using VideoOS.Management.Common.Tasks;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// Recording server specific extensions for task result.
    /// </summary>
    internal static class RecordingServerTaskResultDefinition
    {
        /// <summary>
        /// Keys of the flag and MAC address properties built below; display names and translation
        /// ids are set separately in each helper.
        /// </summary>
        private const string MacAddressExistsGlobal = "MacAddressExistsGlobal";
        private const string MacAddressExistsLocal = "MacAddressExistsLocal";
        private const string MacAddress = "MacAddress";
        private const string HardwareScanValidated = "HardwareScanValidated";

        /// <summary>
        /// Create properties for the service hardware scan result.
        /// </summary>
        /// <param name="requestContext">Request context.</param>
        /// <param name="task">Task instance.</param>
        /// <returns>Properties for the service hardware scan result.</returns>
        public static ConfigurationAPI.Property[] CreateHardwareScanResultProperties(IGeminiRequestContext requestContext, Task task)
        {
            List<ConfigurationAPI.Property> properties = new List<ConfigurationAPI.Property>();

            // Any status other than Succeeded yields an empty array, so callers get no fields at
            // all rather than partial ones.
            if (task.AsyncStatus.ExceptionStatus == ExceptionStatus.Succeeded)
            {
                // On success the LastException field holds the serialized scan result rather than
                // an error, so it is parsed as result XML here.
                HardwareScanTaskResult hardwareScanTaskResult = HardwareScanTaskResult.FromXml(task.AsyncStatus.LastException);
                string idRecorder = task.TaskProperties.GetValue("idRecorder");
                // Drivers are matched on Number against the scanned HardwareDriverId;
                // FirstOrDefault gives null when no active driver on that recorder has that
                // number, and then the driver path property is left out.
                HardwareDriver hardwareDriver = HardwareDriver.QueryActiveHardwareDrivers(requestContext, idRecorder).FirstOrDefault(f => f.Number == hardwareScanTaskResult.HardwareDriverId);
                UriBuilder uriBuilder = ParseAddress(task.TaskProperties.GetValue("address"));
                uriBuilder.Port = hardwareScanTaskResult.Port;
                // The address, user name and password properties come from shared factories and
                // are made read-only here, since they describe what the scan found.
                properties.Add(MakePropertyNotSettable(RecordingServerConfigurationApi.HardwareAddressProperty(uriBuilder.Uri.AbsoluteUri)));
                properties.Add(MakePropertyNotSettable(RecordingServerConfigurationApi.UserNameProperty(hardwareScanTaskResult.UserName)));
                properties.Add(MakePropertyNotSettable(RecordingServerConfigurationApi.PasswordProperty(hardwareScanTaskResult.Password)));
                properties.Add(MacAddressExistsGlobalProperty(hardwareScanTaskResult.MacExistsGlobal));
                properties.Add(MacAddressExistsLocalProperty(hardwareScanTaskResult.MacExistsLocal));
                properties.Add(HardwareScanValidatedProperty(hardwareScanTaskResult.Validated));
                properties.Add(MacAddressProperty(hardwareScanTaskResult.MacAddress));
                if (hardwareDriver != null)
                {
                    ConfigurationItemPath hardwareDriverPath = ConfigurationItemPath.CreateItemPath("HardwareDriver", hardwareDriver.Id);

                    // Added last, so the driver path is the final property only when a driver
                    // matched.
                    properties.Add(TaskConfigurationApi.GetPath(hardwareDriverPath, "HardwareDriverPath"));                    
                }                
            }

            return properties.ToArray();
        }

        /// <summary>
        /// Changes the passed instance in place and returns it, so a factory call can be wrapped
        /// inline; no copy is made.
        /// </summary>
        private static ConfigurationAPI.Property MakePropertyNotSettable(ConfigurationAPI.Property property)
        {
            property.IsSettable = false;
            property.ServerValidation = false;
            return property;
        }

        /// <summary>
        /// Boolean results are exposed as read-only "Tick" properties; all four helpers share
        /// SortKey 1, Default importance and no server validation.
        /// </summary>
        private static ConfigurationAPI.Property MacAddressExistsGlobalProperty(bool macAddressExistsGlobal)
        {
            return new ConfigurationAPI.Property(MacAddressExistsGlobal, PropertyTypesHelper.GetValue(macAddressExistsGlobal))
            {
                ValueType = "Tick",
                IsSettable = false,
                DisplayName = ConfigurationApiResources.PropertyRecordingServerMacAddressExistsGlobal,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyRecordingServerMacAddressExistsGlobal",
                ToolTipTranslationId = "PropertyRecordingServerMacAddressExistsGlobalToolTip",
                UIImportance = ConfigurationAPI.UIImportance.Default,
                SortKey = 1
            };
        }
        /// <summary>
        /// Same shape as the global flag, but for the local MAC address check result.
        /// </summary>
        private static ConfigurationAPI.Property MacAddressExistsLocalProperty(bool macAddressExistsLocal)
        {
            return new ConfigurationAPI.Property(MacAddressExistsLocal, PropertyTypesHelper.GetValue(macAddressExistsLocal))
            {
                ValueType = "Tick",
                IsSettable = false,
                DisplayName = ConfigurationApiResources.PropertyRecordingServerMacAddressExistsLocal,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyRecordingServerMacAddressExistsLocal",
                ToolTipTranslationId = "PropertyRecordingServerMacAddressExistsLocalToolTip",
                UIImportance = ConfigurationAPI.UIImportance.Default,
                SortKey = 1
            };
        }

        /// <summary>
        /// Reports the scan's Validated flag as a read-only tick property.
        /// </summary>
        private static ConfigurationAPI.Property HardwareScanValidatedProperty(bool validated)
        {
            return new ConfigurationAPI.Property(HardwareScanValidated, PropertyTypesHelper.GetValue(validated))
            {
                ValueType = "Tick",
                IsSettable = false,
                DisplayName = ConfigurationApiResources.PropertyRecordingServerHardwareScanValidated,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyRecordingServerHardwareScanValidated",
                ToolTipTranslationId = "PropertyRecordingServerHardwareScanValidatedToolTip",
                UIImportance = ConfigurationAPI.UIImportance.Default,
                SortKey = 1
            };
        }
        /// <summary>
        /// The MAC address is passed through as a plain string value, unlike the flags, which go
        /// through PropertyTypesHelper.
        /// </summary>
        private static ConfigurationAPI.Property MacAddressProperty(string macAddress)
        {
            return new ConfigurationAPI.Property(MacAddress, macAddress)
            {
                ValueType = "String",
                IsSettable = false,
                DisplayName = ConfigurationApiResources.PropertyRecordingServerMacAddress,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyRecordingServerMacAddress",
                ToolTipTranslationId = "PropertyRecordingServerMacAddressToolTip",
                UIImportance = ConfigurationAPI.UIImportance.Default,
                SortKey = 1
            };
        }

        /// <summary>
        /// Create child items for the service hardware scan result.
        /// </summary>
        /// <param name="requestContext">Request context.</param>
        /// <param name="task">Task instance.</param>
        /// <param name="parentPath">Parent item path.</param>
        /// <param name="path">Item path.</param>
        /// <returns>Child items for the service hardware scan result.</returns>
        public static ConfigurationAPI.ConfigurationItem[] CreateHardwareScanExpressResultChildItems(IGeminiRequestContext requestContext, Task task, string parentPath, ConfigurationItemPath path)
        {
            List<ConfigurationAPI.ConfigurationItem> configurationItems = new List<ConfigurationAPI.ConfigurationItem>();

            if (task.AsyncStatus.ExceptionStatus == ExceptionStatus.Succeeded)
            {
                // Each entry of the express result becomes one child item, in array order; an
                // empty array gives an empty result.
                HardwareScanResult[] hardwareScanResults = HardwareScanExpressTaskResult.FromXml(task.AsyncStatus.LastException).HardwareScanResults;
                for (int i = 0; i < hardwareScanResults.Length; ++i)
                {
                    HardwareScanResult hardwareScanResult = hardwareScanResults[i];

                    List<ConfigurationAPI.Property> properties = new List<ConfigurationAPI.Property>();
                    // The recorder id is the same for every entry, yet the active drivers are
                    // queried again on each pass of the loop.
                    string idRecorder = task.TaskProperties.GetValue("idRecorder");
                    HardwareDriver hardwareDriver = HardwareDriver.QueryActiveHardwareDrivers(requestContext, idRecorder).FirstOrDefault(f => f.Number == hardwareScanResult.HardwareDriverId);
                    // Unlike the single scan, the address here comes from each scan result rather
                    // than from the task properties, again with the scanned port applied.
                    UriBuilder uriBuilder = ParseAddress(hardwareScanResult.Address);
                    uriBuilder.Port = hardwareScanResult.Port;
                    // This address text comes from UriBuilder.ToString, whereas the single scan
                    // uses Uri.AbsoluteUri.
                    properties.Add(MakePropertyNotSettable(RecordingServerConfigurationApi.HardwareAddressProperty(uriBuilder.ToString())));
                    properties.Add(MakePropertyNotSettable(RecordingServerConfigurationApi.UserNameProperty(hardwareScanResult.UserName)));
                    properties.Add(MakePropertyNotSettable(RecordingServerConfigurationApi.PasswordProperty(hardwareScanResult.Password)));
                    properties.Add(MacAddressExistsGlobalProperty(hardwareScanResult.MacExistsGlobal));
                    properties.Add(MacAddressExistsLocalProperty(hardwareScanResult.MacExistsLocal));
                    properties.Add(HardwareScanValidatedProperty(hardwareScanResult.Validated));
                    properties.Add(MacAddressProperty(hardwareScanResult.MacAddress));
                    if (hardwareDriver != null)
                    {
                        ConfigurationItemPath hardwareDriverPath = ConfigurationItemPath.CreateItemPath("HardwareDriver", hardwareDriver.Id);

                        properties.Add(TaskConfigurationApi.GetPath(hardwareDriverPath,
                            "HardwareDriverPath"));
                    }                    
                    // Every entry's properties are wrapped as a separate task result item under
                    // the same parentPath and path, with no further child items.
                    ConfigurationAPI.ConfigurationItem item = TaskConfigurationApi.ConstructTaskResult(properties, parentPath, path, new string[] { }, "invokeResult");
                    configurationItems.Add(item);
                }
            }

            return configurationItems.ToArray();
        }

        /// <summary>
        /// Create child items for delete recorder.
        /// </summary>
        /// <param name="requestContext">Request context.</param>
        /// <param name="task">Task instance.</param>
        /// <param name="parentPath">Parent item path.</param>
        /// <param name="path">Item path.</param>
        /// <returns>Child items for the delete recorder result.</returns>
        public static ConfigurationAPI.ConfigurationItem[] CreateDeleteRecorderResultChildItems(IGeminiRequestContext requestContext, Task task, string parentPath, ConfigurationItemPath path)
        {
            List<ConfigurationAPI.ConfigurationItem> configurationItems = new List<ConfigurationAPI.ConfigurationItem>();

            // Only a succeeded delete produces a single item; any other status gives an empty
            // array.
            if (task.AsyncStatus.ExceptionStatus == ExceptionStatus.Succeeded)
            {
                // Reuses the public property builder, so the child item and the direct property
                // list carry the same id and name.
                ConfigurationAPI.ConfigurationItem item = TaskConfigurationApi.ConstructTaskResult(CreateDeleteRecorderResultProperties(task).ToList()
                    , parentPath
                    , path
                    , new string[] { }
                    , "invokeResult");
                configurationItems.Add(item);
            }

            return configurationItems.ToArray();
        }

        /// <summary>
        /// Create properties for the delete recorder result.
        /// </summary>
        /// <param name="task">Task instance.</param>
        /// <returns>Properties for the delete recorder result.</returns>
        public static ConfigurationAPI.Property[] CreateDeleteRecorderResultProperties(Task task)
        {
            // Id and name are read from the task's recordingServerId and recordingServerName
            // properties. This method does not check the task status itself, unlike the child-item
            // method above.
            List<ConfigurationAPI.Property> properties = new List<ConfigurationAPI.Property>()
            {
                VideoOS.Management.Server.ConfigurationApi.GeneralPropertyDefinitions.GetIdPropertyGuid(task.TaskProperties.GetValue("recordingServerId")),
                VideoOS.Management.Server.ConfigurationApi.GeneralPropertyDefinitions.GetNameProperty(task.TaskProperties.GetValue("recordingServerName"))
            };
            return properties.ToArray();
        }

        /// <summary>
        /// An absolute URI keeps its own scheme, host and path. Any other string is taken as the
        /// host name under the http scheme, with no port set until callers overwrite it.
        /// </summary>
        private static UriBuilder ParseAddress(string address)
        {
            if (Uri.TryCreate(address, UriKind.Absolute, out Uri uri))
            {
                return new UriBuilder(uri);
            }
            return new UriBuilder(Uri.UriSchemeHttp, address);
        }   
    }
}
