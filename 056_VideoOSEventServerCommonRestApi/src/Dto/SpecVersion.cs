using System.Runtime.Serialization;

namespace VideoOS.EventServer.Common.RestApi.Dto
{
    /// <summary>
    /// Represent the supported versions.
    /// </summary>
    public enum SpecVersion
    {
        /// <summary>
        /// Version 1.0
        /// </summary>
        [EnumMember(Value = "1.0")]
        One
    }
}
