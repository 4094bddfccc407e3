/*
 * Yes/no check of a model together with its rule parameters; the contravariant T lets a validator
 * for a base type serve a derived one.
 */
using System.Collections.Generic;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Validation
{
    interface ISpecialValidator<in T>
    {
        bool Validate(T model, IDictionary<string, RuleParameter> parameters);
    }
}
