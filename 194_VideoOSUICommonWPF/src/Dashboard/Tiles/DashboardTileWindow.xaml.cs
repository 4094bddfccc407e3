/*
 * User control for a dashboard tile whose tooltip opening can be intercepted by a caller-supplied
 * handler; Dispose detaches that handler.
 */
using System;
using System.Windows.Controls;
using VideoOS.Utilities.Validation;

namespace VideoOS.UI.Common.WPF.Dashboard.Tiles
{
    /// <summary>
    /// Interaction logic for DashboardTileWindow.xaml
    /// </summary>
    public partial class DashboardTileWindow : UserControl, IDisposable
    {
        ToolTipEventHandler _handler;

        public DashboardTileWindow(IDashboardTileViewModel viewModel)
        {
            DataContext = viewModel;
            InitializeComponent();
        }

        public DashboardTileWindow()
        {
            InitializeComponent();
        }

        public void HideToolTipRule(Action<object, ToolTipEventArgs> handler)
        {
            handler.NullCheck();
            // Each call overwrites _handler, so Dispose removes only the handler from the latest
            // call.
            _handler = new ToolTipEventHandler(handler);
            TileButton.ToolTipOpening += _handler;
        }

        private bool _disposed;

        public void Dispose()
        {
            // Calls to Dispose after the first do nothing.
            if (_disposed) return;
            if (_handler != null)
                TileButton.ToolTipOpening -= _handler;
            GC.SuppressFinalize(this);
            _disposed = true;
        }
    }
}
