/*
 * Contract for refreshing a media database token on demand, returning it, or with an event fired
 * on update. StartRefreshing and StopRefreshing bracket the ongoing mode.
 */
using System;

namespace VideoOS.Recorder
{
    internal interface IMediaDbTokenHandler : IDisposable
    {
        event EventHandler<TokenRetrievedEventArgs> TokenRetrieved;

        /// <returns>The new refreshed token</returns>
        string RefreshToken();
        void RefreshTokenFireEventWhenUpdated();
        bool IsRefreshing { get; }

        void StartRefreshing();
        void StopRefreshing();
    }
}
