using System.Collections.Generic;
using System.Windows;
using System.Windows.Documents;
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
            return Show(owner, new DefaultMessageBoxContent(text, null, button, image, null), caption);
        }

        /// <summary>
        /// A message whose text is made of inlines (the client's login shows its download link as one).
        /// </summary>
        public static WpfMessageBoxResult Show(DependencyObject owner, List<Inline> textInlines, string caption,
            WpfMessageBoxButton button = WpfMessageBoxButton.OK, WpfMessageBoxImage image = WpfMessageBoxImage.None)
        {
            return Show(owner, new DefaultMessageBoxContent(textInlines, null, button, image, null), caption);
        }

        /// <summary>
        /// A message whose buttons take their texts and styles from <paramref name="configuration"/> where it sets them.
        /// </summary>
        public static WpfMessageBoxResult Show(DependencyObject owner, string text, string caption, WpfMessageBoxButton button, WpfMessageBoxConfiguration configuration)
        {
            return Show(owner, text, caption, button, WpfMessageBoxImage.None, configuration);
        }

        /// <summary>
        /// As above, with an image; the window takes the configuration's icon where it sets one.
        /// </summary>
        public static WpfMessageBoxResult Show(DependencyObject owner, string text, string caption, WpfMessageBoxButton button, WpfMessageBoxImage image, WpfMessageBoxConfiguration configuration)
        {
            return Show(owner, new DefaultMessageBoxContent(text, null, button, image, configuration), caption, configuration?.Icon);
        }

        /// <summary>
        /// An error message whose details (behind the details link) describe <paramref name="exception"/> and the system.
        /// </summary>
        public static WpfMessageBoxResult Show(DependencyObject owner, string text, string caption, System.Exception exception,
            WpfMessageBoxButton button = WpfMessageBoxButton.OK, WpfMessageBoxImage image = WpfMessageBoxImage.Error)
        {
            var detailsText = exception == null ? null : ExceptionUtils.ExceptionToDetailsText(exception);
            return Show(owner, new DefaultMessageBoxContent(text, detailsText, button, image, null), caption);
        }

        private static WpfMessageBoxResult Show(DependencyObject owner, DefaultMessageBoxContent content, string caption, System.Windows.Media.ImageSource icon = null)
        {
            var window = new WpfMessageBoxWindow
            {
                Title = caption,
                Content = content,
                SizeToContent = SizeToContent.WidthAndHeight,
                ResizeMode = ResizeMode.NoResize,
                WindowStartupLocation = WindowStartupLocation.CenterScreen
            };
            if (icon != null)
            {
                window.Icon = icon;
            }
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
