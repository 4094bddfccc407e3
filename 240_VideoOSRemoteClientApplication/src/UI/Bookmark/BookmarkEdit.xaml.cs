/*
 * Runs a modal WPF window that adds bookmarks for one or more cameras or edits existing ones. A
 * recorded-video preview and a three-marker timeline set each bookmark's begin, trigger and end
 * times. Callers first call Initialize, then one Add or Edit entry point; these fill
 * BookmarkItems, build the preview and timeline, and then show the dialog or, for quick adds, save
 * straight away. Server requests for new references, creates and updates return through callbacks
 * that collect results under _resultCountLock until every expected result is in, then hand a
 * copied batch to the Dispatcher. A static flag blocks a second add until shutdown or a failed
 * reference request, and the shared _succeeded flag decides whether closing the status window also
 * closes the dialog.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Microsoft.Extensions.Logging;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Controllers.BrowseController;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.ImageViewer;
using VideoOS.RemoteClient.Application.Data.ImageViewer.Wpf;
using VideoOS.RemoteClient.Application.Managers;
using VideoOS.RemoteClient.Application.Managers.TimeZone;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.RemoteClient.Application.UI.Common.VideoWallMenuItems.Wpf;
using VideoOS.RemoteClient.Application.UI.MultiWindow;
using VideoOS.RemoteClient.Application.UI.Timeline;
using VideoOS.UI.Common.WPF.Utils.MessageBox;
using VideoOS.Shared.ServerAPI;
using VideoOS.CommonUtility.Plugin;
using VideoOS.Platform;
using VideoOS.Common.Definition;
using VideoOS.RemoteClient.Data.VideoWall;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;
using CameraViewItem = VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.CameraViewItem;
using Monitor = VideoOS.RemoteClient.Data.VideoWall.Monitor;
using Timeline = VideoOS.UI.Common.WPF.Timeline.Timeline;

namespace VideoOS.RemoteClient.Application.UI.Bookmark
{
    /// <summary>
    /// Interaction logic for BookmarkEdit.xaml
    /// </summary>
    public partial class BookmarkEdit : Window, INotifyPropertyChanged
    {
        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// A blank or whitespace name is dropped instead of raised, so a call never reaches
        /// bindings as an empty-name "all properties changed" notification.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (string.IsNullOrWhiteSpace(propertyName))
                return;

            var e = new PropertyChangedEventArgs(propertyName);
            PropertyChanged?.Invoke(this, e);
        }

        public static bool GetHorizontalContainerShowMargin(DependencyObject obj)
        {
            return (bool) obj.GetValue(HorizontalContainerShowMarginProperty);
        }

        public static void SetHorizontalContainerShowMargin(DependencyObject obj, bool value)
        {
            obj.SetValue(HorizontalContainerShowMarginProperty, value);
        }

        // Using a DependencyProperty as the backing store for HorizontalContainerShowMargin. 
        public static readonly DependencyProperty HorizontalContainerShowMarginProperty = DependencyProperty.RegisterAttached(
            "HorizontalContainerShowMargin", typeof(bool), typeof(BookmarkEdit), new UIPropertyMetadata(true, HorizontalContainerMarginChanged));

        /// <summary>
        /// Fires only when the attached value changes from its previous value; the default is true,
        /// so setting true alone does nothing, and the new value is never read. It walks up the
        /// visual tree from the element. When the next parent is a GridViewRowPresenter, the
        /// current element is the cell's direct child; if that child is a ContentPresenter, its
        /// margin is zeroed and it is centered. If the child is not a ContentPresenter, or no such
        /// parent is found, nothing changes.
        /// </summary>
        private static void HorizontalContainerMarginChanged(object sender, DependencyPropertyChangedEventArgs args)
        {
            DependencyObject docPoint = sender as DependencyObject;
            // The post-decrement test allows exactly ten steps (10 down to 1) before the walk
            // gives up.
            int maxSearch = 10;
            while (docPoint != null && maxSearch-- > 0)
            {
                DependencyObject parent = VisualTreeHelper.GetParent(docPoint);
                if (parent is GridViewRowPresenter)
                {
                    ContentPresenter gvrp = docPoint as ContentPresenter;
                    if (gvrp == null)
                        break;
                    gvrp.Margin = new Thickness(0);
                    gvrp.HorizontalAlignment = HorizontalAlignment.Center;
                    return;
                }
                docPoint = parent;
            }
        }

        #endregion

        #region VideoOS Initialization

        /// <summary>
        /// Must run before any Add or Edit call, since those read _controllerManager and _workroom.
        /// The owner is this workroom's window if the multi-window controller returns one, and
        /// otherwise the application's main window. The dialog is also registered with the theme
        /// controller.
        /// </summary>
        public void Initialize([NotNull] IWorkroom workroom)
        {
            workroom.NullCheck(nameof(workroom));
            _workroom = workroom;
            _controllerManager = _workroom.WindowManager.ControllerManager;
            
            var workroomWindowId = _workroom.WindowManager.WindowId;
            var window = _controllerManager.MultiWindowController.GetWindow(workroomWindowId);
            if (window != null)
            {
                Owner = window;
            }
            else
            {
                Owner = System.Windows.Application.Current.MainWindow;
            }

            _controllerManager.ThemeController.AddWpfControl(this, true);
        }

        #endregion

        [NotNull] 
        private IControllerManager _controllerManager;
        private IWorkroom _workroom;

        /// <summary>
        /// Static, so shared by every instance: 1 while an add flow is active and 0 otherwise. The
        /// add initializers set it with Interlocked.Exchange. ResetConcurrentLock clears it, called
        /// from Shutdown and from failed reference requests. Edit flows never touch it.
        /// </summary>
        private static int _concurrencyLock = 0;
        private readonly Microsoft.Extensions.Logging.ILogger _logger = VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client");

        /// <summary>
        /// Holds a single success flag.
        /// </summary>
        public class BookmarkAddUpdateResultEventArgs
        {
            public bool Succeeded { get; set; }

            public BookmarkAddUpdateResultEventArgs(bool succeeded)
            {
                Succeeded = succeeded;
            }
        }

        /// <summary>
        /// Chosen once by the entry point. The quick variants never show the edit dialog and save
        /// with a fixed headline. The live variants take their trigger time from the server's
        /// reference response rather than from the caller.
        /// </summary>
        public enum BookmarkState
        {
            AddLive,
            AddBrowse,
            AddQuickLive,
            AddQuickBrowse,
            Edit
        }

        private BookmarkState _bookmarkState;

        /// <summary>
        /// Created once by InitializeImageViewer, and disposed and set to null in Shutdown. Its
        /// AsyncBrowseController is also handed to the timeline helper.
        /// </summary>
        private IImageViewerControlWithOverlay _imagerViewerControl;
        private ProgressBarDialog _bookmarkEditStatus;
        private bool _isClosing = false;
        
        /// <summary>
        /// Preview image time captured while the trigger marker is still active, because the
        /// timeline sets its center time to MinValue when that marker is left.
        /// </summary>
        private DateTime _imageViewerImageTimeBeforeMarkerDeselect;
        /// <summary>
        /// Begin and end times of each edited bookmark as loaded, keyed by bookmark id, so
        /// DispatchBookmarkUpdate can tell whether a range was moved. Indexer assignment means a
        /// duplicate id keeps the last range seen.
        /// </summary>
        private readonly Dictionary<Guid, BookmarkTimeRange> _originalTimeRanges = new Dictionary<Guid, BookmarkTimeRange>();

        private SmartClientTimelineHelper _smartClientTimelineHelper;

        /// <summary>
        /// Volatile because the server callbacks read and write it as well as the UI code. It
        /// starts true. Cancel and any failed server result set it false; opening a status window
        /// and receiving a full create or update batch set it back to true. EditCommon returns it
        /// after ShowDialog.
        /// </summary>
        private volatile bool _succeeded = true;
        public bool Succeeded
        {
            get
            {
                return _succeeded;
            }
        }

        /// <summary>
        /// Reference results gathered until one has arrived for every entry in BookmarkItems; only
        /// touched under _resultCountLock.
        /// </summary>
        private readonly List<Tuple<BookmarkReference, object>> _newReferenceResults = new List<Tuple<BookmarkReference, object>>();
        /// <summary>
        /// Created or updated bookmarks returned by the server, gathered until their count equals
        /// the number of items without an error icon; only touched under _resultCountLock.
        /// </summary>
        private readonly List<VideoOS.Shared.ServerAPI.Bookmark> _bookmarksResult = new List<VideoOS.Shared.ServerAPI.Bookmark>();
        private readonly object _resultCountLock = new object();

        /// <summary>
        /// Delegate types used with Dispatcher.BeginInvoke to run a completed batch on the UI
        /// thread.
        /// </summary>
        private delegate void DispatchBookmarkGetNewReferenceDelegate(List<Tuple<BookmarkReference, object>> bookmarkRefencesAndStates);
        private delegate void DispatchBookmarkCreateDelegate(List<VideoOS.Shared.ServerAPI.Bookmark> bookmark);
        private delegate void DispatchBookmarkUpdateDelegate(List<VideoOS.Shared.ServerAPI.Bookmark> bookmarks);

        /// <summary>
        /// One-shot delay between setting up the preview and connecting it. SetPreview starts it
        /// and its own Tick handler stops it.
        /// </summary>
        private readonly DispatcherTimer _imageViewerConnectDelayTimer;
        private MonitorViewData _selectedSmartWallMonitor;
        private bool _showStillImageOnly;

        private string _selectionCountDisplayHeader;

        private BookmarkData _selectedBookmarkData;
        private bool _isEditFieldsEnabled = true;
        /// <summary>
        /// Widths used when several bookmarks are listed; SetDialogHeader narrows them to 530 and
        /// 505 when only one item is present.
        /// </summary>
        private double _dialogWidth = 993d;
        private double _minDialogWidth = 935d;

        /// <summary>
        /// One entry per bookmark shown in the dialog. The callbacks use its counts to decide when
        /// a batch of server results is complete, so the counts stop matching if entries are added
        /// or removed while requests are outstanding.
        /// </summary>
        public ObservableCollection<BookmarkData> BookmarkItems { get; set; } = new ObservableCollection<BookmarkData>();

        /// <summary>
        /// Only builds the window and the delay timer. Initialize still has to be called before any
        /// Add or Edit entry point.
        /// </summary>
        public BookmarkEdit()
        {
            InitializeComponent();
            FlowDirection = LanguageControl.SelectedFlowDirection;

            Unloaded += BookmarkEdit_Unloaded;

            _imageViewerConnectDelayTimer = new DispatcherTimer();
            _imageViewerConnectDelayTimer.Tick += _imageViewerConnectDelayTimer_Tick;
            // Days, hours, minutes, seconds, milliseconds: 0, 0, 0, 1, 200 gives a 1.2 second
            // delay.
            _imageViewerConnectDelayTimer.Interval = new TimeSpan(0, 0, 0, 1, 200);

            DataContext = this; // needed for labels to do binding on BookmarkEdit
        }

        #region Properties

        public string SelectionCountDisplayHeader
        {
            get => _selectionCountDisplayHeader;
            set
            {
                _selectionCountDisplayHeader = value;
                OnPropertyChanged(nameof(SelectionCountDisplayHeader));
            }
        }

        /// <summary>
        /// Setting a bookmark puts the timeline in FromCenterTo selection mode. The From, Center
        /// and To markers go to the bookmark's begin, trigger and end times in local time, and the
        /// view is zoomed to fit them. Whether or not the value is null, the preview is then
        /// rebuilt at the selected trigger time and both bindings are refreshed;
        /// IsEditFieldsEnabled depends on the selection.
        /// </summary>
        public BookmarkData SelectedBookmark
        {
            get => _selectedBookmarkData;
            set
            {
                // Captured before the field is overwritten so a change of camera can be detected
                // below.
                Guid? previousCameraId = _selectedBookmarkData?.CameraId;
                _selectedBookmarkData = value;
                if (_selectedBookmarkData != null)
                {
                    _timeline.SelectionMode = VideoOS.UI.Common.WPF.Timeline.SelectionMode.FromCenterTo;
                    _timeline.SelectionState = VideoOS.UI.Common.WPF.Timeline.SelectionState.Enabled;
                    _timeline.SelectionFromTime = _selectedBookmarkData.TimeBegin.ToLocalTime();
                    _timeline.SelectionCenterTime = _selectedBookmarkData.TimeTrigged.ToLocalTime();
                    _timeline.SelectionToTime = _selectedBookmarkData.TimeEnd.ToLocalTime();
                    try
                    {
                        // An ArgumentOutOfRangeException from fitting is swallowed; the markers
                        // keep their new times and the zoom stays as it was.
                        _timeline.FitTimeAndSpan(_timeline.SelectionFromTime, _timeline.SelectionCenterTime, _timeline.SelectionToTime, true, true, TimeSpan.Zero);
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                    }

                    // A different camera needs a new preview.
                    if (previousCameraId.HasValue && previousCameraId.Value != _selectedBookmarkData.CameraId)
                        CloseImageViewer();
                }

                // Rebuilds the preview with an immediate connect.
                SetUIControls(false);
                OnPropertyChanged(nameof(SelectedBookmark));
                OnPropertyChanged(nameof(IsEditFieldsEnabled));
            }
        }

        /// <summary>
        /// A selected bookmark that shows an error icon always reads as disabled, whatever the
        /// stored flag says. EnableControls sets the stored flag while a save is in flight.
        /// </summary>
        public bool IsEditFieldsEnabled
        {
            get
            {
                if (SelectedBookmark.ShowErrorIcon)
                    return false;

                return _isEditFieldsEnabled;
            }
            set
            {
                _isEditFieldsEnabled = value;
                OnPropertyChanged(nameof(IsEditFieldsEnabled));
            }
        }

        public double DialogWidth
        {
            get => _dialogWidth;
            set
            {
                _dialogWidth = value;
                OnPropertyChanged(nameof(DialogWidth));
            }
        }

        public double MinDialogWidth
        {
            get => _minDialogWidth;
            set
            {
                _minDialogWidth = value;
                OnPropertyChanged(nameof(MinDialogWidth));
            }
        }

        #endregion

        #region Add and edit

        /// <summary>
        /// For live adds, DispatchBookmarkGetNewReference later overwrites this trigger time with
        /// the time returned by the server and recomputes begin and end.
        /// </summary>
        public void AddLiveBookmark(Guid cameraId, bool quickBookmark)
        {
            InitializeSingleAddBookmark(cameraId, quickBookmark, true, DateTime.Now, null, null);
        }

        /// <summary>
        /// The caller's time becomes the trigger time; begin and end come from the server's default
        /// pre and post times.
        /// </summary>
        public void AddBrowseBookmark(Guid cameraId, bool quickBookmark, DateTime bookmarkTime)
        {
            InitializeSingleAddBookmark(cameraId, quickBookmark, false, bookmarkTime, null, null);
        }

        /// <summary>
        /// Always passes live as false, so every entry keeps its caller-supplied time and
        /// intervals.
        /// </summary>
        public void AddBrowseBookmarks(List<AddBrowseBookmarksStruct> bookmarks, bool quickBookmark)
        {
            InitializeMultipleAddBookmark(bookmarks, quickBookmark, false);
        }

        /// <summary>
        /// Loads server bookmarks as edit items, formatting each header through BookmarkUtils with
        /// the selected time zone and recording the original range. It then blocks in EditCommon
        /// until the dialog closes. Save sends the updates, and this overload returns nothing.
        /// </summary>
        internal void Edit(List<VideoOS.Shared.ServerAPI.Bookmark> bookmarks)
        {
            _bookmarkState = BookmarkState.Edit;

            foreach (VideoOS.Shared.ServerAPI.Bookmark bookmark in bookmarks)
            {
                BookmarkItems.Add(new BookmarkData(BookmarkData.BookmarkAction.Edit, bookmark.DeviceId)
                {
                    BookmarkId = bookmark.Id,
                    BookmarkReference = bookmark.Reference,
                    BookmarkUserId = bookmark.User,
                    BookmarkHeader = BookmarkUtils.FormatUtcTimeInString(bookmark.Header, _controllerManager.ApplicationController.TimeZoneManager.SelectedTimeZone),
                    BookmarkDescription = bookmark.Description,
                    TimeBegin = bookmark.TimeBegin,
                    TimeTrigged = bookmark.TimeTrigged,
                    TimeEnd = bookmark.TimeEnd
                });
                // These are the loaded times, before any change made in the dialog;
                // DispatchBookmarkUpdate compares against them.
                _originalTimeRanges[bookmark.Id] = new BookmarkTimeRange(bookmark.TimeBegin, bookmark.TimeEnd);
            }

            EditCommon();
        }

        /// <summary>
        /// Loads items the same way as the other Edit overload. After the modal dialog closes with
        /// success, it writes the edited times, headline and description into the caller's entries
        /// for items without an error icon, and returns those entries. A cancelled or failed dialog
        /// returns an empty list.
        /// </summary>
        public List<EditBookmarkStruct> Edit(List<EditBookmarkStruct> bookmarks)
        {
            _bookmarkState = BookmarkState.Edit;

            foreach (EditBookmarkStruct editBookmark in bookmarks)
            {
                BookmarkItems.Add(new BookmarkData(BookmarkData.BookmarkAction.Edit, editBookmark.CameraId)
                {
                    BookmarkId = editBookmark.Bookmark.BookmarkFQID.ObjectId,
                    BookmarkReference = editBookmark.Bookmark.Reference,
                    BookmarkUserId = editBookmark.Bookmark.User,
                    BookmarkHeader = BookmarkUtils.FormatUtcTimeInString(editBookmark.Bookmark.Header, _controllerManager.ApplicationController.TimeZoneManager.SelectedTimeZone),
                    BookmarkDescription = editBookmark.Bookmark.Description,
                    TimeBegin = editBookmark.Bookmark.TimeBegin,
                    TimeTrigged = editBookmark.Bookmark.TimeTrigged,
                    TimeEnd = editBookmark.Bookmark.TimeEnd
                });
                _originalTimeRanges[editBookmark.Bookmark.BookmarkFQID.ObjectId] = new BookmarkTimeRange(editBookmark.Bookmark.TimeBegin, editBookmark.Bookmark.TimeEnd);
            }

            var editedBookmarks = new List<EditBookmarkStruct>();
            if (EditCommon())
            {
                // Items with an error icon are never saved, so they are left out of the returned
                // list.
                foreach (BookmarkData bookmarkData in BookmarkItems.Where(x => x.ShowErrorIcon == false))
                {
                    EditBookmarkStruct editBookmark = bookmarks.FirstOrDefault(x => x.Bookmark.BookmarkFQID.ObjectId == bookmarkData.BookmarkId);
                    // FirstOrDefault yields the default struct when no id matches; comparing with
                    // default skips such items.
                    if (!default(EditBookmarkStruct).Equals(editBookmark))
                    {
                        editBookmark.Bookmark.TimeBegin = bookmarkData.TimeBegin;
                        editBookmark.Bookmark.TimeTrigged = bookmarkData.TimeTrigged;
                        editBookmark.Bookmark.TimeEnd = bookmarkData.TimeEnd;
                        editBookmark.Bookmark.Header = bookmarkData.BookmarkHeader;
                        editBookmark.Bookmark.Description = bookmarkData.BookmarkDescription;
                        editedBookmarks.Add(editBookmark);
                    }
                }
            }

            return editedBookmarks;
        }

        /// <summary>
        /// The header text depends on the count of items without an error icon. Exactly one uses
        /// the single-bookmark string; any other count, including zero, is formatted in. For
        /// example, 3 valid items out of 4 gives the multiple string with 3. The quick states set
        /// no header. The width change depends on the total item count, not the valid count.
        /// </summary>
        private void SetDialogHeader()
        {
            if (BookmarkItems.Count == 1)
            {
                DialogWidth = 530d;
                MinDialogWidth = 505d;
            }

            int validCount = BookmarkItems.Count(b => b.ShowErrorIcon == false);

            switch (_bookmarkState)
            {
                case BookmarkState.AddLive:
                case BookmarkState.AddBrowse:
                    if (validCount != 1)
                        SelectionCountDisplayHeader = string.Format(CultureInfo.CurrentCulture, resources.Strings.BookmarkEditHeaderMultipleOrNoneAdd, validCount);
                    else
                        SelectionCountDisplayHeader = resources.Strings.BookmarkEditHeaderSingleAdd;
                    break;
                case BookmarkState.Edit:
                    if (validCount != 1)
                        SelectionCountDisplayHeader = string.Format(CultureInfo.CurrentCulture, resources.Strings.BookmarkEditHeaderMultipleOrNoneEdit, validCount);
                    else
                        SelectionCountDisplayHeader = resources.Strings.BookmarkEditHeaderSingleEdit;
                    break;
            }
        }

        /// <summary>
        /// Order matters here. The image viewer must exist before InitializeTimeline, which passes
        /// its browse controller to the helper, and before SelectedBookmark rebuilds the preview.
        /// First throws InvalidOperationException when no items were loaded. ShowDialog blocks
        /// until the window closes, so the returned flag reflects either cancel or the outcome of
        /// the save.
        /// </summary>
        private bool EditCommon()
        {
            BookmarkData firstBookmark = BookmarkItems.First();

            SetWindowTitle();
            InitializeImageViewer();
            SetDialogHeader();
            InitializeTimeline(firstBookmark.CameraId);
            SelectedBookmark = firstBookmark;
            SetUIControls(false);

            _editHeader.Focus();
            ShowDialog();

            return _succeeded;
        }

        /// <summary>
        /// Hands focus back to the owner window once the dialog has unloaded.
        /// </summary>
        private void BookmarkEdit_Unloaded(object sender, RoutedEventArgs e)
        {
            if (Owner != null)
                Owner.Focus();
        }

        /// <summary>
        /// Builds one add item attributed to the current server user, computes its range, selects
        /// it, sets up preview and timeline, and requests a new reference. The edit dialog is shown
        /// only when that reference arrives, in DispatchBookmarkGetNewReference. Quick adds show
        /// the status window right away instead.
        /// </summary>
        private void InitializeSingleAddBookmark(Guid cameraId, bool quickBookmark, bool liveBookmark, DateTime bookmarkTime, TimeSpan? preBookmarkInterval, TimeSpan? postBookmarkInterval)
        {
            // Exchange sets the flag and returns its old value atomically. Of two concurrent add
            // calls, only the one that sees 0 proceeds; the other returns silently.
            if (Interlocked.Exchange(ref _concurrencyLock, 1) == 1)
                return;

            if (liveBookmark)
                _bookmarkState = quickBookmark ? BookmarkState.AddQuickLive : BookmarkState.AddLive;
            else
                _bookmarkState = quickBookmark ? BookmarkState.AddQuickBrowse : BookmarkState.AddBrowse;

            var bookmark = new BookmarkData(BookmarkData.BookmarkAction.Add, cameraId)
            {
                BookmarkUserId = _controllerManager.ServerCommandController.VMODomainAndUser,
                TimeTrigged = bookmarkTime
            };
            // No intervals are passed, so the server defaults for the camera's server decide begin
            // and end.
            SetBookmarkTimes(bookmark, preBookmarkInterval, postBookmarkInterval);
            BookmarkItems.Add(bookmark);
            // The image viewer does not exist yet at this point, so the preview step inside this
            // setter returns without building anything.
            SelectedBookmark = bookmark;

            SetWindowTitle();
            InitializeImageViewer();
            InitializeTimeline(cameraId);
            SetDialogHeader();

            // Browse adds build the preview now. Live adds wait until the server time is known and
            // build it later with a delayed connect.
            if (!liveBookmark)
                SetUIControls(false);

            if (quickBookmark)
                OpenStatusWindow(false);

            // The BookmarkData is passed as the async state so the callback can attach the
            // returned reference to its own item.
            _controllerManager.ServerCommandController.AsyncBookmarkGetNewReference(cameraId, liveBookmark, ServerCommandController_BookmarkGetNewReferenceResultCallback, bookmark);
        }

        /// <summary>
        /// Throws on a null list before touching the add flag. It follows the single add flow, but
        /// with one item and one reference request per entry. Each entry's pre and post intervals
        /// replace the server defaults only when both are set. The status window uses the
        /// multiple-bookmark title when there is more than one entry.
        /// </summary>
        private void InitializeMultipleAddBookmark(List<AddBrowseBookmarksStruct> bookmarks, bool quickBookmark, bool liveBookmark)
        {
            if (bookmarks == null)
                throw new ArgumentNullException(nameof(bookmarks), "Argument is null. No bookmarks to add.");

            if (Interlocked.Exchange(ref _concurrencyLock, 1) == 1)
                return;

            if (liveBookmark)
                _bookmarkState = quickBookmark ? BookmarkState.AddQuickLive : BookmarkState.AddLive;
            else
                _bookmarkState = quickBookmark ? BookmarkState.AddQuickBrowse : BookmarkState.AddBrowse;

            foreach (AddBrowseBookmarksStruct item in bookmarks)
            {
                var bookmark = new BookmarkData(BookmarkData.BookmarkAction.Add, item.CameraId)
                {
                    BookmarkUserId = _controllerManager.ServerCommandController.VMODomainAndUser,
                    TimeTrigged = item.BookmarkTime
                };
                SetBookmarkTimes(bookmark, item.PreBookmarkInterval, item.PostBookmarkInterval);
                BookmarkItems.Add(bookmark);
            }

            SelectedBookmark = BookmarkItems.First();

            SetWindowTitle();
            InitializeImageViewer();
            InitializeTimeline(SelectedBookmark.CameraId);
            SetDialogHeader();

            if (!liveBookmark)
                SetUIControls(false);

            if (quickBookmark)
                OpenStatusWindow(bookmarks.Count > 1);

            foreach (BookmarkData bookmark in BookmarkItems)
            {
                _controllerManager.ServerCommandController.AsyncBookmarkGetNewReference(bookmark.CameraId, liveBookmark, ServerCommandController_BookmarkGetNewReferenceResultCallback, bookmark);
            }
        }

        /// <summary>
        /// Begin is the trigger minus the pre time and end is the trigger plus the post time. Both
        /// intervals must be given to be used; otherwise the bookmark setting of the camera's
        /// server is read. If that setting is null, both stay zero and begin, trigger and end
        /// coincide. Example: trigger 12:00:30 with defaults of 30 and 60 seconds gives 12:00:00 to
        /// 12:01:30.
        /// </summary>
        private void SetBookmarkTimes(BookmarkData bookmark, TimeSpan? preBookmarkInterval, TimeSpan? postBookmarkInterval)
        {
            // The camera's configuration entry is cast to ConfigurationItem to reach the id of its
            // server, whose bookmark defaults apply.
            Guid serverId = ((ConfigurationItem)_controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(bookmark.CameraId)).ServerId;
            TimeSpan preTime = TimeSpan.Zero;
            TimeSpan postTime = TimeSpan.Zero;

            if (preBookmarkInterval.HasValue && postBookmarkInterval.HasValue)
            {
                preTime = preBookmarkInterval.Value;
                postTime = postBookmarkInterval.Value;
            }
            else
            {
                BookmarkSetting bookmarkSetting = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetBookmarkSetting(serverId);
                if (bookmarkSetting != null)
                {
                    preTime = TimeSpan.FromSeconds(bookmarkSetting.DefaultPreTimeSec);
                    postTime = TimeSpan.FromSeconds(bookmarkSetting.DefaultPostTimeSec);
                }
            }

            bookmark.TimeBegin = bookmark.TimeTrigged - preTime;
            bookmark.TimeEnd = bookmark.TimeTrigged + postTime;
        }

        /// <summary>
        /// Only refreshes the preview, at the selected bookmark's trigger time. Passing true defers
        /// the connect through the 1.2 second timer.
        /// </summary>
        private void SetUIControls(bool delayImageViewerConnect = false)
        {
            SetPreview(SelectedBookmark.CameraId, SelectedBookmark.TimeTrigged, delayImageViewerConnect);
        }

        /// <summary>
        /// Disabling shows a rectangle over the timeline and turns off the edit fields and Save.
        /// Saving starts with controls disabled, and the status window's Closed handler re-enables
        /// them after a failed non-quick save.
        /// </summary>
        private void EnableControls(bool enable)
        {
            _disableTimelineRectangle.Visibility = enable ? Visibility.Hidden : Visibility.Visible;
            IsEditFieldsEnabled = enable;
            _buttonSave.IsEnabled = enable;
        }

        /// <summary>
        /// The plain and quick add states share the add title; only Edit differs.
        /// </summary>
        private void SetWindowTitle()
        {
            switch (_bookmarkState)
            {
                case BookmarkState.AddLive:
                case BookmarkState.AddBrowse:
                    Title = resources.Strings.BookmarkEditTitleAdd;
                    break;
                case BookmarkState.AddQuickLive:
                case BookmarkState.AddQuickBrowse:
                    Title = resources.Strings.BookmarkEditTitleAdd;
                    break;
                case BookmarkState.Edit:
                    Title = resources.Strings.BookmarkEditTitleEdit;
                    break;
            }
        }

        /// <summary>
        /// Sends one async update (edit) or create (all add states) per item without an error icon,
        /// and does nothing when none remain. Quick states already opened their status window when
        /// they started, so only the other states open one here. Times go to the server converted
        /// to UTC. Results arrive through the create and update callbacks, which count toward the
        /// same number of items.
        /// </summary>
        private void Save()
        {
            List<BookmarkData> bookmarksToSave = BookmarkItems.Where(x => x.ShowErrorIcon == false).ToList();
            if (!bookmarksToSave.Any())
                return;

            if (_bookmarkState != BookmarkState.AddQuickLive && _bookmarkState != BookmarkState.AddQuickBrowse)
                OpenStatusWindow(bookmarksToSave.Count > 1);

            foreach (BookmarkData bookmark in bookmarksToSave)
            {
                // Quick adds reach Save without the headline check in the Save button handler, and
                // get this fixed headline.
                if (_bookmarkState == BookmarkState.AddQuickLive || _bookmarkState == BookmarkState.AddQuickBrowse)
                    bookmark.BookmarkHeader = resources.Strings.BookmarkEditQuickBookmarkHeaderText;

                if (_bookmarkState == BookmarkState.Edit)
                {
                    _controllerManager.ServerCommandController.AsyncBookmarkUpdate(bookmark.BookmarkId, bookmark.CameraId,
                        bookmark.TimeBegin.ToUniversalTime(), bookmark.TimeTrigged.ToUniversalTime(), bookmark.TimeEnd.ToUniversalTime(),
                        bookmark.BookmarkReference, bookmark.BookmarkHeader, bookmark.BookmarkDescription,
                        ServerCommandController_BookmarkUpdateResultCallback);
                }
                else
                {
                    _controllerManager.ServerCommandController.AsyncBookmarkCreate(bookmark.CameraId,
                        bookmark.TimeBegin.ToUniversalTime(), bookmark.TimeTrigged.ToUniversalTime(), bookmark.TimeEnd.ToUniversalTime(),
                        bookmark.BookmarkReference, bookmark.BookmarkHeader, bookmark.BookmarkDescription,
                        ServerCommandController_BookmarkCreateResultCallback);
                }
            }
        }

        /// <summary>
        /// Replaces the timeline helper with a new one bound to the preview's browse controller, so
        /// InitializeImageViewer has to run first. The device list holds only the given camera.
        /// Every caller passes the first or selected item's camera, and selecting another item does
        /// not call this again.
        /// </summary>
        private void InitializeTimeline(Guid cameraId)
        {
            _smartClientTimelineHelper = new SmartClientTimelineHelper();
            _smartClientTimelineHelper.Init(_timeline, _workroom, _imagerViewerControl.AsyncBrowseController,
                FeatureMode.FollowOption, FeatureMode.Disabled, FeatureMode.Disabled, FeatureMode.Disabled,
                FeatureMode.Disabled, FeatureMode.FollowOption, FeatureMode.Disabled, FeatureMode.Disabled);
            _smartClientTimelineHelper.SetDevices(new List<Guid> { cameraId }, new List<Guid>(), string.Empty, string.Empty, true);
        }

        /// <summary>
        /// Creates the preview only once. Browse mode is on; setup mode, smart search, PTZ by
        /// mouse, scroll wheel and middle click are off. Its WPF panel is placed in the presenter.
        /// </summary>
        private void InitializeImageViewer()
        {
            if (_imagerViewerControl != null)
                return;

            _imagerViewerControl = new ImageViewerControlWithOverlay(_workroom, false, false, true)
            {
                EnableBrowseMode = true,
                EnableSetupMode = false,
                EnableSmartSearch = false,
                EnableMouseControlledPtz = false,
                EnableScrollWheel = false,
                EnableMiddleButtonClick = false,
                EnableRecordedImageDisplayedEvent = true,
                ReceiveLiveInformationStatePackages = false,
                SuppressUpdateOnMotionOnly = false,
                Selected = false,
                Hidden = false
            };
            _imageViewerPresenter.Content = _imagerViewerControl.WpfPanel;
            _imagerViewerControl.ShowImageViewer = true;
        }

        /// <summary>
        /// Disconnects and closes the preview but keeps the instance, so SetPreview can create and
        /// connect it again for another camera. Shutdown later disposes it.
        /// </summary>
        private void CloseImageViewer()
        {
            if (_imagerViewerControl != null)
            {
                _imagerViewerControl.Disconnect(true);
                _imagerViewerControl.Close();
            }
        }

        /// <summary>
        /// An empty camera id closes a connected preview and stops. Otherwise, when system
        /// information and the camera's configuration are found, it gives the viewer a camera view
        /// item, sets playback at the given time, creates and initializes it, and connects now or
        /// after the delay timer. Finally the browse controller moves to the time; this step also
        /// runs when the camera is not in configuration, but not when system information is
        /// missing.
        /// </summary>
        private void SetPreview(Guid cameraId, DateTime datetime, bool delayImageViewerConnect)
        {
            if (cameraId == Guid.Empty)
            {
                if (_imagerViewerControl.IsConnected)
                    CloseImageViewer();
                return;
            }

            if (_imagerViewerControl == null)
                return;

            var viewItem = new CameraViewItem
            {
                CameraId = cameraId,
                DefaultCameraId = cameraId,
                ShowTitlebar = true,
                UseDefaultDisplaySettings = false
            };

            if (Application.ControllerManager.ApplicationController.SystemInformation == null)
                return;

            _imagerViewerControl.CameraDevice = Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(cameraId);
            if (_imagerViewerControl.CameraDevice != null)
            {
                _imagerViewerControl.ViewItem = viewItem;
                // The playback state and view item are set before Create and Initialize, and
                // connecting comes last.
                _imagerViewerControl.SetImageViewerStateAsyncPlayback(datetime);
                _imagerViewerControl.Create(ImageViewerType.BookmarkEditDialog);
                _imagerViewerControl.Initialize();

                if (delayImageViewerConnect)
                {
                    _imageViewerConnectDelayTimer.Start();
                    // Overlay texts stay hidden until the timer tick turns them back on and
                    // connects.
                    _imagerViewerControl.EnableAllOverlayedTexts(false);
                }
                else
                {
                    _imagerViewerControl.Connect();
                }
            }

            ((IBrowseController)_imagerViewerControl.AsyncBrowseController).SetBrowseTime(datetime, true, true);
        }

        /// <summary>
        /// Replaces any open status window and resets _succeeded to true, since a new batch of
        /// requests is starting. Non-quick states center it on this dialog. Its Closed event
        /// decides whether this dialog closes or returns to editing.
        /// </summary>
        private void OpenStatusWindow(bool isMultipleBookmarks)
        {
            CloseStatusWindow();
            _succeeded = true;

            _bookmarkEditStatus = new ProgressBarDialog
            {
                Title = isMultipleBookmarks ? resources.Strings.BookmarkEditStatusMultipleBookmarksTitle : resources.Strings.BookmarkEditStatusTitle,
                ProgressBarStatusText = resources.Strings.BookmarkEditStatusSaving,
                SucceededStatusText = resources.Strings.BookmarkEditStatusSavingSucceeded,
                FailedStatusText = resources.Strings.BookmarkEditStatusSavingFailed
            };

            // Both quick states use the screen-centered branch below.
            if (_bookmarkState != BookmarkState.AddQuickLive && _bookmarkState != BookmarkState.AddQuickBrowse)
            {
                _bookmarkEditStatus.Owner = this;
                _bookmarkEditStatus.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            else
            {
                // Quick bookmarks have no visible edit dialog to own the status window.
                _bookmarkEditStatus.Owner = null;
                _bookmarkEditStatus.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }

            _bookmarkEditStatus.Closed += _bookmarkEditStatus_Closed;
            _bookmarkEditStatus.Show();
        }

        /// <summary>
        /// Detaches the Closed handler and drops the reference, so the next OpenStatusWindow starts
        /// with a fresh window.
        /// </summary>
        private void CloseStatusWindow()
        {
            if (_bookmarkEditStatus != null)
            {
                _bookmarkEditStatus.Close();
                _bookmarkEditStatus.Closed -= _bookmarkEditStatus_Closed;
                _bookmarkEditStatus = null;
            }
        }

        /// <summary>
        /// Called from Window_Closing. It closes the preview and status window, disposes the
        /// viewer, closes the timeline helper, and detaches and stops the delay timer.
        /// </summary>
        private void Shutdown()
        {
            CloseImageViewer();
            CloseStatusWindow();

            if (_imagerViewerControl != null)
            {
                _imagerViewerControl.Dispose();
                _imagerViewerControl = null;
            }

            if (_smartClientTimelineHelper != null)
                _smartClientTimelineHelper.Close();

            _imageViewerConnectDelayTimer.Tick -= _imageViewerConnectDelayTimer_Tick;
            _imageViewerConnectDelayTimer.Stop();

            // Clearing the static flag is what lets the next add entry point proceed after a
            // normal close.
            ResetConcurrentLock();
        }

        /// <summary>
        /// Every item without an error icon needs a non-null, non-empty headline; IsNullOrEmpty
        /// accepts a whitespace-only headline. Items with an error icon are ignored, and an empty
        /// list passes.
        /// </summary>
        private bool IsRequiredInfoEntered()
        {
            foreach (BookmarkData bookmark in BookmarkItems.Where(b => b.ShowErrorIcon == false))
            {
                if (string.IsNullOrEmpty(bookmark.BookmarkHeader))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Picks the message by total item count, error items included. The caption uses the add
        /// title string in every state, including edit.
        /// </summary>
        private void DisplayEnterInfoMessage()
        {
            string message = BookmarkItems.Count > 1
                ? resources.Strings.BookmarkEditHeadlineRequiredFieldMultipleBookmarks
                : resources.Strings.BookmarkEditHeadlineRequiredFieldSingleBookmark;

            WpfMessageBox.Show(this, message, resources.Strings.BookmarkEditTitleAdd, WpfMessageBoxButton.OK);
        }

        #endregion

        #region Help

        private void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            ShowHelp();
        }

        private void _buttonHelp_Click(object sender, RoutedEventArgs e)
        {
            ShowHelp();
        }

        private void ShowHelp()
        {
            ApplicationController.ShowHelp(7);
        }

        #endregion

        /// <summary>
        /// Raised before the active marker switches. Only when leaving the trigger marker is the
        /// preview's current image time stored for the Changed handler.
        /// </summary>
        private void _timeline_SelectionActiveMarkerChanging(object sender, VideoOS.UI.Common.WPF.Timeline.Events.SelectionActiveMarkerChangeEventArgs e)
        {
            if (e.OldSelectionMarker == VideoOS.UI.Common.WPF.Timeline.SelectionMarker.Center)
            {
                // Save the image viewer time before the trigger marker change.
                _imageViewerImageTimeBeforeMarkerDeselect = _imagerViewerControl.CurrentImageTime;
            }
        }

        private void _timeline_SelectionActiveMarkerChanged(object sender, VideoOS.UI.Common.WPF.Timeline.Events.SelectionActiveMarkerChangeEventArgs e)
        {
            // Handles marker selection change if missed by other code.
            switch (e.OldSelectionMarker)
            {
                case VideoOS.UI.Common.WPF.Timeline.SelectionMarker.Center:
                    // When deselecting the trigger marker the timeline sets the SelectionCenterTime to MinValue. Use the image viewer last image time instead.
                    _timeline.SelectionCenterTime = _imageViewerImageTimeBeforeMarkerDeselect;
                    // The bookmark's trigger time is set to the same value as the restored marker,
                    // so what is saved matches what the timeline shows.
                    SelectedBookmark.TimeTrigged = _imageViewerImageTimeBeforeMarkerDeselect;
                    break;
                // Leaving the From or To marker copies that marker's time into the selected
                // bookmark.
                case VideoOS.UI.Common.WPF.Timeline.SelectionMarker.From:
                    SelectedBookmark.TimeBegin = _timeline.SelectionFromTime;
                    break;
                case VideoOS.UI.Common.WPF.Timeline.SelectionMarker.To:
                    SelectedBookmark.TimeEnd = _timeline.SelectionToTime;
                    break;
            }
        }

        /// <summary>
        /// Validation runs before anything is sent. The controls stay disabled until the status
        /// window's Closed handler closes the dialog or re-enables them.
        /// </summary>
        private void _buttonSave_Click(object sender, RoutedEventArgs e)
        {
            if (IsRequiredInfoEntered())
            {
                EnableControls(false);
                Save();
            }
            else
            {
                DisplayEnterInfoMessage();
            }
        }

        /// <summary>
        /// Marks the result as failed so Edit returns an empty list or false, then closes;
        /// Window_Closing does the cleanup.
        /// </summary>
        private void _buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            _succeeded = false;
            Close();
        }

        /// <summary>
        /// Fills the smart wall context menu after load, with one submenu per video wall that
        /// produced items.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Icon = OemResourceController.Instance.ApplicationIcon;

            // Smart wall settings
            foreach (var item in GetSmartWallMenuItems())
            {
                _buttonDisplayOnSmartWall.ContextMenu.Items.Add(item);
            }
        }

        /// <summary>
        /// _isClosing is set before Shutdown closes the status window, so the status window's
        /// Closed handler neither closes nor re-enables this window while it is going away.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            _isClosing = true;

            Shutdown();
        }

        /// <summary>
        /// Quick adds, and any save that ended with _succeeded true, close this dialog once the
        /// status window closes. A non-quick save that failed re-enables editing so the user can
        /// try again.
        /// </summary>
        private void _bookmarkEditStatus_Closed(object sender, EventArgs e)
        {
            if (_isClosing)
                return;

            if ((_bookmarkState == BookmarkState.AddQuickLive) ||
                (_bookmarkState == BookmarkState.AddQuickBrowse) ||
                _succeeded)
            {
                Close();
            }
            else
            {
                EnableControls(true);
            }
        }

        /// <summary>
        /// Checking the toggle opens the menu under the button, unchecking closes it, and closing
        /// the menu unchecks the toggle, so button and menu stay in step.
        /// </summary>
        private void _buttonDisplayOnSmartWall_Checked(object sender, RoutedEventArgs e)
        {
            _buttonDisplayOnSmartWall.ContextMenu.PlacementTarget = sender as UIElement;
            _buttonDisplayOnSmartWall.ContextMenu.IsOpen = true;
        }

        private void _buttonDisplayOnSmartWall_Unchecked(object sender, RoutedEventArgs e)
        {
            _buttonDisplayOnSmartWall.ContextMenu.IsOpen = false;
        }

        private void _smartWallContextMenu_Closed(object sender, RoutedEventArgs e)
        {
            _buttonDisplayOnSmartWall.IsChecked = false;
        }

        private void ResetConcurrentLock()
        {
            Interlocked.Exchange(ref _concurrencyLock, 0);
        }

        /// <summary>
        /// Collects one reference per item. When the count reaches BookmarkItems.Count, a copy goes
        /// to the Dispatcher and the shared list is cleared inside the lock. After any failure
        /// _succeeded is false, so later references are dropped. A result that is not a
        /// BookmarkReference marks failure on the UI thread, reports it through the status window
        /// or an error box, and clears the add flag.
        /// </summary>
        private void ServerCommandController_BookmarkGetNewReferenceResultCallback(object sender, VideoOS.Common.CommandApi.AsyncResultEventArgs args)
        {
            try
            {
                if (args.Result is BookmarkReference) 
                {
                    lock (_resultCountLock)
                    {
                        // When multiple cameras are selected to add a bookmark the GetNewReference() call return order
                        // is random. So wait until all cameras have returned a reference before continuing adding the
                        // bookmarks.
                        if (_succeeded)
                        {
                            // AsyncState is the BookmarkData handed over when the request was
                            // made.
                            _newReferenceResults.Add(new Tuple<BookmarkReference, object>((BookmarkReference) args.Result, args.AsyncState));
                            // Every item, flagged or not, was sent a reference request, so the
                            // whole collection count is the expected total.
                            if (_newReferenceResults.Count == BookmarkItems.Count)
                            {
                                // ToList passes a copy, because the shared list is cleared right
                                // after.
                                Dispatcher.BeginInvoke(new DispatchBookmarkGetNewReferenceDelegate(DispatchBookmarkGetNewReference), _newReferenceResults.ToList());
                                _newReferenceResults.Clear();
                            }
                        }
                    }
                }
                else
                {
                    // Runs on the UI thread because it touches windows; a message box is used only
                    // when no status window is open.
                    Dispatcher.BeginInvoke(DispatcherPriority.Normal, (ThreadStart)(() =>
                    {
                        lock (_resultCountLock)
                        {
                            _succeeded = false;
                            _newReferenceResults.Clear();
                        }

                        if (_bookmarkEditStatus != null)
                            _bookmarkEditStatus.UpdateStatus(_succeeded);
                        else
                            WpfMessageBox.Show(  null,
                                resources.Strings.BookmarkEditInitializeFailed,
                                resources.Strings.BookmarkEditFailedTitle,
                                 WpfMessageBoxButton.OK, WpfMessageBoxImage.Error);
                        
                        // Clearing the add flag lets a new add start after a failed reference
                        // request.
                        ResetConcurrentLock();
                    }));
                    Trace.WriteLine("ServerCommandController_BookmarkGetNewReferenceResultCallback(): unexpected result received:\n" + args.Result.ToString());
                }
            }
            catch (Exception)
            {
                // An exception also marks failure and clears the add flag, but shows nothing to
                // the user.
                lock (_resultCountLock)
                {
                    _succeeded = false;
                    _newReferenceResults.Clear();
                }

                _logger.LogDebug("ServerCommandController_BookmarkGetNewReferenceResultCallback EXCEPTION");
                ResetConcurrentLock();
            }
        }

        /// <summary>
        /// Runs on the UI thread with the full batch. Each item gets its reference. Live adds also
        /// take the server's reference time, converted to local, as the trigger time and recompute
        /// begin and end from the server defaults. Live adds then rebuild the preview with a
        /// delayed connect. Quick states save at once; the others open the modal dialog, which
        /// blocks here until closed.
        /// </summary>
        private void DispatchBookmarkGetNewReference(List<Tuple<BookmarkReference, object>> bookmarkReferencesAndState)
        {
            foreach (var referenceAndState in bookmarkReferencesAndState)
            {
                BookmarkData bookmark = (BookmarkData)referenceAndState.Item2;

                // Get reference.
                bookmark.BookmarkReference = referenceAndState.Item1.Reference;

                // Get DateTime.
                if (_bookmarkState == BookmarkState.AddLive || _bookmarkState == BookmarkState.AddQuickLive)
                {
                    bookmark.TimeTrigged = referenceAndState.Item1.Time.ToLocalTime();
                    SetBookmarkTimes(bookmark, null, null);
                }
            }

            if (_bookmarkState == BookmarkState.AddLive || _bookmarkState == BookmarkState.AddQuickLive)   // No need to do for BookmarkState.AddBrowse since the preview is already set when the bookmark is selected.
                SetUIControls(true);
            
            // Quick adds never show the edit dialog. Saving leads to the status window, and
            // closing that window then closes this one.
            if (_bookmarkState == BookmarkState.AddQuickLive || _bookmarkState == BookmarkState.AddQuickBrowse)
                Save();
            else
            {
                _editHeader.Focus();
                ShowDialog(); // show edit dialog
            }            
        }

        /// <summary>
        /// Uses the same counting scheme as the reference callback, but expects one result per item
        /// without an error icon. Each created bookmark is also sent to the selected smart wall
        /// monitor inside the lock, if one is chosen and no failure has happened.
        /// </summary>
        private void ServerCommandController_BookmarkCreateResultCallback(object sender, VideoOS.Common.CommandApi.AsyncResultEventArgs args)
        {
            try
            {
                VideoOS.Shared.ServerAPI.Bookmark bookmark = args.Result as VideoOS.Shared.ServerAPI.Bookmark;
                if (bookmark != null)
                {
                    lock (_resultCountLock)
                    {
                        // When multiple cameras are selected to create a bookmark the returned MeltaLio bookmark.ServerId can be different
                        // from the MeltaLio bookmark.DeviceId even though the bookmark reference is the same. This is a bug in the MeltaLio server.
                        // Due to this problem a ProgressBarDialog is shown with the error message "Saving bookmark failed" when evnet creating
                        // multiple bookmarks.
                        // A workaround is to wait until all bookmarks have returned and then wait for the event that informs bookmarks are added.
                        // Then display the ProgressBarDialog saying that saving succeeded.
                        // Further more. A DispatcherTimer could be used to cancel waiting for an event if a result is missing, but then the
                        // event is received and window showing "Saving succeeded" result is closed and follow up of requests fails. Not done.
                        if (_succeeded)
                        {
                            _bookmarksResult.Add(bookmark);
                            // Save skips items with an error icon, so they are left out of the
                            // expected total; 4 items with 1 flagged complete after 3 results.
                            if (_bookmarksResult.Count == BookmarkItems.Count(b => b.ShowErrorIcon == false))
                            {
                                Dispatcher.BeginInvoke(new DispatchBookmarkCreateDelegate(DispatchBookmarkCreate), _bookmarksResult.ToList()); 
                                _bookmarksResult.Clear();
                            }

                            // Display on smartwall.
                            if (SelectedSmartWallMonitor != null)
                                DisplayOnSmartWall(bookmark);
                        }
                    }
                }
                else
                {
                    // A result that is not a bookmark marks failure on the UI thread and reports
                    // it through the status window if one is open.
                    Dispatcher.BeginInvoke(DispatcherPriority.Normal, (ThreadStart)(() =>
                    {
                        lock (_resultCountLock)
                        {
                            _succeeded = false;
                            _bookmarksResult.Clear();
                        }

                        if (_bookmarkEditStatus != null)
                            _bookmarkEditStatus.UpdateStatus(_succeeded);
                    }));
                    Trace.WriteLine("ServerCommandController_BookmarkCreateResultCallback(): unexpected result received:\n" + args.Result.ToString());
                }
            }
            catch (Exception)
            {
                // An exception marks failure, logs it, and reports through the status window on
                // the UI thread.
                lock (_resultCountLock)
                {
                    _succeeded = false;
                    _bookmarksResult.Clear();
                }

                _logger.LogDebug("ServerCommandController_BookmarkCreateResultCallback EXCEPTION");

                Dispatcher.BeginInvoke(DispatcherPriority.Normal, (ThreadStart)(() =>
                {
                    if (_bookmarkEditStatus != null)
                        _bookmarkEditStatus.UpdateStatus(_succeeded);
                }));
            }
        }

        /// <summary>
        /// Reports success to the status window, then converts each bookmark to local time and
        /// signals an add. The cast to the concrete ApplicationController type is needed to reach
        /// SignalBookmarkChange.
        /// </summary>
        private void DispatchBookmarkCreate(List<VideoOS.Shared.ServerAPI.Bookmark> bookmarks)
        {
            _succeeded = true;

            if (_bookmarkEditStatus != null)
                _bookmarkEditStatus.UpdateStatus(_succeeded);

            // SmartClientController will also receive the BookmarkCreatedEvent and call SignalBookmarkChange() that way too, but that will
            // have ServerId from DetailsServerIds and TimeTrigger with wrong timezone info and since there is no way to indentify duplicates
            // multiple BookmarkChangeEventArgs will be signalled and, therefore, multiple bookmark entries added. Removed the event args
            // creation when receiving the BookmarkCreatedEvent from SmartClientController, this call is more accurate.
            foreach (var bookmark in bookmarks)
            {
                bookmark.ConvertToLocalTime();
                ((VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController)_controllerManager.ApplicationController).SignalBookmarkChange(bookmark, BookmarkChangeEventArgs.ChangeType.Add);
            }
        }

        /// <summary>
        /// Mirrors the create callback. Here the smart wall display runs outside the lock, for
        /// every bookmark result, whatever _succeeded is.
        /// </summary>
        private void ServerCommandController_BookmarkUpdateResultCallback(object sender, VideoOS.Common.CommandApi.AsyncResultEventArgs args)
        {
            try
            {
                VideoOS.Shared.ServerAPI.Bookmark bookmark = args.Result as VideoOS.Shared.ServerAPI.Bookmark;
                if (bookmark != null)
                {
                    lock (_resultCountLock)
                    {
                        // See ServerCommandController_BookmarkCreateResultCallback() comment for details.
                        if (_succeeded)
                        {
                            _bookmarksResult.Add(bookmark);
                            if (_bookmarksResult.Count == BookmarkItems.Count(b => b.ShowErrorIcon == false))
                            {
                                Dispatcher.BeginInvoke(new DispatchBookmarkUpdateDelegate(DispatchBookmarkUpdate), _bookmarksResult.ToList());
                                _bookmarksResult.Clear();
                            }
                        }
                    }

                    // Display on smartwall.
                    if (SelectedSmartWallMonitor != null)
                        DisplayOnSmartWall(bookmark);
                }
                else
                {
                    Dispatcher.BeginInvoke(DispatcherPriority.Normal, (ThreadStart)(() =>
                    {
                        lock (_resultCountLock)
                        {
                            _succeeded = false;
                            _bookmarksResult.Clear();
                        }

                        if (_bookmarkEditStatus != null)
                            _bookmarkEditStatus.UpdateStatus(_succeeded);
                    }));
                    Trace.WriteLine("ServerCommandController_BookmarkUpdateResultCallback(): unexpected result received:\n" + args.Result.ToString());
                }
            }
            catch (Exception)
            {
                lock (_resultCountLock)
                {
                    _succeeded = false;
                    _bookmarksResult.Clear();
                }

                _logger.LogDebug("ServerCommandController_BookmarkUpdateResultCallback EXCEPTION");

                Dispatcher.BeginInvoke(DispatcherPriority.Normal, (ThreadStart)(() =>
                {
                    if (_bookmarkEditStatus != null)
                        _bookmarkEditStatus.UpdateStatus(_succeeded);
                }));
            }
        }

        /// <summary>
        /// Reports success, then signals an edit for each bookmark after converting it to local
        /// time. If the begin or end differs from the range recorded at load, the original begin
        /// and end go along with the signal; otherwise, or for ids that were not recorded, both are
        /// null. Example: loaded 10:00 to 10:05 and saved 09:59 to 10:05 passes 10:00 and 10:05.
        /// </summary>
        private void DispatchBookmarkUpdate(List<VideoOS.Shared.ServerAPI.Bookmark> bookmarks)
        {
            _succeeded = true;

            if (_bookmarkEditStatus != null)
                _bookmarkEditStatus.UpdateStatus(_succeeded);

            // SmartClientController will also receive the BookmarkChangedEvent and call SignalBookmarkChange() that way too, but that will
            // have DetailsServerIds and TimeTrigger with wrong timezone info.
            foreach (var bookmark in bookmarks)
            {
                bookmark.ConvertToLocalTime();

                // Remove trigger time from time interval if timeBegin and timeEnd has been changed.
                DateTime? timeBegin = null, timeEnd = null;
                if (_originalTimeRanges.TryGetValue(bookmark.Id, out BookmarkTimeRange timeRange))
                    if (timeRange.TimeBegin != bookmark.TimeBegin || timeRange.TimeEnd != bookmark.TimeEnd)
                    {
                        timeBegin = timeRange.TimeBegin;
                        timeEnd = timeRange.TimeEnd;
                    }

                ((VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController)_controllerManager.ApplicationController).SignalBookmarkChange(bookmark, BookmarkChangeEventArgs.ChangeType.Edit, timeBegin, timeEnd);
            }
        }

        /// <summary>
        /// Applies the newly selected time zone to the timeline.
        /// </summary>
        private void TimeZoneManager_SelectedTimeZoneChanged(object sender, TimeZoneChangedEventArgs e)
        {
            // Need to set the new timezone you the BusinessTimeline chart can display time.
            _timeline.TimeZone = e.NewTimeZone;
        }

        /// <summary>
        /// One-shot: the timer stops itself, then turns overlay texts back on and connects the
        /// preview, unless Shutdown has already set it to null.
        /// </summary>
        private void _imageViewerConnectDelayTimer_Tick(object sender, EventArgs e)
        {
            _imageViewerConnectDelayTimer.Stop();

            if (_imagerViewerControl != null)
            {
                _imagerViewerControl.EnableAllOverlayedTexts(true);
                _imagerViewerControl.Connect();
            }
        }

        #region Headline and Description

        /// <summary>
        /// Copies the selected item's description to every other item without an error icon;
        /// flagged items keep theirs.
        /// </summary>
        private void ButtonBase_DescriptionApplyAll(object sender, RoutedEventArgs e)
        {
            string description = SelectedBookmark.BookmarkDescription;

            foreach (BookmarkData item in BookmarkItems.Where(b => b.ShowErrorIcon == false))
            {
                if (!ReferenceEquals(item, SelectedBookmark))
                {
                    item.BookmarkDescription = description;
                }
            }
        }

        /// <summary>
        /// Copies the selected item's headline to every other item without an error icon, which can
        /// satisfy IsRequiredInfoEntered for all of them at once.
        /// </summary>
        private void ButtonBase_HeadlineApplyAll(object sender, RoutedEventArgs e)
        {
            string headline = SelectedBookmark.BookmarkHeader;

            foreach (BookmarkData item in BookmarkItems.Where(b => b.ShowErrorIcon == false))
            {
                if (!ReferenceEquals(item, SelectedBookmark))
                {
                    item.BookmarkHeader = headline;
                }
            }
        }

        #endregion

        #region Smartwall

        /// <summary>
        /// Target monitor for saved bookmarks; null means none, and the clear button sets it back
        /// to null.
        /// </summary>
        public MonitorViewData SelectedSmartWallMonitor
        {
            get => _selectedSmartWallMonitor;
            set
            {
                _selectedSmartWallMonitor = value;
                OnPropertyChanged(nameof(SelectedSmartWallMonitor));
            }
        }

        /// <summary>
        /// Passed into each bookmark view item sent to the smart wall.
        /// </summary>
        public bool ShowStillImageOnly
        {
            get => _showStillImageOnly;
            set
            {
                _showStillImageOnly = value;
                OnPropertyChanged(nameof(ShowStillImageOnly));
            }
        }

        public string DisplayOnSmartWallText => string.Format(CultureInfo.CurrentCulture, resources.Strings.BookmarkDisplayOnSmartWall, OemResourceController.Instance.SmartWallName);

        /// <summary>
        /// True only if a video wall the user may operate has at least one monitor the user may
        /// operate. It is recomputed on every read and never raised through PropertyChanged.
        /// </summary>
        public bool ShowSmartWallSettings
        {
            get
            {
                if (_controllerManager.ApplicationController.VideoWallManager.HasVideoWallAndMonitors)
                {
                    List<VideoWall> videoWalls = _controllerManager.ApplicationController.VideoWallManager.GetVideoWalls();
                    foreach (VideoWall videoWall in videoWalls.Where(i => i.Permission.HasFlag(Permission.Operate)))
                    {
                        if (videoWall.Monitors.Any(i => i.Permission.HasFlag(Permission.Operate)))
                            return true;
                    }
                }

                return false;
            }
        }

        private void _imageDisplayOnSmartWallClear_Click(object sender, RoutedEventArgs e)
        {
            SelectedSmartWallMonitor = null;
        }

        /// <summary>
        /// Builds one menu item per video wall. A wall whose menu item ends up with no children is
        /// dropped and not subscribed.
        /// </summary>
        private IEnumerable<SmartWallMenuItem> GetSmartWallMenuItems()
        {
            var menuItems = new List<SmartWallMenuItem>();           
            VideoWallManager videoWallManager = _controllerManager.ApplicationController.VideoWallManager;
            if (videoWallManager.HasVideoWall)
            {
                List<VideoWall> videoWalls = videoWallManager.GetVideoWalls();
                foreach (VideoWall videoWall in videoWalls)
                {
                    var menuItem = new SmartWallMenuItem();
                    menuItem.Initialize(_controllerManager, videoWall, true);
                    if (menuItem.Items.Count > 0)
                    {
                        menuItems.Add(menuItem);
                        menuItem.MonitorClick += SmartWallMenuItem_MonitorClick;
                    }
                }
            }
            return menuItems;
        }

        /// <summary>
        /// Looks the monitor up by the clicked view's id; if none is found, the current selection
        /// stays.
        /// </summary>
        private void SmartWallMenuItem_MonitorClick(object sender, MonitorClickedEventArgs e)
        {
            VideoWallManager videoWallManager = _controllerManager.ApplicationController.VideoWallManager;
            Monitor monitor = videoWallManager.GetMonitorByViewId(e.View.Id);
            if (monitor != null)
            {
                SelectedSmartWallMonitor = new MonitorViewData(monitor, e.View, e.Number);
            }
        }

        private void DisplayOnSmartWall(VideoOS.Shared.ServerAPI.Bookmark bookmark)
        {
            // Will allow any server since servers don't have bookmarks with same ID.
            var viewItem = new VideoOS.RemoteClient.Application.Data.ContentTypes.BookmarkContentType.BookmarkViewItem(bookmark.ServerId, bookmark.Id, ShowStillImageOnly);

            // Number is treated as 1-based and SetViewItem receives it minus one, so position 1
            // goes to index 0.
            _controllerManager.ApplicationController.VideoWallManager.SetViewItem(
                SelectedSmartWallMonitor.Monitor.Parent.Id,
                SelectedSmartWallMonitor.Monitor.Id,
                viewItem,
                SelectedSmartWallMonitor.Number - 1);
        }

        #endregion

        /// <summary>
        /// Immutable pair of begin and end times recorded when an edit is loaded, used only to
        /// detect changed ranges.
        /// </summary>
        private struct BookmarkTimeRange
        {
            public BookmarkTimeRange(DateTime timeBegin, DateTime timeEnd)
            {
                TimeBegin = timeBegin;
                TimeEnd = timeEnd;
            }

            public DateTime TimeBegin { get; }

            public DateTime TimeEnd { get; }
        }
    }
}
