/*
 * Accepts a value when the recorder plugin proxy finds a plugin with that id, ignoring the
 * expected type and the parameters. There is no item type to report, so GetItemType returns null.
 */
using System.Collections.Generic;
using VideoOS.Management.Server.ConfigurationApi.Rules.Proxies;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Validation
{
    internal class RecorderPluginValueValidator : IValueValidator
    {
        private readonly IRecorderPluginProxy _recorderPluginProxy;

        public RecorderPluginValueValidator(IRecorderPluginProxy recorderPluginProxy)
        {
            _recorderPluginProxy = recorderPluginProxy;
        }

        public bool Validate<T>(IGeminiRequestContext requestContext, T value, string expectedType = null, IDictionary<string, Domain.RuleParameter> parameters = null)
        {
            // Existence is the whole check: any plugin found passes.
            var plugin = _recorderPluginProxy.QueryPluginById(requestContext, value.ToString());
            return plugin != null;
        }

        public string GetItemType(IGeminiRequestContext requestContext, string itemId, IDictionary<string, Domain.RuleParameter> parameters = null)
        {
            return null;
        }
    }
}
