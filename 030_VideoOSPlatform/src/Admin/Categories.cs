namespace VideoOS.Platform.Admin
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The categories into which the configuration of a system is divided into.
    /// </summary>
    /// \ingroup plaDataType
    [DataContract]
    public enum Category
    {
        /// <summary>Contains general information about a server, as well as network settings.</summary>
        [EnumMember(Value = "0")]
        Server,
        /// <summary>Contains the configuration of hardware devices such as cameras and audio devices used for input to the system.</summary>
        [EnumMember(Value = "1")]
        VideoIn,
        /// <summary>Contains the configuration of hardware devices such as monitors used for output from the system.</summary>
        [EnumMember(Value = "2")]
        VideoOut,
        /// <summary>Contains the configuration of hardware devices such as microphones or metal detectors used for input to the system.</summary>
        [EnumMember(Value = "3")]
        AudioIn,
        /// <summary>Contains the configuration of hardware devices such as speakers or alarm sirens used for output from the system.</summary>
        [EnumMember(Value = "4")]
        AudioOut,
        /// <summary>Contains the configuration of digital or mechanical switches used to trigger actions within the system.</summary>
        [EnumMember(Value = "5")]
        TriggerIn,
        /// <summary>Contains the configuration of relays or similar devices that can be switched on and off by actions within the system.</summary>
        [EnumMember(Value = "6")]
        TriggerOut,
        /// <summary>No longer used.</summary>
        [EnumMember(Value = "7")]
        Text,
        /// <summary>Used when the specific category is unknown.</summary>
        [EnumMember(Value = "8")]
        Unknown,
        /// <summary>Contains the configuration of smart map layouts</summary>
        [EnumMember(Value = "9")]
        Layout,
        /// <summary>Contains master items of devices that are not cameras or I/O, such as access control systems and their units.</summary>
        [EnumMember(Value = "10")]
        DeviceMasterItems,
        [EnumMember(Value = "11")]
        Group,
        /// <summary>Contains the definitions of events that alarms and rules can be triggered by.</summary>
        [EnumMember(Value = "12")]
        AlarmDefinition,
        /// <summary>Contains hardware that is not a camera or I/O, such as recognition servers and their lists.</summary>
        [EnumMember(Value = "13")]
        Hardware,
        /// <summary>Contains the access control systems.</summary>
        [EnumMember(Value = "14")]
        AccessControl,
        /// <summary>Contains the actions that rules can perform.</summary>
        [EnumMember(Value = "15")]
        Action,
        /// <summary>Contains servers other than the recording servers, such as mobile servers.</summary>
        [EnumMember(Value = "16")]
        AdministratorOtherGroup,
    }
}

namespace VideoOS.Platform
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Specifies the placement of a folder or item in the tree in the Management Client.
    /// </summary>
    /// \ingroup plaDataType 
    [DataContract]
    public enum AdminPlacementHint
    {
        /// <summary>Explicitly hides a folder or item in the tree.</summary>
        [EnumMember(Value = "0")]
        Hidden,
        /// <summary>Places a folder or item in the same hierarchical structure as the hierarchical structure of the column where the folder is visible. </summary>
        [EnumMember(Value = "1")]
        Default,
        /// <summary>Places a folder or item on the first level under Advanced configuration.</summary>
        [EnumMember(Value = "2")]
        Root,
        [EnumMember(Value = "3")]
        Licenses,
        /// <summary>Placed under the server configuration.</summary>
        [EnumMember(Value = "4")]
        ServerConfiguration,
        [EnumMember(Value = "5")]
        TopLevel,
        /// <summary>Places a folder first among its siblings.</summary>
        [EnumMember(Value = "6")]
        FirstShow,
    }

    /// <summary>
    /// Indicates whether new folders of a folder type can be created, and by whom.
    /// </summary>
    /// \ingroup plaDataType
    [DataContract]
    public enum FolderType
    {
        /// <summary>No new folders of that type can be created.</summary>
        [EnumMember(Value = "0")]
        No,
        /// <summary>New folders of that type are automatically created by the system.</summary>
        [EnumMember(Value = "1")]
        SystemDefined,
        /// <summary>User can create new folders of that type.</summary>
        [EnumMember(Value = "2")]
        UserDefined,
        [EnumMember(Value = "3")]
        SubFolder,
    }
}
