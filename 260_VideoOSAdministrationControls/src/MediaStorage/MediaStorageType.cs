namespace VideoOS.Administration.Controls.MediaStorage
{
    /// <summary>
    /// Defines the different media stroage types.
    /// </summary>
    public enum MediaStorageType
    {
        /// <summary>
        /// Recording storage
        /// </summary>
        RecorderStorage = 0,
        /// <summary>
        /// Archive
        /// </summary>
        Archive = 1
    }
}
