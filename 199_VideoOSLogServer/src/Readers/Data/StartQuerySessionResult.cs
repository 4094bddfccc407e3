/*
 * New session identifier and the total count of lines matching its filters.
 */
using System;

namespace VideoOS.LogServer.Readers.Data
{
    internal struct StartQuerySessionResult
    {
        public Guid QuerySessionId { get; set; }

        public int TotalLoglinesCount { get; set; }
    }
}
