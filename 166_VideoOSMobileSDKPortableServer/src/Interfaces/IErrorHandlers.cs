using System;
using VideoOS.Mobile.Portable.MetaChannel;

namespace VideoOS.Mobile.SDK.Portable.Server.Interfaces
{
    /// <summary>
    /// Interface for error events
    /// </summary>
    public interface IErrorHandlers
    {

        /// <summary>
        /// Subscribe to event errors
        /// 
        /// Errors are generated on a per thread basis, if the errors should occur on a specific thread, then it has to be called on the relevant thread.
        /// </summary>
        /// <param name="errorCode">Error code to subscribe</param>
        /// <param name="errorHandler">Error Handler to call</param>
        void SubscribeToError(ErrorCodes errorCode, EventHandler errorHandler);

        /// <summary>
        /// Remove subscription to event errors
        /// </summary>
        /// <param name="errorCode">Error code to unsubscribe</param>
        /// <param name="errorHandler">Error Handler to call</param>
        void UnsubscribeFromError(ErrorCodes errorCode, EventHandler errorHandler);

    }
}
