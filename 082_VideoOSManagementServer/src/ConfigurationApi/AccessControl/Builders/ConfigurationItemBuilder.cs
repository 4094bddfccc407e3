/*
 * Turns an access control object into a ConfigurationItem for the configuration API. Both
 * BuildAccessControlItem overloads null-check their inputs and then call
 * BuildAccessControlItemProperties. That method gathers the id, name and rule group properties.
 * CreateRuleGroupProperty builds the rule group property from the path that GetRuleGroupPath
 * derives. The two overloads differ only in where the display name comes from: a server group's
 * name or a string from the caller. GetRuleGroupPath is internal, so other code in the assembly
 * can build the same rule group path.
 */
using System;
using System.Globalization;
using System.Linq;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Server.Properties;
using VideoOS.Utilities.Validation;

namespace VideoOS.Management.Server.ConfigurationApi.AccessControl.Builders
{
    internal class ConfigurationItemBuilder : IConfigurationItemBuilder
    {
        public ConfigurationItemBuilder()
        {
        }

        /// <summary>
        /// The display name and the name property both come from serverGroup.Name, while the id and
        /// rule group still come from drarivelObject. methodIds is passed through as given.
        /// </summary>
        public ConfigurationItem BuildAccessControlItem(ConfigurationItemPath path, ConfigurationItemPath parentPath, DRARIVELServerGroup serverGroup, DRARIVELObject drarivelObject, string[] methodIds)
        {
            path.NullCheck("path", nameof(BuildAccessControlItem));
            parentPath.NullCheck("parentPath", nameof(BuildAccessControlItem));
            drarivelObject.NullCheck("drarivelObject", nameof(BuildAccessControlItem));
            serverGroup.NullCheck("serverGroup", nameof(BuildAccessControlItem));
            Property[] properties = BuildAccessControlItemProperties(serverGroup.Name, drarivelObject);

            ConfigurationItem item = new ConfigurationItem
            {
                ItemType = path.ItemType,
                UIHint = "DirectionHorizontal",
                ItemCategory = ItemCategories.Item,
                DisplayName = serverGroup.Name,
                ParentPath = parentPath.Text,
                Path = path.Text,
                Properties = properties,
                MethodIds = methodIds,
            };

            return item;
        }

        /// <summary>
        /// Builds the same item as the server-group overload, but named by itemName, which must be
        /// non-null.
        /// </summary>
        public ConfigurationItem BuildAccessControlItem(ConfigurationItemPath path, ConfigurationItemPath parentPath, string itemName, DRARIVELObject drarivelObject, string[] methodIds)
        {
            path.NullCheck("path", nameof(BuildAccessControlItem));
            parentPath.NullCheck("parentPath", nameof(BuildAccessControlItem));
            drarivelObject.NullCheck("drarivelObject", nameof(BuildAccessControlItem));
            itemName.NullCheck("itemName", nameof(BuildAccessControlItem));

            Property[] properties = BuildAccessControlItemProperties(itemName, drarivelObject);

            ConfigurationItem item = new ConfigurationItem
            {
                ItemType = path.ItemType,
                UIHint = "DirectionHorizontal",
                ItemCategory = ItemCategories.Item,
                DisplayName = itemName,
                ParentPath = parentPath.Text,
                Path = path.Text,
                Properties = properties,
                MethodIds = methodIds,
            };

            return item;
        }

        /// <summary>
        /// The properties come in a fixed order: the id property built from drarivelObject.Id, then
        /// the name, then the rule group path.
        /// </summary>
        private static Property[] BuildAccessControlItemProperties(string itemName, DRARIVELObject drarivelObject)
        {
            return new[]
            {
                GeneralPropertyDefinitions.GetIdPropertyGuid(drarivelObject.Id),
                GeneralPropertyDefinitions.GetNameProperty(itemName, false),
                CreateRuleGroupProperty(drarivelObject),
            };
        }

        internal static string GetRuleGroupPath(DRARIVELObject drariVelObject)
        {
            // Only the first ';'-separated relation id is used, trimmed. Split always returns at
            // least one element, so FirstOrDefault yields a string here, but RelationIds itself
            // must be non-null. Example: " 7a; 9b" gives "7a", and an empty RelationIds gives an
            // empty id.
            var ruleGroup = drariVelObject.RelationIds.Split(';').FirstOrDefault().Trim();
            // Formats the path as type[id]: relation "7a" gives the rule group item type followed
            // by "[7a]". The invariant culture keeps the text the same on every server locale.
            return string.Format(CultureInfo.InvariantCulture, "{0}[{1}]", ItemTypesConstants.AccessControlRuleGroup, ruleGroup);
        }

        private static Property CreateRuleGroupProperty(DRARIVELObject drarivelObject)
        {
            string ruleGroup = GetRuleGroupPath(drarivelObject);

            Property ruleGroupProperty = GeneralPropertyDefinitions.GetStringProperty(PropertyNamesAccessControl.RuleGroup, ruleGroup, ConfigurationApiResources.PropertyAccessControlRuleGroup, NameKeys.PropertyAccessControlRuleGroup, false);
            // Marking the value type as Path, with the rule group type as its PathItemType info,
            // declares the string to be a reference to a rule group item rather than free text.
            ruleGroupProperty.ValueType = "Path";
            ruleGroupProperty.ValueTypeInfos = new[]
            {
                new ValueTypeInfo
                {
                    Name = VideoOS.ConfigurationAPI.ValueTypeInfoNames.PathItemType,
                    Value = ItemTypesConstants.AccessControlRuleGroup,
                }
            };

            return ruleGroupProperty;
        }
    }
}
