namespace VideoOS.IM.Plugin.WPFControls.SmartClient.IncidentComment
{
    /// <summary>
    /// Actions raised from the incident comment list; SingleSelect returns one item and closes the
    /// view.
    /// </summary>
    public enum EManageIncidentCommentActionId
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
    /// Closing actions of the comment details view; Cancel is 0 and is therefore the default value.
    /// </summary>
    public enum EDetailsIncidentCommentActionId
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
