namespace VideoOS.Platform.UI.ItemPicker.Utilities
{
    /// <summary>
    /// Values start at 1, so the default value 0 matches none of the listed options.
    /// </summary>
    public enum SelectionModeOptions
    {
        /// <summary>
        /// Only single items can be selected
        /// </summary>
        SingleSelect = 1,

        /// <summary>
        /// Selection in popup closes it
        /// </summary>
        AutoCloseOnSelect = 2,

        /// <summary>
        /// Multiple Items can be selected
        /// </summary>
        MultiSelect = 3,
    }
}
