using System.Collections.Generic;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Class for holding the permission groups for a certain VMO object type.
    /// </summary>
    internal class VmoPermissionSettings
    {
        public VmoPermissionSettings()
        {
            // Keys are group names; the dictionary uses default ordinal comparison, so lookups are
            // case-sensitive.
            SettingsGroups = new Dictionary<string, VmoPermissionSettingGroup>();
        }

        public Dictionary<string, VmoPermissionSettingGroup> SettingsGroups { get; private set; }
    }

    /// <summary>
    /// Class for holding the information on a permission group.
    /// </summary>
    internal class VmoPermissionSettingGroup
    {
        public VmoPermissionSettingGroup()
        {
            // Starts empty so PermissionNames is never null for a group built without names.
            PermissionNames = new List<string>();
        }
        /// <summary>
        /// Constructor for VMO permission setting.
        /// </summary>
        /// <param name="permissionNames">A list of permission names.</param>
        public VmoPermissionSettingGroup(IEnumerable<string> permissionNames)
        {
            // Copies the given names so later changes to the source do not affect the group; a
            // null argument throws.
            PermissionNames = new List<string>(permissionNames);
        }

        /// <summary>
        /// Name of permission group.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Permissions in the permission group.
        /// </summary>
        public List<string> PermissionNames { get; private set; }
    }
}
