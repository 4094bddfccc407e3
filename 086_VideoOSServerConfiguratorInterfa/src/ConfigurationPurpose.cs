namespace VideoOS.ServerConfigurator.Interfaces
{
    /// <summary>
    /// None is the zero default.
    /// </summary>
    public enum ConfigurationPurpose
    {
        None,
        ChangeHostName,
        // Another name of ChangeHostName: the elements that search for the old host name and
        // replace it.
        Search = ChangeHostName,
        AutoConfigure,
        Manual
    }
}
