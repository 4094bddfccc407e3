using System;
using System.Globalization;
using Belikov.GenuineChannels;
using Belikov.GenuineChannels.TransportContext;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Rule;
using VideoOS.LogServer.Communication;
using VideoOS.Server.Security;

namespace VideoOS.Server.RecorderCommunication
{
    /// <summary>
    /// This is the base class for remoting-based recorder entries. It owns one command thread and
    /// one response thread per recorder. Send failures on either thread are logged and do not
    /// rethrow, except OutOfMemoryException.
    /// </summary>
    internal abstract class RemotingRecorderEntryBase : RecorderEntryBase
    {
        private EventTracer _eventTracer;

        internal abstract MarshalByRefObject CreateServerCommObject(RecorderCommManager recorderCommManager);
        public abstract string Version { get; }

        /// <summary>
        /// Recorder communication object
        /// </summary>
        public MarshalByRefObject RemotingProxyObject { get; private set; }

        /// <summary>
        /// Sends a response to recorder
        /// </summary>
        /// <param name="response">The response</param>
        protected abstract void SendResponseToRecorder(ResponseBase response);

        /// <summary>
        /// Sends a command to recorder without any security
        /// </summary>
        /// <param name="command">The command</param>
        /// <param name="callContextInfo">The call context info serializable copy</param>
        protected abstract void SendCommandToRecorder(CommandBase command, CommunicationCallContextDto callContextInfo);

        /// <summary>
        /// Factory that creates an instance of the appropriate RecorderEntry extension based on the recorderObjectType.
        /// </summary>
        /// <param name="recorderId">A unique identifier of the specific recorder</param>
        /// <param name="serviceId">A unique identifier of the service running on the recorder</param>
        /// <param name="serviceType">The type of service instance configured for this recording server</param>
        /// <param name="connectionStatus">Initial connection status of the recorder</param>
        /// <param name="attachStatus">Initial attach status of the recorder</param>
        /// <param name="recorderStatus">Initial overall status for the recorder</param>
        /// <param name="messageManager">Communicator handling receiving and sending of commands</param>
        /// <param name="hostIdentifier">Host IP or hostname used in connecting to the recorder</param>
        /// <param name="recorderObjectInterfaceName">Name of interface used to determine Server-Recorder communication version</param>
        /// <returns>Implementation subclass of abstract class RecorderEntryBase</returns>
        public static RemotingRecorderEntryBase CreateRecorderEntry(Guid recorderId, Guid serviceId, RecordingServerServiceType serviceType,
                                                           RecorderConnectionStatus connectionStatus,
                                                           RecorderAttachStatus attachStatus, RecorderStatuses recorderStatus,
                                                           ICommandContainer messageManager,
                                                           string hostIdentifier, string recorderObjectInterfaceName)
        {
            // Both arguments are checked before any string formatting, so a null value fails here
            // with a clear parameter name instead of producing a malformed type name or URI.
            if (recorderObjectInterfaceName == null)
                throw new ArgumentNullException("recorderObjectInterfaceName");
            if (hostIdentifier == null)
                throw new ArgumentNullException("hostIdentifier");

            // get the assembly definition for the communication interfaces of the recorder
            Type testRecorderInterface = typeof(IRecorderComm122);
            // All versioned interfaces are assumed to share the namespace and assembly of
            // IRecorderComm122. A name from any other namespace will not resolve.
            string integrationNamespace = testRecorderInterface.Namespace;
            string integrationAssemblyName = testRecorderInterface.Assembly.FullName;

            // construct the type definition string using the typename found in the RecorderData, which
            // has been retrieved from the recording server.
            string recorderTypeString = string.Format(CultureInfo.InvariantCulture, "{0}.{1}, {2}", integrationNamespace, recorderObjectInterfaceName, integrationAssemblyName);
            // Type.GetType returns null when the name does not resolve. Example:
            // "IRecorderComm999" gives null, which is turned into the ArgumentException below.
            Type recorderObjectType = Type.GetType(recorderTypeString);
            if (recorderObjectType == null)
                throw new ArgumentException("The type of the recorder object interface could not be found from the specified name.", "recorderObjectInterfaceName");

            // create a proxy in order to access the recorders communication object
            string recorderComObjectUri = string.Format(CultureInfo.InvariantCulture, "_gtcp://{0}/{1}", hostIdentifier, "RecorderCommObject.rem");
            // Activator.GetObject only builds a proxy. No connection is attempted here, so an
            // unreachable host shows up on the first call.
            MarshalByRefObject recorderProxyObject = (MarshalByRefObject)Activator.GetObject(recorderObjectType, recorderComObjectUri);

            // create an Url used in subsequently communication with recorder
            string recorderUri = string.Format(CultureInfo.InvariantCulture, "_gtcp://{0}", hostIdentifier);

            // The base URI without the object name is the one kept as the entry's channel URI.
            return CreateRecorderEntry(recorderId, serviceId, serviceType, connectionStatus, attachStatus, recorderStatus, messageManager, recorderUri, recorderProxyObject, recorderObjectType);
        }

