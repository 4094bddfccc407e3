namespace VideoOS.Recorder
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// We dont use recorder exception, because it will trigger huge amount of code that we dont want.
    /// This will trigger a automatic error in the recorder that will stop all recording, which we want to prevent if we loose contact to another recorder with data
    /// </summary>
    [Serializable]
    public class RemoteMediaDbException : Exception
    {
        /// <summary>
        /// Kept separate from the recorder's own exception type. The class summary gives the
        /// reason: raising the recorder exception would stop all recording when contact to another
        /// recorder is lost.
        /// </summary>
        public RemoteMediaDbException()
        {
        }

        public RemoteMediaDbException(string message)
            : base(message)
        {
        }

        public RemoteMediaDbException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Serialization constructor, required by the [Serializable] pattern so that the exception
        /// can be carried across remoting boundaries.
        /// </summary>
        protected RemoteMediaDbException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
