/*
 * Shows, beside a camera view, a list of license plate recognition events for the configured LPR
 * video source, but only in live mode outside setup. Init subscribes to camera-holder, workspace,
 * LPR manager, configuration and time-zone events, and Close removes the same handlers. Each
 * handler reruns some of UpdateUI, UpdateList, UpdateInfoText and UpdateOverlayVisibility.
 * Selecting an entry puts the camera into async browse at the event's timestamp and builds an
 * analytics overlay bitmap. That overlay is shown only while the browse time stays within half a
 * second of the event. A background task asks the LPR manager whether the video source exists and
 * sets the "not available" message from the answer.
 */
extern alias lpr;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using VideoOS.UI.Common.WPF.Annotations;
using lpr::VideoOS.LPRPlugin.Communication;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Platform.Util;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Data.ContentHolderToolbar;
using VideoOS.RemoteClient.Application.Data.ViewItemAddIn;
using VideoOS.RemoteClient.Application.Data.LPR.Common;
using VideoOS.RemoteClient.Application.Data.LPR.ViewItemAddIn.Resources;
using VideoOS.RemoteClient.Application.Extensions;
using VideoOS.RemoteClient.Application.Listeners;
using VideoOS.RemoteClient.Application.Managers.TimeZone;
using VideoOS.UI.Common.WPF;
using VideoOS.UI.Common.WPF.Utils.Threading;
using VideoOS.RemoteClient.Application.UI.ContentHolderToolbar;
using VideoOS.Utilities.DateTimeHelper;
using VideoOS.Utilities.Validation;
using WorkSpaceState = VideoOS.RemoteClient.Application.Controllers.WorkSpace.WorkSpaceState;

namespace VideoOS.RemoteClient.Application.Data.LPR.ViewItemAddIn
{
    /// <summary>
    /// Interaction logic for LPRAddInContentUserControl.xaml
    /// </summary>
    public partial class LPRAddInContentUserControl : ViewItemAddInContentUserControlBase
    {
        #region Constants

        /// <summary>
        /// Reported as the preferred width by PreferredSize, which gives zero as the height.
        /// </summary>
        public const int ContentWidth = 170;
        /// <summary>
        /// Item width used while async browse mode shows the vertical scroll bar; ItemWidthWide is
        /// used while the scroll bar is hidden in live mode.
        /// </summary>
        private const int ItemWidthNarrow = 145;
        private const int ItemWidthWide = 166;
        /// <summary>
        /// Passed to both SetOverlay and ClearOverlay, so the overlay that is cleared is the one
        /// this control set.
        /// </summary>
        private const int OverLayId = 117;

        #endregion

        #region Private fields

        /// <summary>
        /// Set in Init; _controllerManager and _cameraContentHolder are nulled in Close, and later
        /// callbacks test them for null so they do nothing after Close.
        /// </summary>
        private IWorkroom _workroom;
        private IControllerManager _controllerManager;
        private CameraContentHolder _cameraContentHolder;
        private ViewItemAddInDefinition _viewItemAddInDefinition;
        private LPRAddInConfiguration _lprAddInConfiguration;

        /// <summary>
        /// Volatile because the background task in UpdateVideoSourceNotAvailableAsync writes it
        /// while UI-thread code reads it; any incoming LPR event also resets it to false.
        /// </summary>
        private volatile bool _videoSourceNotAvailable;
        /// <summary>
        /// Read by AddLPREventToList to show the add or remove list buttons, so it must be updated
        /// before the list is rebuilt.
        /// </summary>
        private bool _hasListWriteAccess;

