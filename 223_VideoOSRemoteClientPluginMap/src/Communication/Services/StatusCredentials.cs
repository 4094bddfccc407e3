using Microsoft.Extensions.Logging;
using System;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Security;
using VideoOS.Common.Telemetry;
using VideoOS.EventServer.Communication.Headers;
using VideoOS.Management.Common;
using VideoOS.Platform.Util;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Common.Login;
using VideoOS.RemoteClient.Plugin.Map.Communication.Converters;
using VideoOS.EventServer.Communication.Status.Client;
using MapObjectState = VideoOS.EventServer.Communication.Status.Client.MapObjectState;
using StatusCommandToken = VideoOS.EventServer.Communication.Status.Client;

namespace VideoOS.RemoteClient.Plugin.Map.Communication.Services
{
    /// <summary>
    /// Object used to communicate to Map Server using Windows authentication.
    /// </summary>
    internal class StatusCredentials : IStatusService
    {
        private readonly ILogger _logger = Telemetry.ProcessLoggerFactoryInstance.CreateLogger(Constants.LogClientLogName);

        private StatusCommandCredentialsClient _statusCommandCredentialsClient;
        private WSHttpBinding _wsHttpBinding;
        private EndpointAddress _ep;
        private NewConverterBase _newConverter = new NewMapServiceTokenConverter();
        private OldConverterBase _oldConverter;
        private IHttpBindingFactory _httpBindingFactory;

        /// <summary>
        /// Init the communication parts using user name and password.
        /// </summary>
        /// <param name="serverAddress">Base address of the server.</param>
        /// <param name="controllerManager">Object to get credentials from.</param>
        /// <param name="serverId">Server Id to get credentials from.</param>
        /// <param name="oldConverter">Converter to use for translating new types to old types.</param>
        public void Init(string serverAddress, IControllerManager controllerManager, Guid serverId, OldConverterBase oldConverter)
        {
            var credential = controllerManager.ServerCommandController.GetServerCredentials(serverId);
            Init(serverAddress, credential, serverId, oldConverter);
        }

        /// <summary>
        /// This overload takes the credential directly, so it can be called without a controller
        /// manager. The public Init resolves the credential and then calls it.
        /// </summary>
        internal void Init(string serverAddress, NetworkCredential credential, Guid serverId, OldConverterBase oldConverter)
        {
            _oldConverter = oldConverter;
            _httpBindingFactory = new HttpBindingFactory();

            string address = serverAddress;
            address += "Central/StatusServiceCredentials";
            // The SPN is derived from the full service URI. Windows authentication uses it to
            // identify the server, so it has to match the address the endpoint calls.
            string spn = VideoOS.Platform.Util.SpnFactory.GetSpn(new Uri(address));
            _ep = new EndpointAddress(
            new Uri(address), new SpnEndpointIdentity(spn));

            _wsHttpBinding = _httpBindingFactory.CreateHttpBindingCredentials(address, Constants.CommSendTimeout);

            // Communication with the Map Status Command
            CreateClient(credential);
        }

        /// <summary>
        /// Creates the client on the stored binding and endpoint, with the given Windows credential.
        /// </summary>
        private void CreateClient(NetworkCredential credential)
        {
            _statusCommandCredentialsClient = new StatusCommandCredentialsClient(_wsHttpBinding, _ep);
            // The Windows credential is attached to this client instance only. Any client created
            // later has to be given it again, or it runs without this credential.
            _statusCommandCredentialsClient.ClientCredentials.Windows.ClientCredential = credential;
            // The server certificate is validated by chain trust, so HTTPS connections require a
            // certificate that chains to a trusted root on this machine.
            _statusCommandCredentialsClient.ClientCredentials.ServiceCertificate.SslCertificateAuthentication = new X509ServiceCertificateAuthentication
            {
                CertificateValidationMode = X509CertificateValidationMode.ChainTrust
            };

            // Check for size of object graph
            foreach (System.ServiceModel.Description.OperationDescription op in _statusCommandCredentialsClient.Endpoint.Contract.Operations)
            {
                var dataContractBehavior = op.Behaviors.Find<System.ServiceModel.Description.DataContractSerializerOperationBehavior>()
                    as System.ServiceModel.Description.DataContractSerializerOperationBehavior;
            if (dataContractBehavior != null)
                    dataContractBehavior.MaxItemsInObjectGraph = Constants.MaxCommItems;
            }
            // the client controlling the system needs to pass the client session ID to some servers
            // add the soap header
            ClientSessionIdHeaderHelper.AddClientSessionIdHeaderBehavior<IStatusCommandCredentials>(_statusCommandCredentialsClient);
        }

