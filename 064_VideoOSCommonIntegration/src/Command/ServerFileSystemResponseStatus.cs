/*
 * Result of a server file-system request; numbering starts at 1, so a default 0 matches neither
 * Success nor Error.
 */
namespace VideoOS.Common.Integration.Command
{
    using System;
    [Serializable]
    [System.Runtime.Serialization.DataContractAttribute()]
    public enum ServerFileSystemResponseStatus
    {
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Success = 1,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Error = 2,
    }
}
