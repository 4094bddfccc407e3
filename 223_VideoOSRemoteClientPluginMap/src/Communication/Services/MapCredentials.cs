using System;
using System.ServiceModel;
using System.Net;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Security;
using Microsoft.Extensions.Logging;
using VideoOS.EventServer.Communication.Headers;
using VideoOS.Management.Common;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Common.Login;
using VideoOS.RemoteClient.Plugin.Map.Communication.Converters;
using VideoOS.EventServer.Communication.Map.Client;
using VideoOS.Common.Telemetry;
using MapCommandToken = VideoOS.EventServer.Communication.Map.Client;

namespace VideoOS.RemoteClient.Plugin.Map.Communication.Services
{
    /// <summary>
    /// The credentials version of the communication with the Map Service
    /// </summary>
    internal class MapCredentials : IMapService
    {
        
        private readonly ILogger _logger = Telemetry.ProcessLoggerFactoryInstance.CreateLogger(Constants.LogClientLogName);
        private EndpointAddress _ep;
        private MapCommandCredentialsClient _mapCommandCrendentialsClient;
        private WSHttpBinding _wsHttpBinding;
        private NewConverterBase _newConverter = new NewMapServiceTokenConverter();
        private OldConverterBase _oldConverter;
        private IHttpBindingFactory _httpBindingFactory;

        /// <summary>
        /// Initializes the connection with the Map Service 
        /// </summary>
        /// <param name="serverAddress">the address of the server whose Map Service we need</param>
        /// <param name="controllerManager">the controller manager for the connection we are going to use</param>
        /// <param name="serverId">the id of the server object</param>
		/// <param name="oldConverter">the tokenconverter object used to convert from net_tcp to basicHttp representation</param>
        public void Init(string serverAddress, IControllerManager controllerManager, Guid serverId, OldConverterBase oldConverter)
        {
            // The credential for this server is taken from the controller manager. Initialization
            // then continues through the credential overload.
            NetworkCredential credential = controllerManager.ServerCommandController.GetServerCredentials(serverId);
            Init(serverAddress, credential, serverId, oldConverter);
        }

        /// <summary>
        /// Initializes the connection with the Map Service 
        /// </summary>
        /// <param name="serverAddress">the address of the server whose Map Service we need</param>
		/// <param name="credential">the NetworkCredential</param>
        /// <param name="serverId">the id of the server object</param>
		/// <param name="oldConverter">the tokenconverter object used to convert from net_tcp to basicHttp representation</param>
        public void Init(string serverAddress, NetworkCredential credential, Guid serverId, OldConverterBase oldConverter)
        {
            // The old converter is supplied by the caller, while the new converter is fixed at
            // field initialization. Methods that convert outgoing data fail if Init has not run.
            _oldConverter = oldConverter;
            _httpBindingFactory = new HttpBindingFactory();

            string connectionUrl = serverAddress;
            connectionUrl += "Central/MapServiceCredentials";

            Uri uri = new Uri(connectionUrl);

            // The endpoint identity is an SPN derived from the same URI. Windows authentication
            // then checks the service against that name, so the URI and the SPN must stay in step.
            _ep = new EndpointAddress(uri, new SpnEndpointIdentity(SpnFactory.GetSpn(uri)), Array.Empty<AddressHeader>());
            _wsHttpBinding = _httpBindingFactory.CreateHttpBindingCredentials(connectionUrl, Constants.CommSendTimeout);

            CreateClient(credential);
        }