        /// <summary>
        /// Close Status connection.
        /// Should always be called to close a connection.
        /// </summary>
        public void Close()
        {
            if (_statusCommandCredentialsClient != null)
            {
                CommunicationState state = _statusCommandCredentialsClient.State;
                if (state != CommunicationState.Closed && state != CommunicationState.Closing)
                {
                    // Abort is used for a faulted client, because Close on a faulted channel
                    // throws. Either way the field is nulled, so a later Close does nothing.
                    if (_statusCommandCredentialsClient.State != CommunicationState.Faulted)
                        _statusCommandCredentialsClient.Close();
                    else
                        _statusCommandCredentialsClient.Abort();
                    _statusCommandCredentialsClient = null;
                }
            }
        }

        /// <summary>
        /// Wait for Status communication to be setup
        /// </summary>
        public void CommunicationReady()
        {
            // Like the map service's version, this waits in 50 ms polls while the client is
            // Opening. It logs once after 100 polls, about five seconds, and keeps waiting as long
            // as the state stays Opening.
            switch (_statusCommandCredentialsClient.State)
            {
                case CommunicationState.Opened:
                    break;
                case CommunicationState.Opening:
                    {
                        bool waitAgain = true;
                        int maxWaitAgain = 100;
                        int numWaited = 0;
                        while (waitAgain)
                        {
                            System.Threading.Thread.Sleep(50);
                            switch (_statusCommandCredentialsClient.State)
                            {
                                case CommunicationState.Opened:
                                    waitAgain = false;
                                    break;
                                case CommunicationState.Opening:
                                    {
                                        if (numWaited == maxWaitAgain)
                                        {
                                            _logger.LogError("MAP: A connection could not be opened to the Map Status service, it remained in state Opening.");
                                        }
                                        numWaited += 1;
                                        break;
                                    }
                                case CommunicationState.Faulted:
                                    _logger.LogError("MAP: A connected failed while trying to open to the Map Status service.");
                                    waitAgain = false;
                                    break;
                                default:
                                    waitAgain = false;
                                    break;
                            }
                        }

                        break;
                    }
                // A faulted client is replaced with a new one built from the stored binding and
                // endpoint. The Windows credential, certificate validation, object graph limit and
                // session header that Init set are applied to it again. Open here is not guarded.
                case CommunicationState.Faulted:
                    _logger.LogError("MAP: Status communication was in Faulted state and had to be aborted.");
                    var faultedCredential = _statusCommandCredentialsClient.ClientCredentials.Windows.ClientCredential;
                    _statusCommandCredentialsClient.Abort();
                    CreateClient(faultedCredential);
                    _statusCommandCredentialsClient.Open();
                    break;
                // Covers Created and any other state. Timeouts and invalid operations are only
                // logged, and the client may stay unopened.
                default:
                    try
                    {
                        _statusCommandCredentialsClient.Open();
                    }
                    catch (TimeoutException e)
                    {
                        _logger.LogError("MAP: The status connection timed out with this message: {ExceptionMessage}", e.Message);
                    }
                    catch (InvalidOperationException exception)
                    {
                        _logger.LogError("MAP: A connection to the Map Status service was invalid this was the message: {ExceptionMessage}", exception.Message);
                    }
                    break;
            }
        }

