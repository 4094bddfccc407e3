/*
 * Status of a database response; values start at 1, so 0 names no member.
 */
namespace VideoOS.Common.Integration.Communication
{
    using System;
    [Serializable]
    public enum DatabaseResponseStatusDto
    {
        Success = 1,
        Error = 2,
        Warning = 3,
    }
}
