/*
 * Provides three interchangeable IMapService clients, each reaching a different map endpoint built
 * by appending a path to the given server address. MapCredentials uses a generated proxy over
 * WSHttpBinding with Windows message security. MapService and MapToken use channel factories over
 * BasicHttpBinding and send a login token, fetched from the server command controller, as the
 * first argument of every call. Init must run first because it creates the client state that every
 * other member reads. CommunicationReady brings that client to Opened or rebuilds it after a
 * fault, and Close releases it and leaves the field null. Replies and GPS bounds are mapped
 * between proxy types and shared client types through converter objects, except in MapToken, whose
 * contract already uses the client types.
 */
using System;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.Threading;
using VideoOS.Diagnostics.Logging;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials;
using VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices;
using IMapCommandToken2Channel = VideoOS.EventServer.Communication.Map.Client.IMapCommandToken2Channel;
using VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommunication.CommObjects;
using VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommunication.Converters;
using VisualElement = VideoOS.EventServer.Communication.Map.Client.VisualElement;
using TypeForTree = VideoOS.EventServer.Communication.Map.Client.TypeForTree;
using TypeID = VideoOS.EventServer.Communication.Map.Client.TypeID;

namespace VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommunication.Services
{
    /// <summary>
    /// Authenticates with the Windows credentials the server command controller holds for the
    /// server, so unlike the other two classes no login token is passed with each call.
    /// </summary>
    class MapCredentials : IMapService
    {
        EndpointAddress _ep;
        MapCommandCredentialsClient _mapCommandCrendentialsClient;
        /// <summary>
        /// Kept so that CommunicationReady can build a replacement client with the same binding and
        /// endpoint after a fault.
        /// </summary>
        WSHttpBinding _wsHttpBinding;
        /// <summary>
        /// Created here and not passed in: it turns the proxy's reply types into the client types
        /// callers get. _oldConverter, set in Init, goes the other way for GPS bounds.
        /// </summary>
        NewConverterBase _newConverter = new NewMapServiceTokenConverter();
        OldConverterBase _oldConverter;

        public void Init(string serverAddress, IControllerManager controllerManager, Guid serverId, OldConverterBase oldConverter)
        {
            _oldConverter = oldConverter;

            //Initiate connection with the Map Service that has the MapCommandCredentials.
            string tempString = serverAddress;
            tempString += "Central/MapServiceCredentials";

            // The SPN identity is what the client expects the service to prove under Windows
            // authentication before it accepts replies.
            _ep = new EndpointAddress(new Uri(tempString), EndpointIdentity.CreateSpnIdentity("CentralServerMapCommandCredentials"));
            _wsHttpBinding = new WSHttpBinding();
            // Every size quota is raised to the same limit; WCF's small default quotas would
            // otherwise make large map replies fail with a quota exception.
            _wsHttpBinding.MaxReceivedMessageSize = Constants.MaxCommValue;
            _wsHttpBinding.MaxBufferPoolSize = Constants.MaxCommValue;
            _wsHttpBinding.ReaderQuotas.MaxArrayLength = Constants.MaxCommValue;
            _wsHttpBinding.ReaderQuotas.MaxBytesPerRead = Constants.MaxCommValue;
            _wsHttpBinding.ReaderQuotas.MaxNameTableCharCount = Constants.MaxCommValue;
            _wsHttpBinding.ReaderQuotas.MaxDepth = Constants.MaxCommValue;
            _wsHttpBinding.ReaderQuotas.MaxStringContentLength = Constants.MaxCommValue;

            // Each message is authenticated with Windows credentials on its own, without a
            // security session. The service credential is obtained by negotiation, not configured
            // on the client.
            _wsHttpBinding.Security.Message.ClientCredentialType = MessageCredentialType.Windows;
            _wsHttpBinding.Security.Message.EstablishSecurityContext = false;
            _wsHttpBinding.Security.Message.NegotiateServiceCredential = true;

            _mapCommandCrendentialsClient = new MapCommandCredentialsClient(_wsHttpBinding, _ep);

            // nc stays null when the controller manager or its server command controller is
            // missing, and that null is assigned as is.
            NetworkCredential nc = null;
            if (controllerManager != null && controllerManager.ServerCommandController != null)
            {
                nc = controllerManager.ServerCommandController.GetServerCredentials(serverId);
            }
            // Client credentials have to be set before the client opens, because WCF makes them
            // read-only once it is open.
            _mapCommandCrendentialsClient.ClientCredentials.Windows.ClientCredential = nc;

            // The binding quotas limit bytes, not object count. MaxItemsInObjectGraph has to be
            // raised on each operation's serializer behaviour so that replies with many elements
            // can be deserialised.
            foreach (OperationDescription op in _mapCommandCrendentialsClient.Endpoint.Contract.Operations)
            {
                DataContractSerializerOperationBehavior dataContractBehavior = op.Behaviors.Find<DataContractSerializerOperationBehavior>() as DataContractSerializerOperationBehavior;
                if (dataContractBehavior != null)
                {
                    dataContractBehavior.MaxItemsInObjectGraph = Constants.MaxCommItems;
                }
            }
        }

