/*
 * Records that hardware moved from one recording server to another; the hardware id is stored as
 * the base Id, Action is always Updated and ParentId stays Guid.Empty.
 */
using System;

namespace VideoOS.RemoteClient.Data.ServiceChannelData
{
    public class HardwareMovedData : BaseChangedData
    {
        Guid _sourceRecordingServerId;
        Guid _destinationRecordingServerId;

        public HardwareMovedData(Guid hardwareId, Guid sourceRecordingServerId, Guid destinationRecordingServerId)
            : base(hardwareId, Action.Updated)
        {
            this.SourceRecordingServerId = sourceRecordingServerId;
            this.DestinationRecordingServerId = destinationRecordingServerId;
        }

        /// <summary>
        /// Alias of the base Id, so HardwareId and Id always return the same value.
        /// </summary>
        public Guid HardwareId 
        {
            get => Id;
        }

        /// <summary>
        /// The setters are private, so both server ids are fixed once the constructor has run.
        /// </summary>
        public Guid SourceRecordingServerId
        {
            get => _sourceRecordingServerId;
            private set => _sourceRecordingServerId = value;
        }

        public Guid DestinationRecordingServerId
        {
            get => _destinationRecordingServerId;
            private set => _destinationRecordingServerId = value;
        }
    }
}
