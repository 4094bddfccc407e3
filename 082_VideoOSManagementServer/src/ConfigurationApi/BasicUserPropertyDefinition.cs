/*
 * Builds the Property objects that describe a basic user's extra fields in configuration items.
 * Each factory fixes the field's key, value type, whether it is settable, and its display and
 * translation resources around the supplied value. The keys "CanChangePassword",
 * "ForcePasswordChange", "Status" and "Password" are the ones BasicUserConfigurationApi reads back
 * with TryGetPropertyValue, so renaming one breaks those reads. The boolean fields of type "Tick"
 * convert their value in two ways: the password flags use bool.ToString, while IsExternal, like
 * the status and lockout values, goes through PropertyTypesHelper.GetValue.
 */
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server.ConfigurationApi
{
    internal static class BasicUserPropertyDefinition
    {
        /// <summary>
        /// The security identifier is read-only and marked Hidden, so it is carried in the item
        /// without being shown by default.
        /// </summary>
        public static Property SidProperty(string sid)
        {
            return new Property("Sid", sid)
            {
                ValueType = "String",
                IsSettable = false,
                DisplayName = ConfigurationApiResources.PropertyBasicUserSid,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyBasicUserSid",
                UIImportance = UIImportance.Hidden,
                SortKey = 100
            };
        }

        /// <summary>
        /// bool.ToString writes "True" or "False" as the property value.
        /// </summary>
        public static Property CanChangePasswordProperty(bool canChangePassword)
        {
            return new Property("CanChangePassword", canChangePassword.ToString())
            {
                ValueType = "Tick",
                IsSettable = true,
                DisplayName = ConfigurationApiResources.PropertyBasicUserCanChangePassword,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyBasicUserCanChangePassword",
                ToolTipTranslationId = "PropertyBasicUserCanChangePasswordTooltip",
                UIImportance = UIImportance.Default,
                SortKey = 100
            };
        }

        /// <summary>
        /// isSettable defaults to true; the callers in BasicUserConfigurationApi leave it at that
        /// default.
        /// </summary>
        public static Property ForcePasswordChangeProperty(bool forceChangePassword, bool isSettable = true)
        {
            return new Property("ForcePasswordChange", forceChangePassword.ToString())
            {
                ValueType = "Tick",
                IsSettable = isSettable,
                DisplayName = ConfigurationApiResources.PropertyBasicUserForcePasswordChange,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyBasicUserForcePasswordChange",
                UIImportance = UIImportance.Default,
                SortKey = 100
            };
        }

        /// <summary>
        /// The value goes through PropertyTypesHelper.GetValue. The choices offered are Enabled,
        /// LockedOutByAdmin and LockedOutBySystem, each with the enum member name as both display
        /// name and value.
        /// </summary>
        public static Property Status(BasicUserStatus basicUserStatus)
        {
            return new Property("Status", PropertyTypesHelper.GetValue(basicUserStatus))
            {
                ValueType = "Enum",
                IsSettable = true,
                DisplayName = ConfigurationApiResources.PropertyBasicUserStatus,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyBasicUserStatus",
                UIImportance = UIImportance.Default,
                SortKey = 100,
                ValueTypeInfos = new[]
                {
                    new ValueTypeInfo(){Name = BasicUserStatus.Enabled.ToString(), Value = BasicUserStatus.Enabled.ToString()},
                    new ValueTypeInfo(){Name = BasicUserStatus.LockedOutByAdmin.ToString(), Value = BasicUserStatus.LockedOutByAdmin.ToString()},
                    new ValueTypeInfo(){Name = BasicUserStatus.LockedOutBySystem.ToString(), Value = BasicUserStatus.LockedOutBySystem.ToString()}
                }
            };
        }

        /// <summary>
        /// Accepts null, which the add form passes, and is read-only, so a lockout end cannot be
        /// set through this property.
        /// </summary>
        public static Property LockoutEnd(System.DateTime? basicUserLockoutEnd)
        {
            return new Property("LockoutEnd", PropertyTypesHelper.GetValue(basicUserLockoutEnd))
            {
                ValueType = "DateTime",
                IsSettable = false,
                DisplayName = ConfigurationApiResources.PropertyBasicUserLockoutEnd,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyBasicUserLockoutEnd",
                UIImportance = UIImportance.Default,
                SortKey = 100
            };
        }

        /// <summary>
        /// UIImportance.Password marks the field as a password input; the add form and the
        /// change-password form both create it with an empty value.
        /// </summary>
        public static Property PasswordProperty(string password)
        {
            return new Property("Password", password)
            {
                ValueType = "String",
                IsSettable = true,
                DisplayName = ConfigurationApiResources.PropertyBasicUserPassword,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyBasicUserPassword",
                UIImportance = UIImportance.Password,
                SortKey = 100
            };
        }

        /// <summary>
        /// Read-only, so SetItem and AddBasicUser never read it back.
        /// </summary>
        public static Property IsExternal(bool isExternal)
        {
            return new Property("IsExternal", PropertyTypesHelper.GetValue(isExternal))
            {
                ValueType = "Tick",
                IsSettable = false,
                DisplayName = ConfigurationApiResources.PropertyIsExternal,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyIsExternal",
                UIImportance = UIImportance.Default,
                SortKey = 100
            };
        }
    }
}
