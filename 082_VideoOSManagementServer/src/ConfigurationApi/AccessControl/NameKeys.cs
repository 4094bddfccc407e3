using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server.ConfigurationApi.AccessControl
{
    /// <summary>
    /// The translation ids of the access control properties and methods: their resource names.
    /// </summary>
    internal static class NameKeys
    {
        public const string PropertyAccessControlRuleGroup = nameof(ConfigurationApiResources.PropertyAccessControlRuleGroup);
        public const string PropertyAccessControlExternalId = nameof(ConfigurationApiResources.PropertyAccessControlExternalId);
        public const string PropertyAccessControlInternalUnitPath = nameof(ConfigurationApiResources.PropertyAccessControlInternalUnitPath);
        public const string MethodRemoveAccessControlGroupMember = nameof(ConfigurationApiResources.MethodRemoveAccessControlGroupMember);
    }
}
