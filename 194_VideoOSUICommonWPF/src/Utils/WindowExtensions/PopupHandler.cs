namespace VideoOS.UI.Common.WPF.Utils.WindowExtensions
{
    /// <summary>
    /// How the client's dialogs are placed: at their default position (the one their window gives), unless
    /// <see cref="UseDefaultDialogPosition"/> is cleared and the dialog places itself (the client's settings dialog binds it;
    /// other layouts name this class in a Popup namespace, which here would hide the WPF Popup type from this assembly).
    /// </summary>
    public class PopupHandler
    {
        /// <summary>
        /// The handler that the dialogs read.
        /// </summary>
        public static PopupHandler Default { get; } = new PopupHandler();

        /// <summary>
        /// Whether the dialogs open at their default position.
        /// </summary>
        public bool UseDefaultDialogPosition { get; set; } = true;
    }
}
