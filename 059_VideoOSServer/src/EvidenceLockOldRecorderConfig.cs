/*
 * Loads two wait times for evidence lock on older recorders from XML attributes given in whole
 * seconds. Initialize throws ServerConfigInvalidException when the element is null or an attribute
 * cannot be read as an Int32. A failure on the second attribute leaves the first already assigned.
 * Before Initialize runs, both properties are TimeSpan.Zero.
 */
using System;
using System.Threading;
using System.Xml;
using VideoOS.Server.ConfigExtensions;

namespace VideoOS.Server
{
    // Configures the evidence lock on recorders, that does not yet support evidence lock callbacks.
    internal sealed class EvidenceLockOldRecorderConfig: IEvidenceLockOldRecorderConfig
    {
        public TimeSpan WaitTimeAfterStartup { get; private set; }
        public TimeSpan WaitTimeInCheckLoop { get; private set; }

        /// <summary>
        /// Initialize the evidence lock on old recorders with config settings.
        /// </summary>
        public void Initialize(XmlElement evidenceLockOldRecorderElement)
        {
            if (evidenceLockOldRecorderElement == null)
            {
                throw new ServerConfigInvalidException("Evidence lock on old recorder configuration is missing.");
            }

            if (!evidenceLockOldRecorderElement.ReadAttributeAsInt32("WaittimeAfterStartupSec", out int waittimeAfterStartupSec))
            {
                throw new ServerConfigInvalidException("Evidence lock on old recorder configuration, missing wait time after startup.");
            }

            // A negative value means wait forever: -1 becomes Timeout.InfiniteTimeSpan, 90 becomes
            // 90 seconds and 0 means no wait.
            WaitTimeAfterStartup = waittimeAfterStartupSec >= 0 ? TimeSpan.FromSeconds(waittimeAfterStartupSec) : Timeout.InfiniteTimeSpan;

            if (!evidenceLockOldRecorderElement.ReadAttributeAsInt32("WaittimeInCheckLoopSec", out int waittimeInCheckLoopSec))
            {
                throw new ServerConfigInvalidException("Evidence lock on old recorder configuration, missing wait time in update loop.");
            }
            // Unlike the startup wait, a negative value falls back to 30 seconds instead of
            // infinity, so -5 yields 30 s, while zero is kept as zero.
            WaitTimeInCheckLoop = waittimeInCheckLoopSec >= 0 ? TimeSpan.FromSeconds(waittimeInCheckLoopSec) : TimeSpan.FromSeconds(30);
        }
    }
}