        /// <summary>
        /// Get map status objects using Windows credentials.
        /// </summary>
        /// <param name="getStatus">Object with get status objects data.</param>
        /// <returns>Array of new <see cref="StatusCommandToken.MapObjectState"/> objects.</returns>
        public StatusCommandToken.MapObjectState[] GetStatus(VideoOS.RemoteClient.Plugin.Map.Communication.CommObjects.GetStatus getStatus)
        {
            // The contract's status type is converted into the token-side type. This way callers
            // get the same type whichever authentication mode is in use.
            var returnValue = _statusCommandCredentialsClient.GetStatus(getStatus.ID);
            return (StatusCommandToken.MapObjectState[])_newConverter.ConvertToNewMapObjectStates(returnValue,
                typeof(StatusCommandToken.MapObjectState[]));
        }
        /// <summary>
        /// Get translated map status objects using Windows credentials.
        /// </summary>
        /// <param name="getStatusTranslated">Object with get status objects data.</param>
        /// <returns>An array of new <see cref="StatusCommandToken.MapObjectState"/> objects.</returns>
        public StatusCommandToken.MapObjectState[] GetStatusTranslated(VideoOS.RemoteClient.Plugin.Map.Communication.CommObjects.GetStatusTranslated getStatusTranslated)
        {
            var returnValue = _statusCommandCredentialsClient.GetStatusTranslated(getStatusTranslated.ID, getStatusTranslated.Language);
            return (StatusCommandToken.MapObjectState[])_newConverter.ConvertToNewMapObjectStates(returnValue,
                typeof(StatusCommandToken.MapObjectState[]));
        }
        /// <summary>
        /// Get map status objects of a type using Windows credentials.
        /// </summary>
        /// <param name="getStatusForAllObjectsOfType">Object with information about object type to get status for.</param>
        /// <returns>Array of new <see cref="StatusCommandToken.MapObjectStateTreeNode"/> objects.</returns>
        public StatusCommandToken.MapObjectStateTreeNode[] GetStatusForAllObjectsOfType(VideoOS.RemoteClient.Plugin.Map.Communication.CommObjects.GetStatusForAllObjectsOfType getStatusForAllObjectsOfType)
        {
            // MaxLevels limits how deep the server walks the tree. The converter then maps each
            // returned node to the token-side node type.
            var returnValue = _statusCommandCredentialsClient.GetStatusForAllObjectsOfType(getStatusForAllObjectsOfType.ID, getStatusForAllObjectsOfType.Type, getStatusForAllObjectsOfType.RelationType, getStatusForAllObjectsOfType.MaxLevels);
            return (StatusCommandToken.MapObjectStateTreeNode[])_newConverter.ConvertToNewMapObjectTreeNodes(returnValue,
                typeof(StatusCommandToken.MapObjectStateTreeNode[]));
        }
        /// <summary>
        /// Get status details using Windows credentials.
        /// </summary>
        /// <param name="getStatusDetails">Object with object information used to get status details.</param>
        /// <returns>The status details string.</returns>
        public string GetStatusDetails(VideoOS.RemoteClient.Plugin.Map.Communication.CommObjects.GetStatusDetails getStatusDetails)
        {
            return _statusCommandCredentialsClient.GetStatusDetails(getStatusDetails.ID, getStatusDetails.Type, getStatusDetails.Language);
        }
        /// <summary>
        /// Set the visualization state using Windows credentials.
        /// </summary>
        /// <param name="setVisualization">Object with visualization state to set.</param>
        /// <returns>Returns the visualization timestamp in server time.</returns>
        public DateTime SetVisualization(VideoOS.RemoteClient.Plugin.Map.Communication.CommObjects.SetVisualization setVisualization)
        {
            // Conversion runs in the other direction here: the caller's state is turned into the
            // contract's older type before sending. Init must have supplied a converter, or this
            // call fails.
            var state = (VisualizationState)_oldConverter.ConvertToOldVisualizationState(setVisualization.VisualizationState,
                    typeof(VisualizationState));
            return _statusCommandCredentialsClient.SetVisualization(state);
        }
        /// <summary>
        /// Get the visualization state using Windows credentials.
        /// </summary>
        /// <param name="getVisualization">Request object.</param>
        /// <returns>The current <see cref="StatusCommandToken.VisualizationState"/> object.</returns>
        public StatusCommandToken.VisualizationState GetVisualization(VideoOS.RemoteClient.Plugin.Map.Communication.CommObjects.GetVisualization getVisualization)
        {
            var state = _statusCommandCredentialsClient.GetVisualization();
            return (StatusCommandToken.VisualizationState)_newConverter.ConvertToNewVisualizationState(state,
                typeof(StatusCommandToken.VisualizationState));
        }
        /// <summary>
        /// Get the visualization state changes using Windows credentials.
        /// </summary>
        /// <param name="getVisualizationChanges">Object with time stamp and timeout.</param>
        /// <returns>Visualization changes.</returns>
        public StatusCommandToken.VisualizationState GetVisualizationChanges(VideoOS.RemoteClient.Plugin.Map.Communication.CommObjects.GetVisualizationChanges getVisualizationChanges)
        {
            // The timeout is sent to the server, so this call can wait for changes. That wait has
            // to fit within the binding's send timeout.
            var state = _statusCommandCredentialsClient.GetVisualizationChanges(getVisualizationChanges.TimeStamp, getVisualizationChanges.Timeout);
            return (StatusCommandToken.VisualizationState)_newConverter.ConvertToNewVisualizationState(state,
                typeof(StatusCommandToken.VisualizationState));
        }
    }
}
