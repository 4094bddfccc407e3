/*
 * A Sequence is a TimeInterval with an opaque Tag. SequencesEventArgs bundles SourceQueryResult
 * objects for the event that reports retrieved sequences.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.UI.Common.WPF.Timeline.InterfaceData
{
    /// <summary>
    /// Represents a sequence of time on a source.
    /// </summary>
    public class Sequence : TimeInterval, IComparable<Sequence>
    {
        public object Tag { get; set; }

        public Sequence() : base()
        {
        }

        /// <summary>
        /// Copies the interval and the Tag reference, so the Tag object itself is shared.
        /// </summary>
        public Sequence(Sequence other) : base(other)
        {
            Tag = other.Tag;
        }

        public override string ToString()
        {
            return string.Format("({0} - {1})", BeginTime, EndTime);
        }

        #region Implementation of IComparable

        /// <summary>
        /// Ordering ignores Tag: sequences sort by begin time, then by length, exactly as
        /// TimeInterval does.
        /// </summary>
        public int CompareTo(Sequence other)
        {
            return base.CompareTo(other);
        }

        #endregion
    }

    public class SequencesEventArgs : EventArgs
    {
        /// <summary>
        /// Shared instance with an empty array, for raising the event with no results.
        /// </summary>
        public static readonly SequencesEventArgs Empty = new SequencesEventArgs(new SourceQueryResult[]{});

        public IEnumerable<SourceQueryResult> Results { get; private set; }

        public SequencesEventArgs(IEnumerable<SourceQueryResult> results)
        {
            this.Results = results;
        }

        public SequencesEventArgs(SourceQueryResult result)
        {
            this.Results = new[]{result};
        }
    }
}
