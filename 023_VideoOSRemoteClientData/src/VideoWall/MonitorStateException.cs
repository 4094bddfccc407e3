/*
 * Exception thrown by MonitorState.Deserialize to wrap XML and serializer failures, keeping the
 * original as InnerException; it offers the three standard exception constructors.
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

        public MonitorStateException(string message) : base(message)
        {
        }

        public MonitorStateException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
