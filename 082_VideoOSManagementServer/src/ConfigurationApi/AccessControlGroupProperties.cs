/*
 * Builds the configuration API Property descriptors for access-control groups: settable string
 * properties for the group name and description, a "Tick" property for removing members, and an
 * "Enum" property whose choices are the supplied member items. Each method returns a new Property
 * on every call, so callers can change the result freely. The public key constants are the names
 * under which these values are stored and later looked up.
 */
namespace VideoOS.Management.Server.ConfigurationApi
{
    internal class AccessControlGroupProperties
    {
        /// <summary>
        /// These keys are the property names given to the Property constructors below, so code
        /// reading the values back must use the same strings.
        /// </summary>
        public const string GroupNameKey = "GroupName";
        public const string GroupDescriptionKey = "GroupDescription";

        internal const string RemoveMembers = "RemoveMembers";

        internal static VideoOS.ConfigurationAPI.Property GetSelectGroupName()
        {
            // Starts with an empty value and is settable with no server-side validation. Its
            // SortKey is 1, the same as the description's, so the sort key does not decide the
            // order between the two.
            return new VideoOS.ConfigurationAPI.Property(GroupNameKey, "")
            {
                ValueType = "String",
                IsSettable = true,
                DisplayName = Properties.ConfigurationApiResources.PropertyGroupName,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyGroupName",
                UIImportance = ConfigurationAPI.UIImportance.Default,
                SortKey = 1
            };
        }

        internal static VideoOS.ConfigurationAPI.Property GetSelectGroupDescription()
        {
            return new VideoOS.ConfigurationAPI.Property(GroupDescriptionKey, "")
            {
                ValueType = "String",
                IsSettable = true,
                DisplayName = Properties.ConfigurationApiResources.PropertyGroupDescription,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyGroupDescription",
                UIImportance = ConfigurationAPI.UIImportance.Default,
                SortKey = 1
            };
        }

        public static VideoOS.ConfigurationAPI.Property RemoveMembersProperty(bool removeMembers)
        {
            // The value is bool.ToString, so RemoveMembersProperty(true) stores "True" and
            // RemoveMembersProperty(false) stores "False".
            return new VideoOS.ConfigurationAPI.Property(RemoveMembers, removeMembers.ToString())
            {
                ValueType = "Tick",
                IsSettable = true,
                DisplayName = Properties.ConfigurationApiResources.PropertyAccessControlGroupRemoveMembers,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyAccessControlGroupRemoveMembers"
            };
        }

        /// <summary>
        /// Produces an "ItemSelection" Enum property with one choice per member, in array order. An
        /// empty array gives a property with no choices. A null array throws when the foreach
        /// starts.
        /// </summary>
        internal static VideoOS.ConfigurationAPI.Property GetMembersAsEnumsProperty(VideoOS.ConfigurationAPI.ConfigurationItem[] members)
        {
            VideoOS.ConfigurationAPI.Property selectUnitsProperty = new ConfigurationAPI.Property("ItemSelection", "")
            {
                ValueType = "Enum",
                IsSettable = true,
                DisplayName = Properties.ConfigurationApiResources.PropertySelectAccessControlToRemove,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "",
                UIImportance = VideoOS.ConfigurationAPI.UIImportance.Default,
                SortKey = 1
            };

            var list = new System.Collections.Generic.List<VideoOS.ConfigurationAPI.ValueTypeInfo>();

            foreach (var member in members)
            {
                // Each choice shows the member's DisplayName and carries its Path as the value.
                // For example, a member whose DisplayName is "Door A" becomes a choice named "Door
                // A" whose selected value is that member's path.
                list.Add(new VideoOS.ConfigurationAPI.ValueTypeInfo {Name = member.DisplayName, TranslationId = "", Value = member.Path});
            }

            selectUnitsProperty.ValueTypeInfos = list.ToArray();
            return selectUnitsProperty;
        }
    }
}
