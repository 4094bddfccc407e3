/*
 * Defines four serializable exception types that the media stream uses to label why a frame
 * request failed: connecting, disconnecting, reading live data, or receiving no frame in time.
 * Apart from the ones raised for missing data, each wraps the toolkit or driver exception that
 * caused it as its inner exception and otherwise behaves like a plain Exception.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// Created when creating or connecting the live toolkit throws; the stream reports it with the
    /// Reconnecting state.
    /// </summary>
    [Serializable]
    public class ICPUnableToConnectException : Exception
    {
        public ICPUnableToConnectException()
        {

        }
        public ICPUnableToConnectException(string message) : base(message)
        {
        }

        public ICPUnableToConnectException(string message, Exception inner) : base(message, inner)
        {

        }

        protected ICPUnableToConnectException(
          SerializationInfo info,
          StreamingContext context) : base(info, context)
        { }

    }
    /// <summary>
    /// Recorded only when disconnecting or deleting the toolkit fails and no earlier error was
    /// already recorded for the same frame request.
    /// </summary>
    [Serializable]
    public class ICPUnableToDisconnectException : Exception
    {
        public ICPUnableToDisconnectException()
        {
        }
        public ICPUnableToDisconnectException(string message) : base(message)
        {

        }

        public ICPUnableToDisconnectException(string message, Exception inner) : base(message, inner)
        {

        }

        protected ICPUnableToDisconnectException(
          SerializationInfo info,
          StreamingContext context) : base(info, context)
        { }
    }

    /// <summary>
    /// Wraps failures that happen after connection, while refreshing the token or polling for live
    /// data.
    /// </summary>
    [Serializable]
    public class ICPUnableToGetLiveDataException : Exception
    {
        public ICPUnableToGetLiveDataException()
        {
        }

        public ICPUnableToGetLiveDataException(string message) : base(message)
        {
        }

        public ICPUnableToGetLiveDataException(string message, Exception inner) : base(message, inner)
        {
        }

        protected ICPUnableToGetLiveDataException(
          SerializationInfo info,
          StreamingContext context) : base(info, context)
        { }
    }

    /// <summary>
    /// Created without an inner exception when polling ran the whole no-data timeout without a
    /// newer media frame.
    /// </summary>
    [Serializable]
    public class ICPNoDataException : Exception
    {
        public ICPNoDataException()
        {
        }

        public ICPNoDataException(string message) : base(message)
        {
        }

        public ICPNoDataException(string message, Exception inner) : base(message, inner)
        {
        }

        protected ICPNoDataException(
          SerializationInfo info,
          StreamingContext context) : base(info, context)
        { }
    }
}