        /// <summary>
        /// Bound to the list box and capped at LPRManager.MaxCacheSize entries by
        /// AddLPREventToList.
        /// </summary>
        private readonly ObservableCollection<LicensePlateInfo> _licensePlateInfos = new ObservableCollection<LicensePlateInfo>();
        /// <summary>
        /// Time window for the overlay: with an event at 10:00:00.0, a browse time of 10:00:00.3
        /// shows it (0.3 s ≤ 0.5 s), and 10:00:00.6 clears it.
        /// </summary>
        private readonly TimeSpan ShowOverlayTime = TimeSpan.FromSeconds(0.5);
        /// <summary>
        /// Owned by this control: it is disposed and rebuilt on every selection change, and it
        /// stays null when no overlay can be built.
        /// </summary>
        private Bitmap _overlayBitmap;
        /// <summary>
        /// True between SetOverlay and ClearOverlay, so neither call is repeated on every update.
        /// </summary>
        private bool _overlayApplied;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="LPRAddInContentUserControl"/> class.
        /// </summary>
        public LPRAddInContentUserControl()
        {
            InitializeComponent();
            // UpdateList briefly swaps in an empty collection and then restores this binding.
            _licensePlatesListBox.ItemsSource = _licensePlateInfos;
        }

        #endregion

        #region Public overrides

        /// <summary>
        /// Preferred size.
        /// </summary>
        public override System.Windows.Size PreferredSize => new System.Windows.Size(ContentWidth, 0);

        /// <summary>
        /// Initialize method.
        /// </summary>
        /// <param name="workroom">The workroom owning this view item add-in</param>
        /// <param name="contentHolderBase">The content holder</param>
        /// <param name="viewItemAddInDefinition">The view item add-in definition</param>
        public override void Init([NotNull]IWorkroom workroom, [NotNull]ContentHolderBase contentHolderBase, [NotNull]ViewItemAddInDefinition viewItemAddInDefinition)
        {
            // Each argument is null-checked before any field is set.
            workroom.NullCheck(nameof(workroom));
            contentHolderBase.NullCheck(nameof(contentHolderBase));
            viewItemAddInDefinition.NullCheck(nameof(viewItemAddInDefinition));

            _workroom = workroom;
            _controllerManager = _workroom.WindowManager.ControllerManager;
            // Direct cast: a holder that is not a CameraContentHolder throws InvalidCastException
            // here.
            _cameraContentHolder = (CameraContentHolder)contentHolderBase;
            _viewItemAddInDefinition = viewItemAddInDefinition;
            // The raw configuration is parsed once here, and again on each ConfigurationChanged.
            _lprAddInConfiguration = new LPRAddInConfiguration(viewItemAddInDefinition.Configuration);

            // Every subscription here has a matching removal in Close; a new one must be added to
            // both places.
            _cameraContentHolder.AsyncBrowseModeChangedEvent += _cameraContentHolder_AsyncBrowseModeChangedEvent;
            _cameraContentHolder.AsyncBrowseTimeChangedEvent += _cameraContentHolder_AsyncBrowseTimeChangedEvent;
            _workroom.WorkSpaceController.WorkSpaceModeChanged += WorkSpaceController_WorkSpaceModeChanged;
            _workroom.WorkSpaceController.WorkSpaceStateChangedEvent += WorkSpaceController_WorkSpaceStateChangedEvent;
            ((ApplicationController)_controllerManager.ApplicationController).LPRManager.LPREventReceived += LPRManager_LPREventReceived;
            _viewItemAddInDefinition.ConfigurationChanged += _viewItemAddInDefinition_ConfigurationChanged;
            _controllerManager.ApplicationController.TimeZoneManager.SelectedTimeZoneChanged += TimeZoneManager_SelectedTimeZoneChanged;

            // Write access is computed first because UpdateList creates items whose button
            // visibility depends on it.
            UpdateHasListsWriteAccess();
            UpdateUI();
            UpdateList();
            UpdateInfoText();
            UpdateOverlayVisibility();
            // Not awaited; the info text changes again when the background check finishes.
            UpdateVideoSourceNotAvailableAsync();
        }

