using VideoOS.EventServer.Common.Domain.Diagnostics;

namespace VideoOS.EventServer.MessagesV2.Domain
{
    /// <summary>
    /// The counter that the messages WebSocket API counts its messages on.
    /// </summary>
    public interface IMessagePerformanceCounter
    {
        IPerformanceCounter MessagesPerSec { get; }
    }
}
