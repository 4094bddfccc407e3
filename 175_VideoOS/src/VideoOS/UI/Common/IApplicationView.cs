using System;
using System.ComponentModel;
using System.Windows;

namespace VideoOS.UI.Common
{
    /// <summary>
    /// The main window of the client as the application sees it. The members follow the WPF
    /// <see cref="Window"/> the host implements it with, so most of them come from the window itself.
    /// </summary>
    public interface IApplicationView
    {
        /// <summary>
        /// Raised when the window becomes the foreground window.
        /// </summary>
        event EventHandler Activated;

        /// <summary>
        /// Raised when the window is moved.
        /// </summary>
        event EventHandler LocationChanged;

        /// <summary>
        /// Raised when the window is resized.
        /// </summary>
        event SizeChangedEventHandler SizeChanged;

        /// <summary>
        /// Raised before the window closes; setting Cancel keeps it open.
        /// </summary>
        event CancelEventHandler Closing;

        /// <summary>
        /// Name of the window, used as the name of its saved positioning.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Text of the title bar.
        /// </summary>
        string Title { get; set; }

        double Left { get; set; }

        double Top { get; set; }

        double Width { get; set; }

        double Height { get; set; }

        /// <summary>
        /// Brings the window to the foreground.
        /// </summary>
        /// <returns>True if the window was activated.</returns>
        bool Activate();

        /// <summary>
        /// Closes the window.
        /// </summary>
        /// <returns>False if the window stayed open.</returns>
        bool Close();

        /// <summary>
        /// Puts the main user interface into the window.
        /// </summary>
        void SetMainControl(UIElement control);

        /// <summary>
        /// Sets the smallest size the user can resize the window to.
        /// </summary>
        void SetMinimumSize(double width, double height);

        /// <summary>
        /// Shows the window once the main user interface is in place.
        /// </summary>
        void ShowMainWindow();

        /// <summary>
        /// Gets the bounds of the window in its normal (not minimized or maximized) state.
        /// </summary>
        Rect GetRestoreBounds();
    }
}
