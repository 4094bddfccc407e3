/*
 * Holds a settable copy of an IViewGroupData's XML version, data version and XML node. The node
 * reference is shared, not cloned. The parameterless constructor leaves 0, 0 and null.
 */
using System.Xml;
using VideoOS.Platform.SDK.Interface;

namespace VideoOS.Platform.SDK.Config.Svc
{
    /// <summary>
    /// Copy of ViewGroupData for the Add-On Designer.
    /// </summary>
    public class ViewGroupData
    {
        public int XmlVersion { get; set; }

        public int DataVersion { get; set; }

        public XmlNode ViewGroupDataXml { get; set; }

        public ViewGroupData(IViewGroupData viewGroupData)
        {
            XmlVersion = viewGroupData.XmlVersion;
            DataVersion = viewGroupData.DataVersion;
            ViewGroupDataXml = viewGroupData.ViewGroupDataXml;
        }

        public ViewGroupData()
        {
        }
    }
}
