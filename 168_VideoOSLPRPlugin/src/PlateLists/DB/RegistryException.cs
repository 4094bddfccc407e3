/*
 * An exception that carries a Retry flag, which DatabaseManager.Init catches. When Retry is true,
 * Init waits and loops; when it is false, Init logs the message and returns false.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.LPR.Plugin.PlateLists.DB
{
    /// <summary>
    /// Subclass for registry exception
    /// </summary>
    [Serializable]
    public class RegistryException : Exception
    {
        /// <summary>
        /// Set only by the three-argument constructor. Every other constructor leaves it false, so
        /// Init stops instead of retrying.
        /// </summary>
        public bool Retry { get; private set; }

        public RegistryException(bool retry, string message, Exception innerException) 
            : base(message, innerException)
        {
            Retry = retry;
        }

        #region Copy from subclass
        public RegistryException() 
        {
        }

        public RegistryException(string message) : base(message) 
        {
        }

        public RegistryException(string message, Exception innerException) 
            : base(message, innerException) 
        {
        }

        protected RegistryException(SerializationInfo serializationInfo, StreamingContext streamingContext) 
            : base(serializationInfo, streamingContext) 
        {
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Pass through
            base.GetObjectData(info, context);
        }
        #endregion
    }
}
