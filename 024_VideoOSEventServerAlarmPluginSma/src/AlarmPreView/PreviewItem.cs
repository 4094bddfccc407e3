/*
 * Abstract view of an alarm or event for the preview: its source, time, analytics data, references
 * and snapshots, and whether the source is a camera.
 */
using System;
using System.Collections.Generic;
using VideoOS.Platform;
using VideoOS.Platform.Data;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmPreView
{
    public abstract class PreviewItem
    {
        public abstract object AlarmOrEvent { get; }

        public abstract FQID FQID { get; }

        public abstract DateTime Timestamp { get; }

        public abstract AnalyticsObjectList ObjectList { get; }

        public abstract RuleList RuleList { get; }

        public abstract IEnumerable<FQID> ReferenceList { get; }

        public abstract SnapshotList SnapshotList { get; }


        public abstract bool IsCamera();
    }
}