        /// <summary>
        /// Creates the client on the stored binding and endpoint, with the given Windows credential.
        /// </summary>
        private void CreateClient(NetworkCredential credential)
        {
            _mapCommandCrendentialsClient = new MapCommandCredentialsClient(_wsHttpBinding, _ep);
            // The Windows credential is set on the client before any channel is opened. WCF
            // rejects credential changes once the client is opened.
            _mapCommandCrendentialsClient.ClientCredentials.Windows.ClientCredential = credential;
            // With ChainTrust, the server's TLS certificate must chain to a trusted root.
            // Peer-only trust is not accepted.
            _mapCommandCrendentialsClient.ClientCredentials.ServiceCertificate.SslCertificateAuthentication = new X509ServiceCertificateAuthentication() {CertificateValidationMode = System.ServiceModel.Security.X509CertificateValidationMode.ChainTrust};

            // Each operation's serializer limit is raised to Constants.MaxCommItems. Large element
            // graphs, such as whole map trees, would otherwise fail to deserialize once they
            // exceed the default object count.
            foreach (OperationDescription op in _mapCommandCrendentialsClient.Endpoint.Contract.Operations)
            {
                var dataContractBehavior = op.Behaviors.Find<DataContractSerializerOperationBehavior>() as DataContractSerializerOperationBehavior;
                if (dataContractBehavior != null)
                {
                    dataContractBehavior.MaxItemsInObjectGraph = Constants.MaxCommItems;
                }
            }
            // The client session id header behavior is attached last, after the contract behaviors
            // are configured. It must be added before the channel is opened to take effect.
            ClientSessionIdHeaderHelper.AddClientSessionIdHeaderBehavior<IMapCommandCredentials>(_mapCommandCrendentialsClient);
        }

        /// <summary>
        /// Check if communication is open
        /// </summary>
        public void CommunicationReady()
        {
            var state = _mapCommandCrendentialsClient.State;
            switch (state)
            {
                case CommunicationState.Opened:
                    break;
                case CommunicationState.Opening:
                    {
                        bool commTriesStillValid = true;
                        int triesInOpening = 0;
                        // The wait is bounded at about five seconds. Each pass sleeps 50 ms, and
                        // the loop gives up on the pass where the counter already equals 100, so
                        // at most 101 sleeps, about 5.05 s, happen before it stops.
                        int maxtriesInOpening = 100;
                        while (commTriesStillValid)
                        {
                            // The pause comes before the state is read again. A channel that is
                            // still Opening is polled instead of having Open called on it a second
                            // time.
                            System.Threading.Thread.Sleep(50);

                            var stateAgain = _mapCommandCrendentialsClient.State;
                            switch (stateAgain)
                            {
                                case CommunicationState.Opened:
                                    commTriesStillValid = false;
                                    break;
                                case CommunicationState.Opening:
                                    // The counter is compared before it is incremented, so the
                                    // error is logged once, on the pass after the hundredth wait.
                                    // The method then returns without throwing, even though the
                                    // channel may still not be open.
                                    if (triesInOpening == maxtriesInOpening)
                                    {
                                        _logger.LogError("MAP: A connection could not be opened to the Event Server service, it remained in state Opening.");
                                        commTriesStillValid = false;
                                    }
                                    triesInOpening++;
                                    break;
                                // A channel that faults while opening is only logged here. It is
                                // not replaced on this call; the Faulted branch of the outer
                                // switch handles that on a later call.
                                case CommunicationState.Faulted:
                                    _logger.LogError("MAP: A connection failed while trying to open to the Event Server service.");
                                    commTriesStillValid = false;
                                    break;
                                default:
                                    commTriesStillValid = false;
                                    break;
                            }
                        }
                        
                        break;
                    }
                // A faulted WCF channel cannot be reused, so it is aborted and replaced by a new
                // client built from the same binding and endpoint. The new client is given the same
                // Windows credential, certificate validation, serializer limit and session header
                // that Init set up. Open here is not wrapped in a try, so a timeout or failure
                // propagates to the caller.
                case CommunicationState.Faulted:
                    // no good - abort...
                    _logger.LogError("MAP: Communication was in Faulted state and had to be aborted.");
                    NetworkCredential credential = _mapCommandCrendentialsClient.ClientCredentials.Windows.ClientCredential;
                    _mapCommandCrendentialsClient.Abort();
                    CreateClient(credential);
                    _mapCommandCrendentialsClient.Open();
                    break;
                // This covers Created and Closed. Open on a closed client throws
                // InvalidOperationException, which is logged and swallowed. Callers therefore
                // learn of failure only when the next service call throws.
                default:
                    try
                    {
                        _mapCommandCrendentialsClient.Open();
                    }
                    catch (TimeoutException e)
                    {
                        _logger.LogError("MAP: The connection timed out with this message: {ExceptionMessage}", e.Message);
                    }
                    catch (InvalidOperationException e)
                    {
                        _logger.LogError("MAP: A connection to the Event Server service was invalid this was the message: {ExceptionMessage}", e.Message);

                    }
                    break;
            }
        }

