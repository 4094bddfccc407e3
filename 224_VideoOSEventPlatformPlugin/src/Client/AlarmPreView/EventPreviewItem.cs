using System;
using System.Collections.Generic;
using VideoOS.Platform;
using VideoOS.Platform.Data;

namespace VideoOS.Event.PlatformPlugin.Client.AlarmPreView
{
    /// <summary>
    /// The event class of items the PreviewService caches
    /// </summary>
    public class EventPreviewItem : PreviewItem
    {
        private BaseEvent _baseEvent;

        /// <summary>
        /// Create a new instance of the preview item
        /// </summary>
        /// <param name="baseEvent"></param>
        public EventPreviewItem(BaseEvent baseEvent)
        {
            _baseEvent = baseEvent;
        }

        /// <summary>
        /// The alarm or event object
        /// </summary>
        public override object AlarmOrEvent
        {
            get { return _baseEvent; }
        }

        /// <summary>
        /// Gives back the FQID of the alarm - Normally the FQID for the source object
        /// </summary>
        public override FQID FQID
        {
            // Unlike IsCamera, this assumes EventHeader and Source are not null and throws
            // otherwise.
            get { return _baseEvent.EventHeader.Source.FQID; }
        }

        /// <summary>
        /// Gives back the Timestamp from the _baseEvent
        /// </summary>
        public override DateTime Timestamp
        {
            get { return _baseEvent.EventHeader.Timestamp; }
        }

        /// <summary>
        /// The Camera Image Overlay Objects
        /// </summary>
        public override AnalyticsObjectList ObjectList
        {
            get
            {
                // Only AnalyticsEvent carries overlay objects. Other events give null, which
                // callers must handle.
                AnalyticsEvent analyticEvent = this._baseEvent as AnalyticsEvent;
                if (analyticEvent != null)
                    return analyticEvent.ObjectList;
                return null;
            }
        }

        /// <summary>
        /// List of rules
        /// </summary>
        public override RuleList RuleList
        {
            get
            {
                // Null for any event that is not an AnalyticsEvent.
                AnalyticsEvent analyticsEvent = _baseEvent as AnalyticsEvent;
                if (analyticsEvent != null)
                    return analyticsEvent.RuleList;
                return null;
            }
        }

        /// <summary>
        /// List of Reference Objects
        /// </summary>
        public override ReferenceList ReferenceList
        {
            get
            {
                // Null for any event that is not an AnalyticsEvent.
                AnalyticsEvent analyticsEvent = _baseEvent as AnalyticsEvent;
                if (analyticsEvent != null)
                    return analyticsEvent.ReferenceList;
                return null;
            }
        }

        /// <summary>
        /// Decides if the event source is a camera that can send preview
        /// </summary>
        /// <returns>True or false</returns>
        public override bool IsCamera()
        {
            // The checks run left to right, so each member is read only after its parent is known
            // to be non-null. FolderType.No limits the result to a single camera item.
            return _baseEvent.EventHeader != null &&
                    _baseEvent.EventHeader.Source != null &&
                    _baseEvent.EventHeader.Source.FQID != null &&
                    _baseEvent.EventHeader.Source.FQID.Kind == Kind.Camera &&
                    (_baseEvent.EventHeader.Source.FQID.FolderType == FolderType.No);
        }

    }
}
