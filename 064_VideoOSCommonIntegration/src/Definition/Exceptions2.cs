using System;
using System.Runtime.Serialization;

namespace VideoOS.Common.Integration.Definition
{
    /// <summary>
    /// Thrown when a requested item could not be found.
    /// </summary>
    [Serializable]
    public class NotFoundException : Exception
    {
        #region Serialization constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="NotFoundException"/> class.
        /// </summary>
        public NotFoundException() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="NotFoundException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public NotFoundException(string message) : base(message) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="NotFoundException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="inner">The inner.</param>
        public NotFoundException(string message, Exception inner) : base(message, inner) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="NotFoundException"/> class.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        protected NotFoundException(SerializationInfo info, StreamingContext context) : base(info, context) { }
        #endregion
    }

    /// <summary>
    /// Thrown when a settings does not validate as an acceptable value.
    /// </summary>
    [Serializable]
    public class InvalidSettingException : Exception
    {
        #region Serialization constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidSettingException"/> class.
        /// </summary>
        public InvalidSettingException() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidSettingException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public InvalidSettingException(string message) : base(message) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidSettingException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="inner">The inner.</param>
        public InvalidSettingException(string message, Exception inner) : base(message, inner) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidSettingException"/> class.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        protected InvalidSettingException(SerializationInfo info, StreamingContext context)
            : base(info, context) { }
        #endregion
    }

    /// <summary>
    /// Thrown when an invalid driver definition is found, normally used before the driver code actually starts executing.
    /// </summary>
    [Serializable]
    public class InvalidDefinitionException : Exception
    {
        #region Serialization constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidDefinitionException"/> class.
        /// </summary>
        public InvalidDefinitionException() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidDefinitionException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public InvalidDefinitionException(string message) : base(message) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidDefinitionException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="inner">The inner.</param>
        public InvalidDefinitionException(string message, Exception inner) : base(message, inner) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidDefinitionException"/> class.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        protected InvalidDefinitionException(SerializationInfo info, StreamingContext context) : base(info, context) { }
        #endregion
    }
}
