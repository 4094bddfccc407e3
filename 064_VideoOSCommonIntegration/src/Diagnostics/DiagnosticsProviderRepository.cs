using System;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Common.Integration.Diagnostics
{
    /// <summary>
    /// Singleton implementation of <see cref="IDiagnosticsProviderRepository"/> interface that permits well-known providers to be registered and queried.
    /// </summary>
    public class DiagnosticsProviderRepository : IDiagnosticsProviderRepository
    {
        /// <summary>
        /// Every access locks this dictionary. Keys use the default ordinal, case-sensitive
        /// comparer.
        /// </summary>
        private Dictionary<string, IDiagnosticsProvider> dictionary = new Dictionary<string, IDiagnosticsProvider>();

        /// <summary>
        /// The name for the interop transfer buffer pool
        /// </summary>
        public const string InteropTransferBufferPool = "InteropTransferBufferPool";

        /// <summary>
        /// Gets the singleton instance.
        /// </summary>
        /// <value>
        /// The instance.
        /// </value>
        public static IDiagnosticsProviderRepository Instance
        {
            get { return instance.Value; }
        }

        /// <summary>
        /// Registers a diagnostics provider.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="provider">The provider.</param>
        /// <exception cref="System.ArgumentNullException">
        /// name
        /// or
        /// provider</exception>
        /// <exception cref="System.ArgumentException">Provider with the given name is already registered.;name</exception>
        public void Register(string name, IDiagnosticsProvider provider)
        {
            // Arguments are checked before the lock is taken.
            if (name == null)
                throw new ArgumentNullException("name");

            if (provider == null)
                throw new ArgumentNullException("provider");

            lock (dictionary)
            {
                // A second registration under the same name throws instead of replacing. Call
                // Unregister first to swap providers.
                if (dictionary.ContainsKey(name))
                    throw new ArgumentException("Provider with the given name is already registered.", "name");

                dictionary[name] = provider;
            }
        }

        /// <summary>
        /// Unregisters the specificed diagnostics provider by name.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns><c>true</c> if removed; otherwise <c>false</c>.</returns>
        /// <exception cref="System.ArgumentNullException">name</exception>
        public bool Unregister(string name)
        {
            if (name == null)
                throw new ArgumentNullException("name");

            lock (dictionary)
            {
                return dictionary.Remove(name);
            }
        }

        /// <summary>
        /// Queries a diagnostics provider by name.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns><see cref="IDiagnosticsProvider"/> or <c>null</c> if provider of the given name isn't registered.</returns>
        /// <exception cref="System.ArgumentNullException">name</exception>
        public IDiagnosticsProvider QueryProvider(string name)
        {
            if (name == null)
                throw new ArgumentNullException("name");

            lock (dictionary)
            {
                IDiagnosticsProvider provider;
                // An unknown name gives null rather than an exception.
                if (!dictionary.TryGetValue(name, out provider))
                    return null;

                return provider;
            }
        }

        /// <summary>
        /// Queries supported dignostics provider names.
        /// </summary>
        /// <returns>Enumerable names.</returns>
        public IEnumerable<string> QueryProviderNames()
        {
            lock (dictionary)
            {
                // The keys are copied while the lock is held, so callers enumerate a snapshot that
                // later Register or Unregister calls do not change.
                return dictionary.Keys.ToList();
            } 
        }

        /// <summary>
        /// Lazy in its default thread-safe mode creates the shared instance once, on first access
        /// to Instance. The constructor stays public, and any other instance has its own empty
        /// registry.
        /// </summary>
        private static Lazy<DiagnosticsProviderRepository> instance = new Lazy<DiagnosticsProviderRepository>(() => new DiagnosticsProviderRepository());
    }
}