        /// <summary>
        /// Closed the connection with the Map Service 
        /// </summary>
        public void Close()
        {
            // only need to do it if we established the connection earlier.
            if (_mapCommandCrendentialsClient != null)
            {
                // Always close the connection in the way that is expected 
                // to work. Else the server might get in trouble
                var state = _mapCommandCrendentialsClient.State;
                switch (state)
                {
                    // A client already Closed or Closing is left as it is and the field is kept.
                    // That makes the early exit repeatable.
                    case CommunicationState.Closed:
                    case CommunicationState.Closing:
                        break;
                    default:
                        // Close does a graceful shutdown and can throw on a faulted channel, so a
                        // faulted client is aborted instead.
                        if (_mapCommandCrendentialsClient.State != CommunicationState.Faulted)
                        {
                            _mapCommandCrendentialsClient.Close();
                        }
                        else
                        {
                            _mapCommandCrendentialsClient.Abort();
                        }
                        // Clearing the field makes a second Close a no-op. After this, every
                        // service method and CommunicationReady would dereference null until Init
                        // runs again.
                        _mapCommandCrendentialsClient = null;
                        break;
                }
            }
        }

        /// <summary>
        /// Creates a new object 
        /// </summary>
        /// <param name="createObject">The object to be created</param>
        /// <returns>The newly created object</returns>
        public MapCommandToken.VisualElement CreateObject(CommObjects.CreateObject createObject)
        {
            // Requests go out in the service's shape, made by the old converter, and replies come
            // back in the client's shape, made by the new converter. The cast type passed in must
            // match the cast applied to the result.
            var ve = (VisualElement)_oldConverter.ConvertToOldVisualElement(createObject.VisualElem, typeof(VisualElement));
            var result = _mapCommandCrendentialsClient.CreateObject(ve);
            return (MapCommandToken.VisualElement)_newConverter.ConvertToNewVisualElement(result, typeof(MapCommandToken.VisualElement));
        }

        /// <summary>
        /// Creates new objects
        /// </summary>
        /// <param name="createObjects">The objects to be created</param>
        /// <returns>The newly created objects</returns>
        public MapCommandToken.VisualElement[] CreateObjects(CommObjects.CreateObjects createObjects)
        {
            var ve = (VisualElement[])_oldConverter.ConvertToOldVisualElements(createObjects.VisualElem, typeof(VisualElement[]));
            var result = _mapCommandCrendentialsClient.CreateObjects(ve);
            return (MapCommandToken.VisualElement[])_newConverter.ConvertToNewVisualElements(result, typeof(MapCommandToken.VisualElement[]));
        }

        /// <summary>
        /// Update an already existing object
        /// </summary>
        /// <param name="updateObject">the object to be updated</param>
        /// <returns>the new timestamp of the object</returns>
        public DateTime UpdateObject(CommObjects.UpdateObject updateObject)
        {
            var ve = (VisualElement)_oldConverter.ConvertToOldVisualElement(updateObject.VisualElem, typeof(VisualElement));
            // Only the new timestamp is returned. ForceUpdate is passed through unchanged and
            // decides server-side whether a stale timestamp is accepted.
            return _mapCommandCrendentialsClient.UpdateObject(ve, updateObject.ForceUpdate);
        }

        /// <summary>
        /// Update an already existing object
        /// </summary>
        /// <param name="updateObjects">the objects to be updated</param>
        /// <returns>the new timestamps of the object</returns>
        public DateTime[] UpdateObjects(CommObjects.UpdateObjects updateObjects)
        {
            var ve = (VisualElement[])_oldConverter.ConvertToOldVisualElements(updateObjects.VisualElem, typeof(VisualElement[]));
            return _mapCommandCrendentialsClient.UpdateObjects(ve, updateObjects.ForceUpdate);
        }

