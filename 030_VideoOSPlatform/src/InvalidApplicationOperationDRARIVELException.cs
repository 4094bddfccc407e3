using System;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Platform
{
    /// <summary>
    /// Indicates that some precondition was not fulfilled.
    /// </summary>
    [Serializable]
    [ExcludeFromCodeCoverage]
    public class InvalidApplicationOperationDRARIVELException : DRARIVELException
    {
        /// <summary>
        /// Construct a new instance of the <see cref="InvalidApplicationOperationDRARIVELException"/> class.
        /// </summary>
        /// <param name="message">The error message explaining the particular error.</param>
        public InvalidApplicationOperationDRARIVELException(string message) : base(message)
        {
        }

        /// <summary>
        /// Construct a new instance of the <see cref="InvalidApplicationOperationDRARIVELException"/> class, adding additional serialization information.
        /// </summary>
        /// <param name="info">The object that holds the serialized object data.</param>
        /// <param name="context">Contextual information about the source or destination of the serialized stream.</param>
        public InvalidApplicationOperationDRARIVELException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
