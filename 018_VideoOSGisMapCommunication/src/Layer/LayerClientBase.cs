using System;
using System.CodeDom.Compiler;
using System.ServiceModel;
using System.Threading.Tasks;

using VideoOS.GisMapCommunication.Exceptions;
using VideoOS.GisMapCommunication.Layer.Client;
using VideoOS.GisMapSharedData.DataContracts;
using VideoOS.Platform;
using VideoOS.Platform.Login;
using VideoOS.Platform.Util;

namespace VideoOS.GisMapCommunication.Layer
{
    /// <summary>
    /// Client for communication between the VMS (client or server) and the target server (i.e. recording server).
    /// After a command is posted to the server the response will come back (as the command response) from the server.
    /// Data is passed to the server in data contract containers.
    /// </summary>
    public abstract class LayerClientBase : AbstractClient<GisLayerCommandClient, IGisLayerCommand>, ILayerClient
    {
        /// <summary>
        /// Every call is routed through the base class retry helpers, which create a client on
        /// demand, so nothing is opened here.
        /// </summary>
        protected LayerClientBase(ServerId serverId, TimeSpan requestTimeout, Uri uri) : base(serverId, requestTimeout, uri) { }

        /// <summary>
        /// A name used to find the client aspect of the server. This needs to be unique in the system because is used to build base Uri.
        /// </summary>
        protected override string Name
        {
            // This name is used to build the base Uri, so changing it changes the endpoint every
            // layer client connects to.
            get { return "GisLayerService"; }
        }

        /// <summary>
        /// This adds nothing to the base disposal. It is kept as an override point for subclasses.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        /// <summary>
        /// Add layer
        /// </summary>
        public async Task<AddLayerResp> AddLayerAsync(AddLayerParams parameters)
        {
            // The retry helper takes a factory that returns a delegate, so each attempt can run
            // against whichever client instance the helper supplies. Capturing a single client
            // here would defeat that. ConfigureAwait(false) keeps the continuation off the
            // caller's synchronization context.
            return await CallWithRetryAsync<AddLayerResp>(client => (async () => await client.AddLayerAsync(parameters).ConfigureAwait(false)));
        }

        /// <summary>
        /// Add layers
        /// </summary>
        public async Task<AddLayersResp> AddLayersAsync(AddLayersParams parameters)
        {
            return await CallWithRetryAsync<AddLayersResp>(client => (async () => await client.AddLayersAsync(parameters).ConfigureAwait(false)));
        }

        /// <summary>
        /// Update layer
        /// </summary>
        public async Task<UpdateLayerResp> UpdateLayerAsync(UpdateLayerParams parameters)
        {
            return await CallWithRetryAsync<UpdateLayerResp>(client => (async () => await client.UpdateLayerAsync(parameters).ConfigureAwait(false)));
        }

        /// <summary>
        /// Get layers on specific map
        /// </summary>
        public async Task<GetLayersByMapResp> GetLayersByMapAsync(GetLayersByMapParams parameters)
        {
            return await CallWithRetryAsync<GetLayersByMapResp>(client => (async () => await client.GetLayersByMapAsync(parameters).ConfigureAwait(false)));
        }

        /// <summary>
        /// Get layer
        /// </summary>
        public async Task<GetLayerResp> GetLayerAsync(GetLayerParams parameters)
        {
            return await CallWithRetryAsync<GetLayerResp>(client => (async () => await client.GetLayerAsync(parameters).ConfigureAwait(false)));
        }

        /// <summary>
        /// Delete layer
        /// </summary>
        public async Task<DeleteLayerResp> DeleteLayerAsync(DeleteLayerParams parameters)
        {
            return await CallWithRetryAsync<DeleteLayerResp>(client => (async () => await client.DeleteLayerAsync(parameters).ConfigureAwait(false)));
        }

        /// <summary>
        /// Delete layers
        /// </summary>
        public async Task<DeleteLayersResp> DeleteLayersAsync(DeleteLayersParams parameters)
        {
            return await CallWithRetryAsync<DeleteLayersResp>(client => (async () => await client.DeleteLayersAsync(parameters).ConfigureAwait(false)));
        }

        /// <summary>
        /// Reorder layers
        /// </summary>
        public async Task<ReorderLayersResp> ReorderLayersAsync(ReorderLayersParams parameters)
        {
            return await CallWithRetryAsync<ReorderLayersResp>(client => (async () => await client.ReorderLayersAsync(parameters).ConfigureAwait(false)));
        }

