using System;

namespace VideoOS.Failover.Service
{
    /// <summary>
    /// Exception type that fail's on install or on clean installations.
    /// </summary>
    [Serializable]
    public class InvalidServiceSetupException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidServiceSetupException"/> class.
        /// </summary>
        public InvalidServiceSetupException()
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidServiceSetupException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public InvalidServiceSetupException(string message) : base(message) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidServiceSetupException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="inner">The inner exception.</param>
        public InvalidServiceSetupException(string message, Exception inner) : base(message, inner) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidServiceSetupException"/> class.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        protected InvalidServiceSetupException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }

    /// <summary>
    /// Exception type that fails on cert. problem
    /// </summary>
    [Serializable]
    public class FailoverSecretInitializationException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FailoverSecretInitializationException"/> class.
        /// </summary>
        public FailoverSecretInitializationException()
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="FailoverSecretInitializationException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public FailoverSecretInitializationException(string message) : base(message) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="FailoverSecretInitializationException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="inner">The inner exception.</param>
        public FailoverSecretInitializationException(string message, Exception inner) : base(message, inner) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="FailoverSecretInitializationException"/> class.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        protected FailoverSecretInitializationException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }
}
