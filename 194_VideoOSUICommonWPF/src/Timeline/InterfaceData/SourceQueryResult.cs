/*
 * A SourceQueryResult pairs a queried interval and source with the sequences found there. The
 * sequences are kept in a C5 SortedArray in TimeInterval order. Reading Sequences wraps that live
 * array, so GetAllIntersecting can take its fast sorted search path on it.
 */
using C5;

namespace VideoOS.UI.Common.WPF.Timeline.InterfaceData
{
    using System.Text;
    using VideoOS.UI.Common.WPF.Timeline.SequenceRetriever;

    /// <summary>
    /// Class that describes the result of a query against a source (camera, ...)
    /// </summary>
    public class SourceQueryResult : TimeInterval
    {
        public SourceQueryResult()
            : base()
        {
        }

        public SourceQueryResult(TimeInterval interval)
            : base(interval)
        {
        }

        public SourceQueryResult(SourceQuery query)
            : base(query)
        {
            Source = query.Source;
        }

        public SourceQueryResult(SourceQueryResult other)
            : base(other)
        {
            Source = other.Source;
            // Copies the other result's sequences into this object's own array; the Sequence
            // objects themselves stay shared.
            _sequences.AddSorted(other.Sequences);
        }

        /// <summary>
        /// The ordered enumerable. (for internal use only)
        /// </summary>
        private readonly ISorted<Sequence> _sequences = new SortedArray<Sequence>();

        /// <summary>
        /// Enumerable accessors for all sequences.
        /// </summary>
        public ISortedEnumerable<Sequence> Sequences
        {
            get
            {
                // Wraps the array itself, not a copy, so later changes to this result show through
                // an enumerable returned earlier.
                return _sequences.ToSortedEnumerable();
            }
            set
            {
                // Replaces the whole content; AddSorted expects value to be in ascending
                // TimeInterval order already.
                _sequences.Clear();
                _sequences.AddSorted(value);
            }
        }

        public ISequenceSource Source { get; set; }

        public override string ToString()
        {
            // Starts from the interval text, then appends the source name and every sequence, each
            // followed by a comma.
            var sb = new StringBuilder(base.ToString());

            if (Source != null)
            {
                sb.AppendFormat("Source: {0} ", Source.Name);
            }

            if (Sequences != null)
            {
                sb.Append(" [");

                foreach (var sequence in Sequences)
                {
                    sb.Append(sequence);
                    sb.Append(", ");
                }

                sb.Append("]");
            }

            if (sb.Length == 0)
            {
                sb.Append("[Empty]");
            }

            return sb.ToString();
        }
    }
}
