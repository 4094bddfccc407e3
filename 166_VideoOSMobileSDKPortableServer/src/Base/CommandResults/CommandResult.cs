/*
 * Combines async-completion data and error-result data into one object that implements both
 * interfaces. Each constructor first calls InternalInit, which sets defaults (ResultOk, ErrorCode
 * Unknown, not completed) and creates the wait handle. The Init overloads then copy values from
 * whichever sources are given, skipping null ones. Completion is signalled only through the
 * IsCompleted setter, which sets the event that waiters on AsyncWaitHandle block on.
 */
using System;
using System.Threading;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.SDK.Portable.Server.Interfaces;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults
{
    /// <summary>
    /// Class that implements <see cref="IAsyncResult"/> and <see cref="IErrorResult"/>.
    /// </summary>
    internal class CommandResult : IAsyncResult, IErrorResult
    {
        /// <summary>
        /// Manual-reset event returned by AsyncWaitHandle; once set it stays signalled for every
        /// later waiter.
        /// </summary>
        private ManualResetEvent _resetEvent;

        private bool _isCompleted;

        public CommandResult()
        {
            InternalInit();
        }

        /// <summary>
        /// Constructor used to convert a (<see cref="IAsyncResult" />) and (<see cref="IErrorResult" />) to this type of object.  
        /// </summary>
        public CommandResult(IAsyncResult iAsyncResult, IErrorResult iErrorResult)
        {
            // InternalInit must run first: Init(IAsyncResult) may set IsCompleted to true, and the
            // setter calls _resetEvent.Set(), which would fail if the event did not exist yet.
            InternalInit();
            Init(iErrorResult);
            Init(iAsyncResult);
        }

        private void InternalInit()
        {
            Result = Command.CommandResultTypes.ResultOk;
            ErrorCode = ErrorCodes.Unknown;
            IsCompleted = false;
            CompletedSynchronously = false;
            AsyncState = null;
            // The IsCompleted assignment above runs before this event exists, which works only
            // because the setter ignores false.
            _resetEvent = new ManualResetEvent(IsCompleted);
        }

        public void Init(IAsyncResult iAsyncResult)
        {
            if (iAsyncResult != null)
            {
                AsyncState = iAsyncResult.AsyncState;
                CompletedSynchronously = iAsyncResult.CompletedSynchronously;
                // Copying an already-completed source sets the event at once.
                IsCompleted = iAsyncResult.IsCompleted;
            }
        }

        public void Init(IErrorResult iErrorResult)
        {
            if (iErrorResult != null)
            {
                Result = iErrorResult.Result;
                ErrorCode = iErrorResult.ErrorCode;
                ErrorMessage = iErrorResult.ErrorMessage;
            }
        }

        /// <summary>
        /// Implements <see cref="IAsyncResult"/>.
        /// </summary>
        public object AsyncState { get; set; }

        /// <summary>
        /// Implements <see cref="IAsyncResult"/>.
        /// </summary>
        public WaitHandle AsyncWaitHandle => _resetEvent;

        /// <summary>
        /// Implements <see cref="IAsyncResult"/>.
        /// </summary>
        public bool CompletedSynchronously { get; set; }

        /// <summary>
        /// Implements <see cref="IAsyncResult"/>.
        /// </summary>
        public bool IsCompleted
        {
            get => _isCompleted;
            set
            {
                _isCompleted = value;
                // Assigning false never resets the event, so a completed result cannot return to
                // unsignalled.
                if (_isCompleted)
                {
                    _resetEvent.Set();
                }
            }
        }

        /// <inheritdoc cref="IErrorResult.Result" />
        public VideoOS.Mobile.Portable.MetaChannel.Command.CommandResultTypes Result { get; set; }

        /// <inheritdoc cref="IErrorResult.ErrorMessage" />
        public string ErrorMessage { get; set; }

        /// <inheritdoc cref="IErrorResult.ErrorCode" />
        public VideoOS.Mobile.Portable.MetaChannel.ErrorCodes ErrorCode { get; set; }
    }
}
