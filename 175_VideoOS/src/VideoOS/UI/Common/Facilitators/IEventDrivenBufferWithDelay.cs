using System;

namespace VideoOS.UI.Common.Facilitators
{
    /// <summary>
    /// Buffers a stream of events: of the events that arrive within one delay, only the last is handed on, once the
    /// delay has passed.
    /// </summary>
    public interface IEventDrivenBufferWithDelay<in T> : IDisposable
    {
        void Execute(T data);
    }
}
