/*
 * Reads the edge storage section entirely from attributes on one element, passing each integer to
 * ReadAttributeAsInt32 with its own lower and upper bound. Several values are converted from the
 * unit named in the attribute to the unit the property exposes: kilobytes to bytes, seconds to
 * milliseconds and minutes to milliseconds.
 */
using System;
using System.Xml;
using VideoOS.Recorder.PrivateConfigXmlExtensions;

namespace VideoOS.Recorder
{
    class EdgeStorageConfig : IEdgeStorageConfig
    {
        #region Implementation of IConfigSection
        /// <exception cref="ArgumentNullException">Thrown when the value of <paramref name="edgeStorageNode"/> is <see langword="null"/>.</exception>
        public void Initialize(XmlElement edgeStorageNode)
        {
            if (edgeStorageNode == null)
            {
                throw new ArgumentNullException(nameof(edgeStorageNode));
            }

            // Both retrieve windows are kept in seconds as read, each bounded 0 to 1024.
            StartupRetrieveSeconds = edgeStorageNode.ReadAttributeAsInt32("StartupRetrieveSeconds", 0, 1024);
            FailoverSkipRetrieveSeconds = edgeStorageNode.ReadAttributeAsInt32("FailoverSkipRetrieveSeconds", 0, 1024);
            // MaxStackSizeKB of 256 to 1024 gives 262144 to 1048576 bytes.
            JobThreadMaxStackSize = 1024 * edgeStorageNode.ReadAttributeAsInt32("MaxStackSizeKB", 256, 1024);
            MaxSimultaneousJobs = edgeStorageNode.ReadAttributeAsInt32("MaxSimultaneousJobs", 1, 200);
            MaxJobsAcrossHardware = edgeStorageNode.ReadAttributeAsInt32("MaxJobsAcrossHardware", 1, 100);
            // 1 to 300 seconds becomes 1000 to 300000 milliseconds.
            PeriodicUpdateMilliseconds = 1000 * edgeStorageNode.ReadAttributeAsInt32("PeriodicUpdateSeconds", 1, 300);
            JobMinSeconds = edgeStorageNode.ReadAttributeAsInt32("JobMinSeconds", 0, 300);
            // 1 to 300 minutes times 60000 gives 60000 to 18000000 milliseconds, well inside int
            // range.
            WriteFinishedJobsXmlMilliseconds = 60000 * edgeStorageNode.ReadAttributeAsInt32("WriteFinishedJobsXmlMinutes", 1, 300);
            // The only non-integer value, read without bounds.
            DisableAutomaticRetrievalOnStartup = edgeStorageNode.ReadAttributeAsBoolean("DisableAutomaticRetrievalOnStartup");
        }
        #endregion

        #region Implementation of IEdgeStorageConfig
        public int StartupRetrieveSeconds
        {
            get; private set;
        }
        public int FailoverSkipRetrieveSeconds
        {
            get; private set;
        }
        public int JobThreadMaxStackSize
        {
            get; private set;
        }
        public int MaxSimultaneousJobs
        {
            get; private set;
        }
        public int MaxJobsAcrossHardware
        {
            get; private set;
        }
        public int JobMinSeconds
        {
            get; private set;
        }
        public int PeriodicUpdateMilliseconds
        {
            get; private set;
        }
        public int WriteFinishedJobsXmlMilliseconds
        {
            get; private set;
        }
        public bool DisableAutomaticRetrievalOnStartup
        {
            get; private set;
        }
        #endregion
    }
}
