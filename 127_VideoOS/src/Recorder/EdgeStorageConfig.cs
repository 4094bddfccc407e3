/*
 * Reads the edge storage settings from attributes of one element, each with its own bounds. Some
 * values are converted on the way: kilobytes to bytes, and seconds or minutes to milliseconds. The
 * other values are stored as read.
 */
using System;
using System.Xml;

using VideoOS.Recorder.PrivateConfigXmlExtensions;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Representation of the 'edgestorage' node type.
    /// </summary>
    internal sealed class EdgeStorageConfig : IEdgeStorageConfig
    {
        /// <inheritdoc />
        public int StartupRetrieveSeconds { get; private set; }

        /// <inheritdoc />
        public int FailoverSkipRetrieveSeconds { get; private set; }

        /// <inheritdoc />
        public int JobThreadMaxStackSize { get; private set; }

        /// <inheritdoc />
        public int MaxSimultaneousJobs { get; private set; }

        /// <inheritdoc />
        public int MaxJobsAcrossHardware { get; private set; }

        /// <inheritdoc />
        public int JobMinSeconds { get; private set; }

        /// <inheritdoc />
        public int PeriodicUpdateMilliseconds { get; private set; }

        /// <inheritdoc />
        public int WriteFinishedJobsXmlMilliseconds { get; private set; }

        /// <inheritdoc />
        public void Initialize(XmlElement edgeStorageNode)
        {
            if (edgeStorageNode == null)
                throw new ArgumentNullException(nameof(edgeStorageNode));

            int MinStackSizeKB = 256;
            StartupRetrieveSeconds = edgeStorageNode.ReadAttributeAsInt32("StartupRetrieveSeconds", 0, 1024);
            FailoverSkipRetrieveSeconds = edgeStorageNode.ReadAttributeAsInt32("FailoverSkipRetrieveSeconds", 0, 1024);
            // The KB value is bounded 256–1024, so the stack size lies between 262144 and 1048576;
            // for example, 512 gives 524288.
            JobThreadMaxStackSize = 1024 * edgeStorageNode.ReadAttributeAsInt32("MaxStackSizeKB", MinStackSizeKB, 1024);
            MaxSimultaneousJobs = edgeStorageNode.ReadAttributeAsInt32("MaxSimultaneousJobs", 1, 200);
            MaxJobsAcrossHardware = edgeStorageNode.ReadAttributeAsInt32("MaxJobsAcrossHardware", 1, 100);
            // Example: a PeriodicUpdateSeconds of 5 gives 5000 milliseconds, and the 300-second
            // bound caps it at 300000.
            PeriodicUpdateMilliseconds = 1000 * edgeStorageNode.ReadAttributeAsInt32("PeriodicUpdateSeconds", 1, 300);
            JobMinSeconds = edgeStorageNode.ReadAttributeAsInt32("JobMinSeconds", 0, 300);
            // Each minute becomes 60000 milliseconds, so 2 gives 120000. The bound of 300 gives
            // 18000000, which is well inside int range.
            WriteFinishedJobsXmlMilliseconds = 60000 * edgeStorageNode.ReadAttributeAsInt32("WriteFinishedJobsXmlMinutes", 1, 300);
        }
    }
}
