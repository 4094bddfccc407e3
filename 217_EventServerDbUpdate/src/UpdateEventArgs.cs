/*
 * Carries a single text message, set once at construction, for update notifications.
 */
using System;

namespace EventServerDbUpdate
{
    public class UpdateEventArgs : EventArgs
    {
        public string Message { get; private set; }
        public UpdateEventArgs(string message)
        {
            Message = message;
        }
    }
}
