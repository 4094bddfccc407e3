namespace VideoOS.Common.Integration.Communication
{
    using System;
    /// <summary>
    /// Transport form of the restore evidence lock response codes, with the same values.
    /// </summary>
    [Serializable]
    public enum RestoreEvidenceLockResponseStatusDto
    {
        Success = 0,
        RestoreStickers = 1,
        Failed = 2,
    }
}
