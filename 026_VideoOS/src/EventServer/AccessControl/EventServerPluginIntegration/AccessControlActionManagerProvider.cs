using VideoOS.EventServer.AccessControl.Domain.EventRuleActions;
using VideoOS.Platform.RuleAction;

namespace VideoOS.EventServer.AccessControl.EventServerPluginIntegration
{
    /// <summary>
    /// The action manager of the access control plugin definition (none unless the plugin runs on
    /// a corporate server).
    /// </summary>
    internal class AccessControlActionManagerProvider : IActionManagerProvider
    {
        public ActionManager GetActionManager()
        {
            return AccessControlPluginDefinition.Instance.ActionManager;
        }
    }
}
