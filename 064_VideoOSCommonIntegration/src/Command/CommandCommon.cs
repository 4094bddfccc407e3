using System.Runtime.Serialization;

namespace VideoOS.Common.Integration.Command
{
        #region EvidenceLock/Unlock operation enums and types
        /// <summary>
        /// EvidenceLockUnlock operation response codes
        /// </summary>
        /// <remarks>
        /// Each response code maps to a certain (failed) evidencelock/unlock operation
        /// </remarks>
        public enum EvidenceLockResponseCode
        {
            /// <summary>
            /// Unknown
            /// </summary>
            [EnumMember]
            UnknownError = 0,

            /// <summary>
            /// No error
            /// </summary>
            [EnumMember]
            None = 1,

            /// <summary>
            /// (Recorder based) Warning
            /// </summary>
            [EnumMember]
            Warning = 2,

            /// <summary>
            /// Operation on a specific recorder has failed currently due to recorder being down
            /// </summary>
            [EnumMember]
            RecorderNotFound = 3,

            /// <summary>
            /// (Recorder based) Legacy recorders don't support evidence lock/unlock
            /// </summary>
            [EnumMember]
            LegacyNotSupported = 4,

            /// <summary>
            /// MediaDB Error
            /// </summary>
            [EnumMember]
            MediaDBError = 5,
            
            /// <summary>
            /// Unauthorized (security error)
            /// </summary>
            [EnumMember]
            Unauthorized = 6,

            /// <summary>
            /// Edge storage playback error.
            /// </summary>
            [EnumMember]
            EdgeStoragePlaybackError = 7,
            
            /// <summary>
            /// No devices found
            /// </summary>
            [EnumMember]
            DeviceNotFound = 8,

            /// <summary>
            /// Failed due to failover mode
            /// </summary>
            [EnumMember]
            ErrorFailoverMode = 9,
        }

        /// <summary>
        /// Evidence lock response status.
        /// </summary>
        [DataContract]
        public enum EvidenceLockResponseStatus
        {
            /// <summary>
            /// Operation was successful.
            /// </summary>
            [EnumMember]
            Success = 1,

            /// <summary>
            /// Operation was NOT successful.
            /// </summary>
            [EnumMember]
            Error = 2,

            /// <summary>
            /// Operation partially completed.
            /// </summary>
            [EnumMember]
            Warning = 3,

            /// <summary>
            /// One or more devices failed
            /// </summary>
            [EnumMember]
            FailedDevices = 4
        }

        /// <summary>
        /// Restore - EvidenceLockUnlock operation response codes
        /// </summary>
        /// <remarks>
        /// Each response code maps to a certain (failed) evidencelock/unlock operation
        /// </remarks>
        [DataContract]
        public enum RestoreEvidenceLockResponseStatus
        {
            /// <summary>
            /// All requested restore evidence lock operation has completed successfully
            /// </summary>
            [EnumMember]
            Success = 0,

            /// <summary>
            /// Atleast the restored evidence lock database file failed while restoring evidence lock stickers
            /// </summary>
            [EnumMember]
            RestoreStickers = 1,

            /// <summary>
            /// Restore Evidence Lock has failed.
            /// </summary>
            [EnumMember]
            Failed = 2,
            // Values the management server (059) uses; appended so that the numbers above stay.
            Timeout = 3,
            EvidenceLockMissing = 4
        }

        #endregion

        #region OperationType and related

        /// <summary>
        /// Type of operation on any entity
        /// </summary>
        [DataContract]
        public enum OperationType
        {
            /// <summary>
            /// Create
            /// </summary>
            [EnumMember]
            Create = 0,

            /// <summary>
            /// Remove
            /// </summary>
            [EnumMember]
            Remove = 1,

            /// <summary>
            /// Update
            /// </summary>
            [EnumMember]
            Update = 2,
            // Values the management server (059) uses; appended so that the numbers above stay.
            AddUpdate = 3
        }

        #endregion

        /// <summary>
        /// This interface allows the server to process all expected responses for a given request from a
        /// server-side functional area, so that this function area can build up a combined response to the parent, which is asking.
        /// </summary>
        public interface IContinuousResponsesHandler
        {
            /// <summary>
            /// Handle the incoming response, return true if everything is ok and we should continue waiting or false if serious error
            /// and we should abort.
            /// </summary>
            /// <param name="command"></param>
            /// <param name="response"></param>
            /// <returns></returns>
            bool HandleResponse(CommandBase command, ResponseBase response);

            /// <summary>
            /// Check if we have received the last expected reply
            /// </summary>
            /// <param name="command"></param>
            /// <param name="response"></param>
            /// <returns></returns>
            bool IsLastExpectedResponse(CommandBase command, ResponseBase response);
        }

        /// <summary>
        /// Unlike the other enums in this file, this one has no DataContract or EnumMember
        /// attributes and no explicit values, so its members are numbered by declaration order
        /// starting at 0. Reordering them or inserting a member ahead of another changes the
        /// numbers of the members after it, which alters the meaning of any value already stored or
        /// sent as a number.
        /// </summary>
        public enum RecorderActivateCommandErrorCode
        {
            /// <summary>
            /// LicenseInvalid is 0, which is also the default value of this enum, so an unset field
            /// or a cast from 0 reads as LicenseInvalid. No member here means success, so 0 cannot
            /// signal that nothing went wrong.
            /// </summary>
            LicenseInvalid,
        }
}
