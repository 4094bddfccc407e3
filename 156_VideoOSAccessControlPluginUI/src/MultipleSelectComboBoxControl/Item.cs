namespace VideoOS.AccessControl.Plugin.UI.MultipleSelectComboBoxControl
{
    /// <summary>
    /// One choice of the multiple-select list (the check box rows of MultipleSelectComboBoxItem):
    /// the shared combo box item of VideoOS.UI.Common.WPF under this control's namespace.
    /// </summary>
    public class Item : VideoOS.UI.Common.WPF.MultipleSelectComboBoxControl.Item
    {
    }
}
