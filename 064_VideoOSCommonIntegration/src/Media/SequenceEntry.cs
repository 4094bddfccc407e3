using System;
using System.Collections.Generic;
using System.Globalization;

namespace VideoOS.Common.Integration.Media
{
    /// <summary>
    /// This is a representation of a scheduled event that drive recording.
    /// This is used during export to determine recorded intervals.
    /// </summary>
    public class SequenceEntry
    {
        /// <summary>
        /// The real start time of the scheduled event.
        /// </summary>
        public DateTime StartTime { get; set; }

        /// <summary>
        /// The time when the event was reported over the event server.
        /// This is typically an overridden value from the server but may be local time if not overridden.
        /// </summary>
        public DateTime TriggerTime { get; set; }

        /// <summary>
        /// The end time of the scheduled event.
        /// </summary>
        public DateTime EndTime { get; set; }

        /// <summary>
        /// SequenceEntry Constructor
        /// </summary>
        /// <param name="startTime">Start time of the event.</param>
        /// <param name="endTime">End time of the event.</param>
        public SequenceEntry(DateTime startTime, DateTime endTime)
        {
            StartTime = startTime;
            // Trigger time defaults to the start until the setter overrides it.
            TriggerTime = startTime;
            EndTime = endTime;
        }

        /// <summary>
        /// Displays this SequenceEntry as an informal string for debug output.
        /// </summary>
        /// <returns>A string starting with the StartTime and the EndTime separated by =&gt;</returns>
        public override string ToString()
        {
            // Fixed pattern with invariant culture so output does not vary with the machine's
            // locale.
            return StartTime.ToString("dd/MM/yyyy HH:mm:ss.fff", CultureInfo.InvariantCulture) + " => " + EndTime.ToString("dd/MM/yyyy HH:mm:ss.fff", CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// Comparer for <see cref="SequenceEntry"/>, in order to find the right sequence entry in a sorted list.
    /// </summary>
    public class SequenceEntryComparer : IComparer<SequenceEntry>
    {
        /// <summary>
        /// Comparison Method.
        /// </summary>
        /// <param name="x"><see cref="SequenceEntry"/> Left in comparison.</param>
        /// <param name="y"><see cref="SequenceEntry"/> Right in comparison.</param>
        /// <returns>A negative value if X should be before Y, a positive value if Y should be before X or 0 if equal.</returns>
        public int Compare(SequenceEntry x, SequenceEntry y)
        {
            if (x == null) throw new ArgumentNullException("x");
            if (y == null) throw new ArgumentNullException("y");

            // Orders by start time only; entries with equal starts compare as equal whatever their
            // end times.
            return x.StartTime.CompareTo(y.StartTime);
        }
    }
}
