/*
 * Identified plugin that supplies action definitions and action handlers. It has Start and Close,
 * and inherits configuration change notification.
 */
using System;
using System.Collections.Generic;
using VideoOS.EventServer.Events.Domain.RuleSystem;

namespace VideoOS.EventServer.Events.Domain.RuleItems
{
    public interface IActionProvider : IConfiguration
    {
        Guid Id { get; }
        string Name { get; }

        void Start();
        void Close();

        IEnumerable<ActionDefinitionData> GetActionDefinitions();

        IEnumerable<IActionHandler<ActionExecutionParams>> GetActionHandlers();
    }
}
