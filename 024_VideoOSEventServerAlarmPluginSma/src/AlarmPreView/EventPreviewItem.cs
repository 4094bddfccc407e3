/*
 * Adapts a platform event to the PreviewItem shape, reading source, time and analytics data from
 * the wrapped event. Lists that only analytics events carry are null for other event kinds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform;
using VideoOS.Platform.Data;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmPreView
{
    public class EventPreviewItem : PreviewItem
    {
        private BaseEvent _baseEvent;

        public EventPreviewItem(BaseEvent baseEvent)
        {
            _baseEvent = baseEvent;
        }

        public override object AlarmOrEvent => _baseEvent;

        public override FQID FQID => _baseEvent.EventHeader.Source.FQID;

        public override DateTime Timestamp => _baseEvent.EventHeader.Timestamp;

        public override AnalyticsObjectList ObjectList => (_baseEvent as AnalyticsEvent)?.ObjectList;

        public override RuleList RuleList => (_baseEvent as AnalyticsEvent)?.RuleList;

        /// <summary>
        /// Analytics events give one FQID per non-null reference and skip null ones; access control
        /// events give their related surveillance items; any other event, or an analytics event
        /// without a reference list, gives null.
        /// </summary>
        public override IEnumerable<FQID> ReferenceList => _baseEvent is AnalyticsEvent analyticsEvent ?
            analyticsEvent.ReferenceList?.SelectMany(reference => reference == null ? new List<FQID>() : new List<FQID> { reference.FQID })
            : (_baseEvent as AccessControlEvent)?.RelatedSurveillanceItems;

        public override SnapshotList SnapshotList => (_baseEvent as AnalyticsEvent)?.SnapshotList;

        public override bool IsCamera() => _baseEvent.EventHeader != null && _baseEvent.EventHeader.Source != null && _baseEvent.EventHeader.Source.FQID != null && _baseEvent.EventHeader.Source.FQID.Kind == Kind.Camera && _baseEvent.EventHeader.Source.FQID.FolderType == FolderType.No;
    }
}
