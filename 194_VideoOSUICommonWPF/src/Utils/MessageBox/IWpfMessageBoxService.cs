using VideoOS.Common.Definition;

namespace VideoOS.UI.Common.WPF.Utils.MessageBox
{
    /// <summary>
    /// Shows message boxes over the element that the service was made for, so that callers need no UI element of their own.
    /// </summary>
    public interface IWpfMessageBoxService
    {
        WpfMessageBoxResult Show(string text, string caption, WpfMessageBoxButton button = WpfMessageBoxButton.OK, WpfMessageBoxConfiguration configuration = null);

        WpfMessageBoxResult Show(string text, string caption, WpfMessageBoxButton button, WpfMessageBoxImage image, WpfMessageBoxConfiguration configuration);
    }
}
