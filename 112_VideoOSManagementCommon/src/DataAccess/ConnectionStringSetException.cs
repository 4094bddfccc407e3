using System;
using System.Runtime.Serialization;

namespace VideoOS.Management.Common.DataAccess
{
    /// <summary>
    /// This exception is throwed if something goes wrong when trying to set the connectionstring
    /// </summary>
    [Serializable]
    public class ConnectionStringSetException : Exception
    {
        #region Constructors

        /// <summary>
        /// Constructor of the exception
        /// </summary>
        public ConnectionStringSetException() { }
        /// <summary>
        /// Constructor of the exception
        /// </summary>
        public ConnectionStringSetException(string message) : base(message) { }
        /// <summary>
        /// Constructor of the exception
        /// </summary>
        public ConnectionStringSetException(string message, Exception innerException) : base(message, innerException) { }

        /// <summary>
        /// Constructor of the exception
        /// </summary>
        protected ConnectionStringSetException(SerializationInfo info, StreamingContext context) : base(info,context) { }

        #endregion
    }
}
