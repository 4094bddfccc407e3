namespace VideoOS.Platform.SDK.Interface
{
    /// <summary>
    /// Describes the version information of a Client
    /// </summary>
    public interface ISmartClientVersion
    {
        /// <summary>
        /// Version number Major 
        /// </summary>
        int Major { get; set; }
        /// <summary>
        /// Version number Minor 
        /// </summary>
        int Minor { get; set; }
        /// <summary>
        /// Version number in String format. Typically revision number. 
        /// </summary>
        string Revision { get; set; }
        /// <summary>
        /// Version number. Applied for betas to uniquely indentify a version. 
        /// </summary>
        int Beta { get; set; }
        /// <summary>
        /// Flag indicating if connecting client must upgrade or not.
        /// </summary>
        bool ForceUpgrade { get; set; }
        /// <summary>
        /// String containing version information suitable for displaying.
        /// </summary>
        string DisplayName { get; set; }
        /// <summary>
        /// String containing upgrade information such as url to end user
        /// </summary>
        IUpgradeInfo UpgradeInfo { get; set; }
    }
}