        /// <summary>
        /// Close method.
        /// </summary>
        public override void Close()
        {
            // Removes the handlers added in Init so the control no longer reacts to those sources.
            _cameraContentHolder.AsyncBrowseModeChangedEvent -= _cameraContentHolder_AsyncBrowseModeChangedEvent;
            _cameraContentHolder.AsyncBrowseTimeChangedEvent -= _cameraContentHolder_AsyncBrowseTimeChangedEvent;
            _workroom.WorkSpaceController.WorkSpaceModeChanged -= WorkSpaceController_WorkSpaceModeChanged;
            _workroom.WorkSpaceController.WorkSpaceStateChangedEvent -= WorkSpaceController_WorkSpaceStateChangedEvent;
            ((ApplicationController)_controllerManager.ApplicationController).LPRManager.LPREventReceived -= LPRManager_LPREventReceived;
            _viewItemAddInDefinition.ConfigurationChanged -= _viewItemAddInDefinition_ConfigurationChanged;
            _controllerManager.ApplicationController.TimeZoneManager.SelectedTimeZoneChanged -= TimeZoneManager_SelectedTimeZoneChanged;

            // Queued callbacks that run later (LPR events, the availability continuation) see
            // these nulls and skip their work.
            _controllerManager = null;
            _cameraContentHolder = null;
        }

        /// <summary>
        /// This add-in adds no toolbar items, so an empty collection is returned.
        /// </summary>
        public override Collection<ContentHolderToolbarItemBase> GetAddInToolBarItems(IToolbarAppState toolBarAppState)
        {
            return new Collection<ContentHolderToolbarItemBase>();
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Live/playback mode decides list visibility, content and message, so all four views are
        /// recomputed.
        /// </summary>
        private void WorkSpaceController_WorkSpaceModeChanged(object sender, WorkSpaceModeChangeEventArgs e)
        {
            UpdateUI();
            UpdateList();
            UpdateInfoText();
            UpdateOverlayVisibility();
        }

        /// <summary>
        /// Setup state hides the list the same way playback does, so the same full refresh runs.
        /// </summary>
        private void WorkSpaceController_WorkSpaceStateChangedEvent(object sender, WorkSpaceStateEventArgs e)
        {
            UpdateUI();
            UpdateList();
            UpdateInfoText();
            UpdateOverlayVisibility();
        }

        /// <summary>
        /// Only the overlay depends on the browse time, by way of its half-second window.
        /// </summary>
        private void _cameraContentHolder_AsyncBrowseTimeChangedEvent(object sender, EventArgs e)
        {
            UpdateOverlayVisibility();
        }

        /// <summary>
        /// The list is reloaded only when browse mode ends, because live events are not added while
        /// browsing. Reloading then picks them up from the LPR manager's cache, while the list
        /// stays stable during browsing.
        /// </summary>
        private void _cameraContentHolder_AsyncBrowseModeChangedEvent(object sender, EventArgs e)
        {
            UpdateUI();
            if (!_cameraContentHolder.AsyncBrowseMode)
            {
                UpdateList();
            }
            UpdateInfoText();
            UpdateOverlayVisibility();
        }

        /// <summary>
        /// The event may arrive on another thread, so the work is handed to the control's
        /// Dispatcher.
        /// </summary>
        private void LPRManager_LPREventReceived(object sender, LPRManager.LPREventReceivedEventArgs e)
        {
            Dispatcher.BeginInvokeOrCall(new Action(() =>
            {
                // Null after Close, so events that were queued then are dropped.
                if (_cameraContentHolder != null)
                {
                    // Any received LPR event, from whatever video source, clears the "not
                    // available" message.
                    if (_videoSourceNotAvailable)
                    {
                        _videoSourceNotAvailable = false;
                        UpdateInfoText();
                    }

                    // Events are added only in live mode and not while browsing; AddLPREventToList
                    // also drops events from other video sources.
                    if (_workroom.WorkSpaceController.IsLive && !_cameraContentHolder.AsyncBrowseMode)
                    {
                        AddLPREventToList(e.LPREvent, true);
                        UpdateInfoText();
                    }
                }
            }));
        }

        /// <summary>
        /// Rebuilds the configuration and then refreshes everything, with write access first
        /// because UpdateList reads it.
        /// </summary>
        private void _viewItemAddInDefinition_ConfigurationChanged(object sender, EventArgs e)
        {
            _lprAddInConfiguration = new LPRAddInConfiguration(_viewItemAddInDefinition.Configuration);
            UpdateHasListsWriteAccess();
            UpdateUI();
            UpdateList();
            UpdateInfoText();
            UpdateOverlayVisibility();
        }

        private void _licensePlatesListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The previous overlay is released on every selection change, including deselection.
            if (_overlayBitmap != null)
            {
                _overlayBitmap.Dispose();
                _overlayBitmap = null;
            }

            // Selecting moves the camera into browse mode at the event's UTC timestamp;
            // deselecting returns it to live.
            LicensePlateInfo selectedLicensePlateInfo = _licensePlatesListBox.SelectedItem as LicensePlateInfo;
            if (selectedLicensePlateInfo != null)
            {
                _cameraContentHolder.SetAsyncBrowseMode(true, selectedLicensePlateInfo.LPREvent.AnalyticsEvent.EventHeader.Timestamp.ToUniversalTime());
            }
            else
            {
                _cameraContentHolder.SetAsyncBrowseMode(false);
            }

            // An overlay is built only when the camera shown is the LPR video source camera and
            // the viewer has a nonzero size; otherwise _overlayBitmap stays null and any applied
            // overlay is cleared.
            if (selectedLicensePlateInfo != null &&
                _cameraContentHolder.CameraDevice != null &&
                _cameraContentHolder.CameraDevice.DeviceId == _lprAddInConfiguration.VideoSourceCameraId)
            {
                if (_cameraContentHolder.ImageViewerSize.Width > 0 && _cameraContentHolder.ImageViewerSize.Height > 0)
                {
                    if (_overlayBitmap != null)
                    {
                        _overlayBitmap.Dispose();
                    }

                    // The bitmap is sized to the viewer's current pixel size and drawn from the
                    // selected event's analytics data.
                    _overlayBitmap = VideoOS.Platform.Util.AnalyticsOverlayBuilder.BuildOverlay(
                        _cameraContentHolder.ImageViewerSize.Width,
                        _cameraContentHolder.ImageViewerSize.Height,
                        selectedLicensePlateInfo.LPREvent.AnalyticsEvent);
                }
            }

            // Applies or clears the overlay against the new selection and browse time.
            UpdateOverlayVisibility();
        }

