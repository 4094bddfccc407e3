using System.Windows.Controls;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes.BookmarkContentType.UI {
    /// <summary>
    /// Interaction logic for ErrorControl.xaml
    /// </summary>
    public partial class ErrorControl : UserControl {
        /// <summary>
        /// Initializes a new instance of the <see cref="ErrorControl"/> class.
        /// </summary>
        public ErrorControl() {
            // Creates ErrorTextBlock from the XAML; it must run before that field is used.
            this.InitializeComponent();
        }
    }
}
