namespace VideoOS.UI.Common.WPF.Utils.DateTimePicker
{
    /// <summary>
    /// Return values for FromToTimePicker
    /// </summary>
    public enum FromToTimePickerResult
    {
        /// <summary>
        /// Dialog closed with OK
        /// </summary>
        Set,

        /// <summary>
        /// Dialog closed with cancel
        /// </summary>
        Cancel,

        /// <summary>
        /// Dialog has not been closed yet
        /// </summary>
        None
    }
}
