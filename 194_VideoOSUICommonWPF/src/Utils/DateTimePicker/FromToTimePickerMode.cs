namespace VideoOS.UI.Common.WPF.Utils.DateTimePicker
{
    /// <summary>
    /// Modes for viewing and experience of From-To-TimePicker
    /// </summary>
    public enum FromToTimePickerMode
    {
        /// <summary>
        /// From - To
        /// </summary>
        FromTo,

        /// <summary>
        /// Start - End
        /// </summary>
        StartEnd
    }
}
