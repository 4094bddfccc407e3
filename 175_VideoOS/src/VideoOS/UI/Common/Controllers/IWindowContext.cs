namespace VideoOS.UI.Common.Controllers
{
    /// <summary>
    /// The window over which a dialog or message box is shown; the dialog controller that hands it
    /// out knows the window behind it.
    /// </summary>
    public interface IWindowContext
    {
        /// <summary>
        /// The handle of the window behind the context (for native dialogs that need an owner).
        /// </summary>
        System.IntPtr WindowHandle { get; }
    }
}
