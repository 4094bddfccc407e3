/*
 * Exception a message processor throws to have its connection closed; WebSocketConnection catches
 * it and closes with the carried CloseStatus, allowing 1000 ms for the read loop to stop.
 */
using System;

namespace VideoOS.Common.WebSockets
{
    public class ProcessMessageException : Exception
    {
        public CloseStatus closeStatus { get; }

        public ProcessMessageException(CloseStatus closeStatus)
        {
            this.closeStatus = closeStatus;
        }

        public override string ToString()
        {
            return string.Format("CloseStatusCode = {0} {1} {2}", closeStatus.CloseStatusCode, Environment.NewLine, closeStatus.CloseDescription);
        }
    }
}