        /// <summary>
        /// Lets a click on an already selected item deselect it, which returns the camera to live
        /// through SelectionChanged.
        /// </summary>
        private void _licensePlatesListBox_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            FrameworkElement element = e.OriginalSource as FrameworkElement;
            // Elements tagged "DONT_DESELECT" keep the normal click behaviour and never toggle the
            // selection.
            if (element != null && element.Tag != null && element.Tag.ToString() == "DONT_DESELECT")
            {
                return;
            }

            // Walks up the visual tree from the clicked element; stopping at a ComboBox means
            // clicks inside a combo box never deselect the item.
            DependencyObject obj = (DependencyObject)e.OriginalSource;
            while (obj != null && !(obj is ListBoxItem) && !(obj is System.Windows.Controls.ComboBox))
            {
                obj = VisualTreeHelper.GetParent(obj);
            }

            // Clicks outside any item get the list box's default handling.
            if (!(obj is ListBoxItem))
            {
                return;
            }

            ListBoxItem item = (ListBoxItem)obj;

            // Only a selected item is toggled; marking the event handled stops the list box from
            // selecting it again. Unselected items are selected the usual way.
            if (item.IsSelected)
            {
                item.IsSelected = !item.IsSelected;
                e.Handled = true;
            }
        }

        /// <summary>
        /// Moves the browse time back to the selected event's timestamp, for example after the user
        /// has scrubbed away from it.
        /// </summary>
        private void LPRItemUserControl_OnTimeTextClicked(object sender, EventArgs e)
        {
            LicensePlateInfo selectedLicensePlateInfo = _licensePlatesListBox.SelectedItem as LicensePlateInfo;
            if (selectedLicensePlateInfo != null)
            {
                _cameraContentHolder.AsyncBrowseTime = selectedLicensePlateInfo.LPREvent.AnalyticsEvent.EventHeader.Timestamp;
            }
        }

