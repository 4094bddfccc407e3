using System;
using System.Runtime.Serialization;

namespace VideoOS.Common.Integration.Definition
{
    /// <summary>
    /// Thrown when a not expected state is found as result of searching the driver definition
    /// </summary>
    [Serializable]
    public class ActiveTypeDefinitionMissingException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ActiveTypeDefinitionMissingException"/> class.
        /// </summary>
        protected ActiveTypeDefinitionMissingException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ActiveTypeDefinitionMissingException"/> class.
        /// </summary>
        public ActiveTypeDefinitionMissingException() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ActiveTypeDefinitionMissingException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public ActiveTypeDefinitionMissingException(string message) : base(message) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ActiveTypeDefinitionMissingException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="innerException">The inner exception.</param>
        public ActiveTypeDefinitionMissingException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// Thrown when value in a definition does not match what is described by the definition XML schema.
    /// </summary>
    [Serializable]
    public class SchemaViolationException : Exception
    {
        #region Serialization constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SchemaViolationException"/> class.
        /// </summary>
        public SchemaViolationException() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="SchemaViolationException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public SchemaViolationException(string message) : base(message) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="SchemaViolationException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="innerException">The inner exception.</param>
        public SchemaViolationException(string message, Exception innerException) : base(message, innerException) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="SchemaViolationException"/> class.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        public SchemaViolationException(SerializationInfo info, StreamingContext context) : base(info, context) { }
        #endregion
    }

    /// <summary>
    /// Thrown when a setting could not be found, which is expected to be there based on other information.
    /// </summary>
    [Serializable]
    public class DependentSettingMissingException : Exception
    {
        #region Serialization constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DependentSettingMissingException"/> class.
        /// </summary>
        public DependentSettingMissingException() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="DependentSettingMissingException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public DependentSettingMissingException(string message) : base(message) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="DependentSettingMissingException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="innerException">The inner exception.</param>
        public DependentSettingMissingException(string message, Exception innerException) : base(message, innerException) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="DependentSettingMissingException"/> class.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        protected DependentSettingMissingException(SerializationInfo info, StreamingContext context) : base(info, context) { }
        #endregion
    }

    /// <summary>
    /// Thrown when found a capability which is not supported by this server version.
    /// </summary>
    [Serializable]
    public class IncompatibleDefinitionException : Exception
    {
        #region Serialization constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="IncompatibleDefinitionException"/> class.
        /// </summary>
        public IncompatibleDefinitionException() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="IncompatibleDefinitionException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public IncompatibleDefinitionException(string message) : base(message) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="IncompatibleDefinitionException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="innerException">The inner exception.</param>
        public IncompatibleDefinitionException(string message, Exception innerException) : base(message, innerException) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="IncompatibleDefinitionException"/> class.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        public IncompatibleDefinitionException(SerializationInfo info, StreamingContext context) : base(info, context) { }
        #endregion
    }

    /// <summary>
    /// Unlike the other exceptions here, this one has no summary, and its serialization constructor
    /// is protected like most of the others.
    /// </summary>
    [Serializable]
    public class NoDefinitionChangesException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NoDefinitionChangesException"/> class.
        /// </summary>
        public NoDefinitionChangesException() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="NoDefinitionChangesException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public NoDefinitionChangesException(string message) : base(message) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="NoDefinitionChangesException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="inner">The inner.</param>
        public NoDefinitionChangesException(string message, Exception inner) : base(message, inner) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="NoDefinitionChangesException"/> class.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        protected NoDefinitionChangesException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
