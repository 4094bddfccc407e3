/*
 * Holds a status event's id with its status and message names.
 */
using System;

namespace VideoOS.Platform.SDK.StatusClient
{
    public class StatusEventMessages
    {
        public Guid Id { get; set; }
        public string StatusEventName { get; set; }
        public string EventMessageName { get; set; }
    }
}
