using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace VideoOS.Management.Server.RestApi
{
    /// <summary>
    /// Exception thrown when a token problem occur.
    /// </summary>
    [Serializable]
    [ExcludeFromCodeCoverage]
    public class TokenException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TokenException"/> class.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public TokenException() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="TokenException"/> class.
        /// </summary>
        /// <param name="text">The error message</param>
        [ExcludeFromCodeCoverage]
        public TokenException(string text) : base(text) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="TokenException"/> class.
        /// </summary>
        /// <param name="text">The error message</param>
        /// <param name="exception">The base exception</param>
        [ExcludeFromCodeCoverage]
        public TokenException(string text, Exception exception) : base(text, exception) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="TokenException"/> class.
        /// </summary>
        /// <param name="serializationInfo">The serialization info.</param>
        /// <param name="context">The streaming context</param>
        [ExcludeFromCodeCoverage]
        protected TokenException(SerializationInfo serializationInfo, StreamingContext context) : base(serializationInfo, context) { }
    }
}
