using System.Runtime.Serialization;

namespace VideoOS.EventServer.Common.RestApi.Dto
{
    /// <summary>
    /// Provides a descriptive criteria to indicate order of sorting.
    /// </summary>
    public enum OrderOperatorCriteria
    {
        /// <summary>
        /// Asc.
        /// </summary>
        [EnumMember(Value = "asc")]
        Asc,
        /// <summary>
        /// Desc.
        /// </summary>
        [EnumMember(Value = "desc")]
        Desc
    }
}
