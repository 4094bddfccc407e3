using System;
using System.Runtime.Serialization;

using VideoOS.Utilities.Database;

using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// This exception indicates that you cannot add or update a task because a conflicting task already exists.
    /// </summary>
    [Serializable]
    public class TaskConflictingTaskAlreadyExistException : AdministrationSubsystemException
    {
        /// <summary>
        /// Gets a number that represents the default error code associated with the <see cref="T:VideoOS.Management.Server.TaskConflictingTaskAlreadyExistException"/>.
        /// </summary>
        protected override int ErrorCodeDefault => 61106;

        /// <summary>
        /// Initializes a new instance of the <see cref="T:VideoOS.Management.Server.TaskConflictingTaskAlreadyExistException"/> class.
        /// </summary>
        public TaskConflictingTaskAlreadyExistException(): base(VmoResources.VMO61106)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TaskConflictingTaskAlreadyExistException"/> class based on a string message.
        /// </summary>
        /// <param name="message">The string message.</param>
		public TaskConflictingTaskAlreadyExistException(string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TaskConflictingTaskAlreadyExistException"/> class based on a string message and an exception.
        /// </summary>
        /// <param name="message">The string message.</param>
        /// <param name="innerException">An exception.</param>
		public TaskConflictingTaskAlreadyExistException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TaskConflictingTaskAlreadyExistException"/> class based on a <see cref="T:System.Runtime.Serialization.SerializationInfo"/> object and a <see cref="T:System.Runtime.Serialization.StreamingContext"/> object.
        /// </summary>
        /// <param name="serializationInfo">Holds serialized object data about the exception being thrown.</param>
        /// <param name="streamingContext">Contextual information about the source or destination.</param>
		protected TaskConflictingTaskAlreadyExistException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
        {
        }
    }
}
