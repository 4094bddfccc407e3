using System;
using System.Xml;
using VideoOS.Recorder.PrivateConfigXmlExtensions;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Represent the configuration in RecorderConfig.xml under databse/Failover
    /// </summary>
    internal sealed class FailoverStorageConfig : IFailoverStorageConfig
    {
        public int MaxRetentionMinutes { get; private set; }
        public int MaxSizeMB { get; private set; }
        /// <summary>
        /// Both limits are 0 until Initialize runs. The comments in Initialize give 0 the meaning
        /// of unlimited.
        /// </summary>
        public FailoverStorageConfig()
        {
            // set failover storage to disable
            MaxRetentionMinutes = 0;
            MaxSizeMB = 0;
        }

        public void Initialize(XmlElement failoverNode)
        {
            if (failoverNode is null)
            {
                throw new ArgumentNullException(nameof(failoverNode));
            }

            // Negative values are rejected. The upper bound is effectively unlimited.
            MaxRetentionMinutes = failoverNode.ReadChildElementValueAsInt32("MaxRetentionMinutes", 0, int.MaxValue); // 0 = allow forever => disk based failover storage
            MaxSizeMB = failoverNode.ReadChildElementValueAsInt32("MaxSizeMb", 0, int.MaxValue); // 0 = limit to disk size => disk based failover storage
        }
    }
}
