using System;
using VideoOS.Common.Integration.StateServiceRef;

namespace VideoOS.Common.State
{
    /// <summary>
    /// Groups and centralizes the retry and connection logic for the StateServiceClient
    /// so every caller gets it for free.
    /// </summary>
    public interface IStateServiceManager
    {
        /// <summary>
        /// Given an action that takes a StateServiceClient as a parameter, and where you don't 
        /// care about the return value, use the retry logic to make the call.
        /// </summary>
        /// <param name="call">Action which is extended to be "retry-able" per call.</param>
        void CallWithRetry(Action<StateServiceClient> call);

        /// <summary>
        /// Use this call to make a retryable call to the StateServiceClient; though this
        /// variant also provides the ability to receive an object returned from the call.
        /// </summary>
        /// <typeparam name="TResult">Object type as expected on return</typeparam>
        /// <param name="call">Function call which retrieves expected object (struct) from underlying call</param>
        /// <returns>Object previously outlined by this variants type parameter</returns>
        TResult CallWithRetry<TResult>(Func<StateServiceClient, TResult> call);

        /// <summary>
        /// Call this method to connect to the underlying client WCF connection.
        /// </summary>
        void Connect();

        /// <summary>
        /// Call this method to disconnect the underlying client WCF connection.
        /// </summary>
        void Disconnect();

        /// <summary>
        /// Part of the manager's job of keeping the client connection alive, alongside Connect and
        /// Disconnect. The interface does not say whether this reconnects a client that is already
        /// open or only one that has dropped, or whether it may throw, so callers should not rely
        /// on any of these.
        /// </summary>
        void EnsureConnection();
    }
}
