/*
 * Names the recording storage methods and builds the properties of a storage item and of its
 * encryption password forms. Each builder makes one GeneralPropertyDefinitions call with a key
 * from PropertyNames, a resource display text and that resource's name as translation id. The
 * password and encryption builders then adjust the property they get back.
 */
using System.Globalization;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// The methods of a recording storage, under the names the client's server tasks call.
    /// </summary>
    internal static class RecordingStorageMethodNames
    {
        /// <summary>
        /// The constant values are the method ids themselves; changing a value changes the id that
        /// callers must use.
        /// </summary>
        public const string AddStorage = "AddStorage";
        public const string RemoveStorage = "RemoveStorage";
        public const string GetDevicesUsingStorage = "GetDevicesUsingStorage";
        public const string ReadStorageInformation = "ReadStorageInformation";
        public const string SetStorageAsDefault = "SetStorageAsDefault";
        public const string DisableEncryption = "DisableEncryption";
        public const string EnableEncryption = "EnableEncryption";
        public const string MoveRecordingStorage = "MoveRecordingStorage";
        public const string ChangeEncryptionMethod = "ChangeEncryptionMethod";
        public const string ChangePasswordStorageEncryption = "ChangePasswordStorageEncryption";
    }

    /// <summary>
    /// The properties of a recording storage, under the keys the client (030's Storage and its server tasks) reads,
    /// with the display names and translation ids of the storage resources.
    /// </summary>
    internal static class RecordingStoragePropertyDefinition
    {
        internal static class PropertyNames
        {
            /// <summary>
            /// DiskPath and Password reuse RecordingStorageConfigurationApi's constants, so both
            /// classes read and write the same keys.
            /// </summary>
            public const string DiskPath = RecordingStorageConfigurationApi.DiskPath;
            public const string Password = RecordingStorageConfigurationApi.Password;
            /// <summary>
            /// The current password's key is "oldPassword", not the constant's name. Both password
            /// change keys start in lower case, unlike the other keys.
            /// </summary>
            public const string CurrentPassword = "oldPassword";
            public const string NewPassword = "newPassword";
            public const string EncryptionMethod = "EncryptionMethod";
            public const string IsDefault = "IsDefault";
            public const string MaxSize = "MaxSize";
            public const string RetainMinutes = "RetainMinutes";
            public const string Signing = "Signing";
            public const string PropertyRemoveStorage = "PropertyRemoveStorage";
        }

        public static Property DiskPathProperty(string path)
        {
            return GeneralPropertyDefinitions.GetStringProperty(PropertyNames.DiskPath, path, ConfigurationApiResources.PropertyRecordingStorageDiskPath, "PropertyRecordingStorageDiskPath", true);
        }

        public static Property PasswordProperty(string password)
        {
            // All three password properties go through the private overload below and differ only
            // in key and texts.
            return PasswordProperty(PropertyNames.Password, password, ConfigurationApiResources.PropertyStorageEncryptionPassword, "PropertyStorageEncryptionPassword");
        }

        public static Property CurrentPasswordProperty(string password)
        {
            return PasswordProperty(PropertyNames.CurrentPassword, password, ConfigurationApiResources.PropertyStorageEncryptionPasswordOld, "PropertyStorageEncryptionPasswordOld");
        }

        public static Property NewPasswordProperty(string password)
        {
            return PasswordProperty(PropertyNames.NewPassword, password, ConfigurationApiResources.PropertyStorageEncryptionPasswordNew, "PropertyStorageEncryptionPasswordNew");
        }

        public static Property EncryptionMethodProperty(EncryptionMethod encryptionMethod)
        {
            // The property is built as a string from the enum name and then retyped as an enum.
            // Its allowed values are listed from the EncryptionMethod type, so the current value
            // appears among them.
            var property = GeneralPropertyDefinitions.GetStringProperty(PropertyNames.EncryptionMethod, encryptionMethod.ToString(), ConfigurationApiResources.PropertyRecordingStorageEncryption, "PropertyRecordingStorageEncryption", true);
            property.ValueType = ValueTypes.EnumType;
            property.ValueTypeInfos = GeneralPropertyDefinitions.GetEnumValuesFromType(typeof(EncryptionMethod));
            return property;
        }

        public static Property IsDefaultProperty(bool isDefault)
        {
            // IsDefault is the only storage property here that passes false for the final flag.
            // RecordingStorageMethodNames has a separate SetStorageAsDefault method.
            return GeneralPropertyDefinitions.GetTickProperty(PropertyNames.IsDefault, ConfigurationApiResources.PropertyRecordingStorageIsDefault, isDefault.ToString(), "PropertyRecordingStorageIsDefault", false);
        }

        public static Property MaxSizeProperty(long maxSize)
        {
            // MaxSize is a long but goes through the same integer builder as RetainMinutes,
            // written in full invariant digits.
            return GeneralPropertyDefinitions.GetIntProperty(PropertyNames.MaxSize, ConfigurationApiResources.PropertyRecordingStorageMaxSize, maxSize.ToString(CultureInfo.InvariantCulture), "PropertyRecordingStorageMaxSize", true);
        }

        public static Property RetainMinutesProperty(int retainMinutes)
        {
            return GeneralPropertyDefinitions.GetIntProperty(PropertyNames.RetainMinutes, ConfigurationApiResources.PropertyRecordingStorageRetainMinutes, retainMinutes.ToString(CultureInfo.InvariantCulture), "PropertyRecordingStorageRetainMinutes", true);
        }

        public static Property SigningProperty(bool signing)
        {
            // Ticks are passed as "True" or "False" from bool.ToString.
            return GeneralPropertyDefinitions.GetTickProperty(PropertyNames.Signing, ConfigurationApiResources.PropertyRecordingStorageSigning, signing.ToString(), "PropertyRecordingStorageSigning", true);
        }

        private static Property PasswordProperty(string key, string password, string displayName, string translationId)
        {
            var property = GeneralPropertyDefinitions.GetStringProperty(key, password, displayName, translationId, true);
            // Setting UIImportance.Password is the only change to the string property the helper
            // returned.
            property.UIImportance = UIImportance.Password;
            return property;
        }
    }
}
