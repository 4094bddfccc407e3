using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using VideoOS.RemoteClient.Application.UI.Content.Grid;
using VideoOS.RemoteClient.Application.UI.Export.GeneralSection;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Application.UI.Export.UI
{
    /// <summary>
    /// UserControl for an Exportline.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable", Justification = "The ContentGrid is disposed on UnLoaded.")]
    partial class ExportLineDetails
    {
        private ContentGrid _contentGrid;
        private ExportLineDetailsViewModel _model;
        /// <summary>
        /// Set by Invalidate and cleared by Update. It merges repeated Loaded and Unloaded events
        /// into a single deferred update.
        /// </summary>
        private bool _isInvalidated;

        public ExportLineDetails()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Invalidate the view when loaded or unloaded.
        /// </summary>
        private void Invalidate()
        {
            _isInvalidated = true;
            // The update is posted to the current synchronization context instead of running
            // inline, so it sees the settled IsLoaded state after the event finishes.
            Task.Factory.RunOnCurrentSynchronizationContext(() => Update());
        }

        /// <summary>
        /// Lazy loading of content.
        /// </summary>
        private void Update()
        {
            if (!_isInvalidated)
                return;
            _isInvalidated = false;

            // The grid is built on a load that has an ExportLineDetailsViewModel DataContext.
            // If the DataContext is anything else, no grid
            // is built and a later load tries again.
            if (IsLoaded)
            {
                if (_model == null)
                {
                    _model = DataContext as ExportLineDetailsViewModel;
                    if (_model != null)
                    {
                        _contentGrid = new ContentGrid(_model.LocalControllerManager) { ContentHolderToolBarEnabled = false };
                        _viewControl.Content = _contentGrid.WpfControl;
                        _contentGrid.RefreshGrid(false);
                    }
                }
            }
            else
            {
                // On unload the ContentGrid is disposed. _model is reset, so a later reload
                // builds a new grid.
                if (_contentGrid != null)
                {
                    _contentGrid.Dispose();
                    _contentGrid = null;
                }
                _model = null;
            }
        }

        private void ExportLineDetails_Unloaded(object sender, RoutedEventArgs e)
        {
            Invalidate();
        }

        private void ExportLineDetails_Loaded(object sender, RoutedEventArgs e)
        {
            Invalidate();
        }
    }
}
