/*
 * Declares a rule-system provider of actions, identified by Guid and name, that is started and
 * closed and supplies action definitions plus handlers taking ActionExecutionParams; it also
 * inherits the ConfigurationChange event.
 */
using System.Collections.Generic;
using VideoOS.EventServer.WebService.Action;
using VideoOS.EventServer.XPCORuleSystem;
using VideoOS.EventServer.Events.Domain.RuleSystem;
using ActionExecutionParams = VideoOS.EventServer.Events.Domain.RuleSystem.ActionExecutionParams;

namespace VideoOS.EventServer.RuleItems
{
    internal interface IActionProvider : IConfiguration
    {
        System.Guid Id { get; }
        string Name { get; }

        void Start();
        void Close();

        IEnumerable<ActionDefinitionData> GetActionDefinitions();
        IEnumerable<IActionHandler<ActionExecutionParams>> GetActionHandlers();
    }
}
