/*
 * Removes a rule in two calls through Invoke. The first call, with any item that is not an
 * InvokeInfo, returns an InvokeInfo form holding a rule path selection under the key
 * RemoveRulePath. The second call passes that filled-in form back, and InvokeMethod reads the
 * path, looks the rule up through the rule proxy and deletes it.
 */
using System.Linq;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Server.ConfigurationApi.Rules.Proxies;
using VideoOS.Management.Server.ConfigurationApi.MethodHandling;
using VideoOS.Management.Server.Properties;
using VideoOS.Utilities.Validation;

// ReSharper disable once CheckNamespace
namespace VideoOS.Management.Server.ConfigurationApi.Rules.Methods
{
    // Removes the rule
    internal class RemoveRule : IMethod
    {
        private readonly IRuleProxy _ruleProxy;

        public string Id => "RemoveRule";

        public RemoveRule(IRuleProxy ruleProxy)
        {
            ruleProxy.NullCheck(nameof(ruleProxy));
            _ruleProxy = ruleProxy;
        }

        // Invoke (if method is invoked) or create invoke info
        public ConfigurationItem Invoke(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            // The item type picks the phase: an InvokeInfo item is taken as the filled-in form and
            // runs the removal, and every other item gets the empty form.
            return item.ItemType != "InvokeInfo" ? CreateInvokeInfo(item, Id) : InvokeMethod(requestContext, item);
        }

        // Invokes the "Remove rule" method
        private ConfigurationItem InvokeMethod(IGeminiRequestContext requestContext, ConfigurationItem item)
        {
            // Reads the chosen path by key from the form's properties; the value is null when no
            // RemoveRulePath property is present.
            var removeRulePath = item.Properties.FirstOrDefault(x => x.Key == "RemoveRulePath")?.Value;

            var path = ConfigurationItemPath.CreatePath(removeRulePath);
            // Only the Id part of the path is used for the lookup, and a null result becomes a
            // path-not-found fault naming the given path.
            var rule = _ruleProxy.QueryRuleById(requestContext, path.Id);
            if (rule == null)
                throw new ConfigurationFaultException.PathNotFoundException(removeRulePath);

            _ruleProxy.DeleteRule(requestContext, rule.Id);

            return MethodTypesHelper.CreateInvokeResultWithoutItemPropertiesAndChildren(item);
        }

        // Creates the Invoke Info to be used when invoking the method later
        private static ConfigurationItem CreateInvokeInfo(ConfigurationItem item, string methodId)
        {
            // The form keeps the caller's Path and ParentPath and lists this method's id, so it
            // can be sent back to be invoked.
            var invokeInfo = new ConfigurationItem
            {
                ItemType = "InvokeInfo",
                ItemCategory = ItemCategories.Item,
                DisplayName = ConfigurationApiResources.MethodRemoveRule,
                ParentPath = item.ParentPath,
                Path = item.Path,
                MethodIds = new[] { methodId },
                Properties = new[]
                {
                    GeneralPropertyDefinitions.GetPathSelectionProperty(
                        "Rule",
                        "RemoveRulePath",
                        ConfigurationApiResources.PropertySelectRuleToRemove)
                }
            };

            return invokeInfo;
        }
    }
}
