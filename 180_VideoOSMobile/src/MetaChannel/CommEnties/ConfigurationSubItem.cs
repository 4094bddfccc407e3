/*
 * Names one sub-choice of a configuration entry by Guid and display name. Both are written as XML
 * attributes, and the Guid is kept privately behind typed Get/Set methods.
 */
using System;
using System.Xml.Serialization;

namespace VideoOS.Mobile.MetaChannel.CommEnties
{
  public class ConfigurationSubItem
  {
    public const string IdName = "ID";
    public const string NameName = "Name";

    private Guid _id = Guid.Empty;

    public ConfigurationSubItem()
    { }

    public void SetID(Guid id)
    {
      _id = id;
    }
    public Guid GetId()
    {
      return _id;
    }

    [XmlAttribute(IdName)]
    public string ID
    {
      // Same rules as ConfigurationItem.ID: Guid.Empty reads as null and the attribute is omitted,
      // while unparsable text sets Guid.Empty.
      get
      {
        if (_id == Guid.Empty)
        {
          return null;
        }
        return _id.ToString();
      }
      set
      {
        try
        {
          _id = new Guid(value);
        }
        catch (Exception)
        {
          _id = Guid.Empty;
        }
      }
    }
    [XmlAttribute(NameName)]
    public string Name { get; set; }
  }
}
