using System;
using System.Windows;
using VideoOS.Common.Controls;

namespace VideoOS.Administration.WpfControls
{
    /// <summary>
    /// Extension methods for <see cref="Window"/>.
    /// </summary>
    public static class WindowExtensions
    {
        /// <summary>
        /// Disables help for the main window while showing <see cref="Window"/>.
        /// 
        /// <remarks>
        /// This does not disable help for the window being shown, but only for the
        /// owner. It's assumed that the place holder main window is showing the
        /// default help topic.
        /// </remarks>
        /// </summary>
        /// <param name="window">This window</param>
        public static bool? ShowDialogWithHelpSuppressed(this Window window)
        {
            if (window == null)
            {
                throw new ArgumentNullException(nameof(window));
            }

            try
            {
                // The flag is set before ShowDialog, because ShowDialog blocks until the dialog
                // closes.
                HelpRequestHandling.HandledByWpf = true;

                return window.ShowDialog();
            }
            finally
            {
                // Cleared in finally, so help is restored for the owner even if ShowDialog throws.
                // The flag is a plain value, not a counter, so nested calls clear it when the
                // inner dialog closes.
                HelpRequestHandling.HandledByWpf = false;
            }
        }

        /// <summary>
        /// Opens the window in the middle of the screen (the system monitor's advanced threshold
        /// dialog, which a Windows Forms screen shows).
        /// </summary>
        public static void Center(this Window window)
        {
            if (window == null)
            {
                throw new ArgumentNullException(nameof(window));
            }

            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }
    }
}
