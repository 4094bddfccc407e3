/*
 * Automation id strings for the firmware update wizard's view controls, each equal to its field
 * name; here they take precedence over the parent Wizards namespace's WizardAutomationIds.
 */
namespace VideoOS.Administration.WpfControls.Wizards.FirmwareUpdate.View;

/// <summary>
/// String names used for control automation ids.
/// </summary>
public static class WizardAutomationIds
{
    public const string HardwareListView = "HardwareListView";
    public const string CredentialsHardwareListView = "CredentialsHardwareListView";
    public const string HardwareTreeView = "HardwareTreeView";
    public const string TasksListView = "TasksListView";
    public const string ExportButton = "ExportButton";
}