        /// <summary>
        /// Update the name of an already existing visual element
        /// </summary>
        /// <param name="updateNameObject">the object that contains the id of the visual element, the new name and the timestamp</param>
        /// <returns>the new timestamp of the visual element</returns>
        public DateTime UpdateName(CommObjects.UpdateNameObject updateNameObject)
        {
            // The caller's timestamp is sent so the service can compare it with the stored one.
            // This call needs no conversion because it sends only scalar fields.
            return _mapCommandCrendentialsClient.UpdateName(updateNameObject.ID, updateNameObject.OwnerID, updateNameObject.Name, updateNameObject.TimeStamp, updateNameObject.ForceUpdate);
        }

        /// <summary>
        /// Get a specified visual element 
        /// </summary>
        /// <param name="getObject">The getObject containing the id of the object that needs to be retrieved</param>
        /// <returns>The requested visual element</returns>
        public MapCommandToken.VisualElement GetObject(CommObjects.GetObject getObject)
        {
            var result = _mapCommandCrendentialsClient.GetObject(getObject.ID, getObject.OwnerID);
            return (MapCommandToken.VisualElement)_newConverter.ConvertToNewVisualElement(result, typeof(MapCommandToken.VisualElement));
        }

        /// <summary>
        /// Get a list of all children of these specified types.
        /// Can search through multiple levels if they are specified
        /// </summary>
        /// <param name="getAllObjectsOfType">The object that is needed to complete the request</param>
        /// <returns>A tree of types containing all relations that fit the description followed by all objects that are also fit into the description</returns>
        public MapCommandToken.TypeForTree[] GetAllObjectsOfType(CommObjects.GetAllObjectsOfType getAllObjectsOfType)
        {
            var result = _mapCommandCrendentialsClient.GetAllObjectsOfType(getAllObjectsOfType.Type, getAllObjectsOfType.RelationType, getAllObjectsOfType.ElementId, getAllObjectsOfType.MaxLevels, getAllObjectsOfType.IncludeRoot);
            return (MapCommandToken.TypeForTree[])_newConverter.ConvertToNewTypeForTrees(result, typeof(MapCommandToken.TypeForTree[]));
        }

        /// <summary>
        /// Get a list of all visual child elements of a specified visual element
        /// </summary>
        /// <param name="onVisualElementObject">The parent visual element ID</param>
        /// <returns>A list of all the visual element children of the given visual element</returns>
        public MapCommandToken.VisualElement[] GetAllObjectsOnVisualElement(CommObjects.OnVisualElementObject onVisualElementObject)
        {
            var result = _mapCommandCrendentialsClient.GetAllObjectsOnVisualElement(onVisualElementObject.ID);
            return (MapCommandToken.VisualElement[])_newConverter.ConvertToNewVisualElements(result, typeof(MapCommandToken.VisualElement[]));
        }

        /// <summary>
        /// Get a list containing the IDs of all the objects on the given visual element.
        /// </summary>
        /// <param name="getAllObjectIDsOnVisualElement">The onVisualElementObject that is needed to complete the request</param>
        /// <returns>A list containing the type ids of all objects on the given visual element</returns>
        public MapCommandToken.TypeID[] GetAllObjectIdsOnVisualElement(CommObjects.GetAllObjectIDsOnVisualElement getAllObjectIDsOnVisualElement)
        {
            var result = _mapCommandCrendentialsClient.GetAllObjectIDsOnVisualElement(getAllObjectIDsOnVisualElement.ID);
            return (MapCommandToken.TypeID[])_newConverter.ConvertToNewTypeIds(result, typeof(MapCommandToken.TypeID[]));
        }

        /// <summary>
        /// Get a list containing the IDs of all the objects on the GPS object.
        /// </summary>
        /// <param name="getObjectsWithinGpsArea">The GPSObject that is needed to complete the request</param>
        /// <returns>A list containing the visual elements within the GPS object.</returns>
        public MapCommandToken.VisualElement[] GetObjectsWithinGPSArea(CommObjects.GetObjectsWithinGPSArea getObjectsWithinGpsArea)
        {
            // The area is converted to the service's Bounds type before the query, because the
            // service contract does not accept the client's area type.
            var bounds = (Bounds)_oldConverter.ConvertToOldBounds(getObjectsWithinGpsArea.Area, typeof(Bounds));
            var result = _mapCommandCrendentialsClient.GetObjectsWithinGPSArea(bounds);
            return (MapCommandToken.VisualElement[])_newConverter.ConvertToNewVisualElements(result, typeof(MapCommandToken.VisualElement[]));
        }

