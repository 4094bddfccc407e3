using System;

namespace VideoOS.Administration.Client
{
    /// <summary>
    /// Interface for take control of some exceptions from server proxy.    
    /// </summary>
    public interface IServerProxyManagerExceptionHandler
    {
        /// <summary>
        /// Implement with some code to handle spesific exceptions, and return true if it was handling by this.
        /// </summary>
        /// <param name="ex">The exception</param>
        /// <param name="methodName">Name of the method that caused the exception</param>
        bool HandleException(Exception ex, string methodName);
    }
}
