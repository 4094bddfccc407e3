using System;
using System.Runtime.Serialization;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// An exception thrown if a used feature is not installed on the Management Server
    /// </summary>
    [Serializable]
    public class FeatureNotInstalledException : VmoException
    {
        /// <summary>
        /// Initializes a new instance of the FeatureNotInstalledException class.
        /// </summary>
        public FeatureNotInstalledException() : base() { }

        /// <summary>
        /// Initializes a new instance of the FeatureNotInstalledException class with a specified error message.
        /// </summary>
        /// <param name="message">The feature name</param>
        public FeatureNotInstalledException(string message) : base(message) { }

        /// <summary>
        /// Initializes a new instance of the FeatureNotInstalledException class with a specified error message
        /// and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">the feature name</param>
        /// <param name="inner">innerException</param>
        public FeatureNotInstalledException(string message, Exception inner) : base(message, inner) { }

        /// <summary>
        /// Initializes a new instance of the FeatureNotInstalledException class with serialized data.
        /// </summary>
        /// <param name="info">The SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The StreamingContext that contains contextual information about the source or destination.</param>
        protected FeatureNotInstalledException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

}
