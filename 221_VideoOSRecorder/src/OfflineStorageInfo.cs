/*
 * Mutable record of a storage's id, path and name, plus whether opening it was attempted.
 */
using System;

namespace VideoOS.Recorder
{
    internal sealed class OfflineStorageInfo
    {
        public Guid Id { get; set; }
        public string Path { get; set; }
        public string Name { get; set; }
        public bool OpenAttempted { get; set; }
    }
}
