/*
 * Factory methods that build the configuration properties describing one hardware device event:
 * whether it is used, its index, its driver event id and its display name. Each method wraps its
 * argument in a Property with a fixed name and value type, and EventDisplayName is the only one
 * that cannot be changed.
 */
using VideoOS.Management.Common;
using VideoOS.Management.Server.Properties;

using VideoOS.ConfigurationAPI;

namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// Class, with factory method and other helper methods,
    /// for creating VideoOS.ConfigurationAPI.Property objects
    /// of the HardwareDevice type.
    /// </summary>
    internal static class HardwareDeviceEventPropertyDefinition
    {
        #region Factory method for HardwareEvent properties

        /// <summary>
        /// The bool is converted to its property string by PropertyTypesHelper.GetValue and typed
        /// "Tick", with the matching bool value-type infos attached so the two values it offers fit
        /// that conversion.
        /// </summary>
        public static VideoOS.ConfigurationAPI.Property EventUsedProperty(bool eventUsed)
        {
            return new VideoOS.ConfigurationAPI.Property("EventUsed", PropertyTypesHelper.GetValue(eventUsed))
            {
                ValueType = "Tick",
                IsSettable = true,
                DisplayName = ConfigurationApiResources.PropertyHardwareDeviceEventUsed,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyHardwareDeviceEventUsed",
                ToolTipTranslationId = "PropertyHardwareDeviceEventUsedTooltip",
                ValueTypeInfos = PropertyTypesHelper.GetBoolValueTypeInfos()
            };
        }

        /// <summary>
        /// The display name comes from the caller instead of a resource, so this property has no
        /// translation or tooltip ids.
        /// </summary>
        public static VideoOS.ConfigurationAPI.Property EventIndexProperty(string eventIndex, string eventIndexDisplayName)
        {
            return new VideoOS.ConfigurationAPI.Property("EventIndex", eventIndex)
            {
                ValueType = "String",
                IsSettable = true,
                DisplayName = eventIndexDisplayName,
                ItemReference = false,
                ServerValidation = false
            };
        }

        /// <summary>
        /// Settable, with a translated label but no tooltip id.
        /// </summary>
        public static VideoOS.ConfigurationAPI.Property DriverEventIdProperty(string driverEventId)
        {
            return new VideoOS.ConfigurationAPI.Property("DriverEventId", driverEventId)
            {
                ValueType = "String",
                IsSettable = true,
                DisplayName = ConfigurationApiResources.PropertyHardwareDeviceEventDriverId,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyHardwareDeviceEventDriverId"
            };
        }

        /// <summary>
        /// Read-only, since IsSettable is false; it shows the event's name and is not meant to be
        /// edited.
        /// </summary>
        public static VideoOS.ConfigurationAPI.Property EventDisplayNameProperty(string eventDisplayName)
        {
            return new VideoOS.ConfigurationAPI.Property("EventDisplayName", eventDisplayName)
            {
                ValueType = "String",
                IsSettable = false,
                DisplayName = ConfigurationApiResources.PropertyHardwareDeviceEventDisplayName,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyHardwareDeviceEventDisplayName"
            };
        }
 
        #endregion
 }
}
