using Microsoft.Extensions.Logging;
using System;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using System.ServiceModel.Channels;
using VideoOS.Common.Telemetry;
using VideoOS.EventServer.Communication.Headers;
using VideoOS.Platform.Util;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Common.Login;
using VideoOS.RemoteClient.Plugin.Map.Communication.Converters;
using VideoOS.EventServer.Communication.Map.Client;
using VisualElem = VideoOS.EventServer.Communication.Map.Client.VisualElement;
using MapCommandToken = VideoOS.EventServer.Communication.Map.Client;

namespace VideoOS.RemoteClient.Plugin.Map.Communication.Services
{
    /// <summary>
    /// The object does the actual call to the Map service. This class is used when token-based authentication is used to authenticate the client.
    /// </summary>
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    internal class MapToken : IMapService
    {
        /// <summary>
        /// All messages go to the shared client log category.
        /// </summary>
        private readonly ILogger _logger = Telemetry.ProcessLoggerFactoryInstance.CreateLogger(Constants.LogClientLogName);

        /// <summary>
        /// The endpoint is kept so that the binding and address stay tied to the factory built in
        /// Init.
        /// </summary>
        private EndpointAddress _ep;
        private ChannelFactory<IMapCommandToken2Channel> _mapCommandTokenFactory = null;
        private IMapCommandToken2Channel _mapCommandTokenClient = null;
        private IControllerManager _controllerManager;
        private Guid _serverId;
        private IHttpBindingFactory _httpBindingFactory;

        /// <summary>
        /// Init the communication parts.
        /// </summary>
        /// <param name="serverAddress">Base address of the server.</param>
        /// <param name="controllerManager">Object to get the login token from.</param>
        /// <param name="serverId">Server Id to get the login token for.</param>
        /// <param name="oldConverter">Converter to use for converting new objects to old objects.</param>
        public void Init(string serverAddress, IControllerManager controllerManager,
            Guid serverId, OldConverterBase oldConverter)
        {
            // The manager and server id are stored instead of a token, so every call fetches a
            // current login token for this server. A token that has been renewed since Init is
            // therefore picked up automatically.
            _controllerManager = controllerManager;
            _serverId = serverId;
            _httpBindingFactory = new HttpBindingFactory();

            // The base address is used as given and must end with a slash. For example, a base
            // ending in ".../" becomes ".../Central/MapServiceToken2".
            string address = serverAddress;
            address += "Central/MapServiceToken2";
            _ep = new EndpointAddress(address);

            // The send timeout comes from a shared constant, so every call made through this
            // channel uses the same limit.
            var httpBinding = _httpBindingFactory.CreateHttpBinding(address, Constants.CommSendTimeout);

            // Communication with the Map Command
            _mapCommandTokenFactory = new ChannelFactory<IMapCommandToken2Channel>(httpBinding, _ep);
            // Check for size of object graph
            foreach (System.ServiceModel.Description.OperationDescription op in _mapCommandTokenFactory.Endpoint.Contract.Operations)
            {
                // Raising MaxItemsInObjectGraph on each operation lets large element collections
                // deserialize. Without it, big responses would exceed the serializer's item limit
                // and fail.
                System.ServiceModel.Description.DataContractSerializerOperationBehavior dataContractBehavior =
                        op.Behaviors.Find<System.ServiceModel.Description.DataContractSerializerOperationBehavior>()
                        as System.ServiceModel.Description.DataContractSerializerOperationBehavior;
                if (dataContractBehavior != null)
                    dataContractBehavior.MaxItemsInObjectGraph = Constants.MaxCommItems;
            }

            // the client controlling the system needs to pass the client session ID to some servers
            // add the soap header
            ClientSessionIdHeaderHelper.AddClientSessionIdHeaderBehavior(_mapCommandTokenFactory);
            // The channel is created but not opened here. CommunicationReady does the opening, so
            // it must run before the first service call.
            _mapCommandTokenClient = _mapCommandTokenFactory.CreateChannel();
        }

        /// <summary>
        /// Wait for communication to be setup
        /// </summary>
        public void CommunicationReady()
        {
            // This reads the channel state once and either reuses the channel, waits for it,
            // replaces it or opens it. It must run after Init, because before then the channel is
            // null.
            switch (_mapCommandTokenClient.State)
            {
                case CommunicationState.Opened:
                    break;
                // A faulted WCF channel cannot be reused or reopened. It is aborted rather than
                // closed, because Close on a faulted channel throws. A fresh channel from the same
                // factory then replaces it, so the factory has to outlive every channel it
                // creates.
                case CommunicationState.Faulted:
                    _logger.LogError("MAP: Communication was in Faulted state and had to be aborted.");
                    _mapCommandTokenClient.Abort();
                    _mapCommandTokenClient = _mapCommandTokenFactory.CreateChannel();
                    // Open on the replacement channel is not wrapped in the timeout and
                    // invalid-operation handling used below, so a failure here reaches the caller.
                    _mapCommandTokenClient.Open();
                    break;
                // While the channel reports Opening, this polls every 50 ms and returns once it
                // reports Opened. After 100 polls, about five seconds, one error is logged and the
                // counter keeps counting. Polling itself goes on after that log, so this call
                // blocks for as long as the channel stays in Opening.
                case CommunicationState.Opening:
                    {
                        bool waitAgain = true;
                        int maxWaitAgain = 100;
                        int numWaited = 0;
                        while (waitAgain)
                        {
                            System.Threading.Thread.Sleep(50);
                            switch (_mapCommandTokenClient.State)
                            {
                                case CommunicationState.Opened:
                                    waitAgain = false;
                                    break;
                                case CommunicationState.Opening:
                                    {
                                        // The equality test logs the stuck-in-Opening error
                                        // exactly once, on the 101st poll. Later polls pass this
                                        // count, so the error is not repeated.
                                        if (numWaited == maxWaitAgain)
                                        {
                                            _logger.LogError("MAP: A connection could not be opened to the Event Server service, it remained in state Opening.");
                                        }
                                        numWaited += 1;
                                        break;
                                    }
                                case CommunicationState.Faulted:
                                    // A channel that faults while opening is logged here, and the
                                    // wait ends on this branch.
                                    _logger.LogError("MAP: A connection failed while trying to open to the Event Server service.");
                                    waitAgain = false;
                                    break;
                                default:
                                    waitAgain = false;
                                    break;
                            }
                        }

                        break;
                    }
                // Covers Created and any other state. Timeout and invalid-operation failures are
                // only logged, so the caller gets back a channel that may still be unopened and
                // learns of the problem at the first service call.
                default:
                    try
                    {
                        // Open is synchronous and limited by the binding's timeouts.
                        _mapCommandTokenClient.Open();
                    }
                    catch (TimeoutException e)
                    {
                        _logger.LogError("MAP: The connection timed out with this message: {ExceptionMessage}", e.Message);
                    }
                    catch (InvalidOperationException exception)
                    {
                        _logger.LogError("MAP: A connection to the Event Server service was invalid this was the message: {ExceptionMessage}", exception.Message);
                    }
                    break;
            }
        }

        /// <summary>
        /// Close connection.
        /// Should always be called to close a connection.
        /// </summary>
        public void Close()
        {
            // Close is safe to call more than once, because each field is nulled once it has been
            // released.
            if (_mapCommandTokenClient != null)
            {
                CommunicationState state = _mapCommandTokenClient.State;
                // A channel that is already Closed or Closing is left alone. Calling Close on it
                // again is not needed.
                if (state != CommunicationState.Closed && state != CommunicationState.Closing)
                {
                    // A faulted channel is aborted rather than closed, because Close on a faulted
                    // channel throws.
                    if (state == CommunicationState.Faulted)
                        _mapCommandTokenClient.Abort();
                    else
                        _mapCommandTokenClient.Close();
                    _mapCommandTokenClient.Dispose();
                    _mapCommandTokenClient = null;
                }

                // The factory is closed after its channel. Once it is closed, no new channel can
                // be created for this instance without calling Init again.
                if (_mapCommandTokenFactory != null)
                {
                    _mapCommandTokenFactory.Close();
                    _mapCommandTokenFactory = null;
                }
            }
        }

        /// <summary>
        /// Create a new map object using the new token-based authentication.
        /// </summary>
        /// <param name="createObject">The object to create the map object.</param>
        /// <returns>A new <see cref="VisualElem"/> object instance.</returns>
        public VisualElem CreateObject(VideoOS.RemoteClient.Plugin.Map.Communication.CommObjects.CreateObject createObject)
        {
            // Every service call below follows the same pattern. The login token is requested
            // fresh for the stored server id, and the request object is unpacked into the
            // contract's own parameters. An expired or missing token is handled by the server, not
            // here.
            return _mapCommandTokenClient.CreateObject(_controllerManager.ServerCommandController.GetLoginToken(_serverId), createObject.VisualElem);
        }
        /// <summary>
        /// Create multiple map objects using the new token-based authentication.
        /// </summary>
        /// <param name="createObjects">The collection of map object parameters used to create new objects.</param>
        /// <returns>An array of new <see cref="VisualElem"/> objects.</returns>
        public VisualElem[] CreateObjects(VideoOS.RemoteClient.Plugin.Map.Communication.CommObjects.CreateObjects createObjects)
        {
            return _mapCommandTokenClient.CreateObjects(_controllerManager.ServerCommandController.GetLoginToken(_serverId), createObjects.VisualElem);
        }
        /// <summary>
        /// Update a map object using the new token-based authentication.
        /// </summary>
        /// <param name="updateObject">The object to update.</param>
        /// <returns>Returns the time stamp in server time when the object was updated or created.</returns>
        public DateTime UpdateObject(VideoOS.RemoteClient.Plugin.Map.Communication.CommObjects.UpdateObject updateObject)
        {
            return _mapCommandTokenClient.UpdateObject(_controllerManager.ServerCommandController.GetLoginToken(_serverId), updateObject.VisualElem, updateObject.ForceUpdate);
        }
        /// <summary>
        /// Update multiple map objects using the new token-based authentication.
        /// </summary>
        /// <param name="updateObjects">The collection of map objects to update.</param>
        /// <returns>An array of update or create <see cref="DateTime"/>stamps in server time.</returns>
        public DateTime[] UpdateObjects(VideoOS.RemoteClient.Plugin.Map.Communication.CommObjects.UpdateObjects updateObjects)
        {
            return _mapCommandTokenClient.UpdateObjects(_controllerManager.ServerCommandController.GetLoginToken(_serverId), updateObjects.VisualElem, updateObjects.ForceUpdate);
        }
        /// <summary>
        /// Update map object name using the new token-based authentication.
        /// </summary>
        /// <param name="updateNameObject">The map object name update info.</param>
        /// <returns>The <see cref="DateTime"/> the object was updated or created on the server.</returns>
        public DateTime UpdateName(VideoOS.RemoteClient.Plugin.Map.Communication.CommObjects.UpdateNameObject updateNameObject)
        {
            // The timestamp is passed along with ForceUpdate. This lets the server compare
            // versions, and ForceUpdate decides whether a stale timestamp may still overwrite the
            // name.
            return _mapCommandTokenClient.UpdateName(_controllerManager.ServerCommandController.GetLoginToken(_serverId), updateNameObject.ID, updateNameObject.OwnerID, updateNameObject.Name, updateNameObject.TimeStamp, updateNameObject.ForceUpdate);
        }
        /// <summary>
        /// Get map object using the new token-based authentication.
        /// </summary>
        /// <param name="getObject">Object contains token and get objects data.</param>
        /// <returns>New <see cref="VisualElem"/> object instance.</returns>
        public VisualElem GetObject(VideoOS.RemoteClient.Plugin.Map.Communication.CommObjects.GetObject getObject)
        {
            return _mapCommandTokenClient.GetObject(_controllerManager.ServerCommandController.GetLoginToken(_serverId), getObject.ID, getObject.OwnerID);
        }
        /// <summary>
        /// Get map objects of a given type using the new token based authentication.
        /// </summary>
        /// <param name="getAllObjectsOfType">Object with token with information about the object types to fetch.</param>
        /// <returns>An array of type and id for all node objects.</returns>
        public TypeForTree[] GetAllObjectsOfType(VideoOS.RemoteClient.Plugin.Map.Communication.CommObjects.GetAllObjectsOfType getAllObjectsOfType)
        {
            // MaxLevels and IncludeRoot are passed through without change. Any limit on how deep
            // the server walks the tree is applied on the server side.
            return _mapCommandTokenClient.GetAllObjectsOfType(_controllerManager.ServerCommandController.GetLoginToken(_serverId), getAllObjectsOfType.Type, getAllObjectsOfType.RelationType, getAllObjectsOfType.ElementId, getAllObjectsOfType.MaxLevels, getAllObjectsOfType.IncludeRoot);
        }
        /// <summary>
        /// Get map objects assigned to a map canvas using the new token-based authentication.
        /// </summary>
        /// <param name="onVisualElementObject">Object with token and information about the map canvas.</param>
        /// <returns>A collection of new <see cref="VisualElem"/> object instances.</returns>
        public VisualElem[] GetAllObjectsOnVisualElement(VideoOS.RemoteClient.Plugin.Map.Communication.CommObjects.OnVisualElementObject onVisualElementObject)
        {
            return _mapCommandTokenClient.GetAllObjectsOnVisualElement(_controllerManager.ServerCommandController.GetLoginToken(_serverId), onVisualElementObject.ID);
        }
        /// <summary>
        /// Get map objects assigned to a map canvas using the new token-based authentication.
        /// </summary>
        /// <param name="getAllObjectIDsOnVisualElement">Object with token and information about which map canvas to fetch objects on.</param>
        /// <returns>A collection of new<see cref="TypeID"/> object instances.</returns>
        public TypeID[] GetAllObjectIdsOnVisualElement(VideoOS.RemoteClient.Plugin.Map.Communication.CommObjects.GetAllObjectIDsOnVisualElement getAllObjectIDsOnVisualElement)
        {
            return _mapCommandTokenClient.GetAllObjectIDsOnVisualElement(_controllerManager.ServerCommandController.GetLoginToken(_serverId), getAllObjectIDsOnVisualElement.ID);
        }
        /// <summary>
        /// Get map objects with GPS positions within an area using the new token-based authentication.
        /// </summary>
        /// <param name="getObjectsWithinGpsArea">Object with token and information about the area.</param>
        /// <returns>A collection of Visual Elems</returns>
        public VisualElem[] GetObjectsWithinGPSArea(VideoOS.RemoteClient.Plugin.Map.Communication.CommObjects.GetObjectsWithinGPSArea getObjectsWithinGpsArea)
        {
            return _mapCommandTokenClient.GetObjectsWithinGPSArea(_controllerManager.ServerCommandController.GetLoginToken(_serverId), getObjectsWithinGpsArea.Area);
        }
        /// <summary>
        /// Delete map object using the new token-based authentication.
        /// </summary>
        /// <param name="deleteObject">Object with token and information about the map object to delete.</param>
        public void DeleteObject(VideoOS.RemoteClient.Plugin.Map.Communication.CommObjects.DeleteObject deleteObject)
        {
            _mapCommandTokenClient.DeleteObject(_controllerManager.ServerCommandController.GetLoginToken(_serverId), deleteObject.ElementToDelete);
        }
        /// <summary>
        /// Delete map objects using the new token-based authentication.
        /// </summary>
        /// <param name="deleteObjects">Object with token and a collection of information about map objects to delete.</param>
        public void DeleteObjects(VideoOS.RemoteClient.Plugin.Map.Communication.CommObjects.DeleteObjects deleteObjects)
        {
            _mapCommandTokenClient.DeleteObjects(_controllerManager.ServerCommandController.GetLoginToken(_serverId), deleteObjects.ElementsToDelete);
        }
        /// <summary>
        /// Delete map object and its children if any using the new token-based authentication.
        /// </summary>
        /// <param name="deleteObjectAndChildObjects">Object with token and a collection of information about map objects to delete including child objects.</param>
        public void DeleteObjectAndChildObjects(VideoOS.RemoteClient.Plugin.Map.Communication.CommObjects.DeleteObjectAndChildObjects deleteObjectAndChildObjects)
        {
            // The recursive flag is passed through as given. Whether child objects are removed
            // along with the element depends on it.
            _mapCommandTokenClient.DeleteObjectAndChildObjects(_controllerManager.ServerCommandController.GetLoginToken(_serverId), deleteObjectAndChildObjects.ID, deleteObjectAndChildObjects.visualownerID, deleteObjectAndChildObjects.recursive);
        }
        /// <summary>
        /// Get visual elements that changed on the server from the new token-based authentication.
        /// </summary>
        /// <param name="getVisualElementChanges">Object with token and information about the layer and time to check for updates.</param>
        /// <returns>An array of <see cref="VisualElementChange"/> objects</returns>
        public VisualElementChange[] GetVisualElementChanges(VideoOS.RemoteClient.Plugin.Map.Communication.CommObjects.GetVisualElementChanges getVisualElementChanges)
        {
            // The timeout is sent to the server along with the timestamp. A long wait for changes
            // must still fit inside the binding's send timeout, or the call fails on the client
            // side first.
            return _mapCommandTokenClient.GetVisualElementChanges(_controllerManager.ServerCommandController.GetLoginToken(_serverId),
                getVisualElementChanges.IncludeSubElementChanges, getVisualElementChanges.IgnoreCleanup,
                getVisualElementChanges.ID, getVisualElementChanges.Timestamp, getVisualElementChanges.Timeout);
        }
        /// <summary>
        /// Get information about which types of objects that have changed using the new token-based authentication.
        /// </summary>
        /// <param name="getTypeChanged">Object with token and information about the types to get changes to.</param>
        /// <returns>A <see cref="MapCommandToken.TypeChanged"/> object.</returns>
        public TypeChanged GetTypeChanged(VideoOS.RemoteClient.Plugin.Map.Communication.CommObjects.GetTypeChanged getTypeChanged)
        {
            return _mapCommandTokenClient.GetTypeChanged(_controllerManager.ServerCommandController.GetLoginToken(_serverId), getTypeChanged.Types, getTypeChanged.Timestamp, getTypeChanged.Timeout);
        }
        /// <summary>
        /// Get all loaded plugins using the new token-based authentication.
        /// </summary>
        /// <returns>An array of <see cref="MapCommandToken.MapPlugIn"/> objects.</returns>
        public MapPlugIn[] GetPlugins(VideoOS.RemoteClient.Plugin.Map.Communication.CommObjects.GetPlugIns getPlugIns)
        {
            // The request object carries no data this contract needs, so only the token is sent.
            return _mapCommandTokenClient.GetPlugIns(_controllerManager.ServerCommandController.GetLoginToken(_serverId));
        }
        /// <summary>
        /// Get all plugin items using the new token-based authentication.
        /// </summary>
        /// <returns>An <see cref="MapCommandToken.MapPlugInItems"/> object.</returns>
        public MapPlugInItems GetPluginItems(VideoOS.RemoteClient.Plugin.Map.Communication.CommObjects.GetPlugInItems getPlugInItems)
        {
            return _mapCommandTokenClient.GetPlugInItems(_controllerManager.ServerCommandController.GetLoginToken(_serverId));
        }
        /// <summary>
        /// Get icon data for a id using the new token-based authentication.
        /// </summary>
        /// <param name="getIconData">Object with token and information used to get icon data.</param>
        /// <returns>An array of bytes holding the icon data.</returns>
        public byte[] GetIconData(VideoOS.RemoteClient.Plugin.Map.Communication.CommObjects.GetIconData getIconData)
        {
            return _mapCommandTokenClient.GetIconData(_controllerManager.ServerCommandController.GetLoginToken(_serverId), getIconData.ItemType, getIconData.IconID);
        }
        /// <summary>
        /// Get plugin item changes using the new token-based authentication.
        /// </summary>
        /// <param name="getPlugInItemChanges">Object with token and information about when to get changes since.</param>
        /// <returns>An <see cref="MapCommandToken.MapPlugInItems"/> object.</returns>
        public MapPlugInItems GetPluginItemChanges(VideoOS.RemoteClient.Plugin.Map.Communication.CommObjects.GetPlugInItemChanges getPlugInItemChanges)
        {
            // As with visual element changes, this call may wait on the server for up to TimeOut,
            // so that value should stay below the send timeout.
            return _mapCommandTokenClient.GetPlugInItemChanges(_controllerManager.ServerCommandController.GetLoginToken(_serverId), getPlugInItemChanges.Since, getPlugInItemChanges.TimeOut);
        }
        /// <summary>
        /// Activate a PlugIn item action using the new token-based authentication.
        /// </summary>
        /// <param name="activatePlugInAction">Object with token and information required to activate a PlugIn item action.</param>
        public void ActivatePlugInAction(VideoOS.RemoteClient.Plugin.Map.Communication.CommObjects.ActivatePlugInAction activatePlugInAction)
        {
            _mapCommandTokenClient.ActivatePlugInAction(_controllerManager.ServerCommandController.GetLoginToken(_serverId), activatePlugInAction.TypeID, activatePlugInAction.ItemID, activatePlugInAction.ActionID);
        }
        /// <summary>
        /// Get plugin item changes using the new token-based authentication.
        /// </summary>
        /// <param name="getPlugInItemChangesExtended">Object with token and information about when to get changes since.</param>
        /// <returns>An <see cref="MapCommandToken.MapPlugInItems"/> object.</returns>
        public MapPlugInItems GetPlugInItemChangesExtended(VideoOS.RemoteClient.Plugin.Map.Communication.CommObjects.GetPlugInItemChangesExtended getPlugInItemChangesExtended)
        {
            return _mapCommandTokenClient.GetPlugInItemChangesExtended(_controllerManager.ServerCommandController.GetLoginToken(_serverId), getPlugInItemChangesExtended.Timestamp, getPlugInItemChangesExtended.Timeout, getPlugInItemChangesExtended.Kinds, getPlugInItemChangesExtended.Language);
        }
        /// <summary>
        /// Get all plugin items using the new token-based authentication.
        /// </summary>
        /// <returns>An <see cref="MapCommandToken.MapPlugInItems"/> object.</returns>
        public MapPlugInItems GetPlugInItemsExtended(VideoOS.RemoteClient.Plugin.Map.Communication.CommObjects.GetPlugInItemsExtended getPlugInItemsExtended)
        {
            return _mapCommandTokenClient.GetPlugInItemsExtended(_controllerManager.ServerCommandController.GetLoginToken(_serverId), getPlugInItemsExtended.Kinds, getPlugInItemsExtended.Language);
        }
        /// <summary>
        /// Get all loaded plugins using the new token-based authentication.
        /// </summary>
        /// <returns>An array of <see cref="MapCommandToken.MapPlugIn"/> objects.</returns>
        public MapPlugIn[] GetPlugInsExtended(VideoOS.RemoteClient.Plugin.Map.Communication.CommObjects.GetPlugInsExtended getPlugInsExtended)
        {
            return _mapCommandTokenClient.GetPlugInsExtended(_controllerManager.ServerCommandController.GetLoginToken(_serverId), getPlugInsExtended.Kinds, getPlugInsExtended.Language);
        }
    }
}
