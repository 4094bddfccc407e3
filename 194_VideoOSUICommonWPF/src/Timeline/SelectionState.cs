namespace VideoOS.UI.Common.WPF.Timeline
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
