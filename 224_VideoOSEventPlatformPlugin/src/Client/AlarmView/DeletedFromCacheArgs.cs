/*
 * Event data carrying only a session id, set once in the constructor and exposed read-only.
 */
using System;

namespace VideoOS.Event.PlatformPlugin.Client.AlarmView
{
	public class DeletedFromCacheArgs : EventArgs
	{
        private System.Guid _seesionId;
        public System.Guid SessionId
        {
            get { return _seesionId; }
        }

        public DeletedFromCacheArgs(Guid sessionId)
		{
            _seesionId = sessionId;
        }
	}
}
