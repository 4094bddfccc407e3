using System;
using System.Runtime.Serialization;

namespace VideoOS.Management.Client
{
    ///<summary>
    /// Serializable exception that will be thrown when the requested time profile does not exist in the
    /// server's configuration. 
    ///</summary>
    ///   
    [Serializable]
    public class RemoveNonExistingTimeProfileException : VmoException
    {   
        ///<summary>
        ///Creates a new <see cref="RemoveNonExistingTimeProfileException"/> instance with its Message property initialized to String.Empty.
        ///</summary>
        public RemoveNonExistingTimeProfileException()
        { }
        
        ///<summary>
        ///Creates a new instance of the <see cref="RemoveNonExistingTimeProfileException"/> class with property Message set to the parameter.
        ///</summary>
        ///<param name="message">Exception message</param> 
        public RemoveNonExistingTimeProfileException(string message)
            : base(message)
        { }

        ///<summary>
        ///Creates a new instance of the <see cref="RemoveNonExistingTimeProfileException"/> class with property Message set to the parameter message, and the InnerException to the given exception.
        ///</summary>
        ///<param name="message">Exception message</param> 
        ///<param name="innerException">Indicates the InnerException</param>
        public RemoveNonExistingTimeProfileException(string message, Exception innerException)
            : base(message, innerException)
        { }

        ///<summary>
        ///Creates a new instance of the <see cref="RemoveNonExistingTimeProfileException"/> class with serialized data.
        ///</summary>
        ///<param name="serializationInfo">The <see cref="SerializationInfo"/> object containing the serialized 
        ///exception info.</param>
        ///<param name="streamingContext">The <see cref="StreamingContext"/> info.</param>
        ///<summary>
        ///Constructor is implemented to provide binary serialization, as required by the 
        ///[Serializable] attribute.
        ///</summary>
        protected RemoveNonExistingTimeProfileException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        { }
    }

    /// <summary>
    /// Serializable exception that wraps the TimeProfileCreationException generated on the Server. 
    /// </summary>
    [Serializable]
    public class TimeProfileCreationException : VmoException
    {
        ///<summary>
        ///Creates a new <see cref="TimeProfileCreationException"/> instance with its Message property initialized to String.Empty.
        ///</summary>
        public TimeProfileCreationException()
        { }

        ///<summary>
        ///Creates a new instance of the <see cref="TimeProfileCreationException"/> class with property Message set to the parameter.
        ///</summary>
        ///<param name="message">Exception message</param> 
        public TimeProfileCreationException(string message)
            : base(message)
        { }

        ///<summary>
        ///Creates a new instance of the <see cref="TimeProfileCreationException"/> class with property Message set to the parameter message, and the InnerException to the given exception.
        ///</summary>
        ///<param name="message">Exception message</param> 
        ///<param name="innerException">Indicates the InnerException</param>
        public TimeProfileCreationException(string message, Exception innerException)
            : base(message, innerException)
        { }

        ///<summary>
        ///Creates a new instance of the <see cref="TimeProfileCreationException"/> class with serialized data.
        ///</summary>
        ///<param name="serializationInfo">The <see cref="SerializationInfo"/> object containing the serialized 
        ///exception info.</param>
        ///<param name="streamingContext">The <see cref="StreamingContext"/> info.</param>
        ///<summary>
        ///Constructor is implemented to provide binary serialization, as required by the 
        ///[Serializable] attribute.
        ///</summary>
        protected TimeProfileCreationException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        { }
    }

    /// <summary>
    /// Serializable exception that wraps the TimeProfileRenameException generated on the Server. 
    /// </summary>
    [Serializable]
    public class TimeProfileRenameException : VmoException
    {

        ///<summary>
        ///Creates a new <see cref="TimeProfileRenameException"/> instance with its Message property initialized to String.Empty.
        ///</summary>
        public TimeProfileRenameException()
        { }

        ///<summary>
        ///Creates a new instance of the <see cref="TimeProfileRenameException"/> class with property Message set to the parameter.
        ///</summary>
        ///<param name="message">Exception message</param> 
        public TimeProfileRenameException(string message)
            : base(message)
        { }

        ///<summary>
        ///Creates a new instance of the <see cref="TimeProfileRenameException"/> class with property Message set to the parameter message, and the InnerException to the given exception.
        ///</summary>
        ///<param name="message">Exception message</param> 
        ///<param name="innerException">Indicates the InnerException</param>
        public TimeProfileRenameException(string message, Exception innerException)
            : base(message, innerException)
        { }

        ///<summary>
        ///Creates a new instance of the <see cref="TimeProfileRenameException"/> class with serialized data.
        ///</summary>
        ///<param name="serializationInfo">The <see cref="SerializationInfo"/> object containing the serialized 
        ///exception info.</param>
        ///<param name="streamingContext">The <see cref="StreamingContext"/> info.</param>
        ///<summary>
        ///Constructor is implemented to provide binary serialization, as required by the 
        ///[Serializable] attribute.
        ///</summary>
        protected TimeProfileRenameException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        { }
    }

    /// <summary>
    /// Serializable exception used for a failed time profile update. Like the other time profile
    /// exceptions, it offers the empty, message, message-with-inner and serialization constructors,
    /// and the serialization constructor must stay so that binary serialization can rebuild it.
    /// </summary>
    [Serializable]
    public class TimeProfileUpdateException : VmoException
    {
        ///<summary>
        ///Creates a new <see cref="TimeProfileUpdateException"/> instance with its Message property initialized to String.Empty.
        ///</summary>
        public TimeProfileUpdateException()
        { }

        ///<summary>
        ///Creates a new instance of the <see cref="TimeProfileUpdateException"/> class with property Message set to the parameter.
        ///</summary>
        ///<param name="message">Exception message</param> 
        public TimeProfileUpdateException(string message)
            : base(message)
        { }

        ///<summary>
        ///Creates a new instance of the <see cref="TimeProfileUpdateException"/> class with property Message set to the parameter message, and the InnerException to the given exception.
        ///</summary>
        ///<param name="message">Exception message</param> 
        ///<param name="innerException">Indicates the InnerException</param>
        public TimeProfileUpdateException(string message, Exception innerException)
            : base(message, innerException)
        { }

        ///<summary>
        ///Creates a new instance of the <see cref="TimeProfileUpdateException"/> class with serialized data.
        ///</summary>
        ///<param name="serializationInfo">The <see cref="SerializationInfo"/> object containing the serialized 
        ///exception info.</param>
        ///<param name="streamingContext">The <see cref="StreamingContext"/> info.</param>
        ///<summary>
        ///Constructor is implemented to provide binary serialization, as required by the 
        ///[Serializable] attribute.
        ///</summary>
        protected TimeProfileUpdateException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        { }
    }
}
