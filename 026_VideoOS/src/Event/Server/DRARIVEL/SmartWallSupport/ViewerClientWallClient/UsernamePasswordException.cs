#define CODE_ANALYSIS
using System;
using System.Diagnostics.CodeAnalysis;
using VideoOS.Management.VmoClient;

namespace VideoOS.Event.Server.DRARIVEL.SmartWallSupport.ViewerClientWallClient
{
    /// <summary>
    /// This exception is thrown when a function fails due to incorrect username or password.
    /// </summary>
    [Serializable]
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class UsernamePasswordException : VmoException
    {
        public UsernamePasswordException() { }
        /// <summary>
        /// Only the message of the inner exception is kept; the exception itself is not attached. A
        /// null argument throws NullReferenceException.
        /// </summary>
        public UsernamePasswordException(Exception innerException) : base(innerException.Message) { }
    }
}
