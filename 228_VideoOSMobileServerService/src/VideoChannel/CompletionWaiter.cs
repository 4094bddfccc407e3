using System;
using System.Threading;
using VideoOS.Mobile.Portable.MetaChannel;

namespace VideoOS.Mobile.Server.Service.VideoChannel
{
    /// <summary>
    /// Waits for an operation that reports its completion through OnDone.
    /// </summary>
    public class CompletionWaiter
    {
        /// <summary>
        /// Prepare
        /// </summary>
        public bool Active { get; private set; }
        /// <summary>
        /// Wait result.
        /// Error code if completed, 0 otherwise
        /// </summary>
        public ErrorCodes ErrorCode { get; private set; }
        /// <summary>
        /// Complete
        /// </summary>
        public bool Completed
        {
            get
            {
                // An inactive waiter counts as completed from the start, so WaitForCompletion
                // returns OK without waiting.
                return !Active || _completed;
            }
        }

        /// <summary>
        /// OnDone function that can be used for call and notify seek operations
        /// </summary>
        public Action<ErrorCodes> OnDone
        {
            get
            {
                // Null when inactive, so the seek call receives no callback and cannot be waited
                // on.
                return Active ? DoneFunc : (Action<ErrorCodes>)null;
            }
        }

        /// <summary>CompletionWaiter constructor</summary>
        /// <param name="active">if true, then the constructor calls the ClearQueue functions if it specified</param>
        /// <param name="onActivation">an action that will be performed in the case of true activation</param>
        public CompletionWaiter(bool active = true, Action onActivation=null)
        {
            Active = active;
            ErrorCode = ErrorCodes.OK;

            if (active && onActivation!=null)
            {
                // The activation action runs synchronously inside the constructor, before the
                // caller starts the operation.
                onActivation();
            }
        }

        private bool _completed = false;
        private void DoneFunc(ErrorCodes errorCode)
        {
            ErrorCode = errorCode;
            // The error code is written before the flag so the waiting loop reads the final code
            // once it sees completion.
            _completed = true;
        }

        /// <summary>
        /// Wait until done or timeout elapsed
        /// </summary>
        public ErrorCodes WaitForCompletion(TimeSpan timeout)
        {
            DateTime utcNow = DateTime.UtcNow;
            while (!Completed)
            {
                // Polled every 20 ms, so completion is noticed up to about 20 ms late; a timeout
                // of zero returns TimeOut unless already completed.
                if (DateTime.UtcNow - utcNow >= timeout)
                {
                    return ErrorCodes.TimeOut;		//time out
                }
                Thread.Sleep(20);
            }
            return ErrorCode;
        }
    }
}
