using System.Linq;

namespace VideoOS.UI.Common.Forms
{
    /// <summary>
    /// Specifies which button on the <see cref="DialogException"/> was clicked.
    /// </summary>
    public enum DialogExceptionDialogResult
    {
        /// <summary>
        /// Nothing is returned from the dialog box. This means that the modal dialog continues running.
        /// </summary>
        None,
        /// <summary>
        /// Button1 was selected
        /// </summary>
        Button1,
        /// <summary>
        /// Button2 was selected
        /// </summary>
        Button2,
        /// <summary>
        /// Button3 was selected
        /// </summary>
        Button3,
        /// <summary>
        /// Button4 was selected
        /// </summary>
        Button4,
        /// <summary>
        /// Button5 was selected
        /// </summary>
        Button5,
    }
}
