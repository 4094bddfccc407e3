using System.Windows.Media.Imaging;

namespace VideoOS.UI.Common.WPF.Utils.MessageBox
{
    /// <summary>
    /// What a <see cref="DefaultMessageBoxContent"/> shows: its text (null when formatted text is shown
    /// instead), its details, its buttons and its icon.
    /// </summary>
    public class WpfMessageBoxData
    {
        public WpfMessageBoxData(string text, string detailsText, WpfMessageBoxButton button, BitmapSource icon)
        {
            Text = text;
            DetailsText = detailsText;
            Button = button;
            Icon = icon;
        }

        public string Text { get; }

        public string DetailsText { get; }

        public bool HasDetails => !string.IsNullOrEmpty(DetailsText);

        public WpfMessageBoxButton Button { get; }

        public BitmapSource Icon { get; }
    }
}
