namespace VideoOS.RemoteClient.Application.UI.SequencePreview.ThumbView.Views.Controls
{
    /// <summary>
    /// Enumeration to specify the selected action in the FromToDateTimePickerFrm.
    /// </summary>
    public enum FromToTimePickerResult
    {
        /// <summary>
        /// The From/To-value is set.
        /// </summary>
        Set,
        /// <summary>
        /// No change is effective.
        /// </summary>
        Cancel,
        /// <summary>
        /// Before the ok button the dialog is closed.
        /// </summary>
        None
    }
}
