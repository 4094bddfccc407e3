namespace VideoOS.UI.Common.WPF.Toast.UI
{
    using System;
    using System.Windows.Input;

    using VideoOS.UI.Common.WPF.Toast.Data;
    using VideoOS.UI.Common.WPF.Utils;

    /// <summary>
    /// View model for a single toast window, holding its toast, size, position and commands.
    /// </summary>
    public interface IMessageViewModel
    {
        /// <summary>
        /// Raised when the mouse enters or leaves the toast window; the argument tells whether it
        /// is now over it.
        /// </summary>
        event EventHandler<EventArgs<bool>> IsMouseOverChanged;

        /// <summary>
        /// Identifies the view model.
        /// </summary>
        Guid Id { get; }

        /// <summary>
        /// Gets the toast including it's formatted content.
        /// </summary>
        IToast ToastData { get; }

        /// <summary>
        /// Gets or sets the height of the message toast window
        /// </summary>
        double ToastHeight { get; set; }

        /// <summary>
        /// Gets or sets the width of the message toast window.
        /// </summary>
        double ToastWidth { get; set; }

        /// <summary>
        /// Gets or sets the top position of the toast window.
        /// </summary>
        double ToastTop { get; set; }

        /// <summary>
        /// Gets or sets the left position of the toast window.
        /// </summary>
        double ToastLeft { get; set; }

        /// <summary>
        /// Gets or sets the view associated with the view model.
        /// </summary>
        IToastWindow Window { get; set; }

        /// <summary>
        /// Gets the command to trigger when a toast is closed.
        /// </summary>
        ICommand ToastDismissedCommand { get; }

        /// <summary>
        /// Gets the command to trigger when a toast is clicked.
        /// </summary>
        ICommand ToastActivatedCommand { get; }

        /// <summary>
        /// Closes the window associated with the selected view model.
        /// </summary>
        void Close();
    }
}
