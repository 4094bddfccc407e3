/*
 * Manages the editable list of patrolling profiles for one device, along with the device's presets
 * that profile steps choose from. The constructor loads presets and profiles from the repository
 * and hooks change handlers. Adding and deleting edit the in-memory list, and deletions of stored
 * profiles wait in DeletedProfiles. A profile turning dirty marks the whole list dirty; Save then
 * writes dirty profiles first and issues the queued deletions afterwards, turning the first
 * failure into a localized message. A second preset collection mirrors the first behind an extra
 * leading "no end position" entry and is kept in step by a collection-changed handler.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using VideoOS.Common.CommandApi;
using VideoOS.RemoteClient.Application.UI.PtzPresets.PatrollingModel;
using VideoOS.RemoteClient.Application.UI.PtzPresets.resources;
using VideoOS.RemoteClient.Data.PTZ;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Application.UI.PtzPresets.PatrollingViewModel
{
    public class PatrollingProfileListViewModel : ViewModelBase, IPatrollingProfileListViewModel, IDisposable
    {
        private readonly IPatrollingProfileRepository _patrollingProfileRepository;
        private readonly Guid _deviceId;
        /// <summary>
        /// Set to null by Dispose, so the property returns null after disposal.
        /// </summary>
        private ObservableCollection<PatrollingProfileViewModel> _patrollingProfileViewModels;
        private PatrollingProfileViewModel _selectedPatrollingProfileViewModel;
        private ICommand _addProfileCommand;
        private ICommand _deleteProfileCommand;
        /// <summary>
        /// The working preset list; every add or remove here is mirrored into the collection below.
        /// </summary>
        private ObservableCollection<PatrollingPresetViewModel> _patrollingPresetViewModels;
        /// <summary>
        /// Same presets as above, plus one placeholder held at index 0.
        /// </summary>
        private ObservableCollection<PatrollingPresetViewModel> _patrollingPresetViewModelsWithNoPosition;
        /// <summary>
        /// Aggregate flag for the whole list; only a fully successful Save clears it.
        /// </summary>
        private bool _isDirty = false;
        private bool _disposed = false;
        /// <summary>
        /// Serializes the add and delete commands so that list edits and selection changes do not
        /// interleave.
        /// </summary>
        private readonly object profileCommandLocker = new object();

        public PatrollingProfileListViewModel(IPatrollingProfileRepository patrollingProfileRepository, Guid deviceId)
        {
            DeletedProfiles = new List<PatrollingProfileViewModel>();

            if (patrollingProfileRepository == null)
            {
                throw new ArgumentNullException("patrollingProfileRepository");
            }

            _patrollingProfileRepository = patrollingProfileRepository;

            // Uses the deviceId argument, since _deviceId is assigned further down.
            var presets = _patrollingProfileRepository.GetPresets(deviceId);
            var tempPatrollingPreset = new List<PatrollingPresetViewModel>();
            foreach (var patrollingPreset in presets)
            {
                tempPatrollingPreset.Add(new PatrollingPresetViewModel(patrollingPreset));
            }

            // Both collections are filled from the same list, so they share the same preset view
            // model instances and a rename made through ResolvePresetName shows in both.
            _patrollingPresetViewModels = new ObservableCollection<PatrollingPresetViewModel>(tempPatrollingPreset);
            _patrollingPresetViewModelsWithNoPosition = new ObservableCollection<PatrollingPresetViewModel>(tempPatrollingPreset);
            // The placeholder has Guid.Empty as its Id and a name from the NoPresetEndPosition
            // resource; it exists only in this collection, so refreshes never touch it.
            _patrollingPresetViewModelsWithNoPosition.Insert(0, new PatrollingPresetViewModel(Guid.Empty.ToString(), Strings.NoPresetEndPosition));
            // Subscribed after both collections are filled so the initial load is not copied
            // twice; from here on, adds and removes propagate through presets_CollectionChanged.
            _patrollingPresetViewModels.CollectionChanged += presets_CollectionChanged;
            _deviceId = deviceId;
            var temp = new List<PatrollingProfileViewModel>();
            foreach (var profile in _patrollingProfileRepository.GetPatrollingProfiles(deviceId))
            {
                // Each loaded profile gets this list as its parent, and its PropertyChanged is
                // hooked so its dirtiness bubbles up to IsDirty.
                var vm = PatrollingProfileViewModel.CreatePatrollingProfileViewModel(patrollingProfileRepository, profile, this);
                vm.PropertyChanged += patrollingProfileViewModel_PropertyChanged;
                temp.Add(vm);
            }

            _patrollingProfileViewModels = new ObservableCollection<PatrollingProfileViewModel>(temp);
        }

        public ObservableCollection<PatrollingProfileViewModel> PatrollingProfileViewModels
        {
            get { return _patrollingProfileViewModels; }
        }

        public PatrollingProfileViewModel SelectedPatrollingProfileViewModel
        {
            get { return _selectedPatrollingProfileViewModel; }
            set
            {
                // Assigning the current value does nothing, so no notifications fire and no preset
                // is re-selected.
                if (value != _selectedPatrollingProfileViewModel)
                {
                    _selectedPatrollingProfileViewModel = value;
                    OnPropertyChanged("SelectedPatrollingProfileViewModel");
                    // Delete availability depends on the selection, so its binding is refreshed as
                    // well.
                    OnPropertyChanged("CanExecuteDeleteProfile");
                    // When switching to a profile that already has a selected step, that step's
                    // SelectPreset is invoked.
                    if (value != null &&
                        value.PatrollingStepListViewModel.SelectedPatrollingStepViewModel != null)
                    {
                        value.PatrollingStepListViewModel.SelectedPatrollingStepViewModel.SelectPreset();
                    }
                }
            }
        }

        public ICommand AddProfileCommand
        {
            // Created on first access and then cached, so bindings always see the same command
            // instance.
            get { return _addProfileCommand ?? (_addProfileCommand = new CommandHandler(() => AddProfileExecute())); }
        }

        public void AddProfileExecute()
        {
            lock (profileCommandLocker)
            {
                var patrollingProfile = new PatrollingProfile();

                patrollingProfile.DeviceId = _deviceId;
                patrollingProfile.Name = CreateNewPatrollingProfileName();
                // The new profile exists only in memory until Save writes it, because it is marked
                // dirty below.
                var patrollingProfileViewModel = new PatrollingProfileViewModel(_patrollingProfileRepository, patrollingProfile, this);
                patrollingProfileViewModel.PropertyChanged += patrollingProfileViewModel_PropertyChanged;
                patrollingProfileViewModel.IsInEditMode = true;
                patrollingProfileViewModel.IsDirty = true;
                // Runs before the new profile is added, so only the existing profiles leave edit
                // mode and the new one stays in it.
                foreach (var profileViewModel in _patrollingProfileViewModels)
                {
                    profileViewModel.IsInEditMode = false;
                }
                _patrollingProfileViewModels.Add(patrollingProfileViewModel);
                // Selecting it raises the selection and delete-availability notifications.
                SelectedPatrollingProfileViewModel = patrollingProfileViewModel;
                // Set explicitly as well, in addition to the bubbling handler, so the list is
                // dirty after an add in every case.
                IsDirty = true;
            }
        }

        /// <summary>
        /// Tries numbers from 1 upward through the localized name pattern until no listed profile
        /// has that name, ignoring case; if the names for 1 and 2 are taken, the loop formats 3 and
        /// returns it. Profiles already removed from the list are not checked.
        /// </summary>
        private string CreateNewPatrollingProfileName()
        {
            var defaultProfileNumber = 1;
            string defaultProfileName = String.Empty;
            bool exist;
            do
            {
                // The post-increment formats the current number and then moves on to the next one
                // for the following attempt.
                defaultProfileName = string.Format(CultureInfo.CurrentCulture, Strings.ManagePatrollingNewProfileName, defaultProfileNumber++);
                exist = PatrollingProfileViewModels.Any(p => String.Equals(p.Name, defaultProfileName, StringComparison.OrdinalIgnoreCase));
            } while (exist);
            return defaultProfileName;
        }

        public bool CanExecuteAddProfile
        {
            get { return true; }
        }

        /// <summary>
        /// Profiles removed from the list that still need deleting on the server; Save processes
        /// this list and clears it.
        /// </summary>
        public List<PatrollingProfileViewModel> DeletedProfiles { get; }

        public ICommand DeleteProfileCommand
        {
            get
            {
                return _deleteProfileCommand ??
                    (_deleteProfileCommand = new CommandHandler(() => DeleteProfileExecute()));
            }
        }

        public void DeleteProfileExecute()
        {
            lock (profileCommandLocker)
            {
                // Does nothing when no profile is selected.
                if (_selectedPatrollingProfileViewModel != null)
                {
                    // A profile with an empty Id is dropped from the list without being queued, so
                    // Save sends no delete for it.
                    if (_selectedPatrollingProfileViewModel.Id != Guid.Empty)
                    {
                        DeletedProfiles.Add(_selectedPatrollingProfileViewModel);
                    }

                    PatrollingProfileViewModels.Remove(SelectedPatrollingProfileViewModel);
                    // Clearing the selection also makes CanExecuteDeleteProfile false through the
                    // setter's notifications.
                    SelectedPatrollingProfileViewModel = null;
                    IsDirty = true;
                }
            }
        }

        public bool CanExecuteDeleteProfile
        {
            get { return SelectedPatrollingProfileViewModel != null; }
        }

        /// <summary>
        /// Re-reads the device's presets and reconciles the working list by Id: known presets are
        /// renamed in place, unknown ones are appended, and vanished ones are removed. Each add and
        /// remove flows into the no-position list through the collection-changed handler. The
        /// selected profile's step list is told afterwards so its steps can pick up the changes.
        /// </summary>
        public void ResolvePresetName()
        {
            var presets = _patrollingProfileRepository.GetPresets(_deviceId);
            foreach (var preset in presets)
            {
                var patrollingPresetViewModel = _patrollingPresetViewModels.FirstOrDefault(f => f.Id.Equals(preset.Id));
                if (patrollingPresetViewModel == null)
                {
                    _patrollingPresetViewModels.Add(new PatrollingPresetViewModel(preset));
                }
                else
                {
                    patrollingPresetViewModel.Name = preset.Name;
                }
            }

            // Remove presets that have been deleted
            var itemsToRemove = new List<PatrollingPresetViewModel>();
            // Removals are collected first because removing from an ObservableCollection while
            // enumerating it throws.
            foreach (var existingPatrollingPresetViewModel in _patrollingPresetViewModels)
            {
                if (!presets.Any(f => f.Id.Equals(existingPatrollingPresetViewModel.Id)))
                {
                    itemsToRemove.Add(existingPatrollingPresetViewModel);
                }
            }
            foreach (var item in itemsToRemove)
            {
                _patrollingPresetViewModels.Remove(item);
            }

            // Only the selected profile is told of the change; other profiles are not notified
            // here.
            if (SelectedPatrollingProfileViewModel != null)
            {
                SelectedPatrollingProfileViewModel.PatrollingStepListViewModel.PresetModified();
            }
        }

        public ObservableCollection<PatrollingPresetViewModel> PatrollingPresetViewModels
        {
            get { return _patrollingPresetViewModels; }
        }

        public ObservableCollection<PatrollingPresetViewModel> PatrollingPresetViewModelsWithNoPosition
        {
            get { return _patrollingPresetViewModelsWithNoPosition; }
        }

        private void presets_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                // New presets are appended after existing entries, so the placeholder stays first.
                foreach (PatrollingPresetViewModel item in e.NewItems)
                {
                    _patrollingPresetViewModelsWithNoPosition.Add(item);
                }
            }

            if (e.OldItems != null)
            {
                foreach (PatrollingPresetViewModel item in e.OldItems)
                {
                    _patrollingPresetViewModelsWithNoPosition.Remove(item);
                }
            }
        }

        /// <summary>
        /// Set by add, delete and any profile turning dirty; cleared only at the end of a Save with
        /// no errors.
        /// </summary>
        public bool IsDirty
        {
            get { return _isDirty; }
            set
            {
                SetProperty(() => _isDirty,
                    val => _isDirty = val,
                    value,
                    "IsDirty");
            }
        }

        /// <summary>
        /// Save changes and return error.
        /// </summary>
        /// <returns>Return error string, null or empty mean no error occur</returns>
        public string Save()
        {
            // Returns null without contacting the repository when nothing has changed.
            if (!IsDirty)
            {
                return null;
            }

            CommandAPIVMOException.VMOErrorCodes errorCode = CommandAPIVMOException.VMOErrorCodes.Success;

            // If add a duplicated Patrolling Profile, the exist one will be replaced. As there is no error response.
            foreach (PatrollingProfileViewModel profileModel in PatrollingProfileViewModels)
            {
                // Only dirty profiles are written. On the first failure, that profile is selected
                // and its message returned; later profiles stay unsaved, no deletions are
                // attempted, and IsDirty stays true.
                if (profileModel.IsDirty)
                {
                    errorCode = profileModel.Save();
                    if (errorCode != CommandAPIVMOException.VMOErrorCodes.Success)
                    {
                        SelectedPatrollingProfileViewModel = profileModel;
                        return HandleManagePatrollingProfileErrorCode(errorCode, profileModel);
                    }
                }
            }

            // Save the deleted profiles after others saving so that the new added profile won't be affected when someone delete the deleted profile by self client.
            List<PatrollingProfileViewModel> profilesDeletedSuccessfully = new List<PatrollingProfileViewModel>(DeletedProfiles);
            // The copy starts as the whole queue, and each successful deletion is removed from it.
            // With queue A, B, C where B fails, A is gone and the copy ends as B, C.
            PatrollingProfileViewModel profileErrorDuringDeletion = null;
            foreach (var profileModel in DeletedProfiles)
            {
                errorCode = profileModel.DeletePatrollingProfile(_deviceId, profileModel.Id);
                if (errorCode != CommandAPIVMOException.VMOErrorCodes.Success)
                {
                    profileErrorDuringDeletion = profileModel;
                    // Stops at the first failure, leaving that profile and every later one
                    // undeleted.
                    break;
                }
                profilesDeletedSuccessfully.Remove(profileModel);
            }

            // The queue is cleared even after a failure; undeleted profiles go back into the
            // visible list instead, so deleting them again requires a new user action.
            DeletedProfiles.Clear();
            // Non-empty only when a deletion failed, because every success removes its entry from
            // the copy.
            if (profilesDeletedSuccessfully.Count > 0)
            {
                //insert back the ones that were not deleted
                foreach (var profile in profilesDeletedSuccessfully)
                {
                    PatrollingProfileViewModels.Add(profile);
                }
                // Index 0 is the profile whose deletion failed, and errorCode still holds its
                // failure code because the loop broke right after it.
                SelectedPatrollingProfileViewModel = profilesDeletedSuccessfully[0];
                return HandleManagePatrollingProfileErrorCode(errorCode, profileErrorDuringDeletion);
            }

            // Reached only when every dirty profile saved and every queued deletion succeeded.
            IsDirty = false;
            return null; // success if no error exist.
        }

        /// <summary>
        /// Transfer the error code to error string.
        /// </summary>
        /// <param name="errorCode">error code</param>
        /// <param name="profile">profile</param>
        /// <returns> return empty or null as there is no error exist.</returns>
        private string HandleManagePatrollingProfileErrorCode(CommandAPIVMOException.VMOErrorCodes errorCode, PatrollingProfileViewModel profile)
        {
            // Maps a result code to a localized message. Creation, rename and connection failures
            // insert the profile's name, UnknownException and any unlisted code fall back to the
            // creation-failed text, and Success yields null.
            switch (errorCode)
            {
                case CommandAPIVMOException.VMOErrorCodes.PatrollingProfileCreationException:
                    return string.Format(CultureInfo.CurrentCulture, Strings.PatrollingProfileCreationFailed, profile.Name);
                case CommandAPIVMOException.VMOErrorCodes.PatrollingProfilePtzNotSupportedException:
                    return Strings.PatrollingProfilePtzNotSupported;
                case CommandAPIVMOException.VMOErrorCodes.PatrollingProfileUpdateException:
                    return Strings.PatrollingProfileUpdateFailed;
                case CommandAPIVMOException.VMOErrorCodes.PatrollingProfileRenameException:
                    return string.Format(CultureInfo.CurrentCulture, Strings.PatrollingProfileRenameFailed, profile.Name);
                case CommandAPIVMOException.VMOErrorCodes.RemoveNonExistingPatrollingProfileException:
                    return Strings.RemoveNonExistingPatrollingProfile;
                case CommandAPIVMOException.VMOErrorCodes.PatrollingProfileNotFoundException:
                    return Strings.PatrollingProfileNotFound;
                case CommandAPIVMOException.VMOErrorCodes.UnknownException:
                    // hide the detail internal error to user
                    return string.Format(CultureInfo.CurrentCulture, Strings.PatrollingProfileCreationFailed, profile.Name);
                case CommandAPIVMOException.VMOErrorCodes.ConnectionFailureException:
                    return string.Format(CultureInfo.CurrentCulture, Strings.ConnectionFailed, profile.Name);
                case CommandAPIVMOException.VMOErrorCodes.DevicePtzPresetNotFoundException:
                    return Strings.PresetNotFound;
                case CommandAPIVMOException.VMOErrorCodes.CommandAPIVMODeviceNotFoundException:
                    return Strings.CameraNotFound;
                case CommandAPIVMOException.VMOErrorCodes.Success:
                    return null;
                default:
                    return string.Format(CultureInfo.CurrentCulture, Strings.PatrollingProfileCreationFailed, profile.Name);
            }
        }

        /// <summary>
        /// The sender is cast to PatrollingProfileViewModel, since only profile view models are
        /// hooked to this handler.
        /// </summary>
        private void patrollingProfileViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsDirty")
            {
                // bubble property change event, and pick property IsDirty up to ManagePatrollingProfileViewModel which will update the save button state  which enable or disable the save button.
                if (((PatrollingProfileViewModel)sender).IsDirty)
                {
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Standard dispose pattern; the managed cleanup runs at most once because of _disposed.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // Dispose managed resources.
                    if (_patrollingPresetViewModels != null)
                    {
                        // Unhooked before nulling so the mirror handler no longer holds this
                        // instance through the collection.
                        _patrollingPresetViewModels.CollectionChanged -= presets_CollectionChanged;
                        _patrollingPresetViewModels = null;
                    }

                    if (_patrollingProfileViewModels != null)
                    {
                        // Each profile is unhooked from the dirty-bubbling handler before it is
                        // disposed.
                        foreach (var profileViewModel in _patrollingProfileViewModels)
                        {
                            profileViewModel.PropertyChanged -= patrollingProfileViewModel_PropertyChanged;
                            profileViewModel.Dispose();
                        }

                        _patrollingProfileViewModels = null;
                    }
                }

                // Indicate that the instance has been disposed.
                _disposed = true;
            }
        }
    }
}
