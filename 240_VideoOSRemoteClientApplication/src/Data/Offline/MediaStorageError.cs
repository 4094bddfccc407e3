/*
 * Defines the error codes for media storage failures, and an error record that pairs a source id
 * with one code and always reports the media storage database type.
 */
using System;
using VideoOS.Common.Proxy.Server.WCF;
using VideoOS.Common.Proxy.Server;

namespace VideoOS.RemoteClient.Application.Data.Offline
{
    internal enum MediaStorageErrorCode { None, MissingTable, DatabaseNotOpen, FailedOpeningDatabase, DatabaseStateException, RepairNotAccepted, RepairFailed, ReadConfigurationError, UnsupportedEncryption, InvalidPassword, Unknown, SystemException }

    internal class MediaStorageError : DatabaseError
    {
        public MediaStorageErrorCode ErrorCode { get; private set; }
        public override OfflineDatabaseType DatabaseType { get { return OfflineDatabaseType.MediaStorage; } }

        public MediaStorageError(System.Guid sourceId, MediaStorageErrorCode errorCode) : base(sourceId)
        {
            ErrorCode = errorCode;
        }
    }
}
