using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace VideoOS.Management.Server.RestApi
{
    /// <summary>
    /// Exception thrown when a property key is failed.
    /// </summary>
    [Serializable]
    [ExcludeFromCodeCoverage]
    public class PropertyException : Exception
    {
        /// <summary>
        /// Gets or sets the name of the property key that caused the exception
        /// </summary>
        public string PropertyKey { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyException"/>.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public PropertyException() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyException"/>.
        /// </summary>
        /// <param name="text">The error message</param>
        [ExcludeFromCodeCoverage]
        public PropertyException(string text) : base(text) { PropertyKey = "N/A"; }

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyException"/>.
        /// </summary>
        /// <param name="propertyKey">The key name of the property that caused the problem</param>
        /// <param name="text">The error message</param>
        [ExcludeFromCodeCoverage]
        public PropertyException(string propertyKey, string text) : base(text) { PropertyKey = propertyKey; }

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyException"/>.
        /// </summary>
        /// <param name="text">The error message</param>
        /// <param name="exception">The base exception</param>
        [ExcludeFromCodeCoverage]
        public PropertyException(string text, Exception exception) : base(text, exception) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyException"/>.
        /// </summary>
        /// <param name="serializationInfo">The serialization info</param>
        /// <param name="context">The streaming context</param>
        [ExcludeFromCodeCoverage]
        protected PropertyException(SerializationInfo serializationInfo, StreamingContext context) : base(serializationInfo, context) { }

        /// <summary>
        /// Sets the <see cref= "SerializationInfo" /> with information about the exception.
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The <see cref="StreamingContext"/> that contains contextual information about the source or destination.</param>
        [ExcludeFromCodeCoverage]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new ArgumentNullException(nameof(info));
            }

            // The stored name includes the runtime type, so a subclass writes a different name
            // than PropertyException does.
            info.AddValue((GetType().Name + "PropertyKey"), PropertyKey);

            // The base data is added after PropertyKey; the serialization constructor does not
            // restore PropertyKey.
            base.GetObjectData(info, context);
        }
    }
}
