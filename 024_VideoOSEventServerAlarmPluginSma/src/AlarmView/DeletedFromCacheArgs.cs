using System;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
    /// <summary>
    /// Events for new updates
    /// </summary>
    public class DeletedFromCacheArgs : EventArgs
    {
        /// <summary>
        /// Holds the session id, set once in the constructor.
        /// </summary>
        private Guid _seesionId;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="sessionId">the id being deleted</param>
        public DeletedFromCacheArgs(Guid sessionId)
        {
            _seesionId = sessionId;
        }

        /// <summary>
        /// The id being deleted
        /// </summary>
        public Guid SessionId => _seesionId;
    }
}
