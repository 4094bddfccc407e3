/*
 * File-system operations a server can be asked to perform: list drives, list directories, or
 * create a directory, serialized by member name as a data contract.
 */
namespace VideoOS.Common.Integration.Command
{
    using System;
    [Serializable]
    [System.Runtime.Serialization.DataContractAttribute()]
    public enum ServerFileSystemOperation
    {
        [System.Runtime.Serialization.EnumMemberAttribute()]
        QueryDrives,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        QueryDirectories,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        CreateDirectory,
    }
}
