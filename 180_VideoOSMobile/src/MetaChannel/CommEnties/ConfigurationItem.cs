/*
 * Describes one XML-serializable configuration entry with an ID, a name, a value type, a list of
 * sub-items and a list of name/value pairs. The Guid ID and the enum value type are kept in
 * private fields. Each field is reached two ways: typed Get/Set methods for code, and string
 * properties for XmlSerializer. For Enum entries, EnumValueInfo can turn the ValueInfos list into
 * a plain list of allowed values and back.
 */
using static VideoOS.Mobile.Portable.Utilities.EnumsHelper;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using VideoOS.Mobile.Enums;

namespace VideoOS.Mobile.MetaChannel.CommEnties
{
  public class ConfigurationItem
  {
    public enum ValueTypes
    {
      Unknown,
      [Description("Integer")] Integer,
      [Description("Double")] Double,
      [Description("String")] String,
      [Description("Enum")] Enum
    }

    public const string SubItemsListName = "SubItems";
    public const string SubItemName = "SubItem";

    public const string IdName = "ID";
    public const string NameName = "Name";
    public const string ValueTypeName = "ValueType";
    public const string ValueInfosListName = "ValueInfos";
    public const string ValueInfoName = "ValueInfo";

    /// <summary>
    /// Guid.Empty means no ID has been set, and the ID property then yields null.
    /// </summary>
    private Guid _id = Guid.Empty;
    
    /// <summary>
    /// A new item starts as Integer, not Unknown, so an entry with no ValueType text reads back as
    /// Integer.
    /// </summary>
    private ValueTypes _type = ValueTypes.Integer;

    [XmlArray(SubItemsListName, ElementName = SubItemsListName)]
    [XmlArrayItem(ElementName = SubItemName)]
    public List<ConfigurationSubItem> SubItems;

    [XmlArray(ValueInfosListName, ElementName = ValueInfosListName)]
    [XmlArrayItem(ValueInfoName, ElementName = ValueInfoName)]
    public List<ValueInfo> ValueInfos;

    public ConfigurationItem()
    {
      SubItems = new List<ConfigurationSubItem>();
      ValueInfos = new List<ValueInfo>();
    }

    public void SetID(Guid id)
    {
      _id = id;
    }
    public Guid GetId()
    {
      return _id;
    }
    [XmlElement(IdName, ElementName = IdName)]
    public string ID
    {
      // Returns null for Guid.Empty, so XmlSerializer leaves out the ID element instead of writing
      // a zero Guid.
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
        // A null or badly formed string makes the Guid constructor throw. That error is swallowed
        // and the ID becomes Guid.Empty, so "abc" reads back as a null ID.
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

    [XmlElement(NameName, ElementName = NameName)]
    public string Name { get; set; }

    public void SetValueType(ValueTypes type)
    {
      _type = type;
    }
    public ValueTypes GetValueType()
    {
      return _type;
    }
    [XmlElement(ValueTypeName, ElementName = ValueTypeName)]
    public string ValueType
    {
      // The wire text comes from GetDescription and is parsed back by EnumConverter, so the two
      // helpers must agree on the text for each member.
      get { return _type.GetDescription(); }
      set { _type = EnumsHelper.EnumConverter<ValueTypes>(value); }
    }
  }
}
