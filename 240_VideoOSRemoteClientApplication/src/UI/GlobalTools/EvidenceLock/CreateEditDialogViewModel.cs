using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using VideoOS.Platform;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.UI.GlobalTools.resources;
using VideoOS.UI.Common.WPF.Timeline.InterfaceData;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.UI.Common.WPF.Utils.Validation;
using VideoOS.Shared.ServerAPI;
using VideoOS.UI.Common.Controllers;
using VideoOS.UI.Common.Managers;

// ReSharper disable ExplicitCallerInfoArgument
// ReSharper disable ObjectCreationAsStatement

namespace VideoOS.RemoteClient.Application.UI.GlobalTools.EvidenceLock
{
    public class CreateEditDialogViewModel : ViewModelBase
    {
        /// <summary>
        /// Object built by searchFactory with AddCameras as its callback and exposed to the view
        /// through Search; devices picked through it end up in the device collection via
        /// AddCameras.
        /// </summary>
        private readonly object                               _search;
        private readonly IEvidenceLockManager                 _evidenceLockManager;
        private readonly IDateTime                            _dateTime;
        private readonly DelegateCommand                      _removeAllCommand;
        /// <summary>
        /// Starts as an empty sequence rather than null, so NoRetentionOptionsAvailable reads true
        /// until UpdateAvailableRetentionOptions assigns the real set.
        /// </summary>
        private          IEnumerable<RetentionOptionViewModel> _availableRetentionOptions = Enumerable.Repeat<RetentionOptionViewModel>(null, 0);
        /// <summary>
        /// The entry the dialog edits and submits; in edit mode it is a clone, so the original
        /// stays untouched for comparison.
        /// </summary>
        private readonly EvidenceLockViewModel                _evidenceLockEntry;
        /// <summary>
        /// Null in create mode; in edit mode it is the baseline for rights checks, the re-add
        /// rules, the confirm-update test and the changed-check that enables submit.
        /// </summary>
        private readonly EvidenceLockViewModel                _originalEvidenceLockEntry;
        /// <summary>
        /// Shows only CameraViewModel items sorted by DeviceName; related non-camera devices stay
        /// in DeviceCollection but are filtered out of this view.
        /// </summary>
        private readonly ListCollectionView                   _cameraCollectionView;
        /// <summary>
        /// While false, all three entry and collection handlers return at once; it is false during
        /// construction and while NotifyCamerasUpdated adds and removes devices itself.
        /// </summary>
        private          bool                                 _validationEnabled;

        /// <summary>
        /// Lower bound for every date the validation handler accepts; an earlier proposed value is
        /// replaced by the original value.
        /// </summary>
        public static readonly DateTime MinimumDateTime          = new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        /// <summary>
        /// Shared empty sequence used for a new lock with no devices and as the seed when
        /// aggregating related devices.
        /// </summary>
        private static readonly IEnumerable<DeviceViewModel> _emptyDeviceList = Enumerable.Repeat<DeviceViewModel>(null, 0);

        public bool IsInEditMode { get; }
        public EvidenceLockEditDialog Window { get; set; }

        /// <summary>
        /// Capability flags below are recomputed by UpdateCapabilities from the rights of the
        /// cameras in the entry.
        /// </summary>
        private bool _canExpandRetentionTime;
        private bool _canNarrowRetentionTime;
        private bool _canPressSubmit;
        private bool _canEditDescription;
        private bool _canCreateMediaRestriction;
        private bool _createMediaRestriction;

        private EvidenceLockValidationState _headlineValidationState;
        private string                      _cameraCollectionValidationMessage;
        private EvidenceLockValidationState _cameraCollectionValidationState;
        private string                      _retentionOptionValidationMessage;
        private EvidenceLockValidationState _retentionOptionValidationState;
        private string                      _startTimeValidationMessage;
        private EvidenceLockValidationState _startTimeValidationState;
        private string                      _endTimeValidationMessage;
        private EvidenceLockValidationState _endTimeValidationState;

        /// <summary>
        /// Set by InvalidateRelatedDevices and cleared by the first NotifyCamerasUpdated that runs,
        /// so several invalidations queued before it runs lead to a single sync pass.
        /// </summary>
        private bool _cameraCollectionInvalidated;

        public CreateEditDialogViewModel(IEvidenceLockManager   evidenceLockManager,
                                         IDateTime              dateTime,
                                         EvidenceLockViewModel  evidenceLock,
                                         Func<AddDevicesFunc, Object> searchFactory,
                                         Boolean                isInEditMode)
        {
            // Handlers are attached before Initialize, but _validationEnabled is still false, so
            // the removals and date clipping Initialize performs bypass them.
            _evidenceLockManager = evidenceLockManager;
            _dateTime = dateTime;
            IsInEditMode = isInEditMode;
            _search = searchFactory(AddCameras);

            if (IsInEditMode)
            {
                ClientControl.Instance?.TelemetryClient?.TrackEvent("Opened evidence lock edit");

                _originalEvidenceLockEntry = evidenceLock;
                // Cloning lets the user edit freely while the original keeps the values that
                // rights checks and the changed-check compare against.
                _evidenceLockEntry = evidenceLock.Clone();
            }
            else
            {
                ClientControl.Instance?.TelemetryClient?.TrackEvent("Opened evidence lock create");
                _evidenceLockEntry = evidenceLock;
            }

            // Validation events fire before a property or collection change and may veto or adjust
            // it; the change events fire after it and refresh derived state.
            _evidenceLockEntry.ValidationRequested += _evidenceLockEntry_ValidationRequested;
            _evidenceLockEntry.DeviceCollection.ValidationRequested += DeviceCollection_ValidationRequested;
            _evidenceLockEntry.DeviceCollection.CollectionChanged += DeviceCollection_CollectionChanged;
            _evidenceLockEntry.PropertyChanged += _evidenceLockEntry_PropertyChanged;

            _cameraCollectionView = new ListCollectionView(_evidenceLockEntry.DeviceCollection);
            _cameraCollectionView.SortDescriptions.Add(new SortDescription(Reflection<DeviceViewModel>.GetPropertyInfo(d => d.DeviceName).Name,
                                                                           ListSortDirection.Ascending));
            _cameraCollectionView.Filter = device => device is CameraViewModel;

            // Create mode starts with submit enabled; in edit mode RefreshSubmitButtonState
            // enables it only once the entry differs from the original without errors.
            CanPressSubmit = !IsInEditMode;
            _removeAllCommand = new DelegateCommand(_ => RemoveAll());
            
            // Ask SmartClient.Server if RestrictedMedia is available.
            if (!IsInEditMode)
            {
                // Any responder answering true enables the option; with no responders or no true
                // reply, Any yields false and the option stays off.
                var response = EnvironmentManager.Instance.SendMessage(new Message("SmartClient.RestrictedMediaIsCreateRestrictionAllowedRequest"));
                CanCreateMediaRestriction = response.Any(x => x is true);
            }
            else
            {
                // Media restriction is only offered when creating a lock, never when editing one.
                CanCreateMediaRestriction = false;
            }

            // Initialize runs last because it relies on the subscriptions, the camera view and
            // IsInEditMode already being set.
            Initialize();
        }

