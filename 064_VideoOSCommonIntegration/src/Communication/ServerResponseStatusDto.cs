namespace VideoOS.Common.Integration.Communication
{
    using System;
    /// <summary>
    /// Result of a request that the server answers for a recorder; values start at 1, so 0 means no status was set.
    /// </summary>
    [Serializable]
    public enum ServerResponseStatusDto
    {
        Success = 1,
        NotFound,
        RetryLater,
        NoAction,
        UnknownRequest,
    }
}
