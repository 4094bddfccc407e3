/*
 * Exception for a JSON error, offering the standard exception constructors, each of which passes
 * its arguments unchanged to the base Exception.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace VideoOS.Platform.JsonHandling
{
    /// <summary>
    /// Exception when a Json error found
    /// </summary>
    [Serializable]
    [ExcludeFromCodeCoverage]
    public class TokenException : Exception
    {
        [ExcludeFromCodeCoverage]
        public TokenException() { }
        [ExcludeFromCodeCoverage]
        public TokenException(string text) : base(text) { }
        [ExcludeFromCodeCoverage]
        public TokenException(string text, Exception exception) : base(text, exception) { }
        /// <summary>
        /// Deserialization constructor, which rebuilds an instance from serialized data; it goes
        /// with the Serializable attribute on the class.
        /// </summary>
        [ExcludeFromCodeCoverage]
        protected TokenException(SerializationInfo serializationInfo, StreamingContext context) : base(serializationInfo, context) { }
    }
}
