using VideoOS.EventServer.Events.Domain.RuleSystem;
using VideoOS.Platform.RuleAction;

namespace VideoOS.EventServer.AccessControl.Domain.EventRuleActions
{
    /// <summary>
    /// Builds the DRARIVEL rule action handler around a given ActionManager.
    /// </summary>
    public interface IDrarivelActionHandlerFactory
    {
        IActionHandler<ActionExecutionParams> CreateDRARIVELActionHandler(ActionManager actionManager);
    }
}
