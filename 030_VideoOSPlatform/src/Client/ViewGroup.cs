using System;
using System.Xml;

namespace VideoOS.Platform.Client
{
    /// <summary>
    /// Basic descriptions of a View Group.
    /// </summary>
    public class ViewGroupInfo
    {
        /// <summary>
        /// Gets or sets the unique identifier for this ViewGroup.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        public Guid Id { get; set; }

        /// <summary>
        /// Gets or sets the name of the ViewGroup.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the time point in time where this ViewGroup was last modified.
        /// </summary>
        /// <value>
        /// The last modified time.
        /// </value>
        public DateTime LastModifiedTime { get; set; }

        /// <summary>
        /// Gets or sets the user information of the user who last modified this ViewGroup.
        /// </summary>
        /// <value>
        /// The last modified user.
        /// </value>
        public string LastModifiedUser { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the ViewGroup is read only.
        /// </summary>
        /// <value>
        ///   <c>true</c> if read only; otherwise, <c>false</c>.
        /// </value>
        public bool ReadOnly { get; set; }


        /// <summary>
        /// Gets or sets the view group under which this view group exists.
        /// </summary>
        /// <value>
        /// The type of the view group.
        /// </value>
        public ViewGroupType ViewGroupType { get; set; }

    }

    /// <summary>
    /// A collection of basic descriptions and ViewGroup information.
    /// </summary>
    public class ViewGroup
    {
        /// <summary>
        /// The ViewGroup data.
        /// </summary>
        /// <value>
        /// The view group data.
        /// </value>
        public ViewGroupData ViewGroupData { get; set; }

        /// <summary>
        /// The basic Description of a ViewGroup.
        /// </summary>
        /// <value>
        /// The view group information.
        /// </value>
        public ViewGroupInfo ViewGroupInfo { get; set; }
    }

    /// <summary>
    /// The information not concerned with basic description of the ViewGroup.
    /// </summary>
    public class ViewGroupData
    {
        /// <summary>
        /// Gets or sets the data version.
        /// </summary>
        /// <value>
        /// The data version.
        /// </value>
        public int DataVersion { get; set; }

        /// <summary>
        /// Gets or sets the ViewGroup information in XML format.
        /// </summary>
        /// <value>
        /// The view group data in XML format.
        /// </value>
        public XmlNode ViewGroupDataXml { get; set; }

        /// <summary>
        /// Gets or sets the XML version.
        /// </summary>
        /// <value>
        /// The XML version.
        /// </value>
        public int XmlVersion { get; set; }
    }
}
