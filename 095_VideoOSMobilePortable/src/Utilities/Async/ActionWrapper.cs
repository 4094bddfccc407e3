using System;

namespace VideoOS.Mobile.Portable.Utilities.Async
{
    /// <summary>
    /// Wrapper for sync calls (e.g. http) to be done in parallel (each call in its own stream/thread)
    /// e.g. invokable from JobPool.DoJob(new ActionWrapper<HttpClient>((item) => item.Get("/PoseUrl"), sampleHttpClient).DoTheAction);
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class ActionWrapper<T>
    {
        /// <summary>
        /// Both are fixed at construction. DoTheAction takes no arguments, so it can be passed as a
        /// plain Action, e.g. to JobPool.DoJob, without a closure.
        /// </summary>
        private readonly Action<T> _action;
        private readonly T _object;
        
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="action"></param>
        /// <param name="tObject"></param>
        public ActionWrapper(Action<T> action, T tObject)
        {
            _action = action;
            _object = tObject;
        }

        /// <summary>
        /// do the action
        /// </summary>
        public void DoTheAction()
        {
            // A null action fails here, not in the constructor.
            _action.Invoke(_object);
        }
    }
}