        /// <summary>
        /// Factory that creates an instance of the appropriate RecorderEntry extension based on the
        /// actual type of the proxy object.
        /// </summary>
        /// <param name="recorderId">A unique identifier of the specific recorder</param>
        /// <param name="serviceId">A unique identifier of the service running on the recorder</param>
        /// <param name="serviceType">The type of service instance configured for this recording server</param>
        /// <param name="connectionStatus">Initial connection status of the recorder</param>
        /// <param name="attachStatus">Initial attach status of the recorder</param>
        /// <param name="recorderStatus">Initial overall status for the recorder</param>
        /// <param name="messageManager">Communicator handling receiving and sending of commands</param>
        /// <param name="recorderUri">Complete URL used in communication with the recorder</param>
        /// <param name="recorderProxyObject">Remoting Proxy Object used to communicate with recorder</param>
        /// <param name="recorderObjectType">Actual type of the communication object - used to determine how to communicate with recorder</param>
        /// <returns>Implementation subclass of abstract class RecorderEntryBase</returns>
        private static RemotingRecorderEntryBase CreateRecorderEntry(Guid recorderId, 
                                                            Guid serviceId,
                                                            RecordingServerServiceType serviceType,
                                                            RecorderConnectionStatus connectionStatus,
                                                            RecorderAttachStatus attachStatus, 
                                                            RecorderStatuses recorderStatus, 
                                                            ICommandContainer messageManager,
                                                            string recorderUri,
                                                            MarshalByRefObject recorderProxyObject,
                                                            Type recorderObjectType)
        {
            // The checks use exact Type equality, so the order only matters for readability. An
            // interface with no matching check falls through to the throw.
            if (recorderObjectType == typeof(IRecorderComm201))
                return new RecorderEntry201((IRecorderComm201)recorderProxyObject, recorderId, serviceId, serviceType, recorderUri, connectionStatus, attachStatus, recorderStatus);
            if (recorderObjectType == typeof(IRecorderComm133))
                return new RecorderEntry133((IRecorderComm133)recorderProxyObject, recorderId, serviceId, serviceType, recorderUri, connectionStatus, attachStatus, recorderStatus);
            if (recorderObjectType == typeof(IRecorderComm132))
                return new RecorderEntry132((IRecorderComm132)recorderProxyObject, recorderId, serviceId, serviceType, recorderUri, connectionStatus, attachStatus, recorderStatus);
            if (recorderObjectType == typeof(IRecorderComm131))
                return new RecorderEntry131((IRecorderComm131)recorderProxyObject, recorderId, serviceId, serviceType, recorderUri, connectionStatus, attachStatus, recorderStatus);
            if (recorderObjectType == typeof(IRecorderComm123))
                return new RecorderEntry123((IRecorderComm123)recorderProxyObject, recorderId, serviceId, serviceType, recorderUri, connectionStatus, attachStatus, recorderStatus);
            if (recorderObjectType == typeof(IRecorderComm122))
                return new RecorderEntry122((IRecorderComm122)recorderProxyObject, recorderId, serviceId, serviceType, recorderUri, connectionStatus, attachStatus, recorderStatus);
            if (recorderObjectType == typeof(IRecorderComm121))
                return new RecorderEntry121((IRecorderComm121)recorderProxyObject, recorderId, serviceId, serviceType, recorderUri, connectionStatus, attachStatus, recorderStatus);
            if (recorderObjectType == typeof(IRecorderComm113))
                return new RecorderEntry113((IRecorderComm113)recorderProxyObject, recorderId, serviceId, serviceType, recorderUri, connectionStatus, attachStatus, recorderStatus);
            if (recorderObjectType == typeof(IRecorderComm112))
                return new RecorderEntry112((IRecorderComm112)recorderProxyObject, recorderId, serviceId, serviceType, recorderUri, connectionStatus, attachStatus, recorderStatus);
            if (recorderObjectType == typeof(IRecorderComm102))
                return new RecorderEntry102((IRecorderComm102)recorderProxyObject, recorderId, serviceId, serviceType, recorderUri, connectionStatus, attachStatus, recorderStatus);
            if (recorderObjectType == typeof(IRecorderComm101))
                return new RecorderEntry101((IRecorderComm101)recorderProxyObject, recorderId, serviceId, serviceType, recorderUri, connectionStatus, attachStatus, recorderStatus);
            // This is the only version that receives messageManager.
            if (recorderObjectType == typeof(IRecorderComm100))
                return new RecorderEntry100((IRecorderComm100)recorderProxyObject, recorderId, serviceId, serviceType, recorderUri, connectionStatus, attachStatus, recorderStatus, messageManager);

            // This throw is reached when Type.GetType resolved a type that none of the checks
            // above matches.
            throw new ArgumentException("Recorder communication object is null or not supported");
        }


