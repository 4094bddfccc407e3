/*
 * Holds a title and a trigger time as an immutable pair, both set once in the constructor and only
 * read afterwards.
 */
using System;
using VideoOS.Platform;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Wrappers.Common
{
    public class EventTriggerTimeInformation
    {
        public string Title { get; }
        public DateTime TriggerTime { get; }

        public EventTriggerTimeInformation(string title, DateTime triggerTime)
        {
            Title = title;
            TriggerTime = triggerTime;
        }
    }
}
