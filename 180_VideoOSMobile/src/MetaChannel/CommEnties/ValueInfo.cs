/*
 * Holds one name/value text pair as two XML attributes. EnumValueInfo stores its allowed enum
 * values as these pairs.
 */
using System.Xml.Serialization;

namespace VideoOS.Mobile.MetaChannel.CommEnties
{
  public class ValueInfo
  {
    public const string NameName = "Name";
    public const string ValueName = "Value";

    [XmlAttribute(NameName)]
    public string Name { get; set; }
    [XmlAttribute(ValueName)]
    public string Value { get; set; }
  }
}
