namespace VideoOS.Vms.Utilities.Oem
{
    /// <summary>
    /// Interface that enables locating the application folder, assuming the folder is holding the specified resource file.
    /// </summary>
    public interface IApplicationFolderLocater
    {
        /// <summary>
        /// Returns the application folder
        /// </summary>
        /// <param name="resourceFileName">The file that must exist in the same folder as the application, e.g. "CommonResources.resources.dll".</param>
        /// <returns>The application folder, or null if the file is not present</returns>
        string GetApplicationFolder(string resourceFileName);
    }
}
