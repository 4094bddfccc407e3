using IThumbnail = VideoOS.Mobile.Portable.Interfaces.IThumbnail;
using static VideoOS.Mobile.Portable.Utilities.EnumsHelper;
using IThumbnailManager = VideoOS.Mobile.Portable.Interfaces.IThumbnailManager;
using IViewGroupTree = VideoOS.Mobile.Portable.ViewGroupItem.IViewGroupTree;
using System;
using System.Xml;
using System.Xml.Serialization;
using VideoOS.Mobile.Enums;
using VideoOS.Mobile.Portable.ViewGroupItem;
using VideoOS.Mobile.VideoSource;
using VideoOS.Mobile.Log;

namespace VideoOS.Mobile.MetaChannel.CommEnties
{
    /// <summary>
    /// This is one SubView. It could be a Folder, a View, or a Camera
    /// </summary>
    public class ViewItem
    {
        public enum ItemType
        {
            [System.ComponentModel.Description("Folder")]
			Folder,
            [System.ComponentModel.Description("View")]
            View,
            [System.ComponentModel.Description("Camera")]
			Camera
        }

        /// <summary>
        /// Defaults to Folder, the first enum value, so an item built from a null tree entry
        /// reports Folder.
        /// </summary>
        ItemType _type;

        public const string TypeAttribute = "Type";
        public const string NameAttribute = "Name";
        public const string IdAttribute = "Id";
        public const string SubsCountAttribute = "SubsCount";

        /// <summary>
        /// The type
        /// </summary>
        [XmlAttribute(AttributeName = TypeAttribute)]
        public string Type
        {
            get { return _type.GetDescription(); }
            set { _type = value.EnumConverter<ItemType>(); }
        }

        /// <summary>
        /// Get type enum
        /// </summary>
        [XmlIgnore]
        public ItemType TypeItem
        {
            get { return _type; }
        }

        /// <summary>
        /// The Name
        /// </summary>
        [XmlAttribute(AttributeName = NameAttribute)]
		public string Name {get;set;}

        /// <summary>
        /// The ID
        /// </summary>
        [XmlAttribute(AttributeName = IdAttribute)]
		public Guid ID {get;set;}

        /// <summary>
        /// If non-zero, this item (folder or view) contains other items. Default is zero.
        /// </summary>
        [XmlAttribute(AttributeName = SubsCountAttribute)]
        public string SubElementsCount { get; set; }

        /// <summary>
        /// If Type = Camera, this is width of source.
        /// </summary>
        [XmlAttribute(AttributeName = "SrcWidth")]
        public string SrcWidth { get; set; }

        /// <summary>
        /// If Type = Camera, this is height of source (width is different). 
        /// </summary>
        [XmlAttribute(AttributeName = "SrcHeight")]
        public string SrcHeight { get; set; }

        public const string IsValidName = "IsValid";

        /// <summary>
        /// True if the camera is a valid camera, default is valid 
        /// </summary>
        [XmlAttribute(AttributeName = IsValidName)]
        public string IsValid { get; set; }

        public ViewItem()
        {
        }

        /// <summary>
        /// A null item yields an empty Folder entry with no name and an empty ID.
        /// </summary>
        public ViewItem(IViewGroupTree item, IThumbnailManager iThumbsManager)
        {
            if (item != null)
            {
                // The cast is numeric, so item.ItemType must number its values like Folder, View,
                // Camera as 0, 1, 2.
                _type = (ItemType)item.ItemType;
                Name = item.ItemName;
                ID = item.ItemId;

                // When a camera id is set it replaces the tree item's id, so ID then holds the
                // camera's id.
                if (item.CameraId != Guid.Empty)
                {
				    ID = item.CameraId;
                }

                IViewGroupTree viewGroupItem = item;
                // Left null for items without members, so the SubsCount attribute is omitted
                // rather than written as "0".
                if (viewGroupItem != null && viewGroupItem.GetMembersList().Count > 0)
                    SubElementsCount = viewGroupItem.GetMembersList().Count.ToString();

                IThumbnail thumb;
                // A failed thumbnail lookup, including a null iThumbsManager, is only logged; the
                // item is still built with SrcWidth and SrcHeight null.
                if (_type == ItemType.Camera)
                {
                    try
                    {
						thumb = iThumbsManager[item.CameraId];
				        SrcWidth = thumb.Width.ToString();
				        SrcHeight = thumb.Height.ToString();
                    }
                    catch (Exception e)
                    {
                        Log.Log.Error("ViewItem.ViewItem(ViewGroupTree item)", e.Message);
                    }
                }
            }
        }
    }
}
