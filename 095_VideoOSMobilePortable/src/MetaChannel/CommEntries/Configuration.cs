/*
 * Models configuration items that are exchanged as XML or JSON. ConfigurationItem and
 * ConfigurationSubItem keep their Guid id, and the item also keeps its value-type enum, in private
 * fields, and expose them as strings for serialization. BaseValueInfo and its subclasses convert
 * between a plain list of strings and a list of ValueInfo name/value pairs. Every pair they
 * produce carries one fixed entry name, which lets each kind pick out its own values from a mixed
 * list. ConfigurationHelper holds Guid ids and slash-separated path strings for known settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Newtonsoft.Json;
using VideoOS.Mobile.Portable.Common;
using VideoOS.Mobile.Portable.Utilities;

namespace VideoOS.Mobile.Portable.MetaChannel.CommEntries
{
  public class ConfigurationHelper
  {
    public static readonly Guid ExportAviCodecId = new Guid("{4593DA92-45CA-4C71-8A9D-4C2DB33B5B19}");
    public static readonly Guid ExportDirLocationId = new Guid("{01426533-2D74-498D-AC5F-FE9D2C67C919}");
    public static readonly Guid ExportOldExportsId = new Guid("{607A92C7-A484-424A-8562-963E7D75CA61}");
    public static readonly Guid ExportOldExportsProcessingStatusId = new Guid("{50246961-297A-4CCC-B7F3-1A252CDE38CF}");
    public static readonly Guid InvestigationsMoveStatusId = new Guid("{BCE0E3F7-0C4F-4905-AAA0-2D3C462524BE}");
    public static readonly Guid LogLocationId = new Guid("{39696BE0-7074-41A9-B111-DA7F6C203400}");
    public static readonly Guid LogDaysToKeepId = new Guid("{AF4E1B26-CE69-49B7-8076-0CEF44B8EC9E}");

    public const string ExportAviCodecName = "Export/Avi/Codec";
    public const string ExportDirLocation = "Export/Location";
    public const string ExportOldExports = "Export/OldExports";
    public const string ExportOldExportsProcessingStatus = "Export/OldExportsProcessingStatus";
    public const string InvestigationsMoveStatus = "Investigation/InvestigationMoveStatus";
    public const string LogLocation = "Log/Location";
    public const string LogDaysToKeep = "Log/DaysToKeep";
  }

  public class BaseValueInfo
  {
    /// <summary>
    /// Public and replaceable; the IntegerValueInfo.Value setter swaps in a whole new list.
    /// </summary>
    public List<string> Values;
    /// <summary>
    /// The entry name serves two purposes: ToValueInfo stamps it on every pair it produces, and
    /// FromValueInfo uses it as the filter key.
    /// </summary>
    private string _sEntryName;

    public BaseValueInfo(string sEntryName)
    {
      Initialize(sEntryName);
    }

    public BaseValueInfo(string sEntryName, IEnumerable<ValueInfo> infos)
    {
      Initialize(sEntryName);
      FromValueInfo(infos);
    }

    private void Initialize(string sEntryName)
    {
      _sEntryName = sEntryName;
      Values = new List<string>();
    }

    public List<ValueInfo> ToValueInfo()
    {
      // Example: Values ["5","7"] under "IntegerEntry" gives two ValueInfo, both named
      // "IntegerEntry". An empty Values gives an empty list.
      return new List<ValueInfo>(Values.Select(value => new ValueInfo {Name = _sEntryName, Value = value}));
    }

    public void FromValueInfo(IEnumerable<ValueInfo> infos)
    {
      // Clearing first means a repeated call replaces the values rather than appending. Names
      // match by exact, case-sensitive equality, and a null infos throws at the foreach.
      Values.Clear();
      foreach (var entry in infos)
        if (entry.Name == _sEntryName)
          Values.Add(entry.Value);
    }
  }

  public class EnumValueInfo : BaseValueInfo
  {
    public const string EnumEntry = "EnumEntry";

    public EnumValueInfo() : base(EnumEntry)
    {
    }

    public EnumValueInfo(IEnumerable<ValueInfo> infos) : base(EnumEntry, infos)
    {
    }
  }

  public class IntegerValueInfo : BaseValueInfo
  {
    public const string IntegerEntry = "IntegerEntry";

    public IntegerValueInfo() : base(IntegerEntry)
    {
    }

    public IntegerValueInfo(IEnumerable<ValueInfo> infos) : base(IntegerEntry, infos)
    {
    }

    public int Value
    {
      // Reads only the first string. This throws ArgumentOutOfRangeException when Values is empty
      // and FormatException for non-numeric text.
      get => Convert.ToInt32(Values[0]);
      // Replaces the list with a single entry, so any other values are dropped; for example,
      // setting 42 leaves Values as ["42"].
      set => Values = new List<string> {value.ToString()};
    }
  }

  public class StringValueInfo : BaseValueInfo
  {
    public const string StringEntry = "StringEntry";

    public StringValueInfo() : base(StringEntry)
    {
    }

    public StringValueInfo(IEnumerable<ValueInfo> infos) : base(StringEntry, infos)
    {
    }
  }

  public class ConfigurationSubItem
  {
    public const string IdName = "ID";
    public const string NameName = "Name";

    /// <summary>
    /// Guid.Empty marks the id as unset.
    /// </summary>
    private Guid _id = Guid.Empty;

    public void SetID(Guid id)
    {
      _id = id;
    }

    public Guid GetId()
    {
      return _id;
    }

    [XmlAttribute(AttributeName = IdName)]
    [JsonProperty(PropertyName = IdName)]
    public string ID
    {
      // An unset id is read as null, so it is serialized as null instead of as an id string.
      get => _id == Guid.Empty ? null : _id.ToString();
      set
      {
        // Any parse failure, including a null or malformed string, falls back to Guid.Empty
        // instead of throwing. Bad input is therefore read back as an unset id.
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

    [XmlAttribute(AttributeName = NameName)]
    [JsonProperty(PropertyName = NameName)]
    public string Name { get; set; }
  }

  public class ValueInfo
  {
    public const string NameName = "Name";
    public const string ValueName = "Value";

    [XmlAttribute(AttributeName = NameName)]
    [JsonProperty(PropertyName = NameName)]
    public string Name { get; set; }

    [XmlAttribute(AttributeName = ValueName)]
    [JsonProperty(PropertyName = ValueName)]
    public string Value { get; set; }
  }

  /// <summary>
  /// Unlike ConfigurationSubItem, the ID, Name and ValueType members here are written as XML
  /// elements rather than attributes.
  /// </summary>
  public class ConfigurationItem
  {
    public const string SubItemsListName = "SubItems";
    public const string SubItemName = "SubItem";
    public const string IdName = "ID";
    public const string NameName = "Name";
    public const string ValueTypeName = "ValueType";
    public const string ValueInfosListName = "ValueInfos";
    public const string ValueInfoName = "ValueInfo";

    [XmlArray(ElementName = SubItemsListName)]
    [XmlArrayItem(ElementName = SubItemName)]
    [JsonProperty(PropertyName = SubItemsListName)]
    public List<ConfigurationSubItem> SubItems;

    [XmlArray(ElementName = ValueInfosListName)]
    [XmlArrayItem(ElementName = ValueInfoName)]
    [JsonProperty(PropertyName = ValueInfosListName)]
    public List<ValueInfo> ValueInfos;

    private Guid _id = Guid.Empty;
    /// <summary>
    /// A new item reports Integer, not Unknown, until SetValueType or the ValueType setter changes
    /// it.
    /// </summary>
    private ValueTypes _type = ValueTypes.Integer;

    /// <summary>
    /// Both lists start empty, so callers can add entries without null checks.
    /// </summary>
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

    [XmlElement(ElementName = IdName)]
    [JsonProperty(PropertyName = IdName)]
    public string ID
    {
      // Uses the same null mapping and parse fallback as ConfigurationSubItem.ID.
      get => _id == Guid.Empty ? null : _id.ToString();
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

    [XmlElement(ElementName = NameName)]
    [JsonProperty(PropertyName = NameName)]
    public string Name { get; set; }

    /// <summary>
    /// The ValueType property converts these members to text and back through GetDescription and
    /// EnumConverter.
    /// </summary>
    public enum ValueTypes
    {
      Unknown,
      [Description("Integer")] Integer,
      [Description("Double")] Double,
      [Description("String")] String,
      [Description("Enum")] Enum
    }

    public void SetValueType(ValueTypes type)
    {
      _type = type;
    }

    public ValueTypes GetValueType()
    {
      return _type;
    }

    [XmlElement(ElementName = ValueTypeName)]
    [JsonProperty(PropertyName = ValueTypeName)]
    public string ValueType
    {
      // Renaming a Description string here changes the text that is serialized for that type.
      get => _type.GetDescription();
      set => _type = value.EnumConverter<ValueTypes>();
    }
  }
}