        /// <summary>
        /// Synchronous use intended for ServerAPI and not intended for DRARIVEL client code that uses discrete clients.
        /// </summary>
        public AddLayerResp AddLayer(AddLayerParams parameters)
        {
            // This is the synchronous counterpart. It wraps the blocking WCF call in the same
            // client-to-delegate shape so the same retry policy applies.
            return this.CallWithRetry<AddLayerResp>(client => (() => client.AddLayer(parameters)));
        }

        /// <summary>
        /// Synchronous use intended for ServerAPI and not intended for DRARIVEL client code that uses discrete clients.
        /// </summary>
        public AddLayersResp AddLayers(AddLayersParams parameters)
        {
            return this.CallWithRetry<AddLayersResp>(client => (() => client.AddLayers(parameters)));
        }

        /// <summary>
        /// Synchronous use intended for ServerAPI and not intended for DRARIVEL client code that uses discrete clients.
        /// </summary>
        public UpdateLayerResp UpdateLayer(UpdateLayerParams parameters)
        {
            return this.CallWithRetry<UpdateLayerResp>(client => (() => client.UpdateLayer(parameters)));
        }

        /// <summary>
        /// Synchronous use intended for ServerAPI and not intended for DRARIVEL client code that uses discrete clients.
        /// </summary>
        public GetLayerResp GetLayer(GetLayerParams parameters)
        {
            return this.CallWithRetry<GetLayerResp>(client => (() => client.GetLayer(parameters)));
        }

        /// <summary>
        /// Synchronous use intended for ServerAPI and not intended for DRARIVEL client code that uses discrete clients.
        /// </summary>
        public GetLayersByMapResp GetLayersByMap(GetLayersByMapParams parameters)
        {
            return this.CallWithRetry<GetLayersByMapResp>(client => (() => client.GetLayersByMap(parameters)));
        }

        /// <summary>
        /// Synchronous use intended for ServerAPI and not intended for DRARIVEL client code that uses discrete clients.
        /// </summary>
        public DeleteLayerResp DeleteLayer(DeleteLayerParams parameters)
        {
            return this.CallWithRetry<DeleteLayerResp>(client => (() => client.DeleteLayer(parameters)));
        }

        /// <summary>
        /// Synchronous use intended for ServerAPI and not intended for DRARIVEL client code that uses discrete clients.
        /// </summary>
        public DeleteLayersResp DeleteLayers(DeleteLayersParams parameters)
        {
            return this.CallWithRetry<DeleteLayersResp>(client => (() => client.DeleteLayers(parameters)));
        }

        /// <summary>
        /// Synchronous use intended for ServerAPI and not intended for DRARIVEL client code that uses discrete clients.
        /// </summary>
        public ReorderLayersResp ReorderLayers(ReorderLayersParams parameters)
        {
            return this.CallWithRetry<ReorderLayersResp>(client => (() => client.ReorderLayers(parameters)));
        }
    }

    /// <summary>
    /// Credentials based client object that manages a communications to a server. Generally you need only one of this or a
    /// token based client for a specific server that supports this capability. This object is managed by LayerClientManager for
    /// communications to specific server.
    /// </summary>
    public class LayerClientCredentials : LayerClientBase
    {
        /// <summary>
        /// This is selected by LayerClientFactory when the login settings are not an OAuth
        /// connection.
        /// </summary>
        public LayerClientCredentials(ServerId serverId, TimeSpan requestTimeout, Uri uri) : base(serverId, requestTimeout, uri) { }

        /// <summary>
        /// Transport security over https, message security otherwise.
        /// </summary>
        protected override SecurityMode CurrentSecurityMode
        {
            // Https is used only to carry the credentials. The Windows credential itself is always
            // sent at the message level, over http as well.
            get
            {
                // scheme can be http 
                // https supports security
                // --> but URI should not be a localhost URI since certificate checks fail
                if (Uri.Scheme == Uri.UriSchemeHttps)
                    return SecurityMode.TransportWithMessageCredential;
                return SecurityMode.Message;
            }
        }

        protected override WSMessageEncoding CurrentMessageEncoding
        {
            get
            {
                return WSMessageEncoding.Text;
            }
        }

