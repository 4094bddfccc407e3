/*
 * Generic event arguments that carry one read-only value, fixed at construction.
 */
using System;

namespace VideoOS.Platform.Common
{
    internal class EventArgs<T> : System.EventArgs
    {
        public T Value { get; }

        public EventArgs(T value)
        {
            Value = value;
        }
    }
}
