namespace VideoOS.Management.Server.RestApi
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    /// Attempted to load a resource that was not found.
    /// </summary>
    [Serializable]
    [ExcludeFromCodeCoverage]
    public class ResourceNotFoundException : Exception
    {
        /// <summary>
        /// Create an exception with no data.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public ResourceNotFoundException()
        {
        }

        /// <summary>
        /// Create an exception with extra data
        /// </summary>
        /// <param name="text">text to include in exception</param>
        [ExcludeFromCodeCoverage]
        public ResourceNotFoundException(string text) : base(text)
        {
        }

        /// <summary>
        /// Create an exception with extra data and base exception
        /// </summary>
        /// <param name="text">text to include in exception</param>
        /// <param name="ex">base exception to include</param>
        [ExcludeFromCodeCoverage]
        public ResourceNotFoundException(string text, Exception ex) : base(text, ex)
        {
        }

        /// <inheritdoc/>
        [ExcludeFromCodeCoverage]
        protected ResourceNotFoundException(SerializationInfo serializationInfo, StreamingContext context) : base(serializationInfo, context)
        {
        }
    }
}
