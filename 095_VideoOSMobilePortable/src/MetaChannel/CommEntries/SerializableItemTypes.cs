/*
 * Kinds of item that can be serialized, numbered 0 to 43 with explicit values and no gaps. Every
 * member but Unknown has a Description attribute giving its text form, and that text repeats the
 * member name in all but two cases. Because the numbers are written out, reordering members does
 * not change any value.
 */
using VideoOS.Mobile.Portable.Common;

namespace VideoOS.Mobile.Portable.MetaChannel.CommEntries
{
    public enum SerializableItemTypes
    {
        /// <summary>
        /// Unknown is the only member without a Description attribute.
        /// </summary>
        Unknown = 0,
        [Description("Server")]
        Server = 1,
        [Description("Camera")]
        Camera = 2,
        [Description("View")]
        View = 3,
        [Description("Folder")]
        Folder = 4,
        [Description("Carousel")]
        Carousel = 5,
        [Description("Event")]
        Event = 6,
        [Description("Output")]
        Output = 7,
        [Description("Alarm")]
        Alarm = 8,
        [Description("FirstEventId")]
        FirstEventId = 9,
        [Description("AccessControlEvent")]
        AccessControlEvent = 10,
        [Description("AccessControlDoor")]
        AccessControlDoor = 11,
        [Description("AccessControlDoorStates")]
        AccessControlDoorStates = 12,
        [Description("AccessControlEventType")]
        AccessControlEventType = 13,
        [Description("AccessControlSystem")]
        AccessControlSystem = 14,
        [Description("AccessControlDoorCategory")]
        AccessControlDoorCategory = 15,
        [Description("AccessControlDoorType")]
        AccessControlDoorType = 16,
        [Description("AccessControlEventCategory")]
        AccessControlEventCategory = 17,
        [Description("Export")]
        Export = 18,
        [Description("Investigation")]
        Investigation = 19,
        [Description("Endpoint")]
        Endpoint = 20,
        [Description("Notification")]
        Notification = 21,
        /// <summary>
        /// The Description text here is loc-args, not the member name, so name and text differ for
        /// this member.
        /// </summary>
        [Description("loc-args")]
        NotificationMessageArgument = 22,
        [Description("AlarmDataSetting")]
        AlarmDataSetting = 23,
        /// <summary>
        /// The Description text is Username with a lower-case n, unlike the member name UserName.
        /// </summary>
        [Description("Username")]
        UserName = 24,
        [Description("Heartbeat")]
        Heartbeat = 25,
        [Description("Device")]
        Device = 26,
        [Description("UnrecognizedDevice")]
        UnrecognizedDevice = 27,
        [Description("Configuration")]
        Configuration = 28,
        [Description("Map")]
        Map = 29,
        [Description("Hotzone")]
        Hotzone = 30,
        [Description("Text")]
        Text = 31,
        [Description("Microphone")]
        Microphone = 32,
        [Description("Speaker")]
        Speaker = 33,
        [Description("PtzPreset")]
        PtzPreset = 34,
        [Description("PtzCamera")]
        PtzCamera = 35,
        [Description("Plugin")]
        Plugin = 36,
        [Description("InterconnectedHw")]
        InterconnectedHw = 37,
        [Description("Metadata")]
        Metadata = 38,
        [Description("Input")]
        Input = 39,
        [Description("GisMapLocation")]
        GisMapLocation = 40,
        [Description("GisMapCamera")]
        GisMapCamera = 41,
        [Description("Bookmark")]
        Bookmark = 42,
        /// <summary>
        /// TileServer holds the highest value, 43; the trailing comma after it is allowed by C#.
        /// </summary>
        [Description("TileServer")]
        TileServer = 43,
    }
}
