namespace VideoOS.ServerConfigurator.Interfaces
{
    /// <summary>
    /// None is the zero default.
    /// </summary>
    public enum ConfigurationPurpose
    {
        None,
        ChangeHostName
    }
}
