/*
 * Shows a recorded image from one camera at a chosen time, with a small timeline, optional
 * autoplay and looping, and buttons that play back in the main view, add, edit or delete a
 * bookmark, print, export or take a snapshot. Initialize must run before SetPreview has any
 * effect: it builds the image viewer, hosts its WPF panel, creates the timeline helper and
 * subscribes to playback, option and system-information events, and Shutdown undoes all of that.
 * Each SetPreview reconnects the viewer when the camera changes, refreshes the buttons, moves the
 * timeline and may start playback. The camera id, the last recording item and ExtraContent
 * together decide which buttons are enabled, and the recording item's interval bounds the playback
 * loop.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.Platform;
using VideoOS.RemoteClient.Application.Actions;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.ContentHolderToolbar;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Data.ImageViewer;
using VideoOS.RemoteClient.Application.Data.ImageViewer.Wpf;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.Application.Data.SequencePreview;
using VideoOS.RemoteClient.Application.UI.Bookmark;
using VideoOS.RemoteClient.Application.UI.Export;
using VideoOS.RemoteClient.Application.UI.SequencePreview.ThumbView.Bookmarks;
using VideoOS.RemoteClient.Application.UI.Timeline;
using VideoOS.Shared.ServerAPI;
using VideoOS.UI.Common.Forms;
using VideoOS.UI.Common.WPF.Timeline;
using VideoOS.UI.Common.WPF.Utils.Threading;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Controllers.BrowseController;
using VideoOS.RemoteClient.Application.UI.SequencePreview.ThumbView.Bookmarks;

namespace VideoOS.RemoteClient.Application.UI.SequencePreview.ThumbView
{
    /// <summary>
    /// Interaction logic for PreviewControl.xaml
    /// </summary>
    public partial class PreviewControl : UserControl, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Chooses how ConnectImageViewer looks up the camera: Yes reads it straight from the
        /// server configuration, No goes through GetCameraHelper.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1717:OnlyFlagsEnumsShouldHavePluralNames", Justification = "This is not a plural name")]
        internal enum Support360Lens
        {
            Yes,
            No
        }

        /// <summary>
        /// True until the first SetPreview after construction or Reset, and it keeps autoplay from
        /// starting on that first call.
        /// </summary>
        private bool _firstTime = true;
        /// <summary>
        /// Guid.Empty means no camera: UpdateButtonState then finds no camera and disables every
        /// action button, and SetPreview reconnects on the next real id.
        /// </summary>
        private Guid _cameraId = Guid.Empty;
        /// <summary>
        /// Null before Initialize and after Shutdown; SetPreview, UpdateLoopState,
        /// ConnectImageViewer and DisconnectImageViewer return early or do nothing while it is
        /// null.
        /// </summary>
        private IImageViewerControlWithOverlay _imagerViewerControl;
        /// <summary>
        /// Last item passed to SetPreview; it supplies the loop interval, the export range, the
        /// print camera name and any bookmark entry.
        /// </summary>
        private RecordingItemData _recordingItemData;
        private UIElement _extraContent;
        /// <summary>
        /// One-shot timer that puts the normal snapshot icon back after a successful snapshot.
        /// </summary>
        private System.Timers.Timer _glowSnapshotTimer;
        /// <summary>
        /// Starts as Yes, the enum's zero value, so until Set360LensSupportMode is called the
        /// camera is read directly from the server configuration.
        /// </summary>
        private Support360Lens _support360Lens;
        private SmartClientTimelineHelper _smartClientTimelineHelper;

        [SuppressMessage("Microsoft.Usage", "CA2211:NonConstantFieldsShouldNotBeVisible", Justification = "Default DependencyProperty implementation.")]
        public static DependencyProperty PreviewLoopProperty = DependencyProperty.Register("PreviewLoop", typeof(bool), typeof(PreviewControl), new PropertyMetadata(true, PreviewLoopPropertyChanged));

        /// <summary>
        /// Mirrors the checkbox; an indeterminate (null) checkbox reads as false.
        /// </summary>
        internal bool AutoPlay
        {
            get { return _autoplayCheckbox.IsChecked.GetValueOrDefault(); }
            set { _autoplayCheckbox.IsChecked = value; }
        }

        /// <summary>
        /// Static callback for PreviewLoop; it routes the change to the owning control so the
        /// browse controller's loop interval matches the new value.
        /// </summary>
        private static void PreviewLoopPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            PreviewControl previewControl = dependencyObject as PreviewControl;
            if (previewControl != null)
                previewControl.UpdateLoopState();
        }

        public bool PreviewLoop
        {
            get { return (bool)GetValue(PreviewLoopProperty); }
            set { SetValue(PreviewLoopProperty, value); }
        }

        /// <summary>
        /// Write-only, and it only takes effect when ExtraContent is bookmark content, so
        /// ExtraContent has to be set first or the value is dropped.
        /// </summary>
        internal VideoOS.Shared.ServerAPI.Bookmark Bookmark
        {
            set
            {
                if (ExtraContent is BookmarkLowerLeftContent bookmarkPreviewContent)
                    bookmarkPreviewContent.Bookmark = value;
            }
        }

        /// <summary>
        /// Raises PropertyChanged for bindings, but does not refresh buttons; edit and delete
        /// visibility follow the new content only at the next UpdateButtonState, such as from
        /// SetPreview or Reset.
        /// </summary>
        public UIElement ExtraContent
        {
            get { return _extraContent; }
            set
            {
                _extraContent = value;
                NotifyPropertyChanged("ExtraContent");
            }
        }

        [SuppressMessage("Microsoft.Usage", "CA2211:NonConstantFieldsShouldNotBeVisible", Justification = "Default DependencyProperty implementation.")]
        public static DependencyProperty IsLoopVisibleProperty = DependencyProperty.Register("IsLoopVisible", typeof(bool), typeof(PreviewControl), new PropertyMetadata(true));

        public bool IsLoopVisible
        {
            get { return (bool)GetValue(IsLoopVisibleProperty); }
            set { SetValue(IsLoopVisibleProperty, value); }
        }

        /// <summary>
        /// The setter passes TimeSpan.Zero as the second argument of SetSpan, and the constructor
        /// sets five minutes.
        /// </summary>
        internal TimeSpan TimelineSpan
        {
            get { return _timeline.Span; }
            set
            {
                _timeline.SetSpan(value, TimeSpan.Zero);
            }
        }

        /// <summary>
        /// AutoReset false makes the 500 ms timer fire once per Start. UpdateButtonState runs here
        /// with no camera, so all action buttons start disabled and edit and delete start
        /// collapsed.
        /// </summary>
        [SuppressMessage("Microsoft.Mobility", "CA1601:DoNotUseTimersThatPreventPowerStateChanges", Justification = "The timer is rarely used")]
        public PreviewControl()
        {
            InitializeComponent();

            _buttonEdit.ToolTip = VideoOS.RemoteClient.Application.UI.Bookmark.resources.Strings.BookmarkActionsPanelEditTooltip;
            _buttonDelete.ToolTip = VideoOS.RemoteClient.Application.UI.Bookmark.resources.Strings.BookmarkActionsPanelDeleteTooltip;
            UpdateButtonState();

            _glowSnapshotTimer = new System.Timers.Timer(500);
            _glowSnapshotTimer.AutoReset = false;
            _glowSnapshotTimer.Elapsed += _glowSnapshotTimer_Elapsed;

            TimelineSpan = TimeSpan.FromMinutes(5);
        }

        /// <summary>
        /// Starts every flag false and raises each one from the camera's access rights and client
        /// options, so a missing camera leaves everything disabled. For example, a camera with
        /// BookmarkAdd but the bookmark mode option at Unavailable still leaves the bookmark button
        /// disabled.
        /// </summary>
        private void UpdateButtonState()
        {
            Camera camera = null;
            if (_cameraId != Guid.Empty)
            {
                camera = Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(_cameraId);
            }

            bool bookmarkDelete = false;
            bool bookmarkEdit = false;
            bool bookmarkSuspected = false;
            bool playable = false;
            bool addable = false;
            bool printable = false;
            bool exportable = false;
            bool snapshot = false;

            if (camera != null)
            {
                playable = true;
                if (camera.CameraAccess.BookmarkAdd)
                {
                    // If the option is missing, is not an EnumOption, or holds a value of another
                    // type, the pattern match fails and addable stays false; print and snapshot
                    // below follow the same rule.
                    if (Application.ControllerManager.ApplicationController.OptionManager.GetOption(OptionId.UserInterfaceClientBookmarkMode) is EnumOption bookmarkModeOption)
                    {
                        if (bookmarkModeOption.Value is VideoOS.Common.SharedComponent.Options.OptionBookmarkMode bookmarkMode)
                        {
                            if (bookmarkMode != VideoOS.Common.SharedComponent.Options.OptionBookmarkMode.Unavailable)
                            {
                                addable = true;
                            }
                        }
                    }
                }

                if (Application.ControllerManager.ApplicationController.OptionManager.GetOption(OptionId.UserInterfaceClientPrint) is EnumOption printOption)
                {
                    if (printOption.Value is VideoOS.Common.SharedComponent.Options.OptionAvailable printMode)
                    {
                        if (printMode != VideoOS.Common.SharedComponent.Options.OptionAvailable.Unavailable)
                        {
                            printable = true;
                        }
                    }
                }

                if (Application.ControllerManager.ApplicationController.OptionManager.GetOption(OptionId.UserInterfaceClientSnapshot) is EnumOption snapshotOption)
                {
                    if (snapshotOption.Value is VideoOS.Common.SharedComponent.Options.OptionAvailable snapshotMode)
                    {
                        if (snapshotMode != VideoOS.Common.SharedComponent.Options.OptionAvailable.Unavailable)
                        {
                            snapshot = true;
                        }
                    }
                }

                // Export needs at least one of the AVI, JPEG or database rights and the global
                // ExportViewModel flag; either alone is not enough.
                if (camera.CameraAccess.ExportAvi || camera.CameraAccess.ExportJpeg || camera.CameraAccess.ExportDatabase)
                {
                    if (ExportViewModel.IsExportAvailable)
                        exportable = true;
                }

                // Edit and delete depend only on ExtraContent being bookmark content, not on the
                // recording item's entry type.
                if (ExtraContent is BookmarkLowerLeftContent bookmarkPreviewContent)
                {
                    bookmarkSuspected = true;    // Regardlesss of option, if a bookmark, allow playback
                    if (camera.CameraAccess.BookmarkDelete)
                        bookmarkDelete = true;
                    if (camera.CameraAccess.BookmarkEdit)
                        bookmarkEdit = true;
                }
            }

            // Visible edit and delete buttons are then enabled per right; when collapsed, their
            // enabled state is left as it was.
            if (bookmarkSuspected)
            {
                _buttonDelete.Visibility = Visibility.Visible;
                _buttonEdit.Visibility = Visibility.Visible;
                _buttonDelete.IsEnabled = bookmarkDelete;
                _buttonEdit.IsEnabled = bookmarkEdit;
            }
            else
            {
                _buttonDelete.Visibility = Visibility.Collapsed;
                _buttonEdit.Visibility = Visibility.Collapsed;
            }
            _playbackButton.IsEnabled = playable;
            _buttonBookmark.IsEnabled = addable;
            _buttonPrint.IsEnabled = printable;
            _buttonExport.IsEnabled = exportable;
            _buttonSnapshot.IsEnabled = snapshot;
        }

        /// <summary>
        /// Does nothing before Initialize. Playback is stopped before the time is set, so the
        /// timeline jumps rather than playing on from the old position. Example: after Reset with
        /// autoplay checked and hasImage true, the first call stays stopped and the next call plays
        /// forward.
        /// </summary>
        internal void SetPreview(RecordingItemData recordingItemData, DateTime datetime, bool hasImage)
        {
            if (_imagerViewerControl == null)
                return;

            _recordingItemData = recordingItemData;
            // Reconnecting only on a camera change means repeated previews of one camera just move
            // the timeline time.
            if (_cameraId != recordingItemData.CameraId)
            {
                _cameraId = recordingItemData.CameraId;
                DisconnectImageViewer();
                ConnectImageViewer();
            }
            UpdateButtonState();
            _timeline.PlaybackState = VideoOS.UI.Common.WPF.Timeline.PlaybackState.Stopped;
            _timeline.Time = datetime;
            if (!_firstTime && _autoplayCheckbox.IsChecked.GetValueOrDefault() && hasImage)
            {
                _timeline.PlaybackState = VideoOS.UI.Common.WPF.Timeline.PlaybackState.Forward;
            }
            _firstTime = false;

            // Keeps the timeline markers tied to the current camera, with no other device lists or
            // names.
            _smartClientTimelineHelper.SetDevices(new List<Guid> { _cameraId }, new List<Guid>(), string.Empty, string.Empty, true);
        }

        /// <summary>
        /// Always disconnects and reconnects, even if the mode is unchanged, so the new lookup rule
        /// takes effect on the current camera.
        /// </summary>
        internal void Set360LensSupportMode(Support360Lens support360Lens)
        {
            _support360Lens = support360Lens;
            DisconnectImageViewer();
            ConnectImageViewer();
        }

        /// <summary>
        /// The viewer has to exist first because the timeline helper is bound to its
        /// AsyncBrowseController; event subscriptions come last and are removed in Shutdown.
        /// </summary>
        internal void Initialize()
        {
            InitializeImageViewer();

            _smartClientTimelineHelper = new SmartClientTimelineHelper();
            _smartClientTimelineHelper.Init(_timeline, Application.MainWindowManager.WorkroomController.SelectedWorkroom, _imagerViewerControl.AsyncBrowseController,
                FeatureMode.FollowOption, // Motion
                FeatureMode.Disabled, // Recording
                FeatureMode.Disabled, // operator
                FeatureMode.FollowOption, // Bookmark
                FeatureMode.Disabled, // alarm
                FeatureMode.FollowOption, // location
                FeatureMode.Disabled, // AcessControl
                FeatureMode.FollowOption // other
                );
            // Marker previews on the timeline are drawn below the markers.
            _smartClientTimelineHelper.MarkerPreviewLocation = BookmarkPreviewLocation.Below;
            _smartClientTimelineHelper.SetDevices(new List<Guid> { _cameraId }, new List<Guid>(), string.Empty, string.Empty, true);

            // Playback mode changes re-evaluate the loop, so starting or stopping playback sets or
            // clears the loop interval.
            _imagerViewerControl.AsyncBrowseController.PlaybackModeChangedEvent += BrowseController_PlaybackModeChangedEvent;

            Application.ControllerManager.ApplicationController.OptionManager.OptionChanged += OptionManager_OptionChanged;
            Application.ControllerManager.ApplicationController.SystemInformationChangedEvent += ApplicationController_SystemInformationChangedEvent;
        }

        /// <summary>
        /// Only the bookmark mode, print and bookmark status options trigger a button refresh;
        /// other option changes are ignored here.
        /// </summary>
        private void OptionManager_OptionChanged(object sender, OptionChangedEventArgs e)
        {
            if (e.HasOptionChanged(OptionId.UserInterfaceClientBookmarkMode) || 
                e.HasOptionChanged(OptionId.UserInterfaceClientPrint) || 
                e.HasOptionChanged(OptionId.UserInterfaceClientBookmarkStatus))
            {
                UpdateButtonState();
            }
        }

        /// <summary>
        /// Clearing the camera id means the next SetPreview reconnects the viewer even for the
        /// camera shown before Reset, and _firstTime is re-armed so that call does not autoplay.
        /// The helper check lets Reset run before Initialize.
        /// </summary>
        internal void Reset()
        {
            _timeline.PlaybackState = VideoOS.UI.Common.WPF.Timeline.PlaybackState.Stopped;
            _cameraId = Guid.Empty;
            if (_smartClientTimelineHelper != null)
                _smartClientTimelineHelper.SetDevices(new List<Guid> { _cameraId }, new List<Guid>(), string.Empty, string.Empty, true);
            UpdateButtonState();
            _firstTime = true;
        }

        /// <summary>
        /// Expects Initialize to have run, since the viewer and timeline helper are used without
        /// null checks. Handlers are removed before the viewer is disposed so none runs on a closed
        /// viewer, and the field is nulled so later SetPreview and UpdateLoopState calls return
        /// early.
        /// </summary>
        internal void Shutdown()
        {
            _imagerViewerControl.AsyncBrowseController.PlaybackModeChangedEvent -= BrowseController_PlaybackModeChangedEvent;
            Application.ControllerManager.ApplicationController.SystemInformationChangedEvent -= ApplicationController_SystemInformationChangedEvent;
            Application.ControllerManager.ApplicationController.OptionManager.OptionChanged -= OptionManager_OptionChanged;

            _smartClientTimelineHelper.Close();

            // The handler is detached before Stop and Dispose so a pending tick does not touch the
            // image after shutdown.
            _glowSnapshotTimer.Elapsed -= _glowSnapshotTimer_Elapsed;
            _glowSnapshotTimer.Stop();
            _glowSnapshotTimer.Dispose();
            DisconnectImageViewer();

            _imagerViewerControl.Close();
            _imagerViewerControl.Dispose();
            _imagerViewerControl = null;
            // Releases the hosted control's registration with the keyboard input site when it has
            // one.
            if (_previewHost is System.Windows.Interop.IKeyboardInputSink sink && sink.KeyboardInputSite != null)
                sink.KeyboardInputSite.Unregister();
        }

        /// <summary>
        /// Prints the frame now on screen, with the bookmark attached when the current entry is a
        /// bookmark. A missing bitmap and any exception while building or showing the dialog
        /// produce the same error message.
        /// </summary>
        internal void Print()
        {
            if (_recordingItemData != null)
            {
                VideoOS.Shared.ServerAPI.Bookmark bookmark = null;
                if (_recordingItemData.IEntry is BookmarkEntry)
                    bookmark = ((BookmarkEntry)_recordingItemData.IEntry).Bookmark;
                if (_imagerViewerControl != null)
                {
                    Bitmap bitmap = _imagerViewerControl.GetCurrentDisplayedImageAsBitmap(true);
                    if (bitmap != null)
                    {
                        try
                        {
                            // ImageSource is converted from the bitmap here, and the timeline time
                            // is used as the image time rather than the recording item's interval.
                            SmartClientPrintDialogViewModel printViewModel = new SmartClientPrintDialogViewModel(Application.ControllerManager)
                            {
                                ProductNameText = VideoOS.RemoteClient.Application.Controllers.OemResourceController.Instance.ProductNameWithVersionDisplayString,
                                CompanyNameText = VideoOS.RemoteClient.Application.Controllers.OemResourceController.Instance.CompanyNameString,
                                FooterText = VideoOS.RemoteClient.Application.Controllers.OemResourceController.Instance.CopyrightString,
                                ImageDateTime = _timeline.Time,
                                ImageSource = VideoOS.UI.Common.WPF.Utils.Converters.BitmapConverter.ConvertImageToBitmapSource(bitmap),
                                CameraName = _recordingItemData.CameraName,
                                Camera = Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(_recordingItemData.CameraId),
                                Bookmark = bookmark
                            };
                            SmartClientPrintDialog printDialog = new SmartClientPrintDialog(printViewModel, System.Windows.Application.Current.MainWindow);
                            // ShowDialog is modal, so the finally block disposes the bitmap only
                            // after the dialog closes.
                            printDialog.ShowDialog();
                        }
                        catch
                        {
                            VideoOS.UI.Common.Forms.Utils.ShowMessageAsError(VideoOS.RemoteClient.Application.UI.SequencePreview.resources.Strings.SequencePreviewPrintErrorMessageBoxTitle, VideoOS.RemoteClient.Application.UI.SequencePreview.resources.Strings.SequencePreviewPrintErrorMessageBoxText);
                        }
                        finally
                        {
                            bitmap.Dispose();
                        }
                    }
                    else
                    {
                        VideoOS.UI.Common.Forms.Utils.ShowMessageAsError(RemoteClient.Application.UI.SequencePreview.resources.Strings.SequencePreviewPrintErrorMessageBoxTitle,
                            RemoteClient.Application.UI.SequencePreview.resources.Strings.SequencePreviewPrintErrorMessageBoxText);
                    }
                }
            }
        }

        private void BrowseController_PlaybackModeChangedEvent(object sender, Controllers.BrowseController.PlaybackModeEventArgs e)
        {
            UpdateLoopState();
        }

        #region Button Events
        /// <summary>
        /// Moves the main browse view to the preview's current timeline time.
        /// </summary>
        private void _playbackButton_Click(object sender, RoutedEventArgs e)
        {
            Application.ControllerManager.BrowseController.SetBrowseTime(_timeline.Time, true);
        }

        /// <summary>
        /// Exports the recording item's interval, or the bookmark's own range when the entry is a
        /// bookmark. Example: interval 10:00 to 10:05 with a bookmark of 10:01 to 10:02 exports
        /// 10:01 to 10:02.
        /// </summary>
        private void Export_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (_recordingItemData != null)
            {
                // The device is looked up from the recording item's camera id, not from _cameraId.
                Device device = Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetDevice(_recordingItemData.CameraId);
                DateTime dateTimeBegin = _recordingItemData.IInterval.TimeBegin;
                DateTime dateTimeEnd = _recordingItemData.IInterval.TimeEnd;
                if (_recordingItemData.IEntry is BookmarkEntry)
                {
                    VideoOS.Shared.ServerAPI.Bookmark bookmark = ((BookmarkEntry)_recordingItemData.IEntry).Bookmark;
                    if (bookmark != null)
                    {
                        dateTimeBegin = bookmark.TimeBegin;
                        dateTimeEnd = bookmark.TimeEnd;
                    }
                }
                ActionsManager.Invoke(typeof(ShowExportDialogDeviceBasedAction), new object[] { new List<Device>() { device }, dateTimeBegin, dateTimeEnd });
            }
        }

        private void Print_Click(object sender, RoutedEventArgs e)
        {
            Print();
        }

        /// <summary>
        /// Does nothing unless ExtraContent is bookmark content holding a bookmark; the deletion
        /// itself is handled by BookmarkActionsPanel.
        /// </summary>
        private void Delete_Click(object sender, RoutedEventArgs e)
        {
            if (ExtraContent is BookmarkLowerLeftContent bookmarkPreviewContent && bookmarkPreviewContent.Bookmark != null)
                BookmarkActionsPanel.HandleDeleteHelper(bookmarkPreviewContent.Bookmark);
        }

        /// <summary>
        /// Same guard as delete; editing is handed to BookmarkActionsPanel.
        /// </summary>
        private void Edit_Click(object sender, RoutedEventArgs e)
        {
            if (ExtraContent is BookmarkLowerLeftContent bookmarkPreviewContent && bookmarkPreviewContent.Bookmark != null)
                BookmarkActionsPanel.HandleEditHelper(bookmarkPreviewContent.Bookmark);
        }

        /// <summary>
        /// The bookmark time is taken from the timeline before the dialog opens. startMode is true
        /// unless the bookmark mode option holds a mode other than Quick, so a missing option also
        /// gives true.
        /// </summary>
        private void Bookmark_Click(object sender, RoutedEventArgs e)
        {
            if (_recordingItemData != null)
            {
                DateTime time = _timeline.Time;
                BookmarkEdit bookmarkEdit = new BookmarkEdit();
                // Lets the WPF window receive keyboard input when opened modelessly alongside
                // Windows Forms hosting.
                System.Windows.Forms.Integration.ElementHost.EnableModelessKeyboardInterop(bookmarkEdit);
                bookmarkEdit.Initialize(Application.MainWindowManager.WorkroomController.SelectedWorkroom);
                EnumOption bookmarkModeOption = Application.ControllerManager.ApplicationController.OptionManager.GetOption(VideoOS.Common.SharedComponent.Options.OptionId.UserInterfaceClientBookmarkMode) as EnumOption;
                bool startMode = true;
                if (bookmarkModeOption != null && bookmarkModeOption.Value is VideoOS.Common.SharedComponent.Options.OptionBookmarkMode)
                {
                    startMode = (VideoOS.Common.SharedComponent.Options.OptionBookmarkMode)bookmarkModeOption.Value == VideoOS.Common.SharedComponent.Options.OptionBookmarkMode.Quick;
                }
                bookmarkEdit.AddBrowseBookmark(_recordingItemData.CameraId, startMode, time);
            }
        }

        /// <summary>
        /// Needs a controller manager, an application controller and a snapshot path option; if any
        /// is missing, nothing happens. A successful snapshot switches the icon to its glow image.
        /// </summary>
        private void Snapshot_Click(object sender, RoutedEventArgs e)
        {
            Controllers.ControllerManager.IControllerManager controllerManager = Application.ControllerManager;
            if (controllerManager != null && controllerManager.ApplicationController != null)
            {
                StringOption snapshotPathOption = controllerManager.ApplicationController.OptionManager.GetOption(OptionId.UserInterfaceClientSnapshotPath) as StringOption;
                if (snapshotPathOption != null)
                {
                    if (CameraContentHolder.CreateSnapshot(snapshotPathOption.Value, _imagerViewerControl, (ToolBarItemSnapshot)null))
                    {
                        _snapshotImage.SetResourceReference(System.Windows.Controls.Image.SourceProperty, "SEImgSnapshotGlow");
                        // Stop before Start restarts the 500 ms count, so quick repeated snapshots
                        // keep the glow until half a second after the last one.
                        _glowSnapshotTimer.Stop();
                        _glowSnapshotTimer.Start();
                    }
                }
            }
        }

        /// <summary>
        /// System.Timers.Timer raises Elapsed off the UI thread, so the icon change is sent through
        /// the control's dispatcher.
        /// </summary>
        private void _glowSnapshotTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            Dispatcher.InvokeOrCall(new Action(() =>
            {
                _snapshotImage.SetResourceReference(System.Windows.Controls.Image.SourceProperty, "SEImgSnapshot");
            }));
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Creates the viewer once; later calls keep the existing one. It is set up for browsing
        /// recorded video only, with PTZ, smart search, scroll wheel and middle click turned off,
        /// and its WPF panel is placed in the preview host.
        /// </summary>
        private void InitializeImageViewer()
        {
            if (_imagerViewerControl == null)
            {
                _imagerViewerControl = new ImageViewerControlWithOverlay(Application.MainWindowManager.WorkroomController.SelectedWorkroom, false, false, true);
                _imagerViewerControl.EnableBrowseMode = true;
                _imagerViewerControl.EnableSetupMode = false;
                _imagerViewerControl.EnableSmartSearch = false;
                _imagerViewerControl.EnableMouseControlledPtz = false;
                _imagerViewerControl.EnableScrollWheel = false;
                _imagerViewerControl.EnableMiddleButtonClick = false;
                _imagerViewerControl.EnableRecordedImageDisplayedEvent = true;
                _imagerViewerControl.ReceiveLiveInformationStatePackages = false;
                _imagerViewerControl.SuppressUpdateOnMotionOnly = false;
                _imagerViewerControl.Selected = false;
                _imagerViewerControl.Hidden = false;

                _previewHost.Content = _imagerViewerControl.WpfPanel;
                _imagerViewerControl.ShowImageViewer = true;
            }
        }

        /// <summary>
        /// If the lookup finds no camera, the viewer gets no view item and stays unconnected, so
        /// the preview shows nothing. Otherwise it gets a fresh view item without a title bar, then
        /// Create, Initialize and Connect run in that order.
        /// </summary>
        private void ConnectImageViewer()
        {
            if (_imagerViewerControl != null)
            {
                if (_support360Lens == Support360Lens.Yes)
                {
                    _imagerViewerControl.CameraDevice = Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(_cameraId);
                }
                else
                {
                    _imagerViewerControl.CameraDevice = GetCameraHelper.GetCamera(Application.ControllerManager.ApplicationController, _cameraId);
                }
                if (_imagerViewerControl.CameraDevice != null)
                {
                    CameraViewItem cameraViewItem = new CameraViewItem();
                    cameraViewItem.DefaultCameraId = _cameraId;
                    cameraViewItem.CameraId = _cameraId;
                    cameraViewItem.LastKnownDefaultCameraDisplayName = _imagerViewerControl.CameraDevice.Name;
                    cameraViewItem.UseDefaultDisplaySettings = false;
                    cameraViewItem.ShowTitlebar = false;
                    _imagerViewerControl.ViewItem = cameraViewItem;
                    // Puts the viewer in asynchronous playback at DateTime.MinValue before it is
                    // created; the timeline then supplies the real time.
                    _imagerViewerControl.SetImageViewerStateAsyncPlayback(DateTime.MinValue);
                    _imagerViewerControl.Create(ImageViewerType.SequenceExplorerPreview);
                    _imagerViewerControl.Initialize();
                    _imagerViewerControl.Connect();
                }
            }
        }

        /// <summary>
        /// Disconnect comes before Close; both are skipped before Initialize and after Shutdown.
        /// </summary>
        private void DisconnectImageViewer()
        {
            if (_imagerViewerControl != null)
            {
                _imagerViewerControl.Disconnect(true);
                _imagerViewerControl.Close();
            }
        }

        /// <summary>
        /// Clears the loop when playback is stopped or looping is off. Otherwise it loops over the
        /// recording item's interval converted to UTC, so a playing preview of 10:00 to 10:05
        /// repeats those five minutes. With no item or interval, the current loop setting is left
        /// as it is.
        /// </summary>
        private void UpdateLoopState()
        {
            if (_imagerViewerControl == null)
                return;

            if (_timeline.PlaybackState == VideoOS.UI.Common.WPF.Timeline.PlaybackState.Stopped || !PreviewLoop)
            {
                _imagerViewerControl.AsyncBrowseController.ClearPlaybackLoopInterval();
            }
            else
            {
                if (_recordingItemData != null && _recordingItemData.IInterval != null)
                    _imagerViewerControl.AsyncBrowseController.SetPlaybackLoopInterval(_recordingItemData.IInterval.TimeBegin.ToUniversalTime(), _recordingItemData.IInterval.TimeEnd.ToUniversalTime());
            }
        }

        /// <summary>
        /// Reacts only when the changed ids include this camera's DeviceId. It then gives the
        /// viewer the new camera object, always read from the server configuration whatever the
        /// lens mode, and tells it the configuration changed.
        /// </summary>
        private void ApplicationController_SystemInformationChangedEvent(object sender, VideoOS.RemoteClient.Application.Controllers.SystemInformationChangeEventArgs e)
        {
            if (_imagerViewerControl != null && _cameraId != Guid.Empty)
            {
                Camera camera = Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(_cameraId);
                if (camera != null && e.ChangedIds != null && e.ChangedIds.Contains(camera.DeviceId))
                {
                    _imagerViewerControl.CameraDevice = camera;
                    _imagerViewerControl.CameraConfigurationChanged();
                }
            }
        }
        #endregion

        #region INotifyPropertyChanged Members

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged only when there are subscribers; ExtraContent uses it to update
        /// bindings.
        /// </summary>
        protected void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
