/*
 * Wraps one alarm as a preview item, so preview code reads source, time, analytics objects, rules,
 * snapshots and references through one shape. Each member reads straight through to the wrapped
 * alarm when it is called, so nothing is cached here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform;
using VideoOS.Platform.Data;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmPreView
{
    public class AlarmPreviewItem : PreviewItem
    {
        private readonly Alarm _alarm;

        public AlarmPreviewItem(Alarm alarm)
        {
            _alarm = alarm;
        }

        public override object AlarmOrEvent => _alarm;

        public override FQID FQID => _alarm.EventHeader.Source.FQID;

        public override DateTime Timestamp => _alarm.EventHeader.Timestamp;

        public override AnalyticsObjectList ObjectList => _alarm.ObjectList;

        public override RuleList RuleList => _alarm.RuleList;

        public override SnapshotList SnapshotList => _alarm.SnapshotList;

        /// <summary>
        /// A null entry is mapped to an empty list and so dropped. If the alarm has no reference
        /// list at all, the result is null rather than an empty sequence.
        /// </summary>
        public override IEnumerable<FQID> ReferenceList => _alarm.ReferenceList?
            .SelectMany(reference =>
            {
                if (reference == null)
                    return new List<FQID>();

                return new List<FQID> { reference.FQID };
            });

        /// <summary>
        /// Each link from header to FQID is checked for null, so an alarm without a source gives
        /// false instead of throwing. Only a camera item with FolderType.No counts.
        /// </summary>
        public override bool IsCamera() =>
            _alarm.EventHeader != null && _alarm.EventHeader.Source != null &&
            _alarm.EventHeader.Source.FQID != null && _alarm.EventHeader.Source.FQID.Kind == Kind.Camera &&
            _alarm.EventHeader.Source.FQID.FolderType == FolderType.No;
    }
}
