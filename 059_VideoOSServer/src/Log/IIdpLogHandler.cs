using VideoOS.IdentityServer.Common.Model.Responses;

namespace VideoOS.Server.Log
{
    /// <summary>
    /// Receives the events read from the identity provider's event log.
    /// </summary>
    internal interface IIdpLogHandler
    {
        void HandleEvent();

        /// <summary>
        /// Publishes the events that clients must hear of.
        /// </summary>
        void Publish(EventLogModel[] idpEvents);
    }
}