        /// <summary>
        /// New lock covering the given interval with an empty headline and description and no
        /// devices.
        /// </summary>
        internal CreateEditDialogViewModel(IEvidenceLockManager   evidenceLockManager,
                                           IDateTime              dateTime,
                                           TimeInterval           timeInterval,
                                           Func<AddDevicesFunc, Object> searchFactory)
            : this(evidenceLockManager,
                   dateTime,
                   new EvidenceLockViewModel(string.Empty, string.Empty, _emptyDeviceList, timeInterval.BeginTime, timeInterval.EndTime, DateTime.UtcNow),
                   searchFactory,
                   false)
        {
        }

        /// <summary>
        /// New lock with preselected cameras; Initialize removes any of them lacking create rights
        /// or using edge storage, with a warning.
        /// </summary>
        internal CreateEditDialogViewModel(IEvidenceLockManager     evidenceLockManager,
                                           IDateTime                dateTime,
                                           TimeInterval             timeInterval,
                                           IEnumerable<CameraViewModel> devices,
                                           Func<AddDevicesFunc, Object> searchFactory)
            : this(evidenceLockManager,
                   dateTime,
                   new EvidenceLockViewModel(string.Empty, string.Empty, devices, timeInterval.BeginTime, timeInterval.EndTime, DateTime.UtcNow),
                   searchFactory,
                   false)
        {
        }

        /// <summary>
        /// Edit-mode entry built from existing marked data and the server configuration; the main
        /// constructor clones it.
        /// </summary>
        internal CreateEditDialogViewModel(IEvidenceLockManager   evidenceLockManager,
                                           IServerConfiguration   serverConfiguration,
                                           IDateTime              dateTime,
                                           MarkedData             originalMarkedData,
                                           Func<AddDevicesFunc, Object> searchFactory)
            : this(evidenceLockManager,
                   dateTime,
                   new EvidenceLockViewModel(serverConfiguration, originalMarkedData),
                   searchFactory,
                   true)
        {
        }

        public EvidenceLockViewModel EvidenceLockEntry => _evidenceLockEntry;
        public ICommand RemoveAllCommand => _removeAllCommand;
        public Object Search => _search;
        public String DialogTitle => IsInEditMode ? Strings.EvidenceLockEditDialogTitle : Strings.EvidenceLockCreateDialogTitle;
        public String OkButtonLabel => IsInEditMode ? Strings.EvidenceLockUpdateButtonLabel : Strings.EvidenceLockCreateButtonLabel;

        public IEnumerable<RetentionOptionViewModel> AvailableRetentionOptions
        {
            get => _availableRetentionOptions;
            set
            {
                if (SetProperty(ref _availableRetentionOptions, value))
                    OnPropertyChanged(nameof(NoRetentionOptionsAvailable));
            }
        }

        /// <summary>
        /// Null counts as "not empty" and yields false; an empty sequence yields true, which
        /// Count() finds by enumerating the whole sequence.
        /// </summary>
        public Boolean NoRetentionOptionsAvailable
        {
            get
            {
                var availableRetentionOptions = AvailableRetentionOptions;
                if (availableRetentionOptions == null)
                    return false;
                return availableRetentionOptions.Count() == 0;
            }
        }

        public ListCollectionView CameraCollectionView => _cameraCollectionView;
        /// <summary>
        /// Computed on each read, so RefreshSubmitButtonState raises its change notification
        /// explicitly.
        /// </summary>
        public Boolean NoCamerasSelected => !_evidenceLockEntry.CameraCollection.Any();

        public Boolean CanExpandRetentionTime
        {
            get => _canExpandRetentionTime;
            set
            {
                // CanChangeRetentionTime is derived from both flags, so its notification is raised
                // whenever either one actually changes.
                if (SetProperty(ref _canExpandRetentionTime, value))
                    OnPropertyChanged(nameof(CanChangeRetentionTime));
            }
        }

        public Boolean CanNarrowRetentionTime
        {
            get => _canNarrowRetentionTime;
            set
            {
                if (SetProperty(ref _canNarrowRetentionTime, value))
                    OnPropertyChanged(nameof(CanChangeRetentionTime));
            }
        }

        public Boolean CanChangeRetentionTime => CanExpandRetentionTime || CanNarrowRetentionTime;

        public Boolean CanPressSubmit
        {
            get => _canPressSubmit;
            set => SetProperty(ref _canPressSubmit, value);
        }

        public Boolean CanEditDescription
        {
            get => _canEditDescription;
            set => SetProperty(ref _canEditDescription, value);
        }
        
