/*
 * Defines the exception that CreateRecordingStorage throws when the recording server rejects the
 * path for a new storage. Without arguments it uses the resource message VMO60152, and its default
 * error code is 60152.
 */
using System;

namespace VideoOS.Management.Server
{
    [System.Serializable]
    public class CreateRecordingStoragePathInvalidException : AdministrationSubsystemException
    {
        protected override int ErrorCodeDefault
        {
            // Used as the error code whenever no other code is set.
            get { return 60152; }
        }

        /// <summary>
        /// The parameterless form is the one thrown when path verification fails.
        /// </summary>
        public CreateRecordingStoragePathInvalidException()
            : base(Properties.VmoResources.VMO60152)
        {
        }

        public CreateRecordingStoragePathInvalidException(string message)
            : base(message)
        {
        }

        public CreateRecordingStoragePathInvalidException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// The serialization constructor lets the exception be rebuilt when it is deserialized, as
        /// [Serializable] exceptions require.
        /// </summary>
        protected CreateRecordingStoragePathInvalidException(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }
}
