using System.Runtime.Serialization;

#pragma warning disable 1591
namespace VideoOS.Management.Common
{
    #region Enumerations

    /// <summary>
    /// Flag-like values (1, 2, 4) but without [Flags], so only the single members are declared.
    /// </summary>
    [DataContract]
    public enum LogEntryType
    {
        /// <summary>
        /// Information message from system.
        /// </summary>
        [EnumMember]
        Information = 1,
        /// <summary>
        /// Warning message from system.
        /// </summary>
        [EnumMember]
        Warning = 2,
        /// <summary>
        /// Error message from system.
        /// </summary>
        [EnumMember]
        Error = 4
    }

    #endregion
}
#pragma warning restore
