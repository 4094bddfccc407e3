using System.Runtime.Serialization;

namespace VideoOS.Platform.Admin
{
    /// <summary>
    /// Specifies where a node is placed in the tree.
    /// </summary>
    [DataContract]
    public enum PlacementHint
    {
        /// <summary>Default placement.</summary>
        [EnumMember(Value = "0")]
        Default,
        /// <summary>Placed under Basics.</summary>
        [EnumMember(Value = "1")]
        Basics,
        /// <summary>Placed under Servers.</summary>
        [EnumMember(Value = "2")]
        Servers,
        /// <summary>Placed under Devices.</summary>
        [EnumMember(Value = "3")]
        Devices,
        /// <summary>Placed under Client.</summary>
        [EnumMember(Value = "4")]
        Client,
        /// <summary>Placed under Rules and Events.</summary>
        [EnumMember(Value = "5")]
        RulesEvents,
        /// <summary>Placed under Security.</summary>
        [EnumMember(Value = "6")]
        Security,
        /// <summary>Placed under Dashboard.</summary>
        [EnumMember(Value = "7")]
        Dashboard,
        /// <summary>Placed under Logs.</summary>
        [EnumMember(Value = "8")]
        Logs,
        /// <summary>Hidden.</summary>
        [EnumMember(Value = "9")]
        Hidden,
        /// <summary>Placed at the root.</summary>
        [EnumMember(Value = "10")]
        Root,
        /// <summary>Placed in the tree of the parent item.</summary>
        [EnumMember(Value = "11")]
        ParentItemTree,
        /// <summary>Hidden in the left tree.</summary>
        [EnumMember(Value = "12")]
        HideInLeftTree,
        [EnumMember(Value = "13")]
        First_900,
        /// <summary>Placed at the bottom of its group.</summary>
        [EnumMember(Value = "14")]
        Bottom,
        // The admin client's own placements of its platform plug-in nodes.
        [EnumMember(Value = "15")]
        Internal,
        [EnumMember(Value = "16")]
        MaintenanceJobs,
        [EnumMember(Value = "17")]
        ServerLogs,
        [EnumMember(Value = "18")]
        Top,
        [EnumMember(Value = "19")]
        Auto,
        // The admin client reads these of its plug-ins' item nodes: the items of a Unique node are
        // listed under their parent item, a Static_Dynamic node can add them; Chart stands beside Top.
        [EnumMember(Value = "20")]
        Unique,
        [EnumMember(Value = "21")]
        Static_Dynamic,
        [EnumMember(Value = "22")]
        Chart,
        // The configuration report (080) lists plug-in item nodes of these placements in its sections:
        // the default item under Devices, and the server information, views, rules, roles, users,
        // statistics and item collections sections (this build's own values).
        [EnumMember(Value = "23")]
        DevicesDefaultItem,
        [EnumMember(Value = "24")]
        ServerInfo,
        [EnumMember(Value = "25")]
        Views,
        [EnumMember(Value = "26")]
        Rules,
        [EnumMember(Value = "27")]
        Roles,
        [EnumMember(Value = "28")]
        Users,
        [EnumMember(Value = "29")]
        Statistics,
        [EnumMember(Value = "30")]
        ItemCollections,
    }
}
