/*
 * Generic event arguments carrying one read-only value set at construction.
 */
using System;

namespace VideoOS.Platform.Common.EventsAndState
{
    internal class EventArgs<T> : EventArgs
    {
        public T Value { get; }

        public EventArgs(T value)
        {
            Value = value;
        }
    }
}
