using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.Platform;

namespace VideoOS.EventServer.Common.Cache
{
    /// <summary>
    /// Interface for handling configuration changes. Configuration changes can be triggered by the event ConfigurationChangedNoThrottle or 
    /// through the Admin Change Monitor service endpoint.
    /// </summary>
    public interface IConfigurationChangedHandler
    {
        /// <summary>
        /// Starts initial setup and also triggers server event "Configuration changed (Root path)" to alert that configuration has changed.
        /// </summary>
        void Start();

        /// <summary>
        /// Handle a configuration change for a BaseItem
        /// </summary>
        /// <param name="baseItem">The changed item</param>
        void ConfigurationChanged(BaseItem baseItem);
        
        /// <summary>
        /// Handle a configuration change for a FQID
        /// </summary>
        /// <param name="fqid">The FQID of the changed item</param>
        void ConfigurationChanged(FQID fqid);

        /// <summary>
        /// Flushes all collected configuration changed notifications and send them to the clients.
        /// </summary>
        void FlushCollectedChangedFqids();

        /// <summary>
        /// Close the handler
        /// </summary>
        void Close();
    }
}
