/*
 * Checks a matrix id through the static MatrixViewData query instead of an injected proxy, so the
 * parameterless constructor has nothing to store. Validate passes whenever the matrix exists and
 * never looks at the expected type.
 */
using System.Collections.Generic;
using VideoOS.Management.Server.ConfigurationApi.Rules.Proxies;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Validation
{
    internal class MatrixParameterValueValidator : IValueValidator
    {
        public MatrixParameterValueValidator()
        {
        }

        public string GetItemType(IGeminiRequestContext requestContext, string itemId, IDictionary<string, RuleParameter> parameters)
        {
            var matrix = MatrixViewData.QueryMatrix(requestContext, itemId);
            // A missing matrix gives an empty string here, not the null that most validators
            // return.
            return matrix != null ? "Matrix" : string.Empty;
        }

        public bool Validate<T>(IGeminiRequestContext requestContext, T value, string expectedType, IDictionary<string, RuleParameter> parameters)
        {
            var matrix = MatrixViewData.QueryMatrix(requestContext, value.ToString());
            // Existence alone decides, so an unexpected expected type does not cause a rejection.
            return matrix != null;
        }
    }
}
