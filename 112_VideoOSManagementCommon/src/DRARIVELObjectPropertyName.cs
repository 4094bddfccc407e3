#pragma warning disable 1591
namespace VideoOS.Management.Common
{
    /// <summary>
    /// Property keys for DRARIVEL objects. Kind and SubKind classify the object, and PluginId names its
    /// owner.
    /// </summary>
    public static class DRARIVELObjectPropertyName
    {
        /// <summary>
        /// Kind property.
        /// </summary>
        public const string Kind = @"Kind";
        /// <summary>
        /// SubKind property.
        /// </summary>
        public const string SubKind = @"SubKind";
        /// <summary>
        /// ParentGroupId property.
        /// </summary>
        public const string ParentGroupId = @"ParentGroupId";
        /// <summary>
        /// PluginId property.
        /// </summary>
        public const string PluginId = @"PluginId";
        /// <summary>
        /// CustomData property.
        /// </summary>
        public const string CustomData = @"CustomData";
    }
}
#pragma warning restore
