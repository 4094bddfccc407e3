/*
 * The body of a message box, as a user control. Each full constructor shows the button panel that
 * matches the requested button set and turns a system icon into a WPF bitmap. It can also apply
 * custom button texts and styles, and it then binds a WpfMessageBoxData as the DataContext. A
 * button click stores Result and sets the hosting window's DialogResult, which closes a window
 * shown as a dialog. The details link shows and hides the details grid and swaps its own caption.
 * On Loaded, a YesNo box asks WpfMessageBoxWindow to disable the window's close button.
 */
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using VideoOS.Common.Definition;
using VideoOS.UI.Common.WPF.Resources;

namespace VideoOS.UI.Common.WPF.Utils.MessageBox
{
    /// <summary>
    /// Interaction logic for DefaultMessageBoxContent.xaml
    /// </summary>
    public partial class DefaultMessageBoxContent : UserControl
    {
        /// <summary>
        /// Kept only so the Loaded handler can tell whether this is a YesNo box.
        /// </summary>
        private readonly WpfMessageBoxButton _button;

        /// <summary>
        /// The button the user chose; None while none is chosen (the window closed otherwise).
        /// </summary>
        internal WpfMessageBoxResult Result { get; private set; }

        /// <summary>
        /// Leaves the panels as the XAML declares them, sets no DataContext and has an empty button
        /// field, which is read as the enum's default value.
        /// </summary>
        public DefaultMessageBoxContent()
        {
            InitializeComponent();
        }

        internal DefaultMessageBoxContent(string text, string detailsText, WpfMessageBoxButton button, WpfMessageBoxImage image, WpfMessageBoxConfiguration configuration)
        {

            _button = button;
            InitializeComponent();
            // Only the panel for this button set is switched on here, and any unlisted value gets
            // the OK panel.
            ButtonPanel(button).Visibility = Visibility.Visible;
            var icon = ResolveIcon(image);
            BitmapSource iconBitmap = null;
            // ResolveIcon returns null for None and for unknown values, so the bound data then
            // carries a null bitmap.
            if (icon != null)
                iconBitmap = Imaging.CreateBitmapSourceFromHIcon(icon.Handle, Int32Rect.Empty,
                BitmapSizeOptions.FromEmptyOptions());

            var data = new WpfMessageBoxData(text, detailsText, button, iconBitmap);

            // Runs after InitializeComponent because UpdateUI writes to the named buttons that it
            // creates.
            if (configuration != null)
                UpdateUI(configuration);

            // The caption starts as "show"; _detailsLink_OnClick replaces it on each toggle.
            _detailsHyperLink.Inlines.Add(Strings.MessageBoxShowDetails);
            DataContext = data;
        }

        /// <summary>
        /// Rich-text variant: the plain text passed to the data is null, and the given inlines fill
        /// a separate text block while the plain one is collapsed.
        /// </summary>
        internal DefaultMessageBoxContent(System.Collections.Generic.List<Inline> textInlines, string detailsText, WpfMessageBoxButton button, WpfMessageBoxImage image, WpfMessageBoxConfiguration configuration)
        {
            _button = button;
            InitializeComponent();
            ButtonPanel(button).Visibility = Visibility.Visible;
            var icon = ResolveIcon(image);
            BitmapSource iconBitmap = null;
            if (icon != null)
                iconBitmap = Imaging.CreateBitmapSourceFromHIcon(icon.Handle, Int32Rect.Empty,
                BitmapSizeOptions.FromEmptyOptions());
            var data = new WpfMessageBoxData(null, detailsText, button, iconBitmap);

            _textBlockInlines.Inlines.AddRange(textInlines);
            // Copies this control's own Visibility, which is still Visible on a freshly built
            // control.
            _textBlockInlines.Visibility = this.Visibility;
            _textBlockText.Visibility = Visibility.Collapsed;

            if (configuration != null)
                UpdateUI(configuration);

            _detailsHyperLink.Inlines.Add(Strings.MessageBoxShowDetails);
            DataContext = data;
        }

        /// <summary>
        /// Maps the image enum to a System.Drawing system icon; the caller converts it with
        /// CreateBitmapSourceFromHIcon.
        /// </summary>
        private static Icon ResolveIcon(WpfMessageBoxImage image)
        {
            switch (image)
            {
                case WpfMessageBoxImage.None:
                    return null;
                case WpfMessageBoxImage.Error:
                    return SystemIcons.Error;
                case WpfMessageBoxImage.Question:
                    return SystemIcons.Question;
                case WpfMessageBoxImage.Information:
                    return SystemIcons.Information;
                case WpfMessageBoxImage.Warning:
                    return SystemIcons.Warning;
                default:
                    return null;
            }
        }

