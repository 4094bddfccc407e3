using System.Xml.Serialization;

namespace VideoOS.Common.Integration.DeviceDiscovery
{
    /// <summary>
    /// Priorities to use during scan to try to pick the best driver if multiple drivers detects a device.
    /// </summary>
    /// <example>
    /// The following example shows how to use this class to assign priorities:
    /// <code>
    /// ScanPriorities priorities = new ScanPriorities();
    /// // exclude extended manifest device driver
    /// priorities.Items.Add((int)extendedManifestDeviceDriverNumber, ScanPriority.PriorityExcludeDriver);
    /// </code>
    /// </example>
    [XmlRoot("ScanPriorities")]
    public class ScanPriorities
    {
        /// <summary>
        /// The collection of Driver Number Priorites.
        /// </summary>
        [XmlElement("ScanPriority")] // default would be Items
        public ScanPriorityCollection Items { get; set; }

        /// <summary>
        /// Create a ScanPriorities Instance.
        /// </summary>
        public ScanPriorities()
        {
            // Starts empty, so every driver uses its default priority until an entry is added.
            Items = new ScanPriorityCollection();
        }

        /// <summary>
        /// Serialize the settings to an xml string.
        /// </summary>
        /// <returns>the xml string</returns>
        public string ToXml()
        {
            return XmlSerializationHelper.ToXml(this);
        }

        /// <summary>
        /// Deserialize an xml string back to ScanPriorities.
        /// </summary>
        /// <param name="xml">The xml string</param>
        /// <returns>The outcome ScanPriorities</returns>
        public static ScanPriorities FromXml(string xml)
        {
            return XmlSerializationHelper.FromXml<ScanPriorities>(xml);
        }

        /// <summary>
        /// Make a copy of this ScanPriorities
        /// </summary>
        /// <returns></returns>
        public ScanPriorities Clone()
        {
            // The copy is made by an xml round trip, so it is a deep copy of every serialized
            // member.
            return FromXml(ToXml());
        }
    }
}
