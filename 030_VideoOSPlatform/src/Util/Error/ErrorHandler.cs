using System;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Platform.Util.Error
{
    /// <summary>
    /// An implementation of IErrorHandler given your typed Exception type:
    /// <code>
    /// IErrorHandler&lt;MyException&gt; errorHandler = new ErrorHandler&lt;MyException&gt;();
    /// </code>
    /// </summary>
    /// <typeparam name="T">This is the Exception type used for logging the last error available</typeparam>
    [SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix", Justification = ".." /* can implement many IErrorHandlers at once */)]
    internal class ErrorHandler<T> : IErrorHandler<T> where T : Exception
    {
        private T _lastError = null;

        /// <summary>
        /// Know what was the last error?  Get it here:
        /// </summary>
        public T LastError
        {
            get { return _lastError; }
            // OnError fires only for a non-null value; setting null clears the error silently.
            set { _lastError = value; if (_lastError != null) OnError?.Invoke(_lastError); }
        }

        /// <summary>
        /// Final execution chain of actions on an error.
        /// </summary>
        public event Action<T> OnError;
    }
}
