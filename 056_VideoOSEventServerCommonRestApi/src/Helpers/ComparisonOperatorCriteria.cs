using System.Runtime.Serialization;

namespace VideoOS.EventServer.Common.RestApi.Helpers
{
    /// <summary>
    /// Provides a descriptive criteria to indicate which type of comparison operator will be used for evaluation.
    /// </summary>
    public enum ComparisonOperatorCriteria
    {
        /// <summary>
        /// Equals.
        /// </summary>
        [EnumMember(Value = "equals")]
        Equals,
        /// <summary>
        /// NotEquals.
        /// </summary>
        [EnumMember(Value = "notEquals")]
        NotEquals,
        /// <summary>
        /// LowerThan.
        /// </summary>
        [EnumMember(Value = "lt")]
        LowerThan,
        /// <summary>
        /// GreaterThan.
        /// </summary>
        [EnumMember(Value = "gt")]
        GreaterThan,
        /// <summary>
        /// Contains.
        /// </summary>
        [EnumMember(Value = "contains")]
        Contains,
        /// <summary>
        /// StartsWith.
        /// </summary>
        [EnumMember(Value = "startsWith")]
        StartsWith,
        /// <summary>
        /// OneOf.
        /// </summary>
        [EnumMember(Value = "oneOf")]
        OneOf,
        /// <summary>
        /// OtherThan.
        /// </summary>
        [EnumMember(Value = "otherThan")]
        OtherThan,
        /// <summary>
        /// ContainsOneOf.
        /// </summary>
        [EnumMember(Value = "containsOneOf")]
        ContainsOneOf,
        // The alarm session filter's (255) name of OneOf,
        OneOfs = OneOf,
        // and the event session filter's (071) names of the criteria above.
        Includes = OneOf,
        Excludes = OtherThan,
        EqualsTo = Equals
    }
}
