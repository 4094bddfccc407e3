using VideoOS.Common.Definition;
using System.Windows;

namespace VideoOS.UI.Common.WPF.Utils.MessageBox
{
    /// <summary>
    /// Shows the message boxes over the window that holds the given element.
    /// </summary>
    public class WpfMessageBoxServiceVisual : IWpfMessageBoxService
    {
        private readonly DependencyObject _owner;

        public WpfMessageBoxServiceVisual(DependencyObject owner)
        {
            _owner = owner;
        }

        public WpfMessageBoxResult Show(string text, string caption, WpfMessageBoxButton button = WpfMessageBoxButton.OK, WpfMessageBoxConfiguration configuration = null)
        {
            return WpfMessageBox.Show(_owner, text, caption, button, configuration);
        }

        public WpfMessageBoxResult Show(string text, string caption, WpfMessageBoxButton button, WpfMessageBoxImage image, WpfMessageBoxConfiguration configuration)
        {
            return WpfMessageBox.Show(_owner, text, caption, button, image, configuration);
        }
    }

    /// <summary>
    /// Shows the message boxes over the given window.
    /// </summary>
    public class WpfMessageBoxServiceWindow : WpfMessageBoxServiceVisual
    {
        public WpfMessageBoxServiceWindow(Window owner) : base(owner)
        {
        }
    }
}