        /// <summary>
        /// Initializes a new instance of the RecorderEntryBase class.
        /// </summary>
        /// <param name="remotingProxyObject">The remoting object used to send communication to the recorder</param>
        /// <param name="recorderId">Identifier for recorder</param>
        /// <param name="serviceId">Identifier for service</param>
        /// <param name="serviceType">The type of service instance configured for this recording server</param>
        /// <param name="recorderUri">Uri for recorder</param>
        /// <param name="connectionStatus">The recorders current connection status</param>
        /// <param name="attachStatus">The recorders current attachment status</param>
        /// <param name="recorderStatus">The recorders current overall status</param>
        public RemotingRecorderEntryBase(MarshalByRefObject remotingProxyObject, Guid recorderId, Guid serviceId, 
                                         RecordingServerServiceType serviceType, string recorderUri,
                                         RecorderConnectionStatus connectionStatus,
                                         RecorderAttachStatus attachStatus,
                                         RecorderStatuses recorderStatus)
            : this(remotingProxyObject, recorderId, serviceId, serviceType, recorderUri, connectionStatus, attachStatus, recorderStatus,
                   new ThreadPoolBulkMessageProcessorFactory<CommandPackage>(ServerConfig.Instance.MaxCommandsToBulk))
        {
        }

        /// <summary>
        /// Initializes a new instance of the RecorderEntryBase class.
        /// </summary>
        /// <param name="remotingProxyObject">The remoting object used to send communication to the recorder</param>
        /// <param name="recorderId">Identifier for recorder</param>
        /// <param name="serviceId">Identifier for service</param>
        /// <param name="serviceType">The type of service instance configured for this recording server</param>
        /// <param name="recorderUri">Uri for recorder</param>
        /// <param name="connectionStatus">The recorders current connection status</param>
        /// <param name="attachStatus">The recorders current attachment status</param>
        /// <param name="recorderStatus">The recorders current overall status</param>
        /// <param name="messageProcessorFactory">A factory that creates processors for incoming thread pool messages</param>
        public RemotingRecorderEntryBase(MarshalByRefObject remotingProxyObject, Guid recorderId, Guid serviceId, RecordingServerServiceType serviceType, string recorderUri,
                                         RecorderConnectionStatus connectionStatus, 
                                         RecorderAttachStatus attachStatus, 
                                         RecorderStatuses recorderStatus,
                                         IThreadPoolMessageProcessorFactory<CommandPackage> messageProcessorFactory)
            : base(recorderId, serviceId, serviceType, recorderUri, connectionStatus, attachStatus, recorderStatus)
        {
            // The tracer has to exist before the factory call, which receives it. It is disposed
            // in Dispose.
            _eventTracer = new EventTracer();
            RemotingProxyObject = remotingProxyObject;
            // Commands are processed by ProcessMessage through a bulk processor whose batch size
            // comes from ServerConfig.MaxCommandsToBulk.
            _sendCommandSender = messageProcessorFactory.Create(ProcessMessage, _eventTracer);
            _sendResponseSender = new ThreadPoolMessageProcessor<ResponseBase>(sendResponseSender_ProcessMessage);
            // start threads for command and event processing
            _sendCommandSender.Start(true);
            _sendResponseSender.Start(true);
        }

