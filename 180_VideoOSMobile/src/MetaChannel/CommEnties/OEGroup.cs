/*
 * Turns one group from the outputs and events tree into XML. The group's name, camera and member
 * count become attributes. Its leaf members become a flat list of OEItem elements, and members
 * that still have their own children are left out. OEHeaderGroup builds one of these for each
 * nested group it finds.
 */
using IOEGroupItem = VideoOS.Mobile.Portable.OEGroupItem.IOEGroupItem;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using VideoOS.Mobile.Portable.OEGroupItem;

namespace VideoOS.Mobile.MetaChannel.CommEnties
{
  public class OEGroup
  {
    public const string ItemNode = "OEItem";
    public const string NameAttribute = "Name";
    public const string CameraIdAttribute = "CameraId";
    public const string SubsCountAttribute = "SubsCount";

    [XmlElement(ItemNode, ElementName = ItemNode)]
    public List<OEItem> OEItems;

    [XmlAttribute(AttributeName = NameAttribute)]
    public string Name { get; set; }
    [XmlAttribute(AttributeName = CameraIdAttribute)]
    public Guid CameraId { get; set; }
    [XmlAttribute(AttributeName = SubsCountAttribute)]
    public string SubElementsCount { get; set; }

    public OEGroup()
    {
      Initialize();
    }
    /// <summary>
    /// Leaves the object empty, with an empty item list, when groupItem is null or is not an
    /// OEGroupTree.
    /// </summary>
    public OEGroup(IOEGroupItem groupItem) : this()
    {
      if (groupItem == null)
      {
        return;
      }

      var group = groupItem as OEGroupTree;

      if (group == null)
      {
        return;
      }

      Name = group.ItemName;
      CameraId = group.CameraId;
      // Counts all members, including the subgroups skipped below, so SubsCount can be larger than
      // the number of OEItem elements.
      SubElementsCount = group.GetMembersCount().ToString();
      // Each member is taken as IOEGroupTree. A member that is not an OEGroupTree, or one with
      // zero or fewer members, becomes an OEItem. A subgroup with at least one member is dropped.
      foreach (IOEGroupTree item in groupItem.GetMembersList())
      {
        if (item as OEGroupTree == null || (item as OEGroupTree).GetMembersCount() <= 0)
        {
          OEItems.Add(new OEItem(item));
        }
      }
    }

    private void Initialize()
    {
      OEItems = new List<OEItem>();
    }
  }
}
