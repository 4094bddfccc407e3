using System;
using System.ServiceModel;
using System.ServiceModel.Channels;

using VideoOS.Platform;
using VideoOS.EventServer.Communication.Status.Client;
using VideoOS.Platform.Login;

namespace VideoOS.EventServer.Communication.Status
{
    /// <summary>
    /// A client for Event server status commands.
    /// </summary>
    public class StatusClientToken2 : StatusClient
    {
        #region Private fields
        private StatusCommandToken2Client _client = null;

        #endregion

        public StatusClientToken2(ServerId serverId, string eventServerAddress, int eventServerVersion)
            : base(serverId, eventServerAddress, eventServerVersion, new Uri(new Uri(eventServerAddress), "Central/StatusServiceToken2").AbsoluteUri)
        {
            CreateClient();
        }

        /// <summary>
        /// Called by the base class to build a new WCF channel, presumably after the old one was
        /// shut down; the binding and behaviors are applied again each time.
        /// </summary>
        protected override void RecreateClient()
        {
            CreateClient();
        }

        #region Private methods

        /// <summary>
        /// The header behavior and large object graph setting must be applied before the channel is
        /// opened, since WCF fixes behaviors at that point.
        /// </summary>
        private void CreateClient()
        {
            //Gets the binding.
            Binding binding = BindingFactory.CreateBasicHttpBindingToken();
            _client = new StatusCommandToken2Client(binding, new EndpointAddress(new Uri(_uri)));
            AddClientSessionIdHeaderBehavior(_client);
            EnsureLargeObjectGraphsAllowed(_client);
        }

        /// <summary>
        /// Setting _client to null makes State report Closed, which lets StatusClientManager
        /// replace this client.
        /// </summary>
        protected override void CloseClient()
        {
            ShutdownClient(_client);
            _client = null;
        }

        /// <summary>
        /// The communication state to the Event server.
        /// </summary>
        public override System.ServiceModel.CommunicationState State
        {
            get
            {
                // A shut down client reports Closed instead of throwing on a null channel.
                if (_client == null)
                {
                    return CommunicationState.Closed;
                }
                return _client.State;
            }
        }
        #endregion

        #region Communication

        /// <summary>
        /// Reads the login token for this server on every call, so a renewed token is picked up
        /// without rebuilding the client. Throws LoginSettingsNotFoundException when the server has
        /// no cached login settings.
        /// </summary>
        private string GetToken()
        {
            LoginSettings settings = LoginSettingsCache.GetLoginSettings(ServerId);
            if (settings == null)
            {
                throw new LoginSettingsNotFoundException(ServerId);
            }
            return settings.Token;
        }

        /// <summary>
        /// GetStatus (Client.GetStatus), information can be found in status command documentation.
        /// </summary>
        /// <param id="id">If the id is empty, information about all top-level objects will be returned.
        /// If the id is a real id, the information about that object and all its children will be returned.</param>
        /// <returns>All top-level objects will be MapServer or CorporateServer.</returns>
        public override MapObjectState[] GetStatus(string id)
        {
            // GetToken runs inside the delegate, so each retry attempt fetches the current token
            // and uses whatever _client holds at that moment.
            return Retry<MapObjectState[]>(
                delegate { return _client.GetStatus(GetToken(), id); }
                );
        }

        /// <summary>
        /// GetStatusTranslated (Client.GetStatusTranslated), information can be found in status command documentation.
        /// </summary>
        /// <param id="id">If the id is empty, information about all top-level objects will be returned.
        /// If the id is a real id, the information about that object and all its children will be returned.</param>
        /// <param language="language">If the language is empty, ISO 639-1 identifiers is used.</param>
        /// <returns>All top-level objects will be MapServer or CorporateServer.</returns>
        public override MapObjectState[] GetStatusTranslated(string id, string language)
        {
            return Retry<MapObjectState[]>(
                delegate { return _client.GetStatusTranslated(GetToken(), id, language); }
                );
        }

        /// <summary>
        /// GetStatusForAllObjectsOfType (Client.GetStatusForAllObjectsOfType), information can be found in status command documentation.
        /// </summary>
        /// <param id="id">If the id is empty, information about all top-level objects will be returned.
        ///     If the id is a real id, the information about that object and all its children will be returned.
        /// </param>
        /// <param type="type">Gets the information for all objects of this type.</param>
        /// <param relationType="relationType">If a parent doesn't know its children, we need to provide the relationType.</param>
        /// <param maxLevels="maxLevels">Specifies how many levels down the relation tree we want to go.</param>
        public override MapObjectStateTreeNode[] GetStatusForAllObjectsOfType(string id, Guid type, Guid relationType, int maxLevels)
        {
            return Retry<MapObjectStateTreeNode[]>(
                delegate { return _client.GetStatusForAllObjectsOfType(GetToken(), id, type, relationType, maxLevels); }
                );
        }

        /// <summary>
        /// GetStatusDetails (Client.GetStatusDetails), information can be found in status command documentation.
        /// </summary>
        /// <param id="id">The id of the object we want the information about</param>
        /// <param type="type">The type of the object which we are getting the information for.</param>
        /// <param language="language">The language we want the information to be returned in, or empty if we use ISO 639-1 identifiers.</param>
        public override string GetStatusDetails(string id, Guid type, string language)
        {
            return Retry<string>(
                delegate { return _client.GetStatusDetails(GetToken(), id, type, language); }
                );
        }

        /// <summary>
        /// SetVisualization (Client.SetVisualization), information can be found in status command documentation.
        /// </summary>
        /// <param visualizationState="visualizationState">Sets a single visualization state.</param>
        public override DateTime SetVisualization(VisualizationState visualizationState)
        {
            return Retry<DateTime>(
                delegate { return _client.SetVisualization(GetToken(), visualizationState); }
                );
        }

        /// <summary>
        /// GetVisualization (Client.GetVisualization), information can be found in status command documentation.
        /// </summary>
        public override VisualizationState GetVisualization()
        {
            return Retry<VisualizationState>(
                delegate { return _client.GetVisualization(GetToken()); }
                );
        }

        /// <summary>
        /// GetVisualizationChanges (Client.GetVisualizationChanges), information can be found in status command documentation.
        /// </summary>
        /// <returns>The visualization states that (possibly) changed since the time given.</returns>
        public override VisualizationState GetVisualizationChanges(DateTime timestamp, int timeout)
        {
            return Retry<VisualizationState>(
                delegate { return _client.GetVisualizationChanges(GetToken(), timestamp, timeout); }
                );
        }
        #endregion
    }
}
