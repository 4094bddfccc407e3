/*
 * A WPF view model for a simplified export panel. It holds a list of view items picked for export,
 * a start/end time window and an export path, and turns them into an export data object when
 * asked. The window starts as five minutes centred on the browse time and is kept in two-way sync
 * with the application controller's timeline selection; a flag makes the panel ignore change
 * events raised by its own writes. Any change to the window or the list starts an asynchronous
 * data-availability check, and each new check cancels the token of the previous one. Callers
 * confirm and prune the list through CheckExportDataAvailability, then read ExportData, which
 * rebuilds the per-device settings on every read.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.Platform.Util;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.Export;
using VideoOS.RemoteClient.Application.Data.Export.Validation;
using VideoOS.RemoteClient.Application.Managers;
using VideoOS.RemoteClient.Application.UI.Export.DataValidation;
using VideoOS.RemoteClient.Application.UI.Export.resources;
using VideoOS.Shared.ServerAPI;
using VideoOS.UI.Common.WPF.Utils.MessageBox;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Controllers.BrowseController;
using TimeInterval = VideoOS.Platform.Util.TimeInterval;

namespace VideoOS.RemoteClient.Application.UI.Export
{
    /// <summary>
    /// Subscribes to four application controller events in its constructor, so Dispose must be
    /// called to detach them.
    /// </summary>
    class SimplifiedExportPanelViewModel : ViewModelBase, IExportPanelDataViewModel, IDisposable
    {
        #region private fields
        /// <summary>
        /// Guards Dispose so that the handlers are detached and the token source is disposed only
        /// once.
        /// </summary>
        private bool _disposed;
        private string _exportPath;
        /// <summary>
        /// Starts true so no path error shows before the first Revalidate. Editing the name or the
        /// path sets it back to true.
        /// </summary>
        private bool _isExportPathValid = true;
        /// <summary>
        /// Set back to true at the start of each availability check, and lowered only after every
        /// item check in an uncancelled run has finished.
        /// </summary>
        private bool _isDataAvailableForCurrentPeriodForAllItems = true;
        private string _exportPathErrorMessage = String.Empty;

        private readonly IApplicationController _applicationController;
        private readonly IExportDialogHelper _exportDialogHelper;
        private readonly IExportDataValidator _exportDataValidator;
        private readonly ObservableCollection<SimplifiedExportItemModel> _viewItemsToExport;
        private readonly ExportData _exportData;
        /// <summary>
        /// Serializes the cancel-and-replace of _updateDataAvailabilityCts.
        /// </summary>
        private readonly Object _updateDataAvailabilityCtsLockObject = new Object();
        /// <summary>
        /// Source for the most recent availability check; it is replaced each time a check starts.
        /// </summary>
        private CancellationTokenSource _updateDataAvailabilityCts;

        /// <summary>
        /// Cleared around the panel's own writes to TimelineSelectionInterval, so a changed event
        /// raised during that write is ignored and does not copy the values back or start a second
        /// check.
        /// </summary>
        private bool _reactOnTimeIntervalChangedEvent = true; 

        /// <summary>
        /// Wraps one listed view item with its own availability flag and a per-camera map that
        /// records which related cameras had recordings in the window at the last check.
        /// </summary>
        internal class SimplifiedExportItemModel : ViewModelBase
        {
            private readonly ViewItemBase _viewItemBase;
            private bool _dataAvailableForCurrentPeriod;
            private readonly bool _hasRelatedDevices;
            /// <summary>
            /// Keyed by related camera device id. A true value means the camera is included in the
            /// related-device export.
            /// </summary>
            private readonly ConcurrentDictionary<Guid, bool> _relatedCamerasHaveData = new ConcurrentDictionary<Guid, bool>();


            public SimplifiedExportItemModel(ViewItemBase viewItemBase)
            {
                _viewItemBase = viewItemBase;
                _dataAvailableForCurrentPeriod = true;
                // Computed once, by asking the view item whether it yields any related-device
                // export settings; it never changes afterwards.
                _hasRelatedDevices = viewItemBase.CreateExportSettingsForRelatedDevices().Any();
                // Every related camera starts out marked as having data, so all of them are
                // exported until a check says otherwise. TryAdd ignores duplicate device ids.
                ViewItem.GetRelatedCameras().ForEach(c => _relatedCamerasHaveData.TryAdd(c.DeviceId, true));
            }

            public ViewItemBase ViewItem
            {
                get { return _viewItemBase; }
            }

            public string DisplayName
            {
                get { return _viewItemBase.DisplayName; }
            }

            /// <summary>
            /// True only when the item has related devices and its own last check found data. For
            /// example, an item with related devices but no recordings in the window gives false.
            /// </summary>
            public bool HasRelatedDevicesAndData
            {
                get { return _hasRelatedDevices && DataAvailableForCurrentPeriod; }
            }

            public bool DataAvailableForCurrentPeriod
            {
                get { return _dataAvailableForCurrentPeriod; }
                set { SetProperty(ref _dataAvailableForCurrentPeriod, value); }
            }

            /// <summary>
            /// Returns a fixed list of the device ids whose last check found data, not a live query
            /// over the dictionary.
            /// </summary>
            public IEnumerable<Guid> RelatedCamerasWithData => _relatedCamerasHaveData.Where(c => c.Value).Select(c => c.Key).ToList();

            /// <summary>
            /// Stores the view item's answer in DataAvailableForCurrentPeriod, which raises a
            /// change notification, and returns the same value so the caller can combine the
            /// results of all items.
            /// </summary>
            public async Task<bool> UpdateItemHasAvailableData(TimeInterval timeInterval)
            {
                DataAvailableForCurrentPeriod = await ViewItem.HasDataAvailableForTimeAsync(timeInterval);
                return DataAvailableForCurrentPeriod;
            }

            /// <summary>
            /// Resets every related camera to true, starts one query per camera at the same time,
            /// waits for all of them, then writes each result back. If any query throws, WhenAll
            /// rethrows before the write-back, so every camera stays true.
            /// </summary>
            public async Task UpdateRelatedCamerasHaveAvailableData(TimeInterval timeInterval)
            {
                _relatedCamerasHaveData.Keys.ForEach(id => _relatedCamerasHaveData[id] = true);
                var calculateHasData = _relatedCamerasHaveData
                    .Select(c => new { Id = c.Key, HasDataTask = ViewItem.HasDataAvailableForTimeAsync(c.Key, timeInterval) })
                    .ToList();
                await Task.WhenAll(calculateHasData.Select(o => o.HasDataTask));

                // Reading Result does not block here, because WhenAll has already completed every
                // task.
                calculateHasData.ForEach(o => _relatedCamerasHaveData[o.Id] = o.HasDataTask.Result);
            }
        }
        #endregion

        #region ctor

        /// <summary>
        /// Throws ArgumentNullException for any null dependency. It sets the timeline window,
        /// subscribes to the controller events, loads the stored export data, forces the format
        /// options, applies the path settings from the profile, then runs the first validation and
        /// availability check.
        /// </summary>
        public SimplifiedExportPanelViewModel(IApplicationController applicationController, IBrowseTimeChangedProvider browseController, IExportDialogHelper exportDialogHelper, IExportDataValidator exportDataValidator)
        {
            if (applicationController == null) throw new ArgumentNullException("applicationController");
            if (browseController == null) throw new ArgumentNullException("browseController");
            if (exportDialogHelper == null) throw new ArgumentNullException("exportDialogHelper");
            if (exportDataValidator == null) throw new ArgumentNullException("exportDataValidator");

            _applicationController = applicationController;
            // Centres the window on the browse time. For example, a browse time of 10:00:00 gives
            // an end of 10:02:30 and a start of 09:57:30.
            var endTime = browseController.BrowseTime.AddMinutes(2.5);
            var startTime = endTime.AddMinutes(-5);

            // Written before the event subscriptions below, so this write raises no
            // interval-changed callback into this instance.
            _applicationController.TimelineSelectionInterval = new VideoOS.UI.Common.WPF.Timeline.InterfaceData.TimeInterval(startTime, endTime);

            _applicationController.IncludeViewItemToggledEvent += _applicationController_IncludeViewItemToggledEvent;
            _applicationController.SelectedViewChangedEvent += _applicationController_SelectedViewChangedEvent;
            _applicationController.TimelineSelectionIntervalChangedEvent += _applicationController_TimelineSelectionIntervalChangedEvent;
            _applicationController.TimelineSelectionModeChangeEvent += _applicationController_TimelineSelectionModeChangeEvent;

            _exportDialogHelper = exportDialogHelper;
            _exportDataValidator = exportDataValidator;

            _viewItemsToExport = new ObservableCollection<SimplifiedExportItemModel>();
            // The read-only wrapper gives bindings the live list, while only this class changes
            // it.
            ViewItemsToExport = new ReadOnlyObservableCollection<SimplifiedExportItemModel>(_viewItemsToExport);

            BrowseExportPathCommand = new DelegateCommand((_) => BrowseExportPath());
            AddAllViewItemsInSelectedViewToExportCommand = new DelegateCommand((_) => AddAllViewItemsInSelectedViewToExport());
            ClearAllViewItemsToExportCommand = new DelegateCommand((_) => ClearAllViewItemsToExport());
            // Passes the command parameter through unchanged; RemoveViewItemFromExport casts it to
            // an item model.
            RemoveViewItemFromExportCommand = new DelegateCommand(RemoveViewItemFromExport);
            ApplyExportPathCommand = new DelegateCommand((_) => ApplyExportPath());

            // Whatever was stored for the fields set below is overwritten straight after loading.
            _exportData = _exportDialogHelper.LoadExportData();

            // force values for MonoClient basic export
            _exportData.ExportToOptics = false;
            _exportData.ExportToPath = true;
            _exportData.StillImageFormatData.IncludeFormat = false;
            _exportData.VideoClipFormatData.IncludeFormat = false;

            // Only the player format is included, with the player bundled and no signing,
            // encryption, re-export lock or comments.
            _exportData.SmartClientPlayerFormatData.IncludeFormat = true;
            _exportData.SmartClientPlayerFormatData.IncludePlayer = true;
            _exportData.SmartClientPlayerFormatData.LockForReExport = false;
            _exportData.SmartClientPlayerFormatData.SignData = false;
            _exportData.SmartClientPlayerFormatData.EncryptData = false;
            _exportData.SmartClientPlayerFormatData.Comments.Clear();

            // Runs after the forced values, so the profile settings may still replace ExportPath;
            // the panel's path is copied from the result.
            ClientProfileHelper.ApplyExportPathSettings(applicationController.OptionManager, _exportData);

            _exportPath = _exportData.ExportPath;
            // Backing fields are set directly so that the setters do not push the window to the
            // controller or start extra checks; validation and one check run just below.
            _startTime = startTime;
            _endTime = endTime;

            Revalidate();
            // The list is still empty here, so this check only resets the all-items flag to true.
            UpdateHasAvailableDataAllItems();
        }
        #endregion

        #region IExportPanelDataViewModel implementation

        /// <summary>
        /// Every read clears the per-device settings and rebuilds them from the current list and
        /// window before returning the same export data object.
        /// </summary>
        public IExportData ExportData
        {
            get
            {
                RebuildExportSettings();
                return _exportData;
            }
        }

        public bool IsExportDataValid
        {
            get
            {
                // Does not look at data availability; CheckExportDataAvailability handles that
                // separately.
                return !String.IsNullOrWhiteSpace(ExportName)
                       && !String.IsNullOrWhiteSpace(ExportPath)
                       && _isExportPathValid
                       && _viewItemsToExport.Any();
            }
        }

        public bool IsExportPathValid
        {
            get { return _isExportPathValid; }
            set { SetProperty(ref _isExportPathValid, value); }
        }

        public string ExportPathErrorMessage
        {
            get { return _exportPathErrorMessage; }
            set { SetProperty(ref _exportPathErrorMessage, value); }
        }

        public string ExportName
        {
            get { return _exportData.ExportName; }
            set
            {
                // Writes through SetExportName. When the value changes, the path error is cleared,
                // because ValidateExportPath receives the whole export data and its last verdict
                // may not hold for the new name.
                if (SetProperty(() => _exportData.ExportName, val => _exportData.SetExportName(val), value))
                {
                    IsExportPathValid = true;
                }
            }
        }

        public bool IsExportPathEnabled
        {
            // Path editing is disabled only when the export-path option is Custom and its server
            // value is forced. If either option is missing or of another type, editing stays
            // enabled.
            get
            {
                var manager = _applicationController.OptionManager;
                var optionExportPath = manager.GetOption(OptionId.ExportPath) as VideoOS.RemoteClient.Application.Data.Options.EnumOption;
                var optionExportPathServerValue = manager.GetOption(OptionId.ExportPathServerValue) as VideoOS.RemoteClient.Application.Data.Options.StringOption;
                if (optionExportPath == null || optionExportPathServerValue == null)
                    return true;
                return (((VideoOS.Common.SharedComponent.Options.OptionExportPath)optionExportPath.Value) != VideoOS.Common.SharedComponent.Options.OptionExportPath.Custom
                        || !(optionExportPathServerValue.FollowServer == VideoOS.RemoteClient.Application.Data.Options.OptionBase.FollowServerType.Forced));    //lock down
            }
        }

        public ICommand BrowseExportPathCommand { get; }

        

        public string ExportPath
        {
            get { return _exportPath; }
            set
            {
                // Only clears the error. The real check waits for Revalidate, which runs through
                // ApplyExportPathCommand or after the folder browser.
                if (SetProperty(ref _exportPath, value))
                {
                    IsExportPathValid = true;
                }
            }
        }

        private DateTime _startTime;
        public DateTime StartTime
        {
            get { return _startTime; }
            // Keeps a gap of at least one second between start and end. When the new start is at
            // or after the end, or less than a second before it, the end moves to start plus five
            // seconds. For example, an end of 10:00:00 and a new start of 10:00:00.5 give an end
            // of 10:00:05.5. That EndTime write also pushes the window and starts a check, which
            // the check started below then cancels.
            set
            {
                SetProperty(ref _startTime, value);
                if (value >= EndTime || (EndTime - value) < TimeSpan.FromSeconds(1))
                {
                    EndTime = value.AddSeconds(5);
                }

                if (_applicationController.TimelineSelectionInterval != null)
                {
                    // Skipped when the controller has no interval. Otherwise the write happens
                    // with the flag cleared, so the panel ignores its own change event.
                    _reactOnTimeIntervalChangedEvent = false;
                    _applicationController.TimelineSelectionInterval = new VideoOS.UI.Common.WPF.Timeline.InterfaceData.TimeInterval(value, EndTime);
                    _reactOnTimeIntervalChangedEvent = true;
                }

                // Starts a check at once, with no delay, and cancels any check still pending.
                UpdateHasAvailableDataAllItems();
            }
        }

        private DateTime _endTime;
        public DateTime EndTime
        {
            get { return _endTime; }
            set
            {
                SetProperty(ref _endTime, value);
                // Mirrors the start rule: an end at or before the start, or less than a second
                // after it, moves the start to end minus five seconds.
                if (value <= StartTime || (value - StartTime) < TimeSpan.FromSeconds(1))
                {
                    StartTime = value.AddSeconds(-5);
                }

                if (_applicationController.TimelineSelectionInterval != null)
                {
                    _reactOnTimeIntervalChangedEvent = false;
                    _applicationController.TimelineSelectionInterval = new VideoOS.UI.Common.WPF.Timeline.InterfaceData.TimeInterval(StartTime, value);
                    _reactOnTimeIntervalChangedEvent = true;
                }

                UpdateHasAvailableDataAllItems();
            }
        }

        public ReadOnlyObservableCollection<SimplifiedExportItemModel> ViewItemsToExport { get; }

        public ICommand AddAllViewItemsInSelectedViewToExportCommand { get; }

        public ICommand ClearAllViewItemsToExportCommand { get; }

        public ICommand RemoveViewItemFromExportCommand { get; }

        public ICommand ApplyExportPathCommand { get; }

        public bool IsDataAvailableForCurrentPeriodForAllItems
        {
            get { return _isDataAvailableForCurrentPeriodForAllItems; }
            set { SetProperty(ref _isDataAvailableForCurrentPeriodForAllItems, value); }
        }

        /// <summary>
        /// Returns false when the export data is invalid. When some items lack data: if none have
        /// data, it shows an error and returns false; otherwise it asks OK/Cancel, where Cancel
        /// returns false and OK removes the items without data and returns true. When every item
        /// had data, it returns true without asking.
        /// </summary>
        public bool CheckExportDataAvailability()
        {
            if (!IsExportDataValid)
                return false;
            if (!IsDataAvailableForCurrentPeriodForAllItems)
            {
                // IsExportDataValid has already made sure the list is not empty, so All cannot be
                // true on an empty list here.
                if (_viewItemsToExport.All(vite => !vite.DataAvailableForCurrentPeriod))
                {
                    _exportDialogHelper.ShowMessagebox(Strings.SimplifiedExportPanel_NoItemsHaveDataErrorText,
                        Strings.SimplifiedExportPanel_ExportMessageBoxTitle, WpfMessageBoxButton.OK, VideoOS.Common.Definition.WpfMessageBoxImage.Error);

                    return false;
                }
                if (_exportDialogHelper.ShowMessagebox(Strings.SimplifiedExportPanel_OneOrMoreItemsDoNotHaveDataWarningText,
                    Strings.SimplifiedExportPanel_ExportMessageBoxTitle, WpfMessageBoxButton.OKCancel, VideoOS.Common.Definition.WpfMessageBoxImage.Warning) == WpfMessageBoxResult.Cancel)
                {
                    return false;
                }

                RemoveItemsWithoutDataFromExport();
            }
            return true;
        }

        private void RemoveItemsWithoutDataFromExport()
        {
            // Takes a snapshot with ToList because removing from the collection while enumerating
            // it would throw InvalidOperationException.
            foreach (var item in _viewItemsToExport.Where(vito => !vito.DataAvailableForCurrentPeriod).ToList())
                _viewItemsToExport.Remove(item);
        }

        /// <summary>
        /// Pushes the panel path into the export data, validates it, and sets both the validity
        /// flag and the message from the validator's result, including when the result is OK.
        /// </summary>
        public void Revalidate()
        {
            ApplyExportPath();
            var exportPathValidationResult = _exportDataValidator.ValidateExportPath(_exportData);
            IsExportPathValid = (exportPathValidationResult == ValidationResult.OK);
            ExportPathErrorMessage = _exportDataValidator.GetSimpleErrorMessage(exportPathValidationResult);
        }
        #endregion

        #region Private methods - view items to export list

        /// <summary>
        /// Adds each exportable item of the selected view that is not already listed, then resyncs
        /// the Included flags and starts a check.
        /// </summary>
        private void AddAllViewItemsInSelectedViewToExport()
        {
            foreach (var viewItem in _applicationController.ViewItemsInSelectedView)
            {
                AddViewItemToExportList(viewItem);
            }

            UpdateIncludedStateOnViewItemsInCurrentView();

            UpdateHasAvailableDataAllItems();
        }

        private void AddViewItemToExportList(ViewItemBase viewItem)
        {
            // Duplicates are found with EqualsForExport, not by reference.
            if (ViewItemExportableAndNotAlreadyIncluded(viewItem))
                _viewItemsToExport.Add(new SimplifiedExportItemModel(viewItem));
        }

        private bool ViewItemExportableAndNotAlreadyIncluded(ViewItemBase viewItem)
        {
            if (ExportListContainsViewItem(viewItem))
                return false;
            return viewItem.CanBeExported();
        }

        private bool ExportListContainsViewItem(ViewItemBase viewItem)
        {
            return _viewItemsToExport.Any(vi => vi.ViewItem.EqualsForExport(viewItem));
        }

        /// <summary>
        /// Runs without being awaited by its callers. It resets the all-items flag, takes a new
        /// token and so cancels the previous run, and can wait 200 ms first. A newer call during
        /// that wait makes this run return before any query. Each item's own flag is still written
        /// even by a run that is superseded later.
        /// </summary>
        private async void UpdateHasAvailableDataAllItems(bool delay = false)
        {
            IsDataAvailableForCurrentPeriodForAllItems = true;
            var cancellationToken = GetUpdateDataAvailabilityCancellationToken();
            if (delay)
            {
                try
                {
                    // The delay is used for timeline interval events, so a burst of them ends in a
                    // single check.
                    await Task.Delay(200, cancellationToken);
                }
                catch (OperationCanceledException)
                {
                    return;
                }
            }

            var updateTasks = new List<Task<bool>>();
            var updateRelatedTasks = new List<Task>();
            // The interval is captured once, so all items in this run are checked against the same
            // window.
            var timeInterval = new TimeInterval(StartTime, EndTime);
            foreach (var viewItem in _viewItemsToExport)
            {
                updateTasks.Add(viewItem.UpdateItemHasAvailableData(timeInterval));
                updateRelatedTasks.Add(viewItem.UpdateRelatedCamerasHaveAvailableData(timeInterval));
            }

            try
            {
                await Task.WhenAll(updateTasks);
                // The token is not passed to the item queries, so superseded queries still finish;
                // only the write of the combined flag is skipped.
                if (!cancellationToken.IsCancellationRequested)
                    IsDataAvailableForCurrentPeriodForAllItems = updateTasks.All(t => t.Result);

                await Task.WhenAll(updateRelatedTasks);
            }
            catch (Exception)
            {
                // Availability could not be determined; the optimistic state is kept.
            }
        }

        /// <summary>
        /// Under the lock, cancels the previous source and creates a new one, so only the newest
        /// caller holds an uncancelled token.
        /// </summary>
        private CancellationToken GetUpdateDataAvailabilityCancellationToken()
        {
            lock (_updateDataAvailabilityCtsLockObject)
            {
                if (_updateDataAvailabilityCts != null)
                {
                    _updateDataAvailabilityCts.Cancel();
                }

                _updateDataAvailabilityCts = new CancellationTokenSource();
                return _updateDataAvailabilityCts.Token;
            }
        }

        /// <summary>
        /// With the list empty, the resync sets Included to false on every item of the selected
        /// view.
        /// </summary>
        private void ClearAllViewItemsToExport()
        {
            _viewItemsToExport.Clear();
            UpdateIncludedStateOnViewItemsInCurrentView();
        }

        /// <summary>
        /// Removes by export equality, then resyncs the Included flags so the view shows the item
        /// as no longer included.
        /// </summary>
        private void RemoveViewItemFromExport(object o)
        {
            var itemToRemove = o as SimplifiedExportItemModel;
            var viewItemToRemove = itemToRemove.ViewItem;
            RemoveViewItemFromExportList(viewItemToRemove);
            UpdateIncludedStateOnViewItemsInCurrentView();
        }

        private void RemoveViewItemFromExportList(ViewItemBase viewItem)
        {
            // Matched with EqualsForExport, so the first listed entry that is export-equal is
            // removed.
            var viewItemExport = _viewItemsToExport.FirstOrDefault(x => viewItem.EqualsForExport(x.ViewItem));
            if (viewItemExport != null)
            {
                _viewItemsToExport.Remove(viewItemExport);
            }
        }

        /// <summary>
        /// Sets Included to whether the list holds an export-equal entry, so two view items showing
        /// the same source are both marked included.
        /// </summary>
        private void UpdateIncludedStateOnViewItemsInCurrentView()
        {
            foreach (var viewItem in _applicationController.ViewItemsInSelectedView)
            {
                viewItem.Included = ExportListContainsViewItem(viewItem);
            }
        }
        #endregion

        #region private methods - export data

        /// <summary>
        /// Writes the path into the export data and reads it back, so if the export data's setter
        /// alters the value, the panel shows the altered value.
        /// </summary>
        private void ApplyExportPath()
        {
            _exportData.ExportPath = ExportPath;
            ExportPath = _exportData.ExportPath;
        }

        /// <summary>
        /// Clears the settings and sets the default interval to the current window. For each
        /// exportable item, it then adds the item's own settings and the settings for its related
        /// cameras, all with that same interval. The result of TryAddInterval is ignored.
        /// </summary>
        private void RebuildExportSettings()
        {
            _exportData.ClearExportSettings();
            _exportData.DefaultTimeInterval = new TimeInterval(StartTime, EndTime);

            foreach (var exportItem in _viewItemsToExport)
            {
                var viewItem = exportItem.ViewItem;
                if (viewItem.CanBeExported())
                {
                    var exportSettings = viewItem.CreateSimpleExportSettings();
                    if (exportSettings != null)
                    {
                        _exportData.TryAddInterval(exportSettings, _exportData.DefaultTimeInterval);
                    }

                    // Limited to RelatedCamerasWithData, so related cameras found to have no
                    // recordings in the window are left out; before any check, all of them are
                    // included.
                    var relatedDevicesExportSettingsCollection = viewItem.CreateExportSettingsForRelatedDevices(exportItem.RelatedCamerasWithData);
                    foreach (var relatedDeviceSettings in relatedDevicesExportSettingsCollection)
                    {
                        _exportData.TryAddInterval(relatedDeviceSettings, _exportData.DefaultTimeInterval);
                    }
                }
            }
        }

        #endregion

        #region private browse event handlers

        private void BrowseExportPath()
        {
            // A Windows Forms folder dialog opened at the current path. Revalidate runs even when
            // the dialog is cancelled.
            var dialog = new System.Windows.Forms.FolderBrowserDialog
            {
                ShowNewFolderButton = true,
                Description = GeneralSection.resources.Strings.GeneralFolderBrowserInstruction,
                SelectedPath = ExportPath
            };

            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                ExportPath = dialog.SelectedPath;
            }
            Revalidate();
        }

        /// <summary>
        /// Groups the selected view's items by export equality, so items showing the same source
        /// are handled once. If a group agrees on Included, the list follows that state; if the
        /// group is mixed, the entry is toggled. The Included flags are then resynced so the whole
        /// group agrees, and a check starts.
        /// </summary>
        private void _applicationController_IncludeViewItemToggledEvent(object sender, EventArgs e)
        {
            // ExportComparer sets what counts as equal; each group's Key is its first element, and
            // its Included drives the agreed case.
            var viewItemGroups = _applicationController.ViewItemsInSelectedView.GroupBy(
                v => v,
                v => v,
                ViewItemBase.ExportComparer);

            foreach (var viewItemGroup in viewItemGroups)
            {
                var viewItem = viewItemGroup.Key;
                if (AllViewItemsHaveSameIncludeState(viewItemGroup))
                {
                    // Add/remove according to include state
                    if (viewItem.Included)
                    {
                        AddViewItemToExportList(viewItem);
                    }
                    else
                    {
                        RemoveViewItemFromExportList(viewItem);
                    }
                }
                else // Combined state is mixed
                {
                    // Example of the mixed case: two tiles show the same camera, one ticked and
                    // one not, and the camera is not listed. It is added, and the resync then
                    // ticks both tiles.
                    if (!ExportListContainsViewItem(viewItem))
                    {
                        AddViewItemToExportList(viewItem);
                    }
                    else
                    {
                        RemoveViewItemFromExportList(viewItem);
                    }
                }
            }
            UpdateIncludedStateOnViewItemsInCurrentView();
            UpdateHasAvailableDataAllItems();
        }

        private static bool AllViewItemsHaveSameIncludeState(IGrouping<ViewItemBase, ViewItemBase> viewItemGroup)
        {
            return viewItemGroup.All(vi => vi.Included == viewItemGroup.Key.Included);
        }

        /// <summary>
        /// Only resyncs the Included flags for the new view; the export list itself stays
        /// unchanged.
        /// </summary>
        private void _applicationController_SelectedViewChangedEvent(object sender, ApplicationController.SelectedViewChangedEventArgs e)
        {
            UpdateIncludedStateOnViewItemsInCurrentView();
        }

        /// <summary>
        /// Ignored while the panel is writing the interval itself. Otherwise it copies the
        /// controller interval into the backing fields directly, so the setters' one-second rule
        /// and push-back do not run, raises the notifications, and starts a delayed check.
        /// </summary>
        private void _applicationController_TimelineSelectionIntervalChangedEvent(object sender, EventArgs e)
        {
            if (!_reactOnTimeIntervalChangedEvent)
                return;

            _startTime = _applicationController.TimelineSelectionInterval.BeginTime;
            OnPropertyChanged(nameof(StartTime));

            _endTime = _applicationController.TimelineSelectionInterval.EndTime;
            OnPropertyChanged(nameof(EndTime));

            UpdateHasAvailableDataAllItems(true);
        }

        private void _applicationController_TimelineSelectionModeChangeEvent(object sender, ApplicationController.TimelineSelectionModeChangeEventArgs e)
        {
            if (e.TimelineSelectionMode == ApplicationController.TimelineSelectionModeType.Live)
            {
                // When the timeline switches to Live, the panel's window is written back so the
                // timeline selection shows the panel's times again.
                _reactOnTimeIntervalChangedEvent = false;
                _applicationController.TimelineSelectionInterval = new VideoOS.UI.Common.WPF.Timeline.InterfaceData.TimeInterval(StartTime, EndTime);
                _reactOnTimeIntervalChangedEvent = true;
            }
        }
        #endregion

        #region IDisposable implementation

        /// <summary>
        /// Work happens only when disposing is true. It disposes the current token source and
        /// detaches the four handlers, so the controller's events no longer reference this
        /// instance.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
                return;

            if (disposing)
            {
                _disposed = true;
                if (_updateDataAvailabilityCts != null)
                {
                    _updateDataAvailabilityCts.Dispose();
                    _updateDataAvailabilityCts = null;
                }

                _applicationController.IncludeViewItemToggledEvent -= _applicationController_IncludeViewItemToggledEvent;
                _applicationController.SelectedViewChangedEvent -= _applicationController_SelectedViewChangedEvent;
                _applicationController.TimelineSelectionIntervalChangedEvent -= _applicationController_TimelineSelectionIntervalChangedEvent;
                _applicationController.TimelineSelectionModeChangeEvent -= _applicationController_TimelineSelectionModeChangeEvent;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
