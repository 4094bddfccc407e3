/*
 * Changes NLog's live configuration: it adds or removes one filter type on every logging rule,
 * then rebuilds existing loggers so the change applies at once. It also defines a filter that
 * drops events carrying user-identifying properties. The configurator never creates a
 * configuration, so it does nothing until NLog has one.
 */
using System;
using System.Linq;
using Microsoft.Extensions.Logging;
using NLog;
using NLog.Filters;

namespace VideoOS.IdentityServer.NLogConfiguration
{
    /// <summary>
    /// Adds filters to, and removes them from, every rule of NLog's current configuration.
    /// </summary>
    public class NLogConfigurator
    {
        public void AddFilter<TFilter>(Microsoft.Extensions.Logging.ILogger logger) where TFilter : Filter, new()
        {
            var configuration = LogManager.Configuration;
            // With no NLog configuration loaded, the method returns early and nothing is logged.
            if (configuration == null) return;

            // Rules that already hold a TFilter are skipped, so repeated calls never add a second
            // copy to a rule.
            foreach (var rule in configuration.LoggingRules.Where(r => !r.Filters.OfType<TFilter>().Any()))
            {
                rule.Filters.Add(new TFilter());
            }
            // Loggers that already exist keep their old rule setup until this call, so without it
            // the new filters would reach only loggers created later.
            LogManager.ReconfigExistingLoggers();
            logger.LogDebug("NLog filter {filter} added", typeof(TFilter).Name);
        }

        public void RemoveFilter<TFilter>(Microsoft.Extensions.Logging.ILogger logger) where TFilter : Filter
        {
            var configuration = LogManager.Configuration;
            if (configuration == null) return;

            foreach (var rule in configuration.LoggingRules)
            {
                // The matching filters are copied to a list first, because removing from
                // rule.Filters while enumerating it would throw.
                foreach (var filter in rule.Filters.OfType<TFilter>().ToList())
                {
                    rule.Filters.Remove(filter);
                }
            }
            // Without this call, existing loggers would keep applying the removed filters.
            LogManager.ReconfigExistingLoggers();
            logger.LogDebug("NLog filter {filter} removed", typeof(TFilter).Name);
        }
    }

    /// <summary>
    /// Keeps events that identify a user (a user name, subject or SID among their properties) out
    /// of the log.
    /// </summary>
    public class IgnoreUserIdentificationFilter : Filter
    {
        private static readonly string[] UserIdentificationProperties = { "userName", "subjectId", "sub", "sid" };

        protected override FilterResult Check(LogEventInfo logEvent)
        {
            // HasProperties is checked first so that an event with no properties is not made to
            // allocate any. Keys match regardless of case, so "UserName" or "SID" also count.
            // Ignore drops the event; Neutral leaves the decision to other filters and the rule.
            return logEvent.HasProperties && logEvent.Properties.Keys.OfType<string>()
                .Any(name => UserIdentificationProperties.Contains(name, StringComparer.OrdinalIgnoreCase))
                ? FilterResult.Ignore
                : FilterResult.Neutral;
        }
    }
}
