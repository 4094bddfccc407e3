using System.Runtime.Serialization;
using System;

namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// Response for the DatabaseOperation.FilterDeviceIdsToThoseWithoutMediaOnRecorder command.
    /// </summary>
    [Serializable]
    [DataContract]
    public class DatabaseResponseDeviceIdsWithoutMediaOnRecorder : DatabaseResponse
    {
        /// <summary>
        /// Initializes a new instance of the DatabaseResponseDeviceIdsWithoutMediaOnRecorder class
        /// </summary>
        public DatabaseResponseDeviceIdsWithoutMediaOnRecorder(Guid[] deviceIds)
            : base(DatabaseOperation.FilterDeviceIdsToThoseWithoutMediaOnRecorder)
        {
            // Stores the array reference that was passed in, which may be null.
            DeviceIds = deviceIds;
        }

        /// <summary>
        /// Left null by the status and message constructor.
        /// </summary>
        [DataMember]
        public Guid[] DeviceIds { get; private set; }

        /// <summary>
        /// Initializes a new instance of the DatabaseResponseDeviceIdsWithoutMediaOnRecorder class
        /// </summary>
        public DatabaseResponseDeviceIdsWithoutMediaOnRecorder(DatabaseResponseStatus status, string message)
            : base(DatabaseOperation.FilterDeviceIdsToThoseWithoutMediaOnRecorder, status, message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the DatabaseResponseDeviceIdsWithoutMediaOnRecorder class for internal use only.
        /// </summary>
        internal DatabaseResponseDeviceIdsWithoutMediaOnRecorder(Guid[] deviceIds, DatabaseResponseStatus status, string message)
            : base(DatabaseOperation.FilterDeviceIdsToThoseWithoutMediaOnRecorder, status, message)
        {
            // Sets both the ids and the status, for internal callers only.
            DeviceIds = deviceIds;
        }

        /// <inheritdoc/>
        public override void Accept(ICommonResponseVisitor visitor)
        {
            if (visitor == null)
                throw new ArgumentNullException("visitor");
            // Double dispatch: picks the Visit overload for
            // DatabaseResponseDeviceIdsWithoutMediaOnRecorder.
            visitor.Visit(this);
        }
    }
}
