/*
 * Decides whether the stop-rule actions page is done, using the shared action checks of
 * ActionsStepBase, built here with false as its first argument. Completion depends on StopRuleType
 * and on the actions list stored under ActionsPropertyKey.
 */
using System.Linq;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Definitions;
using VideoOS.Management.Server.ConfigurationApi.Rules.Proxies;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Methods
{
    internal class StopActionsStep : ActionsStepBase
    {
        private const string StopRuleTypeKey = "StopRuleType";
        
        public StopActionsStep(
            IMIPActionProxy drarivelActionProxy,
            IMIPKindProxy drarivelKindProxy,
            IRecorderPluginProxy recorderPluginProxy,
            ISiteProxy siteProxy,
            IGeminiApplicationCoreProxy geminiApplicationCoreProxy)
            : base(
                false, // stopStepTrigger
                drarivelActionProxy, 
                drarivelKindProxy, 
                recorderPluginProxy,
                siteProxy, 
                geminiApplicationCoreProxy)
        { }

        /// <summary>
        /// Without StopRuleType the step is incomplete, and TimeInterval stop rules need no
        /// actions. Otherwise the ';'-separated actions string must exist, and each named type is
        /// resolved to a definition for AreActionsComplete.
        /// </summary>
        public override bool IsComplete(IGeminiRequestContext requestContext, ConfigurationItem item)
        {
            if (!item.TryGetPropertyValue(StopRuleTypeKey, out TriggerType ruleTypeValue))
            {
                return false;
            }

            if (ruleTypeValue == TriggerType.TimeInterval)
            {
                // Actions are not visible for time interval stop actions
                return true;
            }

            // Check that actions are selected
            if (!item.TryGetPropertyValue(ActionsPropertyKey, out string actions))
            {
                return false;
            }

            // The Select is deferred, so _definitionsProvider.Get runs for each type only as
            // AreActionsComplete enumerates it; "A;B" gives two lookups per full pass.
            var definitions = GetSelectedActionTypes(actions).Select(sat =>
                _definitionsProvider.Get(requestContext, sat));

            return AreActionsComplete(item, definitions);
        }
    }
}
