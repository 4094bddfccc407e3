/*
 * Start-rule actions step that treats the rule as complete only when an actions value is stored
 * and every selected action type, resolved to its definition, passes AreActionsComplete.
 */
using System.Linq;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Definitions;
using VideoOS.Management.Server.ConfigurationApi.Rules.Proxies;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Methods
{
    internal class StartActionsStep : ActionsStepBase
    {
        public StartActionsStep(
        IMIPActionProxy drarivelActionProxy,
        IMIPKindProxy drarivelKindProxy,
        IRecorderPluginProxy recorderPluginProxy,
        ISiteProxy siteProxy,
        IGeminiApplicationCoreProxy geminiApplicationCoreProxy)
        : base(true, drarivelActionProxy, drarivelKindProxy, recorderPluginProxy, siteProxy, geminiApplicationCoreProxy)
        {
        }

        public override bool IsComplete(IGeminiRequestContext requestContext, ConfigurationItem item)
        {
            if (item.TryGetPropertyValue(ActionsPropertyKey, out string actionTypes))
            {
                // The action type string is split into the selected types, and each is resolved to
                // its definition for this request; Select is lazy, so the lookups happen while
                // AreActionsComplete enumerates them.
                var actionTypeList = GetSelectedActionTypes(actionTypes).Select(at => _definitionsProvider.Get(requestContext, at));

                return AreActionsComplete(item, actionTypeList);
            }

            // No stored actions value means no action chosen, so the step stays incomplete.
            return false;
        }
    }
}
