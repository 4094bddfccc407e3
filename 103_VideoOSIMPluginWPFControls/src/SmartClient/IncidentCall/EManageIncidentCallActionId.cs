namespace VideoOS.IM.Plugin.WPFControls.SmartClient.IncidentCall
{
    /// <summary>
    /// Actions raised from the incident call list; SingleSelect returns one item and closes the
    /// view.
    /// </summary>
    public enum EManageIncidentCallActionId
    {
        /// <summary>
        /// Create new configuration
        /// </summary>
        CreateNew,
        /// <summary>
        /// Edit configuration
        /// </summary>
        Edit,
        /// <summary>
        /// Delete configuration
        /// </summary>
        Delete,
        /// <summary>
        /// Close edit window
        /// </summary>
        CloseWindow,
        /// <summary>
        /// Only select one and close view. Used by the include in incident
        /// </summary>
        SingleSelect
    }

    /// <summary>
    /// Closing actions of the call details view; Cancel is 0 and is therefore the default value.
    /// </summary>
    public enum EDetailsIncidentCallActionId
    {
        /// <summary>
        /// Cancel
        /// </summary>
        Cancel,
        /// <summary>
        /// OK configuration
        /// </summary>
        OK
    }
}
