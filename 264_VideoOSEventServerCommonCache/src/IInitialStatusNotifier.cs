namespace VideoOS.EventServer.Common.Cache
{
    #region using
    using VideoOS.EventServer.Communication.Corporate;
    using System;

    /// <summary>
    /// Notifies when initial status has been received.
    /// </summary>
    public interface IInitialStatusNotifier
    {
        /// <summary>
        /// Raised when initial status has been received.
        /// </summary>
        event EventHandler<Status> InitialStatusReceived;
    }
}

#endregion
