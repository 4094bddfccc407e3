namespace VideoOS.IM.Common.GlobalDefinitions.GeneralForms
{
    /// <summary>
    /// The List Dialog Mode
    /// </summary>
    public enum EListDialogPurpose
    {
        /// <summary>Manage Mode</summary>
        Manage,
        /// <summary>Single-Select Mode</summary>
        SingleSelect,
        /// <summary>Multi-Select Mode</summary>
        MultiSelect,
    }
}
