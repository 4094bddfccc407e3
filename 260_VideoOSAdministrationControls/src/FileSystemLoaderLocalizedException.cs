/*
 * Exception type for file-system loader errors whose message is meant to be shown to the user
 * as-is, with the standard constructors plus one for serialization.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.Administration.Controls
{
    [Serializable]
    public class FileSystemLoaderLocalizedException : Exception
    {
        public FileSystemLoaderLocalizedException() { }

        public FileSystemLoaderLocalizedException(string message) : base(message) { }

        public FileSystemLoaderLocalizedException(string message, Exception inner)
            : base(message, inner) { }

        protected FileSystemLoaderLocalizedException(SerializationInfo info, StreamingContext context)
            : base(info, context) { }
    }
}
