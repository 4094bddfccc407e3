/*
 * Carries the failed queue input, a message and the exception to ErrorOccurred handlers; all three
 * are set once in the constructor and are read-only afterwards.
 */
namespace VideoOS.Platform.Util.Queue
{
    using System;

    internal class MultiLevelResourceQueueErrorOccurredEventArgs<TOutput> : EventArgs
    {
        public MultiLevelResourceQueueInput<TOutput> Input { get; }

        public string ErrorMessage { get; }

        public Exception Exception { get; }

        public MultiLevelResourceQueueErrorOccurredEventArgs(MultiLevelResourceQueueInput<TOutput> input, string errorMessage, Exception exception)
        {
            Input = input;
            ErrorMessage = errorMessage;
            Exception = exception;
        }
    }
}
