/*
 * Drives a WPF dialog that creates or edits an evidence lock made of a headline, a set of cameras
 * with their related devices, a begin/end interval and a retention option. The constructors build
 * or receive an EvidenceLockViewModel; in edit mode they keep a clone of it as the baseline that
 * later changes are checked against. Each device addition or removal first raises
 * DeviceCollection's ValidationRequested, where rights and edge storage rules can cancel it. After
 * a change, CollectionChanged recomputes capabilities and queues a later pass that recomputes
 * retention options and syncs related devices. All validation stays off until OnActivated has
 * trimmed disallowed cameras and clamped a future end date, and OnOk saves the lock and raises
 * ClosingRequested.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Data;
using System.Windows.Input;
using VideoOS.RemoteClient.Application.Components.EvidenceLock.resources;
using VideoOS.Shared.ServerAPI;
using VideoOS.UI.Common.Controllers;
using VideoOS.UI.Common.Managers;
using VideoOS.UI.Common.Updates;
using VideoOS.UI.Common.WPF.Timeline.InterfaceData;
using VideoOS.UI.Common.WPF.Utils;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.UI.Common.WPF.Utils.Validation;

namespace VideoOS.RemoteClient.Application.Components.EvidenceLock
{
    public sealed class CreateEditDialogViewModel : ViewModelBase, IDialogViewModel
    {
        /// <summary>
        /// Lower bound applied in _evidenceLockEntry_ValidationRequested: any proposed begin, end
        /// or expiry earlier than this is raised to it.
        /// </summary>
        public static readonly DateTime MinimumDateTime = new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        /// <summary>
        /// Empty device sequence shared as the seed of the Union aggregate in NotifyCamerasUpdated
        /// and as the device list of a blank new lock.
        /// </summary>
        private static readonly IEnumerable<DeviceViewModel> _emptyDeviceList = Enumerable.Repeat<DeviceViewModel>(null, 0);

        /// <summary>
        /// Object produced by searchFactory, which is handed AddCameras as its callback; the view
        /// reaches it only through Search.
        /// </summary>
        private readonly object _search;
        private readonly IDialogController _dialogController;
        private readonly IEvidenceLockManager _evidenceLockManager;
        private readonly IHelpManager _helpManager;
        private readonly IDateTime _dateTime;
        private readonly DelegateCommand _okCommand;
        private readonly DelegateCommand _cancelCommand;
        private readonly DelegateCommand _removeCommand;
        private readonly DelegateCommand _removeAllCommand;
        private readonly DelegateCommand _helpCommand;
        private readonly bool _isInEditMode;
        private readonly EvidenceLockViewModel _evidenceLockEntry;
        /// <summary>
        /// Snapshot taken before any edit and used as the baseline for narrowing and widening
        /// checks; null in create mode, which CanRemoveCamera treats as "any camera may be
        /// removed".
        /// </summary>
        private readonly EvidenceLockViewModel _originalEvidenceLockEntry;
        /// <summary>
        /// Wraps DeviceCollection sorted by name and filtered to CameraViewModel, so non-camera
        /// items such as injected related devices stay out of the camera list.
        /// </summary>
        private readonly ListCollectionView _cameraCollectionView;
        /// <summary>
        /// Starts with an empty handler, so OnOk and OnCancel can invoke it without a null check
        /// even when nobody subscribed.
        /// </summary>
        private event ClosingDialogEventHandler ClosingDialogEventHandler = (param0, param1) => { };
        private IWindowContext _windowContext;
        private bool _isHeadlineFocused;
        private bool _isSearchFocused;
        /// <summary>
        /// False until OnActivated and briefly false while NotifyCamerasUpdated injects related
        /// devices; all three validation and change handlers return at once while it is false.
        /// </summary>
        private bool _validationEnabled;
        private IEnumerable<RetentionOptionViewModel> _availableRetentionOptions = Enumerable.Repeat<RetentionOptionViewModel>(null, 0);
        private bool _canExpandRetentionTime;
        private bool _canNarrowRetentionTime;
        private bool _canChangeRetentionTime;
        private bool _canEditDescription;
        /// <summary>
        /// Dirty flag for the deferred related-device pass: if InvalidateRelatedDevices runs twice
        /// before the queued work runs, the first NotifyCamerasUpdated call clears the flag and the
        /// second returns at once.
        /// </summary>
        private bool _cameraCollectionInvalidated;

        /// <summary>
        /// Main constructor used by the other three. The clone is taken before the handlers are
        /// attached, and UpdateCapabilities runs once at the end so the command states match the
        /// initial devices even though validation is still off.
        /// </summary>
        internal CreateEditDialogViewModel(
            IDialogController dialogController,
            IEvidenceLockManager evidenceLockManager,
            IDateTime dateTime,
            IHelpManager helpManager,
            EvidenceLockViewModel evidenceLock,
            Func<AddDevicesFunc, object> searchFactory,
            bool isInEditMode)
        {
            _dialogController = dialogController;
            _evidenceLockManager = evidenceLockManager;
            _helpManager = helpManager;
            _dateTime = dateTime;
            _isInEditMode = isInEditMode;
            // Devices chosen in the search come back through AddCameras, so they are added one at
            // a time and each one passes the device validation.
            _search = searchFactory(AddCameras);
            _originalEvidenceLockEntry = _isInEditMode ? evidenceLock.Clone() : null;
            _evidenceLockEntry = evidenceLock;
            _evidenceLockEntry.ValidationRequested += _evidenceLockEntry_ValidationRequested;
            _evidenceLockEntry.DeviceCollection.ValidationRequested += DeviceCollection_ValidationRequested;
            _evidenceLockEntry.DeviceCollection.CollectionChanged += DeviceCollection_CollectionChanged;
            _cameraCollectionView = new ListCollectionView(_evidenceLockEntry.DeviceCollection);
            // The sort property name is taken from the property expression rather than written as
            // a string literal.
            _cameraCollectionView.SortDescriptions.Add(new SortDescription(Reflection<DeviceViewModel>.GetPropertyInfo(d => d.DeviceName).Name, ListSortDirection.Ascending));
            _cameraCollectionView.Filter = device => device is CameraViewModel;
            _okCommand = new DelegateCommand(_ => OnOk());
            _cancelCommand = new DelegateCommand(_ => OnCancel());
            _removeCommand = new DelegateCommand(device => RemoveCamera(device));
            _removeAllCommand = new DelegateCommand(_ => RemoveAll());
            _helpCommand = new DelegateCommand(o => OnHelp(o));
            UpdateCapabilities();
        }

        /// <summary>
        /// Create mode with no devices: a new lock with two empty strings, the interval's begin and
        /// end, and the current UTC time.
        /// </summary>
        internal CreateEditDialogViewModel(
            IDialogController dialogController,
            IEvidenceLockManager evidenceLockManager,
            IDateTime dateTime,
            IHelpManager helpManager,
            TimeInterval timeInterval,
            Func<AddDevicesFunc, object> searchFactory)
            : this(dialogController, evidenceLockManager, dateTime, helpManager,
                  new EvidenceLockViewModel(string.Empty, string.Empty, _emptyDeviceList, timeInterval.BeginTime, timeInterval.EndTime, DateTime.UtcNow),
                  searchFactory,
                  false)
        {
        }

        /// <summary>
        /// Create mode seeded with the given cameras; OnActivated later drops those the user may
        /// not lock or that record to edge storage.
        /// </summary>
        internal CreateEditDialogViewModel(
            IDialogController dialogController,
            IEvidenceLockManager evidenceLockManager,
            IDateTime dateTime,
            IHelpManager helpManager,
            TimeInterval timeInterval,
            IEnumerable<CameraViewModel> devices,
            Func<AddDevicesFunc, object> searchFactory)
            : this(dialogController, evidenceLockManager, dateTime, helpManager,
                  new EvidenceLockViewModel(string.Empty, string.Empty, devices, timeInterval.BeginTime, timeInterval.EndTime, DateTime.UtcNow),
                  searchFactory,
                  false)
        {
        }

        /// <summary>
        /// Edit mode: the lock is rebuilt from the marked data, and passing true makes the main
        /// constructor keep the clone baseline.
        /// </summary>
        internal CreateEditDialogViewModel(
            IDialogController dialogController,
            IEvidenceLockManager evidenceLockManager,
            IServerConfiguration serverConfiguration,
            IDateTime dateTime,
            IHelpManager helpManager,
            MarkedData originalMarkedData,
            Func<AddDevicesFunc, object> searchFactory)
            : this(dialogController, evidenceLockManager, dateTime, helpManager,
                  new EvidenceLockViewModel(serverConfiguration, originalMarkedData),
                  searchFactory,
                  true)
        {
        }

        /// <summary>
        /// Forwards subscriptions to the private event, so handlers added here receive true from a
        /// successful OnOk and false from OnCancel.
        /// </summary>
        public event ClosingDialogEventHandler ClosingRequested
        {
            add { ClosingDialogEventHandler += value; }
            remove { ClosingDialogEventHandler -= value; }
        }

        public EvidenceLockViewModel EvidenceLockEntry
        {
            get { return _evidenceLockEntry; }
        }

        public ICommand OkCommand
        {
            get { return _okCommand; }
        }

        public ICommand CancelCommand
        {
            get { return _cancelCommand; }
        }

        public ICommand RemoveCommand
        {
            get { return _removeCommand; }
        }
        
        public ICommand RemoveAllCommand
        {
            get { return _removeAllCommand; }
        }

        public ICommand HelpCommand
        {
            get { return _helpCommand; }
        }

        public object Search
        {
            get { return _search; }
        }

        /// <summary>
        /// Holds only options that every selected camera offers; UpdateAvailableRetentionOptions
        /// replaces it after each camera change.
        /// </summary>
        public IEnumerable<RetentionOptionViewModel> AvailableRetentionOptions
        {
            get { return _availableRetentionOptions; }
            private set { SetProperty(ref _availableRetentionOptions, value); }
        }

        public ListCollectionView CameraCollectionView
        {
            get { return _cameraCollectionView; }
        }

        /// <summary>
        /// OnOk sets this to true when the headline is empty, to move focus to it.
        /// </summary>
        public bool IsHeadlineFocused
        {
            get { return _isHeadlineFocused; }
            set { SetProperty(ref _isHeadlineFocused, value); }
        }

        public bool IsSearchFocused
        {
            get { return _isSearchFocused; }
            set { SetProperty(ref _isSearchFocused, value); }
        }

        /// <summary>
        /// Changing either Expand or Narrow recomputes CanChangeRetentionTime as their OR. For
        /// example, with expand false and narrow true it becomes true; it becomes false only when
        /// both are false.
        /// </summary>
        public bool CanExpandRetentionTime
        {
            get { return _canExpandRetentionTime; }
            set
            {
                if (SetProperty(ref _canExpandRetentionTime, value))
                {
                    CanChangeRetentionTime = CanExpandRetentionTime || CanNarrowRetentionTime;
                }
            }
        }

        public bool CanNarrowRetentionTime
        {
            get { return _canNarrowRetentionTime; }
            set
            {
                if (SetProperty(ref _canNarrowRetentionTime, value))
                {
                    CanChangeRetentionTime = CanExpandRetentionTime || CanNarrowRetentionTime;
                }
            }
        }

        public bool CanChangeRetentionTime
        {
            get { return _canChangeRetentionTime; }
            set
            {
                SetProperty(ref _canChangeRetentionTime, value);
            }
        }

        public bool CanEditDescription
        {
            get { return _canEditDescription; }
            set { SetProperty(ref _canEditDescription, value); }
        }

        /// <summary>
        /// Called when the dialog becomes active. It stores the window context used by every
        /// message box, then prepares the lock before any validation applies, and turns validation
        /// on only at the end.
        /// </summary>
        public void OnActivated(IWindowContext windowContext)
        {
            _windowContext = windowContext;

            // Validation needs to run when becoming the active window.
            var showWarning = _isInEditMode && _evidenceLockEntry.CameraCollection.Any();
            // The "option no longer available" warning is only shown when editing a lock that has
            // cameras; in create mode a stale option is cleared silently.
            UpdateAvailableRetentionOptions(showWarning);

            if (!_isInEditMode)
            {
                // Cameras the user may not create locks for, or that record to edge storage, are
                // dropped from a new lock before validation is turned on. Validation being off
                // keeps these single removals free of removal checks.
                var camerasWithMissingUserRights = _evidenceLockEntry.CameraCollection.Where(c => !c.CreateRights || c.EdgeStorage).ToArray();
                if (camerasWithMissingUserRights.Any())
                {
                    _dialogController.ShowMessageAsWarning(Strings.EvidenceLockWarningTitle, Strings.EvidenceLockAddUserRightWarning, windowContext);
                    camerasWithMissingUserRights.ForEach(c => _evidenceLockEntry.DeviceCollection.Remove(c));
                }

                // Queues the related-device pass. In create mode, device changes made before
                // activation were ignored by the CollectionChanged handler, so related devices are
                // first injected here.
                InvalidateRelatedDevices();
            }

            // The end date is clamped to the present with a warning. Because validation is still
            // off, this assignment does not trigger the EndDate rule, which would otherwise warn a
            // second time.
            if (_evidenceLockEntry.EndDate > _dateTime.UtcNow)
            {
                _dialogController.ShowMessageAsWarning(Strings.EvidenceLockWarningTitle, Strings.EvidenceLockFutureProtectionCutWarning, windowContext);
                _evidenceLockEntry.EndDate = _dateTime.UtcNow;
            }

            // Enabled only after trimming and clamping, and then UpdateCapabilities recomputes the
            // flags from the trimmed camera set.
            _validationEnabled = true;
            UpdateCapabilities();
        }

        /// <summary>
        /// Never cancels the close and passes the dialog result through unchanged; it only drops
        /// the window context.
        /// </summary>
        public bool? OnClosing(bool? dialogResult, CancelEventArgs e)
        {
            // Set reference to WinowContext to null to make it possible for GarbageCollector to remove it from memory
            _windowContext = null;
            return dialogResult;
        }

        /// <summary>
        /// Validates the headline, the presence of cameras, the option and the expiry in that
        /// order, and reports only the first problem. It then asks for any needed confirmation,
        /// saves through ProcessUpdate or ProcessCreate, and closes only if every step returned
        /// true.
        /// </summary>
        private void OnOk()
        {
            var proceedWithClosing = true;
            if (string.IsNullOrEmpty(_evidenceLockEntry.Headline))
            {
                _dialogController.ShowMessageAsError(Strings.EvidenceLockErrorValidationTitle, Strings.EvidenceLockErrorValidationMissingHeadlineMessage, _windowContext);
                IsHeadlineFocused = true;
                proceedWithClosing = false;
            }
            else if (!_evidenceLockEntry.CameraCollection.Any())
            {
                _dialogController.ShowMessageAsError(Strings.EvidenceLockErrorValidationTitle, Strings.EvidenceLockErrorValidationMissingDevicesMessage, _windowContext);
                proceedWithClosing = false;
            }
            else if (_evidenceLockEntry.RetentionOption == null)
            {
                _dialogController.ShowMessageAsError(Strings.EvidenceLockErrorValidationTitle, Strings.EvidenceLockNoRetentionOptionWarning, _windowContext);
                proceedWithClosing = false;
            }
            else if (_evidenceLockEntry.RetentionExpiry < _dateTime.UtcNow)
            {
                _dialogController.ShowMessageAsError(Strings.EvidenceLockErrorValidationTitle, Strings.EvidenceLockNoRetentionOptionWarning, _windowContext);
                proceedWithClosing = false;
            }

            if (proceedWithClosing && _isInEditMode)
            {
                // Asks for confirmation when the edit narrows the original lock: an earlier
                // expiry, a later begin, an earlier end, or a removed original camera. For
                // example, moving the begin from 10:00 to 10:30 triggers the question.
                if (_evidenceLockEntry.RetentionExpiry < _originalEvidenceLockEntry.RetentionExpiry
                    || _evidenceLockEntry.BeginDate > _originalEvidenceLockEntry.BeginDate
                    || _evidenceLockEntry.EndDate < _originalEvidenceLockEntry.EndDate
                    || _originalEvidenceLockEntry.CameraCollection.Any(d => !_evidenceLockEntry.CameraCollection.Contains(d)))
                {
                    proceedWithClosing = _dialogController.ShowMessageAsYesNoQuestion(Strings.EvidenceLockWarningTitle, Strings.EvidenceLockConfirmUpdateMessage, _windowContext) == true;
                }
            }

            // Check for a single server. If the cameras belong to more
            // than one, ask the user to confirm before proceeding.
            if (proceedWithClosing && !_isInEditMode)
            {
                // Take(2) stops after a second distinct server id, so the count is 0, 1 or 2, and
                // only 2 triggers the warning.
                var managementClientCount = _evidenceLockEntry.CameraCollection.Select(c => c.ServerId).Distinct().Take(2).Count();
                if (managementClientCount > 1)
                {
                    proceedWithClosing = _dialogController.ShowMessageAsOkCancel(Strings.EvidenceLockWarningTitle, Strings.EvidenceLockMfaWarning, _windowContext) == true;
                }
            }

            if (proceedWithClosing)
            {
                // A false result from the save leaves the dialog open so the user can correct the
                // entry.
                if (_isInEditMode)
                {
                    proceedWithClosing = _evidenceLockEntry.ProcessUpdate(_evidenceLockManager, _windowContext, false);
                }
                else
                {
                    proceedWithClosing = _evidenceLockEntry.ProcessCreate(_evidenceLockManager, _windowContext, false);
                }
            }

            if (proceedWithClosing)
            {
                ClosingDialogEventHandler(this, new ClosingDialogEventArgs(true));
            }
        }

        private void OnCancel()
        {
            ClosingDialogEventHandler(this, new ClosingDialogEventArgs(false));
        }

        private void RemoveAll()
        {
            // Clear raises a Clear validation request, which refuses the whole clear if any camera
            // may not be removed.
            _evidenceLockEntry.DeviceCollection.Clear();
        }

        /// <summary>
        /// The command parameter is parsed as a help page id, and anything that is not an integer
        /// falls back to a fixed default page.
        /// </summary>
        private void OnHelp(object parameter)
        {
            int helpPageId;
            if (!Int32.TryParse(parameter.ToString(), out helpPageId))
            {
                helpPageId = 10506;
            }
            _helpManager.ShowHelp(helpPageId);
        }

        /// <summary>
        /// Applies various validations to addition and removal of devices.
        /// Additions:
        /// (1) Device already added are discarded silently.
        /// (2) Devices recorded in edge storage are blocked with warning.
        /// (3) Re-addition of devices are allowed if the current user during editing has no create user right.
        /// (4) Add of devices without create user right are blocked with warning.
        /// 
        /// Removal:
        /// (1) Removal of single devices the user is not allowed to remove is blocked with warning.
        /// (2) Clearing or replacing devices the user is not allowed to remove is blocked with warning.
        /// </summary>
        private void DeviceCollection_ValidationRequested(object sender, ValidateCollectionChangedEventArgs<DeviceViewModel> e)
        {
            // Off before activation and during related-device injection, so those changes bypass
            // every rule below.
            if (!_validationEnabled)
            {
                return;
            }

            switch (e.Action)
            {
                case ValidateCollectionChangedAction.Clear:
                    // Only cameras are checked; a clear is all or nothing, so one protected camera
                    // blocks the removal of all of them.
                    if (EvidenceLockEntry.DeviceCollection.OfType<CameraViewModel>().Any(c => !CanRemoveCamera(c)))
                    {
                        _dialogController.ShowMessageAsWarning(Strings.EvidenceLockWarningTitle, Strings.EvidenceLockRemoveUserRightWarning, _windowContext);
                        e.Cancel = true;
                        return;
                    }
                    break;
                case ValidateCollectionChangedAction.Add:
                    // Duplicates are cancelled without a message.
                    if (_evidenceLockEntry.DeviceCollection.Contains(e.NewItem))
                    {
                        e.Cancel = true;
                        return;
                    }

                    var previousUserRightScenario = false;
                    // Re-add case: in edit mode, a user without create rights may put back a
                    // camera that was in the original lock, but only within the original's
                    // interval and expiry. For example, if the begin was moved earlier and the
                    // user answers yes, the begin snaps back to the original; if the user answers
                    // no, the add is cancelled.
                    if (!e.NewItem.CreateRights && _isInEditMode && _originalEvidenceLockEntry != null && _originalEvidenceLockEntry.DeviceCollection.Contains(e.NewItem))
                    {
                        previousUserRightScenario = true;

                        if (_evidenceLockEntry.BeginDate < _originalEvidenceLockEntry.BeginDate ||
                            _evidenceLockEntry.EndDate > _originalEvidenceLockEntry.EndDate ||
                            _evidenceLockEntry.RetentionExpiry > _originalEvidenceLockEntry.RetentionExpiry)
                        {
                            var showReAddWarning = _dialogController.ShowMessageAsYesNoQuestion(Strings.EvidenceLockErrorValidationTitle, Strings.EvidenceLockReAddWarning, _windowContext) == true;
                            if (showReAddWarning == true)
                            {
                                if (_evidenceLockEntry.BeginDate < _originalEvidenceLockEntry.BeginDate)
                                {
                                    _evidenceLockEntry.BeginDate = _originalEvidenceLockEntry.BeginDate;
                                }
                                if (_evidenceLockEntry.EndDate > _originalEvidenceLockEntry.EndDate)
                                {
                                    _evidenceLockEntry.EndDate = _originalEvidenceLockEntry.EndDate;
                                }
                                if (_evidenceLockEntry.RetentionExpiry > _originalEvidenceLockEntry.RetentionExpiry)
                                {
                                    // The option and the expiry are restored together so that the
                                    // selected option matches the restored expiry.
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

                    var cameraViewModel = e.NewItem as CameraViewModel;
                    // Edge storage cameras are always refused; a lack of create rights is refused
                    // unless this is the re-add case above.
                    if ((cameraViewModel != null && cameraViewModel.EdgeStorage) || (!previousUserRightScenario && !e.NewItem.CreateRights))
                    {
                        _dialogController.ShowMessageAsWarning(Strings.EvidenceLockWarningTitle, Strings.EvidenceLockAddUserRightWarning, _windowContext);
                        e.Cancel = true;
                        return;
                    }
                    break;
                case ValidateCollectionChangedAction.Remove:
                case ValidateCollectionChangedAction.Replace:
                    // CanRemoveCamera returns false for anything that is not a camera, so with
                    // validation on, related-device items cannot be removed through this path;
                    // NotifyCamerasUpdated turns validation off for that reason.
                    if (!CanRemoveCamera(e.OldItem))
                    {
                        _dialogController.ShowMessageAsWarning(Strings.EvidenceLockWarningTitle, Strings.EvidenceLockRemoveUserRightWarning, _windowContext);
                        e.Cancel = true;
                    }
                    break;
            }
        }

        /// <summary>
        /// Runs after a change has been accepted. It refreshes the capability flags, then queues a
        /// related-device pass only when a camera entered or left.
        /// </summary>
        private void DeviceCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (!_validationEnabled)
            {
                return;
            }

            UpdateCapabilities();

            var cameraCollectionChanged = false;
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    if (e.NewItems.OfType<CameraViewModel>().Any())
                    {
                        cameraCollectionChanged = true;
                    }
                    break;

                case NotifyCollectionChangedAction.Remove:
                    if (e.OldItems.OfType<CameraViewModel>().Any())
                    {
                        cameraCollectionChanged = true;
                    }
                    break;

                case NotifyCollectionChangedAction.Replace:
                    if (e.OldItems.OfType<CameraViewModel>().Any())
                    {
                        cameraCollectionChanged = true;
                    }
                    if (e.NewItems.OfType<CameraViewModel>().Any())
                    {
                        cameraCollectionChanged = true;
                    }
                    break;

                // Reset carries no item lists, so it is always treated as a camera change.
                case NotifyCollectionChangedAction.Reset:
                    cameraCollectionChanged = true;
                    break;
            }

            if (cameraCollectionChanged)
            {
                // Injected related devices are not cameras, so their own add and remove events do
                // not queue another pass.
                InvalidateRelatedDevices();
            }
        }

        /// <summary>
        /// In edit mode, create rights on every camera allow editing the description and widening
        /// retention, and update rights on every camera allow narrowing and enable RemoveAll. The
        /// Aggregate seed is true, so an empty set grants all three. In create mode everything is
        /// allowed, and OK needs at least one camera.
        /// </summary>
        private void UpdateCapabilities()
        {
            var hasCameras = _evidenceLockEntry.CameraCollection.Any();
            var canSave = hasCameras;
            if (_isInEditMode)
            {
                var cameraCreateRights = _evidenceLockEntry.CameraCollection
                    .Select(c => c.CreateRights)
                    .Aggregate(true, (cr1, cr2) => cr1 && cr2);

                var cameraUpdateRights = _evidenceLockEntry.CameraCollection
                    .Select(c => c.UpdateRights)
                    .Aggregate(true, (ur1, ur2) => ur1 && ur2);

                CanEditDescription = cameraCreateRights;
                CanExpandRetentionTime = cameraCreateRights;
                // For example, with two cameras where one lacks update rights, narrowing is off
                // and RemoveAll is disabled while widening may still be on.
                CanNarrowRetentionTime = cameraUpdateRights;

                canSave = cameraUpdateRights;
            }
            else
            {
                CanEditDescription = true;
                CanExpandRetentionTime = true;
                CanNarrowRetentionTime = true;
            }

            _removeAllCommand.Enabled = canSave;
            _okCommand.Enabled = hasCameras;
        }

        /// <summary>
        /// Marks related devices as stale and runs NotifyCamerasUpdated through the current
        /// synchronization context, after the change that triggered it has been handled.
        /// </summary>
        private void InvalidateRelatedDevices()
        {
            _cameraCollectionInvalidated = true;
            Task.Factory.RunOnCurrentSynchronizationContext(NotifyCamerasUpdated);
        }

        private void NotifyCamerasUpdated()
        {
            if (!_cameraCollectionInvalidated)
            {
                return;
            }

            _cameraCollectionInvalidated = false;

            // Update the list of allowed retention options.
            UpdateAvailableRetentionOptions(false);

            // Related cameras may have changed. Need to un-inject/re-inject -removing/adding what's needed.
            // An easy way is to see if a difference exists before injecting/re-injecting.
            DeviceViewModel[] relatedCameras = _evidenceLockEntry.CameraCollection
                .Select(c => c.RelatedDevices)
                .Aggregate(_emptyDeviceList, (rds1, rds2) => rds1.Union(rds2))
                .OrderBy(d => d.DeviceId)
                .ToArray();

            DeviceViewModel[] devicesMinusCameras = _evidenceLockEntry.DeviceCollection
                .Where(d => !(d is CameraViewModel))
                .OrderBy(d => d.DeviceId)
                .ToArray();

            // A length mismatch alone forces an update; otherwise the first differing id at any
            // position does.
            var requireUpdate = relatedCameras.Length != devicesMinusCameras.Length;
            if (!requireUpdate)
            {
                for (var i = 0; i < relatedCameras.Length; i++)
                {
                    if (relatedCameras[i].DeviceId != devicesMinusCameras[i].DeviceId)
                    {
                        requireUpdate = true;
                        break;
                    }
                }
            }

            if (requireUpdate)
            {
                // Only newly related devices the user has create rights for are added; the rest
                // get one warning each below. Devices no longer related to any camera are removed.
                var relatedCamerasToAdd = relatedCameras.Except(devicesMinusCameras).Where(d => d.CreateRights).ToArray();
                var relatedCamerasToRemove = devicesMinusCameras.Except(relatedCameras).ToArray();

                // Cannot include device if user has no create right and evidence lock is created
                var relatedCamerasWithoutCreateRight = relatedCameras.Except(devicesMinusCameras).Where(d => !d.CreateRights).ToArray();
                foreach (var camera in relatedCamerasWithoutCreateRight)
                {
                    _dialogController.ShowMessageAsWarning(Strings.EvidenceLockWarningTitle, string.Format(CultureInfo.CurrentUICulture, Strings.EvidenceLockDeviceUserRightWarningFormat, camera.DeviceName),
                        _windowContext);
                }

                // Validation is switched off while related devices are injected or removed, so the
                // rules for user-added cameras (removal rights, create rights, duplicates) do
                // not block these automatic changes, and so the CollectionChanged handler does not
                // schedule another pass. The finally block turns validation back on even if a
                // change throws.
                _validationEnabled = false;
                try
                {
                    foreach (var camera in relatedCamerasToAdd)
                    {
                        _evidenceLockEntry.DeviceCollection.Add(camera);
                    }

                    foreach (var camera in relatedCamerasToRemove)
                    {
                        _evidenceLockEntry.DeviceCollection.Remove(camera);
                    }
                }
                finally
                {
                    _validationEnabled = true;
                }
            }
        }

        /// <summary>
        /// Intersects each camera's retention options, using the default equality of the option
        /// type, and sorts them by type and then by units. For example, {1 day, 7 days} and {7
        /// days, 30 days} give {7 days}. Aggregate has no seed, which is why the empty case is
        /// handled separately.
        /// </summary>
        private void UpdateAvailableRetentionOptions(bool showWarning)
        {
            // Update the list of available retention options.
            var cameraCollection = _evidenceLockEntry.CameraCollection;
            if (cameraCollection.Any())
            {
                AvailableRetentionOptions = cameraCollection
                    .Select(c => c.AvailableRetentionOptions)
                    .Aggregate((acc, cur) => acc.Intersect(cur))
                    .OrderBy(ro => ro.RetentionOptionType)
                    .ThenBy(ro => ro.RetentionUnits)
                    .ToArray();
            }
            else
            {
                AvailableRetentionOptions = new RetentionOptionViewModel[0];
            }

            // If selected retention option is no longer available, optionally let
            // the user know, and clear the selected retention option.
            if (_evidenceLockEntry.RetentionOption != null && !_availableRetentionOptions.Contains(_evidenceLockEntry.RetentionOption))
            {
                if (showWarning)
                {
                    _dialogController.ShowMessageAsWarning(Strings.EvidenceLockWarningTitle, Strings.EvidenceLockOptionNotAvailableWarning, _windowContext);
                }

                // Clearing the option makes OnOk refuse to save until the user picks one from the
                // new list.
                _evidenceLockEntry.RetentionOption = null;
            }
        }

        /// <summary>
        /// Callback for the search: each converted device is added separately, so some may be
        /// refused while the others are kept.
        /// </summary>
        private void AddCameras(IEnumerable<Device> devices)
        {
            foreach (var c in DeviceEnumerable.ToViewModels(devices))
            {
                EvidenceLockEntry.DeviceCollection.Add(c);
            }
        }

        /// <summary>
        /// Bound to the remove command; a parameter that is not a camera is ignored.
        /// </summary>
        private void RemoveCamera(object item)
        {
            var cameraViewModel = item as CameraViewModel;
            if (cameraViewModel != null)
            {
                EvidenceLockEntry.DeviceCollection.Remove(cameraViewModel);
            }
        }

        /// <summary>
        /// A camera may be removed if the user has update rights, if this is create mode, or if it
        /// was not in the original lock (added during this edit). Anything that is not a camera is
        /// never removable here.
        /// </summary>
        private bool CanRemoveCamera(object item)
        {
            var cameraViewModel = item as CameraViewModel;
            return cameraViewModel != null && (cameraViewModel.UpdateRights || _originalEvidenceLockEntry == null || !_originalEvidenceLockEntry.DeviceCollection.Contains(cameraViewModel));
        }

        /// <summary>
        /// Rewrites proposed begin, end and expiry values rather than rejecting them. Without widen
        /// rights a value may not go beyond the original, and without narrow rights it may not fall
        /// inside it; either case snaps back to the original with a warning. In create mode both
        /// flags are true, so the original is never read.
        /// </summary>
        private void _evidenceLockEntry_ValidationRequested(object sender, ValidationEventArgs e)
        {
            if (!_validationEnabled)
            {
                return;
            }

            if (e.PropertyName == EvidenceLockViewModel.RetentionExpiryPropertyName)
            {
                var expiryParams = (ValidationEventArgs<DateTime>)e;
                // For example, with original expiry on the 10th and no create rights, a proposed
                // 12th is reset to the 10th.
                if (!CanExpandRetentionTime && _originalEvidenceLockEntry.RetentionExpiry < expiryParams.EffectiveValue)
                {
                    _dialogController.ShowMessageAsWarning(Strings.EvidenceLockWarningTitle, Strings.EvidenceLockExtendRetentionWarning, _windowContext);
                    expiryParams.EffectiveValue = _originalEvidenceLockEntry.RetentionExpiry;
                }
                if (!CanNarrowRetentionTime && _originalEvidenceLockEntry.RetentionExpiry > expiryParams.EffectiveValue)
                {
                    _dialogController.ShowMessageAsWarning(Strings.EvidenceLockWarningTitle, Strings.EvidenceLockNarrowRetentionWarning, _windowContext);
                    expiryParams.EffectiveValue = _originalEvidenceLockEntry.RetentionExpiry;
                }
                // The clamp runs last, so it also applies to a value that was just reset to the
                // original.
                if (expiryParams.EffectiveValue < MinimumDateTime)
                {
                    expiryParams.EffectiveValue = MinimumDateTime;
                }
            }
            else if (e.PropertyName == EvidenceLockViewModel.BeginDatePropertyName)
            {
                var beginDateParams = (ValidationEventArgs<DateTime>)e;
                if (!CanExpandRetentionTime && _originalEvidenceLockEntry.BeginDate > beginDateParams.EffectiveValue)
                {
                    _dialogController.ShowMessageAsWarning(Strings.EvidenceLockWarningTitle, Strings.EvidenceLockExtendIntervalWarning, _windowContext);
                    beginDateParams.EffectiveValue = _originalEvidenceLockEntry.BeginDate;
                }
                if (!CanNarrowRetentionTime && _originalEvidenceLockEntry.BeginDate < beginDateParams.EffectiveValue)
                {
                    _dialogController.ShowMessageAsWarning(Strings.EvidenceLockWarningTitle, Strings.EvidenceLockNarrowIntervalWarning, _windowContext);
                    beginDateParams.EffectiveValue = _originalEvidenceLockEntry.BeginDate;
                }
                if (beginDateParams.EffectiveValue < MinimumDateTime)
                {
                    beginDateParams.EffectiveValue = MinimumDateTime;
                }
            }
            else if (e.PropertyName == EvidenceLockViewModel.EndDatePropertyName)
            {
                var endDateParams = (ValidationEventArgs<DateTime>)e;
                if (!CanExpandRetentionTime && _originalEvidenceLockEntry.EndDate < endDateParams.EffectiveValue)
                {
                    _dialogController.ShowMessageAsWarning(Strings.EvidenceLockWarningTitle, Strings.EvidenceLockExtendIntervalWarning, _windowContext);
                    endDateParams.EffectiveValue = _originalEvidenceLockEntry.EndDate;
                }
                if (!CanNarrowRetentionTime && _originalEvidenceLockEntry.EndDate > endDateParams.EffectiveValue)
                {
                    _dialogController.ShowMessageAsWarning(Strings.EvidenceLockWarningTitle, Strings.EvidenceLockNarrowIntervalWarning, _windowContext);
                    endDateParams.EffectiveValue = _originalEvidenceLockEntry.EndDate;
                }
                // The end date may never lie in the future, even in create mode; this matches the
                // clamp done in OnActivated.
                if (endDateParams.EffectiveValue > _dateTime.UtcNow)
                {
                    _dialogController.ShowMessageAsWarning(Strings.EvidenceLockWarningTitle, Strings.EvidenceLockFutureRetentionWarning, _windowContext);
                    endDateParams.EffectiveValue = _dateTime.UtcNow;
                }
                if (endDateParams.EffectiveValue < MinimumDateTime)
                {
                    endDateParams.EffectiveValue = MinimumDateTime;
                }
            }
        }
    }
}
