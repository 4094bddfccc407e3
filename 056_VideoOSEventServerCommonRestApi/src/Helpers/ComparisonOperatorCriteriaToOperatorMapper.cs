/*
 * Maps nine ComparisonOperatorCriteria values to the Operator member of the same name and rejects
 * any other value with an ArgumentException.
 */
using System;
using VideoOS.EventServer.Common.Domain.Communication;

namespace VideoOS.EventServer.Common.RestApi.Helpers
{
    public class ComparisonOperatorCriteriaToOperatorMapper
    {
        /// <summary>
        /// It is static, so callers use it without an instance. A value later added to
        /// ComparisonOperatorCriteria but not listed here reaches the default branch and throws
        /// instead of mapping.
        /// </summary>
        public static Operator ConvertToOperator(ComparisonOperatorCriteria argOperator)
        {
            switch (argOperator)
            {
                case ComparisonOperatorCriteria.Contains:
                    return Operator.Contains;
                case ComparisonOperatorCriteria.Equals:
                    return Operator.Equals;
                case ComparisonOperatorCriteria.GreaterThan:
                    return Operator.GreaterThan;
                case ComparisonOperatorCriteria.LowerThan:
                    return Operator.LowerThan;
                case ComparisonOperatorCriteria.NotEquals:
                    return Operator.NotEquals;
                case ComparisonOperatorCriteria.OneOf:
                    return Operator.OneOf;
                case ComparisonOperatorCriteria.OtherThan:
                    return Operator.OtherThan;
                case ComparisonOperatorCriteria.StartsWith:
                    return Operator.StartsWith;
                case ComparisonOperatorCriteria.ContainsOneOf:
                    return Operator.ContainsOneOf;

                // This also catches undefined casts such as (ComparisonOperatorCriteria)99, and
                // the message then shows the raw number.
                default:
                    throw new ArgumentException($"Invalid argument {argOperator}");
            }
        }
    }
}
