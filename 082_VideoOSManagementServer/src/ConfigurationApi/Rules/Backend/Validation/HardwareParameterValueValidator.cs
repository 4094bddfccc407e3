/*
 * Accepts a hardware id when the hardware proxy finds it. GetItemType reports "Hardware" for a
 * found item and null otherwise, and Validate requires that result to equal the expected type.
 */
using VideoOS.Management.Server.ConfigurationApi.Rules.Proxies;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;
using System.Collections.Generic;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Validation
{
    internal class HardwareParameterValueValidator : IValueValidator
    {
        private readonly IHardwareProxy _hardwareProxy;

        public HardwareParameterValueValidator(IHardwareProxy hardwareProxy)
        {
            _hardwareProxy = hardwareProxy;
        }

        public string GetItemType(IGeminiRequestContext requestContext, string itemId, IDictionary<string, RuleParameter> parameters)
        {
            var hardware = _hardwareProxy.QueryHardwareById(requestContext, itemId);
            return hardware != null ? "Hardware" : null;
        }

        public bool Validate<T>(IGeminiRequestContext requestContext, T value, string expectedType, IDictionary<string, RuleParameter> parameters)
        {
            if (expectedType == null)
                return false;

            // The parameters are not passed on, because the lookup needs only the id. The ==
            // comparison is case-sensitive, so an expected type of "hardware" fails.
            return GetItemType(requestContext, value.ToString(), null) == expectedType;
        }
    }
}
