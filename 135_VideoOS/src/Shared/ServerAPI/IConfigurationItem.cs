namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// A configuration item read from and written to one server through its server configuration.
    /// </summary>
    public interface IConfigurationItem
    {
        IServerConfiguration ServerConfig { get; }
    }
}
