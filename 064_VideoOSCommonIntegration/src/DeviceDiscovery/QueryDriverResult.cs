using System.Xml.Serialization;

namespace VideoOS.Common.Integration.DeviceDiscovery
{
    /// <summary>
    /// Represents the result of querying installed device drivers on a recording server.
    /// This structure is used to communicate which drivers are available and whether the query operation completed successfully.
    /// </summary>
    [XmlRoot("Result")]
    public class QueryDriverResult
    {
        /// <summary>
        /// Gets or sets a value indicating whether the query for installed drivers completed successfully.
        /// This flag should be checked to ensure the query was not interrupted or failed before processing the results.
        /// </summary>
        [XmlElement("Completed")]
        public bool Completed { get; set; }

        /// <summary>
        /// Gets or sets the collection of installed device drivers discovered during the query operation.
        /// This collection contains information about all drivers that are currently installed and available for device discovery.
        /// </summary>
        [XmlElement("Drivers")]
        public InstalledDrivers Drivers { get; set; }

        /// <summary>
        /// Converts the current <see cref="QueryDriverResult"/> instance to its XML string representation.
        /// </summary>
        /// <returns>A string containing the XML representation of this query driver result, including completion status and driver information.</returns>
        public string ToXml()
        {
            // Drivers has no default value, so an instance built in code writes no Drivers element
            // until one is assigned.
            return XmlSerializationHelper.ToXml(this);
        }

        /// <summary>
        /// Creates a <see cref="QueryDriverResult"/> instance from its XML string representation.
        /// Deserializes the XML data, including the completion status and installed driver information.
        /// </summary>
        /// <param name="xml">The XML string containing the serialized query driver result data.</param>
        /// <returns>A <see cref="QueryDriverResult"/> instance populated with the data from the XML string.</returns>
        public static QueryDriverResult FromXml(string xml)
        {
            // When the input has no Drivers element, Drivers comes back null, so check it along
            // with Completed.
            return XmlSerializationHelper.FromXml<QueryDriverResult>(xml);
        }
    }
}
