using System;
using System.Runtime.Serialization;

namespace VideoOS.Management.Client
{
    // This file contains all available exceptions for user defined events

    /// <summary>
    /// If a user defined event with given id could not be removed, this exception is thrown
    /// </summary>
    [Serializable]
    public class RemoveNonExistingUserDefinedEventException : VmoException
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public RemoveNonExistingUserDefinedEventException()
        { }
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="message"></param>
        public RemoveNonExistingUserDefinedEventException(string message) : base(message)
        { }
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="message"></param>
        /// <param name="innerException"></param>
        public RemoveNonExistingUserDefinedEventException(string message, Exception innerException) : base(message, innerException)
        { }

        /// <summary>
        /// Serialization Constructor.
        /// </summary>
        /// <param name="serializationInfo">SerializationInfo</param>
        /// <param name="streamingContext">StreamingContext</param>
        protected RemoveNonExistingUserDefinedEventException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }

    /// <summary>
    /// If a user defined event can't be created, this excpetion is thrown
    /// </summary>
    [Serializable]
    public class UserDefinedEventCreationException : VmoException
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public UserDefinedEventCreationException()
        { }
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="message"></param>
        public UserDefinedEventCreationException(string message) : base(message)
        { }
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="message"></param>
        /// <param name="innerException"></param>
        public UserDefinedEventCreationException(string message, Exception innerException) : base(message, innerException)
        { }

        /// <summary>
        /// Serialization Constructor.
        /// </summary>
        /// <param name="serializationInfo">SerializationInfo</param>
        /// <param name="streamingContext">StreamingContext</param>
        protected UserDefinedEventCreationException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }

    /// <summary>
    /// If a user defined event couldn't be renamed this exception is thrown
    /// </summary>
    [Serializable]
    public class UserDefinedEventRenameException : VmoException
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public UserDefinedEventRenameException()
        { }
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="message"></param>
        public UserDefinedEventRenameException(string message) : base(message)
        { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="message"></param>
        /// <param name="innerException"></param>
        public UserDefinedEventRenameException(string message, Exception innerException) : base(message, innerException)
        { }

        /// <summary>
        /// Serialization Constructor.
        /// </summary>
        /// <param name="serializationInfo">SerializationInfo</param>
        /// <param name="streamingContext">StreamingContext</param>
        protected UserDefinedEventRenameException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }

    /// <summary>
    /// If the selected user defined event couldn't be updated this exception is thrown
    /// </summary>
    [Serializable]
    public class UserDefinedEventUpdateException : VmoException
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public UserDefinedEventUpdateException()
        { }
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="message"></param>
        public UserDefinedEventUpdateException(string message) : base(message)
        { }
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="message"></param>
        /// <param name="innerException"></param>
        public UserDefinedEventUpdateException(string message, Exception innerException) : base(message, innerException)
        { }

        /// <summary>
        /// Serialization Constructor.
        /// </summary>
        /// <param name="serializationInfo">SerializationInfo</param>
        /// <param name="streamingContext">StreamingContext</param>
        protected UserDefinedEventUpdateException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }
}
