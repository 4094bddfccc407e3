using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using VideoOS.EventServer.Communication.Status.Client;
using VideoOS.Platform;
using VideoOS.Platform.Login;

namespace VideoOS.EventServer.Communication.Status
{
    /// <summary>
    /// The class for client status communication classes using Windows authentication.
    /// </summary>
    public class StatusClientCredentials : StatusClient
    {

        // StatusCommandCredentialsClient
        private StatusCommandCredentialsClient _client;
        
        // ---------------------------------------------------------------------
        /// <summary>
        /// Initializes a new instance of the StatusClientCredentials class.
        /// </summary>
        /// <param name="serverId">The server id.</param>
        /// <param name="eventServerAddress">The event server address.</param>
        /// <param name="eventServerVersion">The event server version.</param>
        public StatusClientCredentials(ServerId serverId, string eventServerAddress, int eventServerVersion) : base(serverId, eventServerAddress, eventServerVersion, new Uri(new Uri(eventServerAddress), "Central/StatusServiceCredentials").AbsoluteUri)
        {
            // The WCF client is built at construction, so a missing login setting makes the
            // constructor throw LoginSettingsNotFoundException.
            CreateClient();
        }
        
        /// <summary>
        /// Recreates the WCF client.
        /// </summary>
        protected override void RecreateClient()
        {
            // Called by the base class to replace a faulted channel. A new channel is created each
            // time, because a faulted WCF channel cannot be reused.
            CreateClient();
        }
        
        private void CreateClient()
        {
         	// The binding and SPN identity must match what the server's StatusServiceCredentials
         	// endpoint expects, or Windows authentication fails.
         	Binding binding = BindingFactory.CreateWSHttpBindingCredentials();
            _client = new StatusCommandCredentialsClient(binding, new EndpointAddress(new Uri (_uri), EndpointIdentity.CreateSpnIdentity("CentralServerStatusCommandCredentials")));
            
            // Credentials are reread on every recreate, so changed login settings take effect on
            // the next channel.
            LoginSettings loginSetting = LoginSettingsCache.GetLoginSettings(ServerId);
            if (loginSetting == null)
                throw new LoginSettingsNotFoundException(ServerId);
            
            // The Windows credential is attached before any call is made, since it cannot be
            // changed once the channel is open.
            _client.ClientCredentials.Windows.ClientCredential = loginSetting.NetworkCredential;
            
            // Both behaviours must be added before the channel opens; WCF does not accept
            // behaviour changes after that.
            AddClientSessionIdHeaderBehavior(_client);
            EnsureLargeObjectGraphsAllowed(_client);
        }

        /// <summary>
        /// Closes the client.
        /// </summary>
        protected override void CloseClient()
        {
            ShutdownClient(_client);
            // Setting the field to null makes State report Closed until a new client is created.
            _client = null;
        }

        /// <summary>
        /// Gets the state of the WCF client.
        /// </summary>
        /// <value>The state of the client.</value>
        public override CommunicationState State
        {
            get { return _client == null ? CommunicationState.Closed : _client.State; }
        }

        /// <summary>
        /// Method doing the actual call to the event server.
        /// </summary>
        /// <param name="id">The object ID.</param>
        /// <returns>The object states.</returns>
        public override MapObjectState[] GetStatus(string id)
        {
            // Every service call goes through Retry, so the base class can handle channel
            // failures. The delegate reads _client at call time, so it uses whatever channel a
            // recreate has put in place.
            return Retry(delegate { return _client.GetStatus(id); });
        }

        /// <summary>
        /// Method doing the actual call to the event server.
        /// </summary>
        /// <param name="id">The object ID.</param>
        /// <param name="language">The language.</param>
        /// <returns>The object states.</returns>
        public override MapObjectState[] GetStatusTranslated(string id, string language)
        {
            return Retry(delegate { return _client.GetStatusTranslated(id, language); });
        }

        /// <summary>
        /// Method doing the actual call to the event server.
        /// </summary>
        /// <param name="id">The object ID.</param>
        /// <param name="type">The object type.</param>
        /// <param name="relationType">The relation type.</param>
        /// <param name="maxLevels">The number of levels to return.</param>
        /// <returns>The object states.</returns>
        public override MapObjectStateTreeNode[] GetStatusForAllObjectsOfType(string id, Guid type, Guid relationType, int maxLevels)
        {
            return Retry(delegate { return _client.GetStatusForAllObjectsOfType(id, type, relationType, maxLevels); });
        }

        /// <summary>
        /// Method doing the actual call to the event server.
        /// </summary>
        /// <param name="id">The object ID.</param>
        /// <param name="type">The object type.</param>
        /// <param name="language">The language.</param>
        /// <returns>The object states.</returns>
        public override string GetStatusDetails(string id, Guid type, string language)
        {
            return Retry(delegate { return _client.GetStatusDetails(id, type, language); });
        }

        /// <summary>
        /// Method doing the actual call to the event server.
        /// </summary>
        /// <param name="visualizationState">The visualization state.</param>
        /// <returns>The time.</returns>
        public override DateTime SetVisualization(VisualizationState visualizationState)
        {
            return Retry(delegate { return _client.SetVisualization(visualizationState); });
        }

        /// <summary>
        /// Method doing the actual call to the event server.
        /// </summary>
        /// <returns>The visualization state.</returns>
        public override VisualizationState GetVisualization()
        {
            return Retry(delegate { return _client.GetVisualization(); });
        }

        /// <summary>
        /// Method doing the actual call to the event server.
        /// </summary>
        /// <param name="timestamp">The timestamp.</param>
        /// <param name="timeout">The timeout.</param>
        /// <returns>The visualization state.</returns>
        public override VisualizationState GetVisualizationChanges(DateTime timestamp, int timeout)
        {
            return Retry(delegate { return _client.GetVisualizationChanges(timestamp, timeout); });
        }
    }
}
