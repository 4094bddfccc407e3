/*
 * Shows the export lines a user has selected in a preview workroom, where their time range can be
 * edited together and each camera's privacy mask can be drawn. The constructor builds a private
 * embedded workroom and subscribes to the export line collection. Changes to the selection or to a
 * line's times then flow through SelectedLinesUpdated, which recomputes the shared start and end
 * times and schedules a rebuild of the preview view. Privacy mask edits are kept on the selected
 * camera tile and copied back to the matching line's device export settings when editing stops.
 * Close must be called to drop the subscriptions and release the embedded window manager.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Xml;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.UI.Common.WPF.Crosscutting;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.RemoteClient.Application.Controllers.WorkroomController;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.ContentTypes.AudioContentType;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Data.ViewLayouts;
using VideoOS.RemoteClient.Application.UI.PrivacyProtection;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.UI.Common.WPF.Utils.Validation;
using VideoOS.UI.Common.Controllers;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.Export.ViewModels
{
    /// <summary>
    /// View model behind the export details panel; it owns the embedded export workroom from
    /// construction until Close.
    /// </summary>
    public class ExportLineDetailsViewModel : ViewModelBase
    {
        /// <summary>
        /// Taken from the caller's window manager; it creates the embedded window manager in the
        /// constructor and closes it again in Close.
        /// </summary>
        [NotNull] private readonly VideoOS.RemoteClient.Application.Controllers.ControllerManager.IControllerManager _controllerManager;
        /// <summary>
        /// Every line that currently has StartTime/EndTime handlers attached. A Reset notification
        /// carries no old items, so this set is the only record of what to unsubscribe.
        /// </summary>
        private readonly HashSet<ExportLineViewModel> _selectedLinesSubscribedTo = new HashSet<ExportLineViewModel>();
        [NotNull] private readonly VideoOS.RemoteClient.Application.Controllers.Workroom.IExportEmbeddedWorkroom _exportWorkroom;
        private bool _timelineVisible;
        private bool _detailsVisible;
        private DateTime _startTime;
        private DateTime _endTime;
        private TimeSpan _span;
        private ObservableCollection<ExportLineViewModel> _selectedLines;
        private IEnumerable<Guid> _cameras;
        private readonly IDialogController _dialogController;
        private readonly ExportDataViewModel _exportData;
        private bool _viewInvalidated;
        /// <summary>
        /// Only the first 25 selected lines are turned into view items; any further lines get no
        /// tile in the preview.
        /// </summary>
        private const int _maxCountOfItemsInView = 25;
        /// <summary>
        /// While true, the StartTime and EndTime setters only update this view model and do not
        /// push values to the lines. It starts true and is set to false once a non-empty selection
        /// has been aggregated.
        /// </summary>
        private bool _preventExportLineViewModelUpdate = true;
        private bool _privacyMaskFeatureVisible;
        private bool _privacyMaskFeatureEnabled;
        private bool _privacyMaskIsEditing;
        private bool _privacyMaskIsHidden;
        /// <summary>
        /// Camera tile whose privacy mask is being edited, or null when no edit is in progress;
        /// PrivacyMaskStartEditing and PrivacyMaskStopEditing both check it.
        /// </summary>
        private CameraViewItem _privacyMaskEditingCameraViewItem;
        private ExportPrivacyMaskEditMode _privacyMaskEditMode;
        private DelegateCommand _privacyMaskToggleAddCommand;
        private DelegateCommand _privacyMaskToggleSubtractCommand;

        /// <summary>
        /// Argument checks run first so a null dependency fails before any embedded window manager
        /// is created.
        /// </summary>
        public ExportLineDetailsViewModel([NotNull] VideoOS.RemoteClient.Application.Controllers.Workroom.IWorkroom workroom, [NotNull] ExportDataViewModel exportData, [NotNull] IDialogController dialogController, bool privacyMaskVisible)
        {
            workroom.NullCheck(nameof(workroom));
            exportData.NullCheck(nameof(exportData));
            dialogController.NullCheck(nameof(dialogController));

            _controllerManager = workroom.WindowManager.ControllerManager;
            _exportData = exportData;

            // Creates a separate window manager, initializes just the workspace view workroom, and
            // switches to it, so the preview has its own view selection and browse time.
            var exportEmbeddedWindowManager = _controllerManager.MultiWindowController.CreateExportEmbeddedWindowManager(workroom.WindowManager);
            exportEmbeddedWindowManager.WorkroomController.InitializeWorkrooms(new HashSet<Guid>{VideoOS.RemoteClient.Application.Controllers.WorkSpace.WorkSpaceController.WsViewId});
            var embeddedWorkroom = exportEmbeddedWindowManager.WorkroomController.GetWorkrooms(VideoOS.RemoteClient.Application.Controllers.WorkSpace.WorkSpaceController.WsViewId).First();
            _exportWorkroom = (VideoOS.RemoteClient.Application.Controllers.Workroom.IExportEmbeddedWorkroom) exportEmbeddedWindowManager.WorkroomController.SwitchWorkroom(embeddedWorkroom);
            // Playback mode is set because the preview shows recorded video for the export period.
            _exportWorkroom.WorkSpaceItem.SwitchMode(VideoOS.RemoteClient.Application.Controllers.WorkSpace.WorkSpaceMode.Playback);

            _exportWorkroom.ViewSelector.SelectedViewItemChanged += ViewSelector_SelectedViewItemChanged;

            if (_exportData.ExportLines != null)
            {
                // Any change to a line's selected state re-runs SelectedLinesUpdated, which
                // recomputes times and rebuilds the view.
                PropertyChangedEventManager.AddHandler(_exportData.ExportLines, _exportLines_IsSelectedChanged, ExportLineCollection.IsSelectedPropertyName);
            }
            _selectedLines = exportData.ExportLines.SelectedItems;
            // Subscribes to lines that are already selected, because the CollectionChanged handler
            // only sees later changes.
            foreach (var line in _selectedLines)
            {
                PropertyChangedEventManager.AddHandler(line, SelectedLine_StartTime_Changed, nameof(ExportLineViewModel.StartTime));
                PropertyChangedEventManager.AddHandler(line, SelectedLine_EndTime_Changed, nameof(ExportLineViewModel.EndTime));
                _selectedLinesSubscribedTo.Add(line);
            }
            _selectedLines.CollectionChanged += _selectedLines_CollectionChanged;

            _dialogController = dialogController;

            // The feature stays disabled until a camera tile gets selected; see
            // ViewSelector_SelectedViewItemChanged.
            PrivacyMaskFeatureVisible = privacyMaskVisible;
            PrivacyMaskFeatureEnabled = false;

            // Runs last, once every handler is attached, so the first aggregate and view build
            // reflect the current selection.
            SelectedLinesUpdated();
        }

        /// <summary>
        /// Undoes the constructor's subscriptions in reverse, then closes the embedded window
        /// manager through the same controller that created it.
        /// </summary>
        public void Close()
        {
            _selectedLines.CollectionChanged -= _selectedLines_CollectionChanged;
            foreach (var line in _selectedLinesSubscribedTo)
            {
                PropertyChangedEventManager.RemoveHandler(line, SelectedLine_StartTime_Changed, nameof(ExportLineViewModel.StartTime));
                PropertyChangedEventManager.RemoveHandler(line, SelectedLine_EndTime_Changed, nameof(ExportLineViewModel.EndTime));
            }
            _selectedLinesSubscribedTo.Clear();
            if (_exportData.ExportLines != null)
            {
                PropertyChangedEventManager.RemoveHandler(_exportData.ExportLines, _exportLines_IsSelectedChanged, ExportLineCollection.IsSelectedPropertyName);
            }
            _exportWorkroom.ViewSelector.SelectedViewItemChanged -= ViewSelector_SelectedViewItemChanged;

            _controllerManager.MultiWindowController.CloseEmbeddedWindowManager((IEmbeddedWindowManager)_exportWorkroom.WindowManager);
        }

        public VideoOS.RemoteClient.Application.Controllers.Workroom.IExportEmbeddedWorkroom ExportWorkroom => _exportWorkroom;

        public bool TimelineVisible
        {
            get => _timelineVisible;
            set => SetProperty(ref _timelineVisible, value, nameof(TimelineVisible));
        }

        public bool DetailsVisible
        {
            get => _detailsVisible;
            set => SetProperty(ref _detailsVisible, value, nameof(DetailsVisible));
        }

        /// <summary>
        /// Combined start time of all selected lines. Unless aggregation is under way, a changed
        /// value is written to every selected line, so one edit moves them all.
        /// </summary>
        public DateTime StartTime
        {
            get => _startTime;
            set
            {
                if (SetProperty(ref _startTime, value, nameof(StartTime))
                    && !_preventExportLineViewModelUpdate)
                {
                    foreach (ExportLineViewModel line in _selectedLines)
                    {
                        line.StartTime = value;
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors StartTime for the end of the combined range.
        /// </summary>
        public DateTime EndTime
        {
            get => _endTime;
            set
            {
                if (SetProperty(ref _endTime, value, nameof(EndTime))
                    && !_preventExportLineViewModelUpdate)
                {
                    foreach (ExportLineViewModel line in _selectedLines)
                    {
                        line.EndTime = value;
                    }
                }
            }
        }

        public TimeSpan Span
        {
            get => _span;
            set => SetProperty(ref _span, value, nameof(Span));
        }

        /// <summary>
        /// Device ids of the selected lines; the timeline is shown only when at least one id is
        /// present.
        /// </summary>
        public IEnumerable<Guid> Cameras
        {
            get => _cameras;
            set
            {
                if (SetProperty(ref _cameras, value, nameof(Cameras)))
                {
                    TimelineVisible = value != null && value.Count() > 0;
                }
            }
        }

        /// <summary>
        /// Update the timeline based on export time etc.
        /// </summary>
        private void UpdateTimeLine()
        {
            // Moves the embedded playback to the combined start time.
            _exportWorkroom.BrowseController.SetBrowseTime(StartTime, true);
            // The visible span is 2.5 times the export interval, taken from the export data and
            // not from StartTime/EndTime; for example a 4-minute interval gives a 10-minute span.
            Span = TimeSpan.FromMilliseconds(_exportData.TimeInterval.Duration.TotalMilliseconds * 2.5);
        }

        /// <summary>
        /// Rebuilds the preview from the selected lines. Each line becomes a camera or audio item,
        /// items showing the same feed are merged, and the result is placed in a dynamic layout
        /// that becomes the workroom's selected view.
        /// </summary>
        private void UpdateView()
        {
            var viewItems = new List<ViewItemBase>();

            // create viewItems from export lines
            foreach (var exportLine in _selectedLines.Take(_maxCountOfItemsInView))
            {
                var exportSettings = exportLine.ExportSettings;
                // Lines without export settings produce no tile.
                if (exportSettings == null)
                {
                    continue;
                }

                ViewItemExportSettingsViewModel viewItemExportSettings = exportSettings.ViewItemExportSettings;
                DeviceExportSettingsViewModel deviceExportSettings = exportSettings.DeviceExportSettings;

                if (viewItemExportSettings != null)
                {
                    // The stored view item XML is parsed, and its viewitem element is turned back
                    // into a view item of the type it describes.
                    string viewItemString = viewItemExportSettings.ViewItemXml;

                    var document = new XmlDocument();
                    document.LoadXml(viewItemString);
                    XmlNode node = document.SelectSingleNode("viewitem");
                    ViewItemBase viewItem = ViewItemBase.GenerateViewItem(node);

                    viewItems.Add(viewItem);

                    // Camera tiles take the line's digital zoom, panoramic lens position and a
                    // clone of its privacy mask as temporary properties, with mask editing
                    // disabled and composite rendering forced.
                    if (viewItem is CameraViewItem cvi && deviceExportSettings != null)
                    {
                        cvi.SetTemporaryProperty("DigitalZoomCurrentDigitalZoomRectangle", deviceExportSettings.DigitalZoomRectangle);
                        cvi.SetTemporaryProperty("PanoramicLensPositionTemporary", deviceExportSettings.PanoramicLensPosition);
                        cvi.SetTemporaryProperty("ExportPrivacyMask", new ExportPrivacyMask() { PrivacyMask = deviceExportSettings.PrivacyMask.Clone(), EditEnabled = false });
                        cvi.SetTemporaryProperty("ForceCompositeRenderingTemporary", true);
                    }
                }
                else
                {
                    // If the view item export setting is null, the audio export settings will be used in hopes of creating an audio view item
                    if (deviceExportSettings != null)
                    {
                        // The device is looked up in the server configuration; when it is not
                        // found, or is neither a camera nor a microphone or speaker, the line adds
                        // no tile.
                        VideoOS.Shared.ServerAPI.Device device = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetDevice(deviceExportSettings.DeviceId);
                        if (device != null)
                        {
                            if (device is VideoOS.Shared.ServerAPI.Camera)
                            {
                                var cameraViewItem = (CameraViewItem)ContentTypesManager.CameraContentType.GenerateViewItem();
                                cameraViewItem.DefaultCameraId = device.DeviceId;
                                cameraViewItem.CameraId = device.DeviceId;
                                cameraViewItem.SetTemporaryProperty("DigitalZoomCurrentDigitalZoomRectangle", deviceExportSettings.DigitalZoomRectangle);
                                cameraViewItem.SetTemporaryProperty("PanoramicLensPositionTemporary", deviceExportSettings.PanoramicLensPosition);
                                cameraViewItem.SetTemporaryProperty("ExportPrivacyMask", new ExportPrivacyMask() { PrivacyMask = deviceExportSettings.PrivacyMask.Clone(), EditEnabled = false });
                                cameraViewItem.SetTemporaryProperty("ForceCompositeRenderingTemporary", true);
                                viewItems.Add(cameraViewItem);
                            }
                            else if (device is VideoOS.Shared.ServerAPI.Microphone || device is VideoOS.Shared.ServerAPI.Speaker)
                            {
                                var audioViewItem = (AudioViewItem)ContentTypesManager.AudioContentType.GenerateViewItem();
                                audioViewItem.DeviceId = device.DeviceId;
                                viewItems.Add(audioViewItem);
                            }
                        }
                    }
                }
            }

            // remove duplicates so that the view doesn't contain any view items that would display the exact same camera or audio feed
            var viewItemsWithoutDuplicates = new List<ViewItemBase>();
            foreach (var viewItem in viewItems)
            {
                // All returns true on an empty list, so the first item is always kept. For
                // example, two lines for the same camera id and one microphone line give two
                // tiles.
                if (viewItemsWithoutDuplicates.All(vi =>
                    {
                        if (vi is CameraViewItem c
                            && viewItem is CameraViewItem c2
                            && c.CameraId == c2.CameraId)
                        {
                            return false;
                        }

                        if (vi is AudioViewItem a
                            && viewItem is AudioViewItem a2
                            && a.DeviceId == a2.DeviceId)
                        {
                            return false;
                        }

                        return true;
                    }))
                {
                    viewItemsWithoutDuplicates.Add(viewItem);
                }
            }

            // create a view from the template and our view items
            var template = new View("ExportView", new DynamicViewLayout(viewItemsWithoutDuplicates.Count));
            for (int i = 0; i < viewItemsWithoutDuplicates.Count; i++)
            {
                template.ViewItems[i] = viewItemsWithoutDuplicates[i];
                // This complete init is needed for when opening an exported video in the application, in which case it takes
                // the permissionInfo from the plugins.
                if (viewItemsWithoutDuplicates[i].GetType() == typeof(Application.DRARIVEL.PlatformViewItem))
                {
                    ((Application.DRARIVEL.PlatformViewItem)viewItemsWithoutDuplicates[i]).ConfigCompleteInit();
                }
            }

            // When the export workroom is the globally selected one, the new view is applied at
            // application level; otherwise only within its window.
            bool isCurrentWorkroomSelected = ReferenceEquals(_controllerManager.ApplicationController.GlobalViewSelection.SelectedWorkroom, _exportWorkroom);

            _exportWorkroom.ViewSelector.SetSelectedView(template, false, isCurrentWorkroomSelected ? SelectionSetterLevel.Application : SelectionSetterLevel.Window);

            // Selects the first tile so that a tile is active after each rebuild.
            if (template.ViewItems.Count > 0)
            {
                _exportWorkroom.ViewSelector.RequestViewItemSelectionChange(template.ViewItems[0] as ViewItemBase, false, isCurrentWorkroomSelected, true);
            }

            // Runs after the view is set so the timeline follows the new selection.
            UpdateTimeLine();
        }

        public bool PrivacyMaskFeatureVisible
        {
            get  => _privacyMaskFeatureVisible;
            set => SetProperty(ref _privacyMaskFeatureVisible, value, nameof(PrivacyMaskFeatureVisible));
        }

        public bool PrivacyMaskFeatureEnabled {
            get => _privacyMaskFeatureEnabled;
            set => SetProperty(ref _privacyMaskFeatureEnabled, value, nameof(PrivacyMaskFeatureEnabled));
        }

        /// <summary>
        /// Changing the editing flag also raises the two derived Adding/Subtracting properties that
        /// depend on it.
        /// </summary>
        public bool PrivacyMaskIsEditing {
            get => _privacyMaskIsEditing;
            set
            {
                if (SetProperty(ref _privacyMaskIsEditing, value, nameof(PrivacyMaskIsEditing)))
                {
                    OnPropertyChanged(nameof(PrivacyMaskIsEditingAdding));
                    OnPropertyChanged(nameof(PrivacyMaskIsEditingSubtracting));
                }
            }
        }
        /// <summary>
        /// Applies the hidden state to the mask on the selected camera tile. Editing stays possible
        /// only while the mask is visible and editing is on, and the property is set again so the
        /// tile sees the change.
        /// </summary>
        public bool PrivacyMaskIsHidden {
            get => _privacyMaskIsHidden;
            set
            {
                if (SetProperty(ref _privacyMaskIsHidden, value, nameof(PrivacyMaskIsHidden)))
                {
                    if (_exportWorkroom.ViewSelector.SelectedViewItem is CameraViewItem cvi
                        && cvi.GetTemporaryProperty("ExportPrivacyMask") is ExportPrivacyMask epm)
                    {
                        epm.IsHidden = _privacyMaskIsHidden;
                        epm.EditEnabled = !_privacyMaskIsHidden && PrivacyMaskIsEditing;
                        cvi.SetTemporaryProperty("ExportPrivacyMask", epm);
                    }
                }
            }
        }

        /// <summary>
        /// Like PrivacyMaskIsEditing, a change here raises both derived editing-mode properties.
        /// </summary>
        public ExportPrivacyMaskEditMode PrivacyMaskEditMode
        {
            get => _privacyMaskEditMode;
            set
            {
                if (SetProperty(ref _privacyMaskEditMode, value, nameof(PrivacyMaskEditMode)))
                {
                    OnPropertyChanged(nameof(PrivacyMaskIsEditingAdding));
                    OnPropertyChanged(nameof(PrivacyMaskIsEditingSubtracting));
                }
            }
        }
        /// <summary>
        /// When true, PrivacyMaskFinishEditing does nothing. This covers calls from a tile
        /// selection change and from the mask's own finish callback.
        /// </summary>
        public bool PrivacyMaskBlockFinishEditing { get; set; }

        public bool PrivacyMaskIsEditingAdding => (PrivacyMaskIsEditing && PrivacyMaskEditMode == ExportPrivacyMaskEditMode.Adding);

        public bool PrivacyMaskIsEditingSubtracting => (PrivacyMaskIsEditing && PrivacyMaskEditMode == ExportPrivacyMaskEditMode.Subtracting);

        /// <summary>
        /// Toggles adding. From Subtracting it saves the current edit, switches mode and starts a
        /// new edit. When already adding it saves and ends editing. When idle it starts editing in
        /// Adding mode.
        /// </summary>
        public DelegateCommand PrivacyMaskToggleAddCommand
        {
            get
            {
                return _privacyMaskToggleAddCommand ?? (_privacyMaskToggleAddCommand = new DelegateCommand(obj =>
                {
                    if (PrivacyMaskIsEditing)
                    {
                        if (PrivacyMaskEditMode == ExportPrivacyMaskEditMode.Subtracting)
                        {
                            PrivacyMaskStopEditing();
                            PrivacyMaskEditMode = ExportPrivacyMaskEditMode.Adding;
                            PrivacyMaskStartEditing();
                        }
                        else
                        {
                            PrivacyMaskStopEditing();
                            PrivacyMaskIsEditing = false;
                        }
                    }
                    else
                    {
                        PrivacyMaskIsEditing = true;
                        PrivacyMaskEditMode = ExportPrivacyMaskEditMode.Adding;
                        PrivacyMaskStartEditing();
                    }
                }));
            }
        }
        /// <summary>
        /// Mirror of the add toggle: Adding switches to Subtracting, Subtracting ends editing, and
        /// idle starts editing in Subtracting mode.
        /// </summary>
        public DelegateCommand PrivacyMaskToggleSubtractCommand
        {
            get
            {
                return _privacyMaskToggleSubtractCommand ?? (_privacyMaskToggleSubtractCommand = new DelegateCommand(obj =>
                {
                    if (PrivacyMaskIsEditing)
                    {
                        if (PrivacyMaskEditMode == ExportPrivacyMaskEditMode.Adding)
                        {
                            PrivacyMaskStopEditing();
                            PrivacyMaskEditMode = ExportPrivacyMaskEditMode.Subtracting;
                            PrivacyMaskStartEditing();
                        }
                        else
                        {
                            PrivacyMaskStopEditing();
                            PrivacyMaskIsEditing = false;
                        }
                    }
                    else
                    {
                        PrivacyMaskIsEditing = true;
                        PrivacyMaskEditMode = ExportPrivacyMaskEditMode.Subtracting;
                        PrivacyMaskStartEditing();
                    }
                }));
            }
        }

        /// <summary>
        /// Ends editing and saves the mask back to the line, unless PrivacyMaskBlockFinishEditing
        /// is set. It is also passed to the tile as EditFinishedAction.
        /// </summary>
        public void PrivacyMaskFinishEditing()
        {
            if (!PrivacyMaskBlockFinishEditing)
            {
                PrivacyMaskStopEditing();
                PrivacyMaskIsEditing = false;
            }
        }

        /// <summary>
        /// Starts an edit only when none is active. It stops playback and gives the selected camera
        /// tile an editable clone of the matching line's mask, so the line's own mask stays as it
        /// was until PrivacyMaskStopEditing.
        /// </summary>
        private void PrivacyMaskStartEditing()
        {
            if (_privacyMaskEditingCameraViewItem == null)
            {
                _exportWorkroom.BrowseController.SetPlaybackMode(VideoOS.RemoteClient.Application.Controllers.BrowseController.PlaybackModeType.Stop);
                var viewItem = _exportWorkroom.ViewSelector.SelectedViewItem;
                if (viewItem is CameraViewItem camViewItem)
                {
                    // A line matches when its device id equals the tile's camera id; the == true
                    // check treats missing settings as no match, and the first match is used.
                    var line = _selectedLines.FirstOrDefault(exportLine => exportLine.ExportSettings?.DeviceExportSettings?.DeviceId.Equals(camViewItem.CameraId) == true);
                    if (line != null)
                    {
                        PrivacyMask epm = line.ExportSettings.DeviceExportSettings.PrivacyMask.Clone();
                        // A line with no mask gets a mask string made only of '0' characters. If
                        // it is still all '0' when editing stops, PrivacyMaskStopEditing clears it
                        // again.
                        if (!epm.HasMask)
                            epm.SetPrivacyMask(new string('0', 1024), false);
                        camViewItem.SetTemporaryProperty("ExportPrivacyMask", new ExportPrivacyMask()
                        {
                            PrivacyMask = epm,
                            EditEnabled = true,
                            IsHidden = _privacyMaskIsHidden,
                            EditMode = PrivacyMaskEditMode,
                            EditFinishedAction = PrivacyMaskFinishEditing
                        });
                        _privacyMaskEditingCameraViewItem = camViewItem;
                    }
                }
            }
        }

        /// <summary>
        /// Reads the edited mask back from the tile, clears it if every cell is '0', puts a
        /// read-only clone back on the tile and stores another clone on the matching line. The
        /// tracked tile is reset to null even when no mask was found.
        /// </summary>
        private void PrivacyMaskStopEditing()
        {
            if (_privacyMaskEditingCameraViewItem != null)
            {
                var temporaryProperty = _privacyMaskEditingCameraViewItem.GetTemporaryProperty("ExportPrivacyMask");
                if (temporaryProperty is ExportPrivacyMask epm)
                {
                    var pm = epm.PrivacyMask;
                    if (pm.HasMask)
                    {
                        var m = pm.GetPrivacyMask(false, pm.GridSize);
                        // A mask left all '0' is cleared, so the line ends up with no mask
                        // (HasMask false) rather than an empty one.
                        if (m.All(c => c == '0'))
                        {
                            pm.Clear();
                        }
                    }
                    _privacyMaskEditingCameraViewItem.SetTemporaryProperty("ExportPrivacyMask", new ExportPrivacyMask()
                    {
                        PrivacyMask = pm.Clone(),
                        EditEnabled = false
                    });
                    var line = _selectedLines.FirstOrDefault(exportLine => exportLine.ExportSettings?.DeviceExportSettings?.DeviceId.Equals(_privacyMaskEditingCameraViewItem.CameraId) == true);
                    if (line != null)
                    {
                        line.ExportSettings.DeviceExportSettings.PrivacyMask = pm.Clone();
                    }
                }
                _privacyMaskEditingCameraViewItem = null;
            }
        }

        /// <summary>
        /// Gives both the matching line and the selected camera tile a new empty mask, the tile's
        /// copy with editing disabled.
        /// </summary>
        public void PrivacyMaskReset()
        {
            var viewItem = _exportWorkroom.ViewSelector.SelectedViewItem;
            if (viewItem is CameraViewItem camViewItem)
            {
                var pm = new PrivacyMask();
                var line = _selectedLines.FirstOrDefault(exportLine => exportLine.ExportSettings?.DeviceExportSettings?.DeviceId.Equals(camViewItem.CameraId) == true);
                if (line != null)
                {
                    line.ExportSettings.DeviceExportSettings.PrivacyMask = pm;
                }
                camViewItem.SetTemporaryProperty("ExportPrivacyMask", new ExportPrivacyMask()
                {
                    PrivacyMask = pm.Clone(),
                    EditEnabled = false
                });
            }
        }
        
        #region Multi-threading in-class

        /// <summary>
        /// Marks the view dirty and schedules Update on the current synchronization context. If
        /// several calls are queued before one runs, only the first rebuilds, because Update clears
        /// the flag.
        /// </summary>
        private void Invalidate()
        {
            _viewInvalidated = true;
            Task.Factory.RunOnCurrentSynchronizationContext(() => {Update(); });
        }

        private void Update()
        {
            if (_viewInvalidated)
            {
                _viewInvalidated = false;
                UpdateView();
            }
        }
        #endregion

        private void SelectedLinesUpdated()
        {
            if (_selectedLines.Count > 0)
            {
                _preventExportLineViewModelUpdate = true;

                // Lines without ExportSettings or device export settings are skipped.
                Cameras = _selectedLines.Where(setting => setting.ExportSettings?.DeviceExportSettings != null)
                    .Select(setting => setting.ExportSettings.DeviceExportSettings.DeviceId);

                StartTime = _selectedLines.Min(line => line.StartTime);
                EndTime = _selectedLines.Max(line => line.EndTime);

                Invalidate();

                DetailsVisible = true;
                // The guard is only released in this branch; after an empty selection it stays in
                // whatever state it already had.
                _preventExportLineViewModelUpdate = false;
            }
            else
            {
                // With nothing selected, the panel and the privacy mask feature are turned off,
                // but the previous view is not rebuilt.
                DetailsVisible = false;
                PrivacyMaskFeatureEnabled = false;
            }
        }

        /// <summary>
        /// Keeps the StartTime/EndTime subscriptions and the tracked set in step with the selected
        /// lines, then recomputes the aggregate.
        /// </summary>
        private void _selectedLines_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (var line in e.NewItems.Cast<ExportLineViewModel>())
                    {
                        PropertyChangedEventManager.AddHandler(line, SelectedLine_StartTime_Changed, nameof(ExportLineViewModel.StartTime));
                        PropertyChangedEventManager.AddHandler(line, SelectedLine_EndTime_Changed, nameof(ExportLineViewModel.EndTime));
                        _selectedLinesSubscribedTo.Add(line);
                    }

                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (var line in e.OldItems.Cast<ExportLineViewModel>())
                    {
                        PropertyChangedEventManager.RemoveHandler(line, SelectedLine_StartTime_Changed, nameof(ExportLineViewModel.StartTime));
                        PropertyChangedEventManager.RemoveHandler(line, SelectedLine_EndTime_Changed, nameof(ExportLineViewModel.EndTime));
                        _selectedLinesSubscribedTo.Remove(line);
                    }

                    break;
                case NotifyCollectionChangedAction.Reset:
                    // Reset gives no old items, so every tracked line is unsubscribed and the
                    // current contents are subscribed again.
                    foreach (var line in _selectedLinesSubscribedTo)
                    {
                        PropertyChangedEventManager.RemoveHandler(line, SelectedLine_StartTime_Changed, nameof(ExportLineViewModel.StartTime));
                        PropertyChangedEventManager.RemoveHandler(line, SelectedLine_EndTime_Changed, nameof(ExportLineViewModel.EndTime));
                    }
                    _selectedLinesSubscribedTo.Clear();
                    foreach (var line in _selectedLines)
                    {
                        PropertyChangedEventManager.AddHandler(line, SelectedLine_StartTime_Changed, nameof(ExportLineViewModel.StartTime));
                        PropertyChangedEventManager.AddHandler(line, SelectedLine_EndTime_Changed, nameof(ExportLineViewModel.EndTime));
                        _selectedLinesSubscribedTo.Add(line);
                    }

                    break;
                case NotifyCollectionChangedAction.Replace:
                    throw new NotImplementedException("Replace action not implemented");
                case NotifyCollectionChangedAction.Move:
                    throw new NotImplementedException("Move action not implemented");
                default:
                    throw new ArgumentOutOfRangeException();
            }

            SelectedLinesUpdated();
        }

        private void _exportLines_IsSelectedChanged(object sender, PropertyChangedEventArgs e)
        {
            SelectedLinesUpdated();
        }

        /// <summary>
        /// A time edit on any selected line becomes the combined start time, and unless aggregation
        /// is running it is then copied to every selected line. For example, moving one of three
        /// lines to 09:58 moves all three.
        /// </summary>
        private void SelectedLine_StartTime_Changed(object sender, PropertyChangedEventArgs e)
        {
            StartTime = ((ExportLineViewModel) sender).StartTime;
        }

        private void SelectedLine_EndTime_Changed(object sender, PropertyChangedEventArgs e)
        {
            EndTime = ((ExportLineViewModel) sender).EndTime;
        }

        /// <summary>
        /// Changing tiles ends any mask edit first (unless blocked), so the edit is saved to the
        /// line of the tile that was being edited. Only camera tiles enable the feature.
        /// </summary>
        private void ViewSelector_SelectedViewItemChanged(object sender, SelectedViewItemChangedEventArgs e)
        {
            PrivacyMaskFinishEditing();

            PrivacyMaskFeatureEnabled = e.ViewItem is CameraViewItem;
        }

    }
}
