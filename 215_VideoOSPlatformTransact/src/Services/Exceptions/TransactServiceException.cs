using System;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Platform.Transact.Services.Exceptions
{
    /// <summary>
    /// Exception thrown by a transact platform service.
    /// </summary>
    [SuppressMessage("Microsoft.Usage", "CA2237:MarkISerializableTypesWithSerializable", Justification = "Does not need to be serialized")]
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors", Justification = "Extra constructors not required")]
    public class TransactServiceException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TransactServiceException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public TransactServiceException(string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TransactServiceException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="innerException">The inner exception.</param>
        public TransactServiceException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