        /// <summary>
        /// The endpoint identity comes from an SPN derived from FinalUri, so Windows authentication
        /// is done against the service account at that address.
        /// </summary>
        protected override GisLayerCommandClient CreateClient()
        {
            var client = new GisLayerCommandClient(CreateWSHttpBindingCredentials(), new EndpointAddress(FinalUri, CreateSpnIdentity(SpnFactory.GetSpn(FinalUri))));
            // The settings are read again at creation time because the Windows credential is taken
            // from them. A missing entry throws even though the factory already checked it, since
            // the cache may have changed in between.
            var loginSettingsCache = LoginSettingsCache.GetLoginSettings(ServerId);
            if (loginSettingsCache == null)
                throw new LoginSettingsNotFoundException(ServerId);

            // Only an OAuth identity combined with a non-OAuth connection reaches this point. That
            // case throws instead of sending a Windows credential that does not apply.
            if (loginSettingsCache.IsOAuthIdentity) throw new System.NotImplementedException("MAP: LayerClientCredential missing implementtion for OAuth");

            // The credential is assigned before the channel opens, because WCF does not apply
            // credential changes to a channel that is already open.
            client.ClientCredentials.Windows.ClientCredential = loginSettingsCache.NetworkCredential;
            EnsureLargeObjectGraphsAllowed(client);
            return client;
        }
    }

    /// <summary>
    /// This mirrors MapClientFactory. The same IsOAuthConnection flag decides between token and
    /// credential security for layer clients.
    /// </summary>
    static class LayerClientFactory
    {
        internal static ILayerClient Create(ServerId serverId, TimeSpan requestTimeout, Uri uri)
        {
            var loginSettingsCache = LoginSettingsCache.GetLoginSettings(serverId);

            if (loginSettingsCache == null)
            {
                throw new LoginSettingsNotFoundException(serverId);
            }

            // The cast gives both arms of the conditional the common type ILayerClient.
            return  loginSettingsCache.IsOAuthConnection ? new LayerClientToken(serverId, requestTimeout, uri) : new LayerClientCredentials(serverId, requestTimeout, uri) as ILayerClient;
        }
    }

    /// <summary>
    /// Manage creation and disposal of layer service clients, one client per communications service per server.
    /// Stress test has shown as much as 10ms to open a new socket so cache client rather than create on demand.
    /// </summary>
    public class LayerClientManager : ClientManagerBase<ILayerClient>
    {
        /// <summary>
        /// Factory method to create a layer service client on demand.
        /// </summary>
        /// <param name="serverId">ServerId object which contains identification details of a layer service instance</param>
        /// <param name="requestTimeout">Factory needs this ultimately for build client.</param>
        /// <param name="uri">Uri to connect to.</param>
        /// <returns>Layer service client</returns>
        protected override ILayerClient CreateClient(ServerId serverId, TimeSpan requestTimeout, Uri uri)
        {
            // The manager caches the result per server, so this factory runs only when no client
            // is cached yet.
            return LayerClientFactory.Create(serverId, requestTimeout, uri);
        }
    }

    public class LayerClientToken : LayerClientBase
    {
        public LayerClientToken(ServerId serverId, TimeSpan requestTimeout, Uri uri) : base(serverId, requestTimeout, uri) { }

        /// <summary>
        /// As with the map token client, this adds no message security. The token travels through
        /// the client header behavior, and plain http leaves the channel unsecured.
        /// </summary>
        protected override SecurityMode CurrentSecurityMode
        {
            get
            {
                // scheme can be http 
                // https supports security
                // --> but URI should not be a localhost URI since certificate checks fail

                if (Uri.Scheme == Uri.UriSchemeHttps)
                    return SecurityMode.Transport;
                return SecurityMode.None;
            }
        }

        protected override WSMessageEncoding CurrentMessageEncoding
        {
            get
            {
                return WSMessageEncoding.Text;
            }
        }
        protected override GisLayerCommandClient CreateClient()
        {
            // The identity here is built from Name, not from an SPN looked up for the address.
            var client = new GisLayerCommandClient(CreateWSHttpBindingCredentials(), new EndpointAddress(FinalUri, CreateSpnIdentity(Name)));
            // The header behavior must be added before first use, because a WCF ClientBase channel
            // cannot take new behaviors once it is open.
            AddClientHeaderBehavior(client);
            EnsureLargeObjectGraphsAllowed(client);
            return client;
        }
    }

}
