namespace VideoOS.Administration.Controls
{
    /// <summary>
    /// Specifies tabs for the site properties
    /// </summary>
    public enum SitePropertyTab
    {
        /// <summary>The general tab</summary>
        General = 0,
        /// <summary>The master site tab</summary>
        MasterSite = 1
    }
}
