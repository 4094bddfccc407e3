using System.Xml;

namespace VideoOS.Shared.ServerAPI.Interface
{
    /// <summary>
    /// Contains the configuration data of a group, and the aggregate version numbers of the XML and the data.
    /// The XmlVersion is the combined dataVersions for a group.  That is, if any data within a view or cell changes,
    /// the xmlVersion should change.
    /// The ViewGroupDataXml element contains the groups in XML format.
    /// </summary>
    public interface IViewGroupData
    {
        /// <summary>
        /// Gets the version number of the Xml
        /// </summary>
        /// <value>
        /// int containing the version information.
        /// </value>
        int DataVersion { get; set; }

        /// <summary>
        /// Gets the version number of the data
        /// </summary>
        /// <value>
        /// int containing the version information.
        /// </value>
        int XmlVersion { get; set; }

        /// <summary>
        /// Gets or sets the ViewGroupDataXml
        /// </summary>
        /// <remarks>
        /// If DataVersion is int.MinValue, the caller world like to get the XML of the group.
        /// This is useful when redeploying a group to a child site
        /// </remarks>
        XmlNode ViewGroupDataXml { get; set; }
    }
}
