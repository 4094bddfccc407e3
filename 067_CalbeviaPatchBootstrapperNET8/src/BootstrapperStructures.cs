/*
 * Enumerations for the bootstrapper's setup mode, action outcomes, detection state, and the
 * product and brand being patched.
 */
namespace Calbevia.Patch.Bootstrapper.NET8;

public enum SetupMode
{
    None,
    Install,
    Uninstall,
    Dismiss
}
/// <summary>
/// Explicit numeric values, so each member can be compared with or returned as an integer code.
/// </summary>
public enum ActionResult
{
    Success = 0,
    SkipRemainingActions = 259,
    UserExit = 1602,
    Failure = 1603,
    NotExecuted = 1626
}
public enum DetectionState
{
    Absent,
    Present,
}

public enum ActionResultState
{
    Ok,
    Fail,
    Skip
}
public enum ProductName
{
    ManagementClient,
    RecordingServer,
    SmartClient,
    ManagementServer,
    EventServer,
    MobileServer
}

public enum BrandName
{
    Calbevia,
    Siemens,
    Lorribex,
    Torvodor,
    Draretia
}
