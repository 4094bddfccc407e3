/*
 * Declares the wire enumerations, each serialized under the contract name and namespace in its
 * attribute. Every member carries EnumMember with no value, so a member travels by its name.
 */
namespace VideoOS.Common.Proxy.Server.WCF.Net
{
    // The enumerations of the server command service's data contracts that the proxy's data classes
    // here carry; their explicit SDK interface members map them to the VideoOS.Platform.SDK.Interface
    // enumerations of the same names.

    [System.Runtime.Serialization.DataContractAttribute(Name = "ViewGroupType", Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    internal enum ViewGroupType : int
    {
        /// <summary>
        /// ViewGroupType has a single member, so any other name arriving on the wire fails to
        /// deserialize.
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Normal = 0,
    }

    [System.Runtime.Serialization.DataContractAttribute(Name = "RetentionOptionType", Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    internal enum RetentionOptionType : int
    {
        /// <summary>
        /// The wire carries member names, so renaming a member breaks the contract even if its
        /// number stays; the explicit numbers matter only for in-process casts.
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Unused = 0,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Days = 1,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Weeks = 2,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Months = 3,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Years = 4,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        UserDefined = 5,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Indefinite = 6,
    }

    [System.Runtime.Serialization.DataContractAttribute(Name = "EventSource", Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    internal enum EventSource : int
    {
        /// <summary>
        /// Undefined is 0, the value a field of this type holds before anything is assigned.
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Undefined = 0,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Device = 1,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        External = 2,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Hardware = 3,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Recorder = 4,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Server = 5,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        System = 6,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Timer = 7,
    }
}
