namespace VideoOS.Common.Integration
{
    /// <summary>
    /// The factory that creates ThreadPoolMessageProcessor delegates that can be used to construct firing events that is encapsuling execution in an own thread pool optionally bulking commands 
    /// </summary>
    public class ThreadPoolMessageProcessorFactory<T> : IThreadPoolMessageProcessorFactory<T>
    {
        /// <summary>
        /// Creates a new instance of IThreadPoolProcessor with the specified process delegate
        /// </summary>
        /// <param name="processDelegate">The delegate to be executed upon dequeue */execution</param>
        /// <param name="eventTraceObj">Event trace object</param>
        /// <returns>
        /// A new instance of IThreadPoolMessageProcessor
        /// </returns>
        public IThreadPoolMessageProcessor<T> Create(ThreadPoolMessageProcessor<T>.ProcessDelegate processDelegate, IEventTrace eventTraceObj)
        {
            // This factory creates processors that never bulk: each queued message is handed to
            // the delegate on its own.
            return new ThreadPoolMessageProcessor<T>(processDelegate, eventTraceObj);
        }
    }
}
