/*
 * Enums for joining and comparing search conditions, published as WCF data contracts in the
 * LPRCommand namespace so both service and clients can exchange them.
 */
using System.Runtime.Serialization;

namespace VideoOS.LPR.Common.WCF.DataContracts
{
    #region Miscellaneous
    [DataContract(Namespace = "http://videoos.net/2/LPRCommand")]
    public enum LogicalOperator
    {
        [EnumMember]
        And,
        [EnumMember]
        Or
    }

    /// <summary>
    /// Only members marked EnumMember can be serialized, so a value outside these six fails
    /// serialization.
    /// </summary>
    [DataContract(Namespace = "http://videoos.net/2/LPRCommand")]
    public enum SearchOperator
    {
        [EnumMember]
        Equals,
        [EnumMember]
        NotEquals,
        [EnumMember]
        LessThan,
        [EnumMember]
        GreaterThan,
        [EnumMember]
        Contains,
        [EnumMember]
        BeginsWith
    }

    #endregion
}
