using VideoOS.Installer.UI.Properties;

namespace VideoOS.Installer.UI.ErrorHandling
{
    /// <summary>
    /// The view log action.
    /// </summary>
    public class ViewLogAction : ErrorAction
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ViewLogAction"/> class.
        /// </summary>
        /// <param name="logFile">The log file.</param>
        public ViewLogAction(string logFile)
            : base(Resources.ErrorMessage_ViewLogButton, "notepad.exe", logFile)
        {
        }
    }
}
