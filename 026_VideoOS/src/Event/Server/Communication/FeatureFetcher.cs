/*
 * Base for fetchers that run on a background thread: Start stores the manager and parameters and
 * clears the stop flag, and Close sets the flag and optionally joins the thread.
 */
using System.Threading;

namespace VideoOS.Event.Server.Communication
{
    public abstract class FeatureFetcher
    {
        protected Thread _featureReceiveThread;
        /// <summary>
        /// Volatile so that the worker thread sees a stop requested from another thread.
        /// </summary>
        protected volatile bool _shouldStop;
        protected FeatureManager _manager;

        protected FeatureManagerThreadParameters Parameters { get; set; }

        public virtual void Start(FeatureManager manager, FeatureManagerThreadParameters parameters)
        {
            _shouldStop = false;
            _manager = manager;
            Parameters = parameters;
        }

        public virtual void Close(bool join)
        {
            _shouldStop = true;
            if (_featureReceiveThread != null)
            {
                if (join)
                {
                    _featureReceiveThread.Join();
                }
                _featureReceiveThread = null;
            }
        }
    }
}
