using System;
using VideoOS.Mobile.Server.Service.Utilities;

namespace VideoOS.Mobile.Server.Service.MetaChannel
{
    /// <summary>
    /// The server's command channel manager (one for the service): the state of the server that the video
    /// channels adapt to, and the kinds of audio channel that a command closes.
    /// </summary>
    internal partial class CommunicationManager
    {
        public static readonly CommunicationManager Instance = new CommunicationManager();

        public enum AudioChannelType
        {
            Outgoing,
            Incoming
        }

        /// <summary>
        /// The monitor of the server's load, or null when none runs: then no stream limits apply.
        /// </summary>
        public IServiceStateMonitor ServerStatus { get; set; }

        /// <summary>
        /// How long an HTTP video channel waits for its client's next request before it closes (30 s, as the TCP channel waits).
        /// </summary>
        public TimeSpan LiveMessageTimeOut { get; set; } = new TimeSpan(0, 0, 30);
    }
}
