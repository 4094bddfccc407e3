namespace VideoOS.Installer.UI.ErrorHandling
{
    /// <summary>
    /// An enumeration of the types of errors that may occur in the installer.
    /// </summary>
    public enum ErrorType
    {
        /// <summary>The default type of error.</summary>
        General,

        /// <summary>An error caused by a missing prerequisite software package.</summary>
        MissingPrerequisites
    }
}
