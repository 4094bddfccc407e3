using System;

namespace VideoOS.IO.Drivers
{
    internal partial class DRARIVELDriverFrameworkMediaBrowser
    {
        /// <summary>
        /// Runs a call to the driver framework process for the playback: where tryCreate, a
        /// playback is created first when there is none; unless playbackCall (the creation and
        /// destruction of the playback themselves), a call without a playback gives the fallback.
        /// An exception of TException is logged where logError, tears the playback down where
        /// tryDestroyOnException, and is thrown again where rethrow, else the fallback is given.
        /// </summary>
        private TResult Call<TResult, TException>(string method, bool tryCreate, bool tryDestroyOnException, bool rethrow, bool logError, bool playbackCall, TResult fallback, Func<TResult> action)
            where TException : Exception
        {
            try
            {
                if (tryCreate && !IsConnected)
                {
                    TryCreatePlayback();
                }
                if (!playbackCall && !IsConnected)
                {
                    return fallback;
                }
                return action();
            }
            catch (TException ex)
            {
                if (logError)
                {
                    LogError(method, ex);
                }
                if (tryDestroyOnException)
                {
                    TryDestroyPlayback();
                }
                if (rethrow)
                {
                    throw;
                }
                return fallback;
            }
        }
    }
}
