namespace VideoOS.Platform.License
{
    /// <summary>
    /// Element names used in license data.
    /// </summary>
    public static class LicenseElementNames
    {
        /// <summary>Plugin element.</summary>
        public const string Plugin = "plugin";
        /// <summary>Plugin id element.</summary>
        public const string PluginId = "pluginid";
        /// <summary>License type element.</summary>
        public const string LicenseType = "licensetype";
        /// <summary>Name element.</summary>
        public const string Name = "name";
        /// <summary>Count element.</summary>
        public const string Count = "count";
        /// <summary>Expire element.</summary>
        public const string Expire = "expire";
        /// <summary>Custom data element.</summary>
        public const string CustomData = "customdata";
        /// <summary>Software license code element.</summary>
        public const string SLC = "slc";
        /// <summary>Activated element.</summary>
        public const string Activated = "activated";
        /// <summary>Total activated element.</summary>
        public const string TotalActivated = "totalactivated";
        /// <summary>Items element.</summary>
        public const string Items = "items";
        /// <summary>Id element.</summary>
        public const string Id = "id";
        /// <summary>Item trial element.</summary>
        public const string ItemTrial = "itemTrial";
        /// <summary>Item trial end element.</summary>
        public const string ItemTrialEnd = "itemTrialEnd";
        /// <summary>Saved by admin element.</summary>
        public const string SavedByAdmin = "savedbyadmin";
        /// <summary>Puac element.</summary>
        public const string PuAc = "puac";
    }
}
