/*
 * Yields Property entries for a model; the contravariant TModel lets a builder for a base model
 * serve derived models.
 */
using System.Collections.Generic;
using VideoOS.ConfigurationAPI;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Builders
{
    interface IConfigurationPropertiesBuilder<in TModel>
    {
        IEnumerable<Property> Build(IGeminiRequestContext requestContext, TModel rule);
    }
}
