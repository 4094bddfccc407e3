/*
 * Holds the identifier of an evidence lock together with the recorder and device identifiers it is
 * associated with.
 */
using System;

namespace VideoOS.Server.DataComponents.ConfigurationObjects
{
    internal class EvidenceLockData
    {
        public Guid IdEvidenceLock { get; set; }
        public Guid IdRecorder { get; set; }
        public Guid IdDevice { get; set; }
    }
}