        public Boolean CanCreateMediaRestriction
        {
            get => _canCreateMediaRestriction;
            set => SetProperty(ref _canCreateMediaRestriction, value);
        }
        
        public Boolean CreateMediaRestriction
        {
            get => _createMediaRestriction;
            set => SetProperty(ref _createMediaRestriction, value);
        }

        private void Initialize()
        {
            // In create mode hasCameras is false, so a preset retention option that no longer fits
            // is dropped silently; in edit mode with cameras, a warning is shown.
            var hasCameras = IsInEditMode && _evidenceLockEntry.CameraCollection.Any();
            UpdateAvailableRetentionOptions(hasCameras);

            if (!IsInEditMode)
            {
                // Cameras without create rights or on edge storage are collected with ToArray
                // first so the removals do not run while this query is still being enumerated.
                var camerasWithoutCreateRight = _evidenceLockEntry.CameraCollection.Where(c => !c.CreateRights || c.EdgeStorage).ToArray();
                if (camerasWithoutCreateRight.Any())
                {
                    CameraCollectionValidationMessage = Strings.EvidenceLockAddUserRightWarning;
                    CameraCollectionValidationState = EvidenceLockValidationState.Warning;
                    camerasWithoutCreateRight.ForEach(c => _evidenceLockEntry.DeviceCollection.Remove(c));
                }

                // Called directly because the CollectionChanged handler is still silent and would
                // not schedule the related-device sync itself.
                InvalidateRelatedDevices();
            }
            
            // An end in the future is cut back to the current time with a warning; for example an
            // interval ending ten minutes from now ends now instead.
            if (_evidenceLockEntry.EndDate > _dateTime.UtcNow)
            {
                EndTimeValidationMessage = Strings.EvidenceLockFutureProtectionCutWarning;
                EndTimeValidationState = EvidenceLockValidationState.Warning;
                _evidenceLockEntry.EndDate = _dateTime.UtcNow;
            }
            
            // Validation is switched on only after the initial cleanup, then UpdateCapabilities
            // computes the flags from the final camera set.
            _validationEnabled = true;
            UpdateCapabilities();
        }

        public EvidenceLockValidationState HeadlineValidationState
        {
            get => _headlineValidationState;
            set => SetProperty(ref _headlineValidationState, value);
        }

        public String CameraCollectionValidationMessage
        {
            get => _cameraCollectionValidationMessage;
            set => SetProperty(ref _cameraCollectionValidationMessage, value);
        }

        public EvidenceLockValidationState CameraCollectionValidationState
        {
            get => _cameraCollectionValidationState;
            set => SetProperty(ref _cameraCollectionValidationState, value);
        }

        public String RetentionOptionValidationMessage
        {
            get => _retentionOptionValidationMessage;
            set => SetProperty(ref _retentionOptionValidationMessage, value);
        }

        public EvidenceLockValidationState RetentionOptionValidationState
        {
            get => _retentionOptionValidationState;
            set => SetProperty(ref _retentionOptionValidationState, value);
        }

        public String StartTimeValidationMessage
        {
            get => _startTimeValidationMessage;
            set => SetProperty(ref _startTimeValidationMessage, value);
        }

        public EvidenceLockValidationState StartTimeValidationState
        {
            get => _startTimeValidationState;
            set => SetProperty(ref _startTimeValidationState, value);
        }

        public String EndTimeValidationMessage
        {
            get => _endTimeValidationMessage;
            set => SetProperty(ref _endTimeValidationMessage, value);
        }

        public EvidenceLockValidationState EndTimeValidationState
        {
            get => _endTimeValidationState;
            set => SetProperty(ref _endTimeValidationState, value);
        }

        /// <summary>
        /// Start time is left out because it only ever gets warnings; headline, cameras, retention
        /// and end time can hold errors.
        /// </summary>
        public Boolean HasErrors()
        {
            return HeadlineValidationState == EvidenceLockValidationState.Error ||
                   CameraCollectionValidationState == EvidenceLockValidationState.Error ||
                   RetentionOptionValidationState == EvidenceLockValidationState.Error ||
                   EndTimeValidationState == EvidenceLockValidationState.Error;
        }

        public Boolean HasWarnings()
        {
            return CameraCollectionValidationState == EvidenceLockValidationState.Warning ||
                   StartTimeValidationState == EvidenceLockValidationState.Warning ||
                   EndTimeValidationState == EvidenceLockValidationState.Warning ||
                   RetentionOptionValidationState == EvidenceLockValidationState.Warning;
        }

        /// <summary>
        /// Only Error states drop back to Ok; warnings and all message texts are left as they are.
        /// </summary>
        public void ClearErrors()
        {
            HeadlineValidationState = HeadlineValidationState == EvidenceLockValidationState.Error
                                          ? EvidenceLockValidationState.Ok
                                          : HeadlineValidationState;
            CameraCollectionValidationState = CameraCollectionValidationState == EvidenceLockValidationState.Error
                                                  ? EvidenceLockValidationState.Ok
                                                  : CameraCollectionValidationState;
            RetentionOptionValidationState = RetentionOptionValidationState == EvidenceLockValidationState.Error
                                                 ? EvidenceLockValidationState.Ok
                                                 : RetentionOptionValidationState;
            EndTimeValidationState = EndTimeValidationState == EvidenceLockValidationState.Error
                                         ? EvidenceLockValidationState.Ok
                                         : EndTimeValidationState;
        }

        /// <summary>
        /// Headline is not touched because it is never set to Warning; Error states are kept.
        /// </summary>
        public void ClearWarnings()
        {
            CameraCollectionValidationState = CameraCollectionValidationState == EvidenceLockValidationState.Warning
                                                  ? EvidenceLockValidationState.Ok
                                                  : CameraCollectionValidationState;
            RetentionOptionValidationState = RetentionOptionValidationState == EvidenceLockValidationState.Warning
                                                 ? EvidenceLockValidationState.Ok
                                                 : RetentionOptionValidationState;
            StartTimeValidationState = StartTimeValidationState == EvidenceLockValidationState.Warning
                                           ? EvidenceLockValidationState.Ok
                                           : StartTimeValidationState;
            EndTimeValidationState = EndTimeValidationState == EvidenceLockValidationState.Warning
                                         ? EvidenceLockValidationState.Ok
                                         : EndTimeValidationState;
        }

