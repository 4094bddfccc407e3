/*
 * Event data wrapping a collection of SourceQueryResult objects; its shared Empty instance carries
 * null Results rather than an empty collection.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.UI.Common.WPF.Timeline.InterfaceData
{
    public class SequenceSourcesEventArgs : EventArgs
    {
        public static readonly SequenceSourcesEventArgs Empty = new SequenceSourcesEventArgs(null);

        public SequenceSourcesEventArgs(IEnumerable<SourceQueryResult> results)
        {
            Results = results;
        }

        public IEnumerable<SourceQueryResult> Results { get; private set; }
    }
}
