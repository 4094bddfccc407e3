using System;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Configuration;

namespace VideoOS.Server.RecorderCommunication
{
    /// <summary>
    /// Class to be used for identification and communication of recorders
    /// </summary>
    internal class RemotingRecorderData : RecorderDataBase
    {
        /// <summary>
        /// This is only stored and exposed here. RecorderEntry100 is the only entry type that
        /// receives a message manager.
        /// </summary>
        private ICommandContainer _messageManager;
        /// <summary>
        /// This must be a bare type name within the IRecorderComm122 namespace. CreateRecorderEntry
        /// combines it with that namespace and assembly to resolve the type.
        /// </summary>
        private string _recorderObjectInterfaceName;
        private string _hostIdentifier;

        /// <summary>
        /// Constructor for RecorderData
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
        public RemotingRecorderData(Guid recorderId, Guid serviceId, RecordingServerServiceType serviceType, string hostIdentifier,
                           RecorderConnectionStatus connectionStatus, RecorderAttachStatus attachStatus,
                           RecorderStatuses recorderStatus, ICommandContainer messageManager, string recorderObjectInterfaceName) :
                base(recorderId, serviceId, serviceType, connectionStatus, attachStatus, recorderStatus)
        {
            _hostIdentifier = hostIdentifier;
            _messageManager = messageManager;
            _recorderObjectInterfaceName = recorderObjectInterfaceName;
        }

        /// <summary>
        /// Gets the host identifier part of the Url used for communication
        /// </summary>
        public string HostIdentifier
        {
            get { return _hostIdentifier; }
        }

        /// <summary>
        /// Gets the MessageManager
        /// </summary>
        public ICommandContainer MessageManager
        {
            get { return _messageManager; }
        }

        /// <summary>
        /// Gets the name of the interface used to determine Server-Recorder communication version
        /// </summary>
        public string RecorderObjectInterfaceName
        {
            get { return _recorderObjectInterfaceName; }
        }
    }
}
