/*
 * Print form for a single event: the headline, time and source come from the ObservableEvent, the
 * images come from the full BaseEvent fetched through the cache controller, and printing is logged
 * through that server's audit logger.
 */
using VideoOS.EventServer.AlarmPlugin.Shared.Resources.Strings;
using VideoOS.EventServer.AlarmPlugin.SmartClient.Logger;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Platform.Util;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
    internal class EventPrintForm : PrintForm
    {
        private EventCacheController _cache;
        private ObservableEvent _eventLine;    

        public EventPrintForm(ObservableEvent eventLine, EventCacheController cache) 
        {
            _cache = cache;
            _eventLine = eventLine;
            // Display names are hidden for event printouts.
            _displayNames.Visible = false;
        }

        protected override void SetImages()
        {
            // If the event's server is not registered, GetEvent returns null and both images stay
            // unset.
            BaseEvent baseEvent = _cache.GetEvent(_eventLine);
            if (baseEvent != null)
            {
                _sourceImage = _eventLine.GetSourceImageData(baseEvent);
            }

            if (baseEvent != null)
            {
                _referenceImages = _eventLine.GetReferenceImageData(baseEvent);
            }
        }

        protected override void LogPrintAlarm(ServerId serverId)
        {
            IAuditLogger auditLogger = _cache.GetAuditLogger(serverId);
            // GetAuditLogger can return null, in which case the null-conditional call skips
            // logging.
            auditLogger?.LogPrintAlarm(_eventLine.ID, _eventLine.LocalId);
        }

        protected override string HeadLine => _eventLine.Name;

        protected override string Time => _eventLine.TimestampLong;

        protected override string CameraName => _eventLine.Source;

        protected override string Mode => StringResources.Event;
    }
}
