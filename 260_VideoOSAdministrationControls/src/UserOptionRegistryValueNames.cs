namespace VideoOS.Administration.Controls
{
    /// <summary>
    /// UserOption value names that are used by Administration
    /// </summary>
    public static class UserOptionRegistryValueNames
    {
        /// <summary>
        /// Shows 'Enabling edge information' tooltip text each time 'pull' edge info is started
        /// </summary>
        public const string ShowEnableEdgeInfoMessage = "ShowEnableEdgeInfoMessage";
    }
}
