using VideoOS.Mobile.Portable.MetaChannel;
using System;

namespace VideoOS.Mobile.SDK.Portable.Server.Base
{
    /// <summary>
    /// Interface for ErrorHandlers
    /// </summary>
    public interface IErrorHandlers
    {
        /// <summary>
        /// Add Error Subscription
        /// </summary>
        void SubscribeToError(ErrorCodes errorCode, EventHandler errorHandler);

        /// <summary>
        /// Remove Error Subscription
        /// </summary>
        void UnsubscribeFromError(ErrorCodes errorCode, EventHandler errorHandler);
    }
}
