/*
 * Builds a window that covers one Windows Forms screen, placed and sized from that screen's bounds
 * as returned by ScaledScreenBounds, and owned by the application's main window.
 */
using System.Windows;

using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils.WindowExtensions;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.UI.Panels.Controls
{
    /// <summary>
    /// Interaction logic for SendToScreenMarker.xaml
    /// </summary>
    public partial class SendToScreenMarker
    {
        public SendToScreenMarker([NotNull]System.Windows.Forms.Screen screen)
        {
            // Checked before InitializeComponent, so a null screen fails before any window content
            // is built.
            screen.NullCheck(nameof(screen));
            InitializeComponent();

            var bounds = this.ScaledScreenBounds(screen);

            Width = bounds.Width;
            Height = bounds.Height;
            Left = bounds.Left;
            Top = bounds.Top;

            // In WPF, an owned window stays above its owner and is minimized and closed along with
            // it.
            Owner = System.Windows.Application.Current.MainWindow;
        }
    }
}
