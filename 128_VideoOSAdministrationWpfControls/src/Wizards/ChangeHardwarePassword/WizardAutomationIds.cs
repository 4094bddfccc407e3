/*
 * Automation id strings for the change hardware password wizard's controls, each equal to its
 * field name; inside this namespace WizardAutomationIds names this class, not the parent Wizards
 * one.
 */
namespace VideoOS.Administration.WpfControls.Wizards.ChangeHardwarePassword;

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
