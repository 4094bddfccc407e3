/*
 * Declares one method that returns an ActionManager for rule actions.
 */
using VideoOS.Platform.RuleAction;

namespace VideoOS.EventServer.AccessControl.Domain.EventRuleActions
{
    public interface IActionManagerProvider
    {
        ActionManager GetActionManager();
    }
}
