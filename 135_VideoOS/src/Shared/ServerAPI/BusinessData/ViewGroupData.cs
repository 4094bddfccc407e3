using System.Xml;
using System.Xml.Serialization;
using System.Diagnostics.CodeAnalysis;
using VideoOS.Shared.ServerAPI.Interface;

namespace VideoOS.Shared.ServerAPI.BusinessData
{
    /// <remarks>
    /// It is very important that the 'DataVersion' and 'XmlVersion' attributes must not be changed or moved into another namespace
    /// Specifically they must stay in the MeltaLioCSServerCommand nameSpace (VideoOS.ServerAPI.MeltaLioCSServerCommand.Data)
    /// 
    /// Technical notes: This code utilizes the very specific properties of the standard Microsoft XmlSerializer (from System.Xml.Serialization) used to produce WSDL documents
    /// Specifically it uses the Xml Serialization attribute:
    /// - XmlElemnent
    /// in new ways that would not normally be done.
    /// 
    /// This code is very customized to achieve a specific effect, and may not pay off full benefit if used in another context.
    ///</remarks>
#pragma warning disable CA1061 // Do not hide base class methods
    public class ViewGroupData : IViewGroupData
#pragma warning restore CA1061 // Do not hide base class methods
    {
        public ViewGroupData()
        {
        }

        /// <summary>
        /// A copy of the view group data of the server service (the XML node itself is shared).
        /// </summary>
        public ViewGroupData(IViewGroupData viewGroupData)
        {
            DataVersion = viewGroupData.DataVersion;
            XmlVersion = viewGroupData.XmlVersion;
            ViewGroupDataXml = viewGroupData.ViewGroupDataXml;
        }

        /// <summary>
        /// All three elements are pinned to the MeltaLioCSServerCommand XML namespace, so a
        /// serialized document carries these names there whatever namespace the class sits in.
        /// Changing the Namespace value changes the XML that clients read.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "uint")]
        [XmlElement(Namespace = @"http://videoos.net/2/MeltaLioCSServerCommand")]
        public int DataVersion { get; set; }
        /// <summary>
        /// XmlVersion is kept separate from DataVersion so the XML format and the data content can
        /// be versioned apart.
        /// </summary>
        [XmlElement(Namespace = @"http://videoos.net/2/MeltaLioCSServerCommand")]
        public int XmlVersion { get; set; }
        /// <summary>
        /// Raw XML payload, passed through without a fixed schema; it may be null.
        /// </summary>
        [XmlElement(Namespace = @"http://videoos.net/2/MeltaLioCSServerCommand")]
        public XmlNode? ViewGroupDataXml { get; set; }
    }
}
