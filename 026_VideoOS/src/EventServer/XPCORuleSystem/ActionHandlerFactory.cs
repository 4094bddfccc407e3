namespace VideoOS.EventServer.XPCORuleSystem
{
    using VideoOS.Event.Server.Utils;
    using VideoOS.EventServer.AccessControl.Domain.EventRuleActions;
    using VideoOS.EventServer.Events.Domain.RuleSystem;
    using VideoOS.EventServer.DRARIVEL.XpcoRuleItemProviders;
    using VideoOS.Platform.RuleAction;

    /// <summary>
    /// Creates a new DRARIVEL action handler, with its own type converter, on every call.
    /// </summary>
    public class ActionHandlerFactory : IDrarivelActionHandlerFactory
    {
        public IActionHandler<ActionExecutionParams> CreateDRARIVELActionHandler(ActionManager actionManager)
        {
            return new DrarivelActionHandler(actionManager, new TypeConverterWrapper());
        }
    }
}
