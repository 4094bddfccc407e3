namespace Calbevia.Patch.DbHotfixes.NET8.DbConnectionSlim;

/// <summary>
/// The servers whose connection strings the connection registry holds; the hotfix applier takes
/// the product name as one of these names.
/// </summary>
public enum SqlConnectionServerType
{
    ManagementServer,
    EventServer,
    ReportServer,
    ServerService,
    IDP,
    IncidentManager,
    LogServer
}
