/*
 * Shows a smart-search image viewer above a playback-only timeline for one camera, building both
 * when the control loads and tearing them down when it unloads. CameraId selects the camera.
 * Changing it disconnects the viewer and, once the viewer exists, reconnects it and points the
 * timeline helper at the new camera. Time is synced in both directions: moving the timeline writes
 * the dependency property, and property changes move the timeline. After connecting, the control
 * publishes the CameraViewItem it built, with the current smart-search grid size and mask, and
 * raises CameraViewItemChanged. Close releases the helper, timeline and viewer and detaches the
 * load handlers.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Data.ImageViewer;
using VideoOS.RemoteClient.Application.Data.ImageViewer.Wpf;
using VideoOS.RemoteClient.Application.UI.Timeline;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Timeline;
using VideoOS.UI.Common.WPF.Timeline.Events;
using VideoOS.Utilities.Validation;
using VideoOS.UI.Common.WPF.Timeline.Events;
using OverlayedTextIds = VideoOS.RemoteViewer.ImageViewerActiveXDotNet.OverlayedTextIds;

namespace VideoOS.RemoteClient.Application.UI.SequencePreview.ThumbView.Views.Controls
{
    public class SmartSearchCameraTimeline : ContentControl
    {
        /// <summary>
        /// These three are null until Loaded and are set back to null by Close. The methods below
        /// check for null before use, so they can run before loading or after closing.
        /// </summary>
        private VideoOS.UI.Common.WPF.Timeline.Timeline _timeline;
        private IImageViewerControlWithOverlay _imagerViewerControl;
        private SmartClientTimelineHelper _smartClientTimelineHelper;

        [NotNull]
        private readonly IWorkroom _workroom;

        public static DependencyProperty CameraIdProperty =
            DependencyProperty.Register(
                "CameraId", typeof(Guid), typeof(SmartSearchCameraTimeline), new PropertyMetadata(Guid.Empty, CameraIdChanged));

        /// <summary>
        /// NewValue is a boxed Guid, so the reconnect branch runs on every change.
        /// ConnectImageViewer ignores Guid.Empty and does nothing before Loaded has created the
        /// viewer; Loaded then connects for a CameraId that was set earlier.
        /// </summary>
        private static void CameraIdChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            var cameraTimelineView = dependencyObject as SmartSearchCameraTimeline;
            if (cameraTimelineView != null)
            {
                cameraTimelineView.DisconnectImageViewer();
                if (dependencyPropertyChangedEventArgs.NewValue != null)
                {
                    cameraTimelineView.ConnectImageViewer();
                    cameraTimelineView.SetHelperDevice();
                }
            }
        }

        public Guid CameraId
        {
            get
            {
                return (Guid)GetValue(CameraIdProperty);
            }
            set
            {
                SetValue(CameraIdProperty, value);
            }
        }

        /// <summary>
        /// The default UtcNow is evaluated once, when the type's static fields are initialized, so
        /// it is shared by every instance that never sets Time.
        /// </summary>
        public static DependencyProperty TimeProperty =
            DependencyProperty.Register(
                "Time", typeof(DateTime), typeof(SmartSearchCameraTimeline), new PropertyMetadata(DateTime.UtcNow, TimeChangedCallback));

        /// <summary>
        /// WPF calls this only when the value actually changes, so writing back a time equal to the
        /// current one ends the timeline-to-property round trip.
        /// </summary>
        private static void TimeChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            var timescaleView = dependencyObject as SmartSearchCameraTimeline;
            if (timescaleView != null)
            {
                timescaleView.SetTime((DateTime)dependencyPropertyChangedEventArgs.NewValue);
            }
        }

        public DateTime Time
        {
            get
            {
                return (DateTime)GetValue(TimeProperty);
            }
            set
            {
                SetValue(TimeProperty, value);
            }
        }

        public static DependencyProperty CameraViewItemProperty = DependencyProperty.Register(nameof(CameraViewItem), typeof(CameraViewItem), typeof(SmartSearchCameraTimeline),
            new PropertyMetadata(null, CameraViewItemChangedHandler));

        /// <summary>
        /// Only raises the event; handlers read the CameraViewItem property to get the new item.
        /// </summary>
        private static void CameraViewItemChangedHandler(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            var cameraTimelineView = dependencyObject as SmartSearchCameraTimeline;
            cameraTimelineView?.CameraViewItemChanged?.Invoke(cameraTimelineView, EventArgs.Empty);
        }

        public event EventHandler CameraViewItemChanged;

        public CameraViewItem CameraViewItem
        {
            get { return (CameraViewItem)GetValue(CameraViewItemProperty); }
            set { SetValue(CameraViewItemProperty, value); }
        }

        public SmartSearchCameraTimeline([NotNull] IWorkroom workroom)
        {
            workroom.NullCheck();

            _workroom = workroom;

            KeyboardNavigation.SetIsTabStop(this, false);
            Loaded += SmartSearchCameraTimeline_Loaded;
            Unloaded += SmartSearchCameraTimeline_Unloaded;
        }

        private void SmartSearchCameraTimeline_Loaded(object sender, RoutedEventArgs e)
        {
            InitializeImageViewer();
            // The timeline starts at the current Time property value, and its zoom span is limited
            // to between one second and seven days.
            _timeline = new VideoOS.UI.Common.WPF.Timeline.Timeline
            {
                ShowControlsAreaUpper = false,
                ShowControlsAreaLower = false,
                UserPlaybackNavigationControlEnabled = true,
                ShowTimelineAreaPlaybackControl = true,
                TimelineAreaDisplayMode = TimelineAreaDisplayMode.PlaybackOnly,
                UserSelectionControlEnabled = false,
                ShowPlaybackPlayPauseControls = false,
                MinSpan = TimeSpan.FromSeconds(1),
                MaxSpan = TimeSpan.FromDays(7),
                Time = Time
            };
            _timeline.TimeChanged += Timeline_TimeChanged;
            // The viewer goes in row 0, which takes the remaining height, and the timeline in row
            // 1, sized to its content.
            Grid.SetRow(_timeline, 1);

            var grid = new Grid();
            grid.RowDefinitions.Add(new RowDefinition());
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.Children.Add(_imagerViewerControl.WpfPanel);
            grid.Children.Add(_timeline);

            Content = grid;

            // Puts the viewer at Time before the helper is set up.
            _imagerViewerControl.AsyncBrowseController.SetBrowseTime(Time, true, true);

            _smartClientTimelineHelper = new SmartClientTimelineHelper();
            // The helper is given the timeline, the workroom and the viewer's browse controller.
            // The FeatureMode arguments are positional: only the first and sixth follow the
            // option, and the rest are disabled as labeled.
            _smartClientTimelineHelper.Init(_timeline, _workroom,
                                      _imagerViewerControl.AsyncBrowseController,
                                      FeatureMode.FollowOption,
                                      FeatureMode.Disabled,   // Maintain selection
                                      FeatureMode.Disabled,   // Maintain zoom
                                      FeatureMode.Disabled,   // Same time zone checkbox
                                      FeatureMode.Disabled,   // Local time zone checkbox
                                      FeatureMode.FollowOption,
                                      FeatureMode.Disabled,   // Show horizontal toolbar
                                      FeatureMode.Disabled    // Show vertical toolbar
                                      );

            // A CameraId set before loading could not connect because the viewer did not exist
            // yet, so the connection happens here.
            if (CameraId != Guid.Empty)
            {
                ConnectImageViewer();
                SetHelperDevice();
            }
        }

        private void SmartSearchCameraTimeline_Unloaded(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Timeline_TimeChanged(object sender, DateTimeEventArgs dateTimeEventArgs)
        {
            // Writing the dependency property triggers TimeChangedCallback, which sets the same
            // time on the timeline.
            Time = dateTimeEventArgs.DateTime;
        }

        private void SetHelperDevice()
        {
            // Registers only this camera, with an empty second list and empty strings. Before
            // Loaded the helper is null and the call is skipped.
            _smartClientTimelineHelper?.SetDevices(
                new List<Guid> { CameraId },
                new List<Guid>(),
                string.Empty,
                string.Empty,
                true);
        }

        private void SetTime(DateTime time)
        {
            if (_timeline != null)
            {
                _timeline.Time = time;
            }
        }

        internal void Close()
        {
            // Remove callbacks
            Loaded -= SmartSearchCameraTimeline_Loaded;
            Unloaded -= SmartSearchCameraTimeline_Unloaded;

            DisconnectImageViewer();

            // The viewer is disconnected before the grid holding its panel is removed.
            Content = null;

            if (_smartClientTimelineHelper != null)
            {
                _smartClientTimelineHelper.Close();
                _smartClientTimelineHelper = null;
            }

            if (_timeline != null)
            {
                _timeline.TimeChanged -= Timeline_TimeChanged;
                _timeline = null;
            }

            if (_imagerViewerControl != null)
            {
                // The viewer is closed, disposed and nulled, so InitializeImageViewer would create
                // a new one.
                _imagerViewerControl.Close();
                _imagerViewerControl.Dispose();
                _imagerViewerControl = null;
            }
        }

        /// <summary>
        /// The null check means an existing viewer is reused and its settings are applied only
        /// once.
        /// </summary>
        private void InitializeImageViewer()
        {
            if (_imagerViewerControl == null)
            {
                _imagerViewerControl = new ImageViewerControlWithOverlay(_workroom, false, false, true)
                {
                    EnableBrowseMode = true,
                    EnableSetupMode = false,
                    EnableSmartSearch = true,
                    EnableMouseControlledPtz = false,
                    EnableScrollWheel = false,
                    EnableMiddleButtonClick = false,
                    EnableRecordedImageDisplayedEvent = true,
                    ReceiveLiveInformationStatePackages = false,
                    SuppressUpdateOnMotionOnly = false,
                    Selected = false,
                    Hidden = false,
                    ShowImageViewer = true,
                };
            }
        }

        private void ConnectImageViewer()
        {
            if (_imagerViewerControl != null && CameraId != Guid.Empty)
            {
                // If the camera cannot be found, CameraDevice stays null and nothing more happens,
                // so CameraViewItem keeps its previous value.
                _imagerViewerControl.CameraDevice = GetCameraHelper.GetCamera(_workroom.WindowManager.ControllerManager.ApplicationController, CameraId);

                if (_imagerViewerControl.CameraDevice != null)
                {
                    var viewItem = new CameraViewItem
                    {
                        DefaultCameraId = CameraId,
                        CameraId = CameraId,
                        LastKnownDefaultCameraDisplayName = _imagerViewerControl.CameraDevice.Name,
                        UseDefaultDisplaySettings = false,
                        ShowTitlebar = true
                    };

                    // Copies the smart search controller's current grid size and mask into the
                    // view item, so the selection grid matches the active smart search.
                    _workroom.SmartSearchController.GetCurrentSmartSearchGrid(viewItem, out var grigSize, out var gridMask);
                    viewItem.SmartSearchGridSize = grigSize;
                    viewItem.SmartSearchGridMask = gridMask;

                    // Refresh on loading video
                    _workroom.SmartSearchController.ShowGrid = true;

                    _imagerViewerControl.ViewItem = viewItem;
                    // The view item and playback state are set first, and then Create, Initialize
                    // and Connect run in that order.
                    _imagerViewerControl.SetImageViewerStateAsyncPlayback(DateTime.MaxValue);
                    _imagerViewerControl.Create(ImageViewerType.SmartSearchSelection);
                    _imagerViewerControl.Initialize();
                    _imagerViewerControl.Connect();
                    // Turns off the overlay texts for the before-database-start,
                    // after-database-end and in-gap states.
                    _imagerViewerControl.EnableOverlayedText(OverlayedTextIds.BeforeDatabaseStart, false, false);
                    _imagerViewerControl.EnableOverlayedText(OverlayedTextIds.AfterDatabaseEnd, false, false);
                    _imagerViewerControl.EnableOverlayedText(OverlayedTextIds.InGap, false, false);

                    // The view item is a new instance each time, so setting it always fires
                    // CameraViewItemChangedHandler and the CameraViewItemChanged event.
                    CameraViewItem = viewItem;
                }
            }
        }

        /// <summary>
        /// Disconnects and closes the viewer but keeps the object, so a later CameraId change can
        /// reconnect the same instance. Only Close disposes it.
        /// </summary>
        private void DisconnectImageViewer()
        {
            if (_imagerViewerControl != null)
            {
                _imagerViewerControl.Disconnect(true);
                _imagerViewerControl.Close();
            }
        }
    }
}
