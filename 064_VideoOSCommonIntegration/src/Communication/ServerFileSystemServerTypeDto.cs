namespace VideoOS.Common.Integration.Communication
{
    using System;
    /// <summary>
    /// Transport form of ServerFileSystemServerType, with the same values.
    /// </summary>
    [Serializable]
    public enum ServerFileSystemServerTypeDto
    {
        RecordingServer,
        ManagementServer,
    }
}
