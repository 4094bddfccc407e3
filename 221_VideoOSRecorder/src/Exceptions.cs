/*
 * Defines three serializable exception types for recording server startup: one for startup
 * failures, one that a start routine may throw to stop the server from starting, and one for an
 * invalid server setup. Each type has the four usual exception constructors, and each constructor
 * only passes its arguments to Exception.
 */
#region Using Directives

using System;
using System.Runtime.Serialization;

#endregion
namespace VideoOS.Recorder
{
    /// <summary>
    /// Exception used for recording server startup.
    /// </summary>
    [Serializable]
    public class RecorderStartupException : Exception
    {
        public RecorderStartupException() 
            : base()
        {
        }

        public RecorderStartupException(string message)
            : base(message)
        {
        }

        public RecorderStartupException(string message, System.Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Serialization constructor; together with the Serializable attribute it lets a
        /// deserializer rebuild the exception from SerializationInfo.
        /// </summary>
        protected RecorderStartupException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Exception used by user to stop the recording server from starting. May be used in the recording server start function.
    /// </summary>
    [Serializable]
    public class RecorderStartupInterruptedException : Exception
    {
        public RecorderStartupInterruptedException()
            : base()
        {
        }

        public RecorderStartupInterruptedException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Wrapping the cause in inner keeps the original exception and its stack trace reachable
        /// through InnerException.
        /// </summary>
        public RecorderStartupInterruptedException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Needed for deserialization, as with the startup exception above.
        /// </summary>
        protected RecorderStartupInterruptedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    [Serializable]
    public class InvalidRecordingServerSetupException : Exception
    {
        public InvalidRecordingServerSetupException()
            : base()
        {
        }

        public InvalidRecordingServerSetupException(string message)
            : base(message)
        {
        }

        public InvalidRecordingServerSetupException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Same serialization constructor as the two types above.
        /// </summary>
        protected InvalidRecordingServerSetupException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
