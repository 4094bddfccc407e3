/*
 * Exception raised when a personalized configuration fetch fails, times out, returns an unknown
 * outcome or collides with another fetch for the same user name.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.EventServer.Security.AuthorizationFetcher
{
    [Serializable]
    public class ItemAuthorizationFetcherException : Exception
    {
        public ItemAuthorizationFetcherException()
        {
        }

        public ItemAuthorizationFetcherException(String message)
            : base(message)
        {
        }

        public ItemAuthorizationFetcherException(String message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Serialization constructor that lets a [Serializable] exception be rebuilt from
        /// SerializationInfo.
        /// </summary>
        protected ItemAuthorizationFetcherException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}
