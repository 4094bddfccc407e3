using System;
namespace VideoOS.RemoteClient.Application.Controllers.ApplicationController
{
    /// <summary>
    /// Asynchronous reload exception which can be dealt with up the stack
    /// </summary>
    public class AsyncReloadException : Exception
    {
        /// <summary>
        /// Construct a new Async Reload Exception
        /// </summary>
        public AsyncReloadException() : base() { }
    }
}
