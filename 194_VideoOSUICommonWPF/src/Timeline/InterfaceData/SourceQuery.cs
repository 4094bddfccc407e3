/*
 * A SourceQuery is a time interval to fetch from one sequence source, plus a priority that
 * dispatchers sort by. Equality needs the same begin, end and Source. Ordering adds the source's
 * SourceId and InformationId after the time order, so queries for the same interval on different
 * sources stay distinct in sorted collections.
 */
using System.Threading;
using VideoOS.UI.Common.WPF.Timeline.QueryDispatcher;
using VideoOS.UI.Common.WPF.Timeline.SequenceRetriever;

namespace VideoOS.UI.Common.WPF.Timeline.InterfaceData
{
    using System;

    public class SourceQuery : TimeInterval, IComparable<SourceQuery>
    {
        /// <summary>
        /// The two largest long values are reserved: PriorityIgnore is long.MaxValue and
        /// PriorityLowest sits one below it.
        /// </summary>
        public static readonly long PriorityIgnore = long.MaxValue;
        public static readonly long PriorityLowest = PriorityIgnore - 1;

        private long _priority;

        public SourceQuery()
            : base()
        {
        }

        public SourceQuery(TimeInterval interval)
            : base(interval)
        {
        }

        /// <summary>
        /// Copies the interval and Source; Priority is not copied and starts at zero.
        /// </summary>
        public SourceQuery(SourceQuery other)
            : base(other)
        {
            Source = other.Source;
        }

        public SourceQuery(SourceQueryResult result)
            : base(result)
        {
            Source = result.Source;
        }

        public ISequenceSource Source { get; set; }

        /// <summary>
        /// Normally the higher number the earlier it's executed, 
        /// unless the query operates at a higher level with another sort order.
        /// </summary>
        /// <see cref="SourceQueryExecuteDispatcher"/>
        public long Priority
        {
            // Interlocked keeps the 64-bit read and write atomic, since plain long access is not
            // guaranteed atomic in 32-bit processes.
            get { return Interlocked.Read(ref _priority); }
            set { Interlocked.Exchange(ref _priority, value); }
        }

        public SourceQuery(DateTime beginTime, TimeSpan timeSpan) : base(beginTime, timeSpan)
        {
        }

        public override bool Equals(object obj)
        {
            if (obj is SourceQuery)
            {
                var lobj = obj as SourceQuery;
                bool equalSoFar = base.Equals(obj);

                if (equalSoFar)
                {
                    equalSoFar = Source.Equals(lobj.Source);
                }

                return equalSoFar;
            }

            return false;
        }

        public override int GetHashCode()
        {
            // Combines the same fields that Equals compares, so equal queries hash alike.
            return BeginTime.GetHashCode() ^ EndTime.GetHashCode() ^ Source.GetHashCode();
        }

        public override string ToString()
        {
            return string.Format("({0} - {1}) {2}", BeginTime, EndTime, Source);
        }

        #region Implementation of IComparable

        public int CompareTo(SourceQuery other)
        {
            int cmpResult = base.CompareTo(other);

            if( cmpResult == 0 )
            {
                cmpResult = Source.SourceId.CompareTo(other.Source.SourceId);

                if( cmpResult == 0 )
                {
                    cmpResult = Source.InformationId.CompareTo(other.Source.InformationId);
                }
            }

            return cmpResult;
        }

        #endregion
    }
}
