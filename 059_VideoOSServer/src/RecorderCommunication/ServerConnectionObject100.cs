using System;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Configuration;

namespace VideoOS.Server.RecorderCommunication
{
    /// <summary>
    /// Server connection object that is used to attach-detach recorders/hardware proxies.
    /// </summary>
    internal class ServerConnectionObject100 : MarshalByRefObject, IServerRecorderConnection100
    {
        /// <summary>
        /// This manager is shared; every attach, detach and registration goes through it.
        /// </summary>
        private RecorderCommManager _recorderCommManager;
        /// <summary>
        /// The container is handed to each new RemotingRecorderData so that commands can be queued
        /// for that recorder.
        /// </summary>
        private ICommandContainer _commandContainer;
        /// <summary>
        /// One factory serves every recorder registered through this connection object.
        /// </summary>
        private RemotingRecorderEntryFactory _factory = new RemotingRecorderEntryFactory();

        /// <summary>
        /// Initializes a new instance of the <seealso cref="ServerConnectionObject100"/> class.
        /// </summary>
        /// <param name="recorderCommManager">The recorder comm manager.</param>
        /// <param name="commandContainer">The command container.</param>
        public ServerConnectionObject100(RecorderCommManager recorderCommManager, ICommandContainer commandContainer)
        {
            _recorderCommManager = recorderCommManager;
            _commandContainer = commandContainer;
        }

        /// <summary>
        /// Obtains a lifetime service object to control the lifetime policy for this instance
        /// </summary>
        /// <returns>
        /// An object of type. The default is a null reference (Nothing in Visual Basic), which indicates that the instance lives forever.
        /// </returns>
        public override Object InitializeLifetimeService()
        {
            // Returning null turns off the remoting lease, so this object lives as long as the
            // process. Without this, the lease would expire and recorders would lose their entry
            // point.
            return null;
        }

        #region IServerRecorderConnection100 Members
        /// <summary>
        /// Obtains the server communication object (at version 1.0.3) for communication with server or hardware proxy.
        /// </summary>
        /// <param name="serviceId">The service id of a recorder or hardware proxy.</param>
        /// <returns>Exposes the server communication object, which will be used for communication with server from 
        /// the recorder or hardware proxy.</returns>
        public MarshalByRefObject AttachRecorder(Guid serviceId)
        {
            // The legacy attach must succeed before a comm object is created; otherwise the
            // recorder gets null.
            var registered = _recorderCommManager.AttachRecorderLegacy(serviceId);

            if (registered)
            {
                IRecorderEntry entry;
                RemotingRecorderEntryBase remotingRecorderEntryBase = null;

                // We need to find the recorder data; when we registered it should have been added by SetRecorderCommunicationObject below
                if (_recorderCommManager.AttachedRecorders.TryGetRecorderEntry(serviceId, out entry))
                {
                   // Entries from other transports are not RemotingRecorderEntryBase, and the cast
                   // turns them into null.
                   remotingRecorderEntryBase = entry as RemotingRecorderEntryBase;
                }

                // Registration succeeded, but no usable entry exists; this can happen if
                // SetRecorderCommunicationObject was never called for this service id.
                if (remotingRecorderEntryBase == null)
                {
                    _recorderCommManager.Server.Logger.LogWarning("Unable to find recorder entry in list of attached recorders while creating server communication object for the recorder. Service Id: {0}", serviceId);
                    // Returns null instead of throwing, so the recorder sees a failed attach
                    // rather than a remoting exception.
                    return null;
                }

                // The entry builds the comm object that matches its own protocol version.
                return remotingRecorderEntryBase.CreateServerCommObject(_recorderCommManager);
            }
            return null;
        }

        /// <summary>
        /// Detaches a recorder if the serviceId exists in the list of attached recorders or hardware proxies.
        /// </summary>
        /// <param name="serviceId">The service id of a recorder or hardware proxy.</param>
        public void DetachRecorder(Guid serviceId)
        {
            // Detaching unregisters the recorder in full; ServerCommObject methods for it then hit
            // RecorderNotFoundException.
            _recorderCommManager.UnregisterRecorder(serviceId);
        }

        /// <summary>
        /// Sets the recorder communication object.
        /// </summary>
        /// <param name="recorderId">The recorder id.</param>
        /// <param name="serviceId">The service id.</param>
        /// <param name="recorderServiceType">Type of the recorder service.</param>
        /// <param name="hostIdentifier">Identity of host where the recorder runs.</param>
        /// <param name="recorderObjectInterfaceName">Name of the recorder object interface.</param>
        public void SetRecorderCommunicationObject(Guid recorderId, Guid serviceId, int recorderServiceType, string hostIdentifier, string recorderObjectInterfaceName)
        {
            // New recorders start as NotConnected, NotAttached and NotSet. AttachRecorder then
            // moves them forward and relies on this call having run first.
            var recorderData = new RemotingRecorderData(recorderId, serviceId,
                (RecordingServerServiceType) recorderServiceType, hostIdentifier,
                RecorderConnectionStatus.NotConnected, RecorderAttachStatus.NotAttached, RecorderStatuses.None,
                _commandContainer,  recorderObjectInterfaceName);

            // This must run before AttachRecorder, or the attach finds no entry and returns null.
            _recorderCommManager.RegisterRecorderLegacy(recorderData, _factory);
        }

        /// <summary>
        /// is64Bit and passphrase are accepted but not forwarded to the manager.
        /// </summary>
        public void SetRecorderInformation(Guid serviceId, string displayName, string hostName, Uri webServerUri, string scanRanges,
            string timeZone, string devicePackInfo, ushort failoverServerPort, bool is64Bit, int databasePort, string passphrase, Guid failoverId)
        {
            _recorderCommManager.SetRecorderInformation(serviceId, displayName, hostName, webServerUri, scanRanges, timeZone, devicePackInfo, failoverServerPort, databasePort, failoverId);
        }

        #endregion
    }
}
