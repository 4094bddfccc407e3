using System;

namespace VideoOS.Administration.WpfControls.Wizards;

/// <summary>
/// The extra meaning of a wizard page's main button, on top of normal navigation.
/// </summary>
public enum PageSpecialAction
{
    None,
    Move,
    Retry,
    Update,
}

/// <summary>
/// Assign application specific meaning to page navigation buttons allowing the framework to know
/// how to direct the user backwards and forwards through the wizard.
/// </summary>
[Flags]
public enum PageSpecialFunctions
{
    /// <summary>
    /// No special actions. The page is 'normal' with no special navigation requirements
    /// </summary>
    None = 0,

    /// <summary>
    /// The page doesn't need to be returned to from any point. It can be seen as a 
    /// stepping point where the next pages must be endured. Once the user moves
    /// from this page, the back button will be disabled. Setting this on the last page will
    /// disable the Next button.
    /// </summary>
    NoReturnPoint = 0b0001,

    /// <summary>
    /// Instructs the WizardContent and the WpfControls infrastructure not to close the wizard
    /// when the 'busy indicator' is set in PageProperties. If this flag is not set then the
    /// wizard host will prevent the user from closing the wizard while it is busy.
    /// </summary>
    NoCloseWhenBusy = 0b0010,

    /// <summary>
    /// The page is to be skipped in forward navigation and will never be shown.
    /// </summary>
    SkipInForwardNavigation = 0b0100,

    /// <summary>
    /// The page is to be skipped in backward navigation and will never be shown.
    /// </summary>
    SkipInBackNavigation = 0b1000,
}

/// <summary>
/// None, the same order, or the reversed order, when comparing two sort orders.
/// </summary>
public enum SortEquality
{
    None,
    Equal,
    Reverse,
}

/// <summary>
/// String names used for page back and next button automation ids.
/// </summary>
public static class WizardAutomationIds
{
    /// <summary>
    /// These ids are matched by UI automation, so a changed value breaks tests and tools that look
    /// them up.
    /// </summary>
    public const string WizardContent = "WizardContent";
    public const string PageContent = "WizardPageContent";
    public const string ButtonNext = "WizardButtonNext";
    public const string ButtonBack = "WizardButtonBack";
    public const string ButtonClose = "WizardButtonClose";
    public const string ButtonHelp = "WizardButtonHelp";
    public const string PageTitle = "WizardPageTitle";
    public const string PageDescription = "WizardPageDescription";
}

/// <summary>
/// Property name raised in change notifications for the single selection; it must match the real
/// property name.
/// </summary>
public static class WizardPageBaseSingleSelection
{
    public const string PropertySelectedItem = "SelectedItem";
}

public static class WizardPageBaseMultipleSelection
{
    /// <summary>
    /// Flags can be combined, e.g. ReusableContent | NoSelectionRequired = 0b0011.
    /// </summary>
    [Flags]
    public enum Behaviors
    {
        None = 0,
        ReusableContent = 0b0001,
        NoSelectionRequired = 0b0010,
    }

    /// <summary>
    /// These strings must match the property names used for binding and change notification.
    /// </summary>
    public const string PropertyAllItemsSelected = "AllItemsSelected";

    public const string PropertyItems = "Items";
    public const string PropertySelectedItems = "SelectedItems";
}
