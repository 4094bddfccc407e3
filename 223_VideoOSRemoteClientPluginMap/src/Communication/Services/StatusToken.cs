/*
 * Acts as a client for the status service over a token-authenticated HTTP channel. Init builds the
 * endpoint, binding and channel factory and creates one channel. CommunicationReady brings that
 * channel to the Opened state or rebuilds it after a fault, and Close tears the channel and
 * factory down. Each IStatusService method forwards its request fields to the channel together
 * with a login token fetched for the stored server id at the time of the call. The channel field
 * is shared by every method and can be replaced in CommunicationReady. Init must run first, and
 * none of the service methods checks the channel state.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Description;
using Microsoft.Extensions.Logging;
using VideoOS.EventServer.Communication.Headers;
using VideoOS.RemoteClient.Common.Login;
using VideoOS.RemoteClient.Plugin.Map.Communication.CommObjects;
using VideoOS.RemoteClient.Plugin.Map.Communication.Converters;
using VideoOS.RemoteClient.Plugin.Map.Communication.Services.Interfaces;
using VideoOS.EventServer.Communication.Status.Client;

using IControllerManager = VideoOS.RemoteClient.Application.Controllers.ControllerManager.IControllerManager;
using VideoOS.Common.Telemetry;

namespace VideoOS.RemoteClient.Plugin.Map.Communication.Services
{
    class StatusToken : IStatusService
    {
        private EndpointAddress _ep;
        private ChannelFactory<IStatusCommandToken2Channel> _statusCommandTokenFactory;
        private IStatusCommandToken2Channel _statusCommandTokenClient;
        private IControllerManager _controllerManager;
        private Guid _serverId;
        private readonly ILogger _logger = Telemetry.ProcessLoggerFactoryInstance.CreateLogger(Constants.LogClientLogName);
        private IHttpBindingFactory _httpBindingFactory;

        public void Init(string serverAddress, IControllerManager controllerManager, Guid serverId, OldConverterBase oldConverter)
        {
            _controllerManager = controllerManager;
            _serverId = serverId;
            _httpBindingFactory = new HttpBindingFactory();
            string connectionString = serverAddress;
            connectionString += "Central/StatusServiceToken2";
            _ep = new EndpointAddress(connectionString);

            BasicHttpBinding bind = _httpBindingFactory.CreateHttpBinding(connectionString, Constants.CommSendTimeout);

            _statusCommandTokenFactory = new ChannelFactory<IStatusCommandToken2Channel>(bind, _ep);

            // The serializer item limit is raised on every operation that carries a
            // DataContractSerializerOperationBehavior, and operations without one keep the
            // default. This step and the header behavior below must be in place before
            // CreateChannel, which opens the factory and fixes its behaviors.
            foreach (OperationDescription description in _statusCommandTokenFactory.Endpoint.Contract.Operations)
            {
                DataContractSerializerOperationBehavior dataContractBehavior =
                    description.Behaviors.Find<DataContractSerializerOperationBehavior>() as DataContractSerializerOperationBehavior;
                if (dataContractBehavior != null)
                {
                    dataContractBehavior.MaxItemsInObjectGraph = Constants.MaxCommItems;
                }
            }
            ClientSessionIdHeaderHelper.AddClientSessionIdHeaderBehavior(_statusCommandTokenFactory);

            // The channel is left in the Created state and is not opened here; CommunicationReady
            // opens it.
            _statusCommandTokenClient = _statusCommandTokenFactory.CreateChannel();
        }

        /// <summary>
        /// Does nothing when Init has not run or the channel reference has already been released.
        /// </summary>
        public void Close()
        {
            if (_statusCommandTokenClient != null)
            {
                CommunicationState state = _statusCommandTokenClient.State;
                if (state != CommunicationState.Closed && state != CommunicationState.Closing)
                {
                    // A faulted channel is aborted because calling Close on a faulted WCF channel
                    // throws.
                    if (state == CommunicationState.Faulted) { _statusCommandTokenClient.Abort(); }
                    else { _statusCommandTokenClient.Close(); }
                    _statusCommandTokenClient.Dispose();

                    _statusCommandTokenClient = null;
                }

                // The factory is closed inside the client check, so it is released only while a
                // channel reference is still held. When the channel was already Closed or Closing,
                // that reference stays in place, but the factory is still closed and cleared.
                if (_statusCommandTokenFactory != null)
                {
                    _statusCommandTokenFactory.Close();
                    _statusCommandTokenFactory = null;
                }
            }
        }
        /// <summary>
        /// Make sure that opening the connection is not done when calling an operation.
        /// </summary>
        public void CommunicationReady()
        {
            // Reads the channel directly, so Init must have run, and no Close may have happened
            // since, or a null channel throws. There are four paths: Opened returns at once,
            // Opening is waited on, Faulted is rebuilt, and every other state tries Open.
            CommunicationState state = _statusCommandTokenClient.State;
            if (state == CommunicationState.Opened) { return; }
            if (state == CommunicationState.Opening)
            {
                // wait for it to open
                bool tryAgain = true;
                int warn = 100;
                int count = 0;
                while (tryAgain)
                {
                    // Polling in 50 ms steps, so the single log entry at count 100 comes after
                    // about five seconds in Opening. The loop has no upper bound and keeps waiting
                    // after that log. It ends without opening if the state changes to Created,
                    // Closing or Closed.
                    System.Threading.Thread.Sleep(50); // wait 50 ms
                    // check the state again.
                    CommunicationState newState = _statusCommandTokenClient.State;
                    if (newState == CommunicationState.Opened) { tryAgain = false; }
                    else if (newState == CommunicationState.Opening)
                    {
                        // possibly log that it's taking long to open connection.
                        if (count == warn) { _logger.LogError("MAP: A connection could not be opened to the Map Status service, it remained in state Opening."); }
                        count++;
                    }
                    else if (newState == CommunicationState.Faulted)
                    {
                        _logger.LogError("MAP: A connected failed while trying to open to the Map Status service.");
                        tryAgain = false;
                    }
                    else { tryAgain = false; }
                }
            }
            else if (state == CommunicationState.Faulted)
            {
                _logger.LogError("MAP: Status communication was in Faulted state and had to be aborted.");
                // A faulted channel cannot be reused, so it is aborted and replaced by a fresh
                // channel from the same factory. This Open is not wrapped, so a timeout or other
                // failure here reaches the caller, unlike the Open below.
                _statusCommandTokenClient.Abort();
                _statusCommandTokenClient = _statusCommandTokenFactory.CreateChannel();
                _statusCommandTokenClient.Open();
            }
            else
            {
                // check Timeouts and InvalidOperations
                try
                {
                    // Runs for the Created, Closing and Closed states. In Created it opens the
                    // channel. On a channel already closing or closed, WCF throws
                    // ObjectDisposedException, which derives from InvalidOperationException, so it
                    // is logged below instead of being thrown.
                    _statusCommandTokenClient.Open();
                }
                catch (TimeoutException e)
                {
                    _logger.LogError("MAP: The status connection timed out with this message: {ExceptionMessage}", e.Message);
                }
                catch (InvalidOperationException e)
                {
                    _logger.LogError("MAP: A connection to the Map Status service was invalid this was the message: {ExceptionMessage}", e.Message);
                }
            }
        } 

        #region IStatusService interface
        /// <summary>
        /// Each call asks the controller manager again for the login token of _serverId, so a token
        /// renewed between calls is picked up. Channel exceptions and service faults are not caught
        /// here and reach the caller.
        /// </summary>
        public MapObjectState[] GetStatus(GetStatus getStatus)
        {
            return _statusCommandTokenClient.GetStatus(_controllerManager.ServerCommandController.GetLoginToken(_serverId), getStatus.ID);
        }
        public MapObjectState[] GetStatusTranslated(GetStatusTranslated getStatusTranslated)
        {
            // Works the same as GetStatus, with the request's Language forwarded as given.
            return _statusCommandTokenClient.GetStatusTranslated(_controllerManager.ServerCommandController.GetLoginToken(_serverId), getStatusTranslated.ID, getStatusTranslated.Language);
        }
        public MapObjectStateTreeNode[] GetStatusForAllObjectsOfType(GetStatusForAllObjectsOfType getStatusForAllObjectsOfType)
        {
            // The request's ID, Type, RelationType and MaxLevels are forwarded unchanged, and
            // MaxLevels is not range-checked here.
            return _statusCommandTokenClient.GetStatusForAllObjectsOfType(_controllerManager.ServerCommandController.GetLoginToken(_serverId), getStatusForAllObjectsOfType.ID, getStatusForAllObjectsOfType.Type, getStatusForAllObjectsOfType.RelationType, getStatusForAllObjectsOfType.MaxLevels);
        }
        public string GetStatusDetails(GetStatusDetails getStatusDetails)
        {
            return _statusCommandTokenClient.GetStatusDetails(_controllerManager.ServerCommandController.GetLoginToken(_serverId), getStatusDetails.ID, getStatusDetails.Type, getStatusDetails.Language);
        }
        public DateTime SetVisualization(SetVisualization setVisualization)
        {
            // Returns the DateTime answered by the service; the VisualizationState is passed on as
            // given.
            return _statusCommandTokenClient.SetVisualization(_controllerManager.ServerCommandController.GetLoginToken(_serverId), setVisualization.VisualizationState);
        }
        public VisualizationState GetVisualization(GetVisualization getVisualization)
        {
            return _statusCommandTokenClient.GetVisualization(_controllerManager.ServerCommandController.GetLoginToken(_serverId));
        }
        public VisualizationState GetVisualizationChanges(GetVisualizationChanges getVisualizationChanges)
        {
            // TimeStamp and Timeout from the request are passed straight to the service without
            // any checks.
            return _statusCommandTokenClient.GetVisualizationChanges(_controllerManager.ServerCommandController.GetLoginToken(_serverId), getVisualizationChanges.TimeStamp, getVisualizationChanges.Timeout);
        }
        #endregion
    }
}
