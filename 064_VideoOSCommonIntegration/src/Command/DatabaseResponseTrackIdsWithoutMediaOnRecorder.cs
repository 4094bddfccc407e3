/*
 * Reply carrying the track ids produced by the FilterTrackIdsToThoseWithoutMediaOnRecorder
 * operation. Every constructor fixes the operation kind to that value, so callers pass only the
 * ids, a status and message, or both.
 */
using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace VideoOS.Common.Integration.Command
{
    [Serializable]
    [DataContract]
    public class DatabaseResponseTrackIdsWithoutMediaOnRecorder : DatabaseResponse
    {
        [DataMember]
        public Guid[] TrackIds { get; private set; }

        /// <summary>
        /// Success form: the status is Success, the message is empty, and the array is stored by
        /// reference. A null array is stored unchanged.
        /// </summary>
        public DatabaseResponseTrackIdsWithoutMediaOnRecorder(Guid[] trackIds) : base(DatabaseOperation.FilterTrackIdsToThoseWithoutMediaOnRecorder)
        {
            TrackIds = trackIds;
        }

        /// <summary>
        /// Failure form: TrackIds stays null.
        /// </summary>
        public DatabaseResponseTrackIdsWithoutMediaOnRecorder(DatabaseResponseStatus status, string message) : base(DatabaseOperation.FilterTrackIdsToThoseWithoutMediaOnRecorder, status, message)
        {
        }

        internal DatabaseResponseTrackIdsWithoutMediaOnRecorder(Guid[] trackIds, DatabaseResponseStatus status, string message) : base(DatabaseOperation.FilterTrackIdsToThoseWithoutMediaOnRecorder, status, message)
        {
            TrackIds = trackIds;
        }

        /// <summary>
        /// Accept a visitor to this command.
        /// </summary>
        /// <param name="visitor">The visitor.</param>
        public override void Accept(ICommonResponseVisitor visitor)
        {
            if (visitor == null)
                throw new ArgumentNullException("visitor");
            visitor.Visit(this);
        }

        /// <summary>
        /// Async version of the Accept method. 
        /// </summary>
        /// <param name="visitor">The visitor.</param>
        public override async Task AcceptAsync(ICommonResponseVisitorAsync visitor)
        {
            if (visitor == null)
                throw new ArgumentNullException("visitor");
            await visitor.Visit(this);
        }
    }
}
