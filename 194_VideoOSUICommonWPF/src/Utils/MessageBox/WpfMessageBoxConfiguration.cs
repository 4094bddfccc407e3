using System.Windows;

namespace VideoOS.UI.Common.WPF.Utils.MessageBox
{
    /// <summary>
    /// Captions and styles that replace a message box's default ones; blank captions and null styles
    /// keep the defaults.
    /// </summary>
    public class WpfMessageBoxConfiguration
    {
        public string OkButtonText { get; set; }
        public string CancelButtonText { get; set; }
        public string YesButtonText { get; set; }
        public string NoButtonText { get; set; }
        public string RemoveButtonText { get; set; }

        public Style OkButtonStyle { get; set; }
        public Style CancelButtonStyle { get; set; }
        public Style YesButtonStyle { get; set; }
        public Style NoButtonStyle { get; set; }
        public Style RemoveButtonStyle { get; set; }

        /// <summary>The icon of the message box window; the window keeps its own where this is null.</summary>
        public System.Windows.Media.ImageSource Icon { get; set; }
    }
}
