using System;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Interface for starting multicast playback
    /// </summary>
    internal interface IMulticastHandler
    {
        /// <summary>
        /// Starts a multicast session and returns its info, including the session id.
        /// </summary>
        MulticastInfo MulticastStart();
        /// <summary>
        /// Keeps the session alive; without it the session ends after the linger time.
        /// </summary>
        void MulticastContinue(Guid sessionId);
        /// <summary>
        /// Ends one multicast session.
        /// </summary>
        void MulticastStop(Guid sessionId);
        /// <summary>
        /// Stops every session.
        /// </summary>
        void Stop();
    }
}
