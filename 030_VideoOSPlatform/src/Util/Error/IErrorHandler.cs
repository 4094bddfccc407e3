using System;

namespace VideoOS.Platform.Util.Error
{
    /// <summary>
    /// Keeps the last error of an object and tells listeners when one occurs.
    /// </summary>
    /// <typeparam name="T">The exception type of the errors</typeparam>
    public interface IErrorHandler<T> where T : Exception
    {
        /// <summary>
        /// The last error; null when there is none.
        /// </summary>
        T LastError { get; set; }

        /// <summary>
        /// Fired when an error is set.
        /// </summary>
        event Action<T> OnError;
    }
}