        /// <summary>
        /// In live mode, any scroll snaps back to the newest entry: the last one when the list
        /// order is reversed, the first otherwise. While browsing, the user can scroll freely.
        /// </summary>
        private void ScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            if (!_cameraContentHolder.AsyncBrowseMode)
            {
                if (_licensePlateInfos.Count > 0)
                {
                    if (_lprAddInConfiguration.ReverseListOrder)
                    {
                        _licensePlatesListBox.ScrollIntoView(_licensePlateInfos[_licensePlateInfos.Count - 1]);
                    }
                    else
                    {
                        _licensePlatesListBox.ScrollIntoView(_licensePlateInfos[0]);
                    }
                }
            }
        }

        #endregion

        #region Private methods

        private void UpdateHasListsWriteAccess()
        {
            try
            {
                // Write access is true only when the server item is found and CheckPermission does
                // not throw. A missing server or NotAuthorizedDRARIVELException leaves it false.
                Item serverItem = VideoOS.Platform.Configuration.Instance.GetItem(_lprAddInConfiguration.VideoSourceSiteId, Kind.Server);
                if (serverItem != null)
                {
                    // Only NotAuthorizedDRARIVELException is caught; any other exception from the
                    // lookup or the check reaches the caller.
                    SecurityAccess.CheckPermission(Common.Constants.LPRPluginDefinitionId, "GENERIC_WRITE", serverItem.FQID.ServerId);
                    _hasListWriteAccess = true;
                    return;
                }
            }
            catch (NotAuthorizedDRARIVELException)
            {
            }

            _hasListWriteAccess = false;
        }

        private void UpdateUI()
        {
            // The list is shown only in live mode outside setup and is collapsed otherwise.
            if (_workroom.WorkSpaceController.IsLive && _workroom.WorkSpaceController.WorkSpaceState != WorkSpaceState.Setup)
            {
                _licensePlatesListBox.Visibility = Visibility.Visible;

                if (_cameraContentHolder.AsyncBrowseMode)
                {
                    // While browsing, the scroll bar is visible and items take the narrow width;
                    // in live mode it is hidden and items take the wide width.
                    ScrollViewer.SetVerticalScrollBarVisibility(_licensePlatesListBox, ScrollBarVisibility.Visible);
                    foreach (LicensePlateInfo licensePlateInfo in _licensePlateInfos)
                    {
                        licensePlateInfo.Width = ItemWidthNarrow;
                    }
                }
                else
                {
                    ScrollViewer.SetVerticalScrollBarVisibility(_licensePlatesListBox, ScrollBarVisibility.Hidden);
                    foreach (LicensePlateInfo licensePlateInfo in _licensePlateInfos)
                    {
                        licensePlateInfo.Width = ItemWidthWide;
                    }

                    // Scrolls to index 0 whatever the list order.
                    if (_licensePlateInfos.Count > 0)
                    {
                        _licensePlatesListBox.ScrollIntoView(_licensePlateInfos[0]);
                    }
                }
            }
            else
            {
                _licensePlatesListBox.Visibility = Visibility.Collapsed;
            }
        }

        private void UpdateList()
        {
            // Because the Item collection is bound we have to disconnect it when we modify it, otherwise the WPF UI will throw exceptions
            _licensePlatesListBox.ItemsSource = new ObservableCollection<LicensePlateInfo>();
            // Outside live mode, or in setup, the list stays empty.
            _licensePlateInfos.Clear();
            if (_workroom.WorkSpaceController.IsLive && _workroom.WorkSpaceController.WorkSpaceState != WorkSpaceState.Setup)
            {
                // Rebuilds from the LPR manager's cached events for the configured source, with
                // animate false so only newly arriving events animate.
                var lprEvents = ((ApplicationController)_controllerManager.ApplicationController).LPRManager.GetLPREvents(_lprAddInConfiguration.VideoSourceId);
                foreach (LPRManager.LPREvent lprEvent in lprEvents)
                {
                    AddLPREventToList(lprEvent, false);
                }
            }
            // Connect the Items collection again to the WPF UI
            _licensePlatesListBox.ItemsSource = _licensePlateInfos;
        }

        private void AddLPREventToList(LPRManager.LPREvent lprEvent, bool animate)
        {
            // Events from other LPR video sources are ignored.
            if (lprEvent.LPRVideoSourceId == _lprAddInConfiguration.VideoSourceId)
            {
                string licencePlate = string.Empty;

                // The plate text comes from the first object of the plate type; it stays empty if
                // there is none or the object list is null.
                if (lprEvent.AnalyticsEvent.ObjectList != null)
                {
                    foreach (AnalyticsObject licensePlate in lprEvent.AnalyticsEvent.ObjectList)
                    {
                        if (licensePlate.Type == Common.Constants.LPRPlateObjectType)
                        {
                            licencePlate = licensePlate.Name;
                            break;
                        }
                    }
                }

                string listName = string.Empty;
                Guid listId = Guid.Empty;
                // List name and id come from the first rule of the list type; without one they
                // stay empty and Guid.Empty.
                if (lprEvent.AnalyticsEvent.RuleList != null)
                {
                    foreach (Rule rule in lprEvent.AnalyticsEvent.RuleList)
                    {
                        if (rule.Type == Common.Constants.LPRListType)
                        {
                            listName = rule.Name;
                            listId = rule.ID;
                            break;
                        }
                    }
                }

                LicensePlateInfo licensePlateInfo = new LicensePlateInfo();
                if (_cameraContentHolder.AsyncBrowseMode)
                {
                    licensePlateInfo.Width = ItemWidthNarrow;
                }
                else
                {
                    licensePlateInfo.Width = ItemWidthWide;
                }

                licensePlateInfo.LicensePlate = licencePlate;
                // The trimmed code is for display, and FullCountryCode keeps the original tag.
                licensePlateInfo.CountryCode = TrimCountryCodeForUI(lprEvent.AnalyticsEvent.EventHeader.CustomTag);
                licensePlateInfo.FullCountryCode = lprEvent.AnalyticsEvent.EventHeader.CustomTag;
                licensePlateInfo.List = listName;
                licensePlateInfo.Animate = animate;
                licensePlateInfo.AddToListVisibility = Visibility.Collapsed;
                licensePlateInfo.RemoveFromListVisibility = Visibility.Collapsed;
                // The unlisted id gets the localized "unlisted" label and an add button. Any other
                // id, including Guid.Empty when no rule matched, gets a remove button. Both
                // buttons need write access.
                if (listId == Common.Constants.UnlistedLicensePlateListId)
                {
                    licensePlateInfo.List = Strings.ListUnlisted;

                    if (_hasListWriteAccess)
                    {
                        licensePlateInfo.AddToListVisibility = Visibility.Visible;
                    }
                }
                else
                {
                    if (_hasListWriteAccess)
                    {
                        licensePlateInfo.RemoveFromListVisibility = Visibility.Visible;
                    }
                }

                licensePlateInfo.SiteId = _lprAddInConfiguration.VideoSourceSiteId;
                licensePlateInfo.ListId = listId;
                licensePlateInfo.LPREvent = lprEvent;
                // LPREvent must be set before this call, because UpdateTimeText reads its
                // timestamp.
                licensePlateInfo.UpdateTimeText();
                licensePlateInfo.ShowListProperties = _lprAddInConfiguration.ShowListProperties;

                // Reversed order appends the newest at the end and drops the oldest from the
                // front; otherwise the newest goes to the top and the oldest is dropped from the
                // end. With a cap of N, an insert makes N+1 entries and one is removed.
                if (_lprAddInConfiguration.ReverseListOrder)
                {
                    _licensePlateInfos.Add(licensePlateInfo);
                    if (_licensePlateInfos.Count > LPRManager.MaxCacheSize)
                    {
                        _licensePlateInfos.RemoveAt(0);
                    }
                }
                else
                {
                    _licensePlateInfos.Insert(0, licensePlateInfo);
                    if (_licensePlateInfos.Count > LPRManager.MaxCacheSize)
                    {
                        _licensePlateInfos.RemoveAt(_licensePlateInfos.Count - 1);
                    }
                }

                // Scrolls to each added item, in browse mode as well as in live mode.
                _licensePlatesListBox.ScrollIntoView(licensePlateInfo);
            }
        }

        /// <summary>
        /// Reformats every shown time in the new zone; the Time setter notifies the bound text.
        /// </summary>
        private void TimeZoneManager_SelectedTimeZoneChanged(object sender, TimeZoneChangedEventArgs e)
        {
            foreach (LicensePlateInfo licensePlateInfo in _licensePlateInfos)
            {
                licensePlateInfo.UpdateTimeText();
            }
        }

        /// <summary>
        /// Shows the first matching message in priority order: source not available, then live
        /// only, then no entries. If none matches, the box is collapsed.
        /// </summary>
        private void UpdateInfoText()
        {
            // Null after Close, so the background continuation does nothing once the control is
            // closed.
            if (_controllerManager != null)
            {
                string infoText = string.Empty;
                if (_videoSourceNotAvailable)
                {
                    infoText = Strings.LPRAddInContentUserControl_VideoSourceNotAvailable;
                }
                else if (!_workroom.WorkSpaceController.IsLive || _workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup)
                {
                    infoText = Strings.LPRAddInContentUserControl_LPRListIsLiveOnly;
                }
                else if (_licensePlateInfos.Count == 0)
                {
                    infoText = Strings.LPRAddInContentUserControl_NoLPREntries;
                }

                if (string.IsNullOrEmpty(infoText))
                {
                    _infoTextBox.Visibility = Visibility.Collapsed;
                }
                else
                {
                    _infoTextBox.Text = infoText;
                    _infoTextBox.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Cuts from the last '-' on: "AB-CD" gives "AB" and "A-B-C" gives "A-B". Text with no dash
        /// is returned unchanged, and a null argument throws.
        /// </summary>
        private static string TrimCountryCodeForUI(string countryCode)
        {
            int length = countryCode.LastIndexOf('-');
            if (length < 0)
            {
                return countryCode;
            }
            return countryCode.Substring(0, length);
        }

        private void UpdateOverlayVisibility()
        {
            LicensePlateInfo selectedLicensePlateInfo = _licensePlatesListBox.SelectedItem as LicensePlateInfo;
            // MaxValue when nothing is selected, so the window test below fails and no overlay is
            // shown.
            TimeSpan timeDifference = TimeSpan.MaxValue;
            if (selectedLicensePlateInfo != null)
            {
                timeDifference = _cameraContentHolder.AsyncBrowseTime.ToUniversalTime() - selectedLicensePlateInfo.LPREvent.AnalyticsEvent.EventHeader.Timestamp.ToUniversalTime();
            }

            if (_overlayApplied)
            {
                // Clears an applied overlay when there is no bitmap or the browse time is more
                // than 0.5 s from the event, measured either way through Duration.
                if (_overlayBitmap == null || timeDifference.Duration() > ShowOverlayTime)
                {
                    _cameraContentHolder.ClearOverlay(OverLayId);
                    _overlayApplied = false;
                }
            }

            // Applies the overlay once when a bitmap exists and the browse time is within the
            // window.
            if (!_overlayApplied && _overlayBitmap != null && timeDifference.Duration() <= ShowOverlayTime)
            {
                _cameraContentHolder.SetOverlay(_overlayBitmap, OverLayId, false, true, true, 1, DockStyle.None, DockStyle.None, 0, 0);
                _overlayApplied = true;
            }
        }

        /// <summary>
        /// Runs on a thread-pool task so the poll does not block the UI thread.
        /// </summary>
        private void UpdateVideoSourceNotAvailableAsync()
        {
            Task.Factory
                .StartNew(() =>
                {
                    // Stays true if the response is null or the configured source id is not in the
                    // returned list.
                    bool videoSourceNotAvailable = true;
                    while (true)
                    {
                        // While retrieval is still in progress, the loop sleeps 100 ms and asks
                        // again.
                        GetVideoSourcesResponse response = LPRManager.GetVideoSources(_lprAddInConfiguration.VideoSourceSiteId);
                        if (response == null || response.RetrievalInProgress == false)
                        {
                            if (response == null)
                            {
                                // We could not get list
                                break;
                            }

                            foreach (VideoSourceInfo videoSourceInfo in response.VideoSourceInfos)
                            {
                                if (videoSourceInfo.Id == _lprAddInConfiguration.VideoSourceId)
                                {
                                    videoSourceNotAvailable = false;
                                    break;
                                }
                            }

                            break;
                        }

                        // Wait for data retrieval to finish
                        System.Threading.Thread.Sleep(100);
                    }

                    // Written from the background thread; the volatile field makes it visible to
                    // the UI thread.
                    _videoSourceNotAvailable = videoSourceNotAvailable;
                })
                .ContinueWith((t) =>
                {
                    // The continuation runs whether or not the task faulted, and it moves
                    // UpdateInfoText onto the UI thread.
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
                    {
                        UpdateInfoText();
                    }));
                });
        }

        #endregion

        #region Public classes

        // Keep info in a separate class so that only items that are added will be updated when the
        // view (WPF User Control) is resized
        internal class LicensePlateInfo: INotifyPropertyChanged
        {
            // Event definition for INotifyPropertyChanged.PropertyChanged
            public event PropertyChangedEventHandler PropertyChanged = delegate { };

            /// <summary>
            /// Plain auto-properties send no change notification, so AddLPREventToList sets them
            /// before the item enters the bound collection.
            /// </summary>
            public string LicensePlate { get; set; }
            public string CountryCode { get; set; }
            public string FullCountryCode { get; set; }

            private string _time;
            /// <summary>
            /// Notifies only on a real change, so a time-zone refresh that gives the same text does
            /// not update the binding.
            /// </summary>
            public string Time
            {
                get { return _time; }
                set
                {
                    if (_time != value)
                    {
                        _time = value;
                        NotifyPropertyChanged("Time");
                    }
                }
            }

            public string List { get; set; }
            public Guid SiteId { get; set; }
            public Guid ListId { get; set; }
            public bool Animate { get; set; }
            public bool ShowListProperties { get; set; }
            public Visibility AddToListVisibility { get; set; }
            public Visibility RemoveFromListVisibility { get; set; }

            // Used when specific plate is clicked
            public LPRManager.LPREvent LPREvent { get; set; }

            private double _width;

            /// <summary>
            /// Compares whole-number parts: 145.0 to 145.4 sends no notification, but 145 to 166
            /// does, and so does the first set from 0.
            /// </summary>
            public double Width
            {
                get { return _width; }
                set
                {
                    if ((int)_width != (int)value)
                    {
                        _width = value;
                        PropertyChanged(this, new PropertyChangedEventArgs(nameof(Width)));
                    }
                }
            }

            private bool _isSelected;

            /// <summary>
            /// Notifies bindings only when the value actually changes.
            /// </summary>
            public bool IsSelected
            {
                get { return _isSelected; }
                set
                {
                    if (_isSelected != value)
                    {
                        _isSelected = value;
                        PropertyChanged(this, new PropertyChangedEventArgs(nameof(IsSelected)));
                    }
                }
            }

            /// <summary>
            /// Formats the event timestamp with the "T" pattern in the application's selected time
            /// zone; LPREvent must not be null.
            /// </summary>
            public void UpdateTimeText()
            {
                Time = DateTimeFormatter.ConvertAndFormat(
                    "T",
                    Application.ControllerManager.ApplicationController.TimeZoneManager.SelectedTimeZone,
                    LPREvent.AnalyticsEvent.EventHeader.Timestamp);
            }

            protected void NotifyPropertyChanged(string propertyName)
            {
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }
        }

        #endregion
    }
}
