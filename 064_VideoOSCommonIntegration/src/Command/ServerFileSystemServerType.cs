namespace VideoOS.Common.Integration.Command
{
    using System;
    /// <summary>
    /// Selects whether the file-system request targets a recording server or the management server.
    /// </summary>
    [Serializable]
    [System.Runtime.Serialization.DataContractAttribute()]
    public enum ServerFileSystemServerType
    {
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RecordingServer,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ManagementServer,
        // Appended for the management server (059), which refuses file-system requests for the log server.
        [System.Runtime.Serialization.EnumMemberAttribute()]
        LogServer,
    }
}