        #region Peer Socket Release

        /// <summary>
        /// This closes the GenuineChannels host connection so the remote side sees the connection
        /// closed and frees its peer socket. It needs RemotingProxyObject to be a GenuineChannels
        /// proxy.
        /// </summary>
        public override void ReleaseResources()
        {
            // generate an event on the remote to make the remote side release its peer socket
            var remoteTransportContext = GenuineUtility.FetchTransportContextFromMbr(RemotingProxyObject);
            var remoteHost = GenuineUtility.FetchHostInformationFromMbr(RemotingProxyObject);
            remoteTransportContext.KnownHosts.ReleaseHostResources(
                remoteHost, GenuineExceptions.Get_Receive_ConnectionClosed());
        }

        /// <summary>
        /// Only configDto and securityDto are passed on. The tokensDto argument is ignored and
        /// false is always sent, because the legacy path does not include tokens.
        /// </summary>
        public override CompleteConfigurationDto GetCompleteConfigurationDto(bool configDto, bool securityDto, bool tokensDto)
        {
            return _server.GetCompleteConfigurationDtoLegacy(ServiceId,
                                                configDto,
                                                securityDto,
                                                false);
        }
        #endregion

        /// <summary>
        /// Send a response over Remoting - handler for sendResponseSender thread 
        /// </summary>
        private void sendResponseSender_ProcessMessage(ResponseBase response)
        {
            // Every exception except OutOfMemoryException is logged and swallowed so that one
            // failed response does not stop the response thread. The response is not retried.
            try
            {
                RecorderCommManager.Logger.LogInfo("Sending response. Recorder: {0}; Type: {1}; Token: {2}",
                    RecorderId, response.GetType().Name, response.Token);

                SendResponseToRecorder(response);

                RecorderCommManager.Logger.LogDebug("Response sent. Recorder: {0}; Type: {1}; Token: {2}",
                    RecorderId, response.GetType().Name, response.Token);
            }
            catch (OutOfMemoryException)
            {
                // OutOfMemoryException is rethrown because the process cannot safely continue
                // after it.
                throw;
            }
            catch (Exception ex)
            {
                RecorderCommManager.Logger.LogError("Failed to send response to recorder. Recorder: {0}; Type: {1}; Exception: {2}",
                    RecorderId, response.GetType().Name, ex);
            }
        }

        #region Migration Data

        /// <summary>
        /// Migration commands are refused for every remoting entry, whatever its version.
        /// </summary>
        public override void SendQueryDeviceEvidenceLockSizesCommand(QueryDeviceEvidenceLockSizesCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for remoting recording servers");
        }

