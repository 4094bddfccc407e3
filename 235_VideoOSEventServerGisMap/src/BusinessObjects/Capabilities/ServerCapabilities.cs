using System.Collections.Generic;
using System.Linq;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Capabilities
{
    /// <summary>
    /// Store all server capabilities that the hosting environment may use usefull.
    /// Should the capabilities not be usefull it will be ignored when creating the capabilites response.
    /// </summary>
    public class ServerCapabilities : IServerCapabilities
    {
        /// <summary>
        /// Set once Dispose(true) has run, so a second call does nothing.
        /// </summary>
        private bool disposedValue;

        /// <summary>
        /// Capabilities stored in a collection
        /// </summary>
        private HashSet<ServerCapability> _serverCapabilities = new HashSet<ServerCapability>();

        /// <summary>
        /// Capabilities are stored in a collection and never filtered
        /// Filter out duplicates that may have the same capabilityName, always return the one with the highest capability generation
        /// </summary>
        public IEnumerable<ServerCapability> Capabilities => _serverCapabilities.GroupBy(x => x.Name).Select(y => y.OrderByDescending(z => z.Generation).First());

        /// <summary>
        /// Add capability to the list of capabilites for the server
        /// </summary>
        /// <param name="serverCapability">Capability to add</param>
        public void AddCapability(ServerCapability serverCapability)
        {
            if (serverCapability is null)
            {
                throw new System.ArgumentNullException(nameof(serverCapability));
            }

            // Duplicates are judged by ServerCapability equality on name and generation, so adding
            // the same pair twice keeps one entry.
            _serverCapabilities.Add(serverCapability);
        }

        /// <summary>
        /// Add capabilities to the list of capabilites for the server
        /// </summary>
        /// <param name="serverCapabilities">Capabilites to add</param>
        public void AddCapabilities(IEnumerable<ServerCapability> serverCapabilities)
        {
            if (serverCapabilities is null)
            {
                throw new System.ArgumentNullException(nameof(serverCapabilities));
            }

            // A null element reaches AddCapability and throws, but elements before it stay added.
            foreach (ServerCapability x in serverCapabilities)
            {
                AddCapability(x);
            }
        }

        /// <summary>
        /// Start the service.
        /// This does nothing
        /// </summary>
        public void Start()
        {
            return;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // After this, Capabilities and AddCapability fail on the null set, so the
                    // object cannot be used once disposed.
                    _serverCapabilities = null;
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            System.GC.SuppressFinalize(this);
        }
    }
}
