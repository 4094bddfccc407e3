/*
 * Connects the map plugin to the Event Server map service over WCF and passes map requests through
 * to it. Init builds the endpoint, binding, channel factory and one channel, and
 * CommunicationReady brings that shared channel to the Opened state by waiting on it, replacing it
 * or opening it. Each map operation converts its plugin request with the old converter, calls the
 * channel with the login token for the configured server, and converts any reply with the new
 * converter. Close shuts down the channel and factory and clears both references, so Init has to
 * run again before any further operation.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Threading;
using VideoOS.Common.Login;
using VideoOS.Diagnostics.Logging;
using VideoOS.EventServer.Communication.Headers;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Plugin.Map.Communication.CommObjects;
using VideoOS.RemoteClient.Plugin.Map.Communication.Converters;
using VideoOS.RemoteClient.Plugin.Map.MapCommandServices;
using VideoOS.EventServer.Communication.Map.Client;
using MapCommandToken = VideoOS.EventServer.Communication.Map.Client;

namespace VideoOS.RemoteClient.Plugin.Map.Communication.Services
{
    internal class MapService : IMapService
    {
        /// <summary>
        /// Endpoint built from the server address in Init and shared by the factory and every
        /// channel it creates.
        /// </summary>
        private EndpointAddress _ep;
        /// <summary>
        /// Kept after Init so CommunicationReady can create a replacement channel when the current
        /// one has faulted.
        /// </summary>
        private ChannelFactory<IMapCommandChannel> _mapCommandFactory;
        /// <summary>
        /// The single channel every operation uses; CommunicationReady may swap it and Close sets
        /// it to null.
        /// </summary>
        private IMapCommandChannel _mapCommandClient;
        private IControllerManager _controllerManager;
        private Guid _serverId;
        /// <summary>
        /// Converts plugin request objects into the Event Server client types before a call; it is
        /// supplied by the caller of Init.
        /// </summary>
        private OldConverterBase _oldConverter;
        /// <summary>
        /// Converts server replies back for the caller. Both converters return object and take a
        /// target Type, so each cast in the methods below must match the Type passed.
        /// </summary>
        private NewConverterBase _newConverter = new NewMapServiceCredentialsConverter();
        private IHttpBindingFactory _httpBindingFactory;

        /// <summary>
        /// Must run before any other member, because every other member dereferences the fields set
        /// here.
        /// </summary>
        public void Init(string serverAddress, IControllerManager controllerManager, Guid serverId, OldConverterBase oldConverter)
        {
            _controllerManager = controllerManager;
            _serverId = serverId;
            _oldConverter = oldConverter;
            _httpBindingFactory = new HttpBindingFactory();

            string serviceURL = serverAddress;
            // The service path is appended with no separator, so serverAddress must already end
            // with a slash.
            serviceURL += "Central/MapService";

            _ep = new EndpointAddress(serviceURL);
            BasicHttpBinding mapCommandBinding = _httpBindingFactory.CreateHttpBinding(serviceURL);
            _mapCommandFactory = new ChannelFactory<IMapCommandChannel>(mapCommandBinding, _ep);
            // Raises the serializer's object-graph limit on every contract operation to
            // Constants.MaxCommItems. Replies with more objects than the default limit would
            // otherwise fail to deserialize.
            foreach (OperationDescription op in _mapCommandFactory.Endpoint.Contract.Operations)
            {
                DataContractSerializerOperationBehavior dataContractBehavior = op.Behaviors.Find<DataContractSerializerOperationBehavior>() as DataContractSerializerOperationBehavior;
                // Operations without a DataContractSerializer behavior keep their settings
                // unchanged.
                if (dataContractBehavior != null)
                {
                    dataContractBehavior.MaxItemsInObjectGraph = Constants.MaxCommItems;
                }
            }
            // Has to happen before CreateChannel, because the factory opens on its first channel
            // and its behaviors can't be changed after that.
            ClientSessionIdHeaderHelper.AddClientSessionIdHeaderBehavior(_mapCommandFactory);

            // The channel is only created here, not opened; opening is left to CommunicationReady.
            _mapCommandClient = _mapCommandFactory.CreateChannel();
        }

        /// <summary>
        /// Returns without an exception in the waiting and open-failure cases; those outcomes are
        /// only logged, so the channel may still not be Opened afterwards.
        /// </summary>
        public void CommunicationReady()
        {
            CommunicationState state = _mapCommandClient.State;
            // Already opened: nothing to do.
            if (state == CommunicationState.Opened) { }
            else if (state == CommunicationState.Opening)
            {
                // The loop keeps running while this is true, so every exit path sets it to false.
                bool exitLoop = true;
                int timeout = 100;
                int tries = 0;
                // A state other than Opened, Opening or Faulted (for example Closed) also ends
                // the loop.
                while (exitLoop)
                {
                    // Polls every 50 ms. tries counts only Opening observations and is checked
                    // before it is incremented, so the wait ends on the 101st Opening observation,
                    // roughly 101 × 50 ms ≈ 5 s.
                    Thread.Sleep(50);
                    CommunicationState innerState = _mapCommandClient.State;
                    if (innerState == CommunicationState.Opened)
                    {
                        exitLoop = false;
                    }
                    else if (innerState == CommunicationState.Opening)
                    {
                        // With timeout 100, the sequence is tries 0, 1, …, 99 passing, then tries
                        // == 100 logging and leaving the loop.
                        if (tries == timeout)
                        {
                            LogManager.GetLogger(Constants.LogClientLogName).LogError("MAP: A connection could not be opened to the Event Server service, it remained in state Opening.");
                            exitLoop = false;
                        }
                        tries++;
                    }
                    else if (innerState == CommunicationState.Faulted)
                    {
                        LogManager.GetLogger(Constants.LogClientLogName).LogError("MAP: A connection failed while trying to open to the Event Server service.");
                        exitLoop = false;
                    }
                    else
                    {
                        exitLoop = false;
                    }
                }
            }
            else if (state == CommunicationState.Faulted)
            {
                // A faulted WCF channel can't be reused, so it is aborted and a fresh channel is
                // taken from the same factory before being opened.
                LogManager.GetLogger(Constants.LogClientLogName).LogError("MAP: Communication was in Faulted state and had to be aborted.");
                _mapCommandClient.Abort();
                _mapCommandClient = _mapCommandFactory.CreateChannel();
                // Unlike the branch below, this Open is not wrapped in a try, so its exceptions
                // reach the caller.
                _mapCommandClient.Open();
            }
            else
            {
                // Covers the remaining states, such as Created; a TimeoutException or
                // InvalidOperationException from Open is logged and not rethrown.
                try
                {
                    _mapCommandClient.Open();
                }
                catch (TimeoutException e)
                {
                    LogManager.GetLogger(Constants.LogClientLogName).LogError("MAP: The connection timed out with this message: " + e.Message);
                }
                catch (InvalidOperationException e2)
                {
                    LogManager.GetLogger(Constants.LogClientLogName).LogError("MAP: A connection to the Event Server service was invalid this was the message: " + e2.Message);
                }
            }
        }

        /// <summary>
        /// Calling it a second time does nothing to the channel, because the reference is cleared
        /// on the first call.
        /// </summary>
        public void Close()
        {
            if (_mapCommandClient != null)
            {
                CommunicationState state = _mapCommandClient.State;
                // A channel that is already Closing or Closed is left as is; it is neither
                // disposed nor cleared.
                if (state != CommunicationState.Closed && state != CommunicationState.Closing)
                {
                    // Close on a faulted channel throws, so a faulted channel is aborted instead.
                    if (state == CommunicationState.Faulted)
                        _mapCommandClient.Abort();
                    else
                        _mapCommandClient.Close();
                    _mapCommandClient.Dispose();
                    _mapCommandClient = null;
                }
                // This step is nested inside the channel null check, so the factory is closed only
                // while a channel reference still exists.
                if (_mapCommandFactory != null)
                {
                    _mapCommandFactory.Close();
                    _mapCommandFactory = null;
                }
            }
        }

        /// <summary>
        /// Sends one element for creation and returns the server's version converted back, so any
        /// values filled in by the server reach the caller.
        /// </summary>
        public MapCommandToken.VisualElement CreateObject(CreateObject createObject)
        {
            VideoOS.EventServer.Communication.Map.Client.VisualElement veIn = (VideoOS.EventServer.Communication.Map.Client.VisualElement)_oldConverter.ConvertToOldVisualElement(createObject.VisualElem, typeof(VideoOS.EventServer.Communication.Map.Client.VisualElement));
            // The login token is fetched from the controller on every call rather than cached, so
            // whatever token it holds for _serverId at call time is sent.
            VideoOS.EventServer.Communication.Map.Client.VisualElement veOut = _mapCommandClient.CreateObject(_controllerManager.ServerCommandController.GetLoginToken(_serverId), veIn);
            return (MapCommandToken.VisualElement)_newConverter.ConvertToNewVisualElement(veOut, typeof(MapCommandToken.VisualElement));
        }

        /// <summary>
        /// Same flow as CreateObject, applied to the whole array in one call.
        /// </summary>
        public MapCommandToken.VisualElement[] CreateObjects(CreateObjects createObjects)
        {
            VideoOS.EventServer.Communication.Map.Client.VisualElement[] ves = (VideoOS.EventServer.Communication.Map.Client.VisualElement[])_oldConverter.ConvertToOldVisualElements(createObjects.VisualElem, typeof(VideoOS.EventServer.Communication.Map.Client.VisualElement[]));
            VideoOS.EventServer.Communication.Map.Client.VisualElement[] ret = _mapCommandClient.CreateObjects(_controllerManager.ServerCommandController.GetLoginToken(_serverId), ves);
            return (MapCommandToken.VisualElement[])_newConverter.ConvertToNewVisualElements(ret, typeof(MapCommandToken.VisualElement[]));
        }

        /// <summary>
        /// The server's DateTime reply is returned directly, with no conversion needed; ForceUpdate
        /// is forwarded unchanged.
        /// </summary>
        public DateTime UpdateObject(UpdateObject updateObject)
        {
            VideoOS.EventServer.Communication.Map.Client.VisualElement veIn = (VideoOS.EventServer.Communication.Map.Client.VisualElement)_oldConverter.ConvertToOldVisualElement(updateObject.VisualElem, typeof(VideoOS.EventServer.Communication.Map.Client.VisualElement));
            return _mapCommandClient.UpdateObject(_controllerManager.ServerCommandController.GetLoginToken(_serverId), veIn, updateObject.ForceUpdate);
        }

        /// <summary>
        /// Returns the DateTimes the server sends back for the batch, with no conversion.
        /// </summary>
        public DateTime[] UpdateObjects(UpdateObjects updateObjects)
        {
            VideoOS.EventServer.Communication.Map.Client.VisualElement[] ves = (VideoOS.EventServer.Communication.Map.Client.VisualElement[])_oldConverter.ConvertToOldVisualElements(updateObjects.VisualElem, typeof(VideoOS.EventServer.Communication.Map.Client.VisualElement[]));
            return _mapCommandClient.UpdateObjects(_controllerManager.ServerCommandController.GetLoginToken(_serverId), ves, updateObjects.ForceUpdate);
        }

        /// <summary>
        /// Passes only identifiers, the new name and the caller's timestamp, so no converter is
        /// involved.
        /// </summary>
        public DateTime UpdateName(UpdateNameObject updateNameObject)
        {
            return _mapCommandClient.UpdateName(_controllerManager.ServerCommandController.GetLoginToken(_serverId), updateNameObject.ID, updateNameObject.OwnerID, updateNameObject.Name, updateNameObject.TimeStamp, updateNameObject.ForceUpdate);
        }

        /// <summary>
        /// Looks the element up by ID and OwnerID and converts the result.
        /// </summary>
        public MapCommandToken.VisualElement GetObject(GetObject getObject)
        {
            VideoOS.EventServer.Communication.Map.Client.VisualElement veOut = _mapCommandClient.GetObject(_controllerManager.ServerCommandController.GetLoginToken(_serverId), getObject.ID, getObject.OwnerID);
            return (MapCommandToken.VisualElement)_newConverter.ConvertToNewVisualElement(veOut, typeof(MapCommandToken.VisualElement));
        }

        /// <summary>
        /// Adjusts the depth only when the root is requested with depth 0. For example, IncludeRoot
        /// true with MaxLevels 0 sends 1; MaxLevels 3 sends 3; IncludeRoot false with MaxLevels 0
        /// sends 0. IncludeRoot itself is never sent to the server.
        /// </summary>
        public MapCommandToken.TypeForTree[] GetAllObjectsOfType(GetAllObjectsOfType getAllObjectsOfType)
        {
            int maxLevels = getAllObjectsOfType.MaxLevels;
            if (getAllObjectsOfType.IncludeRoot && getAllObjectsOfType.MaxLevels == 0)
            {
                maxLevels = 1;
            }
            VideoOS.EventServer.Communication.Map.Client.TypeForTree[] ttfs = _mapCommandClient.GetAllObjectsOfType(_controllerManager.ServerCommandController.GetLoginToken(_serverId), getAllObjectsOfType.Type, getAllObjectsOfType.RelationType, getAllObjectsOfType.ElementId, maxLevels);
            return (MapCommandToken.TypeForTree[])_newConverter.ConvertToNewTypeForTrees(ttfs, typeof(MapCommandToken.TypeForTree[]));
        }

        /// <summary>
        /// Returns full elements found on the given element, whereas GetAllObjectIdsOnVisualElement
        /// returns only their type/ID pairs.
        /// </summary>
        public MapCommandToken.VisualElement[] GetAllObjectsOnVisualElement(OnVisualElementObject onVisualElementObject)
        {
            VideoOS.EventServer.Communication.Map.Client.VisualElement[] veOut = _mapCommandClient.GetAllObjectsOnVisualElement(_controllerManager.ServerCommandController.GetLoginToken(_serverId), onVisualElementObject.ID);
            return (MapCommandToken.VisualElement[])_newConverter.ConvertToNewVisualElements(veOut, typeof(MapCommandToken.VisualElement[]));
        }

        public MapCommandToken.TypeID[] GetAllObjectIdsOnVisualElement(GetAllObjectIDsOnVisualElement getAllObjectIDsOnVisualElement)
        {
            VideoOS.EventServer.Communication.Map.Client.TypeID[] veOut = _mapCommandClient.GetAllObjectIDsOnVisualElement(_controllerManager.ServerCommandController.GetLoginToken(_serverId), getAllObjectIDsOnVisualElement.ID);
            return (MapCommandToken.TypeID[])_newConverter.ConvertToNewTypeIds(veOut, typeof(MapCommandToken.TypeID[]));
        }

        /// <summary>
        /// The request area is converted with the old converter before the query, and the matching
        /// elements are converted back with the new one.
        /// </summary>
        public MapCommandToken.VisualElement[] GetObjectsWithinGPSArea(GetObjectsWithinGPSArea getObjectsWithinGpsArea)
        {
            VideoOS.EventServer.Communication.Map.Client.Bounds area = (VideoOS.EventServer.Communication.Map.Client.Bounds)_oldConverter.ConvertToOldBounds(getObjectsWithinGpsArea.Area, typeof(VideoOS.EventServer.Communication.Map.Client.Bounds));
            VideoOS.EventServer.Communication.Map.Client.VisualElement[] veOut = _mapCommandClient.GetObjectsWithinGPSArea(_controllerManager.ServerCommandController.GetLoginToken(_serverId), area);
            return (MapCommandToken.VisualElement[])_newConverter.ConvertToNewVisualElements(veOut, typeof(MapCommandToken.VisualElement[]));
        }

        /// <summary>
        /// The element is converted and sent; the method returns nothing to its caller.
        /// </summary>
        public void DeleteObject(DeleteObject deleteObject)
        {
            VideoOS.EventServer.Communication.Map.Client.VisualElement veIn = (VideoOS.EventServer.Communication.Map.Client.VisualElement)_oldConverter.ConvertToOldVisualElement(deleteObject.ElementToDelete, typeof(VideoOS.EventServer.Communication.Map.Client.VisualElement));
            _mapCommandClient.DeleteObject(_controllerManager.ServerCommandController.GetLoginToken(_serverId), veIn);
        }

        public void DeleteObjects(DeleteObjects deleteObjects)
        {
            VideoOS.EventServer.Communication.Map.Client.VisualElement[] ves = (VideoOS.EventServer.Communication.Map.Client.VisualElement[])_oldConverter.ConvertToOldVisualElements(deleteObjects.ElementsToDelete, typeof(VideoOS.EventServer.Communication.Map.Client.VisualElement[]));
            _mapCommandClient.DeleteObjects(_controllerManager.ServerCommandController.GetLoginToken(_serverId), ves);
        }

        /// <summary>
        /// ID, visualownerID and recursive are passed as given, with no conversion.
        /// </summary>
        public void DeleteObjectAndChildObjects(DeleteObjectAndChildObjects deleteObjectAndChildObjects)
        {
            _mapCommandClient.DeleteObjectAndChildObjects(_controllerManager.ServerCommandController.GetLoginToken(_serverId), deleteObjectAndChildObjects.ID, deleteObjectAndChildObjects.visualownerID, deleteObjectAndChildObjects.recursive);
        }

        /// <summary>
        /// All the request fields, including Timestamp and Timeout, are forwarded to the server
        /// unchanged, and the change list is then converted.
        /// </summary>
        public MapCommandToken.VisualElementChange[] GetVisualElementChanges(GetVisualElementChanges getVisualElementChanges)
        {
            VideoOS.EventServer.Communication.Map.Client.VisualElementChange[] changes = _mapCommandClient.GetVisualElementChanges(_controllerManager.ServerCommandController.GetLoginToken(_serverId), getVisualElementChanges.IncludeSubElementChanges, getVisualElementChanges.IgnoreCleanup, getVisualElementChanges.ID, getVisualElementChanges.Timestamp, getVisualElementChanges.Timeout);
            return (MapCommandToken.VisualElementChange[])_newConverter.ConvertToNewVisualElementChanges(changes, typeof(MapCommandToken.VisualElementChange[]));
        }

        /// <summary>
        /// Types, Timestamp and Timeout are forwarded unchanged; the single TypeChanged reply is
        /// converted.
        /// </summary>
        public MapCommandToken.TypeChanged GetTypeChanged(GetTypeChanged getTypeChanged)
        {
            VideoOS.EventServer.Communication.Map.Client.TypeChanged t = _mapCommandClient.GetTypeChanged(_controllerManager.ServerCommandController.GetLoginToken(_serverId), getTypeChanged.Types, getTypeChanged.Timestamp, getTypeChanged.Timeout);
            return (MapCommandToken.TypeChanged)_newConverter.ConvertToNewTypeChanged(t, typeof(MapCommandToken.TypeChanged));
        }

        /// <summary>
        /// Takes no request fields; only the login token is sent.
        /// </summary>
        public MapCommandToken.MapPlugIn[] GetPlugins(GetPlugIns getPlugIns)
        {
            VideoOS.EventServer.Communication.Map.Client.MapPlugIn[] plugIns = _mapCommandClient.GetPlugIns(_controllerManager.ServerCommandController.GetLoginToken(_serverId));
            return (MapCommandToken.MapPlugIn[])_newConverter.ConvertToNewMapPlugins(plugIns, typeof(MapCommandToken.MapPlugIn[]));
        }

        public MapCommandToken.MapPlugInItems GetPluginItems(GetPlugInItems getPlugInItems)
        {
            VideoOS.EventServer.Communication.Map.Client.MapPlugInItems plugInItems = _mapCommandClient.GetPlugInItems(_controllerManager.ServerCommandController.GetLoginToken(_serverId));
            return (MapCommandToken.MapPlugInItems)_newConverter.ConvertToNewMapPluginItems(plugInItems, typeof(MapCommandToken.MapPlugInItems));
        }

        /// <summary>
        /// Icon bytes from the server are returned as received.
        /// </summary>
        public byte[] GetIconData(GetIconData getIconData)
        {
            return _mapCommandClient.GetIconData(_controllerManager.ServerCommandController.GetLoginToken(_serverId), getIconData.ItemType, getIconData.IconID);
        }

        /// <summary>
        /// Since and TimeOut are forwarded unchanged, and the reply is converted like the
        /// GetPluginItems reply.
        /// </summary>
        public MapCommandToken.MapPlugInItems GetPluginItemChanges(GetPlugInItemChanges getPlugInItemChanges)
        {
            VideoOS.EventServer.Communication.Map.Client.MapPlugInItems plugInItems = _mapCommandClient.GetPlugInItemChanges(_controllerManager.ServerCommandController.GetLoginToken(_serverId), getPlugInItemChanges.Since, getPlugInItemChanges.TimeOut);
            return (MapCommandToken.MapPlugInItems)_newConverter.ConvertToNewMapPluginItems(plugInItems, typeof(MapCommandToken.MapPlugInItems));
        }

        /// <summary>
        /// Sends the type, item and action identifiers; nothing is returned.
        /// </summary>
        public void ActivatePlugInAction(ActivatePlugInAction activatePlugInAction)
        {
            _mapCommandClient.ActivatePlugInAction(_controllerManager.ServerCommandController.GetLoginToken(_serverId), activatePlugInAction.TypeID, activatePlugInAction.ItemID, activatePlugInAction.ActionID);
        }

        /// <summary>
        /// Callers of the three Extended methods receive null and must handle it; no server call is
        /// made.
        /// </summary>
        public MapCommandToken.MapPlugInItems GetPlugInItemChangesExtended(GetPlugInItemChangesExtended getPlugInItemChangesExtended)
        {
            // not supported for this version of MapService
            return null;
        }

        public MapCommandToken.MapPlugInItems GetPlugInItemsExtended(GetPlugInItemsExtended getPlugInItemsExtended)
        {
            // not supported for this version of MapService
            return null;
        }

        public MapCommandToken.MapPlugIn[] GetPlugInsExtended(GetPlugInsExtended getPlugInsExtended)
        {
            // not supported for this version of MapService
            return null;
        }
    }
}
