namespace VideoOS.ConfigurationAPI
{
    /// <summary>
    /// The values of ConfigurationItem.ItemCategory.
    /// </summary>
    public static class ItemCategories
    {
        public const string Group = "Group";
        public const string Item = "Item";
        public const string ChildItem = "ChildItem";
    }

    /// <summary>
    /// The values of Property.UIImportance: how a client shows the property.
    /// </summary>
    public static class UIImportance
    {
        public const int Default = 0;
        public const int Hidden = 1;
        public const int Summary = 2;
        public const int Disabled = 3;
        public const int Password = 4;
    }
}
