/*
 * Presents an Alarm as a PreviewItem, passing through unchanged the alarm itself, its header
 * source FQID and timestamp, and its object, rule and reference lists.
 */
using System;
using VideoOS.Platform.Data;
using VideoOS.Platform;

namespace VideoOS.Event.PlatformPlugin.Client.AlarmPreView
{
    public class AlarmPreviewItem : PreviewItem
    {
        private Alarm _alarm;

        public AlarmPreviewItem(Alarm alarm)
        {
            this._alarm = alarm;
        }

        public override object AlarmOrEvent
        {
            get { return _alarm; }
        }

        public override FQID FQID
        {
            get { return _alarm.EventHeader.Source.FQID; }
        }

        public override DateTime Timestamp
        {
            get { return _alarm.EventHeader.Timestamp; }
        }

        public override AnalyticsObjectList ObjectList
        {
            get { return _alarm.ObjectList; }
        }

        public override RuleList RuleList
        {
            get { return _alarm.RuleList; }
        }

        public override ReferenceList ReferenceList
        {
            get { return _alarm.ReferenceList; }
        }

        /// <summary>
        /// Checks header, source and FQID for null before testing, so it returns false rather than
        /// throwing. It returns true only for a camera FQID with FolderType.No.
        /// </summary>
        public override bool IsCamera()
        {
            return _alarm.EventHeader != null && _alarm.EventHeader.Source != null
                && _alarm.EventHeader.Source.FQID != null
                && _alarm.EventHeader.Source.FQID.Kind == Kind.Camera 
                && _alarm.EventHeader.Source.FQID.FolderType == FolderType.No;
        }
    }
}
