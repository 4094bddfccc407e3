using System.Runtime.Serialization;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// The explicit contract name and namespace fix the serialized shape, so renaming the enum or
    /// its members changes what clients receive. Values run 0 to 5 and are explicit, so inserting a
    /// member shifts none of the others.
    /// </summary>
    [DataContract(Name = "ExceptionStatusInfo", Namespace = "http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    public enum ExceptionStatus
    {

        /// <summary>
        /// Indicates that inactive / not running
        /// </summary>
        [EnumMember]
        Inactive = 0,

        /// <summary>
        /// Indicates that it's running
        /// </summary>
        [EnumMember]
        InProgress = 1,

        /// <summary>
        /// Indicates that it has succeed
        /// </summary>
        [EnumMember]
        Succeeded = 2,

        /// <summary>
        /// Indicates that resulted in failure
        /// </summary>
        [EnumMember]
        Failed = 3,

        /// <summary>
        /// Indicates that a running processing is being shutdown.
        /// </summary>
        /// <remarks>
        /// Should also be used in case working thread are stopped or shutdown event is received
        /// so it can be shown to live list that stopping on process
        /// is on going.
        /// </remarks>
        [EnumMember]
        Stopping = 4,

        /// <summary>
        /// Indicates that system is stopped.
        /// </summary>
        [EnumMember]
        Stopped = 5
    }
}
