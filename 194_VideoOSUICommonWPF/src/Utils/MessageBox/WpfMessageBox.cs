using System.Windows;
using VideoOS.Common.Definition;

namespace VideoOS.UI.Common.WPF.Utils.MessageBox
{
    /// <summary>
    /// Shows a message box: a <see cref="DefaultMessageBoxContent"/> in a <see cref="WpfMessageBoxWindow"/>
    /// over the window that holds the owner (centred on the screen without one), and gives the button the user chose.
    /// </summary>
    public static class WpfMessageBox
    {
        public static WpfMessageBoxResult Show(DependencyObject owner, string text, string caption,
            WpfMessageBoxButton button = WpfMessageBoxButton.OK, WpfMessageBoxImage image = WpfMessageBoxImage.None)
        {
            var content = new DefaultMessageBoxContent(text, null, button, image, null);
            var window = new WpfMessageBoxWindow
            {
                Title = caption,
                Content = content,
                SizeToContent = SizeToContent.WidthAndHeight,
                ResizeMode = ResizeMode.NoResize,
                WindowStartupLocation = WindowStartupLocation.CenterScreen
            };
            var ownerWindow = owner == null ? null : Window.GetWindow(owner);
            if (ownerWindow != null && ownerWindow.IsVisible)
            {
                window.Owner = ownerWindow;
                window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }

            window.ShowDialog();
            return content.Result;
        }
    }
}
