using ErrorCodes = VideoOS.Mobile.Portable.MetaChannel.ErrorCodes;
using System;
using VideoOS.Mobile.MetaChannel;
using static VideoOS.Mobile.MetaChannel.Command;
using VideoOS.Mobile.SDK.Server.HTTP;

// Do not change the namespace even though the file is being moved
namespace VideoOS.Mobile.SDK.Server
{
    /// <summary>
    /// This class represents a base class for video object, It is not intended to be constructed by the caller, but by the framework
    /// </summary>
    public class BaseVideo : IDisposable, IErrorResult
    {
        private readonly IConnection _iConnection;
        private readonly RequestStreamResponse _reqStreamResponse;
        private readonly IErrorResult _iErrorResult;

        /// <summary>
        /// constructor (protected for object creation only as a base class)
        /// </summary>
        /// <param name="response"></param>
        /// <param name="iConnection"></param>
        /// <param name="alias"></param>
        internal BaseVideo(RequestStreamResponse response, IConnection iConnection, string alias=Constants.HttpVideoAlias)
        {
            _disposed = false;
            _reqStreamResponse = response;
            _iConnection = iConnection;

            _iErrorResult = _iConnection as IErrorResult;
        }

        /// <summary>
        /// The finalizer passes false, so CloseStream does not send a command from the
        /// finalizer thread.
        /// </summary>
        ~BaseVideo()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private bool _disposed;
        /// <summary>
        /// Closing sends a CloseStream command and waits up to one second; the flag keeps the
        /// command from going out twice.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed) // not disposed yet...
            {
                if (disposing)
                {
                    // free managed
                    CloseStream(new TimeSpan(0, 0, 1));
                }
                // free unmanaged

                _disposed = true;
            }
        }

        #region IErrorResult Members

        /// <summary>
        /// These getters read through the connection cast in the constructor; if the connection is
        /// not an IErrorResult they throw NullReferenceException.
        /// </summary>
        public CommandResultTypes Result
        {
            get { return _iErrorResult.Result; }
        }

        /// <summary>
        /// The error message associated with the last call made to and object
        /// does not reset result of last call that succeeded
        /// </summary>
        public string ErrorMessage
        {
            get { return _iErrorResult.ErrorMessage; }
        }

        /// <summary>
        /// The error codes od the Command Result
        /// does not reset result of last call that succeeded
        /// </summary>
        public ErrorCodes ErrorCode
        {
            get { return _iErrorResult.ErrorCode; }
        }

        #endregion

        internal Guid VideoID
        {
            get { return _reqStreamResponse.VideoID; }
        }

        internal IConnection Connection
        {
            get { return _iConnection; }
        }

        /// <summary>
        /// Returns false when the server does not answer within the timeout.
        /// </summary>
        private bool CloseStream(TimeSpan timeout)
        {
            IAsyncResult iar = CloseStream();
            _iConnection.ProcessResult(iar, timeout);
            return iar.IsCompleted;
        }

        private IAsyncResult CloseStream()
        {
            Command cmd = new Command();
            cmd.SetCommandKind(Command.CommandKinds.CloseStream);

            cmd.InputParams.Add(new Parameter("VideoId", _reqStreamResponse.VideoID.ToString()));
            return _iConnection.SendCommand(cmd);
        }
    }


}
