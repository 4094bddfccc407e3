using System;
using System.ServiceModel;

namespace VideoOS.WebService.Common.Framework
{
    /// <summary>
    /// Kind of IClientChannel with implementation - calls can be executed with retry policy
    /// </summary>
    /// <typeparam name="TChannel"></typeparam>
    public interface IRetryChannel<out TChannel>
        where TChannel : class
    {
        /// <summary>
        /// Function performing "void" operation on the channel
        /// </summary>
        /// <param name="call">Actual call expression</param>
        void CallWithRetry(Action<TChannel> call);

        /// <summary>
        /// Function performing "TResult" operation on the channel
        /// </summary>
        /// <typeparam name="TResult">Result type type</typeparam>
        /// <param name="call">Actual call expression</param>
        /// <returns>Result</returns>
        TResult CallWithRetry<TResult>(Func<TChannel, TResult> call);

        /// <summary>
        /// Function performing "void" operation on the channel
        /// </summary>
        /// <param name="call">Actual call expression</param>
        /// <param name="manualErrorHandler">function for error handling and decision making whether call should be repeated</param>
        void CallWithRetry(Action<TChannel> call, Func<Exception, bool> manualErrorHandler);

        /// <summary>
        /// Function performing "TResult" operation on the channel with custom error handling
        /// </summary>
        /// <typeparam name="TResult">Result type type</typeparam>
        /// <param name="call">Actual call expression</param>
        /// <param name="manualErrorHandler">function for error handling and decision making whether call should be repeated</param>
        /// <returns>Result</returns>
        TResult CallWithRetry<TResult>(Func<TChannel, TResult> call, Func<Exception, bool> manualErrorHandler);
    }
}
