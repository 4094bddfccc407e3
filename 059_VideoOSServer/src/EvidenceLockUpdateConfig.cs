/*
 * Loads the timing and batch settings for evidence lock size updates from five XML attributes,
 * each in its own unit: minutes, seconds, milliseconds or a plain count. Initialize reads them in
 * a fixed order. It throws ServerConfigInvalidException at the first null element, unreadable
 * attribute or non-positive batch size, and leaves properties read before that point assigned.
 * Negative durations become Timeout.InfiniteTimeSpan.
 */
using System;
using System.Threading;
using System.Xml;
using VideoOS.Server.ConfigExtensions;

namespace VideoOS.Server
{
    // Configures the evidence lock size update service.
    internal sealed class EvidenceLockUpdateConfig : IEvidenceLockUpdateConfig
    {
        public TimeSpan TimeBetweenUpdateAllSizes { get; private set; }
        public TimeSpan TimeBetweenUpdateOfUnknownSizes { get; private set; }
        public TimeSpan TimeBetweenBatches { get; private set; }
        public int BatchSize { get; private set; }
        public TimeSpan TimeBetweenEvidenceLocks { get; private set; }

        /// <summary>
        /// Initialize the size update service with config settings.
        /// </summary>
        public void Initialize(XmlElement evidenceLockUpdateElement)
        {
            if (evidenceLockUpdateElement == null)
            {
                throw new ServerConfigInvalidException("Evidence lock size update configuration is missing.");
            }

            if (!evidenceLockUpdateElement.ReadAttributeAsInt32("MinutesBetweenUpdateAllSizes", out int timeBetweenUpdateAllSizesMin))
            {
                throw new ServerConfigInvalidException("Evidence lock size update configuration, missing time between update of all sizes.");
            }
            // Minutes are converted here, so 60 gives one hour and -1 gives an infinite interval;
            // the unknown-sizes interval below follows the same rule.
            TimeBetweenUpdateAllSizes = timeBetweenUpdateAllSizesMin >= 0 ? TimeSpan.FromMinutes(timeBetweenUpdateAllSizesMin) : Timeout.InfiniteTimeSpan;

            if (!evidenceLockUpdateElement.ReadAttributeAsInt32("MinutesBetweenUpdateUnknownSizes", out int timeBetweenUpdateUnknownMin))
            {
                throw new ServerConfigInvalidException("Evidence lock size update configuration, missing time between update of unknown sizes.");
            }
            TimeBetweenUpdateOfUnknownSizes = timeBetweenUpdateUnknownMin >= 0 ? TimeSpan.FromMinutes(timeBetweenUpdateUnknownMin) : Timeout.InfiniteTimeSpan;

            if (!evidenceLockUpdateElement.ReadAttributeAsInt32("UpdateBatchSize", out int batchSize))
            {
                throw new ServerConfigInvalidException("Evidence lock size update configuration, missing batch size.");
            }
            // Only the batch size is range-checked: zero or a negative count is rejected outright
            // rather than mapped to a special value, so a stored BatchSize is at least 1.
            if (batchSize <= 0)
            {
                throw new ServerConfigInvalidException("Evidence lock size update configuration, batch size cannot be less than 1.");
            }
            BatchSize = batchSize;

            if (!evidenceLockUpdateElement.ReadAttributeAsInt32("SecondsBetweenBatches", out int timeBetweenBatchesSec))
            {
                throw new ServerConfigInvalidException("Evidence lock size update configuration, missing time between batches.");
            }
            // Read in seconds: 5 gives a five-second pause between batches, and a negative value
            // gives an infinite pause.
            TimeBetweenBatches = timeBetweenBatchesSec >= 0 ? TimeSpan.FromSeconds(timeBetweenBatchesSec) : Timeout.InfiniteTimeSpan;

            if (!evidenceLockUpdateElement.ReadAttributeAsInt32("MillisecondsBetweenEvidenceLocks", out int timeBetweenEvidenceLocks))
            {
                throw new ServerConfigInvalidException("Evidence lock size update configuration, missing time between evidence locks.");
            }
            // Read in milliseconds: 250 gives a quarter of a second, 0 means no pause and a
            // negative value means an infinite one.
            TimeBetweenEvidenceLocks = timeBetweenEvidenceLocks >= 0 ? TimeSpan.FromMilliseconds(timeBetweenEvidenceLocks) : Timeout.InfiniteTimeSpan;
        }
    }
}