        /// <summary>
        /// Delete a visual element
        /// </summary>
        /// <param name="deleteObject">the object that contains the visual element to be deleted</param>
        public void DeleteObject(CommObjects.DeleteObject deleteObject)
        {
            var ve = (VisualElement)_oldConverter.ConvertToOldVisualElement(deleteObject.ElementToDelete, typeof(VisualElement));
            _mapCommandCrendentialsClient.DeleteObject(ve);
        }

        /// <summary>
        /// Delete visual elements
        /// </summary>
        /// <param name="deleteObjects">the objects that contains the visual elements to be deleted</param>
        public void DeleteObjects(CommObjects.DeleteObjects deleteObjects)
        {
            var ve = (VisualElement[])_oldConverter.ConvertToOldVisualElements(deleteObjects.ElementsToDelete, typeof(VisualElement[]));
            _mapCommandCrendentialsClient.DeleteObjects(ve);
        }

        /// <summary>
        /// Deletes a visual element and/or its child visual elements.
        /// </summary>
        public void DeleteObjectAndChildObjects(CommObjects.DeleteObjectAndChildObjects deleteObjectAndChildObjects)
        {
            // Only ids and the recursive flag are sent. The element is not converted, unlike
            // DeleteObject.
            _mapCommandCrendentialsClient.DeleteObjectAndChildObjects(deleteObjectAndChildObjects.ID, deleteObjectAndChildObjects.visualownerID, deleteObjectAndChildObjects.recursive);
        }

        /// <summary>
        /// Gets all the visual element changes given a certain timestamp
        /// </summary>
        /// <param name="getVisualElementChanges">Includes the timestamp and the timeout used for the requests</param>
        /// <returns>an array of all visual element changes</returns>
        public MapCommandToken.VisualElementChange[] GetVisualElementChanges(CommObjects.GetVisualElementChanges getVisualElementChanges)
        {
            // The timestamp marks where changes are counted from, and the timeout is sent to the
            // service along with the other fields. A call can therefore block for up to that
            // timeout, subject to the binding's send timeout from Init.
            var result = _mapCommandCrendentialsClient.GetVisualElementChanges(getVisualElementChanges.IncludeSubElementChanges, getVisualElementChanges.IgnoreCleanup, getVisualElementChanges.ID, getVisualElementChanges.Timestamp, getVisualElementChanges.Timeout);
            return (MapCommandToken.VisualElementChange[])_newConverter.ConvertToNewVisualElementChanges(result, typeof(MapCommandToken.VisualElementChange[]));
        }

        /// <summary>
        /// Gets all the type changes change given a certain timestamp
        /// </summary>
        /// <param name="getTypeChanged">Includes the timestamp and the timeout used for the requests and the type</param>
        /// <returns>a MapCommandToken.TypeChanged object</returns>
        public MapCommandToken.TypeChanged GetTypeChanged(CommObjects.GetTypeChanged getTypeChanged)
        {
            var result = _mapCommandCrendentialsClient.GetTypeChanged(getTypeChanged.Types, getTypeChanged.Timestamp, getTypeChanged.Timeout);
            return (MapCommandToken.TypeChanged)_newConverter.ConvertToNewTypeChanged(result, typeof(MapCommandToken.TypeChanged));
        }

        /// <summary>
        /// Get all active plug-ins
        /// </summary>
        /// <param name="getPlugIns">Include nothing at the moment</param>
        /// <returns>a array of all the MapPlugIn-objects</returns>
        public MapCommandToken.MapPlugIn[] GetPlugins(CommObjects.GetPlugIns getPlugIns)
        {
            // The request object is not used, since the service operation takes no arguments.
            var result = _mapCommandCrendentialsClient.GetPlugIns();
            return (MapCommandToken.MapPlugIn[])_newConverter.ConvertToNewMapPlugins(result, typeof(MapCommandToken.MapPlugIn[]));
        }

