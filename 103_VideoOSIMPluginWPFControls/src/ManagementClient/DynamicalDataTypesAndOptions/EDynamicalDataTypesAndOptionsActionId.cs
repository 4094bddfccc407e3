namespace VideoOS.IM.Plugin.WPFControls.ManagementClient.DynamicalDataTypesAndOptions
{
    /// <summary>
    /// Actions raised from the list view of dynamic data types and options.
    /// </summary>
    public enum EManageDynamicalDataTypesAndOptionsActionId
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
        CloseWindow
    }

    /// <summary>
    /// Closing actions of the details view; Cancel is 0 and is therefore the default value.
    /// </summary>
    public enum EDetailsDynamicalDataTypesAndOptionsActionId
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
