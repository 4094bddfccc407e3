using System;
using VideoOS.Shared.ServerAPI.Interface;

namespace VideoOS.Common.Proxy.Recorder
{
    // With binary serialization we do not want to transfer more information than needed
    // When sending several hundred items (imagas) from a sequence search, then we do not want to
    // also send properties that values are null or zero.

    internal class SequenceTypeDto : ISequenceType
    {
        /// <summary>
        /// The Id identifies the sequence type, and Name is the text that goes with it.
        /// </summary>
        public Guid Id { get; set; }
        public string Name { get; set; }
    }
}