        /// <summary>
        /// Clears all warnings and errors first, so messages from earlier edits vanish, then
        /// re-checks cameras, retention, interval and headline; returns true when nothing is left
        /// in Error.
        /// </summary>
        private Boolean Validate()
        {
            ClearWarnings();
            ClearErrors();

            if (!_evidenceLockEntry.CameraCollection.Any())
            {
                CameraCollectionValidationMessage = Strings.EvidenceLockErrorValidationMissingDevicesMessage;
                CameraCollectionValidationState = EvidenceLockValidationState.Error;
            }

            // Fails when no retention option is chosen or the chosen expiry already lies before
            // the current time.
            if (_evidenceLockEntry.RetentionOption == null || _evidenceLockEntry.RetentionExpiry < _dateTime.UtcNow)
            {
                RetentionOptionValidationMessage = Strings.EvidenceLockNoRetentionOptionWarning;
                RetentionOptionValidationState = EvidenceLockValidationState.Error;
            }

            // Only an empty interval is flagged here; a begin later than the end is not checked by
            // this method.
            if (_evidenceLockEntry.BeginDate == _evidenceLockEntry.EndDate)
            {
                EndTimeValidationMessage = Strings.EvidenceLockEndTimeShouldBeDifferentFromBeginTime;
                EndTimeValidationState = EvidenceLockValidationState.Error;
            }

            if (string.IsNullOrEmpty(_evidenceLockEntry.Headline))
            {
                HeadlineValidationState = EvidenceLockValidationState.Error;
            }

            return !HasErrors();
        }

        /// <summary>
        /// Returns false when validation fails or any confirmation is declined; otherwise hands the
        /// entry to ProcessUpdate or ProcessCreate and returns true.
        /// </summary>
        public Boolean AttemptSubmit()
        {
            if (Validate() == false)
                return false;

            // Intervals longer than one day need confirmation, e.g. 00:00 to 01:00 the next day is
            // 25 hours; Cancel is the default and aborts.
            if (_evidenceLockEntry.EndDate - _evidenceLockEntry.BeginDate > TimeSpan.FromDays(1.0))
            {
                var result = VideoOSMessageBox.Show(Window,
                                                    Strings.EvidenceLockWarningTitle,
                                                    Strings.EvidenceLockWarningTitle,
                                                    Strings.EvidenceLockIntervalWarningText,
                                                    VideoOSMessageBox.Buttons.OKCancel,
                                                    VideoOSMessageBox.ResultButtons.Cancel);

                if (result.Button != VideoOSMessageBox.ResultButtons.OK)
                    return false;
            }

            if (IsInEditMode)
            {
                // Confirmation is needed only when the update weakens protection: earlier expiry,
                // later begin, earlier end, or a different camera set regardless of order; pure
                // extensions pass without a prompt.
                var updateWarningLevel = 
                    _evidenceLockEntry.RetentionExpiry < _originalEvidenceLockEntry.RetentionExpiry ||
                    _evidenceLockEntry.BeginDate > _originalEvidenceLockEntry.BeginDate ||
                    _evidenceLockEntry.EndDate < _originalEvidenceLockEntry.EndDate ||
                    !_originalEvidenceLockEntry.CameraCollection.SequenceEqualIgnoreOrder(_evidenceLockEntry.CameraCollection);

                if (updateWarningLevel)
                {
                    var result = VideoOSMessageBox.Show(Window,
                                                        Strings.EvidenceLockWarningTitle,
                                                        Strings.EvidenceLockWarningTitle,
                                                        Strings.EvidenceLockConfirmUpdateMessage,
                                                        VideoOSMessageBox.Buttons.YesNo,
                                                        VideoOSMessageBox.ResultButtons.Yes,
                                                        options: new VideoOSMessageBox.Options
                                                        {
                                                            YesButtonText = Strings.EvidenceLockConfirmUpdateYesButtonText,
                                                            NoButtonText = Strings.EvidenceLockConfirmUpdateNoButtonText
                                                        });

                    if (result.Button != VideoOSMessageBox.ResultButtons.Yes)
                        return false;
                }

                _evidenceLockEntry.ProcessUpdate(Window, _evidenceLockManager, false);
            }
            else
            {
                // Take(2) stops after a second distinct server is found, which is all the check
                // needs to know whether cameras span more than one server.
                var distinctServerCount = _evidenceLockEntry.CameraCollection.Select(c => c.ServerId).Distinct().Take(2).Count();
                if (distinctServerCount > 1)
                {
                    // The multi-server warning text depends on whether a media restriction will
                    // also be created.
                    var warningMessage = CreateMediaRestriction
                        ? Strings.EvidenceLockWithMediaRestrictionMfaWarning
                        : Strings.EvidenceLockMfaWarning;
                    
                    var result = VideoOSMessageBox.Show(Window,
                        Strings.EvidenceLockWarningTitle,
                        Strings.EvidenceLockWarningTitle,
                        warningMessage,
                        VideoOSMessageBox.Buttons.YesNo,
                        VideoOSMessageBox.ResultButtons.Yes);

                    if (result.Button != VideoOSMessageBox.ResultButtons.Yes)
                        return false;
                }
                
                // Callback given to ProcessCreate; it does nothing unless the user asked for a
                // media restriction, otherwise it builds the restriction from the entry's
                // headline, description, interval and devices.
                Action<Window> createCallback = evidenceLockProcessWindow =>
                {
                    if (!CreateMediaRestriction)
                        return;

                    var restrictedDevices = new List<Item>();
                    foreach (var camera in _evidenceLockEntry.CameraCollection)
                    {
                        // Each camera is looked up in the configuration by DeviceId, and its
                        // related items are restricted together with it.
                        var cameraItem = Configuration.Instance.GetItem(camera.DeviceId, Kind.Camera);
                        restrictedDevices.Add(cameraItem);
                        foreach (var relatedItem in cameraItem.GetRelated())
                            restrictedDevices.Add(relatedItem);
                    }

                    var data = new RestrictedMediaCreateRestrictionCommandData
                    {
                        ParentWindow = evidenceLockProcessWindow,
                        Header = _evidenceLockEntry.Headline,
                        Description = _evidenceLockEntry.Description,
                        BeginTime = _evidenceLockEntry.BeginDate,
                        EndTime = _evidenceLockEntry.EndDate,
                        Devices = restrictedDevices
                    };

                    // The command is queued on the dialog window's dispatcher with BeginInvoke
                    // instead of being sent inline from the callback.
                    Window.Dispatcher.BeginInvoke(new Action(() =>
                        EnvironmentManager.Instance.SendMessage(new Message("SmartClient.RestrictedMediaCreateRestrictionCommand", data))));
                };
                _evidenceLockEntry.ProcessCreate(Window, _evidenceLockManager, false, createCallback);
            }

            return true;
        }

