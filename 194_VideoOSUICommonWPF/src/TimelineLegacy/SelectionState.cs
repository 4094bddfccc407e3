namespace VideoOS.UI.Common.WPF.TimelineLegacy
{
    /// <summary>
    /// The time selection state
    /// </summary>
    public enum SelectionState
    {
        /// <summary>
        /// CurrentSelection is disabled
        /// </summary>
        Disabled,

        /// <summary>
        /// CurrentSelection is enabled
        /// </summary>
        Enabled
    }
}
