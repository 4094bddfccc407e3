/*
 * Carries a pair of unsigned rates for one direction of a connection, written as two XML
 * attributes.
 */
using System.Xml.Serialization;

namespace VideoOS.Mobile.MetaChannel.CommEnties
{
  public class ConnectionQuality
  {
    public const string FPSXmlName = "FpsTousends";
    public const string BandwidthXmlName = "BandWidthKb";

    [XmlAttribute(AttributeName = FPSXmlName)]
    public uint FPSInTausents { get; set; }
    [XmlAttribute(AttributeName = BandwidthXmlName)]
    public uint BandwidthInKB { get; set; }

    public ConnectionQuality() { }
    /// <summary>
    /// Copies both values one by one; a null source throws NullReferenceException.
    /// </summary>
    public ConnectionQuality(ConnectionQuality other)
    {
      FPSInTausents = other.FPSInTausents;
      BandwidthInKB = other.BandwidthInKB;
    }
  }
}
