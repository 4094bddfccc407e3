/*
 * Builds serializable snapshots of output and event group trees, read from IOEGroupItem and
 * IOEGroupTree objects, for JSON and XML. OEHeaderGroup takes a top-level outputs or events group.
 * It turns that group's output and event members into OEItem entries and its other tree members
 * into nested OEGroup entries. Each OEGroup keeps only its leaf members as OEItem entries. A null
 * input, or one that is not an OEGroupTree, gives an object with empty lists.
 */
using System.Collections.Generic;
using VideoOS.Mobile.Portable.Common;
using VideoOS.Mobile.Portable.OEGroupItem;
using VideoOS.Mobile.Portable.Utilities;
using Newtonsoft.Json;
using System;
using System.Xml.Serialization;

namespace VideoOS.Mobile.Portable.MetaChannel.CommEntries
{
    public class OEItem
    {
        [JsonProperty("Name")]
        [XmlAttribute(AttributeName = "Name")]
        public string Name { get; set; }

        [JsonProperty("ObjectId")]
        [XmlAttribute(AttributeName = "ObjectId")]
        public Guid ObjectId { get; set; }

        [JsonProperty("CameraId")]
        [XmlAttribute(AttributeName = "CameraId")]
        public Guid CameraId { get; set; }

        [JsonProperty("CanActivate")]
        [XmlAttribute(AttributeName = "CanActivate")]
        public bool CanActivate { get; set; }

        public OEItem()
        {
        }

        /// <summary>
        /// A null item leaves every property at its default. CameraId is assigned only when the
        /// item has a non-empty one, so otherwise it stays Guid.Empty.
        /// </summary>
        public OEItem(IOEGroupTree item)
        {
            if (item != null)
            {
                Name = item.ItemName;
                ObjectId = item.ObjectId;
                CanActivate = item.CanActivate;
                if (item.CameraId != Guid.Empty)
                {
                    CameraId = item.CameraId;
                }
            }
        }
    }

    public class OEGroup
    {
        public const string ItemNode = "OEItem";

        /// <summary>
        /// A public field rather than a property; Initialize creates it in the parameterless
        /// constructor, which the other constructor chains to.
        /// </summary>
        [JsonProperty("OEItem")]
        [XmlElement(ElementName = ItemNode)]
        public List<OEItem> OEItems;

        [JsonProperty("Name")]
        [XmlAttribute(AttributeName = "Name")]
        public string Name { get; set; }

        [JsonProperty("CameraId")]
        [XmlAttribute(AttributeName = "CameraId")]
        public Guid CameraId { get; set; }

        public const string SubsCountAttribute = "SubsCount";
        [JsonProperty("SubsCount")]
        [XmlAttribute(AttributeName = SubsCountAttribute)]
        public string SubElementsCount { get; set; }

        public OEGroup()
        {
            Initialize();
        }

        /// <summary>
        /// Returns early with empty OEItems when the input is null or not an OEGroupTree.
        /// SubElementsCount counts every member, but a member that is an OEGroupTree with members
        /// of its own is skipped. So a group of three members, one of them a non-empty subgroup,
        /// gives SubsCount "3" and two OEItems. The foreach casts each member to IOEGroupTree, so
        /// any other member type throws InvalidCastException.
        /// </summary>
        public OEGroup(IOEGroupItem groupItem):this()
        {
            if (groupItem == null)
                return;
            if (!(groupItem is OEGroupTree))
                return;

            var group = (groupItem as OEGroupTree);

            Name = group.ItemName;
            CameraId = group.CameraId;
            SubElementsCount = group.GetMembersCount().ToString();

            foreach (IOEGroupTree member in groupItem.GetMembersList())
            {
                if(member is OEGroupTree && (member as OEGroupTree).GetMembersCount() > 0)
                    continue;
                
                OEItems.Add(new OEItem(member));
            }
        }

        void Initialize()
        {
            OEItems = new List<OEItem>();
        }
    }

    public class OEHeaderGroup : OEGroup
    {
        public enum OEGroupType
        {
            [Description("OutputsGroup")]
            OutputsGroup,
            [Description("EventsGroup")]
            EventsGroup
        }

        public const string OEHeaderGroupItem = "OEHeaderGroup";
        public const string GroupsNode = "OEGroup";

        [JsonProperty("OEGroup")]
        [XmlElement(ElementName = GroupsNode)]
        public List<OEGroup> OEGroups;

        public OEHeaderGroup()
        {
            Initialize();
        }

        /// <summary>
        /// Chains to the parameterless constructor, which runs OEGroup's private Initialize first
        /// and then this class's own, so both lists exist before any early return. A group whose
        /// ItemType is neither OutputsGroup nor EventsGroup returns with Name unset and _type at
        /// its default value.
        /// </summary>
        public OEHeaderGroup(IOEGroupItem groupItem):this()
        {
            if (groupItem == null)
                return;
            if (!(groupItem is OEGroupTree))
                return;

            var group = (groupItem as OEGroupTree);

            if (group.ItemType == OEItemType.OutputsGroup)
            {
                _type = OEGroupType.OutputsGroup;
            }
            else if (group.ItemType == OEItemType.EventsGroup)
            {
                _type = OEGroupType.EventsGroup;
            }
            else
            {
                return;
            }

            Name = group.ItemName;
            SubElementsCount = group.GetMembersCount().ToString();

            // Drops members that are not OEGroupTree. Output and Event members become OEItem
            // entries, and any other kind becomes a nested OEGroup, which applies its own
            // leaf-only rule.
            foreach (var member in groupItem.GetMembersList())
            {
                if(!(member is OEGroupTree))
                    continue;

                var oeGroupTree = member as OEGroupTree;
                if (oeGroupTree.ItemType == OEItemType.Output || oeGroupTree.ItemType == OEItemType.Event)
                {
                    OEItems.Add(new OEItem(oeGroupTree));
                }
                else
                {
                    OEGroups.Add(new OEGroup(oeGroupTree));
                }
            }
        }
        
        void Initialize()
        {
            OEGroups = new List<OEGroup>();
            OEItems = new List<OEItem>();
        }

        OEGroupType _type;

        public OEGroupType GetOeGroupType()
        {
            return _type;
        }
        [JsonProperty("Type")]
        [XmlAttribute(AttributeName = "Type")]
        public string Type
        {
            // Serialized through GetDescription and parsed back with EnumsHelper.EnumConverter,
            // like the type strings on Export.
            get { return _type.GetDescription(); }
            set { _type = EnumsHelper.EnumConverter<OEGroupType>(value); }
        }

        /// <summary>
        /// Hides the inherited CameraId with a property that both serializers ignore; the
        /// constructor sets neither property.
        /// </summary>
        [JsonIgnore]
        [XmlIgnore]
        public new Guid CameraId { get; set; }
    }
}