        public override void SendEvidenceLockOnOldRecorderCommand(EvidenceLockOnOldRecorderCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for remoting recording servers");
        }

        public override void SendEvidenceLockOnOldRecorderCommand2(EvidenceLockOnOldRecorderCommand2 command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for remoting recording servers");
        }

        #endregion

        #region Rule events and actions

        // The remoting recorders' commands carry the rule types of VideoOS.Common.Integration.Rule;
        // the entries are called with those of VideoOS.Rules.Interfaces.

        public sealed override Guid TriggerCustomEventAsync(VideoOS.Rules.Interfaces.TriggerEvent triggerEvent, ICallContextInfo callContextInfo) =>
            TriggerCustomEventAsync(VideoOS.Rules.Boundary.ToOld(triggerEvent), callContextInfo);

        public abstract Guid TriggerCustomEventAsync(TriggerEvent triggerEvent, ICallContextInfo callContextInfo);

        public sealed override Guid TriggerEventAsGlobalAsync(Guid recorderSourceId, VideoOS.Rules.Interfaces.TriggerEvent triggerEvent, ICallContextInfo callContextInfo) =>
            TriggerEventAsGlobalAsync(recorderSourceId, VideoOS.Rules.Boundary.ToOld(triggerEvent), callContextInfo);

        public abstract Guid TriggerEventAsGlobalAsync(Guid recorderSourceId, TriggerEvent triggerEvent, ICallContextInfo callContextInfo);

        public sealed override Guid ExecuteRuleActionsAsync(Guid recorderId, VideoOS.Rules.Interfaces.RuleActionExecutionRequest[] ruleActionRequests, DateTime senderTimeUtc, ICallContextInfo callContextInfo) =>
            ExecuteRuleActionsAsync(recorderId, Array.ConvertAll(ruleActionRequests, VideoOS.Rules.Boundary.ToOld), senderTimeUtc, callContextInfo);

        public abstract Guid ExecuteRuleActionsAsync(Guid recorderId, RuleActionExecutionRequest[] ruleActionRequests, DateTime senderTimeUtc, ICallContextInfo callContextInfo);

        #endregion

        /// <summary>
        /// Send a command over Remoting using the proxy
        /// </summary>
        /// <param name="commandPackage">The package to process, containing command and call context info</param>
        protected void ProcessMessage(CommandPackage commandPackage)
        {
            // As in the response handler, a failure is logged and the command is dropped without a
            // retry.
            try
            {
                // ProcessMessageBase runs first, so its work happens even when the remote send
                // fails afterwards.
                ProcessMessageBase(commandPackage);

                // create a serializable copy of callcontextinfo to pass along with the command
                CommunicationCallContextDto callContextInfoToSend = new CommunicationCallContextDto(commandPackage.CallContextInfo.UserSid, commandPackage.CallContextInfo.UserDomainAccountName, commandPackage.CallContextInfo.LocationIPAddress);
                SendCommandToRecorder(commandPackage.CommandBase, callContextInfoToSend);

                RecorderCommManager.Logger.LogDebug("Command sent. Recorder: {0}; Type: {1}; Token: {2}",
                    RecorderId, commandPackage.CommandBase.GetType().Name, commandPackage.CommandBase.Token);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                RecorderCommManager.Logger.LogError("Failed to send command. Recorder: {0}; Type: {1}; Exception: {2}",
                    RecorderId, commandPackage.CommandBase.GetType().Name, ex);
            }
        }


        protected override void Dispose(bool disposing)
        {
            // The base class is disposed before the tracer. Message threads that are stopped there
            // may still use _eventTracer until they finish.
            base.Dispose(disposing);

            if (disposing)
            {
                if (_eventTracer != null)
                {
                    _eventTracer.Dispose();
                }
            }
        }
    }
}
