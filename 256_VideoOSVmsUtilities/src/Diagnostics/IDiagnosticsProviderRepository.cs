namespace VideoOS.Vms.Utilities.Diagnostics
{
    /// <summary>
    /// Used for registering diagnostics providers.
    /// </summary>
    public interface IDiagnosticsProviderRepository
    {
        /// <summary>
        /// Registers the specified name.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="provider">The provider.</param>
        void Register(string name, IDiagnosticsProvider provider);

        /// <summary>
        /// Unregisters the specified name.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns><c>true</c> if there was a provider registered with the given name which was successfully unregistered,<c>false</c> otherwise.</returns>
        bool Unregister(string name);

        /// <summary>
        /// Queries the provider.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>Provider, or null if no such name is registered.</returns>
        IDiagnosticsProvider QueryProvider(string name);
    }
}
