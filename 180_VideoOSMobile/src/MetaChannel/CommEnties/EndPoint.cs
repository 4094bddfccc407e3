/*
 * Holds a network address and port as plain strings in XML attributes; neither value is parsed or
 * checked here.
 */
using System.Xml.Serialization;

namespace VideoOS.Mobile.MetaChannel.CommEnties
{
  public class EndPoint
  {
    public const string IpAddressName = "IpAddress";
    public const string PortName = "Port";

    [XmlAttribute(AttributeName = IpAddressName)]
    public string IpAddress { get; set; }
    [XmlAttribute(AttributeName = PortName)]
    public string Port { get; set; }
  }
}
