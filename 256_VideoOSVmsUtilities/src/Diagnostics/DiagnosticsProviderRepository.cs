using System;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Vms.Utilities.Diagnostics
{
    /// <summary>
    /// Default implementation of <see cref="IDiagnosticsProviderRepository"/>.
    /// </summary>
    public class DiagnosticsProviderRepository : IDiagnosticsProviderRepository
    {
        /// <summary>
        /// Name of the interop transfer buffer pool diagnostics provider.
        /// </summary>
        public const string InteropTransferBufferPool = "InteropTransferBufferPool";

        /// <summary>
        /// Lazy&lt;T&gt; defaults to thread-safe initialisation, so the repository is built only
        /// once.
        /// </summary>
        private static readonly Lazy<DiagnosticsProviderRepository> instance =
            new Lazy<DiagnosticsProviderRepository>(() => new DiagnosticsProviderRepository());

        /// <summary>
        /// Gets a singleton instance of the <see cref="DiagnosticsProviderRepository"/>.
        /// </summary>
        public static IDiagnosticsProviderRepository Instance
        {
            get
            {
                return instance.Value;
            }
        }

        /// <summary>
        /// Every access is guarded by locking on this dictionary itself; keys compare ordinally and
        /// are case-sensitive.
        /// </summary>
        private Dictionary<string, IDiagnosticsProvider> dictionary = new Dictionary<string, IDiagnosticsProvider>();

        /// <summary>
        /// Registers a diagnostics provider. The name of the provider will be the name under which it will be queried
        /// from the repository. Throws an ArgumentException if the name has already been registered.
        /// </summary>
        /// <param name="name">Name of the diagnostics provider.</param>
        /// <param name="provider">Diagnostics provider instance.</param>
        public void Register(string name, IDiagnosticsProvider provider)
        {
            if (name == null)
                throw new ArgumentNullException("name");
            if (provider == null)
                throw new ArgumentNullException("provider");

            lock (dictionary)
            {
                // Duplicate names are rejected rather than overwritten; use Unregister first to
                // replace a provider.
                if (dictionary.ContainsKey(name))
                    throw new ArgumentException("Provider with the given name is already registered.", "name");

                dictionary[name] = provider;
            }
        }

        /// <summary>
        /// Unregsiters the diagnostics provider registered under given name. Returns false if provider with the name
        /// wasn't found.
        /// </summary>
        /// <param name="name">Name of the diagnostics provider.</param>
        public bool Unregister(string name)
        {
            if (name == null)
                throw new ArgumentNullException("name");

            lock (dictionary)
            {
                // Returns false when the name is absent; that is not an error.
                return dictionary.Remove(name);
            }
        }

        /// <summary>
        /// Queries the repository for a diagnostics provider with given name. Returns null if it wasn't found.
        /// </summary>
        /// <param name="name">Name of the diagnostics provider.</param>
        public IDiagnosticsProvider QueryProvider(string name)
        {
            if (name == null)
                throw new ArgumentNullException("name");

            lock (dictionary)
            {
                IDiagnosticsProvider ret;
                return dictionary.TryGetValue(name, out ret) ? ret : null;
            }
        }

        /// <summary>
        /// Enumerates names of all registered diagnostics providers.
        /// </summary>
        public IEnumerable<string> QueryProviderNames()
        {
            lock (dictionary)
            {
                // Returns a copy, so callers can enumerate while other threads register or
                // unregister providers.
                return dictionary.Keys.ToList();
            }
        }
    }
}