        /// <summary>
        /// Clearing raises a Reset validation, which is cancelled with a warning if any camera may
        /// not be removed; otherwise everything goes.
        /// </summary>
        private void RemoveAll()
        {
            _evidenceLockEntry.DeviceCollection.Clear();
        }

        /// <summary>
        /// Runs before each collection change; setting e.Cancel rejects the change and a Warning
        /// with a message tells the user why.
        /// </summary>
        private void DeviceCollection_ValidationRequested(object sender, ValidateCollectionChangedEventArgs<DeviceViewModel> e)
        {
            if (!_validationEnabled)
                return;

            switch (e.Action)
            {
                case ValidateCollectionChangedAction.Reset:
                    // Only cameras are checked, so related non-camera devices never block a full
                    // clear.
                    if (EvidenceLockEntry.DeviceCollection.OfType<CameraViewModel>().Any(c => !CanRemoveCamera(c)))
                    {
                        CameraCollectionValidationMessage = Strings.EvidenceLockRemoveUserRightWarning;
                        CameraCollectionValidationState = EvidenceLockValidationState.Warning;
                        e.Cancel = true;
                    }
                    break;

                case ValidateCollectionChangedAction.Replace:
                    // Replacing an item in place is always rejected.
                    e.Cancel = true;
                    break;

                case ValidateCollectionChangedAction.Add:
                    // Adding a device already in the collection is rejected silently, without a
                    // warning.
                    if (EvidenceLockEntry.DeviceCollection.Contains(e.NewItem))
                    {
                        e.Cancel = true;
                    }
                    else
                    {
                        var overrideUserRights = false;
                        // In edit mode a camera without create rights may be re-added only if the
                        // original lock contained it, and only within the original interval and
                        // expiry.
                        if (!e.NewItem.CreateRights && IsInEditMode && _originalEvidenceLockEntry != null &&
                            _originalEvidenceLockEntry.DeviceCollection.Contains(e.NewItem))
                        {
                            overrideUserRights = true;

                            // If the current values go beyond the original, the user must agree to
                            // pull them back; e.g. original 10:00 to 11:00, current 09:30 to
                            // 11:00: Yes resets begin to 10:00, No cancels the add.
                            if (_evidenceLockEntry.BeginDate < _originalEvidenceLockEntry.BeginDate ||
                                _evidenceLockEntry.EndDate > _originalEvidenceLockEntry.EndDate ||
                                _evidenceLockEntry.RetentionExpiry > _originalEvidenceLockEntry.RetentionExpiry)
                            {
                                var message = VideoOSMessageBox.Show(Window,
                                                                     Strings.EvidenceLockErrorValidationTitle,
                                                                     Strings.EvidenceLockErrorValidationTitle,
                                                                     Strings.EvidenceLockReAddWarning,
                                                                     VideoOSMessageBox.Buttons.YesNo);

                                if (message.Button == VideoOSMessageBox.ResultButtons.Yes)
                                {
                                    if (_evidenceLockEntry.BeginDate < _originalEvidenceLockEntry.BeginDate)
                                        _evidenceLockEntry.BeginDate = _originalEvidenceLockEntry.BeginDate;
                                    if (_evidenceLockEntry.EndDate > _originalEvidenceLockEntry.EndDate)
                                        _evidenceLockEntry.EndDate = _originalEvidenceLockEntry.EndDate;
                                    if (_evidenceLockEntry.RetentionExpiry > _originalEvidenceLockEntry.RetentionExpiry)
                                    {
                                        // Option and expiry are restored together so the selected
                                        // option matches the original expiry.
                                        _evidenceLockEntry.RetentionOption = _originalEvidenceLockEntry.RetentionOption;
                                        _evidenceLockEntry.RetentionExpiry = _originalEvidenceLockEntry.RetentionExpiry;
                                    }
                                }
                                else
                                {
                                    e.Cancel = true;
                                }
                            }
                        }

                        // Edge-storage cameras are always rejected, even when re-added; other
                        // devices are rejected when they lack create rights and were not allowed
                        // by the re-add rule above.
                        if ((e.NewItem as CameraViewModel)?.EdgeStorage == true || (!overrideUserRights && !e.NewItem.CreateRights))
                        {
                            CameraCollectionValidationMessage = Strings.EvidenceLockAddUserRightWarning;
                            CameraCollectionValidationState = EvidenceLockValidationState.Warning;
                            e.Cancel = true;
                        }
                    }
                    break;

                case ValidateCollectionChangedAction.Remove:
                    // Non-camera items and original cameras lacking update rights make
                    // CanRemoveCamera return false, so the removal is cancelled with a warning.
                    if (!CanRemoveCamera(e.OldItem))
                    {
                        CameraCollectionValidationMessage = Strings.EvidenceLockRemoveUserRightWarning;
                        CameraCollectionValidationState = EvidenceLockValidationState.Warning;
                        e.Cancel = true;
                    }
                    break;
            }
        }

