/*
 * Passes the restart reason and the time the restart was triggered for to Restarting handlers; for
 * an expired time profile that time can already be in the past.
 */
namespace VideoOS.RemoteClient.Application.Managers.AutomaticRestart
{
    using System;

    internal class RestartingEventArgs : EventArgs
    {
        public RestartReason Reason { get; private set; }

        public DateTime RestartTime { get; private set; }

        public RestartingEventArgs(RestartReason reason, DateTime restartTime)
        {
            Reason = reason;
            RestartTime = restartTime;
        }
    }
}
