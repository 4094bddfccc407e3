namespace VideoOS.Common.Integration.Communication
{
    using System;
    /// <summary>
    /// Transport form of ServerFileSystemResponseStatus, with the same values.
    /// </summary>
    [Serializable]
    public enum ServerFileSystemResponseStatusDto
    {
        Success = 1,
        Error = 2,
    }
}
