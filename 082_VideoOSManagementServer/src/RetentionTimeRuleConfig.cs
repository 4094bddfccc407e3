using System;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// A storage's retention time counter: the performance counter of a data collector that
    /// measures the storage, and the storage's size.
    /// </summary>
    public sealed class RetentionTimeRuleConfig
    {
        public int CounterId { get; set; }

        public Guid StorageId { get; set; }

        public int DatacollectorId { get; set; }

        public string Path { get; set; }

        public long StorageSizeMb { get; set; }
    }
}
