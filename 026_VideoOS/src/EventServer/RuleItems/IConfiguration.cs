/*
 * Exposes one ConfigurationChange event, shared by the providers that inherit it.
 */
using System;

namespace VideoOS.EventServer.RuleItems
{
    internal interface IConfiguration
    {
        event EventHandler ConfigurationChange;
    }
}
