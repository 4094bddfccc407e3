/*
 * Defines a serializable administration exception with default error code 60140, using resource
 * message VMO60140 when it is created without arguments and a caller's message otherwise.
 */
using System;

namespace VideoOS.Management.Server
{
    [System.Serializable]
    public class RecordingStorageMovePathInvalidException  : AdministrationSubsystemException
    {
        protected override int ErrorCodeDefault
        {
            // Used as the error code whenever no other code is set.
            get { return 60140; }
        }

        public RecordingStorageMovePathInvalidException()
            : base(Properties.VmoResources.VMO60140)
        {
        }

        public RecordingStorageMovePathInvalidException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Keeps the underlying failure as the inner exception while reporting the caller's
        /// message.
        /// </summary>
        public RecordingStorageMovePathInvalidException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// The serialization constructor lets the exception be rebuilt when it is deserialized, as
        /// [Serializable] exceptions require.
        /// </summary>
        protected RecordingStorageMovePathInvalidException(System.Runtime.Serialization.SerializationInfo info, 
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }
}
