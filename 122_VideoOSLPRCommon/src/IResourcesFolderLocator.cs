namespace VideoOS.LPR.Common
{
    /// <summary>
    /// Defines the <see cref="IResourcesFolderLocator" />
    /// </summary>
    public interface IResourcesFolderLocator
    {
        #region Properties

        /// <summary>
        /// Gets the ResourceFilePath
        /// </summary>
        string ResourceFilePath { get; }
        #endregion
    }
}
