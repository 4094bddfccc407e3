using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.Shared.ServerAPI;
using VideoOS.UI.Common.Data.SequenceRetriever;
using VideoOS.UI.Common.WPF.ContinuousSlider;
using VideoOS.UI.Common.WPF.SmoothScroller;
using VideoOS.RemoteClient.Application.UI.Bookmark;
using System.Windows.Media.Imaging;
using VideoOS.RemoteClient.Application.UI.Export;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Data.SequencePreview;
using VideoOS.RemoteClient.Application.Managers.TimeZone;
using VideoOS.RemoteClient.Application.UI.Common.RecordingPreview;
using System.Windows.Threading;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Application.UI.Panel.Controls.WPF
{
    /// <summary>
    /// Interaction logic for RecordingSearchControl.xaml
    /// </summary>
    public partial class RecordingSearchControl : UserControl
    {
        #region Private fields

        private ISequenceRetriever _sequenceRetriever;
        private Dictionary<Guid, Camera> _cameraDictionary = new Dictionary<Guid, Camera>();
        private Dictionary<Guid, CameraViewItem> _cameraViewItemDictionary = new Dictionary<Guid, CameraViewItem>();
        private Dictionary<int, RecordingItemData> _itemDataDictionary = new Dictionary<int, RecordingItemData>();
        private byte[] _noThumbnailImage;
        private int _selectedIndex = Int32.MinValue;
        private RecordingItemData _selectedRecordingItemData;
        private ControllerManager _controllerManager;
        private DispatcherTimer _recordingPreviewDelayTimer = new DispatcherTimer();
        private RecordingPreviewWindow _recordingPreviewWindow;
        private bool _updateSelectionPropertiesPending;

        #endregion

        #region Public methods

        public void Init(ControllerManager controllerManager)
        {
            _controllerManager = controllerManager;
            _controllerManager.ThemeController.AddWpfControl(this, true);

            _controllerManager.ApplicationController.SelectedViewItemChangedEvent += ApplicationController_SelectedViewItemChangedEvent;
            _controllerManager.ApplicationController.SelectedViewChangedEvent += ApplicationController_SelectedViewChangedEvent;
            _controllerManager.ApplicationController.ViewGroupModifiedEvent += ApplicationController_ViewGroupModifiedEvent;
            _controllerManager.ApplicationController.SystemInformationChangedEvent += ApplicationController_SystemInformationChangedEvent;
            _controllerManager.ApplicationController.BookmarkChangeEvent += ApplicationController_BookmarkChangeEvent;

            _smoothScroller.ItemRendererType = typeof(RecordingItemRenderer);

            // Hover previews open only after the mouse stays on an item for 500 ms.
            _recordingPreviewDelayTimer.Interval = new TimeSpan(0, 0, 0, 0, 500);
            _recordingPreviewDelayTimer.Tick += _recordingPreviewDelayTimer_Tick;

            _controllerManager.ApplicationController.TimeZoneManager.SelectedTimeZoneChanged += TimeZoneManager_SelectedTimeZoneChanged;
            if (_bookmarkFilter != null)
            {
                _bookmarkFilter.TimeZone = _controllerManager.ApplicationController.TimeZoneManager.SelectedTimeZone;
            }

            UpdateUI();
        }

        #endregion

        #region Constructor

        public RecordingSearchControl()
        {
            InitializeComponent();

            // Speed up by drawing in software
            Loaded += (object sender, RoutedEventArgs e) =>
            {
                System.Windows.PresentationSource source = PresentationSource.FromVisual(this);
                if (source != null)
                {
                    System.Windows.Interop.HwndTarget target = source.CompositionTarget as System.Windows.Interop.HwndTarget;
                    if (target != null)
                    {
                        target.RenderMode = System.Windows.Interop.RenderMode.SoftwareOnly;
                    }
                }
            };
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Called when default system has been changed
        /// </summary>
        /// <param name="sender">
        /// The object calling
        /// </param>
        /// <param name="e">
        /// Arguments for the event
        /// </param>
        private void ApplicationController_SystemInformationChangedEvent(object sender, EventArgs e)
        {
            // A system change resets every option to its default and drops all results, because
            // cameras and rights may differ.
            ClearItems();

            _autoPreviewCheckBox.IsChecked = false;
            _showDetailsCheckBox.IsChecked = false;
            _sequencesRadioButton.IsChecked = true;
            _bookmarkFilter.Clear();
            _allCamerasRadioButton.IsChecked = true;

            _selectedRecordingItemData = null;

            UpdateUI();
            UpdateShowDetails();
        }

        /// <summary>
        /// Called when a view group has been modified
        /// </summary>
        /// <param name="sender">
        /// The object calling
        /// </param>
        /// <param name="e">
        /// Arguments for the event
        /// </param>
        private void ApplicationController_ViewGroupModifiedEvent(object sender, VideoOS.RemoteClient.Application.Controllers.ViewSelection.ViewGroupEventArgs e)
        {
            UpdateUI();
        }

        /// <summary>
        /// Called when a selected view has been changed
        /// </summary>
        /// <param name="sender">
        /// The object calling
        /// </param>
        /// <param name="e">
        /// Arguments for the event
        /// </param>
        private void ApplicationController_SelectedViewChangedEvent(object sender, ApplicationController.SelectedViewChangedEventArgs e)
        {
            UpdateUI();
        }

        /// <summary>
        /// Called when the selected camera has been changed
        /// </summary>
        /// <param name="sender">
        /// The object calling
        /// </param>
        /// <param name="e">
        /// Arguments for the event
        /// </param>
        private void ApplicationController_SelectedViewItemChangedEvent(object sender, ApplicationController.SelectedViewItemChangedEventArgs e)
        {
            UpdateUI();
        }

        /// <summary>
        /// Called when a bookmark changes
        /// </summary>
        /// <param name="sender">
        /// The object calling
        /// </param>
        /// <param name="e">
        /// Arguments for the event
        /// </param>
        private void ApplicationController_BookmarkChangeEvent(object sender, VideoOS.RemoteClient.Application.Controllers.BookmarkChangeEventArgs e)
        {
            // Update if we are in bookmark mode and the change intersects with one of our cameras
            if (_bookmarksRadioButton.IsChecked.GetValueOrDefault() && _cameraDictionary.ContainsKey(e.Bookmark.DeviceId))
            {
                CloseSequenseRetriever();
                DoSearch();
            }
        }

        /// <summary>
        /// Listning for Checked or Unchecked event on the "Show details" checkbox,
        /// - used to toggle the "Show details" state
        /// </summary>
        /// <param name="sender">
        /// The object calling
        /// </param>
        /// <param name="e">
        /// Arguments for the event
        /// </param>
        private void _showDetailsCheckBox_CheckedChange(object sender, RoutedEventArgs e)
        {
            UpdateShowDetails();
        }

        /// <summary>
        /// Listning for Click event on the "Search" button,
        /// - used to start a search
        /// </summary>
        /// <param name="sender">
        /// The object calling
        /// </param>
        /// <param name="e">
        /// Arguments for the event
        /// </param>
        private void _searchButton_Click(object sender, RoutedEventArgs e)
        {
            DoSearch();
        }

        /// <summary>
        /// Listning for SelectedTimeZoneChanged event
        /// </summary>
        /// <param name="sender">
        /// The object calling
        /// </param>
        /// <param name="e">
        /// Arguments for the event
        /// </param>
        void TimeZoneManager_SelectedTimeZoneChanged(object sender, TimeZoneChangedEventArgs e)
        {
            if (_bookmarkFilter != null)
            {
                _bookmarkFilter.TimeZone = _controllerManager.ApplicationController.TimeZoneManager.SelectedTimeZone;
            }

            foreach (var itemData in _itemDataDictionary.Values)
            {
                FormatTimestampTexts(itemData);
            }
        }

        /// <summary>
        /// Listning for requested results from any sequence retriever
        /// </summary>
        /// <param name="sender">
        /// The object calling
        /// </param>
        /// <param name="e">
        /// Arguments for the event
        /// </param>
        private void _sequenceRetriever_ResultsReadyEvent(object sender, ResultsReadyEventArgs e)
        {
            foreach (var result in e.Results)
            {
                // Check if the index preent in the dictionary
                if (_itemDataDictionary.ContainsKey(result.Index))
                {
                    _smoothScroller.Visibility = Visibility.Visible;
                    _noResultsTextBlock.Visibility = Visibility.Collapsed;
                    _searchingTextBlock.Visibility = Visibility.Collapsed;

                    // Get the existing item data
                    var itemData = _itemDataDictionary[result.Index];

                    itemData.LoadingVisibility = Visibility.Collapsed;
                    itemData.Entry = result.Entry;
                    // Duration in the headline is rounded up to whole seconds, e.g. 12.2 s shows
                    // as 13. A camera id missing from _cameraDictionary would throw here.
                    itemData.HeadlineText = string.Format(RecordingSearchPanelControlWPFResources.RecordingItemHeadlineText, _cameraDictionary[result.Thumb.CameraId].Name, Math.Ceiling(result.Entry.TimeEnd.Subtract(result.Entry.TimeBegin).TotalSeconds));
                    itemData.BeginTime = result.Entry.TimeBegin;
                    itemData.TriggerTime = result.Entry.TimeTrigged;
                    itemData.EndTime = result.Entry.TimeEnd;

                    FormatTimestampTexts(itemData);

                    // The cast assumes a bookmark-mode search always uses a BookmarkRetriever that
                    // yields BookmarkEntry results.
                    if (_bookmarksRadioButton.IsChecked.GetValueOrDefault())
                    {
                        BookmarkEntry bookmarkEntry = (BookmarkEntry)result.Entry;
                        itemData.BookmarkHeaderText = bookmarkEntry.Bookmark.Header;
                        itemData.BookmarkDescriptionText = bookmarkEntry.Bookmark.Description;
                    }

                    // A thumbnail is set only once per item. A failed fetch gets the placeholder
                    // image, while NotAvailable leaves it null so a later result can still fill
                    // it.
                    if (itemData.ThumbnailData == null)
                    {
                        if (result.Thumb.ErrorFlag == ThumbData.ErrorFlagEnum.NoError)
                        {
                            itemData.ThumbnailData = result.Thumb.ImageData;
                        }
                        else if (result.Thumb.ErrorFlag != ThumbData.ErrorFlagEnum.NotAvailable)
                        {
                            itemData.ThumbnailData = GetNoThumbnailImage();
                        }
                    }

                    // Check if we have a selected item data waiting for initialization
                    if (_updateSelectionPropertiesPending && itemData.Index == _selectedIndex)
                    {
                        _controllerManager.BrowseController.SetBrowseTime(itemData.Entry.TimeTrigged.ToLocalTime(), true);
                        _updateSelectionPropertiesPending = false;
                        _selectedRecordingItemData = itemData;
                        itemData.SelectedVisibility = Visibility.Visible;
                    }
                }
            }
        }

        /// <summary>
        /// Creates or returns the no thumbnail image
        /// </summary>
        /// <returns>
        /// Byte array containing the image data
        /// </returns>
        private byte[] GetNoThumbnailImage()
        {
            if (_noThumbnailImage == null)
            {
                // Get the bitmap image from resources
                var img = TryFindResource("ImgRecSearchNoThumb") as BitmapImage;

                // Allocate the byte array
                _noThumbnailImage = new byte[(int)(img.Width * img.Height * 4d)];

                // Copy the image pixels to the byte array
                img.CopyPixels(_noThumbnailImage, (img.PixelWidth * img.Format.BitsPerPixel + 7) / 8, 0);
            }

            // Return the resulting image
            return _noThumbnailImage;
        }

        /// <summary>
        /// Called when the search retriever has updated the state of a cursor
        /// </summary>
        /// <param name="sender">
        /// The object calling
        /// </param>
        /// <param name="e">
        /// Arguments for the event
        /// </param>
        private void _sequenceRetriever_CursorStateEvent(object sender, CursorStateEventArgs e)
        {
            // "Last" sets MinIndex and "First" sets MaxIndex. Indexes therefore run from the last
            // result (lowest) up to the first (highest), and items outside that range show the
            // before/after markers.
            if (e.State == CursorStateEventArgs.StateEnum.Last)
            {
                _smoothScroller.MinIndex = e.Index;
            }
            else if (e.State == CursorStateEventArgs.StateEnum.First)
            {
                _smoothScroller.MaxIndex = e.Index;
            }
            else if (e.State == CursorStateEventArgs.StateEnum.Empty)
            {
                _smoothScroller.MinIndex = 0;
                _smoothScroller.MaxIndex = 0;

                _smoothScroller.Visibility = Visibility.Collapsed;
                _noResultsTextBlock.Visibility = Visibility.Visible;
                _searchingTextBlock.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Called by the SmootScroller when new items ara needed.
        /// </summary>
        /// <param name="sender">
        /// The object calling
        /// </param>
        /// <param name="e">
        /// Event arguments including the begin and end indexes
        /// </param>
        /// <returns></returns>
        private object[] _smoothScroller_GetItemsEvent(object sender, GetItemsEventArgs e)
        {
            // Until Init has run, a system is known and a retriever exists, the scroller gets null
            // placeholders, one per requested index, e.g. 10..19 gives 10.
            if (_controllerManager == null || _controllerManager.ApplicationController.SystemInformation == null || _sequenceRetriever == null)
            {
                // Return dummy items until the initialization is completed properly
                return new object[e.EndIndex - e.BeginIndex + 1];
            }

            // Create a temporary dictionary
            Dictionary<int, RecordingItemData> itemDataDictionary = new Dictionary<int, RecordingItemData>(e.EndIndex - e.BeginIndex + 1);

            for (int i = e.BeginIndex; i <= e.EndIndex; i++)
            {
                RecordingItemData itemData;

                // Check if the index preent in the dictionary
                if (_itemDataDictionary.ContainsKey(i))
                {
                    // Get the existing item data
                    itemData = _itemDataDictionary[i];
                }
                else
                {
                    // No item data preset
                    // Create a new item data without any sequence data
                    itemData = new RecordingItemData(i);
                    itemData.LoadingVisibility = Visibility.Visible;

                    // Update visibility
                    UpdateRecordingItemContentVisibility(itemData);
                }

                // Update visibility properties
                if (i < _smoothScroller.MinIndex)
                {
                    itemData.BeforeVisibility = Visibility.Visible;
                    itemData.LoadingVisibility = Visibility.Collapsed;
                }
                else if (i > _smoothScroller.MaxIndex)
                {
                    itemData.AfterVisibility = Visibility.Visible;
                    itemData.LoadingVisibility = Visibility.Collapsed;
                }

                if (i == _selectedIndex)
                {
                    itemData.SelectedVisibility = Visibility.Visible;
                }

                // Cache the item in the temporary dictionary
                itemDataDictionary.Add(i, itemData);
            }

            // Save the new dictionary
            _itemDataDictionary = itemDataDictionary;

            // The retriever is asked only for the part of the window inside the result range, e.g.
            // window 5..20 with range 0..12 requests 5..12.
            var beginIndex = Math.Max(_smoothScroller.MinIndex, e.BeginIndex);
            var endIndex = Math.Min(_smoothScroller.MaxIndex, e.EndIndex);

            // Call the sequence retriever with the new index selection
            _sequenceRetriever.SetVisibleIndexes(beginIndex, endIndex);

            return _itemDataDictionary.Values.ToArray();
        }

        /// <summary>
        /// Called when an item in the SmootScroller is clicked
        /// </summary>
        /// <param name="sender">
        /// The object calling
        /// </param>
        /// <param name="e">
        /// Arguments for the event
        /// </param>
        private void _smoothScroller_ItemMouseClickEvent(object sender, ItemEventArgs e)
        {
            var itemData = e.Item as RecordingItemData;
            if (itemData != null && itemData.Entry != null)
            {
                SelectIndex(itemData.Index);
            }

            // This is to make sure the smooth scroller has mouse focus
            _smoothScroller.Focus();
        }

        /// <summary>
        /// Called when a key has been pressed
        /// </summary>
        /// <param name="sender">
        /// The object calling
        /// </param>
        /// <param name="e">
        /// The KeyEventArgs
        /// </param>
        private void _smoothScroller_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            Trace.WriteLine("_smoothScroller_PreviewKeyDown: " + e.Key);

            if (e.Key == Key.Up && _selectedIndex != Int32.MinValue)
            {
                // Arrow keys move only when something is selected. SelectIndex ignores moves past
                // MinIndex or MaxIndex.
                SelectIndex(_selectedIndex - 1);
                e.Handled = true;
            }
            if (e.Key == Key.Down && _selectedIndex != Int32.MinValue)
            {
                SelectIndex(_selectedIndex + 1);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Called when the a new item has been moused over in the SmootScroller
        /// </summary>
        /// <param name="sender">
        /// The object calling
        /// </param>
        /// <param name="e">
        /// Arguments for the event
        /// </param>
        private void _smoothScroller_MouseOverItemChangedEvent(object sender, ItemEventArgs e)
        {
            // Only show preview if the "Show preview when mouse over" is enabled
            if (_autoPreviewCheckBox.IsChecked.GetValueOrDefault())
            {
                // Any pending preview is cancelled and an open one closed on each hover change.
                // The timer restarts only for a loaded item within the result range.
                _recordingPreviewDelayTimer.IsEnabled = false;

                if (_recordingPreviewWindow != null)
                {
                    _recordingPreviewWindow.Close();
                }

                var itemData = _smoothScroller.MouseOverItem as RecordingItemData;
                if (itemData != null && itemData.Entry != null && itemData.Index >= _smoothScroller.MinIndex && itemData.Index <= _smoothScroller.MaxIndex)
                {
                    _recordingPreviewDelayTimer.IsEnabled = true;
                }
            }
        }

        /// <summary>
        /// Called when the RecordingPreviewWindow has been closed
        /// </summary>
        /// <param name="sender">
        /// The object calling
        /// </param>
        /// <param name="e">
        /// Arguments for the event
        /// </param>
        private void _recordingPreviewWindow_Closed(object sender, EventArgs e)
        {
            if (_recordingPreviewWindow != null)
            {
                // The handler is unhooked and the reference dropped, so a closed window is never
                // reused or closed twice.
                _recordingPreviewWindow.Closed -= _recordingPreviewWindow_Closed;
                _recordingPreviewWindow = null;
            }
        }

        /// <summary>
        /// Show recording preview window after the timer delay period
        /// </summary>
        /// <param name="sender">
        /// The object calling
        /// </param>
        /// <param name="e">
        /// Arguments for the event
        /// </param>
        private void _recordingPreviewDelayTimer_Tick(object sender, EventArgs e)
        {
            // The timer is one-shot. The item is re-read at tick time, so the preview matches
            // where the mouse is after the 500 ms delay.
            _recordingPreviewDelayTimer.IsEnabled = false;

            var itemData = _smoothScroller.MouseOverItem as RecordingItemData;
            if (itemData != null && itemData.Index >= _smoothScroller.MinIndex && itemData.Index <= _smoothScroller.MaxIndex)
            {
                _recordingPreviewWindow = new RecordingPreviewWindow();
                _recordingPreviewWindow.Closed += _recordingPreviewWindow_Closed;

                var itemBounds = _smoothScroller.GetItemBounds(itemData);
                // The preview is placed 160 px to the right of the control, level with the bottom
                // of the hovered item, in screen coordinates.
                var point = PointToScreen(new Point(ActualWidth + 160, itemBounds.Y + itemBounds.Height));

                var cameraViewItem = _cameraViewItemDictionary[itemData.Entry.DeviceId];

                BookmarkDetails bookmarkDetails = null;
                var bookmarkEntry = itemData.Entry as BookmarkEntry;
                if (bookmarkEntry != null)
                {
                    bookmarkDetails = new BookmarkDetails { Bookmark = bookmarkEntry.Bookmark, TimeZone = _controllerManager.ApplicationController.TimeZoneManager.SelectedTimeZone, Height = 250 };
                }
                _recordingPreviewWindow.Show(point, _cameraDictionary[itemData.Entry.DeviceId], itemData.Entry.TimeBegin.ToUniversalTime(), itemData.Entry.TimeTrigged.ToUniversalTime(), itemData.Entry.TimeEnd.ToUniversalTime(), bookmarkDetails,
                                             cameraViewItem.ImageQuality, cameraViewItem.FrameRate, cameraViewItem.MainTainImageAspectRatio, cameraViewItem.UpdateOnMotionOnly);
            }
        }

        /// <summary>
        /// Called when the user has changed the scroll deviation on the ContinuousSlider in the SmootScroller
        /// </summary>
        /// <param name="sender">
        /// The object calling
        /// </param>
        /// <param name="args">
        /// Event arguments including the deviation
        /// </param>
        private void _continuousSlider_DeviationChangedEvent(object sender, DeviationChangedEventArgs args)
        {
            // Update scroll speed
            _smoothScroller.StartScroll((0 - args.Deviation) / 2);
        }

        /// <summary>
        /// Called when the a forward or backwards button has been clicked on the ContinuousSlider in the SmootScroller
        /// </summary>
        /// <param name="sender">
        /// The object calling
        /// </param>
        /// <param name="args">
        /// Event arguments including the deviation
        /// </param>
        private void _continuousSlider_ScrollButtonClickedEvent(object sender, ScrollButtonClickedEventArgs args)
        {
            if (args.Direction == ButtonDirection.Backward)
            {
                _smoothScroller.ScrollPages(-1, new TimeSpan(0, 0, 0, 0, 500));
            }
            else
            {
                _smoothScroller.ScrollPages(1, new TimeSpan(0, 0, 0, 0, 500));
            }
        }

        /// <summary>
        /// Called when the sequences radio button has been checked
        /// </summary>
        /// <param name="sender">
        /// The object calling
        /// </param>
        /// <param name="e">
        /// Arguments for the event
        /// </param>
        private void _sequencesRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            ClearItems();
            UpdateUI();
        }

        /// <summary>
        /// Called when the bookmarks radio button has been checked
        /// </summary>
        /// <param name="sender">
        /// The object calling
        /// </param>
        /// <param name="e">
        /// Arguments for the event
        /// </param>
        private void _bookmarksRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            ClearItems();
            UpdateUI();
        }

        /// <summary>
        /// Called when the selected camera radio button has been checked
        /// </summary>
        /// <param name="sender">
        /// The object calling
        /// </param>
        /// <param name="e">
        /// Arguments for the event
        /// </param>
        private void _selectedCameraRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            UpdateUI();
        }

        /// <summary>
        /// Called when the all cameras radio button has been checked
        /// </summary>
        /// <param name="sender">
        /// The object calling
        /// </param>
        /// <param name="e">
        /// Arguments for the event
        /// </param>
        private void _allCamerasRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            UpdateUI();
        }

        /// <summary>
        /// Called when the bookmark action panel delete button has been clicked
        /// </summary>
        /// <param name="sender">
        /// The object calling
        /// </param>
        /// <param name="e">
        /// Arguments for the event
        /// </param>
        private void _bookmarkActionsPanel_DeleteButtonClickEvent(object sender, EventArgs e)
        {
            // Delete and Edit assume the selected item is a BookmarkEntry. UpdateUI enables these
            // buttons only in bookmark mode with a selection.
            VideoOS.Shared.ServerAPI.Bookmark bookmark = ((BookmarkEntry)_selectedRecordingItemData.Entry).Bookmark;
            BookmarkActionsPanel.HandleDeleteHelper(bookmark);
        }

        /// <summary>
        /// Called when the bookmark action panel edit button has been clicked
        /// </summary>
        /// <param name="sender">
        /// The object calling
        /// </param>
        /// <param name="e">
        /// Arguments for the event
        /// </param>
        private void _bookmarkActionsPanel_EditButtonClickEvent(object sender, EventArgs e)
        {
            VideoOS.Shared.ServerAPI.Bookmark bookmark = ((BookmarkEntry)_selectedRecordingItemData.Entry).Bookmark;
            BookmarkActionsPanel.HandleEditHelper(bookmark);
        }

        /// <summary>
        /// Called when the bookmark action panel print button has been clicked
        /// </summary>
        /// <param name="sender">
        /// The object calling
        /// </param>
        /// <param name="e">
        /// Arguments for the event
        /// </param>
        private void _bookmarkActionsPanel_PrintButtonClickEvent(object sender, EventArgs e)
        {
            Camera camera = _cameraDictionary[_selectedRecordingItemData.Entry.DeviceId];
            // Printing uses the trigger time, while export uses the begin and end times
            // unconverted.
            DateTime timestamp = _selectedRecordingItemData.Entry.TimeTrigged.ToLocalTime();
            VideoOS.Shared.ServerAPI.Bookmark bookmark = null;
            if (_selectedRecordingItemData.Entry is BookmarkEntry)
            {
                bookmark = ((BookmarkEntry)_selectedRecordingItemData.Entry).Bookmark;
            }
            BookmarkActionsPanel.HandlePrintHelper(camera, timestamp, bookmark);
        }

        /// <summary>
        /// Called when the bookmark action panel export button has been clicked
        /// </summary>
        /// <param name="sender">
        /// The object calling
        /// </param>
        /// <param name="e">
        /// Arguments for the event
        /// </param>
        private void _bookmarkActionsPanel_ExportButtonClickEvent(object sender, EventArgs e)
        {
            Camera camera = _cameraDictionary[_selectedRecordingItemData.Entry.DeviceId];
            DateTime startTimestamp = _selectedRecordingItemData.Entry.TimeBegin;
            DateTime endTimestamp = _selectedRecordingItemData.Entry.TimeEnd;

            BookmarkActionsPanel.HandleExportHelper(camera, startTimestamp, endTimestamp);
        }

        /// <summary>
        /// Update user interface
        /// </summary>
        private void UpdateUI()
        {
            if (_controllerManager == null || _controllerManager.ApplicationController.SystemInformation == null)
            {
                return;
            }

            // Check to bookmark search is available
            var masterServerOptions = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetMasterServerOptions();
            // When the master server lacks bookmark support, the bookmark controls are hidden and
            // the mode is forced back to sequences. That fires the sequences Checked handler,
            // which clears the results.
            if (!masterServerOptions.Bookmark)
            {
                _bookmarkAvailableControlsGrid.Visibility = Visibility.Collapsed;
                _sequencesRadioButton.IsChecked = true;
            }
            else
            {
                _bookmarkAvailableControlsGrid.Visibility = Visibility.Visible;
            }

            _bookmarkFilter.IsEnabled = _bookmarksRadioButton.IsChecked.GetValueOrDefault();

            // Check if a valid Search context is present
            // Start of by assuming no we don't have a valid search context
            var validSearchContext = false;

            if (_selectedCameraRadioButton.IsChecked.GetValueOrDefault())
            {
                if (_controllerManager.ApplicationController.SelectedViewItem != null && _controllerManager.ApplicationController.SelectedViewItem is CameraViewItem)
                {
                    var cameraViewItem = _controllerManager.ApplicationController.SelectedViewItem as CameraViewItem;
                    if (cameraViewItem != null && cameraViewItem.CameraId != Guid.Empty)
                    {
                        var camera = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(cameraViewItem.CameraId);
                        if (camera != null && (_sequencesRadioButton.IsChecked.GetValueOrDefault() || (_bookmarksRadioButton.IsChecked.GetValueOrDefault() && camera.CameraAccess.BookmarkView)))
                        {
                            validSearchContext = true;
                        }
                    }
                }
            }
            else if (_controllerManager.ApplicationController.SelectedView != null)
            {
                foreach (var viewItem in _controllerManager.ApplicationController.SelectedView.ViewItems)
                {
                    var cameraViewItem = viewItem as CameraViewItem;
                    if (cameraViewItem != null && cameraViewItem.CameraId != Guid.Empty)
                    {
                        var camera = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(cameraViewItem.CameraId);
                        if (camera != null && (_sequencesRadioButton.IsChecked.GetValueOrDefault() || (_bookmarksRadioButton.IsChecked.GetValueOrDefault() && camera.CameraAccess.BookmarkView)))
                        {
                            validSearchContext = true;
                            break;
                        }
                    }
                }
            }

            // Update search button
            _searchButton.IsEnabled = validSearchContext;

            // Update automatic bookmark panel buttos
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

            // Check the selected item
            var printEnabled = false;
            var exportEnabled = false;
            var editEnabled = false;
            var deleteEnabled = false;

            // Action buttons stay disabled until a selected item with a loaded entry exists.
            if (_selectedIndex != Int32.MinValue && _selectedRecordingItemData != null)
            {
                var selectedCamera = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(_selectedRecordingItemData.Entry.DeviceId);
                if (selectedCamera != null)
                {
                    // Check if we have recording playback access
                    if (selectedCamera.CameraAccess.ExportAvi || selectedCamera.CameraAccess.ExportJpeg || selectedCamera.CameraAccess.ExportDatabase)
                    {
                        // Check if the export dialog is supported on the users system
                        if (ExportDialog.IsExportAvailable)
                        {
                            exportEnabled = true;
                        }
                    }

                    // Printing is always available
                    printEnabled = true;

                    // Check if we are in bookmark mode
                    if (_bookmarksRadioButton.IsChecked.GetValueOrDefault())
                    {
                        // Check if we are allowed to delete the item
                        if (selectedCamera.CameraAccess.BookmarkDelete)
                        {
                            deleteEnabled = true;
                        }

                        // Check if we are allowed to edit the item
                        if (selectedCamera.CameraAccess.BookmarkEdit)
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
        }

        /// <summary>
        /// Update the ShowDetails state including all UI changes related to the "Show detailse" checkbox
        /// </summary>
        private void UpdateShowDetails()
        {
            if (_sequenceRetriever != null)
            {
                _sequenceRetriever.IsThumbFetchingEnabled = _showDetailsCheckBox.IsChecked.GetValueOrDefault();
                // Visible indexes are sent only when the cache holds items, so nothing is sent
                // before the scroller has requested any items.
                if (_itemDataDictionary.Count > 0)
                {
                    _sequenceRetriever.SetVisibleIndexes(_itemDataDictionary.Keys.First(), _itemDataDictionary.Keys.Last());
                }
            }

            // Update visibility for al RecordingItemData
            _itemDataDictionary.Values.ToList().ForEach(UpdateRecordingItemContentVisibility);

            // Update the item size
            UpdateItemSize();
        }

        /// <summary>
        /// Update the size of the items (dependant on "Show details")
        /// </summary>
        private void UpdateItemSize()
        {
            // Row heights depend on both mode and details. Bookmark rows are taller, e.g. 59
            // against 40 without details and 102 against 78 with details.
            if (_sequencesRadioButton.IsChecked.GetValueOrDefault())
            {
                if (_showDetailsCheckBox.IsChecked.GetValueOrDefault())
                {
                    _smoothScroller.ItemSize = new Size(Double.MaxValue, 78);
                }
                else
                {
                    _smoothScroller.ItemSize = new Size(Double.MaxValue, 40);
                }
            }
            else
            {
                if (_showDetailsCheckBox.IsChecked.GetValueOrDefault())
                {
                    _smoothScroller.ItemSize = new Size(Double.MaxValue, 102);
                }
                else
                {
                    _smoothScroller.ItemSize = new Size(Double.MaxValue, 59);
                }
            }
        }

        /// <summary>
        /// Clear items, reset UI and close the sequence retriever
        /// </summary>
        private void ClearItems()
        {
            // The retriever is closed first so no further results arrive while the caches below
            // are cleared.
            CloseSequenseRetriever();

            SelectIndex(Int32.MinValue);
            _itemDataDictionary.Clear();

            _smoothScroller.Close();
            _smoothScroller.Visibility = Visibility.Collapsed;
            _searchingTextBlock.Visibility = Visibility.Collapsed;
            _noResultsTextBlock.Visibility = Visibility.Collapsed;

            _cameraDictionary.Clear();
            _cameraViewItemDictionary.Clear();
        }

        /// <summary>
        /// Start search with a new sequence retriever
        /// </summary>
        private void DoSearch()
        {
            _smoothScroller.Visibility = Visibility.Collapsed;
            _noResultsTextBlock.Visibility = Visibility.Collapsed;
            _searchingTextBlock.Visibility = Visibility.Visible;

            // The retriever is replaced if the search mode changed, before the caches are reset.
            // Closing an old one unhooks its events, so stale results cannot reach the new caches.
            UpdateSequenceRetriever();

            _itemDataDictionary.Clear();
            SelectIndex(Int32.MinValue);

            // New dictionary instances are created rather than cleared, so the search starts with
            // an empty camera set.
            _cameraDictionary = new Dictionary<Guid, Camera>();
            _cameraViewItemDictionary = new Dictionary<Guid, CameraViewItem>();

            if (_selectedCameraRadioButton.IsChecked.GetValueOrDefault())
            {
                // Selected item

                var cameraViewItem = (CameraViewItem)_controllerManager.ApplicationController.SelectedViewItem;
                var cameraId = cameraViewItem.CameraId;

                var camera = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(cameraId);
                _cameraDictionary.Add(cameraId, camera);

                _cameraViewItemDictionary.Add(cameraId, cameraViewItem);
            }
            else
            {
                // All items

                foreach (var viewItem in _controllerManager.ApplicationController.SelectedView.ViewItems)
                {
                    var cameraViewItem = viewItem as CameraViewItem;

                    if (cameraViewItem != null && cameraViewItem.CameraId != Guid.Empty)
                    {
                        var cameraId = cameraViewItem.CameraId;

                        var camera = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(cameraId);
                        // Duplicate cameras in a view are added once. In bookmark mode, cameras
                        // without BookmarkView access are skipped, matching the check in UpdateUI.
                        if (camera != null && !_cameraDictionary.ContainsKey(cameraId) && (_sequencesRadioButton.IsChecked.GetValueOrDefault() || (_bookmarksRadioButton.IsChecked.GetValueOrDefault() && camera.CameraAccess.BookmarkView)))
                        {
                            _cameraDictionary.Add(cameraId, camera);

                            _cameraViewItemDictionary.Add(cameraId, cameraViewItem);
                        }
                    }
                }
            }

            if (_sequenceRetriever is RecordingRetriever)
            {
                ((RecordingRetriever)_sequenceRetriever).Initialize(_controllerManager.BrowseController.BrowseTime.ToUniversalTime(), _cameraDictionary.Keys.ToArray(), 0, 0, CursorParameters.GetEventInRecordingSequence(TimeSpan.Zero));
            }
            else
            {
                // Retrieve timeIntervalBegin and timeIntervalEnd from the bookmark searcher
                DateTime beginTime = _bookmarkFilter.TimeIntervalBegin;
                DateTime endTime = _bookmarkFilter.TimeIntervalEnd;
                string[] bookmarkers = new string[] { };
                if (_bookmarkFilter.UserBookmarskOnly)
                {
                    bookmarkers = new string[] { _controllerManager.ServerCommandController.DomainAndUser };
                }

                // Make sure browseTime is inside our search time
                DateTime browseTime = _controllerManager.BrowseController.BrowseTime;
                // The start time is clamped into the filter interval, so the bookmark cursor
                // starts within the searched range.
                if (browseTime < beginTime)
                {
                    browseTime = beginTime;
                }
                if (browseTime > endTime)
                {
                    browseTime = endTime;
                }

                ((BookmarkRetriever)_sequenceRetriever).Initialize(browseTime.ToUniversalTime(), 0, 0, _cameraDictionary.Keys.ToArray(), beginTime.ToUniversalTime(), endTime.ToUniversalTime(), bookmarkers, _bookmarkFilter.SearchText);
            }

            // The scroller is initialized only after the retriever is set up, because its first
            // item requests call SetVisibleIndexes on it.
            _smoothScroller.Initialize();
            UpdateItemSize();
        }

        /// <summary>
        /// Checks that the current retriever is the correct type i.e. depending on if search mode is set to "Recorded sequences" or "Boomarks"
        /// </summary>
        private void UpdateSequenceRetriever()
        {
            // Close current retreiver if not the approprieate type
            if (_sequenceRetriever != null &&
                ((_sequencesRadioButton.IsChecked.GetValueOrDefault() && !(_sequenceRetriever is RecordingRetriever)) ||
                 (_bookmarksRadioButton.IsChecked.GetValueOrDefault() && !(_sequenceRetriever is BookmarkRetriever))))
            {
                CloseSequenseRetriever();
            }

            // check that we have a retriver
            if (_sequenceRetriever == null)
            {
                // Create a retreiver depending on sequences / bookmarks
                if (_sequencesRadioButton.IsChecked.GetValueOrDefault())
                {
                    _sequenceRetriever = new RecordingRetriever(Settings.Instance);
                }
                else
                {
                    _sequenceRetriever = new BookmarkRetriever(Settings.Instance);
                }

                // create a sequence retreiver
                _sequenceRetriever.IsThumbFetchingEnabled = _showDetailsCheckBox.IsChecked.GetValueOrDefault();
                _sequenceRetriever.ResultsReadyEvent += _sequenceRetriever_ResultsReadyEvent;
                _sequenceRetriever.CursorStateEvent += _sequenceRetriever_CursorStateEvent;
            }
        }

        /// <summary>
        /// Close the sequence retriever and remove event listners
        /// </summary>
        private void CloseSequenseRetriever()
        {
            if (_sequenceRetriever != null)
            {
                _sequenceRetriever.Close();

                _sequenceRetriever.ResultsReadyEvent -= _sequenceRetriever_ResultsReadyEvent;
                _sequenceRetriever.CursorStateEvent -= _sequenceRetriever_CursorStateEvent;

                _sequenceRetriever = null;
            }
        }

        /// <summary>
        /// Select an item
        /// </summary>
        /// <param name="index">
        /// The index to select
        /// </param>
        private void SelectIndex(int index)
        {
            // Ignore indexes outside the min/max range
            if (index != Int32.MinValue && (index < _smoothScroller.MinIndex || index > _smoothScroller.MaxIndex))
            {
                return;
            }

            if (_selectedIndex != index)
            {
                if (index != Int32.MinValue)
                {
                    RecordingItemData itemData;
                    _itemDataDictionary.TryGetValue(index, out itemData);
                    // Clear selection of the old selected data
                    if (_selectedIndex != Int32.MinValue && _itemDataDictionary.ContainsKey(_selectedIndex))
                    {
                        _itemDataDictionary[_selectedIndex].SelectedVisibility = Visibility.Collapsed;
                    }

                    if (itemData != null && itemData.Entry != null)
                    {
                        // Save selected index
                        _selectedIndex = index;
                        // The selection is cleared before the browse time moves, so handlers
                        // reacting to the time change never see the old item as selected.
                        _selectedRecordingItemData = null;

                        // Set selection of the new data
                        itemData.SelectedVisibility = Visibility.Visible;

                        _controllerManager.BrowseController.SetBrowseTime(itemData.Entry.TimeTrigged.ToLocalTime(), true);

                        _selectedRecordingItemData = itemData;

                        // Make sure the selected item is visible
                        _smoothScroller.ScrollToVisible(_selectedRecordingItemData, new TimeSpan(0, 0, 0, 0, 500));
                    }
                    else
                    {
                        // The item at this index has no entry yet, so selection is deferred. The
                        // results handler completes it once data for _selectedIndex arrives.
                        _selectedIndex = index;
                        _selectedRecordingItemData = null;
                        _updateSelectionPropertiesPending = true;
                    }
                }
                else
                {
                    // Save selected index
                    _selectedIndex = index;
                    _selectedRecordingItemData = null;
                }
            }

            UpdateUI();
        }

        /// <summary>
        /// Update visibility for recording item
        /// </summary>
        /// <param name="recordingItemData">
        /// The item data
        /// </param>
        private void UpdateRecordingItemContentVisibility(RecordingItemData recordingItemData)
        {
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

        /// <summary>
        /// Format time strings in correct time zone
        /// </summary>
        /// <param name="recordingItemData">
        /// The item data
        /// </param>
        private void FormatTimestampTexts(RecordingItemData recordingItemData)
        {
            // Stored times stay unchanged and are converted only for display. A time-zone change
            // re-formats every cached item. DateTime.MinValue marks an unset time and is left
            // blank.
            TimeZoneInfo timeZone = _controllerManager.ApplicationController.TimeZoneManager.SelectedTimeZone;

            if (recordingItemData.BeginTime != DateTime.MinValue)
            {
                recordingItemData.BeginTimeText = VideoOS.Common.Utilities.DateTimeHelper.DateTimeFormatter.ConvertAndFormat("G", timeZone, recordingItemData.BeginTime);
            }

            if (recordingItemData.TriggerTime != DateTime.MinValue)
            {
                recordingItemData.TriggerTimeText = VideoOS.Common.Utilities.DateTimeHelper.DateTimeFormatter.ConvertAndFormat("G", timeZone, recordingItemData.TriggerTime);
            }

            if (recordingItemData.EndTime != DateTime.MinValue)
            {
                recordingItemData.EndTimeText = VideoOS.Common.Utilities.DateTimeHelper.DateTimeFormatter.ConvertAndFormat("G", timeZone, recordingItemData.EndTime);
            }
        }

        #endregion
    }
}
