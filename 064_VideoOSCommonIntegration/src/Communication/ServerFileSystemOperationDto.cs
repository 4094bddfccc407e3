namespace VideoOS.Common.Integration.Communication
{
    using System;
    /// <summary>
    /// Transport form of ServerFileSystemOperation, with the same values.
    /// </summary>
    [Serializable]
    public enum ServerFileSystemOperationDto
    {
        QueryDrives,
        QueryDirectories,
        CreateDirectory,
    }
}
