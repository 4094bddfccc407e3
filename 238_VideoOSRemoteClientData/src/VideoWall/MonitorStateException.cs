/*
 * Raised by MonitorState.Deserialize when XML cannot be turned into a state, with the underlying
 * error kept as the inner exception.
 */
using System;

namespace VideoOS.RemoteClient.Data.VideoWall
{
    [Serializable]
    public class MonitorStateException : ApplicationException
    {
        public MonitorStateException()
        {
        }

        public MonitorStateException(string message)
            : base(message)
        {
        }

        public MonitorStateException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
