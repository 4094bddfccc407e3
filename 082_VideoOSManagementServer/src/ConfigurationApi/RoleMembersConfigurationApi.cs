/*
 * Turns a role member's Identity into a User configuration item with five string properties, all
 * built with the final flag false.
 */
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// A role member (a Windows or basic user or group) as a User item: its SID is its id, with its
    /// account and display names, domain and identity type (read-only).
    /// </summary>
    internal static class RoleMembersConfigurationApi
    {
        internal static ConfigurationItem ConvertToIdentityConfigurationItem(Identity identity)
        {
            return new ConfigurationItem
            {
                ItemType = "User",
                ItemCategory = ItemCategories.Item,
                DisplayName = string.IsNullOrEmpty(identity.DisplayName) ? identity.AccountName : identity.DisplayName,
                Path = ConfigurationItemPath.CreateItemPath("User", identity.Sid).Text,
                Properties = new[]
                {
                    GeneralPropertyDefinitions.GetStringProperty("Sid", identity.Sid, "Sid", "Sid", false),
                    GeneralPropertyDefinitions.GetStringProperty("AccountName", identity.AccountName, ConfigurationApiResources.PropertyRoleMemberAccountName, nameof(ConfigurationApiResources.PropertyRoleMemberAccountName), false),
                    GeneralPropertyDefinitions.GetStringProperty("DisplayName", identity.DisplayName, ConfigurationApiResources.PropertyRoleMemberDisplayName, nameof(ConfigurationApiResources.PropertyRoleMemberDisplayName), false),
                    GeneralPropertyDefinitions.GetStringProperty("Domain", identity.Domain, ConfigurationApiResources.PropertyRoleMemberDomain, nameof(ConfigurationApiResources.PropertyRoleMemberDomain), false),
                    GeneralPropertyDefinitions.GetStringProperty("IdentityType", identity.Type.ToString(), ConfigurationApiResources.PropertyRoleMemberIdentityType, nameof(ConfigurationApiResources.PropertyRoleMemberIdentityType), false)
                }
            };
        }
    }
}
