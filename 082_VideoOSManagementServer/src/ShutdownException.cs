using System;

using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// This type defines no deserialization constructor, unlike its siblings. Any deserialization
    /// therefore relies only on what the base type provides.
    /// </summary>
    [Serializable]
    public class ShutdownException : VmoServiceException
    {
        /// <summary>
        /// Default error code.
        /// </summary>
        protected override int ErrorCodeDefault {  get { return -1; } }

        /// <summary>
        /// Default constructor - meant for the XML web service proxy generator.
        /// </summary>
        public ShutdownException() {}
        /// <summary>
        /// Initializes an new exception based on the VMO exception provided.
        /// </summary>
        public ShutdownException(string message, int id) : base(message, id) {}
        /// <summary>
        /// Initializes an new exception based on the VMO exception provided.
        /// </summary>
        public ShutdownException(string message, int id, Exception innerException) : base(message, id, innerException) {}
    }
}