        /// <summary>
        /// Get all plug-in items
        /// </summary>
        /// <param name="getPlugInItems">Include nothing at the moment</param>
        /// <returns>a MapCommandToken.MapPluginItems-object</returns>
        public MapCommandToken.MapPlugInItems GetPluginItems(CommObjects.GetPlugInItems getPlugInItems)
        {
            var result = _mapCommandCrendentialsClient.GetPlugInItems();
            return (MapCommandToken.MapPlugInItems)_newConverter.ConvertToNewMapPluginItems(result, typeof(MapCommandToken.MapPlugInItems));
        }

        /// <summary>
        /// Get icon data for the specified icon
        /// </summary>
        /// <param name="getIconData">Includes the item type and the icon ID of the icon one wants to retrieve</param>
        /// <returns>an array of bytes containing the icon data</returns>
        public byte[] GetIconData(CommObjects.GetIconData getIconData)
        {
            // Icon bytes are returned as received from the service, with no conversion.
            var result = _mapCommandCrendentialsClient.GetIconData(getIconData.ItemType, getIconData.IconID);
            return result;
        }

        /// <summary>
        /// Get plug-in item changes
        /// </summary>
        /// <param name="getPlugInItemChanges">Includes since and timeout</param>
        /// <returns>a MapCommandToken.MapPluginItems-object</returns>
        public MapCommandToken.MapPlugInItems GetPluginItemChanges(CommObjects.GetPlugInItemChanges getPlugInItemChanges)
        {
            var result = _mapCommandCrendentialsClient.GetPlugInItemChanges(getPlugInItemChanges.Since, getPlugInItemChanges.TimeOut);
            return (MapCommandToken.MapPlugInItems)_newConverter.ConvertToNewMapPluginItems(result, typeof(MapCommandToken.MapPlugInItems));
        }

        /// <summary>
        /// Activate a plug-in action
        /// </summary>
        /// <param name="activatePlugInAction">Includes the type id, item id and action id</param>
        public void ActivatePlugInAction(CommObjects.ActivatePlugInAction activatePlugInAction)
        {
            _mapCommandCrendentialsClient.ActivatePlugInAction(activatePlugInAction.TypeID, activatePlugInAction.ItemID, activatePlugInAction.ActionID);
        }


        /// <summary>
        /// This is the same as GetPluginItemChanges, but it also filters by kinds and language.
        /// </summary>
        public MapCommandToken.MapPlugInItems GetPlugInItemChangesExtended(CommObjects.GetPlugInItemChangesExtended getPlugInItemChangesExtended)
        {
            var result = _mapCommandCrendentialsClient.GetPlugInItemChangesExtended(getPlugInItemChangesExtended.Timestamp, getPlugInItemChangesExtended.Timeout, getPlugInItemChangesExtended.Kinds, getPlugInItemChangesExtended.Language);
            return (MapCommandToken.MapPlugInItems)_newConverter.ConvertToNewMapPluginItems(result, typeof(MapCommandToken.MapPlugInItems));
        }

        public MapCommandToken.MapPlugInItems GetPlugInItemsExtended(CommObjects.GetPlugInItemsExtended getPlugInItemsExtended)
        {
            var result = _mapCommandCrendentialsClient.GetPlugInItemsExtended(getPlugInItemsExtended.Kinds, getPlugInItemsExtended.Language);
            return (MapCommandToken.MapPlugInItems)_newConverter.ConvertToNewMapPluginItems(result, typeof(MapCommandToken.MapPlugInItems));
        }

        public MapCommandToken.MapPlugIn[] GetPlugInsExtended(CommObjects.GetPlugInsExtended getPlugInsExtended)
        {
            var result = _mapCommandCrendentialsClient.GetPlugInsExtended(getPlugInsExtended.Kinds, getPlugInsExtended.Language);
            return (MapCommandToken.MapPlugIn[])_newConverter.ConvertToNewMapPlugins(result, typeof(MapCommandToken.MapPlugIn[]));
        }

    }
}
