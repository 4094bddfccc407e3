/*
 * Builds the four read-only properties that describe one device changed by a hardware update: its
 * path, item type, name and the change itself. None of them is settable or validated by the
 * server. The keys are public constants so that readers of the result can look the values up.
 */
using VideoOS.ConfigurationAPI;

namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// The properties of an update hardware task's result items: one item a device that the update changed.
    /// </summary>
    internal static class HardwarePropertyDefinition
    {
        /// <summary>
        /// These keys are shared by the builders below and by anyone reading the result items, so
        /// renaming one changes what readers must look for.
        /// </summary>
        public const string DevicePath = "DevicePath";
        public const string DeviceType = "DeviceType";
        public const string DeviceName = "DeviceName";
        public const string Change = "Change";

        public static Property DevicePathProperty(ConfigurationItemPath devicePath)
        {
            // Only this property is marked as an ItemReference with ValueType "Path", so a client
            // can follow it to the device item. The others are plain strings.
            return new Property(DevicePath, devicePath.Text)
            {
                ValueType = "Path",
                IsSettable = false,
                DisplayName = Properties.ConfigurationApiResources.PropertyUpdateHardwareDevicePath,
                ItemReference = true,
                ServerValidation = false,
                TranslationId = "PropertyUpdateHardwareDevicePath",
                UIImportance = UIImportance.Default,
            };
        }

        public static Property DeviceTypeProperty(string itemType)
        {
            // The value is the device's item type text as given, not a DeviceType enum value.
            return new Property(DeviceType, itemType)
            {
                ValueType = "String",
                IsSettable = false,
                DisplayName = Properties.ConfigurationApiResources.PropertyDeviceType,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyDeviceType",
                UIImportance = UIImportance.Default,
            };
        }

        public static Property DeviceNameProperty(string deviceName)
        {
            return new Property(DeviceName, deviceName)
            {
                ValueType = "String",
                IsSettable = false,
                DisplayName = Properties.ConfigurationApiResources.PropertyDeviceName,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyDeviceName",
                UIImportance = UIImportance.Default,
            };
        }

        /// <summary>
        /// What the update did to the device (the task result's change text); no translation stands for it.
        /// </summary>
        public static Property ChangeProperty(string change)
        {
            // Unlike the other three properties, this one has no DisplayName.
            return new Property(Change, change)
            {
                ValueType = "String",
                IsSettable = false,
                ItemReference = false,
                ServerValidation = false,
                UIImportance = UIImportance.Default,
            };
        }
    }
}
