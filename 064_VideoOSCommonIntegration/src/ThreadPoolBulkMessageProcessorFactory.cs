namespace VideoOS.Common.Integration
{
    /// <summary>
    /// The factory that creates ThreadPoolMessageProcessor delegates in version that bulks commands (not all of the commands are bulking, depends who consumes the pool) 
    /// </summary>
    public class ThreadPoolBulkMessageProcessorFactory<T> : IThreadPoolMessageProcessorFactory<T>
    {
        /// <summary>
        /// This value is passed to every processor created, as the maximum number of commands
        /// merged into one execution.
        /// </summary>
        private int maxCommandsToBulk;

        /// <summary>
        /// Initializes a new instance of the <see cref="ThreadPoolBulkMessageProcessorFactory{T}"/> class.
        /// </summary>
        /// <param name="maxCommandsToBulk">The max commands to bulk.</param>
        public ThreadPoolBulkMessageProcessorFactory(int maxCommandsToBulk)
        {
            this.maxCommandsToBulk = maxCommandsToBulk;
        }

        /// <summary>
        /// Creates a new instance of IThreadPoolProcessor with the specified process delegate
        /// </summary>
        /// <param name="processDelegate">The delegate to be executed upon dequeue execution</param>
        /// <param name="eventTraceObj">Event trace object</param>
        /// <returns>
        /// A new instance of IThreadPoolMessageProcessor
        /// </returns>
        public IThreadPoolMessageProcessor<T> Create(ThreadPoolMessageProcessor<T>.ProcessDelegate processDelegate, IEventTrace eventTraceObj)
        {
            // Each call creates a new processor with its own queue and lock, so processors never
            // share pending messages.
            return new ThreadPoolBulkMessageProcessor<T>(processDelegate, eventTraceObj, maxCommandsToBulk);
        }
    }
}
