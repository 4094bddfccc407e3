namespace VideoOS.Common.Integration
{
    /// <summary>
    /// A device with access to an IServiceDiscoveryEngine object.
    /// </summary>
    public interface IDiscoveryEngine
    {
        /// <summary>
        /// An IServiceDiscoveryEngine object.
        /// </summary>
        IServiceDiscoveryEngine DiscoveryEngine { get; }
    }
}
