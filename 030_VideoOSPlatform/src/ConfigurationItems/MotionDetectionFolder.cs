/*
 * Folder wrapper that lists its children of type "MotionDetection" as MotionDetection objects.
 */
using System.Collections.Generic;
using VideoOS.ConfigurationApi.ClientService;
using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform;

namespace VideoOS.Platform.ConfigurationItems
{
    [ExcludeFromCodeCoverage]
    public class MotionDetectionFolder : IConfigurationItem
    {
        public MotionDetectionFolder(ServerId serverId, ConfigurationItem motionDetectionFolder) : base(serverId, motionDetectionFolder) {}

        public MotionDetectionFolder(ServerId serverId, string path) : base(serverId, path) {}

        public MotionDetectionFolder(FQID fqid) : base(fqid) {}

        /// <summary>
        /// Built anew from Children() on every read, so two reads give different object instances.
        /// Non-matching children are skipped, and an empty folder yields an empty list.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ICollection<MotionDetection> MotionDetections
        {
            get
            {
                ConfigurationItem[] children = Wrapper.Children();
                List<MotionDetection> list = new List<MotionDetection>();
                foreach (ConfigurationItem item in children)
                {
                    if (item.ItemType == "MotionDetection")
                    {
                        list.Add(new MotionDetection(ServerId, item));
                    }
                }
                return list;
            }
        }
    }
}