        /// <summary>
        /// A text that is null, empty or whitespace, or a null style, keeps the XAML default, and
        /// each value is written to every copy of that button across the panels.
        /// </summary>
        private void UpdateUI(WpfMessageBoxConfiguration configuration)
        {
            if (!string.IsNullOrWhiteSpace(configuration.OkButtonText))
                _okButton1.Content = _okButton2.Content = configuration.OkButtonText;
            if (!string.IsNullOrWhiteSpace(configuration.CancelButtonText))
                _cancelButton1.Content = _cancelButton2.Content = _cancelButton3.Content = configuration.CancelButtonText;
            if (!string.IsNullOrWhiteSpace(configuration.YesButtonText))
                _yesButton1.Content = _yesButton2.Content = configuration.YesButtonText;
            if (!string.IsNullOrWhiteSpace(configuration.NoButtonText))
                _noButton1.Content = _noButton2.Content = configuration.NoButtonText;
            if (!string.IsNullOrWhiteSpace(configuration.RemoveButtonText))
                _removeButton1.Content = configuration.RemoveButtonText;

            if (configuration.OkButtonStyle != null)
                _okButton1.Style = _okButton2.Style = configuration.OkButtonStyle;
            if (configuration.CancelButtonStyle != null)
                _cancelButton1.Style = _cancelButton2.Style = _cancelButton3.Style = configuration.CancelButtonStyle;
            if (configuration.YesButtonStyle != null)
                _yesButton1.Style = _yesButton2.Style = configuration.YesButtonStyle;
            if (configuration.NoButtonStyle != null)
                _noButton1.Style = _noButton2.Style = configuration.NoButtonStyle;
            if (configuration.RemoveButtonStyle != null)
                _removeButton1.Style = configuration.RemoveButtonStyle;
        }

        /// <summary>
        /// Falls back to _okPanel, so the OK set and any value not listed both show a single OK
        /// panel.
        /// </summary>
        private StackPanel ButtonPanel(WpfMessageBoxButton button)
        {
            switch (button)
            {
                case WpfMessageBoxButton.OKCancel:
                    return _okCancelPanel;
                case WpfMessageBoxButton.YesNoCancel:
                    return _yesNoCancelPanel;
                case WpfMessageBoxButton.YesNo:
                    return _yesNoPanel;
                case WpfMessageBoxButton.RemoveCancel:
                    return _removeCancelPanel;
                default:
                    return _okPanel;
            }
        }

        /// <summary>
        /// Keeps the chosen button's result and closes the window by giving it a dialog result.
        /// </summary>
        private void _button_OnClick(object sender, RoutedEventArgs e)
        {
            // Any sender not matched below, including each cancel button, gives Cancel.
            if (sender == _okButton1 || sender == _okButton2)
                Result = WpfMessageBoxResult.OK;
            else if (sender == _yesButton1 || sender == _yesButton2)
                Result = WpfMessageBoxResult.Yes;
            else if (sender == _noButton1 || sender == _noButton2)
                Result = WpfMessageBoxResult.No;
            else if (sender == _removeButton1)
                Result = WpfMessageBoxResult.Remove;
            else
                Result = WpfMessageBoxResult.Cancel;

            var window = Window.GetWindow(this);
            // DialogResult is true for OK, Yes and Remove and false for Cancel and No; with no
            // host window, Result is only stored.
            if (window != null)
                window.DialogResult = Result != WpfMessageBoxResult.Cancel && Result != WpfMessageBoxResult.No;
        }

        private void DefaultMessageBoxContent_Loaded(object sender, RoutedEventArgs e)
        {
            // It is not allowed to close Yes/No Message boxes,
            // The close button will only be enabled if it has been disabled while loading
            if (_button == WpfMessageBoxButton.YesNo)
                WpfMessageBoxWindow.SetCloseButtonEnabled(this, false);
        }

        private void _detailsLink_OnClick(object sender, RoutedEventArgs e)
        {
            // Flips the grid between Visible and Collapsed, and the new caption offers the
            // opposite action: once shown, the link reads "hide".
            var visible = (_detailsGrid.Visibility == Visibility.Visible);

            _detailsGrid.Visibility = visible ? Visibility.Collapsed : Visibility.Visible;

            _detailsHyperLink.Inlines.Clear();
            _detailsHyperLink.Inlines.Add(visible ? Strings.MessageBoxShowDetails : Strings.MessageBoxHideDetails);
        }
    }
}
