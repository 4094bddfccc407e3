namespace VideoOS.Utilities.OemResource
{
    /// <summary>
    /// Represents resources folder locator.
    /// </summary>
    public interface IResourcesFolderLocator
    {
        /// <summary>
        /// Gets current resources file path.
        /// </summary>
        string ResourceFilePath { get; }
    }
}
