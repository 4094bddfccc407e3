using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace VideoOS.RemoteClient.Application.UI.Panels.Views
{
    /// <summary>
    /// Panel toolbar command class
    /// </summary>
    public class PanelToolBarCommand : Control
    {
        /// <summary>
        /// Dependency property for imagesource
        /// </summary>
        public static readonly DependencyProperty ImageSourceProperty = DependencyProperty.Register("ImageSource", typeof(ImageSource), typeof(PanelToolBarCommand));

        /// <summary>
        /// Dependency property for command
        /// </summary>
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command", typeof(ICommand), typeof(PanelToolBarCommand));

        /// <summary>
        /// Image source of the panel toolbar command
        /// </summary>
        public ImageSource ImageSource
        {
            // Stored as a dependency property so that templates and styles can bind to it.
            get => (ImageSource)GetValue(ImageSourceProperty);

            set => SetValue(ImageSourceProperty, value);
        }

        /// <summary>
        /// Command executed by the panel toolbar command
        /// </summary>
        public ICommand Command
        {
            // This is the command that the toolbar template invokes for the entry; it may be null.
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

    }
}
