/*
 * Automation id strings for the move hardware wizard window, its page contents and its hardware
 * list; inside this namespace, unqualified WizardAutomationIds resolves to this class rather than
 * the one in the parent Wizards namespace.
 */
namespace VideoOS.Administration.WpfControls.Wizards.MoveHardware;

/// <summary>
/// String names used for control automation ids.
/// </summary>
public static class WizardAutomationIds
{
    public const string MoveHardwareWizardWindow = "MoveHardwareWizardWindow";
    public const string SelectHardwarePageContent = "SelectHardwarePageContent";
    public const string SelectRecorderPageContent = "SelectRecorderPageContent";
    public const string SelectStoragePageContent = "SelectRecorderPageContent";
    public const string MovingHardwarePageContent = "MovingHardwarePageContent";
    public const string HardwareListView = "HardwareListView";
}
