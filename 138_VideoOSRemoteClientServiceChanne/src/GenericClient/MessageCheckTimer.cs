/*
 * Wraps a System.Threading.Timer behind IMessageCheckTimer and passes Change and both Dispose
 * overloads straight through to it.
 */
using System.Threading;

namespace VideoOS.RemoteClient.ServiceChannel.GenericClient
{
    internal sealed class MessageCheckTimer : IMessageCheckTimer
    {
        private readonly Timer _timer;

        public MessageCheckTimer(TimerCallback callback)
        {
            // Both due time and period start as Timeout.Infinite, so the callback never fires
            // until Change is called.
            _timer = new Timer(callback, null, Timeout.Infinite, Timeout.Infinite);
        }

        public bool Change(int dueTime, int period) => _timer.Change(dueTime, period);

        public bool Dispose(WaitHandle notifyObject) => _timer.Dispose(notifyObject);

        public void Dispose() => _timer.Dispose();
    }
}
