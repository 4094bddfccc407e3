/*
 * Provides the bookmark search type for the thumbnail sequence preview. It offers the list display
 * modes and hands out a bookmark retriever that it initializes for a scope. It restarts the owning
 * search mode when the user-only filter, the search text, the selected time zone or a bookmark on
 * a selected camera changes. Hovering a bookmark item starts a 500 ms timer whose Elapsed handler
 * moves to the UI thread to fill and open a shared details popup. SequenceRetriever must be read
 * before InitializeSequenceRetriever, which otherwise returns false, and Dispose detaches the
 * event subscriptions and releases the timer and retriever.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data;
using VideoOS.RemoteClient.Application.Data.SequencePreview;
using VideoOS.RemoteClient.Application.Data.States;
using VideoOS.RemoteClient.Application.Managers.TimeZone;
using VideoOS.RemoteClient.Application.UI.SequencePreview.resources;
using VideoOS.RemoteClient.Application.UI.SequencePreview.ThumbView.Bookmarks;
using VideoOS.RemoteClient.Application.UI.SequencePreview.ThumbView.ItemRenderers;
using VideoOS.UI.Common.Data.SequenceRetriever;
using VideoOS.UI.Common.WPF.SplitButton;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using Timer = System.Timers.Timer;

namespace VideoOS.RemoteClient.Application.UI.SequencePreview.ThumbView.ViewModels.SequenceSearchViewModels
{
    public class BookmarksViewModel : ISequenceSearchType, IDisposable, INotifyPropertyChanged
    {
        private TimeZoneManager _timeZoneManager;
        private IControllerManager _controllerManager;
        private List<SplitButtonItem> _listModeItems = new List<SplitButtonItem>();
        /// <summary>
        /// Hosts the preview panel; its TimeZone property is also the stored value behind the
        /// private TimeZone setter.
        /// </summary>
        private BookmarkLowerLeftContent _previewContent = new BookmarkLowerLeftContent();
        /// <summary>
        /// Set only by the SequenceRetriever getter and closed in Dispose;
        /// InitializeSequenceRetriever works on whichever instance that getter created last.
        /// </summary>
        private BookmarkRetriever _bookmarkRetriever;
        private DelegateCommand _mouseOverItemCommand;
        private DelegateCommand _isUserDraggingCommand;
        private DelegateCommand _enterInSearchCommand;
        /// <summary>
        /// Created on the first hover over a bookmark item; Suspend and Dispose set it back to
        /// null, so the next hover builds a new one.
        /// </summary>
        private Timer _bookmarkDetailsPopupDelayTimer;
        /// <summary>
        /// Last bookmark item hovered; read later on the UI thread when the delay timer fires, and
        /// cleared by Dispose.
        /// </summary>
        private RecordingItemData _mouseOverRecordingItemData;
        private ISearchMode _searchMode;
        private bool _userBookmarksOnly;
        private string _searchText;
        private ThumbViewer _viewer;
        /// <summary>
        /// Built the first time the timer fires and reused afterwards, with only its content and
        /// position changed.
        /// </summary>
        private Popup _bookmarkDetailsPopup;
        private bool _disposed;

        public ICommand MouseOverItemCommand
        {
            get { return _mouseOverItemCommand; }
        }

        public ICommand IsUserDraggingCommand
        {
            get { return _isUserDraggingCommand; }
        }

        public ICommand EnterInSearchCommand
        {
            get { return _enterInSearchCommand; }
        }

        public string Name
        {
            get { return Strings.SequencePreviewSequenceSearchTypeBookmarks; }
        }

        public Guid Id
        {
            // Parsed from the same literal on each call, so every read yields an equal value.
            get { return new Guid("68DB3030-65C3-4630-A8DF-4886F36AAE04"); }
        }

        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists", Justification = "List needs to be used in databinding.")]
        public List<SplitButtonItem> ListModeItems
        {
            get { return _listModeItems; }
        }

        public SequenceRetriever SequenceRetriever
        {
            get
            {
                // Every read constructs a fresh retriever and replaces the stored one, which is
                // the instance InitializeSequenceRetriever and Dispose then use.
                _bookmarkRetriever = new BookmarkRetriever(VideoOS.UI.Common.Data.Settings.Instance);
                return _bookmarkRetriever;
            }
        }

        public BookmarkLowerLeftContent PreviewContent
        {
            get { return _previewContent; }
        }

        public bool UserBookmarksOnly
        {
            get { return _userBookmarksOnly; }
            set
            {
                if (_userBookmarksOnly != value)
                {
                    _userBookmarksOnly = value;
                    NotifyPropertyChanged("UserBookmarksOnly");
                    // Restarts with the same arguments as the Enter command and a time zone
                    // change; SearchText restarts with the first argument false instead.
                    if (_searchMode != null)
                    {
                        _searchMode.RestartSearch(true, false);
                    }
                }
            }
        }

        /// <summary>
        /// Write-only; change detection compares against the preview content's time zone, so
        /// assigning the zone it already holds neither notifies nor restarts.
        /// </summary>
        private TimeZoneInfo TimeZone
        {
            set
            {
                if (_previewContent.TimeZone != value)
                {
                    _previewContent.TimeZone = value;
                    NotifyPropertyChanged("TimeZone");
                    if (_searchMode != null)
                    {
                        _searchMode.RestartSearch(true, false);
                    }
                }
            }
        }

        public string SearchText
        {
            get { return _searchText; }
            set
            {
                if (_searchText != value)
                {
                    _searchText = value;
                    NotifyPropertyChanged("SearchText");
                    if (_searchMode != null)
                    {
                        _searchMode.RestartSearch(false, false);
                    }
                }
            }
        }

        public BookmarksViewModel(ThumbViewer viewer, ISearchMode searchMode, IControllerManager controllerManager)
        {
            _viewer = viewer;
            _searchMode = searchMode;
            _controllerManager = controllerManager;

            // Registers the preview panel with the theme controller; the details popup content
            // gets the same call when it is first built.
            _controllerManager.ThemeController.AddWpfControl(_previewContent, true);
            
            _mouseOverItemCommand = new DelegateCommand(x => OnMouseOverCommand(x));
            _isUserDraggingCommand = new DelegateCommand(x => OnIsUserDraggingCommand(x));
            _enterInSearchCommand = new DelegateCommand(_ => OnEnterInSearchCommand());

            // Seven display modes in menu order; each item's Tag carries the renderer type for
            // that mode rather than an instance.
            _listModeItems.Add(new SplitButtonItem(Strings.SequencePreviewListModeImage, "SEListModeImage") { Tag = typeof(RecordingItemRendererImage) });
            _listModeItems.Add(new SplitButtonItem(Strings.SequencePreviewListModeImageDate, "SEListModeImageDate") { Tag = typeof(RecordingItemRendererImageTime) });
            _listModeItems.Add(new SplitButtonItem(Strings.SequencePreviewListModeImageDateCamera, "SEListModeImageDateCamera") { Tag = typeof(RecordingItemRendererImageTimeCamera) });
            _listModeItems.Add(new SplitButtonItem(Strings.SequencePreviewListModeImageDateCameraHeadline, "SEListModeIconImageDateCameraHeadline") { Tag = typeof(RecordingItemRendererImageTimeCameraHeadline) });
            _listModeItems.Add(new SplitButtonItem(Strings.SequencePreviewListModeImageDateHeadline, "SEListModeIconImageDateHeadline") { Tag = typeof(RecordingItemRendererImageTimeHeadline) });
            _listModeItems.Add(new SplitButtonItem(Strings.SequencePreviewListModeImageDateHeadlineId, "SEListModeIconImageDateHeadlineId") { Tag = typeof(RecordingItemRendererImageTimeHeadlineReference) });
            _listModeItems.Add(new SplitButtonItem(Strings.SequencePreviewListModeImageDateCameraHeadlineId, "SEListModeIconImageDateCameraHeadlineId") { Tag = typeof(RecordingItemRendererImageTimeCameraHeadlineReference) });

            // Both subscriptions made here are removed in Dispose, since the event sources hold a
            // delegate that references this object.
            _controllerManager.ApplicationController.BookmarkChangeEvent += ApplicationController_BookmarkChangeEvent;

            _timeZoneManager = _controllerManager.ApplicationController.TimeZoneManager;
            _timeZoneManager.SelectedTimeZoneChanged += TimeZoneManager_SelectedTimeZoneChanged;
            // Runs after _searchMode is set, so if the selected zone differs from the one the
            // preview content holds, construction already triggers a search restart.
            TimeZone = _timeZoneManager.SelectedTimeZone;
        }

        [SuppressMessage("Microsoft.Mobility", "CA1601:DoNotUseTimersThatPreventPowerStateChanges", Justification = "Need 500 ms.")]
        private void OnMouseOverCommand(object item)
        {
            RecordingItemData recordingItemData = item as RecordingItemData;
            // A null item or an entry that is not a BookmarkEntry cancels any pending delay and
            // hides the popup.
            if (recordingItemData == null || recordingItemData.IEntry is BookmarkEntry == false)
            {
                if (_bookmarkDetailsPopupDelayTimer != null)
                {
                    _bookmarkDetailsPopupDelayTimer.Enabled = false;
                }
                if (_bookmarkDetailsPopup != null)
                {
                    _bookmarkDetailsPopup.IsOpen = false;
                }
            }
            else
            {
                // Remembered so that the timer handler shows the item hovered last, not the one
                // that started the delay.
                _mouseOverRecordingItemData = recordingItemData;

                // Only show details-popup if mouse is hovering over the same item for 500 ms
                if (_bookmarkDetailsPopupDelayTimer == null)
                {
                    _bookmarkDetailsPopupDelayTimer = new Timer();
                    _bookmarkDetailsPopupDelayTimer.Interval = 500;
                    _bookmarkDetailsPopupDelayTimer.Elapsed += BookmarkDetailsPopupDelayTimer_Elapsed;
                }
                // Start/restart the timer
                _bookmarkDetailsPopupDelayTimer.Enabled = false;
                _bookmarkDetailsPopupDelayTimer.Enabled = true;
            }
        }

        private void OnIsUserDraggingCommand(object isUserDragging)
        {
            bool dragging = false;
            try
            {
                dragging = (bool)isUserDragging;
            }
            catch (InvalidCastException)
            {
                // We ignore exceptions - if isUserDragging is not a bool, we just continue with dragging = false.
                dragging = false;
            }

            // Close the PopUp for mouse over an item if we know that the user is doing a drag operation.
            if (dragging)
            {
                if (_bookmarkDetailsPopup != null)
                {
                    _bookmarkDetailsPopup.IsOpen = false;
                }
                if (_bookmarkDetailsPopupDelayTimer != null)
                {
                    _bookmarkDetailsPopupDelayTimer.Enabled = false;
                }
            }
        }

        private void OnEnterInSearchCommand()
        {
            // Enter in the search box restarts even when the text is unchanged, unlike the
            // SearchText setter, which restarts only on a change.
            if (_searchMode != null)
            {
                _searchMode.RestartSearch(true, false);
            }
        }

        private void BookmarkDetailsPopupDelayTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Stops the timer after one firing, since a System.Timers.Timer repeats by default.
            _bookmarkDetailsPopupDelayTimer.Enabled = false;
            // Running on non-UI thread here, need to shift to UI thread.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
            {
                // Checked again on the UI thread because Dispose may have cleared the item between
                // the timer firing and this callback running.
                if (_mouseOverRecordingItemData != null && _mouseOverRecordingItemData.IEntry is BookmarkEntry)
                {
                    if (_bookmarkDetailsPopup == null)
                    {
                        VideoOS.RemoteClient.Application.UI.Bookmark.BookmarkDetails bookmarkDetailsPopupWindow = new VideoOS.RemoteClient.Application.UI.Bookmark.BookmarkDetails();

                        // Fixed content size for the popup in device-independent units.
                        bookmarkDetailsPopupWindow.Width = 330;
                        bookmarkDetailsPopupWindow.Height = 210;

                        _controllerManager.ThemeController.AddWpfControl(bookmarkDetailsPopupWindow, true);

                        _bookmarkDetailsPopup = new Popup();
                        _bookmarkDetailsPopup.Placement = PlacementMode.Top;
                        _bookmarkDetailsPopup.AllowsTransparency = true;
                        _bookmarkDetailsPopup.Child = bookmarkDetailsPopupWindow;
                        _bookmarkDetailsPopup.PopupAnimation = PopupAnimation.Fade;
                    }
                    // The only child ever assigned is the BookmarkDetails built above, so this
                    // cast holds on every later firing.
                    VideoOS.RemoteClient.Application.UI.Bookmark.BookmarkDetails bookmarkPopupWindow = (VideoOS.RemoteClient.Application.UI.Bookmark.BookmarkDetails)_bookmarkDetailsPopup.Child;
                    // Time zone is read fresh each time, so the popup follows the latest selection
                    // without a subscription of its own.
                    bookmarkPopupWindow.TimeZone = _controllerManager.ApplicationController.TimeZoneManager.SelectedTimeZone;
                    bookmarkPopupWindow.Bookmark = ((BookmarkEntry)_mouseOverRecordingItemData.IEntry).Bookmark;

                    // Cursor.Position is a screen coordinate in pixels; it is copied straight into
                    // the popup offsets.
                    System.Drawing.Point mouseDrawingPos = System.Windows.Forms.Cursor.Position;
                    _bookmarkDetailsPopup.HorizontalOffset = mouseDrawingPos.X;
                    _bookmarkDetailsPopup.VerticalOffset = mouseDrawingPos.Y;
                    _bookmarkDetailsPopup.IsOpen = true;
                }
            }));
        }

        private void TimeZoneManager_SelectedTimeZoneChanged(object sender, TimeZoneChangedEventArgs e)
        {
            TimeZone = e.NewTimeZone;
        }

        private void ApplicationController_BookmarkChangeEvent(object sender, VideoOS.RemoteClient.Application.Controllers.BookmarkChangeEventArgs e)
        {
            Guid bookmarkCameraId = e.Bookmark.DeviceId;
            // A change on a camera outside the selection, or while the viewer shows another search
            // mode, is ignored, so only a visible bookmark list is reloaded.
            if (_viewer != null)
            {
                ReadOnlyCollection<Guid> cameraIds = _searchMode.GetSelectedCameraIds();
                if (cameraIds != null)
                {
                    // Selected cameras include the camera that got the Bookmark change event.
                    if (cameraIds.Contains(bookmarkCameraId))
                    {
                        // View-port is currently set to search for Bookmarks in selected camera(s).
                        if (_viewer.SelectedSearchMode == _searchMode)
                        {
                            _searchMode.RestartSearch(true, false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Initializes the sequence retriever.
        /// </summary>
        /// <param name="beginIndex">Begin index.</param>
        /// <param name="endIndex">End index.</param>
        /// <param name="scopeBegin">The scope begin.</param>
        /// <param name="scopeEnd">The scope end.</param>
        public bool InitializeSequenceRetriever(int beginIndex, int endIndex, DateTime scopeBegin, DateTime scopeEnd)
        {
            var beginScope = scopeBegin;
            var endScope = scopeEnd;
            // Empty unless UserBookmarksOnly is set, in which case it holds the single current
            // domain and user name from the server command controller.
            string[] userLogin = new string[0];

            if (UserBookmarksOnly)
            {
                userLogin = new string[] { _controllerManager.ServerCommandController.DomainAndUser };
            }

            // The search mode's center time is clamped into the scope: with a scope from yesterday
            // midnight to today midnight, a center of today 14:00 becomes today midnight, and one
            // before yesterday midnight becomes yesterday midnight.
            DateTime centerTime = _searchMode.GetCenterTimeInUtc(scopeBegin);
            if (centerTime < beginScope)
            {
                centerTime = beginScope;
            }
            if (centerTime > endScope)
            {
                centerTime = endScope;
            }

            // Returns false when the SequenceRetriever getter has not been read yet, so callers
            // must fetch the retriever first.
            if (_bookmarkRetriever != null)
            {
                // Only the scope bounds are converted with ToUniversalTime here; the center time
                // is passed as the clamp left it.
                _bookmarkRetriever.Initialize(centerTime, beginIndex, endIndex, _searchMode.GetSelectedCameraIds().ToArray(),
                                              beginScope.ToUniversalTime(), endScope.ToUniversalTime(), userLogin, SearchText);
                return true;
            }
            return false;
        }

        public void ApplyState(SequencePreviewState state)
        {
            // Writes the fields directly, bypassing the setters, so restoring a state raises no
            // PropertyChanged and starts no search.
            _userBookmarksOnly = state.UserBookmarksOnly;
            _searchText = state.SearchText;
        }

        public void GetState(ref SequencePreviewState state)
        {
            state.UserBookmarksOnly = UserBookmarksOnly;
            state.SearchText = SearchText;
        }

        public void Suspend()
        {
            // Detaches and stops the timer without disposing it and leaves the popup as it is; a
            // later hover over a bookmark creates a new timer.
            if (_bookmarkDetailsPopupDelayTimer != null)
            {
                _bookmarkDetailsPopupDelayTimer.Elapsed -= BookmarkDetailsPopupDelayTimer_Elapsed;
                _bookmarkDetailsPopupDelayTimer.Enabled = false;
                _bookmarkDetailsPopupDelayTimer = null;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The _disposed flag makes a second call do nothing.
            if (!_disposed)
            {
                _controllerManager.ApplicationController.BookmarkChangeEvent -= ApplicationController_BookmarkChangeEvent;

                if (_timeZoneManager != null)
                {
                    _timeZoneManager.SelectedTimeZoneChanged -= TimeZoneManager_SelectedTimeZoneChanged;
                }

                _mouseOverRecordingItemData = null;

                if (_bookmarkDetailsPopupDelayTimer != null)
                {
                    _bookmarkDetailsPopupDelayTimer.Elapsed -= BookmarkDetailsPopupDelayTimer_Elapsed;
                    // Here the timer is disposed, unlike in Suspend.
                    _bookmarkDetailsPopupDelayTimer.Dispose();
                    _bookmarkDetailsPopupDelayTimer = null;
                }

                if (_bookmarkRetriever != null)
                {
                    // Closes only the retriever most recently created by the SequenceRetriever
                    // getter.
                    _bookmarkRetriever.Close();
                    _bookmarkRetriever = null;
                }

                _disposed = true;
            }
        }
        
        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(string propertyName)
        {
            // The local copy guards against the last handler unsubscribing between the null check
            // and the call.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
