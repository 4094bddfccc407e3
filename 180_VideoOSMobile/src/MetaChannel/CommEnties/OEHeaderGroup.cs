/*
 * Builds the top level of the outputs and events tree for XML. It accepts only an OutputsGroup or
 * EventsGroup node and records which kind it is. Each Output or Event member is put straight into
 * the inherited OEItems list. Any other member is wrapped in an OEGroup, which in turn keeps only
 * that group's leaf members. The header's own CameraId is hidden and is not serialized.
 */
using static VideoOS.Mobile.Portable.Utilities.EnumsHelper;
using IOEGroupItem = VideoOS.Mobile.Portable.OEGroupItem.IOEGroupItem;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using VideoOS.Mobile.Enums;
using VideoOS.Mobile.Portable.OEGroupItem;

namespace VideoOS.Mobile.MetaChannel.CommEnties
{
  public class OEHeaderGroup : OEGroup
  {
    public enum OEGroupType
    {
      [Description("OutputsGroup")] OutputsGroup,
      [Description("EventsGroup")] EventsGroup
    }

    public const string OEHeaderGroupItem = "OEHeaderGroup";
    public const string GroupsNode = "OEGroup";
    public const string TypeAttribute = "Type";

    [XmlElement(GroupsNode, ElementName = GroupsNode)]
    public List<OEGroup> OEGroups;

    /// <summary>
    /// Defaults to OutputsGroup, the enum's first member, when the constructor returns early.
    /// </summary>
    private OEGroupType _type;

    [XmlAttribute(AttributeName = TypeAttribute)]
    public string Type
    {
      get { return _type.GetDescription(); }
      set { _type = EnumsHelper.EnumConverter<OEGroupType>(value); }
    }

    /// <summary>
    /// Hides the inherited CameraId and is marked XmlIgnore; the constructor never sets it.
    /// </summary>
    [XmlIgnore]
    public new System.Guid CameraId { get; set; }

    public OEHeaderGroup()
    {
      // The base constructor has already run its own private Initialize. This class's Initialize
      // then sets up OEGroups and a fresh OEItems list.
      Initialize();
    }

    public OEHeaderGroup(IOEGroupItem groupItem) : this()
    {
      if (groupItem == null)
      {
        return;
      }

      var headerGroup = groupItem as OEGroupTree;

      if (headerGroup == null)
      {
        return;
      }

      // A node of any other type returns here with no name, no count and empty lists.
      if (headerGroup.ItemType == OEItemType.OutputsGroup)
      {
        _type = OEGroupType.OutputsGroup;
      }
      else if (headerGroup.ItemType == OEItemType.EventsGroup)
      {
        _type = OEGroupType.EventsGroup;
      }
      else
      {
        return;
      }

      Name = headerGroup.ItemName;
      SubElementsCount = headerGroup.GetMembersCount().ToString();
      // Members that are not OEGroupTree are skipped here, unlike in OEGroup. Output or Event
      // nodes become items, and every other node type becomes a nested OEGroup.
      foreach (IOEGroupTree item in groupItem.GetMembersList())
      {
        var innerGroup = item as OEGroupTree;
        if (innerGroup != null)
        {
          if (innerGroup.ItemType == OEItemType.Output || innerGroup.ItemType == OEItemType.Event)
          {
            OEItems.Add(new OEItem(innerGroup));
          }
          else
          {
            OEGroups.Add(new OEGroup(innerGroup));
          }
        }
      }
    }

    private void Initialize()
    {
      OEGroups = new List<OEGroup>();
      OEItems = new List<OEItem>();
    }
  }
}
