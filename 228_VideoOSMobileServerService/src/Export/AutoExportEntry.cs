/*
 * Represents one export window opened by an ExportRule, starting in UTC when the entry is created
 * and ending DurationSeconds later; IsTheSame lets callers spot entries whose rules agree on every
 * compared field.
 */
using System;
using VideoOS.Mobile.Management;

namespace VideoOS.Mobile.Server.Service.Export
{
    internal class AutoExportEntry
    {
        public ExportRule ExportRule { get; private set; }
        public DateTime StartTime { get; private set; }
        public DateTime EndTime { get; set; }

        public AutoExportEntry (ExportRule rule)
        {
            ExportRule = rule;
            StartTime = DateTime.UtcNow;
            // For example, DurationSeconds of 90 puts EndTime 1 min 30 s after StartTime.
            EndTime = StartTime + new TimeSpan(0,0, rule.DurationSeconds);
        }

        public bool IsTheSame (AutoExportEntry another)
        {
            // Start and end times are not compared, so entries created at different moments can
            // still match.
            return ExportRule.EventId == another.ExportRule.EventId &&
                ExportRule.EventType == another.ExportRule.EventType &&
                ExportRule.CameraId == another.ExportRule.CameraId &&
                ExportRule.DurationSeconds == another.ExportRule.DurationSeconds &&
                ExportRule.ExportType == another.ExportRule.ExportType &&
                ExportRule.MultipleEventsConfig == another.ExportRule.MultipleEventsConfig;
        }
    }
}
