using System.Xml.Serialization;

namespace VideoOS.Common.Integration.DeviceDiscovery
{
    /// <summary>
    /// A collection of device driver ID/group tuples.
    /// </summary>
    [XmlRoot("DriverGroups")]
    public class DriverGroups
    {
        /// <summary>
        /// Gets or sets the driver groups.
        /// </summary>
        /// <value>The items.</value>
        [XmlElement("DriverGroup")]
        public DriverGroup[] Items { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DriverGroups"/> class.
        /// </summary>
        public DriverGroups()
        {
            // An empty array rather than null, so callers can enumerate it without a null check.
            Items = new DriverGroup[0];
        }

        /// <summary>
        /// Converts the current instance to its XML string representation.
        /// </summary>
        /// <returns></returns>
        public string ToXml()
        {
            return XmlSerializationHelper.ToXml(this);
        }

        /// <summary>
        /// Creates an instance from its XML string representation.
        /// </summary>
        /// <param name="xml">The XML string representation of an object.</param>
        /// <returns></returns>
        public static DriverGroups FromXml(string xml)
        {
            return XmlSerializationHelper.FromXml<DriverGroups>(xml);
        }

        /// <summary>
        /// Loads the XML.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <returns></returns>
        public static DriverGroups LoadXml(string fileName)
        {
            // Unlike DriverSelections.LoadXml, this does not check the file or catch errors, so
            // every failure reaches the caller.
            return XmlSerializationHelper.LoadXml<DriverGroups>(fileName);
        }

        /// <summary>
        /// Saves the XML.
        /// </summary>
        /// <param name="driverGroups">The driver groups.</param>
        /// <param name="fileName">Name of the file.</param>
        public static void SaveXml(DriverGroups driverGroups, string fileName)
        {
            // A static method taking the instance, unlike the instance SaveXml methods on the
            // other models.
            XmlSerializationHelper.SaveXml(driverGroups, fileName);
        }
    }

    /// <summary>
    /// Represents the boolean driver group expression
    /// </summary>
    public class DriverGroup
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        [XmlElement("Name")]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the expression.
        /// </summary>
        /// <value>The expression.</value>
        [XmlElement("Expression")]
        public string Expression { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DriverGroup"/> class.
        /// </summary>
        public DriverGroup()
        {
            // Empty defaults keep the Name and Expression elements in the serialized output.
            Name = string.Empty;
            Expression = string.Empty;
        }
    }
}
