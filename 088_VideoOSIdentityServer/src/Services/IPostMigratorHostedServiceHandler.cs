using System;

namespace VideoOS.IdentityServer.Services;

/// <summary>
/// Run post migration code after all migrations are completed
/// </summary>
public interface IPostMigratorHostedServiceHandler
{
    /// <summary>
    /// Gets the service provider so implementations can resolve services when the step runs.
    /// </summary>
    public void Run(IServiceProvider serviceProvider);
}
