using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace VideoOS.RemoteClient.Application.UI.Panels.Views
{
    /// <summary>
    /// The side pane: its header and its panels, each with the view that the view locator gives it.
    /// </summary>
    public partial class SidePanelsView : UserControl
    {
        /// <summary>
        /// The vertical scroll position of the panels, bound to the view model's ScrollPosition; a ScrollViewer's offset
        /// can only be set through ScrollToVerticalOffset, so this property carries it both ways.
        /// </summary>
        public static readonly DependencyProperty ScrollPositionProperty = DependencyProperty.Register("ScrollPosition", typeof(double), typeof(SidePanelsView),
            new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((SidePanelsView)d)._scrollViewer?.ScrollToVerticalOffset((double)e.NewValue)));

        public SidePanelsView()
        {
            InitializeComponent();
            SetBinding(ScrollPositionProperty, new Binding("ScrollPosition"));
        }

        private void ScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // The event bubbles up from the scroll viewers inside the panels too; only the pane's own counts.
            if (e.OriginalSource == _scrollViewer)
                SetCurrentValue(ScrollPositionProperty, e.VerticalOffset);
        }
    }
}
