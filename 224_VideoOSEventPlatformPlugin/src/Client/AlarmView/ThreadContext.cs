/*
 * Holders for a worker thread and its cooperative cancel flag, which the worker polls. One holder
 * carries a free object slot, the other a fetch session; both start neither cancelled nor ended.
 */
using System.Threading;

namespace VideoOS.Event.PlatformPlugin.Client.AlarmView
{
    public class ThreadContext
    {
        public Thread Thread;
        public object o;
        public VideoOS.Platform.ServerId ServerId;
        public bool IsCancelled;
        public bool HasEnded;

        public ThreadContext()
        {
            IsCancelled = false;
            HasEnded = false;
        }
    }

    public class SessionThreadContext<TItem, I> where TItem : ObservableItem
    {
        public Thread Thread;
        public FetchSession<TItem, I> Session;
        public VideoOS.Platform.ServerId ServerId;
        public bool IsCancelled;
        public bool HasEnded;

        public SessionThreadContext()
        {
            IsCancelled = false;
            HasEnded = false;
        }
    }
}
