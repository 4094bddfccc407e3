using System;
using VideoOS.Common.Integration.Communication;

namespace VideoOS.Server.RecorderCommunication
{
    /// <summary>
    /// Recorder entry factory to create internal communication representation of a given recording server.
    /// </summary>
    internal class RemotingRecorderEntryFactory : IRecorderEntryFactory
    {
        /// <summary>
        /// Creates a recorder entry - representation of the remote recording server.
        /// </summary>
        /// <param name="recorderData">Recording server data - wrapped in an interface for multiple implementations.</param>
        /// <returns></returns>
        public IRecorderEntry CreateRecorder(IRecorderData recorderData)
        {
            // Only remoting data is accepted; any other IRecorderData implementation, or null,
            // gives an ArgumentException.
            RemotingRecorderData remotingRecorderData = recorderData as RemotingRecorderData;
            if (remotingRecorderData == null)
                throw new ArgumentException("Invalid input parameter");

            // The base class picks the concrete entry, such as the 1.3.3 one, from the interface
            // name given.
            RemotingRecorderEntryBase recorderEntry = RemotingRecorderEntryBase.CreateRecorderEntry(remotingRecorderData.RecorderId,
                remotingRecorderData.ServiceId,
                remotingRecorderData.ServiceType,
                remotingRecorderData.ConnectionStatus,
                remotingRecorderData.AttachStatus,
                remotingRecorderData.RecorderStatus,
                remotingRecorderData.MessageManager,
                remotingRecorderData.HostIdentifier,
                remotingRecorderData.RecorderObjectInterfaceName);

            return recorderEntry;
        }
    }
}
