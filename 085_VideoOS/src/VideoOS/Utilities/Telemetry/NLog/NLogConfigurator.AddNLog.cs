namespace VideoOS.Utilities.Telemetry.NLog;

using global::NLog.Extensions.Logging;
using global::NLog.Layouts;
using global::NLog.Targets;
using Microsoft.Extensions.Logging;

public partial class NLogConfigurator
{
    /// <summary>
    /// Adds NLog with the exporter's targets and rules to the builder. A target whose configuration
    /// gives no layout writes with DefaultLayout instead of NLog's own default.
    /// </summary>
    private static void AddNLog(ILoggingBuilder builder, NLogLoggingConfiguration nlogConfiguration, ILogger debugLogger)
    {
        string nlogDefaultLayout = new MemoryTarget().Layout.ToString();
        foreach (Target target in nlogConfiguration.AllTargets)
        {
            if (target is TargetWithLayout targetWithLayout && targetWithLayout.Layout?.ToString() == nlogDefaultLayout)
            {
                targetWithLayout.Layout = Layout.FromString(DefaultLayout);
            }
        }

        debugLogger.LogInformation("NLog configured with {TargetCount} targets and {RuleCount} rules", nlogConfiguration.AllTargets.Count, nlogConfiguration.LoggingRules.Count);

        _ = builder.AddNLog(nlogConfiguration);
    }
}
