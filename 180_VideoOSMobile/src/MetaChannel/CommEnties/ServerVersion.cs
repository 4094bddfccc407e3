/*
 * Carries a four-part server version as strings in XML elements.
 */
using System.Xml.Serialization;

namespace VideoOS.Mobile.MetaChannel.CommEnties
{
  public class ServerVersion
  {
    public const string MajorXmlName = "Major";
    public const string MinorXmlName = "Minor";
    public const string BuildXmlName = "Build";
    public const string RevisionXmlName = "Revision";

    [XmlElement(ElementName = MajorXmlName)]
    public string Major { get; set; }
    [XmlElement(ElementName = MinorXmlName)]
    public string Minor { get; set; }
    [XmlElement(ElementName = BuildXmlName)]
    public string Build { get; set; }
    [XmlElement(ElementName = RevisionXmlName)]
    public string Revision { get; set; }

    public ServerVersion() { }
    /// <summary>
    /// Each part is converted with int.ToString, so the version 1, 2, 3, 4 becomes Major "1", Minor
    /// "2", Build "3" and Revision "4". Negative values are kept with their sign.
    /// </summary>
    public ServerVersion(int major, int minor, int build, int revision)
    {
      Major = major.ToString();
      Minor = minor.ToString();
      Build = build.ToString();
      Revision = revision.ToString();
    }
  }
}
