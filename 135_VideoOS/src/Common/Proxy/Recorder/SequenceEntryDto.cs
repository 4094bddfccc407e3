using System;
using VideoOS.Shared.ServerAPI.Interface;

namespace VideoOS.Common.Proxy.Recorder
{
    // With binary serialization we do not want to transfer more information than needed
    // When sending several hundred items (imagas) from a sequence search, then we do not want to
    // also send properties that values are null or zero.

    internal class SequenceEntryDto : ISequenceEntry
    {
        /// <summary>
        /// Only the three sequence times are carried here, so each entry in a large sequence search
        /// result stays small.
        /// </summary>
        public DateTime TimeBegin { get; set; }
        public DateTime TimeTrigged { get; set; }
        public DateTime TimeEnd { get; set; }
    }
}
