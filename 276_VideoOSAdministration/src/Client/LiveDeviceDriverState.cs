using System;

namespace VideoOS.Administration.Client
{
    /// <summary>
    /// The state of a live device driver's feed: frames flow, the feed is stopped, or the feed
    /// failed and reconnects on the next pull.
    /// </summary>
    public enum StreamState
    {
        Normal,
        Stopped,
        ReconnectImminent
    }

    /// <summary>
    /// Why a live feed pull failed; the live device driver logs it before reconnecting.
    /// </summary>
    public class UnableToConnectException : Exception
    {
        public UnableToConnectException(string message, Exception innerException) : base(message, innerException) { }
    }

    public class NoDataException : Exception
    {
        public NoDataException(string message) : base(message) { }
    }

    public class UnableToGetLiveDataException : Exception
    {
        public UnableToGetLiveDataException(string message, Exception innerException) : base(message, innerException) { }
    }

    public class UnableToDisconnectException : Exception
    {
        public UnableToDisconnectException(string message, Exception innerException) : base(message, innerException) { }
    }
}
