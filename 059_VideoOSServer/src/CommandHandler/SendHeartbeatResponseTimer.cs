using System;
using System.Threading;

using VideoOS.Common.Integration.Command;

namespace VideoOS.Server.CommandHandler
{
    /// <summary>
    /// Keeps a caller's response channel alive during long work: while it lives, a heartbeat
    /// response goes to the sink every five seconds. Disposing it stops the heartbeats and waits
    /// (at most ten seconds) for one being written, so none follows the real response.
    /// </summary>
    internal sealed class SendHeartbeatResponseTimer : IDisposable
    {
        private const int HeartbeatResponseTime = 5000;

        private readonly Timer _timer;

        public SendHeartbeatResponseTimer(bool enable, IResponseSink responseSink)
        {
            if (enable)
            {
                _timer = new Timer(state => ((IResponseSink)state).AddResponse(new HeartBeatResponse()), responseSink, HeartbeatResponseTime, HeartbeatResponseTime);
            }
        }

        public void Dispose()
        {
            if (_timer == null)
            {
                return;
            }
            using (var waitHandle = new ManualResetEvent(false))
            {
                _timer.Dispose(waitHandle);
                waitHandle.WaitOne(TimeSpan.FromSeconds(10));
            }
        }
    }
}
