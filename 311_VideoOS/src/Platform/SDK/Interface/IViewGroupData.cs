using System.Xml;

namespace VideoOS.Platform.SDK.Interface
{
    /// <summary>
    /// This interface contain information about the view group data, such as Views and their layout.
    /// Use it to describe change of some data for the view group.
    /// </summary>
    public interface IViewGroupData
    {
        /// <summary>
        /// The field describing version of the general structure of this class. No changes are expected.
        /// </summary>
        int DataVersion { get; set; }
        /// <summary>
        /// The field describing the version of XML data structure.
        /// </summary>
        int XmlVersion { get; set; }
        /// <summary>
        /// This field contains XML structure for the data used by the SmartClient for views.
        /// </summary>
        XmlNode ViewGroupDataXml { get; set; }
    }
}
