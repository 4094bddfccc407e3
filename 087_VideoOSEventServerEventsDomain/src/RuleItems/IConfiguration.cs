/*
 * Raises ConfigurationChange when an implementer's configuration changes.
 */
using System;

namespace VideoOS.EventServer.Events.Domain.RuleItems
{
    public interface IConfiguration
    {
        event EventHandler ConfigurationChange;
    }
}
