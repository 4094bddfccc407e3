namespace VideoOS.Management.Server.ConfigurationApi.AccessControl
{
    /// <summary>
    /// The access control item types and methods, under the names that the client and 257's ItemTypes use.
    /// </summary>
    public static class ItemTypesConstants
    {
        public const string AccessControlUnit = VideoOS.ConfigurationAPI.ItemTypes.AccessControlUnit;
        public const string AccessControlGroup = VideoOS.ConfigurationAPI.ItemTypes.AccessControlGroup;
        public const string AccessControlRuleGroup = Constants.AccessControlRuleGroupItemType;
        public const string InvokeInfo = VideoOS.ConfigurationAPI.ItemTypes.InvokeInfo;
        public const string AddAccessControlGroupMember = "AddAccessControlGroupMember";
        public const string RemoveAccessControlGroupMember = "RemoveAccessControlGroupMember";
        public const string GetInternalUnitPath = "GetInternalUnitPath";
        public const string AddAccessControlGroup = "AddAccessControlGroup";
        public const string RemoveAccessControlGroup = "RemoveAccessControlGroup";
        public const string ChangeSecurityPermissions = MethodTypesHelper.ChangeSecurityPermissions;
    }

    /// <summary>
    /// The property keys of the access control items and methods.
    /// </summary>
    public static class PropertyNamesAccessControl
    {
        public const string ItemSelection = "ItemSelection";
        public const string Result = "Result";
        public const string RuleGroup = Constants.PropertyNameRuleGroup;
        public const string ExternalId = Constants.PropertyNameExternalId;
        public const string InternalUnitPath = Constants.PropertyNameInternalUnitPath;
    }
}
