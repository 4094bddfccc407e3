/*
 * View model for a dashboard that shows server tiles and camera tiles as two sorted collections
 * and sizes a shared grid for them. The tile data comes from the tiles provider: a full refresh
 * rebuilds the tile view models, while an ordering refresh only re-sorts the existing ones. Both
 * fetch on the thread pool and then update the collections on the synchronization context that was
 * current when the refresh started. The grid size is worked out from the container size and the
 * larger tile count. The last valid container size is kept so that later refreshes can recompute
 * Rows and Columns without a new resize.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Principal;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using VideoOS.Common.Login;
using VideoOS.Platform;
using VideoOS.UI.Common.WPF.Dashboard.Customize;
using VideoOS.UI.Common.WPF.Dashboard.List;
using VideoOS.UI.Common.WPF.Utils;
using VideoOS.UI.Common.WPF.Utils.ExtensionMethods;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.UI.Common.WPF.Dashboard.Interfaces;
using VideoOS.Utilities.Validation;


namespace VideoOS.UI.Common.WPF.Dashboard.Tiles
{
    public class DashboardTilesViewModel : ViewModelBase, IDisposable, IDashboardTilesViewModel
    {
        /// <summary>
        /// Orders tiles by ascending Position. List.Sort is not stable, so tiles with equal
        /// positions may come out in any order.
        /// </summary>
        private class DashboardTileViewModelComparer : IComparer<IDashboardTileViewModel>
        {
            public int Compare(IDashboardTileViewModel x, IDashboardTileViewModel y)
            {
                x.NullCheck(nameof(x));

                y.NullCheck(nameof(y));

                return x.Position.CompareTo(y.Position);
            }
        }

        /// <summary>
        /// Step added to the common grid side on each pass of the tiling search. A smaller step
        /// gives a tighter fit but needs more passes.
        /// </summary>
        public static readonly Double ScalingIncrement = 0.1;

        /// <summary>
        /// The drag command toggles the splitter between these two opacities.
        /// </summary>
        private const Double SplitterDragZoneOpacity = 1.0;
        private const Double SplitterDragZoneOpacityPreview = 0.3;

        /// <summary>
        /// These constants evaluate to Int32.MaxValue. The layout command hides a tooltip only when
        /// both the width and the height of the tile window exceed them.
        /// </summary>
        private const Int32 ToolTipCutOffWidth = (int)1E+09 * 2 + 147483647;

        private const Int32 ToolTipCutOffHeight = (int)1E+09 * 2 + 147483647;

        private ObservableCollection<IDashboardTileViewModel> _dashboardServerTiles;
        public ObservableCollection<IDashboardTileViewModel> DashboardServerTiles
        {
            get { return _dashboardServerTiles; }
            internal set { _dashboardServerTiles = value; }
        }

        private ObservableCollection<IDashboardTileViewModel> _dashboardCameraTiles;
        public ObservableCollection<IDashboardTileViewModel> DashboardCameraTiles
        {
            get { return _dashboardCameraTiles; }
            internal set { _dashboardCameraTiles = value; }
        }

        private readonly IListServersAndCamerasModel _detailModel;

        public IListServersAndCamerasModel DetailModel
        {
            get { return _detailModel; }
        }

        private IDashboardCustomizeMainViewModel _customizeMainViewModel;

        public IDashboardCustomizeMainViewModel CustomizeMainViewModel
        {
            [DebuggerStepThrough]
            get { return _customizeMainViewModel; }
            [DebuggerStepThrough]
            internal set { _customizeMainViewModel = value; }
        }

        private readonly IDashboardDataProviderCommon _dashboardDataProvider;

        public IDashboardDataProviderCommon DashboardDataProvider
        {
            get { return _dashboardDataProvider;  }
        }

        private readonly IDashboardTilesProviderCommon _dashboardTilesProvider;

        public IDashboardTilesProviderCommon DashboardTilesProvider
        {
            get { return _dashboardTilesProvider; }
        }

        private readonly IDashboardSourcesProvider _dashboardSourcesProvider;

        public IDashboardSourcesProvider DashboardSourcesProvider
        {
            get { return _dashboardSourcesProvider; }
        }

        public Boolean CustomizeAvailable
        {
            get { return _dashboardTilesProvider.CustomizeTileAvailable; }
        }

        private readonly ICommand _showCustomizeWindowCommand;

        public ICommand ShowCustomizeWindowCommand
        {
            get { return _showCustomizeWindowCommand; }
        }

        /// <summary>
        /// Size.Empty means no container size is known yet, and FindOptimalTiling returns early for
        /// it. The field holds the last accepted size, so a refresh can recompute the grid.
        /// </summary>
        private Size _previousContainerSize = System.Windows.Size.Empty;

        private readonly IUpdateTileState _updateTile;

        private readonly IFunctorCollectionBase _functorCollectionBase;

        /// <summary>
        /// The customize view model is only required when the provider says customization is
        /// available. The optional windowSize seeds the container size, so the first refresh can
        /// already compute a grid.
        /// </summary>
        public DashboardTilesViewModel(IDashboardTilesProviderCommon dashboardTilesProvider, IDashboardDataProviderCommon dashboardDataProvider, IDashboardSourcesProvider dashboardSourcesProvider,
            IFunctorCollectionBase functorCollectionBase, IListServersAndCamerasModel detailModel, IDashboardCustomizeMainViewModel customizeViewModel, IUpdateTileState updateTile, Size? windowSize = null) : base()
        {
            dashboardTilesProvider.NullCheck(nameof(dashboardTilesProvider));
            dashboardDataProvider.NullCheck(nameof(dashboardDataProvider));
            functorCollectionBase.NullCheck(nameof(functorCollectionBase));
            detailModel.NullCheck(nameof(detailModel));
            updateTile.NullCheck(nameof(updateTile));
            if(dashboardTilesProvider.CustomizeTileAvailable)
            {
                customizeViewModel.NullCheck(nameof(customizeViewModel));
            }

            if (windowSize != null)
                _previousContainerSize = windowSize.Value;

            _updateTile = updateTile;
            _dashboardTilesProvider = dashboardTilesProvider;
            _dashboardSourcesProvider = dashboardSourcesProvider;
            _dashboardDataProvider = dashboardDataProvider;
            _detailModel = detailModel;
            _customizeMainViewModel = customizeViewModel;
            _functorCollectionBase = functorCollectionBase;
            _showCustomizeWindowCommand = new DelegateCommand(ShowCustomizeWindow);
            // This handler stays subscribed until Dispose removes it.
            _dashboardTilesProvider.OnRefresh += DashboardTilesProviderOnRefresh;
            _dashboardServerTiles = new ObservableCollection<IDashboardTileViewModel>();
            _dashboardCameraTiles = new ObservableCollection<IDashboardTileViewModel>();

            // Write permission is read only once, at construction, to set the initial state of the
            // customize button.
            if (!_functorCollectionBase.HasWritePermission.Do())
            {
                _customizeButtonEnabled = false;
            }
            else
            {
                _customizeButtonEnabled = true;
            }

            SetupCommands();

            // The constructor starts the first load. Its continuation is scheduled on the current
            // synchronization context, so the object must be created on a thread that has one,
            // such as the WPF dispatcher thread.
            RefreshDashboardMaster();
        }

        private DelegateCommand _scalingCommand;
        public DelegateCommand ScalingCommand
        {
            get { return _scalingCommand; }
            internal set { _scalingCommand = value; }
        }

        private DelegateCommand _dragCommand;

        public DelegateCommand DragCommand
        {
            get { return _dragCommand; }
            internal set { _dragCommand = value; }
        }

        private DelegateCommand _layoutUpdatedCommand;

        public DelegateCommand LayoutUpdatedCommand
        {
            get { return _layoutUpdatedCommand; }
            set { _layoutUpdatedCommand = value; }
        }

        private Double _splitterOpacity;

        public Double SplitterOpacity
        {
            get { return _splitterOpacity; }
            set
            {
                SetProperty(ref _splitterOpacity, value, () => SplitterOpacity);
            }
        }

        private Boolean _customizeButtonEnabled;

        public Boolean CustomizeButtonEnabled
        {
            get { return _customizeButtonEnabled; }
            set
            {
                SetProperty(ref _customizeButtonEnabled, value, () => CustomizeButtonEnabled);
            }

        }

        private void SetupCommands()
        {
            // Only the first Viewbox found under the items control is inspected, and only its
            // first DashboardTileWindow. That single tile's ToolTipVisible is then set from the
            // window's actual size.
            _layoutUpdatedCommand = new DelegateCommand(o =>
            {
                if (!(o is ItemsControl items))
                {
                    return;
                }

                IEnumerable<Viewbox> viewBoxElements = items.GetDescendants<Viewbox>();
                if (viewBoxElements != null && viewBoxElements.Any())
                {
                    Viewbox serverStyleTile = viewBoxElements.FirstOrDefault();
                    if (serverStyleTile != null)
                    {
                        DashboardTileWindow containerUIElement = serverStyleTile.GetDescendants<DashboardTileWindow>().First();
                        if (containerUIElement != null)
                        {
                            DashboardTileViewModel currentTile = containerUIElement.DataContext as DashboardTileViewModel;
                            currentTile.NullCheck(nameof(currentTile));
                            if (containerUIElement.ActualHeight > ToolTipCutOffHeight &&
                                containerUIElement.ActualWidth > ToolTipCutOffWidth)
                            {
                                currentTile.ToolTipVisible = false;
                            }
                            else
                            {
                                currentTile.ToolTipVisible = true;
                            }
                           


                        }
                    }
                }
            });

            // Recomputes Rows and Columns from the current rendered size of the items control
            // passed as the parameter.
            _scalingCommand = new DelegateCommand(o =>
            {
                var items = o as ItemsControl;
                items.NullCheck(nameof(items));

                var newSize = new System.Windows.Size
                {
                    Width = items.ActualWidth,
                    Height = items.ActualHeight
                };

                FindOptimalTiling(newSize);
            });

            // The opacity starts at 0.0, which matches neither constant. So the first drag sets
            // 1.0, and later drags alternate 1.0, 0.3, 1.0, and so on.
            _splitterOpacity = 0.0;
            // The exact comparison uses an epsilon tolerance, since both values are doubles.
            _dragCommand = new DelegateCommand(o =>
            {
                if (Math.Abs(_splitterOpacity - SplitterDragZoneOpacity) < Double.Epsilon)
                {
                    SplitterOpacity = SplitterDragZoneOpacityPreview;
                }
                else
                {
                    SplitterOpacity = SplitterDragZoneOpacity;
                }

            });
        }

        /// <summary>
        /// Full rebuild. The provider calls run off the UI thread, and the collections are replaced
        /// in the continuation on the captured context, because ObservableCollection changes must
        /// happen where the bound view lives. If the fetch faults, the existing tiles are left
        /// untouched.
        /// </summary>
        public void RefreshDashboardMaster()
        {
            _functorCollectionBase.ShowDetailsList.Do(null);

            Task.Run(() =>
            {
                IEnumerable<DashboardTile> serverTiles = _dashboardTilesProvider.GetServerTiles();
                IEnumerable<DashboardTile> camerasTiles = _dashboardTilesProvider.GetCamerasTiles();
                return (serverTiles, camerasTiles);
            }).ContinueWith(task =>
            {
                if (task.IsFaulted) return;

                // Old view models are disposed before the collections are cleared, so the tiles
                // being dropped can release what they hold.
                CleanData(_dashboardServerTiles);
                _dashboardServerTiles.Clear();

                CleanData(_dashboardCameraTiles);
                _dashboardCameraTiles.Clear();

                var serverCollection = task.Result.serverTiles.Select(d => new DashboardTileViewModel(_functorCollectionBase, d, _dashboardSourcesProvider, _updateTile)).ToList();

                serverCollection.Sort(new DashboardTileViewModelComparer());

                foreach (var item in serverCollection)
                {
                    DashboardServerTiles.Add(item);
                }

                var cameraCollection = task.Result.camerasTiles.Select(d => new DashboardTileViewModel(_functorCollectionBase, d, _dashboardSourcesProvider, _updateTile)).ToList();

                cameraCollection.Sort(new DashboardTileViewModelComparer());

                foreach (var item in cameraCollection)
                {
                    DashboardCameraTiles.Add(item);
                }

                // Uses the stored size, because the tile counts may have changed while the
                // container did not.
                FindOptimalTiling(_previousContainerSize);

            }, TaskScheduler.FromCurrentSynchronizationContext());

        }
        /// <summary>
        /// Disposes each tile that implements IDisposable and skips the others. It does not remove
        /// tiles from the collection.
        /// </summary>
        public void CleanData(IEnumerable<IDashboardTileViewModel> tiles)
        {
            foreach (var tile in tiles)
            {
                (tile as IDisposable)?.Dispose();
            }
        }

        /// <summary>
        /// An Ordering update only re-sorts the existing view models and keeps their state. Every
        /// other category rebuilds all tiles from the provider.
        /// </summary>
        internal void DashboardTilesProviderOnRefresh(object sender, RefreshEventArgs eventArgs)
        {
            if (eventArgs.Category == UpdateCategory.Ordering)
            {
                ReorderTiles();
            }
            else
            {
                RefreshDashboardMaster();
            }

        }

        /// <summary>
        /// Reuses the existing view model instances and copies each fresh Position onto them,
        /// matched by DashboardId. Single requires exactly one fetched tile per existing id.
        /// Otherwise it throws inside the continuation, and the rest of the reorder is not applied.
        /// </summary>
        public void ReorderTiles()
        {
            Task.Run(() =>
            {
                IEnumerable<DashboardTile> serverTiles = _dashboardTilesProvider.GetServerTiles();
                IEnumerable<DashboardTile> camerasTiles = _dashboardTilesProvider.GetCamerasTiles();
                return (serverTiles, camerasTiles);
            }).ContinueWith(task =>
            {
                if (task.IsFaulted) return;
                
                List<IDashboardTileViewModel> serverExisting = _dashboardServerTiles.ToList();
                foreach (IDashboardTileViewModel dc in serverExisting)
                {
                    dc.Position = task.Result.serverTiles.Single(dd => dd.DashboardId == dc.DashboardTile.DashboardId).Position;
                }
                serverExisting.Sort(new DashboardTileViewModelComparer());
                // Clearing and re-adding the sorted list gives the bound view the new order in one
                // pass, rather than moving items one at a time.
                _dashboardServerTiles.Clear();
                foreach (IDashboardTileViewModel item in serverExisting)
                {
                    _dashboardServerTiles.Add(item);
                }

                List<IDashboardTileViewModel> cameraExisting = _dashboardCameraTiles.ToList();
                foreach (IDashboardTileViewModel dc in cameraExisting)
                {
                    dc.Position = task.Result.camerasTiles.Single(dd => dd.DashboardId == dc.DashboardTile.DashboardId).Position;
                }
                cameraExisting.Sort(new DashboardTileViewModelComparer());
                _dashboardCameraTiles.Clear();
                foreach (IDashboardTileViewModel item in cameraExisting)
                {
                    _dashboardCameraTiles.Add(item);
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        private Int32 _rows;
        public Int32 Rows
        {
            get { return _rows; }
            set
            {
                SetProperty(ref _rows, value, () => Rows);
            }
        }

        private Int32 _columns;

        public Int32 Columns
        {
            get { return _columns; }
            set
            {
                SetProperty(ref _columns, value, () => Columns);
            }
        }
        /// <summary>
        /// The parameter must be a UserControl, which becomes the position reference for the modal
        /// customize dialog.
        /// </summary>
        public void ShowCustomizeWindow(object o)
        {
            if (!(o is System.Windows.Controls.UserControl owner))
            {
                throw new InvalidDataException("Could not show dialog because owner parameter was null");
            }

            var customization = new DashboardCustomize(_customizeMainViewModel) { WindowStartupLocation = WindowStartupLocation.Manual };

            var ownerPosition = owner.PointToScreen(new Point(0, 0));

            // Centers the dialog on the owner using its maximum size. Math.Max(0, ...) keeps it
            // from starting above or to the left of the owner's top-left corner when the owner is
            // smaller than the dialog.
            var newLeft = ownerPosition.X + Math.Max(0, (owner.ActualWidth - customization.MaxWidth) / 2);
            var newTop = ownerPosition.Y + Math.Max(0, (owner.ActualHeight - customization.MaxHeight) / 2);

            customization.Left = newLeft;
            customization.Top = newTop;

            // Blocks until the dialog is closed.
            customization.ShowDialog();
        }

        /// <summary>
        /// Grid search. The common side starts at the larger of sqrt(n) and the incoming estimate
        /// and grows by ScalingIncrement until common/uncommon reaches the ratio. Both sides are
        /// then rounded up. Example: n = 6, estimate 1.5, ratio 2. The search starts at 2.449, and
        /// after 11 steps reaches 3.549 with 6/3.549 = 1.690, so the result is 4 by 2.
        /// </summary>
        public void FindOptimalTiling(ref double firstAxisCount, ref double secondAxisCount, double ratio)
        {
            // Both collections share one grid, so it is sized for the longer of the two.
            int totalTiles = Math.Max(this._dashboardServerTiles.Count, this._dashboardCameraTiles.Count);

            var optimalCommonSide = Math.Max(Math.Sqrt(totalTiles), firstAxisCount);
            var optimalUnCommonSide = totalTiles / optimalCommonSide;

            // The ratio equals common squared divided by n, which rises with every step. So the
            // loop ends once common reaches sqrt(n times ratio).
            while ((optimalCommonSide / optimalUnCommonSide) < ratio)
            {
                optimalCommonSide = optimalCommonSide + ScalingIncrement;
                optimalUnCommonSide = totalTiles / optimalCommonSide;
            }

            firstAxisCount = Math.Ceiling(optimalCommonSide);
            secondAxisCount = Math.Ceiling(optimalUnCommonSide);
        }

        public void FindOptimalTiling(System.Windows.Size newSize)
        {
            // Size.Empty has negative infinite dimensions, so it is filtered out before the
            // negative-size check.
            if (newSize.Equals(System.Windows.Size.Empty))
            {
                return;
            }

            // The casts truncate, so a width or height below one unit counts as zero and is
            // ignored rather than rejected.
            if (((Int32)newSize.Width) == 0 || ((Int32)newSize.Height) == 0)
            {
                return;
            }

            if (((Int32)newSize.Width) < 0 || ((Int32)newSize.Height) < 0)
            {
                throw new InvalidDataException(string.Format(CultureInfo.InvariantCulture, "Cannot pass negative size {0} to optimal tiling method", newSize.ToString(CultureInfo.InvariantCulture)));
            }

            // Stored before the empty-collection check, so a later refresh that brings tiles can
            // use this size.
            _previousContainerSize = newSize;

            _dashboardCameraTiles.NullCheck(nameof(_dashboardCameraTiles));
            _dashboardServerTiles.NullCheck(nameof(_dashboardServerTiles));

            if (_dashboardCameraTiles.Count == 0 && _dashboardServerTiles.Count == 0)
            {
                return;
            }

            double screenRatio = ((Double)newSize.Width) / ((Double)newSize.Height);

            // A new tile window is created only to read its default Width and Height. Like any WPF
            // element, this must happen on an STA thread.
            var tileWindow = new DashboardTileWindow();

            double tileRatio = tileWindow.Width / tileWindow.Height;

            // The target ratio compares the container's shape with the tile's shape, so the grid
            // aims to fill the container with whole tiles. The initial column and row counts are
            // the number of whole tiles that fit along each side.
            var newRatio = screenRatio / tileRatio;

            double newColumns = newSize.Width / tileWindow.Width;
            double newRows = newSize.Height / tileWindow.Height;

            // In a wide container the columns are the side that grows. In a tall one the roles are
            // swapped and the inverse ratio is used. Example with a 200 by 100 tile in 1600 by 900
            // and 6 tiles: newRatio is 0.889, columns start at 8, rows are 0.75, the loop never
            // runs, and the result is 8 columns by 1 row.
            if (screenRatio >= 1)
            {
                FindOptimalTiling(ref newColumns, ref newRows, newRatio);
            }
            else
            {
                FindOptimalTiling(ref newRows, ref newColumns, 1.0 / newRatio);
            }

            Rows = (int)newRows;
            Columns = (int)newColumns;
        }

        private Boolean _disposed;

        // https://docs.microsoft.com/en-us/dotnet/standard/garbage-collection/implementing-dispose
        protected virtual void Dispose(Boolean disposing)
        {
            // Unsubscribing only happens once and only on an explicit dispose. _disposed is set on
            // every call, so a repeated call does nothing further.
            if (!_disposed)
            {
                if (disposing)
                {
                    _dashboardTilesProvider.OnRefresh -= DashboardTilesProviderOnRefresh;
                }

            }
            _disposed = true;
        }

        public void Dispose()
        {
            // Suppressing finalization matches the standard pattern, because Dispose(true) has
            // already done the cleanup.
            Dispose(true);
            GC.SuppressFinalize(this);
        }


    }
}