        /// <summary>
        /// Chooses by the client's current state. Opened returns at once. Opening is polled until
        /// it settles. Faulted is aborted and replaced. Any other state, such as Created, is
        /// opened. After Close the field is null, so calling this then throws.
        /// </summary>
        public void CommunicationReady()
        {
            switch (_mapCommandCrendentialsClient.State)
            {
                case CommunicationState.Opened:
                    break;
                case CommunicationState.Opening:
                    {
                        //If _mapCommandCrendentialsClient is in the open
                        //process, we will loop until it is not anymore
                        bool waiting = true;
                        int i = 0;
                        int maxptries = 100;

                        while (waiting)
                        {
                            // Sleeps before each check, so even a client that is about to open
                            // waits at least 50 ms.
                            Thread.Sleep(50);

                            switch (_mapCommandCrendentialsClient.State)
                            {
                                case CommunicationState.Opened:
                                    waiting = false;
                                    break;
                                case CommunicationState.Opening:
                                    {
                                        // The loop has no upper bound. When i reaches 100, after
                                        // about 101 polls of 50 ms (roughly five seconds), the
                                        // error is logged once, and polling goes on until the
                                        // state leaves Opening.
                                        if (i == maxptries) LogManager.GetLogger(Constants.LogClientLogName).LogError("Camera Navigator: A connection could not be opened to the Event Server service, it remained in state Opening.");
                                        i++;
                                        break;
                                    }
                                // A fault during opening is only logged. The client stays faulted
                                // until a later CommunicationReady call takes the Faulted branch
                                // and rebuilds it.
                                case CommunicationState.Faulted:
                                    LogManager.GetLogger(Constants.LogClientLogName).LogError("Camera Navigator: A connection failed while trying to open to the Event Server service.");
                                    waiting = false;
                                    break;
                                // Any other state, for example Closed, ends the wait silently.
                                default:
                                    waiting = false;
                                    break;
                            }
                        }
                        return;
                    }
                // A faulted WCF client can neither be used nor closed gracefully, so the only way
                // out is Abort followed by a fresh instance.
                case CommunicationState.Faulted:
                    {
                        //If _mapCommandCrendentialsClient is in the faulting          
                        //state - abort it and create a new instance.          
                        LogManager.GetLogger(Constants.LogClientLogName).LogError("Camera Navigator: Communication was in Faulted state and had to be aborted.");
                        _mapCommandCrendentialsClient.Abort();
                        // The replacement reuses the stored binding and endpoint. The credential
                        // assignment from Init is not repeated here.
                        _mapCommandCrendentialsClient = new MapCommandCredentialsClient(_wsHttpBinding, _ep);
                        // This Open is not wrapped in try/catch, so a timeout or connection
                        // failure here reaches the caller.
                        _mapCommandCrendentialsClient.Open();
                        return;
                    }
                default:
                    {
                        // Only timeouts and invalid operations are logged and swallowed. Opening a
                        // closed client throws ObjectDisposedException, a subtype of
                        // InvalidOperationException, so that is logged too. Other communication
                        // exceptions reach the caller.
                        try
                        {
                            _mapCommandCrendentialsClient.Open();
                        }
                        catch (TimeoutException te)
                        {
                            LogManager.GetLogger(Constants.LogClientLogName).LogError("Camera Navigator: The connection timed out with this message: " + te.Message);
                        }
                        catch (InvalidOperationException ioe)
                        {
                            LogManager.GetLogger(Constants.LogClientLogName).LogError("Camera Navigator: A connection to the Event Server service was invalid this was the message: " + ioe.Message);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// A client already Closed or Closing is left in place and the field is not cleared. Any
        /// other client is released, and the field becomes null, so later calls on this instance
        /// throw until Init runs again.
        /// </summary>
        public void Close()
        {
            switch (_mapCommandCrendentialsClient.State)
            {
                case CommunicationState.Closed:
                case CommunicationState.Closing:
                    {
                        break;
                    }
                default:
                    {
                        if (_mapCommandCrendentialsClient.State != CommunicationState.Faulted)
                        {
                            // An exception from Close is not caught, and in that case the field is
                            // not cleared.
                            _mapCommandCrendentialsClient.Close();
                        }
                        else
                        {
                            _mapCommandCrendentialsClient.Abort();
                        }
                    }
                    _mapCommandCrendentialsClient = null;
                    break;
            }
        }

        /// <summary>
        /// Calls the proxy and then converts the reply. The converter returns object, so the cast
        /// only holds if the converter produces the type asked for in its second argument.
        /// </summary>
        public VisualElement GetObject(GetObject getObject)
        {
            MapCommandCredentials.VisualElement visualElement = _mapCommandCrendentialsClient.GetObject(getObject.ID, getObject.OwnerID);
            return (VisualElement)_newConverter.ConvertToNewVisualElement(visualElement, typeof(VisualElement));
        }

        public TypeForTree[] GetAllObjectsOfType(GetAllObjectsOfType getAllObjectsOfType)
        {
            // IncludeRoot is passed straight through, because this contract takes it; MapService
            // has to express it through MaxLevels instead.
            MapCommandCredentials.TypeForTree[] typeForTrees = _mapCommandCrendentialsClient.GetAllObjectsOfType(getAllObjectsOfType.Type, getAllObjectsOfType.RelationType, getAllObjectsOfType.ElementId, getAllObjectsOfType.MaxLevels, getAllObjectsOfType.IncludeRoot);
            return (TypeForTree[])_newConverter.ConvertToNewTypeForTrees(typeForTrees, typeof(TypeForTree[]));
        }

        public VisualElement[] GetAllObjectsOnVisualElement(OnVisualElementObject onVisualElementObject)
        {
            MapCommandCredentials.VisualElement[] visualElements = _mapCommandCrendentialsClient.GetAllObjectsOnVisualElement(onVisualElementObject.ID);
            return (VisualElement[])_newConverter.ConvertToNewVisualElements(visualElements, typeof(VisualElement[]));
        }

        public TypeID[] GetAllObjectIdsOnVisualElement(GetAllObjectIDsOnVisualElement getAllObjectIDsOnVisualElement)
        {
            MapCommandCredentials.TypeID[] typeIDs = _mapCommandCrendentialsClient.GetAllObjectIDsOnVisualElement(getAllObjectIDsOnVisualElement.ID);
            return (TypeID[])_newConverter.ConvertToNewTypeIds(typeIDs, typeof(TypeID[]));
        }

        public VisualElement[] GetObjectsWithinGPSArea(GetObjectsWithinGPSArea getObjectsWithinGpsArea)
        {
            // Bounds go through the converter passed to Init, targeting this proxy's own Bounds
            // type. A null converter from Init makes this call throw.
            MapCommandCredentials.Bounds bounds = (MapCommandCredentials.Bounds)_oldConverter.ConvertToOldBounds(getObjectsWithinGpsArea.Area, typeof(MapCommandCredentials.Bounds));
            MapCommandCredentials.VisualElement[] visualElements = _mapCommandCrendentialsClient.GetObjectsWithinGPSArea(bounds);
            return (VisualElement[])_newConverter.ConvertToNewVisualElements(visualElements, typeof(VisualElement[]));
        }
    }

    /// <summary>
    /// Holds a channel factory and one channel created from it. Every request first asks the server
    /// command controller for a login token for _serverId, which is why the controller manager and
    /// server id are kept.
    /// </summary>
    class MapService : IMapService
    {
        private EndpointAddress _ep;
        private ChannelFactory<IMapCommandChannel> _mapCommandFactory;
        private IMapCommandChannel _mapCommandClient;
        private NewConverterBase _newConverter = new NewMapServiceCredentialsConverter();
        /// <summary>
        /// Unlike MapCredentials.Init, nothing checks this for null. Every service call
        /// dereferences it and its ServerCommandController.
        /// </summary>
        private IControllerManager _controllerManager;
        private Guid _serverId;
        private OldConverterBase _oldConverter;

        public void Init(string serverAddress, IControllerManager controllerManager, Guid serverId, OldConverterBase oldConverter)
        {
            _controllerManager = controllerManager;
            _serverId = serverId;
            _oldConverter = oldConverter;

            //Initiate connection with the Map Service that has the MapCommands.
            string tempString = serverAddress;
            tempString += "Central/MapService";

            // No endpoint identity is set. Authentication relies on the login token argument, not
            // on binding credentials.
            _ep = new EndpointAddress(tempString);
            BasicHttpBinding basicHttpBinding = new BasicHttpBinding();
            basicHttpBinding.MaxReceivedMessageSize = Constants.MaxCommValue;
            // With BasicHttpBinding's buffered transfer, MaxBufferSize must equal
            // MaxReceivedMessageSize or WCF rejects the binding, so both get the same value.
            basicHttpBinding.MaxBufferSize = Constants.MaxCommValue;
            basicHttpBinding.MaxBufferPoolSize = Constants.MaxCommValue;
            basicHttpBinding.ReaderQuotas.MaxArrayLength = Constants.MaxCommValue;
            basicHttpBinding.ReaderQuotas.MaxBytesPerRead = Constants.MaxCommValue;
            basicHttpBinding.ReaderQuotas.MaxNameTableCharCount = Constants.MaxCommValue;
            basicHttpBinding.ReaderQuotas.MaxDepth = Constants.MaxCommValue;
            basicHttpBinding.ReaderQuotas.MaxStringContentLength = Constants.MaxCommValue;
            _mapCommandFactory = new ChannelFactory<IMapCommandChannel>(basicHttpBinding, _ep);

            // This has to happen before CreateChannel. Creating the first channel opens the
            // factory and freezes its description, and every later channel, including
            // replacements, inherits these limits.
            foreach (OperationDescription op in _mapCommandFactory.Endpoint.Contract.Operations)
            {
                DataContractSerializerOperationBehavior dataContractBehavior = op.Behaviors.Find<DataContractSerializerOperationBehavior>() as DataContractSerializerOperationBehavior;
                if (dataContractBehavior != null)
                {
                    dataContractBehavior.MaxItemsInObjectGraph = Constants.MaxCommItems;
                }
            }

            // The channel is created at once, so CommunicationReady and Close can read its State
            // right after Init. A new channel starts in Created and is opened by
            // CommunicationReady's default branch.
            _mapCommandClient = _mapCommandFactory.CreateChannel();
        }


        public void CommunicationReady()
        {
            // Follows the same state handling as MapCredentials.CommunicationReady; only the
            // recovery step differs.
            switch (_mapCommandClient.State)
            {
                case CommunicationState.Opened:
                    break;
                case CommunicationState.Opening:
                    {
                        //If _mapCommandClient is in the open
                        //process, we will loop until it is not anymore
                        bool waiting = true;
                        int i = 0;
                        int maxptries = 100;

                        while (waiting)
                        {
                            Thread.Sleep(50);

                            switch (_mapCommandClient.State)
                            {
                                case CommunicationState.Opened:
                                    waiting = false;
                                    break;
                                case CommunicationState.Opening:
                                    {
                                        // Logs once after about five seconds (100 polls at 50 ms)
                                        // and keeps polling until the channel leaves Opening.
                                        if (i == maxptries) LogManager.GetLogger(Constants.LogClientLogName).LogError("Camera Navigator: A connection could not be opened to the Event Server service, it remained in state Opening.");
                                        i++;
                                        break;
                                    }
                                case CommunicationState.Faulted:
                                    LogManager.GetLogger(Constants.LogClientLogName).LogError("Camera Navigator: A connection failed while trying to open to the Event Server service.");
                                    waiting = false;
                                    break;
                                default:
                                    waiting = false;
                                    break;
                            }
                        }
                        return;
                    }
                case CommunicationState.Faulted:
                    {
                        //If _mapCommandClient is in the faulting          
                        //state - abort it and create a new instance.          
                        LogManager.GetLogger(Constants.LogClientLogName).LogError("Camera Navigator: Communication was in Faulted state and had to be aborted.");
                        _mapCommandClient.Abort();
                        // The replacement comes from the same factory, so it keeps the binding
                        // quotas and item limits set in Init. Its Open is not caught, so failures
                        // reach the caller.
                        _mapCommandClient = _mapCommandFactory.CreateChannel();
                        _mapCommandClient.Open();
                        return;
                    }
                default:
                    {
                        try
                        {
                            // Opening a channel that is already Closed throws
                            // ObjectDisposedException. It derives from InvalidOperationException,
                            // so it is logged below.
                            _mapCommandClient.Open();
                        }
                        catch (TimeoutException te)
                        {
                            LogManager.GetLogger(Constants.LogClientLogName).LogError("Camera Navigator: The connection timed out with this message: " + te.Message);
                        }
                        catch (InvalidOperationException ioe)
                        {
                            LogManager.GetLogger(Constants.LogClientLogName).LogError("Camera Navigator: A connection to the Event Server service was invalid this was the message: " + ioe.Message);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Releases the channel first and then the factory. The factory is closed even when the
        /// channel was already Closed or Closing, so the instance cannot be reused without a new
        /// Init.
        /// </summary>
        public void Close()
        {
            switch (_mapCommandClient.State)
            {
                case CommunicationState.Closed:
                case CommunicationState.Closing:
                    {
                        break;
                    }
                default:
                    {
                        if (_mapCommandClient.State != CommunicationState.Faulted)
                        {
                            _mapCommandClient.Close();
                            // A channel proxy also implements IDisposable, and Dispose follows the
                            // graceful Close. A faulted channel skips both and is only aborted.
                            _mapCommandClient.Dispose();
                        }
                        else
                        {
                            _mapCommandClient.Abort();
                        }
                    }
                    _mapCommandClient = null;
                    break;
            }

            // The null check lets Close run twice without failing on the factory. A second call
            // still reads the nulled channel's State first, though, and fails there.
            if (_mapCommandFactory != null)
            {
                _mapCommandFactory.Close();
                _mapCommandFactory = null;
            }
        }

        public VisualElement GetObject(GetObject getObject)
        {
            // A fresh login token is requested on every call, so each service request costs one
            // extra call to the server command controller before the remote call.
            MapCommandServices.VisualElement visualElement = _mapCommandClient.GetObject(_controllerManager.ServerCommandController.GetLoginToken(_serverId), getObject.ID, getObject.OwnerID);
            return (VisualElement)_newConverter.ConvertToNewVisualElement(visualElement, typeof(VisualElement));
        }

        public TypeForTree[] GetAllObjectsOfType(GetAllObjectsOfType getAllObjectsOfType)
        {
            // This contract has no IncludeRoot parameter, so the flag is folded into the level
            // count. MaxLevels 0 with IncludeRoot true sends 1. MaxLevels 0 with IncludeRoot false
            // sends 0. MaxLevels 3 sends 3 either way, so the flag has no effect when MaxLevels is
            // above zero.
            int maxLevels = getAllObjectsOfType.MaxLevels;
            if (getAllObjectsOfType.IncludeRoot && getAllObjectsOfType.MaxLevels == 0)
                maxLevels = 1;
            MapCommandServices.TypeForTree[] typeForTrees = _mapCommandClient.GetAllObjectsOfType(_controllerManager.ServerCommandController.GetLoginToken(_serverId), getAllObjectsOfType.Type, getAllObjectsOfType.RelationType, getAllObjectsOfType.ElementId, maxLevels);
            return (TypeForTree[])_newConverter.ConvertToNewTypeForTrees(typeForTrees, typeof(TypeForTree[]));
        }

        public VisualElement[] GetAllObjectsOnVisualElement(OnVisualElementObject onVisualElementObject)
        {
            MapCommandServices.VisualElement[] visualElements = _mapCommandClient.GetAllObjectsOnVisualElement(_controllerManager.ServerCommandController.GetLoginToken(_serverId), onVisualElementObject.ID);
            return (VisualElement[])_newConverter.ConvertToNewVisualElements(visualElements, typeof(VisualElement[]));
        }

        public TypeID[] GetAllObjectIdsOnVisualElement(GetAllObjectIDsOnVisualElement getAllObjectIdsOnVisualElement)
        {
            MapCommandServices.TypeID[] typeIDs = _mapCommandClient.GetAllObjectIDsOnVisualElement(_controllerManager.ServerCommandController.GetLoginToken(_serverId), getAllObjectIdsOnVisualElement.ID);
            return (TypeID[])_newConverter.ConvertToNewTypeIds(typeIDs, typeof(TypeID[]));
        }

        public VisualElement[] GetObjectsWithinGPSArea(GetObjectsWithinGPSArea getObjectsWithinGpsArea)
        {
            // Uses the same old converter as MapCredentials, but targets this contract's Bounds
            // type, so the converter has to support both target types.
            MapCommandServices.Bounds bounds = (MapCommandServices.Bounds)_oldConverter.ConvertToOldBounds(getObjectsWithinGpsArea.Area, typeof(MapCommandServices.Bounds));
            MapCommandServices.VisualElement[] visualElements = _mapCommandClient.GetObjectsWithinGPSArea(_controllerManager.ServerCommandController.GetLoginToken(_serverId), bounds);
            return (VisualElement[])_newConverter.ConvertToNewVisualElements(visualElements, typeof(VisualElement[]));
        }
    }

    /// <summary>
    /// The Token2 contract already uses the client types, so replies and GPS areas pass through
    /// without conversion. Like MapService, every call carries a login token fetched for _serverId.
    /// </summary>
    class MapToken : IMapService
    {
        private EndpointAddress _ep;
        private ChannelFactory<IMapCommandToken2Channel> _mapCommandTokenFactory;
        private IMapCommandToken2Channel _mapCommandTokenClient;
        private IControllerManager _controllerManager;
        private Guid _serverId;

        public void Init(string serverAddress, IControllerManager controllerManager, Guid serverId, OldConverterBase oldConverter)
        {
            _controllerManager = controllerManager;
            _serverId = serverId;

            //Initiate connection with the Map Service that has the MapCommands.
            string tempString = serverAddress;
            // The address gets the same treatment as the other two classes, so serverAddress again
            // needs a trailing slash.
            tempString += "Central/MapServiceToken2";

            _ep = new EndpointAddress(tempString);
            BasicHttpBinding basicHttpBinding = new BasicHttpBinding();
            basicHttpBinding.MaxReceivedMessageSize = Constants.MaxCommValue;
            basicHttpBinding.MaxBufferSize = Constants.MaxCommValue;
            basicHttpBinding.MaxBufferPoolSize = Constants.MaxCommValue;
            basicHttpBinding.ReaderQuotas.MaxArrayLength = Constants.MaxCommValue;
            basicHttpBinding.ReaderQuotas.MaxBytesPerRead = Constants.MaxCommValue;
            basicHttpBinding.ReaderQuotas.MaxNameTableCharCount = Constants.MaxCommValue;
            basicHttpBinding.ReaderQuotas.MaxDepth = Constants.MaxCommValue;
            basicHttpBinding.ReaderQuotas.MaxStringContentLength = Constants.MaxCommValue;
            // The factory is typed on the client-side Token2 channel interface, whose operations
            // return the VisualElement, TypeForTree and TypeID aliases used throughout the file.
            _mapCommandTokenFactory = new ChannelFactory<IMapCommandToken2Channel>(basicHttpBinding, _ep);

            foreach (OperationDescription op in _mapCommandTokenFactory.Endpoint.Contract.Operations)
            {
                DataContractSerializerOperationBehavior dataContractBehavior = op.Behaviors.Find<DataContractSerializerOperationBehavior>() as DataContractSerializerOperationBehavior;
                if (dataContractBehavior != null)
                {
                    dataContractBehavior.MaxItemsInObjectGraph = Constants.MaxCommItems;
                }
            }

            // Created eagerly, as in MapService, so State is readable as soon as Init returns.
            _mapCommandTokenClient = _mapCommandTokenFactory.CreateChannel();
        }


        /// <summary>
        /// Handles the states the same way as the other two classes. Only a replacement made in the
        /// Faulted branch is opened without exception handling.
        /// </summary>
        public void CommunicationReady()
        {
            switch (_mapCommandTokenClient.State)
            {
                case CommunicationState.Opened:
                    break;
                case CommunicationState.Opening:
                    {
                        //If _mapCommandTokenClient is in the open
                        //process, we will loop until it is not anymore
                        bool waiting = true;
                        int i = 0;
                        int maxptries = 100;

                        while (waiting)
                        {
                            Thread.Sleep(50);

                            switch (_mapCommandTokenClient.State)
                            {
                                case CommunicationState.Opened:
                                    waiting = false;
                                    break;
                                case CommunicationState.Opening:
                                    {
                                        if (i == maxptries) LogManager.GetLogger(Constants.LogClientLogName).LogError("Camera Navigator: A connection could not be opened to the Event Server service, it remained in state Opening.");
                                        i++;
                                        break;
                                    }
                                case CommunicationState.Faulted:
                                    LogManager.GetLogger(Constants.LogClientLogName).LogError("Camera Navigator: A connection failed while trying to open to the Event Server service.");
                                    waiting = false;
                                    break;
                                default:
                                    waiting = false;
                                    break;
                            }
                        }
                        return;
                    }
                case CommunicationState.Faulted:
                    {
                        //If _mapCommandTokenClient is in the faulting          
                        //state - abort it and create a new instance.          
                        LogManager.GetLogger(Constants.LogClientLogName).LogError("Camera Navigator: Communication was in Faulted state and had to be aborted.");
                        _mapCommandTokenClient.Abort();
                        // The replacement comes from the same factory, so the serializer limits
                        // set in Init still apply.
                        _mapCommandTokenClient = _mapCommandTokenFactory.CreateChannel();
                        _mapCommandTokenClient.Open();
                        return;
                    }
                default:
                    {
                        try
                        {
                            _mapCommandTokenClient.Open();
                        }
                        catch (TimeoutException te)
                        {
                            LogManager.GetLogger(Constants.LogClientLogName).LogError("Camera Navigator: The connection timed out with this message: " + te.Message);
                        }
                        catch (InvalidOperationException ioe)
                        {
                            LogManager.GetLogger(Constants.LogClientLogName).LogError("Camera Navigator: A connection to the Event Server service was invalid this was the message: " + ioe.Message);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Closes or aborts the channel, then the factory, and leaves both fields null.
        /// </summary>
        public void Close()
        {
            switch (_mapCommandTokenClient.State)
            {
                case CommunicationState.Closed:
                case CommunicationState.Closing:
                    {
                        break;
                    }
                default:
                    {
                        if (_mapCommandTokenClient.State != CommunicationState.Faulted)
                        {
                            _mapCommandTokenClient.Close();
                            _mapCommandTokenClient.Dispose();
                        }
                        else
                        {
                            _mapCommandTokenClient.Abort();
                        }
                    }
                    _mapCommandTokenClient = null;
                    break;
            }

            if (_mapCommandTokenFactory != null)
            {
                _mapCommandTokenFactory.Close();
                _mapCommandTokenFactory = null;
            }
        }

        public VisualElement GetObject(GetObject getObject)
        {
            // The reply is already the client VisualElement, so it is returned directly with no
            // converter step.
            return _mapCommandTokenClient.GetObject(_controllerManager.ServerCommandController.GetLoginToken(_serverId), getObject.ID, getObject.OwnerID);
        }

        public TypeForTree[] GetAllObjectsOfType(GetAllObjectsOfType getAllObjectsOfType)
        {
            // MaxLevels and IncludeRoot both go to the service unchanged, unlike MapService, which
            // has to fold IncludeRoot into the level count.
            return _mapCommandTokenClient.GetAllObjectsOfType(_controllerManager.ServerCommandController.GetLoginToken(_serverId), getAllObjectsOfType.Type, getAllObjectsOfType.RelationType, getAllObjectsOfType.ElementId, getAllObjectsOfType.MaxLevels, getAllObjectsOfType.IncludeRoot);
        }

        public VisualElement[] GetAllObjectsOnVisualElement(OnVisualElementObject onVisualElementObject)
        {
            return _mapCommandTokenClient.GetAllObjectsOnVisualElement(_controllerManager.ServerCommandController.GetLoginToken(_serverId), onVisualElementObject.ID);
        }

        public TypeID[] GetAllObjectIdsOnVisualElement(GetAllObjectIDsOnVisualElement getAllObjectIdsOnVisualElement)
        {
            return _mapCommandTokenClient.GetAllObjectIDsOnVisualElement(_controllerManager.ServerCommandController.GetLoginToken(_serverId), getAllObjectIdsOnVisualElement.ID);
        }

        public VisualElement[] GetObjectsWithinGPSArea(GetObjectsWithinGPSArea getObjectsWithinGpsArea)
        {
            // Area is passed as it is, because this contract takes the client bounds type directly
            // rather than a proxy Bounds.
            return _mapCommandTokenClient.GetObjectsWithinGPSArea(_controllerManager.ServerCommandController.GetLoginToken(_serverId), getObjectsWithinGpsArea.Area);
        }
    }
}
