namespace VideoOS.Platform.SDK
{
    /// <summary>
    /// Environment properties as the environment service sees them: the configuration change query
    /// that the properties' refresh settings drive.
    /// </summary>
    internal interface IEnvironmentProperties
    {
        VideoOS.Platform.SDK.Config.IQueryConfigurationChanges QueryConfigurationChanges { get; }
    }
}
