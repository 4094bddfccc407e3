/*
 * Checks the parameters supplied for a rule against their definitions, both given as string-keyed
 * dictionaries, and returns the problems found as an array of ValidationError.
 */
using System.Collections.Generic;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Definitions;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Validation
{
    interface IParametersValidator
    {
        ValidationError[] Validate(IGeminiRequestContext requestContext, IDictionary<string, RuleParameter> parameters,
            IDictionary<string, RuleParameterDefinition> validationModels);
    }
}
