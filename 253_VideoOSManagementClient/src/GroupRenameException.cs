using System;
using System.Runtime.Serialization;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// A exception thrown when an error occurs during renaming of a security group.
    /// </summary>
    [Serializable]
    public class GroupRenameException : VmoException
    {
        /// <summary>
        /// Initializes a new instance of the GroupRenameException class.
        /// </summary>
        public GroupRenameException()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the GroupRenameException class.
        /// </summary>
        /// <param name="message">Exception message</param>
        public GroupRenameException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the GroupRenameException class.
        /// </summary>
        /// <param name="message">Exception message</param>
        /// <param name="innerException">Inner exception</param>
        public GroupRenameException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the GroupRenameException class.
        /// </summary>
        /// <param name="serializationInfo">Serialization info</param>
        /// <param name="streamingContext">Streaming context</param>
        protected GroupRenameException(SerializationInfo serializationInfo,
                                       StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }
}
