namespace VideoOS.Platform.Util.Queue
{
    using System;

    /// <summary>
    /// Carries an opaque payload plus the callback that receives the result.
    /// </summary>
    internal class MultiLevelResourceQueueInput<TOutput> : ICancelable
    {
        public object Payload { get; }

        public Action<TOutput> OutputAction { get; }

        /// <summary>
        /// Set this to inform the engine, that this request is no longer important to return.
        /// </summary>
        public bool Canceled { get; set; }

        /// <summary>
        /// Neither argument is validated; a null output action is accepted here.
        /// </summary>
        public MultiLevelResourceQueueInput(object payload, Action<TOutput> outputAction)
        {
            Payload = payload;
            OutputAction = outputAction;
        }
    }
}