        // Refreshes the state of "Submit Update" button.
        private void _evidenceLockEntry_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any change on the entry, including dates, retention and headline, re-evaluates the
            // submit button.
            RefreshSubmitButtonState();
        }

        private void RefreshSubmitButtonState()
        {
            // Only edit mode manages submit here; in create mode CanPressSubmit keeps its initial
            // true and Validate catches problems on submit.
            if (IsInEditMode)
            {
                if (!_evidenceLockEntry.CameraCollection.Any())
                {
                    // An error is set only from Ok, so an existing warning and its message are not
                    // overwritten.
                    if (CameraCollectionValidationState == EvidenceLockValidationState.Ok)
                    {
                        CameraCollectionValidationMessage = Strings.EvidenceLockErrorValidationMissingDevicesMessage;
                        CameraCollectionValidationState = EvidenceLockValidationState.Error;
                    }
                }
                else if (CameraCollectionValidationState == EvidenceLockValidationState.Error)
                {
                    CameraCollectionValidationState = EvidenceLockValidationState.Ok;
                }

                if (_evidenceLockEntry.RetentionOption == null)
                {
                    if (RetentionOptionValidationState == EvidenceLockValidationState.Ok)
                    {
                        RetentionOptionValidationMessage = Strings.EvidenceLockNoRetentionOptionWarning;
                        RetentionOptionValidationState = EvidenceLockValidationState.Error;
                    }
                }
                else if (RetentionOptionValidationState == EvidenceLockValidationState.Error)
                {
                    RetentionOptionValidationState = EvidenceLockValidationState.Ok;
                }

                // Submit is enabled when Compare reports the entries as not matching and no field
                // is in Error; otherwise it is disabled.
                if (_originalEvidenceLockEntry != null && !_originalEvidenceLockEntry.Compare(_evidenceLockEntry) && !HasErrors())
                    CanPressSubmit = true;
                else
                    CanPressSubmit = false;
            }

            // NoCamerasSelected is computed, so the view is told to re-read it after every
            // refresh.
            OnPropertyChanged(nameof(NoCamerasSelected));
        }

        // Re-evaluation of the available devices and retention options happens as a result of changes in the camera collection.
        //
        // The invalidation of related devices is kept in a flag which gets cleared the first time NotifyCamerasUpdated() is called.
        private void DeviceCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Skipped while Initialize runs or while NotifyCamerasUpdated edits the collection
            // itself.
            if (!_validationEnabled)
                return;

            // Capabilities are recomputed first so RemoveAll and the rights flags match the new
            // camera set.
            UpdateCapabilities();

