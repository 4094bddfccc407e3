/*
 * Shows the selected export line's workroom in a ContentGrid hosted in _viewControl. Loaded,
 * Unloaded and DataContext changes all call Invalidate, which sets a flag and queues Update on the
 * current synchronization context. When several events arrive before the queued calls run, only
 * one rebuild happens, because the first Update clears the flag and the later ones return. Update
 * remembers the workroom's selected view and closes and disposes the old grid. Then, if the
 * control is loaded with an ExportLineDetailsViewModel, it builds a new grid and restores the
 * remembered view with its first item selected.
 */
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.UI.Content.Grid;
using VideoOS.RemoteClient.Plugin.Export.ViewModels;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Plugin.Export.Views
{
    /// <summary>
    /// Interaction logic for ExportLineDetails.xaml
    /// </summary>
    internal partial class ExportLineDetails : UserControl
    {
        public ExportLineDetails()
        {
            InitializeComponent();
        }

        private void Invalidate()
        {
            _isInvalidated = true;
            Task.Factory.RunOnCurrentSynchronizationContext(Update);
        }

        private void Update()
        {
            if (_isInvalidated)
            {
                _isInvalidated = false;

                if (_contentGrid != null)
                {
                    if (DataContext is ExportLineDetailsViewModel selectedExportLineDataHolder)
                    {
                        // This is read before the grid is torn down so the selection can be
                        // restored on the new grid. It uses the current DataContext, which after a
                        // context change may already belong to the new line.
                        _lastView = ((IWorkroom)selectedExportLineDataHolder.ExportWorkroom).ViewSelector.SelectedView;
                    }

                    _contentGrid.Close();
                    _contentGrid.Dispose();
                    _contentGrid = null;
                }

                // When the control is unloaded, the grid is only torn down and no new one is
                // built.
                if (IsLoaded)
                {
                    if (DataContext is ExportLineDetailsViewModel selectedExportLineDataHolder)
                    {
                        _contentGrid = new ContentGrid(selectedExportLineDataHolder.ExportWorkroom)
                        {
                            ContentHolderToolBarEnabled = false
                        };

                        _viewControl.Content = _contentGrid.WpfControl;

                        // The view is restored only when the remembered view has items, because
                        // item 0 is then selected.
                        if (_lastView != null && _lastView.ViewItems.Count > 0)
                        {
                            ((IWorkroom)selectedExportLineDataHolder.ExportWorkroom).ViewSelector.SetSelectedView(_lastView);
                            ((IWorkroom)selectedExportLineDataHolder.ExportWorkroom).ViewSelector.RequestViewItemSelectionChange(_lastView.ViewItems[0] as ViewItemBase);
                        }
                    }
                }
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

        private void ExportLineDetails_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            Invalidate();
        }

        private ContentGrid _contentGrid;
        private bool _isInvalidated;
        private View _lastView;
    }
}
