/*
 * Uploads one chunk of a file to the local server web service and turns the outcome into either a
 * result or a typed exception. UploadFileChunk opens a ServerWebServiceManager on the configured
 * port, sends the chunk through CallWithRetry, and reads the response. On a call failure,
 * UploadFileChunkErrorHandler maps WCF faults and connection errors onto the exception classes
 * below. Each of those classes pairs a fixed SqlErrorCode with a resource message. The SqlError
 * attribute also ties each one to a database error of the same code.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
using System.ServiceModel;
using VideoOS.Management.Common;
using VideoOS.Server.Webservice.Shared;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    public static class FileUpload
    {
        /// <summary>
        /// Carries the outcome of one chunk upload. StorageId stays null unless the server returned
        /// a FileUploadResponse.
        /// </summary>
        internal class FileUploadResult
        {
            internal string StorageId { get; set; }
        }

        /// <summary>
        /// Sends one chunk and returns a result, or throws. It returns a result for the two success
        /// response types and throws FileUploadUnknownException for any other response, including
        /// null.
        /// </summary>
        internal static FileUploadResult UploadFileChunk(Guid transferId, byte[] chunkData, int offset, long fileSize, byte[] fileChecksum)
        {
            // The port comes from the "ServerPort" app setting, defaulting to "8080", parsed with
            // the invariant culture. A non-numeric setting makes int.Parse throw before any call
            // is made. The manager is disposed when the method leaves, whether it returns or
            // throws.
            using (var webManager = new ServerWebServiceManager(int.Parse(Config.Instance.GetAppSetting("ServerPort", "8080"), CultureInfo.InvariantCulture)))
            {
                var response = webManager.CallWithRetry(client => client.UploadFileChunk(transferId, chunkData, offset, fileSize, fileChecksum),
                        null,
                        (ex, action) =>
                        {
                            // The transfer id is logged before the handler runs, so each failed
                            // chunk leaves a trace line even when the handler maps it to a
                            // specific exception.
                            GeminiTrace.Error(TraceType.General, "Transferring chunk failed: UploadFileChunk(transferId:'{0}')", transferId.ToString());
                            return UploadFileChunkErrorHandler(ex);
                        });

                // This test comes before the plain success test, so a response that carries a
                // storage id returns it.
                if (response is VideoOS.Common.Integration.Command.FileUploadResponse fileUploadResponse)
                    return new FileUploadResult { StorageId = fileUploadResponse.StorageId };

                if (response is VideoOS.Common.Integration.Command.SuccessResponse)
                    return new FileUploadResult();

                // Reached for null or any unexpected response type, since `is` is false for null.
                throw new FileUploadUnknownException();
            }
        }

        /// <summary>
        /// Maps a failed call onto a file-upload or service-unavailable exception. Every path ends
        /// in a throw, so it never actually returns a bool.
        /// </summary>
        private static bool UploadFileChunkErrorHandler(Exception ex)
        {
            if (ex is FaultException)
            {
                // Only a typed ErrorResponseFault carries an ErrorNumber. Numbers 0 to 5 select a
                // specific exception with no inner exception. For example, ErrorNumber 4 throws
                // FileUploadQuotaExceededException. Any other number falls through to the generic
                // branch below.
                if (ex is FaultException<VideoOS.Common.Integration.ErrorResponseFault> fault)
                {
                    switch (fault.Detail.ErrorNumber)
                    {
                        case 0:
                            throw new FileUploadInvalidChecksumException();
                        case 1:
                            throw new FileUploadFileDisposedException();
                        case 2:
                            throw new FileUploadCannotCreateFileException();
                        case 3:
                            throw new FileUploadCannotOpenFileException();
                        case 4:
                            throw new FileUploadQuotaExceededException();
                        case 5:
                            throw new FileUploadUnknownException();
                    }
                }

                // Untyped FaultExceptions and typed ones with an unmapped ErrorNumber are traced
                // and wrapped, keeping the original as the inner exception.
                GeminiTrace.Error(TraceType.General, "Chunk transfer failed");
                GeminiTrace.TraceException(ex);
                throw new FileUploadUnknownException(ex.Message, ex);
            }
            else if (ex.GetType() == typeof(CommunicationException) || ex.GetType() == typeof(EndpointNotFoundException))
            {
                throw new ManagementServerServiceUnavailableException(ex.Message, ex);
            }

            GeminiTrace.Error(TraceType.General, "Chunk transfer failed");
            GeminiTrace.TraceException(ex);
            throw new FileUploadUnknownException(ex.Message, ex);
        }
    }

    /// <summary>
    /// Each exception class in this file follows one pattern. ErrorCodeDefault returns the class's
    /// SqlErrorCode, and the parameterless constructor supplies the matching resource message. The
    /// SqlError-attributed constructor ignores its database arguments and reuses that default
    /// message. The protected constructor supports serialization of the [Serializable] type.
    /// </summary>
    [Serializable]
    class FileUploadInvalidChecksumException : AdministrationSubsystemException
    {
        public const int SqlErrorCode = 66110;

        protected override int ErrorCodeDefault => SqlErrorCode;

        public FileUploadInvalidChecksumException()
            : base(Properties.VmoResources.VMO66110)
        {
        }

        [SqlError(SqlErrorCode)]
        public FileUploadInvalidChecksumException(DatabaseException ex, DatabaseError databaseError) : this()
        {
        }

        public FileUploadInvalidChecksumException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected FileUploadInvalidChecksumException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    [Serializable]
    class FileUploadFileDisposedException : AdministrationSubsystemException
    {
        public const int SqlErrorCode = 66111;

        protected override int ErrorCodeDefault => SqlErrorCode;

        public FileUploadFileDisposedException()
            : base(Properties.VmoResources.VMO66111)
        {
        }

        [SqlError(SqlErrorCode)]
        public FileUploadFileDisposedException(DatabaseException ex, DatabaseError databaseError) : this()
        {
        }

        public FileUploadFileDisposedException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected FileUploadFileDisposedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    [Serializable]
    class FileUploadCannotCreateFileException : AdministrationSubsystemException
    {
        public const int SqlErrorCode = 66112;

        protected override int ErrorCodeDefault => SqlErrorCode;

        public FileUploadCannotCreateFileException()
            : base(Properties.VmoResources.VMO66112)
        {
        }

        [SqlError(SqlErrorCode)]
        public FileUploadCannotCreateFileException(DatabaseException ex, DatabaseError databaseError) : this()
        {
        }

        public FileUploadCannotCreateFileException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected FileUploadCannotCreateFileException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    [Serializable]
    class FileUploadCannotOpenFileException : AdministrationSubsystemException
    {
        public const int SqlErrorCode = 66113;

        protected override int ErrorCodeDefault => SqlErrorCode;

        public FileUploadCannotOpenFileException()
            : base(Properties.VmoResources.VMO66113)
        {
        }

        [SqlError(SqlErrorCode)]
        public FileUploadCannotOpenFileException(DatabaseException ex, DatabaseError databaseError) : this()
        {
        }

        public FileUploadCannotOpenFileException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected FileUploadCannotOpenFileException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    [Serializable]
    class FileUploadQuotaExceededException : AdministrationSubsystemException
    {
        public const int SqlErrorCode = 66114;

        protected override int ErrorCodeDefault => SqlErrorCode;

        public FileUploadQuotaExceededException()
            : base(Properties.VmoResources.VMO66114)
        {
        }

        [SqlError(SqlErrorCode)]
        public FileUploadQuotaExceededException(DatabaseException ex, DatabaseError databaseError) : this()
        {
        }

        public FileUploadQuotaExceededException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected FileUploadQuotaExceededException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    [Serializable]
    class FileUploadUnknownException : AdministrationSubsystemException
    {
        public const int SqlErrorCode = 66115;

        protected override int ErrorCodeDefault => SqlErrorCode;

        public FileUploadUnknownException()
            : base(Properties.VmoResources.VMO66115)
        {
        }

        [SqlError(SqlErrorCode)]
        public FileUploadUnknownException(DatabaseException ex, DatabaseError databaseError) : this()
        {
        }

        public FileUploadUnknownException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected FileUploadUnknownException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
