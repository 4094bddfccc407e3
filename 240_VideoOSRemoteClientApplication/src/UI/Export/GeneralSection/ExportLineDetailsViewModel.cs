/*
 * Drives the export dialog's details pane. It watches which export lines are selected and sums
 * them up as one start time, one end time and a camera list. It also previews them in a private
 * playback workspace. Selection changes pass through SelectedLinesUpdated, which refreshes those
 * values and queues a rebuild through Invalidate. The rebuild builds a View of up to 25 items,
 * installs it in the local controller manager and aligns the timeline. Edits to StartTime or
 * EndTime go back to every selected line. Dispose detaches from the selection and closes the local
 * controller manager.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Data.Export;
using VideoOS.RemoteClient.Application.Data.ViewLayouts;
using VideoOS.RemoteClient.Application.DRARIVEL;
using VideoOS.Shared.ServerAPI;
using VideoOS.UI.Common.Controllers;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Application.UI.Export.GeneralSection
{
    public class ExportLineDetailsViewModel : ViewModelBase, IDisposable
    {
        private readonly IControllerManager _localControllerManager;
        private bool _timelineVisible;
        private bool _privacyMaskVisible;
        private DateTime _startTime;
        private DateTime _endTime;
        private TimeSpan _span;
        private ObservableCollection<ExportLineViewModel> _selectedLines;
        private IEnumerable<Guid> _cameras;
        private bool _isDisposed;
        private bool _detailsVisible = true;
        /// <summary>
        /// Starts true, so StartTime and EndTime edits made before the first non-empty selection
        /// are not copied to lines. SelectedLinesUpdated raises it while it writes the computed
        /// range and clears it afterwards, so only outside edits reach the lines.
        /// </summary>
        private bool _isSelectedLines_CollectionChangedOngoing = true;
        private readonly DelegateCommand _privacyMaskCommand;
        private readonly IDialogController _dialogController;
        private readonly ExportViewModel _exportData;
        /// <summary>
        /// Set by Invalidate and cleared by Update, so several invalidations queued before the
        /// posted work runs produce a single rebuild.
        /// </summary>
        private bool _viewInvalidated;
        /// <summary>
        /// Caps the preview: only the first 25 selected lines become view items, e.g. 30 selected
        /// lines give a 25-item layout.
        /// </summary>
        private const int _maxCountOfItemsInView = 25;

        public ExportLineDetailsViewModel(ExportViewModel exportData, IDialogController dialogController, bool privacyMaskVisible)
        {
            _exportData = exportData;
            // The dialog gets its own controller manager, so view selection and browse time here
            // stay separate from the main workspace. It is set to the playback workspace and
            // registered as an embedded view, and Dispose undoes these steps.
            _localControllerManager = ControllerManager.BuildControllerManagerForExportDialog();
            _localControllerManager.ApplicationController.SelectedView = null;
            _localControllerManager.WorkSpaceController.SetupWorkspaces(Controllers.WorkSpace.WorkSpaceController.WsPlaybackId);
            _localControllerManager.ApplicationController.SelectedViewItemChangedEvent += ApplicationController_SelectedViewItemChangedEvent;
            _localControllerManager.MultiWindowController.RegisterEmbeddedView(_localControllerManager);
            INotifyPropertyChanged exportLines = _exportData.ExportLines;
            // Weak subscription filtered to the IsSelected property of the export lines; each such
            // change recalculates the selection summary.
            if (exportLines != null)
                PropertyChangedEventManager.AddHandler(exportLines, _exportLines_IsSelectedChanged, ExportLineCollection.IsSelectedPropertyName);
            _selectedLines = exportData.ExportLines.SelectedItems;
            _selectedLines.CollectionChanged += _selectedLines_CollectionChanged;
            _dialogController = dialogController;
            // Starts disabled and is switched by
            // ApplicationController_SelectedViewItemChangedEvent when a camera item is selected in
            // the preview.
            _privacyMaskCommand = new DelegateCommand(_ => ShowPrivacyMaskDialog())
            {
                Enabled = false
            };
            PrivacyMaskVisible = privacyMaskVisible;
        }

        ~ExportLineDetailsViewModel()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnsuedParameters", Justification = "This is the correct implementation of IDisposable pattern")]
        private void Dispose(bool disposing)
        {
            // Guarded by _isDisposed, so repeated calls do nothing; the same teardown runs whether
            // reached from Dispose or from the finalizer.
            if (!_isDisposed)
            {
                _selectedLines.CollectionChanged -= _selectedLines_CollectionChanged;
                _localControllerManager.ApplicationController.SelectedView = null;
                _localControllerManager.ApplicationController.SelectedViewItemChangedEvent -= ApplicationController_SelectedViewItemChangedEvent;
                _localControllerManager.MultiWindowController.UnregisterEmbeddedView(_localControllerManager);
                _localControllerManager.Close();
                _isDisposed = true;
            }
        }

        public System.Windows.Input.ICommand PrivacyMaskCommand { get { return _privacyMaskCommand; } }

        public bool PrivacyMaskVisible { get { return _privacyMaskVisible; } set { SetProperty(ref _privacyMaskVisible, value); } }
        public IControllerManager LocalControllerManager => _localControllerManager;
        public bool TimelineVisible { get { return _timelineVisible; } set { SetProperty(ref _timelineVisible, value); } }
        public bool DetailsVisible { get { return _detailsVisible; } set { SetProperty(ref _detailsVisible, value); } }

        public DateTime StartTime
        {
            get { return _startTime; }
            set
            {
                // Only a changed value is written through, and only outside SelectedLinesUpdated;
                // a user edit copies the same start to every selected line, including lines beyond
                // the 25 shown.
                if (SetProperty(ref _startTime, value))
                    if (!_isSelectedLines_CollectionChangedOngoing)
                    {
                        foreach (ExportLineViewModel line in _selectedLines)
                            line.StartTime = value;
                    }
            }
        }

        public DateTime EndTime
        {
            get { return _endTime; }
            set
            {
                // Same rule as StartTime: a user edit sets every selected line's end, while the
                // computed maximum assigned by SelectedLinesUpdated is not copied back to the
                // lines.
                if (SetProperty(ref _endTime, value))
                    if (!_isSelectedLines_CollectionChangedOngoing)
                    {
                        foreach (ExportLineViewModel line in _selectedLines)
                            line.EndTime = value;
                    }
            }
        }

        public TimeSpan Span { get { return _span; } set { SetProperty(ref _span, value); } }

        public IEnumerable<Guid> Cameras
        {
            get { return _cameras; }
            set
            {
                if (SetProperty(ref _cameras, value))
                {
                    // The assigned value is a deferred query over the selected lines, so Count()
                    // enumerates it here and the timeline shows only when at least one line has
                    // device settings.
                    TimelineVisible = value != null && value.Count() > 0;
                }
            }
        }

        private void UpdateTimeLine()
        {
            _localControllerManager.BrowseController.SetBrowseTime(StartTime, true);
            // The span is 2.5 times the export interval's duration, e.g. a 10 minute interval
            // gives a 25 minute timeline span.
            Span = TimeSpan.FromMilliseconds(_exportData.TimeInterval.Duration.TotalMilliseconds * 2.5);
        }

        private void UpdateView()
        {
            var viewItems = new List<ViewItemBase>();

            // Each selected line adds at most one item, in selection order. Lines without export
            // settings, or whose device is unknown or neither a camera nor audio, are skipped, so
            // there may be fewer items than lines.
            foreach (ExportLineViewModel line in _selectedLines.Take(_maxCountOfItemsInView))
            {
                ExportSettingsViewModel settings = line.ExportSettings;
                if (settings != null)
                {
                    ViewItemExportSettingsViewModel viewItem = settings.ViewItemExportSettings;
                    DeviceExportSettingsViewModel deviceExportSettings = settings.DeviceExportSettings;

                    if (viewItem != null)
                    {
                        // A line that carries view-item XML is rebuilt from its "viewitem"
                        // element, so the preview keeps that item's own configuration.
                        string initXml = viewItem.ViewItemXml;
                        var doc = new System.Xml.XmlDocument();
                        doc.LoadXml(initXml);
                        System.Xml.XmlNode node = doc.SelectSingleNode("viewitem");
                        ViewItemBase itemConfig = ViewItemBase.GenerateViewItem(node);
                        viewItems.Add(itemConfig);

                        // Copies the line's digital zoom, panoramic lens position and privacy mask
                        // onto the preview item as temporary properties, so the preview shows the
                        // region and mask that will be exported.
                        if (itemConfig is CameraViewItem cameraViewItem && deviceExportSettings != null)
                        {
                            cameraViewItem.SetTemporaryProperty("DigitalZoomCurrentDigitalZoomRectangle", deviceExportSettings.DigitalZoomRectangle);
                            cameraViewItem.SetTemporaryProperty("PanoramicLensPositionTemporary", deviceExportSettings.PanoramicLensPosition);
                            cameraViewItem.SetTemporaryProperty(PrivacyMaskViewModel.ExportPrivacyMaskKey, deviceExportSettings.PrivacyMask);
                        }
                    }
                    else if (deviceExportSettings != null)
                    {
                        // Lines without view-item XML are resolved by device id: a camera gets a
                        // fresh camera item, a microphone or speaker a fresh audio item.
                        Device device = _localControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetDevice(deviceExportSettings.DeviceId);
                        if (device != null)
                        {
                            if (device is Camera)
                            {
                                var cameraViewItem = (CameraViewItem)Data.ContentTypes.ContentTypesManager.CameraContentType.GenerateViewItem();
                                cameraViewItem.DefaultCameraId = device.DeviceId;
                                cameraViewItem.CameraId = device.DeviceId;
                                cameraViewItem.SetTemporaryProperty("DigitalZoomCurrentDigitalZoomRectangle", deviceExportSettings.DigitalZoomRectangle);
                                cameraViewItem.SetTemporaryProperty("PanoramicLensPositionTemporary", deviceExportSettings.PanoramicLensPosition);
                                cameraViewItem.SetTemporaryProperty(PrivacyMaskViewModel.ExportPrivacyMaskKey, deviceExportSettings.PrivacyMask);
                                viewItems.Add(cameraViewItem);
                            }
                            else if (device is Microphone || device is Speaker)
                            {
                                var audioViewItem = (Data.ContentTypes.AudioContentType.AudioViewItem)Data.ContentTypes.ContentTypesManager.AudioContentType.GenerateViewItem();
                                audioViewItem.DeviceId = device.DeviceId;
                                viewItems.Add(audioViewItem);
                            }
                        }
                    }
                }
            }

            // The layout is sized to the item count, so the view's slots match viewItems index for
            // index.
            var view = new View("ExportView", new DynamicViewLayout(viewItems.Count));
            for (int index = 0; index < viewItems.Count; index++)
            {
                view.ViewItems[index] = viewItems[index];
                // Exact type match: only items whose runtime type is PlatformViewItem itself get
                // ConfigCompleteInit here, not subclasses.
                if (viewItems[index].GetType() == typeof(PlatformViewItem))
                    ((PlatformViewItem)viewItems[index]).ConfigCompleteInit();
            }

            // Installing the view replaces the previous preview; the timeline is then aligned to
            // the selection's start.
            _localControllerManager.ApplicationController.SelectedView = view;

            UpdateTimeLine();
        }

        private void ShowPrivacyMaskDialog()
        {
            // Acts on the item selected in the preview; non-camera items do nothing, matching the
            // command being enabled only for camera items.
            ViewItemBase item = _localControllerManager.ApplicationController.SelectedViewItem;
            if (item != null)
            {
                if (item is CameraViewItem cameraViewItem)
                {
                    var cameraId = cameraViewItem.CameraId;
                    // Several selected lines may share the camera; only the first match receives
                    // the edited mask.
                    var selected = _selectedLines.Where(line => line.ExportSettings != null).Where(line => line.ExportSettings.DeviceExportSettings != null).Where(line => line.ExportSettings.DeviceExportSettings.DeviceId.Equals(cameraId)).FirstOrDefault();

                    if (selected != null)
                    {
                        // The dialog's snapshot is taken at this line's start time, and any
                        // existing mask is loaded into the grid so the user edits it rather than
                        // redrawing it.
                        var current = new PrivacyMaskViewModel(selected.ExportSettings.Model.ExportDeviceSetting, selected.StartTime);
                        PrivacyMask currentMask = selected.ExportSettings.DeviceExportSettings.PrivacyMask;
                        if (currentMask.HasMask)
                            current.PrivacyMaskControl.LoadMaskFromString(currentMask.GetPrivacyMask(false, currentMask.GridSize));
                        // Only a true result (OK) applies changes; cancel or a null result leaves
                        // the line's mask as it was.
                        var result = _dialogController.ShowDialog(current, 14, _dialogController.GetWindowContextFromActiveWindow());

                        if (result.HasValue && result.Value)
                        {
                            if (!string.IsNullOrEmpty(current.PrivacyMaskControl.ExportMaskAsString()))
                            {
                                var currentMask2 = new PrivacyMask();
                                currentMask2.SetPrivacyMask(current.PrivacyMaskControl.ExportMaskAsString(), false);
                                // A new PrivacyMask built from the grid's '1'/'0' cell string
                                // replaces the line's mask object.
                                selected.ExportSettings.DeviceExportSettings.PrivacyMask = currentMask2;

                                View view = _localControllerManager.ApplicationController.SelectedView;

                                // Every preview item showing the same camera is updated, so the
                                // preview matches the stored mask without rebuilding the view.
                                foreach (ViewItemBase vItem in view.ViewItems)
                                    if (vItem is CameraViewItem cItem)
                                        if (cItem.CameraId.Equals(cameraId))
                                        {
                                            cItem.SetTemporaryProperty(PrivacyMaskViewModel.ExportPrivacyMaskKey, currentMask2);
                                        }
                            }
                        }
                    }
                }
            }
        }

        private void Invalidate()
        {
            _viewInvalidated = true;
            // Posts the rebuild to the current synchronization context instead of running it
            // inline, so a burst of selection events collapses into one UpdateView.
            Task.Factory.RunOnCurrentSynchronizationContext(() =>
            {
                Update();
            });
        }

        private void Update()
        {
            // Example: three selection changes before the posted work runs queue three callbacks;
            // the first rebuilds and clears the flag, and the other two find it false and return.
            if (_viewInvalidated)
            {
                _viewInvalidated = false;
                UpdateView();
            }
        }

        private void SelectedLinesUpdated()
        {
            // An empty selection hides the details and disables the privacy mask command but
            // leaves the preview, times and cameras as they were.
            if (_selectedLines.Count > 0)
            {
                _isSelectedLines_CollectionChangedOngoing = true;
                Cameras = _selectedLines.Where(setting => setting.ExportSettings.DeviceExportSettings != null).Select(setting => setting.ExportSettings.DeviceExportSettings.DeviceId);
                // The range spans all selected lines, e.g. lines from 10:00 to 10:05 and from
                // 10:03 to 10:20 give 10:00 to 10:20.
                StartTime = _selectedLines.Min(line => line.StartTime);
                EndTime = _selectedLines.Max(line => line.EndTime);
                // Invalidate runs while the flag is raised, but its rebuild is deferred and so
                // happens after the flag is cleared.
                Invalidate();
                DetailsVisible = true;
                _isSelectedLines_CollectionChangedOngoing = false;
            }
            else
            {
                DetailsVisible = false;
                _privacyMaskCommand.Enabled = false;
            }
        }

        private void _selectedLines_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            SelectedLinesUpdated();
        }

        private void _exportLines_IsSelectedChanged(object sender, PropertyChangedEventArgs e)
        {
            SelectedLinesUpdated();
        }

        private void ApplicationController_SelectedViewItemChangedEvent(object sender, ApplicationController.SelectedViewItemChangedEventArgs e)
        {
            // Privacy masking is offered only while a camera item is selected in the preview.
            _privacyMaskCommand.Enabled = e.ViewItem is CameraViewItem;
        }
    }
}