            var invalidateRelatedDevices = false;
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // Only camera changes affect related devices, so adding or removing a related
                    // device does not trigger another sync; Reset always does.
                    if (e.NewItems.OfType<CameraViewModel>().Any()) invalidateRelatedDevices = true;
                    break;
                case NotifyCollectionChangedAction.Remove:
                    if (e.OldItems.OfType<CameraViewModel>().Any()) invalidateRelatedDevices = true;
                    break;
                case NotifyCollectionChangedAction.Replace:
                    if (e.OldItems.OfType<CameraViewModel>().Any()) invalidateRelatedDevices = true;
                    if (e.NewItems.OfType<CameraViewModel>().Any()) invalidateRelatedDevices = true;
                    break;
                case NotifyCollectionChangedAction.Reset:
                    invalidateRelatedDevices = true;
                    break;
            }

            if (invalidateRelatedDevices)
                InvalidateRelatedDevices();
            
            RefreshSubmitButtonState();
        }

        /// <summary>
        /// In edit mode every camera needs create rights to allow description edits and extending,
        /// and update rights to allow narrowing and RemoveAll; e.g. UpdateRights true and false
        /// gives CanNarrowRetentionTime false.
        /// </summary>
        private void UpdateCapabilities()
        {
            var hasCameras = _evidenceLockEntry.CameraCollection.Any();
            var updateRights = hasCameras;
            if (IsInEditMode)
            {
                // The Aggregate seed of true means an empty camera set counts as having all
                // rights.
                var createRights = _evidenceLockEntry.CameraCollection.Select(c => c.CreateRights).Aggregate(true, (cr1, cr2) => cr1 && cr2);
                updateRights = _evidenceLockEntry.CameraCollection.Select(c => c.UpdateRights).Aggregate(true, (ur1, ur2) => ur1 && ur2);
                CanEditDescription = createRights;
                CanExpandRetentionTime = createRights;
                CanNarrowRetentionTime = updateRights;
            }
            else
            {
                // In create mode everything is editable, and RemoveAll is enabled only when at
                // least one camera is present.
                updateRights = hasCameras;
                CanEditDescription = true;
                CanExpandRetentionTime = true;
                CanNarrowRetentionTime = true;
            }

            // In edit mode with no cameras, updateRights comes from the true seed, so RemoveAll
            // stays enabled.
            _removeAllCommand.Enabled = updateRights;
        }

        private void InvalidateRelatedDevices()
        {
            _cameraCollectionInvalidated = true;
            // NotifyCamerasUpdated is passed to RunOnCurrentSynchronizationContext instead of
            // being called inside the current handler; the flag lets only the first queued call do
            // work.
            Task.Factory.RunOnCurrentSynchronizationContext(NotifyCamerasUpdated);
        }

        /// <summary>
        /// Recomputes retention options, then makes the non-camera devices in the collection match
        /// the union of all cameras' related devices, adding missing ones that have create rights
        /// and removing ones no longer related.
        /// </summary>
        private void NotifyCamerasUpdated()
        {
            if (!_cameraCollectionInvalidated)
                return;
            _cameraCollectionInvalidated = false;

            UpdateAvailableRetentionOptions(false);

            // The seed is empty, so with no cameras the result is empty and every non-camera
            // device gets removed; Union uses DeviceViewModel equality.
            var relatedDevices = _evidenceLockEntry
                .CameraCollection
                .Select(c => c.RelatedDevices)
                .Aggregate(_emptyDeviceList, (rds1, rds2) => rds1.Union(rds2))
                .OrderBy(d => d.DeviceId)
                .ToArray();

            var includedDevices = _evidenceLockEntry
                .DeviceCollection
                .Where(d => !(d is CameraViewModel))
                .OrderBy(d => d.DeviceId)
                .ToArray();

            // Both arrays are sorted by DeviceId, so a positional compare finds any difference;
            // e.g. related A,B against included A,C mismatches at the second item.
            var collectionsAreTheSame = relatedDevices.Length == includedDevices.Length;
            if (collectionsAreTheSame)
            {
                for (var d = 0; d < relatedDevices.Length; d++)
                {
                    if (relatedDevices[d].DeviceId != includedDevices[d].DeviceId)
                    {
                        collectionsAreTheSame = false;
                        break;
                    }
                }
            }

            if (!collectionsAreTheSame)
            {
                // Except relies on DeviceViewModel equality, while the check above compares
                // DeviceId only.
                var devicesToBeAdded = relatedDevices.Except(includedDevices).Where(d => d.CreateRights).ToArray();
                var devicesToBeRemove = includedDevices.Except(relatedDevices).ToArray();
                var devicesWithoutRight = relatedDevices.Except(includedDevices).Where(d => !d.CreateRights).ToArray();
                // Each missing device without rights overwrites the message, so only the last
                // device's name stays visible.
                foreach (var deviceWithoutRight in devicesWithoutRight)
                {
                    CameraCollectionValidationMessage = String.Format(CultureInfo.CurrentCulture, Strings.EvidenceLockDeviceUserRightWarningFormat, deviceWithoutRight.DeviceName);
                    CameraCollectionValidationState = EvidenceLockValidationState.Warning;
                }

                // Validation is off so these internal adds and removes are neither vetted nor
                // re-trigger the sync; finally restores it even on exceptions and refreshes submit
                // because the skipped handler did not.
                _validationEnabled = false;
                try
                {
                    foreach (var itemToBeAdded in devicesToBeAdded) _evidenceLockEntry.DeviceCollection.Add(itemToBeAdded);
                    foreach (var itemToBeRemove in devicesToBeRemove) _evidenceLockEntry.DeviceCollection.Remove(itemToBeRemove);
                }
                finally
                {
                    _validationEnabled = true;
                    RefreshSubmitButtonState();
                }
            }
        }

        /// <summary>
        /// Offers only options every camera supports, sorted by type then units; e.g. camera
        /// options X,Y and Y,Z leave only Y. No cameras means no options.
        /// </summary>
        private void UpdateAvailableRetentionOptions(Boolean showWarning)
        {
            var allCameras = _evidenceLockEntry.CameraCollection.ToList();
            if (allCameras.Any())
            {
                AvailableRetentionOptions = allCameras
                    .Select(c => c.AvailableRetentionOptions)
                    .Aggregate((acc, cur) => acc.Intersect(cur))
                    .OrderBy(ro => ro.RetentionOptionType)
                    .ThenBy(ro => ro.RetentionUnits)
                    .ToArray();
            }
            else
            {
                AvailableRetentionOptions = Array.Empty<RetentionOptionViewModel>();
            }

            // A selected option no longer offered is cleared; the warning is shown only when the
            // caller asks for it.
            if (_evidenceLockEntry.RetentionOption != null && !_availableRetentionOptions.Contains(_evidenceLockEntry.RetentionOption))
            {
                if (showWarning)
                {
                    RetentionOptionValidationMessage = Strings.EvidenceLockOptionNotAvailableWarning;
                    RetentionOptionValidationState = EvidenceLockValidationState.Warning;
                }

                _evidenceLockEntry.RetentionOption = null;
            }
        }

        /// <summary>
        /// Each converted device is added one at a time, so each goes through the Add validation
        /// and may be rejected on its own.
        /// </summary>
        private void AddCameras(IEnumerable<Device> devices)
        {
            foreach (var c in DeviceEnumerable.ToViewModels(devices))
                EvidenceLockEntry.DeviceCollection.Add(c);
        }

        private void RemoveCamera(object item)
        {
            // Items that are not cameras are ignored.
            if (item is CameraViewModel cameraViewModel)
                EvidenceLockEntry.DeviceCollection.Remove(cameraViewModel);
        }

        /// <summary>
        /// Any non-camera item returns false, so removing a related device through the validation
        /// event is rejected.
        /// </summary>
        private bool CanRemoveCamera(object item)
        {
            // Transient cameras (ones that don't come from source evidence lock) can always be removed.
            // The other cameras can only be removed if their update rights are fulfilled.
            return item is CameraViewModel cameraViewModel
                   && (cameraViewModel.UpdateRights || _originalEvidenceLockEntry == null || !_originalEvidenceLockEntry.DeviceCollection.Contains(cameraViewModel));
        }

        /// <summary>
        /// The entry raises this before a property changes; setting EffectiveValue replaces the
        /// proposed value, for example with OriginalValue to reject the change.
        /// </summary>
        void _evidenceLockEntry_ValidationRequested(object sender, ValidationEventArgs e)
        {
            if (!_validationEnabled)
                return;

            switch (e.PropertyName)
            {
                case nameof(EvidenceLockEntry.RetentionExpiry):
                    {
                        var validationEventArgs = (ValidationEventArgs<DateTime>)e;

                        // The field's state is reset to Ok first, so an earlier warning disappears
                        // when an allowed value comes in.
                        RetentionOptionValidationState = EvidenceLockValidationState.Ok;

                        // In create mode both capability flags are true, so the original entry,
                        // which is null there, is never read.
                        if (CanExpandRetentionTime == false && _originalEvidenceLockEntry.RetentionExpiry < validationEventArgs.ProposedValue)
                        {
                            RetentionOptionValidationMessage = Strings.EvidenceLockExtendRetentionWarning;
                            RetentionOptionValidationState = EvidenceLockValidationState.Warning;

                            validationEventArgs.EffectiveValue = validationEventArgs.OriginalValue;
                        }

                        if (CanNarrowRetentionTime == false && _originalEvidenceLockEntry.RetentionExpiry > validationEventArgs.ProposedValue)
                        {
                            RetentionOptionValidationMessage = Strings.EvidenceLockNarrowRetentionWarning;
                            RetentionOptionValidationState = EvidenceLockValidationState.Warning;

                            validationEventArgs.EffectiveValue = validationEventArgs.OriginalValue;
                        }

                        // A value before MinimumDateTime keeps the previous value, even when the
                        // rights checks above passed.
                        if (validationEventArgs.ProposedValue < MinimumDateTime)
                            validationEventArgs.EffectiveValue = validationEventArgs.OriginalValue;
                    }
                    break;

                case nameof(EvidenceLockEntry.BeginDate):
                    {
                        var validationEventArgs = (ValidationEventArgs<DateTime>)e;

                        StartTimeValidationState = EvidenceLockValidationState.Ok;

                        // For the interval, moving begin earlier extends it and needs the expand
                        // right; moving it later narrows it and needs the narrow right.
                        if (CanExpandRetentionTime == false && _originalEvidenceLockEntry.BeginDate > validationEventArgs.ProposedValue)
                        {
                            StartTimeValidationMessage = Strings.EvidenceLockExtendIntervalWarning;
                            StartTimeValidationState = EvidenceLockValidationState.Warning;

                            validationEventArgs.EffectiveValue = validationEventArgs.OriginalValue;
                        }

                        if (CanNarrowRetentionTime == false && _originalEvidenceLockEntry.BeginDate < validationEventArgs.ProposedValue)
                        {
                            StartTimeValidationMessage = Strings.EvidenceLockNarrowIntervalWarning;
                            StartTimeValidationState = EvidenceLockValidationState.Warning;

                            validationEventArgs.EffectiveValue = validationEventArgs.OriginalValue;
                        }
                        
                        if (validationEventArgs.EffectiveValue < MinimumDateTime)
                            validationEventArgs.EffectiveValue = validationEventArgs.OriginalValue;

                        // Begin equal to the current end sets an end-time error; any other begin
                        // clears the end-time state, including an earlier future-time warning.
                        if (validationEventArgs.ProposedValue == _evidenceLockEntry.EndDate)
                        {
                            EndTimeValidationMessage = Strings.EvidenceLockEndTimeShouldBeDifferentFromBeginTime;
                            EndTimeValidationState = EvidenceLockValidationState.Error;
                        }
                        else
                        {
                            EndTimeValidationState = EvidenceLockValidationState.Ok;
                        }
                    }
                    break;

                case nameof(EvidenceLockEntry.EndDate):
                    {
                        var validationEventArgs = (ValidationEventArgs<DateTime>)e;

                        EndTimeValidationState = EvidenceLockValidationState.Ok;

                        // Moving end later extends the interval and needs the expand right; moving
                        // it earlier needs the narrow right.
                        if (CanExpandRetentionTime == false && _originalEvidenceLockEntry.EndDate < validationEventArgs.ProposedValue)
                        {
                            EndTimeValidationMessage = Strings.EvidenceLockExtendIntervalWarning;
                            EndTimeValidationState = EvidenceLockValidationState.Warning;

                            validationEventArgs.EffectiveValue = validationEventArgs.OriginalValue;
                        }

                        if (CanNarrowRetentionTime == false && _originalEvidenceLockEntry.EndDate > validationEventArgs.ProposedValue)
                        {
                            EndTimeValidationMessage = Strings.EvidenceLockNarrowIntervalWarning;
                            EndTimeValidationState = EvidenceLockValidationState.Warning;

                            validationEventArgs.EffectiveValue = validationEventArgs.OriginalValue;
                        }

                        // A future end is clamped to the current time with a warning; e.g.
                        // proposing an hour ahead stores now.
                        if (validationEventArgs.ProposedValue > _dateTime.UtcNow)
                        {
                            EndTimeValidationMessage = Strings.EvidenceLockFutureRetentionWarning;
                            EndTimeValidationState = EvidenceLockValidationState.Warning;

                            validationEventArgs.EffectiveValue = _dateTime.UtcNow;
                        }

                        if (validationEventArgs.ProposedValue < MinimumDateTime)
                            validationEventArgs.EffectiveValue = validationEventArgs.OriginalValue;

                        // The check uses the proposed value, so an end equal to begin is flagged
                        // as an error even if an earlier rule replaced it.
                        if (validationEventArgs.ProposedValue == _evidenceLockEntry.BeginDate)
                        {
                            EndTimeValidationMessage = Strings.EvidenceLockEndTimeShouldBeDifferentFromBeginTime;
                            EndTimeValidationState = EvidenceLockValidationState.Error;
                        }
                    }
                    break;

                case nameof(EvidenceLockEntry.Headline):
                    var stringValidationEventArgs = (ValidationEventArgs<string>)e;
                    // Null or empty headline is an error, any other text clears it.
                    HeadlineValidationState = string.IsNullOrEmpty(stringValidationEventArgs.ProposedValue)
                                                ? EvidenceLockValidationState.Error
                                                : EvidenceLockValidationState.Ok;
                    break;
            }
        }
    }
}
