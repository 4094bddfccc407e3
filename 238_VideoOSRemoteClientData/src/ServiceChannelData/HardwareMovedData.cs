/*
 * Records that a piece of hardware moved from one recording server to another. The hardware Id is
 * stored as the base Id, the Action is always Updated, and ParentId stays Guid.Empty.
 */
using System;

namespace VideoOS.RemoteClient.Data.ServiceChannelData
{
    public class HardwareMovedData : BaseChangedData
    {
        private Guid _sourceRecordingServerId;
        private Guid _destinationRecordingServerId;

        public HardwareMovedData(Guid hardwareId, Guid sourceRecordingServerId,
            Guid destinationRecordingServerId)
            : base(hardwareId, Action.Updated)
        {

            SourceRecordingServerId = sourceRecordingServerId;
            DestinationRecordingServerId = destinationRecordingServerId;
        }

        /// <summary>
        /// Alias for the base Id, which the constructor fills with the hardware id.
        /// </summary>
        public Guid HardwareId
        {
            get { return Id; }
        }

        public Guid SourceRecordingServerId
        {
            get { return _sourceRecordingServerId; }
            private set { _sourceRecordingServerId = value; }
        }

        public Guid DestinationRecordingServerId
        {
            get { return _destinationRecordingServerId; }
            private set { _destinationRecordingServerId = value; }
        }
    }
}
