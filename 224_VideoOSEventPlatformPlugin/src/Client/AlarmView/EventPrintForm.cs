/*
 * Prints a single event, taking the headline, timestamp, camera name and mode text from the
 * ObservableEvent. The images come from the platform event that the cache controller finds, and
 * print audit entries go to that server's logger.
 */
using VideoOS.Platform.Data;
using VideoOS.Event.PlatformPlugin.Loggers;
using VideoOS.Event.PlatformPlugin.Resources.Strings;

namespace VideoOS.Event.PlatformPlugin.Client.AlarmView
{
    class EventPrintForm : PrintForm
    {
        private ObservableEvent _eventLine;
        private EventCacheController _cache;
        
        public EventPrintForm(ObservableEvent eventLine, EventCacheController cache)
        {
            _cache = cache;            
            _eventLine = eventLine;            
        }

        protected override void SetImages()
        {
            // When the event's server cannot provide the event, neither image field is set.
            BaseEvent platformEvent = _cache.GetEvent(_eventLine);
            if (platformEvent != null)
            {
                _sourceImage = _eventLine.GetSourceImageData(platformEvent);
            }
            if (platformEvent != null)
            {
                _referenceImages = _eventLine.GetReferenceImageData(platformEvent);
            }
        }

        protected override void LogPrintAlarm(VideoOS.Platform.ServerId serverId)
        {
            // Nothing is logged when the server has no logger or is not registered.
            ILogger logger = _cache.GetAuditLogger(serverId);
            if (logger != null)
            {
                logger.LogPrintAlarm(_eventLine.ID, _eventLine.LocalId);
            }
        }

        protected override string HeadLine
        {
            get { return _eventLine.Name; }
        }

        protected override string Time
        {
            get { return _eventLine.TimestampLong; }
        }

        protected override string CameraName
        {
           get { return _eventLine.Source; }
        }

        protected override string Mode
        {
            get { return StringResources.Event; }
        }
    }

    
}
