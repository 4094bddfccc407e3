using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;

using Microsoft.Extensions.Logging;

using VideoOS.Common.Telemetry;
using VideoOS.RemoteClient.Application;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Data;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.Offline;
using VideoOS.RemoteClient.Application.Events;
using VideoOS.RemoteClient.Application.DRARIVEL;
using VideoOS.RemoteClient.Application.Util;
using VideoOS.RemoteClient.Data.VideoWall;
using VideoOS.RemoteClient.Plugin.VideoWall.Resources.Strings;
using VideoOS.RemoteClient.Plugin.VideoWall.UIElements.DropTargets;
using VideoOS.RemoteClient.Plugin.VideoWall.Util;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils.Interface;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.UI.Common.Automation;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.VideoWall.UIElements
{
    /// <summary>
    /// Raises PropertyChanged so the bound title text refreshes when the name, the monitor id or a
    /// connection state changes; per-cell state lives in the visual tree, as Tag objects and child
    /// order, rather than in fields.
    /// </summary>
    public class VideoWallMonitor : ContentControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Used only to report cells that are skipped because their size is zero or negative.
        /// </summary>
        private readonly Microsoft.Extensions.Logging.ILogger _logger = VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger(Constants.LogClientLogName);
        private string _monitorName = "";
        private Guid _monitorID = Guid.Empty;
        private Guid _videoWallID = Guid.Empty;
        private bool _spaceEnough = true;
        /// <summary>
        /// Static and shared by every monitor instance; it is read only through TryGetValue in
        /// SelectCellImageNameFor, which picks a fallback key for ids that are not listed.
        /// </summary>
        private static Dictionary<Guid, string> _cellImageNames = new Dictionary<Guid, string>
                                                                      {
                                                                          { new Guid("05332BA1-9F08-4fa8-A11B-7AD8AA6186BC"), "HTML" },
                                                                          { new Guid("CE8EB517-C0CB-45e9-80B3-5ADAB41EB9A5"), "Camera" },
                                                                          { new Guid("AF5929D4-0986-4de7-928E-C0353CE9F03F"), "Carousel" },
                                                                          { new Guid("7EE8D465-62C6-4839-ABD8-42A67EB53489"), "Matrix" },
                                                                          { new Guid("C27C4F2F-F852-4A91-8516-14CBE6AE302B"), "Map" },
                                                                          { new Guid("E8559658-1BFC-4750-94A2-629BE18732DD"), "Camera_navigator" },
                                                                          { new Guid("090419A2-009D-4390-BB8A-14C02623A09C"), "Hotspot" },
                                                                          { new Guid("5540029a-a075-46c5-a81c-48f1eee44ade"), "SmartWall_overview" },
                                                                          { new Guid("2ca799cc-175d-44f2-9b5c-9ade524a8174"), "Transact" },
                                                                          { new Guid("83D6787E-481C-457C-AE79-5AE4214B9ECD"), "Bookmark" },
                                                                          { new Guid("D1D48D35-968F-4a3c-BA69-04213BC3B0F9"), "Alarm_list" },
                                                                          { new Guid("8BDC83CB-9575-4B33-A77E-BF7A1F07DB19"), "Access_control" },
                                                                          { new Guid("1795CF34-3D84-488E-BDF5-6C2479FBE3AE"), "Alarm_preview" },
                                                                          { new Guid("3561BA4F-AE52-4DE6-801D-D0134306AE03"), "LPR" },
                                                                          { new Guid("D1B3FF07-B45C-485A-944B-9BD2814636BA"), "Smart_map" },
                                                                          { VideoOS.Platform.Client.ViewAndLayoutItem.ImageTextBuiltInId, "ImageText" }
                                                                      };

        /// <summary>
        /// Held here and asserted in Shutdown; a final Shutdown releases it.
        /// </summary>
        [NotNull]
        private Canvas _arrangementLayout;
        /// <summary>
        /// Receives new cell contents through SetNewViewItemInCell; a final Shutdown clears it,
        /// after which HandleDropOnCellGrid returns before any drop target is called.
        /// </summary>
        [NotNull]
        private MonitorPositioning _monitorPositionor;
        /// <summary>
        /// Its Operate flag decides whether cells, highlight borders and the title grid accept
        /// drops; without it only hover, click preview and context menus are wired.
        /// </summary>
        private Permission _permission;
        [NotNull]
        private IWorkroom _workroom;
        [NotNull]
        private IControllerManager _controllerManager;
        /// <summary>
        /// Passed unchanged to every ContextMenuHandling this control creates.
        /// </summary>
        [NotNull]
        private VideoWallViewItem _viewItem;
        /// <summary>
        /// Language selected when the control was constructed; it is used only to measure the cell
        /// number text, and it is not read again after construction.
        /// </summary>
        private CultureInfo _xpscCultureInfo;
        /// <summary>
        /// View id of the monitor's current layout, set in CreateMonitorLayout and passed to
        /// monitor-level drop targets in HandleDropOnBorder; it holds Guid.Empty until a layout has
        /// been built.
        /// </summary>
        private Guid _viewId;
        /// <summary>
        /// At most one floating preview is kept: a click on another cell hides the previous preview
        /// before replacing it, and mouse leave or a final Shutdown hides it.
        /// </summary>
        PreviewFloatingWindowController _previewFloatingWindowController;

        /// <summary>
        /// Chooses between the monitor main menu and the cell menu in CreateAndOpenContextMenu;
        /// only the cell menu also highlights the cell's border.
        /// </summary>
        private enum MenuType
        {
            MonitorMenu,
            CellMenu
        }

        /// <summary>
        /// Built once in the constructor. The order here is the priority order: CellDropTargets and
        /// MonitorDropTargets keep it, and callers take the first target whose CanHandle returns
        /// true.
        /// </summary>
        private IList<DropTargets.IVideoWallDropTarget> _dropTargets;

        internal Guid MonitorID => _monitorID;

        internal Guid VideoWallID
        {
            get => _videoWallID;
            private set => _videoWallID = value;
        }

        internal bool SpaceEnough => _spaceEnough;

        // Note! This property is used by the XAML
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Is used by the XAML")]
        public string MonitorName
        {
            get
            {
                var title = _monitorName;

                // The live monitor is looked up on every read, so the suffix follows the current
                // connection state. When no monitor has this id, NotAnObject stands in and its
                // IsConnected decides the result.
                var cam = _controllerManager.ApplicationController.VideoWallManager.GetMonitorById(_monitorID) ?? VideoOS.RemoteClient.Data.VideoWall.Monitor.NotAnObject;

                // Example: a monitor named Lobby that is disconnected reads as Lobby, a space,
                // then the disconnected suffix in square brackets.
                if (!cam.IsConnected)
                {
                    title += string.Format(CultureInfo.CurrentCulture, " [{0}]", VideoWallResources.MonitorTileTitleDisconnectedSuffix);
                }

                return title;
            }

            set
            {
                // Stores the bare name only; the suffix is added when the value is read, so
                // assigning a displayed title back would store the suffix as part of the name.
                _monitorName = value;

                OnPropertyChanged(nameof(MonitorName));
            }
        }

        internal MonitorPositioning MonitorPositioner => _monitorPositionor;

        /// <summary>
        /// Taken from the layout, and it counts cells that are later skipped for having no size, so
        /// it can exceed the number of cells actually placed on the canvas.
        /// </summary>
        internal int NumberOfCells { get; private set; }

        /// <summary>
        /// Opens the monitor main menu anchored to the title grid; TitleMenuCanExecute disables it
        /// while playback runs.
        /// </summary>
        public ICommand OpenOptionMenuCommand { get; private set; }

        /// <summary>
        /// Builds no cells. Visual content is created later by SetupMonitor, which applies the
        /// template first.
        /// </summary>
        internal VideoWallMonitor([NotNull] Canvas arrangementLayout, 
                                                                [NotNull] MonitorPositioning monitorPositionor, 
            AspectRatio aspectRatio, 
            Permission permission, 
                                                                [NotNull] IWorkroom workroom, 
                                                                [NotNull] VideoWallViewItem viewItem)
        {
            arrangementLayout.NullCheck(nameof(arrangementLayout));
            monitorPositionor.NullCheck(nameof(monitorPositionor));
            workroom.NullCheck(nameof(workroom));
            viewItem.NullCheck(nameof(viewItem));

            _arrangementLayout = arrangementLayout;
            _monitorPositionor = monitorPositionor;
            _permission = permission;
            _workroom = workroom;
            _viewItem = viewItem;

            // The controller manager is taken from the workroom once. The workroom itself is kept
            // because playback state is read from its WorkSpaceController on every drag and menu
            // request.
            _controllerManager = _workroom.WindowManager.ControllerManager;

            _xpscCultureInfo = LanguageControl.SelectedLanguage;

            _dropTargets = new List<DropTargets.IVideoWallDropTarget>
                                  {
                                      new VideoWallCameraDropTarget(this),
                                      new VideoWallViewDropTarget(this),
                                      new VideoWallViewItemDropTarget(this),
                                      new VideoWallImageDropTarget(this),
                                      new VideoWallAlarmDropTarget(this),
                                      new VideoWallTextDropTarget(this)
                                  };

            OpenOptionMenuCommand = new DelegateCommand(OpenMonitorTitleMenu, TitleMenuCanExecute);

            // Only a Shutdown with finalShutdown set removes this handler, so after a non-final
            // Shutdown the title still refreshes on connection changes.
            _workroom.WindowManager.ControllerManager.MonitorViewState.IsConnectedChanged += MonitorViewStateOnIsConnectedChanged;

            // Read graphic resources used here
            ResourceDictionary dict = new ResourceDictionary();
            // Merged into this control's own resources so that FindResource in CreateCellImage can
            // resolve the icon keys chosen by SelectCellImageNameFor.
            dict.Source = new Uri("/VideoOS.RemoteClient.Plugin.VideoWall;component/Resources/Icons/VideoWallOverviewIcons.xaml", UriKind.RelativeOrAbsolute);
            this.Resources.MergedDictionaries.Add(dict);
        }

        // Note! This method is used by the XAML
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Is used by the XAML")]
        private bool TitleMenuCanExecute(object o)
        {
            // It should not be possible to make changes to a monitor content when the playback operations is running.
            return _controllerManager == null || !_workroom.WorkSpaceController.IsPlayback;
        }

        // Note! This method is used by the XAML
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Is used by the XAML")]
        private void OpenMonitorTitleMenu(object o)
        {
            // The title part is looked up from the template on each call; if it is missing, the
            // cast yields null and CreateAndOpenContextMenu returns false without opening a menu.
            var titleGrid = Template.FindName("PART_TitleGrid", this) as FrameworkElement;
            CreateAndOpenContextMenu(titleGrid, MenuType.MonitorMenu);
        }

        /// <summary>
        /// A non-final call empties the canvas and detaches the cell and title handlers but keeps
        /// the shared references. A final call also drops the connection subscription, hides the
        /// preview and clears the references, so later calls that null-check them stop early.
        /// </summary>
        internal void Shutdown(bool finalShutdown)
        {
            Debug.Assert(_arrangementLayout != null);

            // The canvas children are the outer cell borders added in CreateMonitorLayout. Each
            // one's Tag is the highlight border and its Child is the cell grid, which is the
            // structure this loop relies on.
            var mainCanvas = Template.FindName("PART_Canvas", this) as Canvas;
            if (mainCanvas != null)
            {
                foreach (var uiElement in mainCanvas.Children)
                {
                    // Descend into the Border element: it have 2 children, where the child grid holds all the interesting handlers
                    var cellBorderHightlight = uiElement as Border;
                    if (cellBorderHightlight != null && cellBorderHightlight.Tag != null)
                    {
                        // The Tag holds the highlight border, whose drag handlers were added only
                        // under Operate permission; removing a handler that was never added has no
                        // effect in WPF.
                        var cellBorder = cellBorderHightlight.Tag as Border;
                        if (cellBorder != null)
                        {
                            cellBorder.DragEnter -= CellHightlightBorder_DragEnter;
                            cellBorder.Drop -= CellHightlightBorder_Drop;
                        }

                        var cellGrid = cellBorderHightlight.Child as Grid;
                        if (cellGrid != null)
                        {
                            cellGrid.DragEnter -= Cell_DragEnter;
                            cellGrid.DragOver -= Cell_DragOver;
                            cellGrid.DragLeave -= Cell_DragLeave;
                            cellGrid.Drop -= Cell_Drop;

                            cellGrid.MouseEnter -= Cell_MouseEnter;
                            cellGrid.MouseLeave -= Cell_MouseLeave;
                            cellGrid.MouseLeftButtonDown -= Cell_MouseLeftButtonDown;
                            cellGrid.ContextMenuOpening -= Cell_ContextMenuOpening;
                        }
                    }
                }

                // Cleared only after the loop so every cell's handlers are detached first; a later
                // CreateMonitorLayout adds a fresh set of cells.
                mainCanvas.Children.Clear();
            }

            if (finalShutdown && _workroom != null)
            {
                _workroom.WindowManager.ControllerManager.MonitorViewState.IsConnectedChanged -= MonitorViewStateOnIsConnectedChanged;
            }

            // Runs on every Shutdown, so the title grid's drag handlers are removed even when the
            // canvas part is missing.
            TearDownEventsForHeader();

            if (finalShutdown)
            {
                // Hidden before the references are cleared, so no preview window stays open after
                // the monitor has been shut down.
                _previewFloatingWindowController?.HidePreview(true);

                _arrangementLayout = null;
                _monitorPositionor = null;
                _controllerManager = null;
            }
        }

        internal void SetupMonitor(MonitorLayout newMonitor, Guid monitorID, Guid videoWallID)
        {
            // The id is stored before MonitorName is raised so that the title getter looks up the
            // new monitor. The wall id is stored before the cells are built, so later drops and
            // menus use the new wall.
            _monitorID = monitorID;
            OnPropertyChanged(nameof(MonitorName));
            // Enumerate over the cells in the VideoWallMonitors
            // for each one - create a grid with a border. Into that grid - Place the ViewItem, either an image (and maybe later a list)
            // The data (cameras) are loaded separately. A binding will be made between an AggregatedViewState and a Control (VideoBox, Image or ??). and that will be able to do threaded data retrieval.
            _videoWallID = videoWallID;
            CreateMonitorLayout(newMonitor);
        }

        private void MonitorViewStateOnIsConnectedChanged(object sender, MVSEventHandlerArgsBase mvsEventHandlerArgsBase)
        {
            // Re-raised for any connection change, whichever monitor changed, so the title suffix
            // is always re-evaluated.
            OnPropertyChanged(nameof(MonitorName));
        }

        /// <summary>
        /// Cell geometry comes from fractional rectangles in SizeOfCellsInPecent scaled by the
        /// canvas size. The view is read from live configuration and must hold at least NumbOfCells
        /// items, because each cell indexes ViewItems by its position.
        /// </summary>
        private void CreateMonitorLayout(MonitorLayout newMonitor)
        {
            // Applying the template first lets Template.FindName return the named parts used here
            // and in the header setup.
            this.ApplyTemplate();

            // Done before the canvas check, so the title grid is tagged and wired even when the
            // canvas part is missing.
            ConfigureTagAndSetupEventsForHeader(newMonitor);

            var mainCanvas = Template.FindName("PART_Canvas", this) as Canvas;
            if (mainCanvas == null || newMonitor == null)
            {
                return;
            }

            _viewId = newMonitor.ViewID;
	        
            // Make the background transparent so it is the canvas underneath that shines through (shows the selection)
            mainCanvas.Background = Brushes.Transparent;
            NumberOfCells = newMonitor.NumbOfCells;

            // Retrieve the view from live data:
            var currentView = _controllerManager.ApplicationController.Configuration.ViewGroupManager.GetView(newMonitor.ViewID.ToString());

            // Enumerate over the cells in the VideoWallMonitors
            for (var cellPosition = 0; cellPosition < newMonitor.NumbOfCells; ++cellPosition)
            {
                var cellBorderThickness = Constants.ThicknessOfCellBorder; // Border for cell
                var cellBorderThicknessHighlight = Constants.ThinknessOfHighlightBorder;

                // The numbers shown to users are 1-based while the CellId stored in the grid's Tag
                // stays 0-based; for position 0, the label text and element names end in 1.
                var cellNumberAsStr = (cellPosition + 1).ToString(CultureInfo.CurrentCulture);

                // Border added for highlight border
                var cellBorderHightlight = new Border {SnapsToDevicePixels = true, BorderThickness = new Thickness(cellBorderThicknessHighlight), BorderBrush = Constants.CellBorderInactive, Name = "highlightBorder_" + cellNumberAsStr };

                // With Operate permission the highlight border takes drops, and it routes them to
                // monitor-level targets with the view id, whereas the cell grid routes its drops
                // to cell targets.
                if (_permission.HasFlag(Permission.Operate))
                {
                    cellBorderHightlight.AllowDrop = true;
                    cellBorderHightlight.DragEnter += CellHightlightBorder_DragEnter;
                    cellBorderHightlight.DragOver += CellHightlightBorder_DragOver;
                    cellBorderHightlight.Drop += CellHightlightBorder_Drop;
                }

                // Border added as defined by cell position, not for hightlight
                var cellBorder = new Border { SnapsToDevicePixels = true, BorderThickness = new Thickness(cellBorderThickness, cellBorderThickness, 0, 0), Name = "border_" + cellNumberAsStr, Tag = cellBorderHightlight };

                // The brush is a dynamic resource reference, so it follows theme changes. Because
                // the border thickness is set on the top and left only, each line between
                // neighbouring cells is drawn once, by the cell to the right or below.
                cellBorder.SetResourceReference(BorderBrushProperty, Constants.BorderBrushResourceName);

                // Using AutomationGrid here instead of Grid makes Interconnect clients able to record even if they only show the SmallTileImage. 
                // If recorder is offline it will not be able to record since there is no access to the monitor states in the recorder.
                // This can be fixed later by moving the monitors to the smart wall object, which is always online. 
                var cellGrid = new AutomationGrid { SnapsToDevicePixels = true, VerticalAlignment = VerticalAlignment.Stretch, HorizontalAlignment = HorizontalAlignment.Stretch, Tag = new VideoWallMonitorCellData { ViewId = newMonitor.ViewID, CellId = cellPosition }, Name = "Grid_" + cellNumberAsStr};

                // The label fills the grid and centers the number; the FontSize set here is only
                // the starting size, which FindFontSize may shrink.
                var cellLabel = new Label()
                {
                    VerticalAlignment = VerticalAlignment.Stretch,
                    HorizontalAlignment = HorizontalAlignment.Stretch,
                    HorizontalContentAlignment = HorizontalAlignment.Center,
                    VerticalContentAlignment = VerticalAlignment.Center,
                    Background = Brushes.Transparent,
                    Padding = new Thickness(0),
                    FontSize = Constants.FontSizeCellNumber,
                    Content = cellNumberAsStr,
                    Name = "MonitorLabel_" + cellNumberAsStr,
                };
                cellLabel.SetResourceReference(ForegroundProperty, "SmartWallTitleForegroundBrush");
                // Empty cells get the inactive background and, from CreateCellImage, no icon, so
                // they show only their number even on hover.
                if (currentView.ViewItems[cellPosition] is EmptyViewItem)
                {
                    cellGrid.SetResourceReference(BackgroundProperty, "SmartWallCellBackgroundInactiveBrush");
                }
                else
                {
                    cellGrid.SetResourceReference(BackgroundProperty, "SmartWallCellBackgroundActiveBrush");
                }

                // The icon starts hidden; hovering or a drag highlight shows it in place of the
                // number.
                var cellImage = CreateCellImage(currentView.ViewItems[cellPosition] as ViewItemBase);
                if (cellImage != null)
                {
                    cellImage.HorizontalAlignment = HorizontalAlignment.Center;
                    cellImage.VerticalAlignment = VerticalAlignment.Center;
                    cellImage.Visibility = Visibility.Hidden;
                    cellImage.Name = "CellImage_" + cellNumberAsStr;
                }

                if (_permission.HasFlag(Permission.Operate))
                {
                    cellGrid.AllowDrop = true;
                    cellGrid.DragEnter += Cell_DragEnter;
                    cellGrid.DragOver += Cell_DragOver;
                    cellGrid.DragLeave += Cell_DragLeave;
                    cellGrid.Drop += Cell_Drop;
                }

                // Hover, click preview and context menu are wired whatever the permission, unlike
                // the drop handlers above.
                cellGrid.MouseEnter += Cell_MouseEnter;
                cellGrid.MouseLeave += Cell_MouseLeave;
                cellGrid.MouseLeftButtonDown += Cell_MouseLeftButtonDown;
                cellGrid.ContextMenuOpening += Cell_ContextMenuOpening;

                _controllerManager?.ThemeController.AddWpfControl(this, false);

                Typeface faceLabel = new Typeface(cellLabel.FontFamily, cellLabel.FontStyle, cellLabel.FontWeight, cellLabel.FontStretch);
                // The text is measured with the main window's pixels-per-DIP, so
                // Application.Current.MainWindow must exist when the cells are built.
                var dpi = VisualTreeHelper.GetDpi(System.Windows.Application.Current.MainWindow).PixelsPerDip;
                FormattedText formatedTextLabel = new FormattedText(cellNumberAsStr, _xpscCultureInfo, cellLabel.FlowDirection, faceLabel, cellLabel.FontSize, cellLabel.Foreground, dpi);

                // Each entry is a fraction of the canvas. With a canvas of 400 by 300 and p at
                // Left 0.5, Top 0, Width 0.5, Height 0.5, the cell border is 200 by 150 placed at
                // (200, 0), and the label must fit into those sizes minus the left and top border
                // thickness.
                var p = newMonitor.SizeOfCellsInPecent[cellPosition];
                // The test passes when either side is positive, so only a cell with both width and
                // height zero or negative is logged and skipped.
                if (p.Width > 0 || p.Height > 0)
                {
                    var availableHeight = (p.Height * mainCanvas.Height);
                    var availableWidth = (p.Width * mainCanvas.Width);

                    // Compensate for the thickness of the cell border
                    var availableHeightInClientArea = availableHeight - cellBorder.BorderThickness.Top - cellBorder.BorderThickness.Bottom;
                    var availableWidthInClientArea = availableWidth - cellBorder.BorderThickness.Left - cellBorder.BorderThickness.Right;

                    // Compensate for a possible wrong font size given by fontpoint size
                    if (formatedTextLabel.Height > availableHeightInClientArea || formatedTextLabel.Width > availableWidthInClientArea)
                    {
                        // Shrinks the label only when it does not fit; a label that already fits
                        // keeps Constants.FontSizeCellNumber.
                        cellLabel.FontSize = FindFontSize(cellNumberAsStr, _xpscCultureInfo, cellLabel.FlowDirection, faceLabel, cellLabel.FontSize, cellLabel.Foreground, availableHeightInClientArea, availableWidthInClientArea);
                    }

                    // Make sure the image fits inside the splitted cell
                    if (cellImage != null)
                    {
                        // The icon square follows the final label font size, so in small cells the
                        // icon shrinks together with the number it replaces.
                        cellImage.Height = cellLabel.FontSize;
                        cellImage.Width = cellLabel.FontSize;
                    }

                    cellBorder.Width = availableWidth;
                    cellBorder.Height = availableHeight;

                    var topLeftX = p.Left * mainCanvas.Width;
                    var topLeftY = p.Top * mainCanvas.Height;

                    Canvas.SetLeft(cellBorder, topLeftX);
                    Canvas.SetTop(cellBorder, topLeftY);

                    Canvas.SetLeft(cellBorderHightlight, topLeftX);
                    Canvas.SetTop(cellBorderHightlight, topLeftY);

                    // Child order matters: FindCellLabel and FindCellImage take the first Label
                    // and Viewbox, and FindGridBorder takes the first Border, which is the
                    // highlight border added last, on top of the label and icon.
                    cellGrid.Children.Add(cellLabel);
                    if (cellImage != null)
                    {
                        cellGrid.Children.Add(cellImage);
                    }

                    cellBorder.Child = cellGrid;
                    cellGrid.Children.Add(cellBorderHightlight);

                    // Only the outer border is placed on the canvas; the grid and highlight border
                    // reach the visual tree through it, which is the nesting Shutdown walks.
                    mainCanvas.Children.Add(cellBorder);
                }
                else
                {
                    _logger.LogError("VideoWall: A cell in a monitor had a width or height that was 0 or less. This cell was not shown.");
                }
            }
        }

        /// <summary>
        /// The title grid carries VideoWallMonitorCellData just like a cell grid, with
        /// HEADER_CELL_ID as its cell id, so HandleDropOnCellGrid passes it to cell drop targets in
        /// the same way. The tag is always set, but drag handlers are added only with Operate
        /// permission.
        /// </summary>
        private void ConfigureTagAndSetupEventsForHeader(MonitorLayout newMonitor)
        {
            var titleGrid = Template.FindName("PART_TitleGrid", this) as Grid;
            if (titleGrid == null)
            {
                return;
            }

            titleGrid.Tag = new VideoWallMonitorCellData { ViewId = newMonitor.ViewID, CellId = VideoWallMonitorCellData.HEADER_CELL_ID };

            if (!_permission.HasFlag(Permission.Operate))
            {
                return;
            }

            titleGrid.AllowDrop = true;
            titleGrid.DragEnter += OnMonitorTitleDragEnter;
            titleGrid.DragOver += OnMonitorTitleDraggingInside;
            titleGrid.Drop += OnMonitorTitleDrop;
            titleGrid.DragLeave += OnMonitorTitleDragOutOf;
        }

        /// <summary>
        /// Removes handlers under the same permission test used when they were added; _permission
        /// is assigned only in the constructor.
        /// </summary>
        private void TearDownEventsForHeader()
        {
            if (!_permission.HasFlag(Permission.Operate))
            {
                return;
            }

            var titleGrid = Template.FindName("PART_TitleGrid", this) as Grid;
            if (titleGrid == null)
            {
                return;
            }

            titleGrid.DragEnter -= OnMonitorTitleDragEnter;
            titleGrid.DragOver -= OnMonitorTitleDraggingInside;
            titleGrid.Drop -= OnMonitorTitleDrop;
            titleGrid.DragLeave -= OnMonitorTitleDragOutOf;
        }

        #region Drag and Drop
        private void OnMonitorTitleDragEnter(object s, DragEventArgs e)
        {
            // The title shares the cell drag handling, so a drag onto the title is treated like a
            // drag onto a cell whose tag carries the header id; the cursor is set only on enter.
            HandleDraggingInsideCellGrid(e, true);
        }

        private void OnMonitorTitleDraggingInside(object s, DragEventArgs e)
        {
            HandleDraggingInsideCellGrid(e, false);
        }

        private void OnMonitorTitleDrop(object s, DragEventArgs e)
        {
            HandleDropOnCellGrid(e);
        }

        private void OnMonitorTitleDragOutOf(object s, DragEventArgs e)
        {
            HandleDraggingOutOfCellGrid(e);
        }

        private void CellHightlightBorder_DragEnter(object sender, DragEventArgs e)
        {
            // Highlight border drags take the monitor-level path, and enter and over are handled
            // identically.
            HandleDraggingInsideBorder(e);
        }

        private void CellHightlightBorder_DragOver(object sender, DragEventArgs e)
        {
            HandleDraggingInsideBorder(e);
        }

        private void CellHightlightBorder_Drop(object sender, DragEventArgs e)
        {
            HandleDropOnBorder(sender, e);
        }

        // Common methods for handling general drop events to both monitor title and cell

        private void HandleDraggingInsideBorder(DragEventArgs e)
        {
            // Clearing every allowed effect makes the default answer no drop; Copy is set below
            // only when a monitor target accepts the data. Marking the event handled keeps the
            // cell grid's drag handlers from running as it bubbles up.
            e.Effects &= ~e.AllowedEffects;
            e.Handled = true;

            // It should not be possible to make changes to a monitor content when the playback operations is running.
            if (!_workroom.WorkSpaceController.IsPlayback)
            {
                // The first monitor target, in _dropTargets order, whose CanHandle accepts the
                // data wins.
                var dropHandler = MonitorDropTargets.FirstOrDefault(dropTarget => dropTarget.CanHandle(e));

                IVideoWallDropTarget dt = dropHandler;
                if (dropHandler != null)
                {
                    dt.HighlightDropTarget(e);
                    e.Effects = DragDropEffects.Copy;
                }
            }
        }

        private void HandleDropOnBorder(object sender, DragEventArgs e)
        {
            // It should not be possible to make changes to a monitor content when the playback operations is running.
            if (!_workroom.WorkSpaceController.IsPlayback)
            {
                // When playback runs or no monitor target accepts the data, e.Handled stays false,
                // so the drop keeps bubbling to the cell grid's Drop handler, which then tries the
                // cell targets.
                if (sender is Border)
                {
                    var dropHandler = MonitorDropTargets.FirstOrDefault(i => i.CanHandle(e));
                    if (dropHandler != null)
                    {
                        dropHandler.HandleDrop(e, _viewId);
                        e.Handled = true;
                    }
                }
            }
        }
		#endregion

		#region Various events
        private void Cell_MouseEnter(object sender, MouseEventArgs e)
        {
            // The control's own OnMouseEnter runs first with the grid's event args. The number is
            // then swapped for the icon, and cells without an icon keep showing their number.
            OnMouseEnter(e);

            var cellGrid = sender as Grid;
            if (cellGrid != null)
            {
                var cellImage = FindCellImage(cellGrid);
                if (cellImage != null)
                {
                    cellImage.Visibility = Visibility.Visible;

                    var cellLabel = FindCellLabel(cellGrid);
                    if (cellLabel != null)
                    {
                        cellLabel.Visibility = Visibility.Hidden;
                    }
                }
            }

            e.Handled = true;
        }

        private void Cell_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            OnMouseLeftButtonDown(e);
            
            var cellGrid = sender as Grid;
            if (cellGrid != null && cellGrid.Tag is VideoWallMonitorCellData)
            {
                var cellData = cellGrid.Tag as VideoWallMonitorCellData;

                // The view is fetched again from live configuration by the tag's view id, so the
                // preview reflects the cell's current content rather than its content when the
                // cells were built.
                var currentView = _controllerManager.ApplicationController.Configuration.ViewGroupManager.GetView(cellData.ViewId.ToString());
                var viewItem = currentView.ViewItems[cellData.CellId] as ViewItemBase;

                // Empty cells open no preview, but the click is still marked handled below.
                if (viewItem != null && viewItem.GetType() != typeof(EmptyViewItem))
                {
                    _previewFloatingWindowController?.HidePreview(true);

                    // A new controller is created for each click, and the previous one is hidden
                    // first, so only one preview stays open.
                    _previewFloatingWindowController = new PreviewFloatingWindowController(_workroom.WindowManager);
                    OfflineSerializationData osd = null;
                    if (viewItem.NameId == "GisMapViewItem")
                    {
                        osd = new OfflineSerializationData {IsDragging = true};// don't create map overlay, because we have no MapOption here.
                    }
                    // The preview receives viewItem.Clone(osd), where osd stays null for every
                    // item type except the map item.
                    _previewFloatingWindowController.ViewItem = viewItem.Clone(osd);
                    _previewFloatingWindowController.ShowPreview();
                }

                e.Handled = true;
            }
        }

        private void Cell_MouseLeave(object sender, MouseEventArgs e)
        {
            OnMouseLeave(e);
            
            var cellGrid = sender as Grid;
            if (cellGrid != null)
            {
                var cellImage = FindCellImage(cellGrid);
                if (cellImage != null)
                {
                    cellImage.Visibility = Visibility.Hidden;
                }

                // The label is shown again even when the cell has no icon, undoing Cell_MouseEnter
                // in every case.
                var cellLabel = FindCellLabel(cellGrid);
                if (cellLabel != null)
                {
                    cellLabel.Visibility = Visibility.Visible;
                }

                _previewFloatingWindowController?.HidePreview(false); // set false, we are still in the Wall (cell) and we want a smooth transition to WindowController preview.
            }

            e.Handled = true;
        }
		#endregion

        // Common methods for drag-n-drop handling
        private double FindFontSize(string text, CultureInfo culture, FlowDirection flow, Typeface face, double fontSize, Brush foreground, double avaiHeight, double avaiWidth)
        {
            // Uses the same main window DPI as the first measurement so that the sizes compare
            // consistently.
            var dpi = VisualTreeHelper.GetDpi(System.Windows.Application.Current.MainWindow).PixelsPerDip;
            var helper = new FormattedText(text, culture, flow, face, fontSize, foreground, dpi);

            // Steps down in 0.5 increments until the measured text fits both limits. From a size
            // of 14 the loop can shrink down to 0.5; if the text still does not fit, 0.1 is
            // returned as a floor. A limit of zero or less can never be met, so such a cell gets
            // 0.1.
            var newsize = fontSize;

            while (helper.Height > avaiHeight || helper.Width > avaiWidth)
            {
                if (newsize > 0.5)
                {
                    newsize -= 0.5;
                    helper = new FormattedText(text, culture, flow, face, newsize, foreground, dpi);
                }
                else
                {
                    return 0.1;
                }
            }
            
            return newsize;
        }

        /// <summary>
        /// Searches direct children only and returns the first Label, or null when there is none;
        /// callers then simply skip the visibility change.
        /// </summary>
        private static Label FindCellLabel(Grid cellGrid)
        {
            foreach (var element in cellGrid.Children)
            {
                var cellLabel = element as Label;
                if (cellLabel != null)
                {
                    return cellLabel;
                }
            }

            return null;
        }

        /// <summary>
        /// Same search as FindCellLabel, for the first Viewbox, which is the cell icon.
        /// </summary>
        private static Viewbox FindCellImage(Grid cellGrid)
        {
            foreach (var element in cellGrid.Children)
            {
                var cellImage = element as Viewbox;
                if (cellImage != null)
                {
                    return cellImage;
                }
            }

            return null;
        }

        private Viewbox CreateCellImage(ViewItemBase viewItemBase)
        {
            // Empty items get no icon, which leaves the cell showing only its number.
            if (viewItemBase is EmptyViewItem)
            {
                return null;
            }

            string cellImageName;
            try
            {
                // A NullReferenceException raised while choosing the key falls back to the Unknown
                // key.
                cellImageName = SelectCellImageNameFor(viewItemBase);
            }
            catch (NullReferenceException)
            {
                cellImageName = "Unknown";
            }

            try
            {
                // FindResource searches this control's resources, including the merged icon
                // dictionary, and throws when the key is missing, which the catch below turns into
                // no icon.
                var image = FindResource(cellImageName) as Viewbox;
                if (image != null)
                {
	                // The shared resource is copied by writing it to XAML and parsing it back,
	                // because one element instance can have only one visual parent and each cell
	                // needs an icon of its own.
	                image = XamlReader.Parse(XamlWriter.Save(image)) as Viewbox;
                }
                return image;
            }
            catch (ResourceReferenceKeyNotFoundException)
            {
                return null; // if we cannot find the resource from the smartwall ViewItem, then cell remain blank
            }
        }

        /// <exception cref="NullReferenceException">If parameter viewBase is null</exception>
        [NotNull]
        private static string SelectCellImageNameFor(ViewItemBase viewItemBase)
        {
            var imageName = "Unknown";
            // Content type ids map to resource keys in VideoWallOverviewIcons.xaml. An unmapped
            // platform content type gets "DRARIVEL"; anything else gets "Unknown".
            var contentType = ContentTypesManager.GetContentTypeUsingViewItem(viewItemBase);

            string imageNameForContentType;
            if (!_cellImageNames.TryGetValue(contentType.Id, out imageNameForContentType))
            {
                if (contentType is PlatformContentType)
                {
                    imageName = "DRARIVEL";
                }
            }
            else
            {
                imageName = imageNameForContentType;
            }

            return imageName;
        }

        private void HandleDraggingInsideCellGrid(DragEventArgs e, bool setCursor)
        {
            // As on the border path, effects start cleared and the event is handled, so every
            // early return below leaves the drag showing no drop.
            e.Effects &= ~e.AllowedEffects;
            e.Handled = true;

            // It should not be possible to make changes to a monitor content when the playback operations is running.
            if (!_workroom.WorkSpaceController.IsPlayback && _controllerManager != null)
            {
                // Only drags that offer Copy are considered, and an accepted drag always reports
                // Copy.
                if (e.AllowedEffects.HasFlag(DragDropEffects.Copy))
                {
                    // Do not allow OverlayButtons to be dragged and dropped into an monitor that is disconnected (i.e. Not reachable anymore)
                    var monitor = _controllerManager.ApplicationController.VideoWallManager.GetMonitorById(_monitorID) ?? VideoOS.RemoteClient.Data.VideoWall.Monitor.NotAnObject;
                    // A missing or disconnected monitor refuses every drag, not only overlay
                    // buttons, because the return comes before any target is asked.
                    if (!monitor.IsConnected)
                    {
                        return;
                    }

                    // Cell targets are tried in _dropTargets order; the first match wins.
                    var dropHandler = CellDropTargets.FirstOrDefault(dropTarget => dropTarget.CanHandle(e));
                    if (dropHandler != null)
                    {                        
                        // setCursor is true only for DragEnter, so the cursor is set once per
                        // entry and not again on every DragOver.
                        if (setCursor)
                        {
                            dropHandler.SetDragCursor(e);
                        }

                        // The flag stays true until HandleDraggingOutOfCellGrid clears it on
                        // leave.
                        _controllerManager.MultiWindowController.DragOverInfo.DragOverIsInsideSmartWall = true;
                        dropHandler.HighlightDropTarget(e);
                        e.Effects = DragDropEffects.Copy;
                    }
                }
            }
        }

        /// <summary>
        /// Colors the grid's highlight border, its first Border child, and swaps the number for the
        /// icon as hover does; leave and drop reset the border to the inactive brush.
        /// </summary>
        internal void HighlightDropTargetCell(Grid cellGrid)
        {
            SetBorderBrush(cellGrid, ActiveBorderBrush());
            var cellImage = FindCellImage(cellGrid);
            if (cellImage != null)
            {
                cellImage.Visibility = Visibility.Visible;
                var cellLabel = FindCellLabel(cellGrid);
                if (cellLabel != null)
                {
                    cellLabel.Visibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// Colors the template's PART_Canvas_Border; drag leave and drop reset it to the inactive
        /// brush.
        /// </summary>
        internal void HighlightCanvas()
        {
            var border = FindCanvasBorder();
            if (border != null)
            {
                SetBorderBrush(border, ActiveBorderBrush());
            }
        }

        /// <summary>
        /// Returns the source itself when it is a Grid; otherwise it walks up logical parents until
        /// a parent is a Grid. Example: a drop on a cell's Label returns the cell grid holding it.
        /// Returns null when the source is not a FrameworkElement or has no Grid ancestor.
        /// </summary>
        internal Grid GetDropTargetCellBy(DragEventArgs e)
        {
            var cellGrid = e.Source as Grid;
            if (cellGrid == null)
            {
                // The loop body is empty: the iterator sets cellGrid from the current element's
                // Parent and then moves fe up one level, and the condition stops as soon as a Grid
                // is found.
                for (var fe = e.Source as FrameworkElement; fe != null && cellGrid == null; cellGrid = fe.Parent as Grid, fe = fe.Parent as FrameworkElement)
                    ;
            }
            return cellGrid;
        }

        private void HandleDraggingOutOfCellGrid(DragEventArgs e)
        {
            // It should not be possible to make changes to a monitor content when the playback operations is running.
            if (_workroom.WorkSpaceController.IsPlayback)
            {
                // During playback the leave is left unhandled and no highlight is reset.
                e.Handled = false;
                return;
            }

            // Undoes the flag set in HandleDraggingInsideCellGrid.
            _controllerManager.MultiWindowController.DragOverInfo.DragOverIsInsideSmartWall = false;

            var mainCanvas = Template.FindName("PART_Canvas", this) as Canvas;
            if (mainCanvas != null)
            {
                // Cursor.Position gives screen coordinates, which PointFromScreen maps into the
                // canvas. The No cursor is shown only within one cell border thickness t of a
                // canvas edge; on a canvas 400 wide that means X at or below t, or at or above 400
                // minus t.
                var posOnScreen = System.Windows.Forms.Cursor.Position;
                var posOnCanvas = mainCanvas.PointFromScreen(new Point(posOnScreen.X, posOnScreen.Y));

                if (posOnCanvas.X <= Constants.ThicknessOfCellBorder || posOnCanvas.Y <= Constants.ThicknessOfCellBorder ||
                    posOnCanvas.X >= mainCanvas.Width - Constants.ThicknessOfCellBorder || posOnCanvas.Y >= mainCanvas.Height - Constants.ThicknessOfCellBorder)
                {
                    Mouse.SetCursor(Cursors.No);
                }
            }

            var border = FindCanvasBorder();
            if (border != null)
            {
                SetBorderBrush(border, Constants.CellBorderInactive);
            }

            // The cell resolved from the event source gets its highlight cleared and its number
            // shown again.
            var cellGrid = GetDropTargetCellBy(e);
            if (cellGrid != null)
            {
                // Clear the border color for the one being dragged into, when dragged out into other windows
                SetBorderBrush(cellGrid, Constants.CellBorderInactive);

                var cellImage = FindCellImage(cellGrid);
                if (cellImage != null)
                {
                    cellImage.Visibility = Visibility.Hidden;
                }

                var cellLabel = FindCellLabel(cellGrid);
                if (cellLabel != null)
                {
                    cellLabel.Visibility = Visibility.Visible;
                }
            }

            e.Handled = true;
        }

        private void HandleDropOnCellGrid(DragEventArgs e)
        {
            // It should not be possible to make changes to a monitor content when the playback operations is running.
            if (_workroom.WorkSpaceController.IsPlayback)
            {
                e.Handled = false;
                return;
            }

            // Marked handled before the remaining checks, so a drop that reaches no target still
            // stops here.
            e.Handled = true;

            if (_controllerManager == null)
            {
                return;
            }

            var border = FindCanvasBorder();
            if (border != null)
            {
                SetBorderBrush(border, Constants.CellBorderInactive);
            }

            var cellGrid = GetDropTargetCellBy(e);
            if (cellGrid != null && e.Data != null)
            {
                SetBorderBrush(cellGrid, Constants.CellBorderInactive);
                
                var cellData = cellGrid.Tag as VideoWallMonitorCellData;
                // Nothing is passed on after a final Shutdown has cleared the positioner, or when
                // the grid has no cell data tag.
                if (_monitorPositionor == null || cellData == null)
                {
                    return;
                }

                var dropHandler = CellDropTargets.Where(dt => dt.CanHandle(e));

                // The loop returns after its first pass, so only the first matching cell target in
                // _dropTargets order receives the drop, together with the cell's view id and cell
                // id.
                foreach (var cellDropTarget in dropHandler)
                {
                    cellDropTarget.HandleDrop(e, cellData);
                    return;
                }

            }
        }

        /// <summary>
        /// Builds a new list on every read by filtering _dropTargets by interface; a target
        /// implementing both interfaces appears in both lists.
        /// </summary>
        public IList<DropTargets.IVideoWallCellDropTarget> CellDropTargets => _dropTargets.OfType<DropTargets.IVideoWallCellDropTarget>().ToList();

        public IList<DropTargets.IVideoWallMonitorDropTarget> MonitorDropTargets => _dropTargets.OfType<DropTargets.IVideoWallMonitorDropTarget>().ToList();

        internal void SetViewItemForCell(Guid viewId, int cellPosition, ViewItemBase viewItem)
        {
            // Resolves the monitor from the given view id rather than from _monitorID, then asks
            // the positioner to place the item in that cell of this wall.
            var monitor = _controllerManager.ApplicationController.VideoWallManager.GetMonitorByViewId(viewId);
            _monitorPositionor.SetNewViewItemInCell(_videoWallID, monitor, viewItem, cellPosition);
        }

        internal void SetViewItemForCell(Guid viewId, int cellPosition, string xmlViewItemState)
        {
            // Same path as the overload above, but the content arrives as serialized view item
            // state.
            var monitor = _controllerManager.ApplicationController.VideoWallManager.GetMonitorByViewId(viewId);
            _monitorPositionor.SetNewViewItemInCell(_videoWallID, monitor, xmlViewItemState, cellPosition);
        }

        internal void SetViewItemForMonitor(Guid viewId, string xmlViewItemState)
        {
            // Default to position 1
            SetViewItemForCell(viewId, 1, xmlViewItemState);
        }

        internal void SetViewLayoutForMonitor(Guid viewIdUsedInMonitor, Guid customIdViewLayout)
        {
            // The monitor's parent id is passed as the wall id, so the layout change is addressed
            // through the monitor found by view id, not through VideoWallID.
            var monitor = _controllerManager.ApplicationController.VideoWallManager.GetMonitorByViewId(viewIdUsedInMonitor);

            _controllerManager.ApplicationController.VideoWallManager.ChangeViewLayout(monitor.Parent.Id, monitor.Id, customIdViewLayout);
        }

        private void Cell_DragEnter(object sender, DragEventArgs e)
        {
            HandleDraggingInsideCellGrid(e, true);
        }

        private void Cell_DragOver(object sender, DragEventArgs e)
        {
            HandleDraggingInsideCellGrid(e, false);
        }

        private void Cell_DragLeave(object sender, DragEventArgs e)
        {
            HandleDraggingOutOfCellGrid(e);
        }

        private void Cell_Drop(object sender, DragEventArgs e)
        {
            HandleDropOnCellGrid(e);
        }

        /// <summary>
        /// Does nothing when either argument is null, which covers ActiveBorderBrush returning null
        /// for a resource that is not a Brush.
        /// </summary>
        private static void SetBorderBrush([CanBeNull] Border border, [CanBeNull] Brush borderBrush)
        {
            if (border == null || borderBrush == null)
            {
                return;
            }

            border.BorderBrush = borderBrush;
        }

        /// <summary>
        /// For a grid, the brush goes on its first Border child, which in a cell grid is the
        /// highlight border.
        /// </summary>
        private static void SetBorderBrush([CanBeNull] Grid cellGrid, [CanBeNull] Brush borderBrush)
        {
            var border = FindGridBorder(cellGrid);
            SetBorderBrush(border, borderBrush);
        }

        private static Border FindGridBorder(Grid cellGrid)
        {
            if (cellGrid == null || cellGrid.Children == null)
            {
                return null;
            }

            return cellGrid.Children.OfType<Border>().FirstOrDefault();
        }

        /// <summary>
        /// Looked up in the template on each call; returns null when the template has no such part,
        /// which SetBorderBrush tolerates.
        /// </summary>
        private Border FindCanvasBorder()
        {
            var border = Template.FindName("PART_Canvas_Border", this) as Border;
            return border;
        }

        /// <summary>
        ///     Creates a ContextMenu for either a cell in a monitor or the monitor itself 
        /// </summary>
        private void Cell_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // Do not open another context menu (i.e from the item in the cell) in the remote client scenario because it is not yet implemented
            e.Handled = CreateAndOpenContextMenu(sender as FrameworkElement, MenuType.CellMenu);
        }

        /// <summary>
        /// Returns true only when a menu was built and opened; Cell_ContextMenuOpening uses the
        /// result as Handled, so on false the normal context menu handling continues.
        /// </summary>
        private bool CreateAndOpenContextMenu(FrameworkElement frameworkElement, MenuType menuType)
        {
            // It should not be possible to make changes to a monitor content when the playback operations is running.
            if (_controllerManager == null || _workroom.WorkSpaceController.IsPlayback || frameworkElement == null)
            {
                return false;
            }

            if (menuType == MenuType.CellMenu)
            {
                // Only cell menus light the cell; Menu_Closed turns the highlight off again.
                SetBorderBrush(frameworkElement as Grid, ActiveBorderBrush());
            }

            // A fresh handler and menu are built on each call, using the current MonitorID and
            // VideoWallID.
            var handler = new ContextMenuHandling(_workroom, MonitorID, VideoWallID, _permission, this, _viewItem);
            var cellMenu = menuType == MenuType.CellMenu ? handler.CreateMonitorCellMenu() : handler.CreateMonitorMainMenu();

            cellMenu.PlacementTarget = frameworkElement;
            cellMenu.Closed += Menu_Closed;
            cellMenu.IsOpen = true;

            // The menu is also stored on the element, and Menu_Closed checks and clears it there.
            frameworkElement.ContextMenu = cellMenu;

            return true;
        }

        /// <summary>
        /// Event for when the context menu has been closed, either after some selection or by losing focus
        /// </summary>
        private void Menu_Closed(object sender, RoutedEventArgs e)
        {
            var contextMenu = sender as ContextMenu;
            if (contextMenu != null)
            {
                var cell = contextMenu.PlacementTarget as Grid;
                if (cell != null)
                {
                    // The border is reset only when the grid's current menu is absent or closed,
                    // so closing an older menu leaves the highlight of a newer, open one on the
                    // same grid.
                    if (cell.ContextMenu == null || (cell.ContextMenu != null && !cell.ContextMenu.IsOpen))
                    {
                        SetBorderBrush(cell, Constants.CellBorderInactive);
                        cell.ContextMenu = null; // When the menu was invoked via right click, reset it so border not remain blue (highlighted)
                    }
                    contextMenu.Closed -= Menu_Closed;
                }
            }
        }

        private Brush ActiveBorderBrush()
        {
            // Resolved on each call; a missing key throws, and a value that is not a Brush yields
            // null.
            return FindResource("SmartWallMonitorHighlight") as Brush;
        }

        public void SetTopLeft(Point topLeft)
        {
            // Sets attached Canvas positions, which take effect only while this control is a child
            // of a Canvas.
            Canvas.SetLeft(this, topLeft.X);
            Canvas.SetTop(this, topLeft.Y);
        }

        public void SetWidthHeight(Size size)
        {
            // Applies the template itself, so the size can be set before SetupMonitor has run.
            this.ApplyTemplate();
            // 20 is the title height used when the template has no title part; otherwise the
            // part's Height is used, and it needs to be a set number for the subtraction below to
            // give a usable result.
            var titleHeight = 20d;
            var titleGrid = Template.FindName("PART_TitleGrid", this) as FrameworkElement;
            if (titleGrid != null)
            {
                titleHeight = titleGrid.Height;
            }

            var mainCanvas = Template.FindName("PART_Canvas", this) as Canvas;
            if (mainCanvas == null)
            {
                return;
            }

            mainCanvas.Width = size.Width;
            // Example: a size of 400 by 300 with a title 20 high gives a 400 by 280 canvas; a size
            // shorter than the title gives a height of 0 instead of a negative value.
            mainCanvas.Height = Math.Max(0, size.Height - titleHeight);
        }

		#region Property change support
        public event PropertyChangedEventHandler PropertyChanged;
        
        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			// The name defaults to the caller's member name, but every call in this class passes
			// nameof(MonitorName) explicitly.
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
		#endregion
    }
}
