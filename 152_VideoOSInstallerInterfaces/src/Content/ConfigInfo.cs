namespace VideoOS.Installer.Interfaces.Content
{
    /// <summary>
    /// Indication what values might be changed for future collect parameters
    /// </summary>
    public enum ConfigurationPurpose
    {
        /// <summary>
        /// Zero is the default value of an unset field, so None means no change is planned.
        /// </summary>
        None = 0,
        ChangeHostName = 1,
        AutoConfigure = 2,
        Manual = 3
    }

    public enum SystemFeature
    {
        /// <summary>
        /// None is zero and so is the default for an unset field.
        /// </summary>
        None = 0,
        IsManagementServer = 1,
        Logging = 2,
        Mobile = 3
    }
}
