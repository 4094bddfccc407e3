namespace VideoOS.Platform.SDK.Interface
{
    /// <summary>
    /// Type of the status with which the attempt to modify view group data is ended
    /// </summary>
    public enum SetViewGroupDataResultType
    {
        /// <summary>
        /// An error occured when the status was being modified
        /// </summary>
        UnspecifiedError = 0,
        /// <summary>
        /// No error occured when the status was being modified
        /// </summary>
        Success = 1,
        /// <summary>
        /// The data for the view group is read only
        /// </summary>
        ReadOnlyError = 2,
        /// <summary>
        /// The id for contents that matches the id in the request was modifed prior to the attempt to save
        /// </summary>
        ModifiedError = 3
    }
}
