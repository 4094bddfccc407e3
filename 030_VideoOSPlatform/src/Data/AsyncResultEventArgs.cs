using System;

namespace VideoOS.Platform.Data
{
    /// <summary>
    /// Result of an asynchronous data retrieval
    /// </summary>
    public class AsyncResultEventArgs : EventArgs
    {
        /// <summary>
        /// The retrieved result
        /// </summary>
        public object Result;

        /// <summary>
        /// Payload passed with the request (correlation)
        /// </summary>
        public object AsyncState;
    }
}
