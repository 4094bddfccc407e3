/*
 * Runs a scrollable search over recorded sequences or bookmarks for the cameras of the selected
 * view item or of the whole selected view, and shows each hit as a row. A search builds a
 * retriever of the chosen kind, fills the camera maps and initializes both the retriever and the
 * smooth scroller. The scroller then asks for windows of rows by index, and the retriever reports
 * cursor bounds and results by index. These fill the cached row data that selection, the hover
 * preview, the time zone and the action panel all read. Most user and application events end in
 * UpdateUI, which recomputes which buttons are enabled from the radio buttons, the selection and
 * the camera rights.
 */
namespace VideoOS.RemoteClient.Application.UI.Panels.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Threading;
    using VideoOS.RemoteClient.Application.Controllers;
    using VideoOS.RemoteClient.Application.Data;
    using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
    using VideoOS.RemoteClient.Application.Data.SequencePreview;
    using VideoOS.RemoteClient.Application.UI.Bookmark;
    using VideoOS.RemoteClient.Application.UI.Common.RecordingPreview;
    using VideoOS.RemoteClient.Application.UI.Export;
    using VideoOS.RemoteClient.Application.UI.Panel.Controls.WPF;
    using VideoOS.Shared.ServerAPI;
    using VideoOS.UI.Common.Data;
    using VideoOS.UI.Common.Data.SequenceRetriever;
    using VideoOS.UI.Common.WPF.ContinuousSlider;
    using VideoOS.UI.Common.WPF.SmoothScroller;
    using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
    using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
    using SettingsDefinition = VideoOS.UI.Common.Data.Settings;

    /// <summary>
    /// Interaction logic for RecordingSearchControl.xaml
    /// </summary>
    public partial class RecordingSearchControl : UserControl
    {
        /// <summary>
        /// Cameras included in the current search, keyed by camera id. Headlines, previews and
        /// action handlers look up each entry's DeviceId here. It is rebuilt by every search and
        /// emptied by ClearItems.
        /// </summary>
        private Dictionary<Guid, Camera> _cameraDictionary = new Dictionary<Guid, Camera>();
        /// <summary>
        /// The view item that put each searched camera into the search. The preview takes its image
        /// quality, frame rate, aspect and motion settings from it. If a camera appears in several
        /// view items, only the first one found is kept.
        /// </summary>
        private Dictionary<Guid, CameraViewItem> _cameraViewItemDictionary = new Dictionary<Guid, CameraViewItem>();
        private VideoOS.UI.Common.Data.SequenceRetriever.ISequenceRetriever _sequenceRetriever;
        /// <summary>
        /// Row data keyed by scroller index, holding only the rows of the window the scroller asked
        /// for last. GetItemsEvent replaces it wholesale, so rows outside the current window are
        /// dropped.
        /// </summary>
        private Dictionary<int, RecordingItemData> _itemDataDictionary = new Dictionary<int, RecordingItemData>();
        /// <summary>
        /// int.MinValue serves as the no-selection marker, so SelectIndex skips the Min/Max range
        /// test for it. The arrow keys ignore it.
        /// </summary>
        private const int UNSELECTED_INDEX = int.MinValue;
        private int _selectedIndex = UNSELECTED_INDEX;
        /// <summary>
        /// Pixel buffer for the placeholder thumbnail, built on first use and then reused for every
        /// row whose thumbnail failed.
        /// </summary>
        private byte[] _noThumbnailImage;
        /// <summary>
        /// The selected row once it has an entry. It is null while no row is selected or while a
        /// selection waits for its results. The bookmark action handlers and UpdateUI read it.
        /// </summary>
        private RecordingItemData _selectedRecordingItemData;
        private IControllerManager _controllerManager;
        private DispatcherTimer _recordingPreviewDelayTimer = new DispatcherTimer();
        private RecordingPreviewWindow _recordingPreviewWindow;
        /// <summary>
        /// Set when SelectIndex picks a row whose entry has not arrived yet. The results handler
        /// then completes the selection and clears the flag.
        /// </summary>
        private bool _updateSelectionPropertiesPending;

        /// <summary>
        /// Initializes a new instance of the <see cref="RecordingSearchControl"/> class.
        /// </summary>
        public RecordingSearchControl(IControllerManager controllerManager)
        {
            // The named controls used below come from the XAML, so InitializeComponent must run
            // before any of them is touched.
            InitializeComponent();

            _controllerManager = controllerManager;
            _controllerManager.ApplicationController.SelectedViewItemChangedEvent += ApplicationController_SelectedViewItemChangedEvent;
            _controllerManager.ApplicationController.SelectedViewChangedEvent += ApplicationController_SelectedViewChangedEvent;
            _controllerManager.ApplicationController.ViewGroupModifiedEvent += ApplicationController_ViewGroupModifiedEvent;
            _controllerManager.ApplicationController.SystemInformationChangedEvent += ApplicationController_SystemInformationChangedEvent;
            _controllerManager.ApplicationController.BookmarkChangeEvent += ApplicationController_BookmarkChangeEvent;

            _smoothScroller.ItemRendererType = typeof(RecordingItemRenderer);

            // Hover delay before the preview window opens: 500 ms. Each mouse-over change restarts
            // it.
            _recordingPreviewDelayTimer.Interval = new TimeSpan(0, 0, 0, 0, 500);
            _recordingPreviewDelayTimer.Tick += _recordingPreviewDelayTimer_Tick;

            _controllerManager.ApplicationController.TimeZoneManager.SelectedTimeZoneChanged += TimeZoneManager_SelectedTimeZoneChanged;
            // The bookmark filter follows the selected time zone from the start. The time zone
            // handler keeps it in step afterwards.
            if (_bookmarkFilter != null)
            {
                _bookmarkFilter.TimeZone = _controllerManager.ApplicationController.TimeZoneManager.SelectedTimeZone;
                _bookmarkFilter.EnterKeyPressedEvent += _bookmarkFilter_EnterKeyPressedEvent;
            }
            // Sets the initial enabled states. UpdateUI returns at once while no system
            // information is loaded yet.
            UpdateUI();
        }

        private void ApplicationController_SystemInformationChangedEvent(object sender, VideoOS.RemoteClient.Application.Controllers.SystemInformationChangeEventArgs e)
        {
            // A changed system configuration makes every cached camera and row invalid. The whole
            // panel is therefore reset to its defaults: sequences mode, all cameras, no preview
            // and no details.
            ClearItems();

            _autoPreviewCheckBox.IsChecked = false;
            _showDetailsCheckBox.IsChecked = false;
            _sequencesRadioButton.IsChecked = true;
            _bookmarkFilter.Clear();
            _allCamerasRadioButton.IsChecked = true;

            _selectedRecordingItemData = null;

            UpdateUI();
            // Reapplies row layout and thumbnail fetching for the reset Show details state.
            UpdateShowDetails();
        }

        private void ApplicationController_ViewGroupModifiedEvent(object sender, VideoOS.RemoteClient.Application.Controllers.ViewSelection.ViewGroupEventArgs e)
        {
            UpdateUI();
        }

        private void ApplicationController_SelectedViewChangedEvent(object sender, ApplicationController.SelectedViewChangedEventArgs e)
        {
            UpdateUI();
        }

        private void ApplicationController_SelectedViewItemChangedEvent(object sender, ApplicationController.SelectedViewItemChangedEventArgs e)
        {
            UpdateUI();
        }

        private void ApplicationController_BookmarkChangeEvent(object sender, VideoOS.RemoteClient.Application.Controllers.BookmarkChangeEventArgs e)
        {
            // Only a bookmark search that includes the changed bookmark's camera is run again.
            // Sequence searches and unrelated cameras are left alone.
            if (_bookmarksRadioButton.IsChecked.GetValueOrDefault() && _cameraDictionary.ContainsKey(e.Bookmark.DeviceId))
            {
                // Closing first makes UpdateSequenceRetriever create a fresh BookmarkRetriever
                // rather than reinitializing the current one.
                CloseSequenseRetriever();
                DoSearch();
            }
        }

        private void _showDetailsCheckBox_CheckedChange(object sender, RoutedEventArgs e)
        {
            UpdateShowDetails();
        }

        private void _searchButton_Click(object sender, RoutedEventArgs e)
        {
            DoSearch();
        }

        private void TimeZoneManager_SelectedTimeZoneChanged(object sender, Managers.TimeZone.TimeZoneChangedEventArgs e)
        {
            if (_bookmarkFilter != null)
            {
                _bookmarkFilter.TimeZone = _controllerManager.ApplicationController.TimeZoneManager.SelectedTimeZone;
            }
            // Only the cached rows need reformatting. Rows fetched later are formatted in the
            // results handler with the new zone.
            foreach (RecordingItemData itemData in _itemDataDictionary.Values)
            {
                FormatTimestampTexts(itemData);
            }
        }

        private void _sequenceRetriever_ResultsReadyEvent(object sender, ResultsReadyEventArgs e)
        {
            foreach (ResultsReadyEventArgs.Result thumbAccess in e.Results)
            {
                // Results for indexes outside the cached window are ignored; the scroller no
                // longer shows them.
                if (_itemDataDictionary.ContainsKey(thumbAccess.Index))
                {
                    // The first usable result replaces the Searching text with the list.
                    _smoothScroller.Visibility = Visibility.Visible;
                    _noResultsTextBlock.Visibility = Visibility.Collapsed;
                    _searchingTextBlock.Visibility = Visibility.Collapsed;

                    RecordingItemData itemData = _itemDataDictionary[thumbAccess.Index];
                    itemData.LoadingVisibility = Visibility.Collapsed;

                    itemData.Entry = thumbAccess.Entry;
                    // The headline holds the camera name and the sequence length in seconds,
                    // rounded up. For example, 12.3 s shows as 13.
                    itemData.HeadlineText = string.Format(CultureInfo.CurrentCulture, RecordingSearchPanelControlResources.RecordingItemHeadlineText,
                        _cameraDictionary[thumbAccess.Thumb.CameraId].Name, Math.Ceiling(thumbAccess.Entry.TimeEnd.Subtract(thumbAccess.Entry.TimeBegin).TotalSeconds));
                    itemData.BeginTime = thumbAccess.Entry.TimeBegin;
                    itemData.TriggerTime = thumbAccess.Entry.TimeTrigged;
                    itemData.EndTime = thumbAccess.Entry.TimeEnd;

                    FormatTimestampTexts(itemData);


                    // In bookmark mode every entry is a BookmarkEntry, so the cast holds. The
                    // header text gets its UTC times rewritten into the selected time zone.
                    if (_bookmarksRadioButton.IsChecked.GetValueOrDefault())
                    {
                        itemData.BookmarkHeaderText = BookmarkUtils.FormatUtcTimeInString(((BookmarkEntry) thumbAccess.Entry).Bookmark.Header, _controllerManager.ApplicationController.TimeZoneManager.SelectedTimeZone);
                        itemData.BookmarkDescriptionText = ((BookmarkEntry) thumbAccess.Entry).Bookmark.Description;
                    }

                    // A thumbnail is stored only once per row. With the NoRecordingServer flag the
                    // row stays without one, so a later result for the same index can still fill
                    // it.
                    if (itemData.ThumbnailData == null)
                    {
                        if (thumbAccess.Thumb.ErrorFlag == ThumbData.ErrorFlagEnum.NoError)
                        {
                            itemData.ThumbnailData = thumbAccess.Thumb.ImageData;
                        }
                        else if (thumbAccess.Thumb.ErrorFlag != ThumbData.ErrorFlagEnum.NoRecordingServer) // Dont save thumbnails with this error flag, ie. reconnection problem.
                        {
                            itemData.ThumbnailData = GetNoThumbnailImage();
                        }
                    }

                    if (_updateSelectionPropertiesPending && itemData.Index == _selectedIndex)
                    {
                        // Like the direct path in SelectIndex, this path passes the trigger time
                        // in local time.
                        _controllerManager.BrowseController.SetBrowseTime(itemData.Entry.TimeTrigged.ToLocalTime(), true);
                        _updateSelectionPropertiesPending = false;
                        _selectedRecordingItemData = itemData;
                        itemData.SelectedVisibility = Visibility.Visible;
                    }
                }
            }
        }

        private byte[] GetNoThumbnailImage()
        {
            // Built once from the ImgRecSearchNoThumb resource. Its pixels are copied into a byte
            // array that rows use like fetched image data.
            if (_noThumbnailImage == null)
            {
                var image = TryFindResource("ImgRecSearchNoThumb") as System.Windows.Media.Imaging.BitmapImage;
                _noThumbnailImage = new byte[(int)(image.Width * image.Height * 4)];
                // The stride rounds bits up to whole bytes per row. For example, 100 pixels at 32
                // bpp gives (3200 + 7) / 8 = 400 bytes.
                image.CopyPixels(_noThumbnailImage, (image.PixelWidth * image.Format.BitsPerPixel + 7) / 8, 0);
            }
            return _noThumbnailImage;
        }

        private void _sequenceRetriever_CursorStateEvent(object sender, CursorStateEventArgs e)
        {
            if (e.State == CursorStateEventArgs.StateEnum.MinimumIndexFound)
            {
                // The minimum and maximum found give the first and last valid result indexes. Selection, preview
                // and the before/after markers are all checked against this range.
                _smoothScroller.MinIndex = e.Index;
            }
            else if (e.State == CursorStateEventArgs.StateEnum.MaximumIndexFound)
            {
                _smoothScroller.MaxIndex = e.Index;
            }
            else if (e.State == CursorStateEventArgs.StateEnum.AllCursorsNoSequences)
            {
                // With no sequences on any cursor, the range collapses to 0..0, and the list is
                // swapped for the No results text.
                _smoothScroller.MinIndex = 0;
                _smoothScroller.MaxIndex = 0;
                _smoothScroller.Visibility = Visibility.Collapsed;
                _noResultsTextBlock.Visibility = Visibility.Visible;
                _searchingTextBlock.Visibility = Visibility.Collapsed;
            }
        }

        private object[] _smoothScroller_GetItemsEvent(object sender, GetItemsEventArgs e)
        {
            // Before a search, or without system information, the scroller gets a placeholder
            // array of nulls of the requested length. For example, indexes 0..9 give 10 nulls.
            if (_controllerManager == null || _controllerManager.ApplicationController.SystemInformation == null || _sequenceRetriever == null)
            {
                return new object[(e.EndIndex - e.BeginIndex) + 1];
            }

            // A new dictionary is filled and then swapped in, so the cache ends up holding exactly
            // the requested window. Rows already known keep their data and thumbnails.
            Dictionary<int, RecordingItemData> itemDataDictionary = new Dictionary<int, RecordingItemData>(e.EndIndex - e.BeginIndex + 1);

            for (int index = e.BeginIndex; index <= e.EndIndex; index++)
            {
                RecordingItemData itemData;
                if (_itemDataDictionary.ContainsKey(index))
                {
                    itemData = _itemDataDictionary[index];
                }
                else
                {
                    itemData = new RecordingItemData(index);
                    itemData.LoadingVisibility = Visibility.Visible;

                    // New rows take the current sequence/bookmark and details layout at once.
                    UpdateRecordingItemContentVisibility(itemData);
                }

                // Rows below MinIndex or above MaxIndex lie past the first or last result. They
                // show the before or after marker instead of a loading indicator.
                if (index < _smoothScroller.MinIndex)
                {
                    itemData.BeforeVisibility = Visibility.Visible;
                    itemData.LoadingVisibility = Visibility.Collapsed;
                }
                else if (index > _smoothScroller.MaxIndex)
                {
                    itemData.AfterVisibility = Visibility.Visible;
                    itemData.LoadingVisibility = Visibility.Collapsed;
                }

                // A fresh row object for the selected index gets its highlight here, so the
                // highlight survives scrolling out and back in.
                if (index == _selectedIndex)
                {
                    itemData.SelectedVisibility = Visibility.Visible;
                }

                itemDataDictionary.Add(index, itemData);
            }

            _itemDataDictionary = itemDataDictionary;
            // The retriever is asked only for the part of the window inside the valid range. For
            // example, window 3..7 with MinIndex 5 and MaxIndex 6 requests 5..6.
            _sequenceRetriever.SetVisibleIndexes(Math.Max(_smoothScroller.MinIndex, e.BeginIndex), Math.Min(_smoothScroller.MaxIndex, e.EndIndex));

            return _itemDataDictionary.Values.ToArray();
        }

        private void _smoothScroller_ItemMouseClickEvent(object sender, ItemEventArgs e)
        {
            RecordingItemData itemData = e.Item as RecordingItemData;
            // Rows still loading, or marker rows without an entry, cannot be selected by clicking.
            if (itemData != null && (itemData.Entry != null))
            {
                SelectIndex(itemData.Index);
            }
            // Focus returns to the scroller so that the Up and Down keys in PreviewKeyDown reach
            // it after a click.
            _smoothScroller.Focus();
        }

        private void _smoothScroller_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            System.Diagnostics.Trace.WriteLine("_smoothScroller_PreviewKeyDown: " + e.Key);
            // Up and Down move the selection by one index and only when a row is already selected.
            // For example, from 5 Up asks for 4, which SelectIndex ignores if 4 < MinIndex.
            if (e.Key == Key.Up && _selectedIndex != UNSELECTED_INDEX)
            {
                SelectIndex(_selectedIndex - 1);
                e.Handled = true;
            }
            if (e.Key == Key.Down && _selectedIndex != UNSELECTED_INDEX)
            {
                SelectIndex(_selectedIndex + 1);
                e.Handled = true;
            }
        }

        private void _smoothScroller_MouseOverItemChangedEvent(object sender, ItemEventArgs e)
        {
            // With auto preview off, hovering does nothing. Any open preview stays until it closes
            // by itself.
            if (_autoPreviewCheckBox.IsChecked.GetValueOrDefault())
            {
                // Every hover change cancels the pending delay and closes the open preview first,
                // so at most one preview window exists.
                _recordingPreviewDelayTimer.IsEnabled = false;
                if (_recordingPreviewWindow != null)
                {
                    _recordingPreviewWindow.Close();
                }

                RecordingItemData itemData = _smoothScroller.MouseOverItem as RecordingItemData;
                // The delay restarts only for a loaded row inside the valid range. Ticking later
                // opens the preview for whatever row is then under the mouse.
                if (itemData != null && (itemData.Entry != null) &&
                    itemData.Index >= _smoothScroller.MinIndex && itemData.Index <= _smoothScroller.MaxIndex)
                {
                    _recordingPreviewDelayTimer.IsEnabled = true;
                }
            }
        }

        private void _recordingPreviewWindow_Closed(object sender, EventArgs e)
        {
            if (_recordingPreviewWindow != null)
            {
                // Detaching here drops the closed window, so Close is not called on it again from
                // the hover handler.
                _recordingPreviewWindow.Closed -= _recordingPreviewWindow_Closed;
                _recordingPreviewWindow = null;
            }
        }

        private void _recordingPreviewDelayTimer_Tick(object sender, EventArgs e)
        {
            // The timer fires once per hover; it is re-armed only by the next mouse-over change.
            _recordingPreviewDelayTimer.IsEnabled = false;

            RecordingItemData itemData = _smoothScroller.MouseOverItem as RecordingItemData;
            if (itemData != null && itemData.Index >= _smoothScroller.MinIndex && itemData.Index <= _smoothScroller.MaxIndex)
            {
                _recordingPreviewWindow = new RecordingPreviewWindow();
                _recordingPreviewWindow.Closed += _recordingPreviewWindow_Closed;

                Rect itemBounds = _smoothScroller.GetItemBounds(itemData);
                // The preview is placed to the right of this control, level with the bottom edge
                // of the hovered row, converted to screen coordinates.
                Point point = this.PointToScreen(new Point(this.ActualWidth + 160, itemBounds.Y + itemBounds.Height));

                // Entry device ids come from searched cameras, so both camera maps hold the key.
                CameraViewItem view = _cameraViewItemDictionary[itemData.Entry.DeviceId];
                BookmarkDetails bookmarkDetails = null;
                BookmarkEntry entry = itemData.Entry as BookmarkEntry;
                if (entry != null)
                {
                    bookmarkDetails = new BookmarkDetails
                    {
                        Bookmark = entry.Bookmark,
                        TimeZone = _controllerManager.ApplicationController.TimeZoneManager.SelectedTimeZone
                    };
                    // Bookmark rows add a details area of height 250 to the preview. For sequence
                    // rows bookmarkDetails stays null.
                    bookmarkDetails.Height = 250;
                }
                // Entry times are converted to UTC before they reach the preview window.
                _recordingPreviewWindow.Show(point, _cameraDictionary[itemData.Entry.DeviceId],
                                             itemData.Entry.TimeBegin.ToUniversalTime(),
                                             itemData.Entry.TimeTrigged.ToUniversalTime(),
                                             itemData.Entry.TimeEnd.ToUniversalTime(),
                                             bookmarkDetails,
                                             view.ImageQuality,
                                             view.FrameRate,
                                             view.MainTainImageAspectRatio,
                                             view.UpdateOnMotionOnly);
            }
        }

        private void _continuousSlider_DeviationChangedEvent(object sender, DeviationChangedEventArgs args)
        {
            // The slider's deviation is halved and its sign flipped to give the scroll speed. For
            // example, a deviation of 10 starts a scroll of -5.
            _smoothScroller.StartScroll(-args.Deviation / 2);
        }

        private void _continuousSlider_ScrollButtonClickedEvent(object sender, ScrollButtonClickedEventArgs args)
        {
            if (args.Direction == ButtonDirection.Up)
            {
                // Each scroll button moves the list by one page over 500 ms: up is -1, down is +1.
                _smoothScroller.ScrollPages(-1, new TimeSpan(0, 0, 0, 0, 500));
            }
            else
            {
                _smoothScroller.ScrollPages(+1, new TimeSpan(0, 0, 0, 0, 500));
            }
        }

        private void _sequencesRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            // Switching between sequences and bookmarks drops the retriever, the rows and the
            // camera maps. The old results don't fit the new row layout.
            ClearItems();
            UpdateUI();
        }

        private void _bookmarksRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            ClearItems();
            UpdateUI();
        }

        private void _selectedCameraRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            // The camera scope only changes whether Search is enabled. The current results stay
            // until the next search.
            UpdateUI();
        }

        private void _allCamerasRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            UpdateUI();
        }

        /// <summary>
        /// Event handler for "bookmark delete" button.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "The event handler is in fact called but FxCop failed to discover the reference.")]
        private void _bookmarkActionsPanel_DeleteButtonClickEvent(object sender, EventArgs e)
        {
            // The delete and edit buttons are enabled only in bookmark mode with a selected row,
            // so the selected entry is a BookmarkEntry here.
            VideoOS.Shared.ServerAPI.Bookmark bookmark = ((BookmarkEntry)_selectedRecordingItemData.Entry).Bookmark;
            BookmarkActionsPanel.HandleDeleteHelper(bookmark);
        }

        /// <summary>
        /// Event handler for "bookmark edit" button.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "The event handler is in fact called but FxCop failed to discover the reference.")]
        private void _bookmarkActionsPanel_EditButtonClickEvent(object sender, EventArgs e)
        {
            VideoOS.Shared.ServerAPI.Bookmark bookmark = ((BookmarkEntry)_selectedRecordingItemData.Entry).Bookmark;
            BookmarkActionsPanel.HandleEditHelper(bookmark);
        }

        /// <summary>
        /// Print single image function
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "The event handler is in fact called but FxCop failed to discover the reference.")]
        private void _bookmarkActionsPanel_PrintButtonClickEvent(object sender, EventArgs e)
        {
            // Printing uses the trigger time in local time. The bookmark is passed only when the
            // selected entry is one; for a sequence it stays null.
            Camera camera = _cameraDictionary[_selectedRecordingItemData.Entry.DeviceId];
            DateTime timeInLocalTime = _selectedRecordingItemData.Entry.TimeTrigged.ToLocalTime();

            VideoOS.Shared.ServerAPI.Bookmark bookmark = null;
            if (_selectedRecordingItemData.Entry is BookmarkEntry)
            {
                bookmark = ((BookmarkEntry)_selectedRecordingItemData.Entry).Bookmark;
            }

            BookmarkActionsPanel.HandlePrintHelper(camera, timeInLocalTime, bookmark);
        }

        /// <summary>
        /// Switches to "Export" tab and initializes the intervals.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "The event handler is in fact called but FxCop failed to discover the reference.")]
        private void _bookmarkActionsPanel_ExportButtonClickEvent(object sender, EventArgs e)
        {
            // Export covers the whole entry from begin to end, with the times passed as stored in
            // the entry.
            Camera camera = _cameraDictionary[_selectedRecordingItemData.Entry.DeviceId];
            DateTime timeBegintime = _selectedRecordingItemData.Entry.TimeBegin;
            DateTime timeEndTime = _selectedRecordingItemData.Entry.TimeEnd;

            BookmarkActionsPanel.HandleExportHelper(camera, timeBegintime, timeEndTime);
        }

        private void _bookmarkFilter_EnterKeyPressedEvent(object sender, EventArgs e)
        {
            DoSearch();
        }

        private void UpdateUI()
        {
            // Without system information there are no cameras or rights to judge, so every control
            // keeps its current state.
            if (_controllerManager == null || _controllerManager.ApplicationController.SystemInformation == null)
            {
                return;
            }
            // Without the master server's bookmark option, the bookmark controls are hidden and
            // sequences mode is forced.
            if (!_controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetMasterServerOptions().Bookmark)
            {
                _bookmarkAvailableControlsGrid.Visibility = Visibility.Hidden;
                _sequencesRadioButton.IsChecked = true;
            }
            else
            {
                _bookmarkAvailableControlsGrid.Visibility = Visibility.Visible;
            }

            _bookmarkFilter.IsEnabled = _bookmarksRadioButton.IsChecked.GetValueOrDefault();

            #region Update "Search" button state

            bool allowSearch = false;
            // In selected-camera mode, Search needs a CameraViewItem with a known camera. For
            // bookmark mode that camera also needs the BookmarkView right.
            if (_selectedCameraRadioButton.IsChecked.GetValueOrDefault())
            {
                if (_controllerManager.ApplicationController.SelectedViewItem != null && _controllerManager.ApplicationController.SelectedViewItem is CameraViewItem)
                {
                    CameraViewItem cameraViewItem = _controllerManager.ApplicationController.SelectedViewItem as CameraViewItem;
                    if (cameraViewItem != null)
                    {
                        if (cameraViewItem.CameraId != Guid.Empty)
                        {
                            Camera camera = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(cameraViewItem.CameraId);
                            if (camera != null)
                            {
                                if (_sequencesRadioButton.IsChecked.GetValueOrDefault() ||
                                    (_bookmarksRadioButton.IsChecked.GetValueOrDefault() && camera.CameraAccess.BookmarkView))
                                {
                                    allowSearch = true;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                if (_controllerManager.ApplicationController.SelectedView != null)
                {
                    // In all-cameras mode, one qualifying camera in the selected view enables
                    // Search. The loop stops at the first one.
                    foreach (object viewItem in _controllerManager.ApplicationController.SelectedView.ViewItems)
                    {
                        CameraViewItem cameraViewItem = viewItem as CameraViewItem;
                        if (cameraViewItem != null)
                        {
                            if (cameraViewItem.CameraId != Guid.Empty)
                            {
                                Camera camera = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(cameraViewItem.CameraId);
                                if (camera != null &&
                                    (_sequencesRadioButton.IsChecked.GetValueOrDefault() ||
                                     (_bookmarksRadioButton.IsChecked.GetValueOrDefault() && camera.CameraAccess.BookmarkView)))
                                {
                                    allowSearch = true;
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            _searchButton.IsEnabled = allowSearch;

            #endregion

            // Edit and delete only make sense for bookmarks, so in sequence mode they are hidden,
            // not just disabled.
            if (_bookmarksRadioButton.IsChecked.GetValueOrDefault())
            {
                _bookmarkActionsPanel.EditButtonVisibility = Visibility.Visible;
                _bookmarkActionsPanel.DeleteButtonVisibility = Visibility.Visible;
            }
            else
            {
                _bookmarkActionsPanel.EditButtonVisibility = Visibility.Hidden;
                _bookmarkActionsPanel.DeleteButtonVisibility = Visibility.Hidden;
            }

            #region Set permission properties

            bool printEnabled = false;
            bool exportEnabled = false;
            bool editEnabled = false;
            bool deleteEnabled = false;

            // Every action needs a completed selection. A selection still waiting for results
            // leaves all four buttons disabled.
            if (_selectedIndex != UNSELECTED_INDEX && _selectedRecordingItemData != null)
            {
                Camera camera = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(_selectedRecordingItemData.Entry.DeviceId);
                if (camera != null)
                {
                    // Export needs at least one export right on the camera and also
                    // ExportViewModel.IsExportAvailable.
                    if (camera.CameraAccess.ExportAvi || camera.CameraAccess.ExportJpeg || camera.CameraAccess.ExportDatabase)
                    {
                        if (ExportViewModel.IsExportAvailable)
                        {
                            exportEnabled = true;
                        }
                    }
                    // Printing needs no camera right beyond the camera being known.
                    printEnabled = true;
                    if (_bookmarksRadioButton.IsChecked.GetValueOrDefault())
                    {
                        if (camera.CameraAccess.BookmarkDelete)
                        {
                            deleteEnabled = true;
                        }
                        if (camera.CameraAccess.BookmarkEdit)
                        {
                            editEnabled = true;
                        }
                    }
                }
            }

            _bookmarkActionsPanel.PrintButtonIsEnabled = printEnabled;
            _bookmarkActionsPanel.ExportButtonIsEnabled = exportEnabled;
            _bookmarkActionsPanel.EditButtonIsEnabled = editEnabled;
            _bookmarkActionsPanel.DeleteButtonIsEnabled = deleteEnabled;

            #endregion
        }

        private void UpdateShowDetails()
        {
            if (_sequenceRetriever != null)
            {
                _sequenceRetriever.IsThumbFetchingEnabled = _showDetailsCheckBox.IsChecked.GetValueOrDefault();
                // The retriever is asked again for the cached range so thumbnails are fetched or
                // dropped at once. First and Last take the cache's enumeration order; an empty
                // cache sends nothing.
                if (_itemDataDictionary.Count > 0)
                {
                    _sequenceRetriever.SetVisibleIndexes(_itemDataDictionary.Keys.First(), _itemDataDictionary.Keys.Last());
                }
            }

            // Each cached row gets the new content layout. Rows fetched later get it in
            // GetItemsEvent.
            _itemDataDictionary.Values.ToList().ForEach(UpdateRecordingItemContentVisibility);
            UpdateItemSize();
        }

        private void UpdateItemSize()
        {
            // Row heights per mode: sequences 78 with details and 40 without; bookmarks 102 with
            // details and 59 without.
            if (_sequencesRadioButton.IsChecked.GetValueOrDefault())
            {
                if (_showDetailsCheckBox.IsChecked.GetValueOrDefault())
                {
                    _smoothScroller.ItemSize = new Size(double.MaxValue, 78);
                }
                else
                {
                    _smoothScroller.ItemSize = new Size(double.MaxValue, 40);
                }
            }
            else
            {
                if (_showDetailsCheckBox.IsChecked.GetValueOrDefault())
                {
                    _smoothScroller.ItemSize = new Size(double.MaxValue, 102);
                }
                else
                {
                    _smoothScroller.ItemSize = new Size(double.MaxValue, 59);
                }
            }
        }

        private void ClearItems()
        {
            // Closing the retriever first unsubscribes its events, so no results arrive into the
            // emptied cache.
            CloseSequenseRetriever();
            // Deselects through SelectIndex so that UpdateUI disables the action buttons.
            SelectIndex(UNSELECTED_INDEX);
            _itemDataDictionary.Clear();
            _smoothScroller.Close();
            _smoothScroller.Visibility = Visibility.Collapsed;
            _searchingTextBlock.Visibility = Visibility.Collapsed;
            _noResultsTextBlock.Visibility = Visibility.Collapsed;
            _cameraDictionary.Clear();
            _cameraViewItemDictionary.Clear();
        }

        private void DoSearch()
        {
            // Until the first result or the no-results state arrives, only the Searching text is
            // shown.
            _smoothScroller.Visibility = Visibility.Collapsed;
            _noResultsTextBlock.Visibility = Visibility.Collapsed;
            _searchingTextBlock.Visibility = Visibility.Visible;

            // Reuses the retriever if it already matches the mode, or else replaces it. It is
            // initialized again below in both cases.
            UpdateSequenceRetriever();
            _itemDataDictionary.Clear();
            SelectIndex(UNSELECTED_INDEX);

            // New dictionaries rather than Clear, so the camera sets are built from the current
            // view and scope.
            _cameraDictionary = new Dictionary<Guid, Camera>();
            _cameraViewItemDictionary = new Dictionary<Guid, CameraViewItem>();

            if (_selectedCameraRadioButton.IsChecked.GetValueOrDefault())
            {
                // Selected-camera mode assumes the selected view item is a CameraViewItem, as
                // UpdateUI requires before it enables Search.
                CameraViewItem cameraViewItem = (CameraViewItem)_controllerManager.ApplicationController.SelectedViewItem;
                Guid cameraId = cameraViewItem.CameraId;
                Camera camera = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(cameraId);
                _cameraDictionary.Add(cameraId, camera);
                _cameraViewItemDictionary.Add(cameraId, cameraViewItem);
            }
            else
            {
                foreach (object viewItem in _controllerManager.ApplicationController.SelectedView.ViewItems)
                {
                    CameraViewItem cameraViewItem = viewItem as CameraViewItem;
                    if (cameraViewItem != null)
                    {
                        if (cameraViewItem.CameraId != Guid.Empty)
                        {
                            Guid cameraId = cameraViewItem.CameraId;
                            Camera camera = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(cameraId);
                            // A camera that appears in several view items is added once; the first
                            // view item wins. In bookmark mode, cameras without the BookmarkView
                            // right are left out.
                            if (camera != null && !_cameraDictionary.ContainsKey(cameraId))
                            {
                                if (_sequencesRadioButton.IsChecked.GetValueOrDefault() ||
                                     (_bookmarksRadioButton.IsChecked.GetValueOrDefault() && camera.CameraAccess.BookmarkView))
                                {
                                    _cameraDictionary.Add(cameraId, camera);
                                    _cameraViewItemDictionary.Add(cameraId, cameraViewItem);
                                }
                            }
                        }
                    }
                }
            }

            if (_sequenceRetriever is RecordingRetriever)
            {
                ((RecordingRetriever)_sequenceRetriever).Initialize(_controllerManager.BrowseController.BrowseTime.ToUniversalTime(), _cameraDictionary.Keys.ToArray(), 0, 0, CursorParameters.GetEventInRecordingSequence(TimeSpan.Zero), DateTime.MinValue, DateTime.MaxValue);
            }
            else
            {
                // Bookmark searches take their time interval from the filter.
                DateTime timeIntervalBegin = _bookmarkFilter.TimeIntervalBegin;
                DateTime timeIntervalEnd = _bookmarkFilter.TimeIntervalEnd;

                string[] domainUsernames = new string[0];
                // With the own-bookmarks-only option, the search is restricted to the current
                // domain user. Otherwise an empty user list is passed.
                if (_bookmarkFilter.UserBookmarskOnly)
                {
                    domainUsernames = new string[1] {_controllerManager.ServerCommandController.DomainAndUser};
                }

                DateTime timeCursorPosition = _controllerManager.BrowseController.BrowseTime;
                // The start position is clamped into the filter interval. For example, browse time
                // 10:00 with an interval of 11:00 to 12:00 starts at 11:00.
                if (timeCursorPosition < timeIntervalBegin)
                {
                    timeCursorPosition = timeIntervalBegin;
                }
                if (timeCursorPosition > timeIntervalEnd)
                {
                    timeCursorPosition = timeIntervalEnd;
                }
                ((BookmarkRetriever)_sequenceRetriever).Initialize(
                    timeCursorPosition.ToUniversalTime(), 
                    0, 
                    0,
                    _cameraDictionary.Keys.ToArray(),
                    timeIntervalBegin.ToUniversalTime(),
                    timeIntervalEnd.ToUniversalTime(),
                    domainUsernames,
                    _bookmarkFilter.SearchText);
            }

            // The scroller is reset after the retriever is set up, so its first item requests
            // reach the new search.
            _smoothScroller.Initialize();
            UpdateItemSize();
        }

        private void UpdateSequenceRetriever()
        {
            if (_sequenceRetriever != null)
            {
                // A retriever of the wrong kind for the current mode is closed, so a new one is
                // built below.
                if ((_sequencesRadioButton.IsChecked.GetValueOrDefault() && !(_sequenceRetriever is RecordingRetriever)) ||
                    (_bookmarksRadioButton.IsChecked.GetValueOrDefault() && !(_sequenceRetriever is BookmarkRetriever)))
                {
                    CloseSequenseRetriever();
                }
            }
            if (_sequenceRetriever == null)
            {
                if (_sequencesRadioButton.IsChecked.GetValueOrDefault())
                {
                    _sequenceRetriever = new RecordingRetriever(SettingsDefinition.Instance);
                }
                else
                {
                    _sequenceRetriever = new BookmarkRetriever(SettingsDefinition.Instance);
                }
                // A new retriever takes the current details setting and gets both event handlers.
                // CloseSequenseRetriever removes them again.
                _sequenceRetriever.IsThumbFetchingEnabled = _showDetailsCheckBox.IsChecked.GetValueOrDefault();
                _sequenceRetriever.ResultsReadyEvent += _sequenceRetriever_ResultsReadyEvent;
                _sequenceRetriever.CursorStateEvent += _sequenceRetriever_CursorStateEvent;
            }
        }

        private void CloseSequenseRetriever()
        {
            if (_sequenceRetriever != null)
            {
                // After Close, both handlers are detached and the field nulled. A later search
                // then builds a new retriever.
                _sequenceRetriever.Close();
                _sequenceRetriever.ResultsReadyEvent -= _sequenceRetriever_ResultsReadyEvent;
                _sequenceRetriever.CursorStateEvent -= _sequenceRetriever_CursorStateEvent;
                _sequenceRetriever = null;
            }
        }

        private void SelectIndex(int index)
        {
            // Real indexes outside MinIndex..MaxIndex are ignored. Only the no-selection marker
            // passes without a range check.
            if ((index != UNSELECTED_INDEX) && ((index < _smoothScroller.MinIndex) || (index > _smoothScroller.MaxIndex)))
            {
                return;
            }

            // Reselecting the current index changes nothing here, but UpdateUI below still runs.
            if (_selectedIndex != index)
            {
                if (index != UNSELECTED_INDEX)
                {
                    RecordingItemData itemData;
                    _itemDataDictionary.TryGetValue(index, out itemData);
                    // The old row's highlight is removed before the new row is checked, including
                    // when the new row is still loading.
                    if (_selectedIndex != UNSELECTED_INDEX && _itemDataDictionary.ContainsKey(_selectedIndex))
                    {
                        _itemDataDictionary[_selectedIndex].SelectedVisibility = Visibility.Collapsed;
                    }

                    if (itemData != null && (itemData.Entry != null))
                    {
                        _selectedIndex = index;
                        _selectedRecordingItemData = null;
                        itemData.SelectedVisibility = Visibility.Visible;

                        // Selecting a loaded row moves the application's browse time to its
                        // trigger time in local time. It then scrolls the row into view over 500
                        // ms.
                        _controllerManager.BrowseController.SetBrowseTime(itemData.Entry.TimeTrigged.ToLocalTime(), true);

                        _selectedRecordingItemData = itemData;
                        _smoothScroller.ScrollToVisible(_selectedRecordingItemData, new TimeSpan(0, 0, 0, 0, 500));
                    }
                    else
                    {
                        // The row has no entry yet, so the selection is finished later by the
                        // results handler. _selectedIndex records the requested row.
                        _selectedIndex = index;
                        _selectedRecordingItemData = null;
                        _updateSelectionPropertiesPending = true;
                    }
                }
                else
                {
                    // Clearing the selection leaves any old row highlight untouched. The callers
                    // clear or replace the row cache around it.
                    _selectedIndex = index;
                    _selectedRecordingItemData = null;
                }
            }

            UpdateUI();
        }

        private void UpdateRecordingItemContentVisibility(RecordingItemData recordingItemData)
        {
            // Exactly one of the four content variants is visible: sequence or bookmark, simple or
            // detailed. Thumbnails show only in detailed mode.
            if (_sequencesRadioButton.IsChecked.GetValueOrDefault())
            {
                if (_showDetailsCheckBox.IsChecked.GetValueOrDefault())
                {
                    recordingItemData.ContentSequenseSimpleVisibility = Visibility.Hidden;
                    recordingItemData.ContentSequenseDetailsVisibility = Visibility.Visible;

                    recordingItemData.ContentBookmarkSimpleVisibility = Visibility.Hidden;
                    recordingItemData.ContentBookmarkDetailsVisibility = Visibility.Hidden;

                    recordingItemData.ContentThumbnailVisibility = Visibility.Visible;
                }
                else
                {
                    recordingItemData.ContentSequenseSimpleVisibility = Visibility.Visible;
                    recordingItemData.ContentSequenseDetailsVisibility = Visibility.Hidden;

                    recordingItemData.ContentBookmarkSimpleVisibility = Visibility.Hidden;
                    recordingItemData.ContentBookmarkDetailsVisibility = Visibility.Hidden;

                    recordingItemData.ContentThumbnailVisibility = Visibility.Hidden;
                }
            }
            else
            {
                if (_showDetailsCheckBox.IsChecked.GetValueOrDefault())
                {
                    recordingItemData.ContentSequenseSimpleVisibility = Visibility.Hidden;
                    recordingItemData.ContentSequenseDetailsVisibility = Visibility.Hidden;

                    recordingItemData.ContentBookmarkSimpleVisibility = Visibility.Hidden;
                    recordingItemData.ContentBookmarkDetailsVisibility = Visibility.Visible;

                    recordingItemData.ContentThumbnailVisibility = Visibility.Visible;
                }
                else
                {
                    recordingItemData.ContentSequenseSimpleVisibility = Visibility.Hidden;
                    recordingItemData.ContentSequenseDetailsVisibility = Visibility.Hidden;

                    recordingItemData.ContentBookmarkSimpleVisibility = Visibility.Visible;
                    recordingItemData.ContentBookmarkDetailsVisibility = Visibility.Hidden;

                    recordingItemData.ContentThumbnailVisibility = Visibility.Hidden;
                }
            }
        }

        private void FormatTimestampTexts(RecordingItemData recordingItemData)
        {
            // Uses the selected time zone at call time, so a zone change must call this again for
            // cached rows.
            TimeZoneInfo timeZone = _controllerManager.ApplicationController.TimeZoneManager.SelectedTimeZone;
            // DateTime.MinValue marks a time not yet filled in by a result. Its text is then left
            // as it is.
            if (recordingItemData.BeginTime != DateTime.MinValue)
            {
                recordingItemData.BeginTimeText = VideoOS.Utilities.DateTimeHelper.DateTimeFormatter.ConvertAndFormat("G", timeZone, recordingItemData.BeginTime);
            }
            if (recordingItemData.TriggerTime != DateTime.MinValue)
            {
                recordingItemData.TriggerTimeText = VideoOS.Utilities.DateTimeHelper.DateTimeFormatter.ConvertAndFormat("G", timeZone, recordingItemData.TriggerTime);
            }
            if (recordingItemData.EndTime != DateTime.MinValue)
            {
                recordingItemData.EndTimeText = VideoOS.Utilities.DateTimeHelper.DateTimeFormatter.ConvertAndFormat("G", timeZone, recordingItemData.EndTime);
            }
        }
    }
}
