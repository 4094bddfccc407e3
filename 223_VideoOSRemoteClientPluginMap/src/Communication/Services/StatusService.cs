/*
 * Wraps a WCF channel to the server's Map Status service and turns each status or visualization
 * request into a remote call. Init builds the channel factory and one channel but does not open
 * the channel; CommunicationReady opens it, or reopens it after a fault, and is meant to run
 * before the request methods. Each request asks the controller manager for a fresh login token for
 * the stored server id and passes it with the request's fields. Results are run through a
 * converter before they are returned. Close releases the channel and then the factory.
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
using VideoOS.RemoteClient.Plugin.Map.StatusCommandServices;
using VideoOS.EventServer.Communication.Status.Client;
using VideoOS.UI.Common.WPF.Annotations;
using MapObjectState = VideoOS.EventServer.Communication.Status.Client.MapObjectState;
using MapObjectStateTreeNode = VideoOS.EventServer.Communication.Status.Client.MapObjectStateTreeNode;
using VisualizationState = VideoOS.EventServer.Communication.Status.Client.VisualizationState;

namespace VideoOS.RemoteClient.Plugin.Map.Communication.Services
{
    /// <summary>
    /// Communication with the Status services
    /// </summary>
    internal class StatusService: IStatusService
    {
        /// <summary>
        /// Address of the status endpoint, built in Init from the server address.
        /// </summary>
        private EndpointAddress _ep;
        /// <summary>
        /// Kept after Init so CommunicationReady can create a replacement channel after a fault.
        /// </summary>
        private ChannelFactory<IStatusCommandChannel> _statusCommandFactory;
        /// <summary>
        /// Opened only by CommunicationReady and set to null by Close, so request methods need a
        /// channel that has been opened first.
        /// </summary>
        private IStatusCommandChannel _statusCommandClient;
        /// <summary>
        /// Converts the outgoing visualization state in SetVisualization; it is supplied by the
        /// caller through Init.
        /// </summary>
        private OldConverterBase _oldConverter;

        #region Special requirements

        /// <summary>
        /// Source of the login token fetched before every service call.
        /// </summary>
        [NotNull] private IControllerManager _controllerManager;
        private Guid _serverId;
        private IHttpBindingFactory _httpBindingFactory;

        #endregion

        /// <summary>
        /// Stores the dependencies and builds the factory and channel without opening anything.
        /// Calling it again replaces the factory and channel without closing the earlier ones.
        /// </summary>
        public void Init(string serverAddress, [NotNull] IControllerManager controllerManager, Guid serverId, OldConverterBase oldConverter)
        {
            _controllerManager = controllerManager;
            _serverId = serverId;
            _oldConverter = oldConverter;

            _httpBindingFactory = new HttpBindingFactory();

            // The path is appended with no separator added, so any separator between address and
            // path has to come from serverAddress.
            string location = serverAddress;
            location += "Central/StatusService";
            _ep = new EndpointAddress(location);

            var binding = _httpBindingFactory.CreateHttpBinding(location);

            _statusCommandFactory = new ChannelFactory<IStatusCommandChannel>(binding, _ep);
            // Each operation's serializer limit on object-graph size is raised so that large
            // status replies can be read. This has to happen before CreateChannel, because the
            // factory opens there and its behaviors can no longer be changed.
            foreach (OperationDescription op in _statusCommandFactory.Endpoint.Contract.Operations)
            {
                DataContractSerializerOperationBehavior dataContractBehavior =
                    op.Behaviors.Find<DataContractSerializerOperationBehavior>() as DataContractSerializerOperationBehavior;
                if (dataContractBehavior != null)
                {
                    dataContractBehavior.MaxItemsInObjectGraph = Constants.MaxCommItems;
                }
            }
            // Adds the client session id header behavior to the factory, so every channel it
            // creates sends that header.
            ClientSessionIdHeaderHelper.AddClientSessionIdHeaderBehavior(_statusCommandFactory);

            _statusCommandClient = _statusCommandFactory.CreateChannel();
        }

        public void Close()
        {
            if (_statusCommandClient != null)
            {
                CommunicationState state = _statusCommandClient.State;
                if (state != CommunicationState.Closed && state != CommunicationState.Closing)
                {
                    // Close on a faulted channel throws in WCF, so a faulted channel is aborted instead.
                    if (state == CommunicationState.Faulted)
                        _statusCommandClient.Abort();
                    else
                        _statusCommandClient.Close();
                    // Dispose runs after Close or Abort, and the field is cleared so that a second
                    // Close skips the channel.
                    _statusCommandClient.Dispose();
                    _statusCommandClient = null;
                }

                // The factory is closed only in this block, so it is released only while a channel
                // reference still exists.
                if (_statusCommandFactory != null)
                {
                    _statusCommandFactory.Close();
                    _statusCommandFactory = null;
                }
            }
        }

        // this will start the connection, but only if it is not started already
        public void CommunicationReady()
        {
            {
                // An Opened channel is left as it is. Otherwise the current state picks one of
                // three paths: wait while Opening, rebuild after Faulted, or open from Created or
                // Closed.
                CommunicationState state = _statusCommandClient.State;
                if (state != CommunicationState.Opened)
                {
                    if (state == CommunicationState.Opening) // wait until it opens
                    {
                        bool waiting = true;
                        // The counter is tested before it is incremented. The error is logged on
                        // the 101st poll that still finds Opening, after about 101 × 50 ms, or
                        // roughly 5 seconds. After that the method returns without the channel
                        // being opened.
                        const int maxWaits = 100; // *50 = 5sec
                        int noOfWaits = 0;
                        while (waiting)
                        {
                            Thread.Sleep(50);
                            CommunicationState nextState = _statusCommandClient.State;
                            if (nextState == CommunicationState.Opened)
                            {
                                waiting = false;
                            }
                            else if (nextState == CommunicationState.Opening)
                            {
                                if (noOfWaits == maxWaits)
                                {
                                    LogManager.GetLogger(Constants.LogClientLogName).LogError("MAP: A connection could not be opened to the Map Status service, it remained in state Opening.");
                                    waiting = false;
                                }
                                noOfWaits++;
                            }
                            else if (nextState == CommunicationState.Faulted)
                            {
                                // Any state other than Opened or Opening seen while polling
                                // ends the loop.
                                LogManager.GetLogger(Constants.LogClientLogName).LogError("MAP: A connected failed while trying to open to the Map Status service.");
                                waiting = false;
                            }
                            else
                            {
                                waiting = false;
                            }
                        }
                    }
                    else if (state == CommunicationState.Faulted)
                    {
                        LogManager.GetLogger(Constants.LogClientLogName).LogError("MAP: Status communication was in Faulted state and had to be aborted.");
                        // A faulted WCF channel cannot be reused, so a new one is created from the
                        // stored factory and opened. This Open is not inside a try block, so its
                        // exceptions reach the caller.
                        _statusCommandClient.Abort();
                        _statusCommandClient = _statusCommandFactory.CreateChannel();
                        _statusCommandClient.Open();
                    }
                    else // initial call or Closed, start the communication
                    {
                        // Timeout and invalid-operation errors are logged and not rethrown, so the
                        // channel may still be unopened when the method returns.
                        try
                        {
                            _statusCommandClient.Open();
                        }
                        catch (TimeoutException timeException)
                        {
                            LogManager.GetLogger(Constants.LogClientLogName).LogError("MAP: The status connection timed out with this message: " + timeException.Message);
                        }
                        catch (InvalidOperationException timeException)
                        {
                            LogManager.GetLogger(Constants.LogClientLogName).LogError("MAP: A connection to the Map Status service was invalid this was the message: " + timeException.Message);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sends the token and the requested ID, then converts the returned array with the
        /// converter field into the requested array type.
        /// </summary>
        public MapObjectState[] GetStatus(GetStatus getStatus)
        {
            VideoOS.EventServer.Communication.Status.Client.MapObjectState[] value = _statusCommandClient.GetStatus(_controllerManager.ServerCommandController.GetLoginToken(_serverId),
                getStatus.ID);

            return (MapObjectState[])_newConverter.ConvertToNewMapObjectStates(value, typeof(MapObjectState[]));
        }

        /// <summary>
        /// Returns a new empty array and makes no service call.
        /// </summary>
        public MapObjectState[] GetStatusTranslated(GetStatusTranslated getStatusTranslated)
        {
            return new MapObjectState[0];
        }

        /// <summary>
        /// Passes the ID, type, relation type and level limit through unchanged, then converts the
        /// returned tree nodes.
        /// </summary>
        public MapObjectStateTreeNode[] GetStatusForAllObjectsOfType(GetStatusForAllObjectsOfType getStatusForAllObjectsOfType)
        {
            VideoOS.EventServer.Communication.Status.Client.MapObjectStateTreeNode[] value =
                _statusCommandClient.GetStatusForAllObjectsOfType(_controllerManager.ServerCommandController.GetLoginToken(_serverId),
                    getStatusForAllObjectsOfType.ID, getStatusForAllObjectsOfType.Type, getStatusForAllObjectsOfType.RelationType,
                    getStatusForAllObjectsOfType.MaxLevels);

            return (MapObjectStateTreeNode[])_newConverter.ConvertToNewMapObjectTreeNodes(value, typeof(MapObjectStateTreeNode[]));
        }

        /// <summary>
        /// The service's string reply is returned directly, with no conversion.
        /// </summary>
        public string GetStatusDetails(GetStatusDetails getStatusDetails)
        {
            return _statusCommandClient.GetStatusDetails(_controllerManager.ServerCommandController.GetLoginToken(_serverId),
                                                         getStatusDetails.ID, getStatusDetails.Type, getStatusDetails.Language);
        }

        /// <summary>
        /// The caller's visualization state is converted by the Init-supplied converter before it
        /// is sent. The service's DateTime reply is returned as it is.
        /// </summary>
        public DateTime SetVisualization(SetVisualization setVisualization)
        {
            VideoOS.EventServer.Communication.Status.Client.VisualizationState vis = (VideoOS.EventServer.Communication.Status.Client.VisualizationState)_oldConverter.ConvertToOldVisualizationState(setVisualization.VisualizationState, typeof(VideoOS.EventServer.Communication.Status.Client.VisualizationState));
            return _statusCommandClient.SetVisualization(_controllerManager.ServerCommandController.GetLoginToken(_serverId),
                vis);
        }

        /// <summary>
        /// Takes only the login token, because the request object's contents are not read.
        /// </summary>
        public VisualizationState GetVisualization(GetVisualization getVisualization)
        {
            VideoOS.EventServer.Communication.Status.Client.VisualizationState value = _statusCommandClient.GetVisualization(_controllerManager.ServerCommandController.GetLoginToken(_serverId));

            return (VisualizationState)_newConverter.ConvertToNewVisualizationState(value, typeof(VisualizationState));
        }

        /// <summary>
        /// The caller's TimeStamp and Timeout are forwarded unchanged, and the reply goes through
        /// the same conversion as GetVisualization.
        /// </summary>
        public VisualizationState GetVisualizationChanges(GetVisualizationChanges getVisualizationChanges)
        {
            VideoOS.EventServer.Communication.Status.Client.VisualizationState value = _statusCommandClient.GetVisualizationChanges(_controllerManager.ServerCommandController.GetLoginToken(_serverId),
                getVisualizationChanges.TimeStamp, getVisualizationChanges.Timeout);

            return (VisualizationState)_newConverter.ConvertToNewVisualizationState(value, typeof(VisualizationState));
        }

        /// <summary>
        /// Created with the instance, unlike the converter given to Init, and used for every
        /// incoming conversion.
        /// </summary>
        private NewConverterBase _newConverter = new NewMapServiceCredentialsConverter();
    }
}
