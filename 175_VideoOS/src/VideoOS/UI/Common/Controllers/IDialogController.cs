namespace VideoOS.UI.Common.Controllers
{
    /// <summary>
    /// Shows modal dialogs and message boxes over a window chosen by an IWindowContext; the
    /// message boxes give true (Ok, Yes), false (Cancel, No) or null.
    /// </summary>
    public interface IDialogController
    {
        /// <summary>
        /// Shows the view model's view as a modal dialog; a stateType of -1 or lower keeps no
        /// remembered dialog size.
        /// </summary>
        bool? ShowDialog(IDialogViewModel content, string viewLocatorContext, int stateType, IWindowContext windowContext);

        bool? ShowMessageAsError(string caption, string message, IWindowContext context);

        bool? ShowMessageAsWarning(string caption, string message, IWindowContext context);

        bool? ShowMessageAsYesNoQuestion(string caption, string message, IWindowContext context);

        bool? ShowMessageAsOkCancel(string caption, string message, IWindowContext context);

        IWindowContext GetWindowContextFromActiveWindow();

        /// <summary>
        /// The window of a window context, or null when the context names none.
        /// </summary>
        System.Windows.Window GetWindowFromWindowContext(IWindowContext windowContext);

        // Used by the desktop client (240), whose dialog controller implements them.
        bool? ShowMessageAsYesNoCancelQuestion(string caption, string message, IWindowContext context);

        IWindowContext GetWindowContextFromMainWindow();

        IWindowContext GetWindowContextFromSelectedWindow();

        // A warning that lists the items to remove, answered Remove (true) or Cancel; 240 holds it, 049 calls it.
        bool? ShowMessageAsRemoveCancel(string caption, string message, System.Collections.Generic.IEnumerable<string> items, IWindowContext context);

        // An error and a yes/no question that list the items concerned; 240 holds them, the centralized search (269) calls them.
        bool? ShowMessageAsError(string caption, string message, System.Collections.Generic.IEnumerable<string> items, IWindowContext context);

        bool? ShowMessageAsYesNoQuestion(string caption, string message, System.Collections.Generic.IEnumerable<string> items, IWindowContext context);
    }

    /// <summary>
    /// The shorter forms of ShowDialog: no view locator context, no remembered size.
    /// </summary>
    public static class DialogControllerExtensions
    {
        public static bool? ShowDialog(this IDialogController dialogController, IDialogViewModel content, IWindowContext windowContext)
        {
            return dialogController.ShowDialog(content, null, -1, windowContext);
        }

        public static bool? ShowDialog(this IDialogController dialogController, IDialogViewModel content, string viewLocatorContext, IWindowContext windowContext)
        {
            return dialogController.ShowDialog(content, viewLocatorContext, -1, windowContext);
        }

        public static bool? ShowDialog(this IDialogController dialogController, IDialogViewModel content, int stateType, IWindowContext windowContext)
        {
            return dialogController.ShowDialog(content, null, stateType, windowContext);
        }
    }
}
