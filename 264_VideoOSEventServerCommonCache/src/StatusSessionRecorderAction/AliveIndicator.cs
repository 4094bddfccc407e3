using System;

using VideoOS.EventServer.Common.Infrastructure;

namespace VideoOS.EventServer.Common.Cache.StatusSessionRecorderAction
{
    /// <summary>
    /// Tells the status handler every two minutes that the recording server's session is alive,
    /// which keeps the server controller's state of the recorder from timing out.
    /// </summary>
    internal sealed class AliveIndicator
    {
        /// <summary>
        /// The same interval that the recorder session hands to SetAliveInterval (in seconds there).
        /// </summary>
        private const int UPDATE_ALIVE_INTERVAL = 120 * 1000; // milliseconds

        private readonly Guid _recordingServerId;
        private readonly string _address;
        private readonly XQueue _outQueue;
        private DateTime _lastUpdateAlive = DateTime.MinValue;

        public AliveIndicator(Guid recordingServerId, string address, XQueue outQueue)
        {
            _recordingServerId = recordingServerId;
            _address = address;
            _outQueue = outQueue;
        }

        public bool ShouldUpdate()
        {
            // The MinValue start makes the first pass report at once.
            return _lastUpdateAlive.AddMilliseconds(UPDATE_ALIVE_INTERVAL).CompareTo(DateTime.UtcNow) < 0;
        }

        public void Update()
        {
            _lastUpdateAlive = DateTime.UtcNow;
            _outQueue.Enqueue(null, _recordingServerId, _address, MessageType.Alive);
        }
    }
}
