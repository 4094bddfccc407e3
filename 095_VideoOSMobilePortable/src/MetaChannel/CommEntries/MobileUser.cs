/*
 * Defines the data objects that describe users, their connections and a view tree, each marked for
 * both Newtonsoft.Json and XmlSerializer. Enum-valued fields travel as strings produced and parsed
 * by EnumsHelper, and typed Get/Set methods sit beside those strings. ViewItem flattens one
 * view-group item into fields, SubViews builds one ViewItem per direct member of a tree, and
 * AllSubItems wraps a tree's members in a SerializableItem folder. Thumbnail keeps image bytes as
 * Base64 text.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Newtonsoft.Json;
using VideoOS.Mobile.Portable.Common;
using VideoOS.Mobile.Portable.Interfaces;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.Portable.VideoChannel.Params;

#endregion

namespace VideoOS.Mobile.Portable.MetaChannel.CommEntries
{
    public class MobileUser
    {
        #region XmlElementName constants

        /// <summary>
        /// XML names come from these constants, while each JsonProperty repeats the same text as a
        /// literal, so renaming a constant changes only the XML form.
        /// </summary>
        public const string UserIdXmlName = "Id";
        public const string UserNameXmlName = "Name";
        public const string UserStateXmlName = "State";
        public const string ConnectionsXmlName = "Connections";
        public const string SingleConnectionXmlName = "Connection";
        public const string LocalEndPointName = "LocalEndPoint";
        public const string RemoteEndPointName = "RemoteEndPoint";

        #endregion

        [JsonProperty("Id")]
        [XmlAttribute(AttributeName = UserIdXmlName)]
        public Guid UserId { get; set; }

        [JsonProperty("Name")]
        [XmlAttribute(AttributeName = UserNameXmlName)]
        public string UserName { get; set; }

        /// <summary>
        /// Backing value shared by UserState and the Get/Set methods, so a change made through one
        /// shows in the others.
        /// </summary>
        LoginState _loginState;

        public void SetUserState(LoginState state)
        {
            _loginState = state;
        }

        public LoginState GetUserState()
        {
            return _loginState;
        }

        [JsonProperty("State")]
        [XmlAttribute(AttributeName = UserStateXmlName)]
        public String UserState
        {
            // Serializers see only the string: on write the enum goes through
            // EnumsHelper.GetDescription, and on read the text goes back through EnumConverter
            // into the same field.
            get { return EnumsHelper.GetDescription(_loginState); }
            set { _loginState = EnumsHelper.EnumConverter<LoginState>(value); }
        }

        [JsonProperty("Connections")]
        [XmlArray(ElementName = ConnectionsXmlName)]
        [XmlArrayItem(ElementName = SingleConnectionXmlName)]
        public List<UserConnection> UserConnections { get; set; }

        [JsonProperty("LocalEndPoint")]
        [XmlElement(ElementName = LocalEndPointName)]
        public EndPoint LocalEndPoint { get; set; }

        [JsonProperty("RemoteEndPoint")]
        [XmlElement(ElementName = RemoteEndPointName)]
        public EndPoint RemoteEndPoint { get; set; }

        public MobileUser()
        {
            // Starts with an empty list so callers can add connections without a null check;
            // LocalEndPoint and RemoteEndPoint are left null.
            this.UserConnections = new List<UserConnection>();
        }
    }

    /// <summary>
    /// Address and port are both kept as text, and nothing in this class checks their format.
    /// </summary>
    public class EndPoint
    {
        #region XmlElementName constants

        public const string IpAddressName = "IpAddress";
        public const string PortName = "Port";

        #endregion

        [JsonProperty("IpAddress")]
        [XmlAttribute(AttributeName = IpAddressName)]
        public String IpAddress { get; set; }

        [JsonProperty("Port")]
        [XmlAttribute(AttributeName = PortName)]
        public String Port { get; set; }
    }

    /// <summary>
    /// Type, State, Stream and StreamData are strings on the wire, and each has a Set/Get pair that
    /// converts to and from its enum through EnumsHelper; there is no separate enum field.
    /// </summary>
    public class UserConnection
    {
        #region XmlElementName constants

        public const string TypeXmlName = "Type";
        public const string StateXmlName = "State";
        public const string StreamXmlName = "Stream";
        public const string StreamDataXmlName = "StreamData";
        public const string StreamIdXmlName = "StreamId";
        public const string ItemIdXmlName = "CameraId";
        public const string InputBandXmlName = "InBand";
        public const string OutputBandXmlName = "OutBand";
        public const string HardwareDecodingStatusXmlName = "HWDecodingStatus";

        #endregion

        public enum ConnectionTypes
        {
            [Description("Unknown")] Unknown = 0,
            [Description("Live")] Live = 1,
            [Description("Playback")] Playback = 2,
            [Description("Upload")] Upload = 3
        }

        public enum ConnectionState
        {
            [Description("Unknown")] Unknown = 0,
            [Description("Running")] Running = 1,
            [Description("Paused")] Paused = 2
        }

        public enum StreamType
        {
            [Description("Unknown")] Unknown = 0,
            [Description("Transcoded")] Transcoded = 1,
            [Description("fMP4")] fMP4 = 2,
            [Description("Video")] Video = 3,
            [Description("Audio")] Audio = 4
        }

        /// <summary>
        /// The typed and string forms share the Type property, so SetConnectionType overwrites
        /// whatever a deserializer put there.
        /// </summary>
        public void SetConnectionType(ConnectionTypes type)
        {
            Type = EnumsHelper.GetDescription(type);
        }

        public ConnectionTypes GetConnectionType()
        {
            return EnumsHelper.EnumConverter<ConnectionTypes>(Type);
        }

        [JsonProperty("Type")]
        [XmlAttribute(AttributeName = TypeXmlName)]
        public string Type { get; set; }

        public void SetConnectionState(ConnectionState state)
        {
            State = EnumsHelper.GetDescription(state);
        }

        public ConnectionState GetConnectionState()
        {
            return EnumsHelper.EnumConverter<ConnectionState>(State);
        }

        [JsonProperty("State")]
        [XmlAttribute(AttributeName = StateXmlName)]
        public string State { get; set; }

        public void SetStreamType(StreamType type)
        {
            Stream = EnumsHelper.GetDescription(type);
        }

        public StreamType GetStreamType()
        {
            return EnumsHelper.EnumConverter<StreamType>(Stream);
        }

        [JsonProperty("Stream")]
        [XmlAttribute(AttributeName = StreamXmlName)]
        public string Stream { get; set; }

        /// <summary>
        /// Same string-backed pattern as the others, but the enum comes from StreamParamsHelper.
        /// </summary>
        public void SetStreamDataType(StreamParamsHelper.StreamDataType dataType)
        {
            StreamData = EnumsHelper.GetDescription(dataType);
        }

        public StreamParamsHelper.StreamDataType GetStreamDataType()
        {
            return EnumsHelper.EnumConverter<StreamParamsHelper.StreamDataType>(StreamData);
        }

        [JsonProperty("StreamData")]
        [XmlAttribute(AttributeName = StreamDataXmlName)]
        public string StreamData { get; set; }

        [JsonProperty("StreamId")]
        [XmlAttribute(AttributeName = StreamIdXmlName)]
        public Guid StreamId { get; set; }

        /// <summary>
        /// Sent under CameraId in both formats even though the property is ItemId.
        /// </summary>
        [JsonProperty("CameraId")]
        [XmlAttribute(AttributeName = ItemIdXmlName)]
        public Guid ItemId { get; set; }

        /// <summary>
        /// Left null unless a caller assigns it; nothing in this class creates the bandwidth
        /// objects.
        /// </summary>
        [JsonProperty("InBand")]
        [XmlElement(ElementName = InputBandXmlName)]
        public ConnectionQuality InputBandwidth { get; set; }

        [JsonProperty("OutBand")]
        [XmlElement(ElementName = OutputBandXmlName)]
        public ConnectionQuality OutputBandwidth { get; set; }

        /// <summary>
        /// A plain string with no enum helper, unlike the other state fields.
        /// </summary>
        [JsonProperty("HWDecodingStatus")]
        [XmlAttribute(AttributeName = HardwareDecodingStatusXmlName)]
        public string HardwareDecodingStatus { get; set; }
    }

    public class ConnectionQuality
    {
        #region XmlElementName constants

        public const string FPSXmlName = "FpsTousends";
        public const string BandwidthXmlName = "BandWidthKb";

        public const string BandwidthDecimalXmlName = "BandWidthDecimalKb";

        #endregion

        [JsonProperty("FpsTousends")]
        [XmlAttribute(AttributeName = FPSXmlName)]
        public uint FPSInTausents { get; set; }

        [JsonProperty("BandWidthKb")]
        [XmlAttribute(AttributeName = BandwidthXmlName)]
        public uint BandwidthInKB { get; set; }

        [JsonProperty("BandWidthDecimalKb")]
        [XmlAttribute(AttributeName = BandwidthDecimalXmlName)]
        public Double BandwidthDecimalInKB { get; set; }

        public ConnectionQuality()
        {
        }

        /// <summary>
        /// Copies the three numbers into a new instance; other must not be null. All three are
        /// value types, so later changes to either object do not affect the other.
        /// </summary>
        public ConnectionQuality(ConnectionQuality other)
        {
            FPSInTausents = other.FPSInTausents;
            BandwidthInKB = other.BandwidthInKB;
            BandwidthDecimalInKB = other.BandwidthDecimalInKB;
        }
    }

    /// <summary>
    /// The recording-server fields travel under the short names RSId and RSName.
    /// </summary>
    public class Camera
    {
        #region XmlElementName constants

        public const string CameraIdXmlName = "CameraId";
        public const string CameraNameXmlName = "CameraName";
        public const string RsIdXmlName = "RSId";
        public const string RsNameXmlName = "RSName";

        #endregion

        [JsonProperty("CameraId")]
        [XmlAttribute(AttributeName = CameraIdXmlName)]
        public Guid CameraId { get; set; }

        [JsonProperty("CameraName")]
        [XmlAttribute(AttributeName = CameraNameXmlName)]
        public string CameraName { get; set; }

        [JsonProperty("RSId")]
        [XmlAttribute(AttributeName = RsIdXmlName)]
        public Guid RecordingServerId { get; set; }

        [JsonProperty("RSName")]
        [XmlAttribute(AttributeName = RsNameXmlName)]
        public string RecordingServerName { get; set; }
    }

    /// <summary>
    /// Keeps image bytes as Base64 text so they fit an XML text node or a JSON string; for example,
    /// bytes {1, 2, 3} become AQID.
    /// </summary>
    public class Thumbnail
    {
        public const string ThumbnailName = "Thumbnail";

        /// <summary>
        /// A public field, not a property; XmlText writes it as the element's text rather than as a
        /// child element.
        /// </summary>
        [JsonProperty("Data")]
        [XmlText]
        public string Binary;

        public void FromByteArray(byte[] data)
        {
            Binary = FromByteArrayS(data);
        }

        /// <summary>
        /// Convert.ToBase64String throws ArgumentNullException on null data, so FromByteArray fails
        /// the same way and leaves Binary unchanged.
        /// </summary>
        public static string FromByteArrayS(byte[] data)
        {
            return System.Convert.ToBase64String(data);
        }

        public byte[] ToByteArray()
        {
            return ToByteArray(Binary);
        }

        /// <summary>
        /// Throws FormatException for text that is not valid Base64 and ArgumentNullException for
        /// null, so ToByteArray on a Thumbnail whose Binary was never set fails.
        /// </summary>
        public static byte[] ToByteArray(string binaryText)
        {
            return System.Convert.FromBase64String(binaryText);
        }
    }

    public class ViewItem
    {
        /// <summary>
        /// The constructor casts the source item's ItemType by number, so these values must keep
        /// the same numbering as that enum.
        /// </summary>
        public enum ItemType
        {
            [Description("Folder")] Folder = 0,
            [Description("View")] View = 1,
            [Description("Camera")] Camera = 2,
            [Description("Carousel")] Carousel = 3,
            [Description("Map")] Map = 4,
            [Description("Microphone")] Microphone = 5,
            [Description("Speaker")] Speaker = 6,
            [Description("Metadata")] Metadata = 7
        }

        #region XmlElementName constants

        public const string TypeAttribute = "Type";
        public const string NameAttribute = "Name";
        public const string IdAttribute = "Id";
        public const string SubsCountAttribute = "SubsCount";
        public const string MapsCountAttribute = "MapsCount";
        public const string CarouselsCountAttribute = "CarouselsCount";
        public const string IsValidName = "IsValid";
        public const string CameraTimeout = "CameraTimeout";

        #endregion

        /// <summary>
        /// Set from text by the Type setter or from the source item in the constructor; a fresh
        /// ViewItem holds Folder, the 0 value.
        /// </summary>
        private ItemType _type;

        [JsonProperty("Type")]
        [XmlAttribute(AttributeName = TypeAttribute)]
        public String Type
        {
            get { return EnumsHelper.GetDescription(_type); }
            set { _type = EnumsHelper.EnumConverter<ItemType>(value); }
        }

        /// <summary>
        /// Read-only typed view of _type that both serializers ignore, so only the string Type goes
        /// on the wire.
        /// </summary>
        [JsonIgnore]
        [XmlIgnore]
        public ItemType TypeItem
        {
            get { return _type; }
        }

        [JsonProperty("Name")]
        [XmlAttribute(AttributeName = NameAttribute)]
        public String Name { get; set; }

        [JsonProperty("Id")]
        [XmlAttribute(AttributeName = IdAttribute)]
        public Guid ID { get; set; }

        /// <summary>
        /// Counts are strings, and they stay null when the constructor does not fill them.
        /// </summary>
        [JsonProperty("SubsCount")]
        [XmlAttribute(AttributeName = SubsCountAttribute)]
        public String SubElementsCount { get; set; }

        [JsonProperty("MapsCount")]
        [XmlAttribute(AttributeName = MapsCountAttribute)]
        public String MapsElementsCount { get; set; }

        [JsonProperty("CarouselsCount")]
        [XmlAttribute(AttributeName = CarouselsCountAttribute)]
        public String CarouselsElementsCount { get; set; }

        [JsonProperty("SrcWidth")]
        [XmlAttribute(AttributeName = "SrcWidth")]
        public String SrcWidth { get; set; }

        [JsonProperty("SrcHeight")]
        [XmlAttribute(AttributeName = "SrcHeight")]
        public String SrcHeight { get; set; }

        [JsonProperty("IsValid")]
        [XmlAttribute(AttributeName = IsValidName)]
        public string IsValid { get; set; }

        /// <summary>
        /// Assigned only from a nonzero camera timeout in the constructor; otherwise it stays 0.
        /// </summary>
        [JsonProperty("CameraTimeout")]
        [XmlAttribute(AttributeName = CameraTimeout)]
        public int Timeout { get; set; }

        public ViewItem() { }

        /// <summary>
        /// A null item gives an empty ViewItem whose type is Folder and whose strings are null.
        /// </summary>
        public ViewItem(VideoOS.Mobile.Portable.ViewGroupItem.IViewGroupItem item, IThumbnailManager iThumbsManager)
        {
            if (item != null)
            {
                _type = (ItemType)item.ItemType;
                Name = item.ItemName;
                ID = item.ItemId;
                // A camera id that is not Guid.Empty replaces ItemId as ID; for example, a tile
                // with ItemId A and CameraId B is sent with Id B.
                if (item.CameraId != Guid.Empty)
                {
                    ID = item.CameraId;
                }
                // This hard cast requires item to be a ViewGroupTree; any other IViewGroupItem
                // throws InvalidCastException here, outside the try below.
                if (((VideoOS.Mobile.Portable.ViewGroupItem.ViewGroupTree)item).CameraTimeout != 0)
                {
                    Timeout = ((VideoOS.Mobile.Portable.ViewGroupItem.ViewGroupTree)item).CameraTimeout;
                }

                VideoOS.Mobile.Portable.ViewGroupItem.IViewGroupTree treeItem = item as VideoOS.Mobile.Portable.ViewGroupItem.IViewGroupTree;
                // Counts are filled only for a tree with members; otherwise all three stay null,
                // not "0". With members [Map, Camera, null, Map] they become "4", "2" and "0",
                // because nulls count toward the total but never as a map or a carousel.
                if (treeItem != null && treeItem.GetMembersList().Any())
                {
                    SubElementsCount = treeItem.GetMembersList().Count.ToString();

                    MapsElementsCount = treeItem.GetMembersList().Where(i =>
                        i != null && i.ItemType == VideoOS.Mobile.Portable.ViewGroupItem.ViewItemType.Map)
                        .Count().ToString();
                    CarouselsElementsCount = treeItem.GetMembersList().Where(i =>
                        i != null && i.ItemType == VideoOS.Mobile.Portable.ViewGroupItem.ViewItemType.Carousel)
                        .Count().ToString();
                }

                // Only camera items get a source size, and the thumbnail is looked up by CameraId,
                // not by ID.
                if (_type == ItemType.Camera)
                {
                    // ignore any errors getting thumbnails
                    try
                    {
                        IThumbnail thumb = iThumbsManager[item.CameraId];
                        SrcWidth = thumb.Width.ToString();
                        SrcHeight = thumb.Height.ToString();

                    }
                    catch (Exception ex)
                    {
                        // Logs only the exception message and leaves SrcWidth and SrcHeight null;
                        // the other fields already set are kept.
                        VideoOS.Mobile.Portable.Log.Logger.Instance.Log(VideoOS.Mobile.Portable.Log.LogContent.Error, "ViewItem.ViewItem(ViewGroupTree item)", ex.Message);
                    }
                }


            }
        }
    }

    /// <summary>
    /// Lists only the direct members of a tree as flat ViewItems; deeper levels are not walked.
    /// </summary>
    public class SubViews
    {
        public const string SubItemsArray = "SubItems";
        public const string ItemsNode = "Item";

        [JsonProperty("Item")]
        [XmlElement(ElementName = ItemsNode)]
        public List<ViewItem> ViewItems;

        public SubViews()
        {
            Initialize();
        }

        /// <summary>
        /// A null root gives an empty list; otherwise each member, even a null one, becomes one
        /// ViewItem, in list order.
        /// </summary>
        public SubViews(VideoOS.Mobile.Portable.ViewGroupItem.IViewGroupTree root, IThumbnailManager iThumbsManager)
        {
            Initialize();

            if (root != null)
            {
                foreach (VideoOS.Mobile.Portable.ViewGroupItem.IViewGroupItem item in root.GetMembersList())
                {
                    ViewItems.Add(new ViewItem(item, iThumbsManager));
                }
            }
        }

        /// <summary>
        /// Both constructors call this, so ViewItems is never null after construction.
        /// </summary>
        private void Initialize()
        {
            ViewItems = new List<ViewItem>();
        }
    }

    /// <summary>
    /// Wraps a whole tree as one SerializableItem folder; SerializableViewGroupTree.GetItem
    /// converts each member.
    /// </summary>
    public class AllSubItems
    {
        public const string AllSubItemsArray = "AllSubItems";

        public SerializableItem AllItems;

        public AllSubItems()
        {
            Initialize();
        }

        public AllSubItems(VideoOS.Mobile.Portable.ViewGroupItem.ViewGroupTree root, IThumbnailManager iThumbsManager)
        {
            Initialize();

            if (root != null)
            {
                AllItems.Id = root.ItemId;
                AllItems.Name = root.ItemName;
                // The root is always marked as a folder, whatever its own item type is.
                AllItems.SetItemType(SerializableItemTypes.Folder);
                // The foreach casts each member to IViewGroupTree and the GetItem argument to
                // ViewGroupTree, so a member of any other type throws InvalidCastException.
                foreach (VideoOS.Mobile.Portable.ViewGroupItem.IViewGroupTree item in root.GetMembersList())
                {
                    AllItems.Children.Add(SerializableViewGroupTree.GetItem((VideoOS.Mobile.Portable.ViewGroupItem.ViewGroupTree)item, iThumbsManager));
                }
            }
        }

        private void Initialize()
        {
            AllItems = new SerializableItem();
        }
    }
}
