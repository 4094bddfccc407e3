namespace VideoOS.Common.EnvironmentServices
{
    /// <summary>
    /// Registry root keys behind an interface, so tests can fake the registry.
    /// </summary>
    public interface IRegistryService
    {
        IRegistryKey LocalMachine { get; }
    }
}
