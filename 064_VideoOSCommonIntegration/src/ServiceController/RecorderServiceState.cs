/*
 * Defines two serializable state types. RecorderWatchItem describes one watched recorder and
 * converts to and from RecorderWatchItemDto by copying fields and casting the error flags between
 * two enums. RecorderServiceState holds a service status and a connection status, and each setter
 * bumps the inherited SequenceNumber so that a poller comparing sequence numbers sees the change.
 */
using System;
using System.Diagnostics;
using VideoOS.Management.Common;

namespace VideoOS.Common.Integration.ServiceController
{
    [DebuggerDisplay("RecorderWatchItem, Id: {" + nameof(RecorderId) + "}; Position: {" + nameof(Position) + "}; Errors: {" + nameof(Errors) + "}")]
    [Serializable]
    public class RecorderWatchItem
    {
        public Guid RecorderId { get; set; }

        public string RecorderEndPoint { get; set; }

        public int Position { get; set; }

        public RecorderWatchItemErrors Errors { get; set; }
       
        public RecorderWatchItem(Guid recorderId, string recorderEndPoint, int position, RecorderWatchItemErrors errors)
        {
            RecorderId = recorderId;
            RecorderEndPoint = recorderEndPoint;
            Position = position;
            Errors = errors;
        }

        public RecorderWatchItemDto ToDto()
        {
            // The Errors cast keeps the numeric value, so the mapping holds only while both enums
            // give the same numbers to the same flags.
            return new RecorderWatchItemDto
            {
                RecorderId = RecorderId,
                RecorderEndPoint = RecorderEndPoint,
                Position = Position,
                Errors = (VideoOS.Management.Common.CommunicationErrors)Errors
            };
        }

        public static RecorderWatchItem FromDto(RecorderWatchItemDto dto)
        {
            if(dto == null) throw new ArgumentNullException(nameof(dto));
            // The same numeric cast runs in reverse; a dto flag value with no matching member
            // carries over unchanged as a number.
            return new RecorderWatchItem(dto.RecorderId, dto.RecorderEndPoint, dto.Position, (RecorderWatchItemErrors)dto.Errors);
        }
    }

    /// <summary>
    /// Describes the state of the recorder service to the management client
    /// 
    /// Derives from StateObjectBase as the first step on the way to remoting
    /// the state information to the Management Client.
    /// </summary>
    [Serializable]
    public class RecorderServiceState : StateObjectBase
    {
        ServiceStatus _status;
        public ServiceStatus ServiceStatus
        {
            get
            {
                return _status;
            }
            set
            {
                // Incremented even when the value is unchanged, so assigning the current status
                // still counts as a change for pollers.
                SequenceNumber++;
                _status = value;
            }
        } // ServiceStatus

        /// <summary>
        /// Starts as Disconnected, while _status starts at the default value of ServiceStatus.
        /// </summary>
        ConnectStatus _connectStatus = ConnectStatus.Disconnected;
        public ConnectStatus ConnectStatus
        {
            get
            {
                return _connectStatus;
            }
            set
            {
                SequenceNumber++;
                _connectStatus = value;
            }
        } // ConnectStatus
    } // RecorderServiceState
}
