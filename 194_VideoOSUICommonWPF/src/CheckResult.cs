/*
 * Holds the outcome of a check: a typed result, a success flag and any exception raised.
 */
using System;
using VideoOS.Utilities.Validation;

namespace VideoOS.UI.Common.WPF
{
    public class CheckResult<T> : ICheckResult<T>
    {
        public T Result { get; set; }
        public bool Success { get; set; }
        public Exception Exception { get; set; }

        /// <summary>
        /// The parameterless form gives default(T), Success false and a null Exception.
        /// </summary>
        public CheckResult() : this(default(T), false, null)
        {
        }

        public CheckResult(T result, bool success, Exception exception)
        {
            Result = result;
            Success = success;
            Exception = exception;
        }
    }
}
