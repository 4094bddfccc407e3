namespace VideoOS.UI.Common.WPF.Toast.UI
{
    using System.Windows.Threading;

    /// <summary>
    /// Defines a toast window that can be shown by the toast-engine using its member functions.
    /// </summary>
    public interface IToastWindow
    {
        /// <summary>
        /// Triggers the window to animate to another position indicating a change.
        /// This is used when the height of the displayed window is changed.
        /// </summary>
        void AnimateWindowUpdate();

        /// <summary>
        /// Shows the window as non-modal.
        /// </summary>
        void Show();

        /// <summary>
        /// Closes the window and thus the toast.
        /// </summary>
        void Close();

        /// <summary>
        /// Gets or sets the data context of the window
        /// </summary>
        object DataContext { get; set; }

        /// <summary>
        /// Gets dispatcher associated with window.
        /// </summary>
        Dispatcher Dispatcher { get; }

        /// <summary>
        /// Gets or sets the opacity of the window.
        /// </summary>
        double Opacity { get; set; }

        /// <summary>
        /// Gets the actual height of the window.
        /// </summary>
        double ActualHeight { get; }

        /// <summary>
        /// Gets whether the mouse is over the window or not.
        /// </summary>
        bool IsMouseOver { get; }
    }
}
