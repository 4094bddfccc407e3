/*
 * Describes one entry of a view tree, such as a folder, a view or a camera, for XML serialization.
 * The type is kept as an ItemType enum but read and written as its Description text through
 * GetDescription and EnumsHelper.EnumConverter. The other attributes are plain strings, plus a
 * Guid id. TypeItem gives code the enum value without serializing it a second time.
 */
using System;
using System.Xml.Serialization;
using VideoOS.Platform.Mobile.Common;
using VideoOS.Platform.Mobile.Utilities;

namespace VideoOS.Platform.SDK.Mobile.MetaChannel
{
    public class ViewItem
    {
        #region Public Constants
            public const string TypeAttribute = "Type";
            public const string NameAttribute = "Name";
            public const string IdAttribute = "Id";
            public const string SubsCountAttribute = "SubsCount";
            public const string IsValidName = "IsValid";
        #endregion

        /// <summary>
        /// The Description texts are what appear in the Type attribute. Camera takes the implicit
        /// value 2.
        /// </summary>
        public enum ItemType
        {
            [Description("Folder")]
            Folder = 0,
            [Description("View")]
            View = 1,
            [Description("Camera")]
            Camera
        }

        private ItemType _type;

        /// <summary>
        /// Type of the item.
        /// </summary>
        [XmlAttribute(AttributeName = TypeAttribute)]
        public string Type
        {
            // Serialized as the Description text, for example "Camera", not the number.
            get { return _type.GetDescription(); }
            // Converts the attribute text back to the enum. What happens with unknown text depends
            // on EnumsHelper.EnumConverter.
            set { _type = EnumsHelper.EnumConverter<ItemType>(value); }
        }

        /// <summary>
        /// XmlIgnore keeps the enum view out of the XML, so only the Type string is written.
        /// </summary>
        [XmlIgnore]
        public ItemType TypeItem
        {
            get { return _type; }
        }

        /// <summary>
        /// Name of the item.
        /// </summary>
        [XmlAttribute(AttributeName = NameAttribute)]
        public string Name { get; set; }

        /// <summary>
        /// ID (GUID) that identifies this view item on the server.
        /// </summary>
        [XmlAttribute(AttributeName = IdAttribute)]
        public Guid ID { get; set; }

        /// <summary>
        /// Only folders can have sub-elements (Folders, Views, Cameras)
        /// </summary>
        [XmlAttribute(AttributeName = SubsCountAttribute)]
        public string SubElementsCount { get; set; }

        /// <summary>
        /// Camera image width.
        /// </summary>
        [XmlAttribute(AttributeName = "SrcWidth")]
        public string SrcWidth { get; set; }

        /// <summary>
        /// Camera image height.
        /// </summary>
        [XmlAttribute(AttributeName = "SrcHeight")]
        public string SrcHeight { get; set; }

        /// <summary>
        /// Kept as the raw attribute text, not parsed to bool.
        /// </summary>
        [XmlAttribute(AttributeName = IsValidName)]
        public string IsValid { get; set; }
    }
}
