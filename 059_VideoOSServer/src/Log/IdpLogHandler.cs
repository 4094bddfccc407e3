/*
 * Turns batches of identity provider log events into configuration-changed notifications. Publish
 * handles user creation and deletion, and it also removes a deleted user's identity through the
 * management client. It collects one change per matching event and fires them together once.
 */
using System;
using System.Globalization;

using VideoOS.Common.Integration;
using VideoOS.IdentityServer.Common.Model.Responses;
using VideoOS.Management.VmoClient;
using static VideoOS.Server.CommandHandler.UpdateConfigurationManagerCommandHandler;

namespace VideoOS.Server.Log
{
    internal class IdpLogHandler : IIdpLogHandler
    {
        private readonly IVmoClient _vmoClient;
        private readonly IServerEnvironment _serverEnvironment;

        public IdpLogHandler(IVmoClient vmoClient, IServerEnvironment serverEnvironment)
        {
            _vmoClient = vmoClient ?? throw new ArgumentNullException(nameof(vmoClient));
            _serverEnvironment = serverEnvironment ?? throw new ArgumentNullException(nameof(serverEnvironment));
        }

        public void HandleEvent()
        {
            // Not used, since we have no IDP specific "events" that we wants to be sent to clients.
        }

        /// <summary>
        /// Events other than UserCreated and UserDeleted are skipped.
        /// </summary>
        public void Publish(EventLogModel[] idpEvents)
        {
            // The collector is tied to the home site and the server's event consumer, so all
            // changes in one batch go out together.
            var collector = new ConfigurationChangedEventCollector(
                _serverEnvironment.Server.HomeSiteId,
                _serverEnvironment.Server.EVSEventConsumer);

            try
            {
                foreach (var idpEvent in idpEvents)
                {
                    switch (idpEvent.Event)
                    {
                        case "UserCreated":
                            var addedName = string.Format(CultureInfo.InvariantCulture, "{0}\\{1}", "[BASIC]", idpEvent.ObjectName);
                            collector.AddEvent(
                                idpEvent.ObjectId,
                                addedName,
                                ChangeAction.Added,
                                "BasicUser");
                            break;
                        case "UserDeleted":
                            var removedName = string.Format(CultureInfo.InvariantCulture, "{0}\\{1}", "[BASIC]", idpEvent.ObjectName);
                            collector.AddEvent(
                                idpEvent.ObjectId,
                                removedName,
                                ChangeAction.Removed,
                                "BasicUser");
                            // The removal change is recorded before the identity is removed. If
                            // removal throws, the loop stops, but the changes already collected
                            // are still fired.
                            _vmoClient.ManagementServer.SecuritySection.RemoveIdentity(idpEvent.ObjectId);
                            break;
                        default:
                            continue;
                    }
                }
            }
            finally
            {
                // Fired in finally, so notifications gathered before an exception are still sent.
                collector.FireConfigChangedEvent();
            }
        }
    }
}
