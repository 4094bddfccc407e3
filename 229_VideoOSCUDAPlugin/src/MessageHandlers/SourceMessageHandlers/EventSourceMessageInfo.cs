/*
 * Describes an event's origin. GetSource returns the event header's message text, and GetParent
 * returns the name of the constructor's item, or an empty string when that item is null.
 * GetSourceAndParent pairs the two in that order.
 */
using System;
using VideoOS.Platform;
using VideoOS.Platform.Data;

namespace VideoOS.CUDAPlugin.MessageHandlers.SourceMessageHandlers
{
    public class EventSourceMessageInfo : ISourceMessageInfo
    {
        private BaseEvent _baseEvent;
        private Item _source;

        public EventSourceMessageInfo(BaseEvent bEvent, Item source)
        {
            _baseEvent = bEvent;
            _source = source;
        }

        public Tuple<string, string> GetSourceAndParent()
        {
            return new Tuple<string, string>(GetSource(), GetParent());
        }

        public string GetParent()
        {
            return _source == null ? "" : _source.Name;
        }

        public string GetSource()
        {
            return _baseEvent.EventHeader.Message;
        }

        public string GetEventSource()
        {
            // Extra to ISourceMessageInfo; returns the name of the header's source.
            return _baseEvent.EventHeader.Source.Name;
        }
    }
}
