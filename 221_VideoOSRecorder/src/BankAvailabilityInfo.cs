/*
 * Mutable record pairing a bank's Guid and path with its online flag.
 */
using System;

namespace VideoOS.Recorder
{
    internal sealed class BankAvailabilityInfo
    {
        public Guid BankId { get; set; }
        public string Path { get; set; }
        public bool IsOnline { get; set; }
    }
}
