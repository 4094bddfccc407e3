/*
 * Wraps one patrolling profile for editing and saves it through the repository, reporting the
 * outcome as a VMOErrorCodes value instead of letting server command exceptions escape. It keeps
 * the profile's Id, name and end position itself and delegates the ordered steps to a
 * PatrollingStepListViewModel. It listens to that list's IsDirty so that an edited step also marks
 * the profile dirty. Save creates the profile when Id is Guid.Empty and updates it otherwise; both
 * paths build the payload with ConvertToIPatrollingProfile. Dispose releases the step list
 * subscriptions once the view model is dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VideoOS.Common.CommandApi;
using static VideoOS.Common.CommandApi.CommandAPIVMOException;
using VideoOS.RemoteClient.Application.UI.PtzPresets.PatrollingModel;
using VideoOS.RemoteClient.Data.PTZ;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Application.UI.PtzPresets.PatrollingViewModel
{
    public class PatrollingProfileViewModel : ViewModelBase, IDisposable
    {
        private IPatrollingProfileRepository _repository;

        /// <summary>
        /// Last profile known to the server: first the one passed in, then the one returned by each
        /// successful Save. ConvertToIPatrollingProfile falls back to its EndPositionPresetId when
        /// no end position is selected.
        /// </summary>
        private IPatrollingProfile _originalPatrollingProfile;
        private Guid _deviceId;
        private Guid _id;
        private string _name;
        private bool _isInEditMode = false;
        private PatrollingStepListViewModel _patrollingStepListViewModel;
        private IPatrollingProfileListViewModel _patrollingProfileListViewModel;
        private PatrollingPresetViewModel _selectedEndPosition;

        /// <summary>
        /// Set by any change to the name, the end position or a step. In this class it is cleared
        /// only by a successful Save, though the public setter lets callers reset it.
        /// </summary>
        private bool _isDirty;
        private bool _disposed;

        #region Creation

        internal PatrollingProfileViewModel(IPatrollingProfileRepository repository, IPatrollingProfile patrollingProfile, IPatrollingProfileListViewModel patrollingProfileListViewModel)
        {
            _repository = repository;

            _originalPatrollingProfile = patrollingProfile;

            _deviceId = patrollingProfile.DeviceId;
            _id = patrollingProfile.Id;
            _name = patrollingProfile.Name;
            _patrollingProfileListViewModel = patrollingProfileListViewModel;

            // The step list gets the same list view model so its steps can resolve their preset
            // ids against the shared preset list. Subscribing right after creation lets step edits
            // raise this profile's IsDirty.
            _patrollingStepListViewModel =
                new PatrollingStepListViewModel(repository, patrollingProfile, patrollingProfileListViewModel);
            _patrollingStepListViewModel.PropertyChanged += patrollingStepListViewModel_PropertyChanged;
            NameBeforeEdit = _name;

            // Set the selected end position to the saved EndPosition
            // -> if there is no saved EndPosition -> Take Empty string id (= None option) 
            string presetId = patrollingProfile.EndPositionPresetId ?? Guid.Empty.ToString();

            // The lookup is case-insensitive and searches the list that includes the no-position
            // entry. If no entry's Id matches, the selection stays null, and
            // ConvertToIPatrollingProfile then falls back to the original profile's value.
            _selectedEndPosition = patrollingProfileListViewModel.PatrollingPresetViewModelsWithNoPosition
                                                                .FirstOrDefault(f => f.Id.Equals(presetId, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Forwards to the internal constructor, giving callers outside the assembly a way to
        /// create instances.
        /// </summary>
        public static PatrollingProfileViewModel CreatePatrollingProfileViewModel(IPatrollingProfileRepository repository, IPatrollingProfile patrollingProfile, IPatrollingProfileListViewModel patrollingProfileListViewModel)
        {
            var profileViewModel = new PatrollingProfileViewModel(repository, patrollingProfile, patrollingProfileListViewModel);
            return profileViewModel;
        }

        #endregion

        #region Properties

        public Guid DeviceId
        {
            get { return _deviceId; }
        }

        public Guid Id
        {
            get { return _id; }
        }

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                // IsDirty is set on every assignment, even when the value is unchanged, because
                // SetProperty's result is not checked.
                SetProperty(() => _name, val => _name = val, value);
                IsDirty = true;
            }
        }

        /// <summary>
        /// Snapshot of the name taken at construction and whenever IsInEditMode is set to true.
        /// This class never reads it back.
        /// </summary>
        public string NameBeforeEdit { get; set; }


        public bool IsInEditMode
        {
            get { return _isInEditMode; }
            set
            {
                // IsNotInEditMode derives from the same field, so its change is announced only
                // when SetProperty reports that IsInEditMode actually changed.
                if (SetProperty(() => _isInEditMode, val => _isInEditMode = val, value))
                    OnPropertyChanged(nameof(IsNotInEditMode));
                // Setting true again while already editing retakes the snapshot, overwriting
                // NameBeforeEdit with the current, possibly edited name.
                if (value)
                    NameBeforeEdit = _name;
            }
        }

        public bool IsNotInEditMode
        {
            get { return !_isInEditMode; }
        }

        public PatrollingStepListViewModel PatrollingStepListViewModel
        {
            get { return _patrollingStepListViewModel; }
        }

        public IPatrollingProfileListViewModel PatrollingProfileListViewModel
        {
            get { return _patrollingProfileListViewModel; }
        }

        public PatrollingPresetViewModel SelectedEndPosition
        {
            get { return _selectedEndPosition; }

            set
            {
                // Null assignments are ignored, so once an end position is selected it can only be
                // replaced, not removed. The none choice is itself an entry whose Id is the empty
                // Guid string.
                if (value == null)
                    return;

                if (value != _selectedEndPosition)
                {
                    _selectedEndPosition = value;
                    OnPropertyChanged(nameof(SelectedEndPosition));
                    IsDirty = true;
                }
            }
        }

        public bool IsDirty
        {
            get { return _isDirty; }
            set { SetProperty(() => _isDirty, val => _isDirty = val, value); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns Success or the code mapped from a CommandAPIException. Exceptions of any other
        /// type propagate to the caller.
        /// </summary>
        internal VMOErrorCodes Save()
        {
            // An empty Id marks a profile the server has not created yet.
            if (_id == Guid.Empty)
            {
                try
                {
                    // The server's returned profile supplies the real Id and name. Assigning Name
                    // goes through the setter and sets IsDirty, which the later IsDirty = false
                    // undoes.
                    IPatrollingProfile patrollingProfile = _repository.CreatePatrollingProfile(ConvertToIPatrollingProfile(this));
                    _id = patrollingProfile.Id;
                    Name = patrollingProfile.Name;
                    // The steps are rebuilt from the server's copy through a temporary step list
                    // and moved into the existing collection. PatrollingStepViewModels therefore
                    // stays the same collection instance it already was.
                    _patrollingStepListViewModel.PatrollingStepViewModels.Clear();
                    PatrollingStepListViewModel patrollingStepListViewModel = new PatrollingStepListViewModel(_repository, patrollingProfile, this.PatrollingProfileListViewModel);
                    foreach (PatrollingStepViewModel patrollingPresetViewModel in patrollingStepListViewModel.PatrollingStepViewModels)
                    {
                        _patrollingStepListViewModel.PatrollingStepViewModels.Add(patrollingPresetViewModel);
                    }
                    IsDirty = false;
                    _originalPatrollingProfile = patrollingProfile;
                    return VMOErrorCodes.Success;
                }
                catch (CommandAPIException ex)
                {
                    return HandleManagePatrollingProfileExceptions(ex);
                }
            }

            try
            {
                // The payload reflects the current, unsaved edits, including steps in their
                // present order.
                IPatrollingProfile patrollingProfile = _repository.UpdatePatrollingProfile(ConvertToIPatrollingProfile(this));
                if (patrollingProfile != null)
                {
                    _originalPatrollingProfile = patrollingProfile;
                    IsDirty = false;
                    return VMOErrorCodes.Success;
                }
                // If the update returns null without throwing, the result is UnknownException and
                // IsDirty stays set.
                return VMOErrorCodes.UnknownException;
            }
            catch (CommandAPIException ex)
            {
                return HandleManagePatrollingProfileExceptions(ex);
            }           
        }

        /// <summary>
        /// Deletes the pair of ids passed in, not this instance's own DeviceId and Id. Only a
        /// CommandAPIException is turned into an error code.
        /// </summary>
        public VMOErrorCodes DeletePatrollingProfile(Guid deviceId, Guid patrollingProfileId)
        {
            try
            {
                _repository.DeletePatrollingProfile(deviceId, patrollingProfileId);
            }
            catch (CommandAPIException ex)
            {
                return HandleManagePatrollingProfileExceptions(ex);
            }

            return VMOErrorCodes.Success;
        }

        /// <summary>
        /// Exceptions are matched by type name, so renaming an exception class, or throwing a
        /// subclass, falls through to UnknownException.
        /// </summary>
        private static VMOErrorCodes HandleManagePatrollingProfileExceptions(CommandAPIException ex)
        {
            // GetType().Name is the short class name without its namespace. For example, a thrown
            // CommandAPIVMOConnectionFailureException yields ConnectionFailureException.
            string exceptionName = ex.GetType().Name;

            switch (exceptionName)
            {
                case "CommandAPIVMOPatrollingProfileCreationException":
                    return VMOErrorCodes.PatrollingProfileCreationException;
                case "CommandAPIVMOPatrollingProfilePtzNotSupportedException":
                    return VMOErrorCodes.PatrollingProfilePtzNotSupportedException;
                case "CommandAPIVMOPatrollingProfileUpdateException":
                    return VMOErrorCodes.PatrollingProfileUpdateException;
                case "CommandAPIVMOPatrollingProfileRenameException":
                    return VMOErrorCodes.PatrollingProfileRenameException;
                case "CommandAPIVMORemoveNonExistingPatrollingProfileException":
                    return VMOErrorCodes.RemoveNonExistingPatrollingProfileException;
                case "CommandAPIVMOPatrollingProfileNotFoundException":
                    return VMOErrorCodes.PatrollingProfileNotFoundException;
                case "CommandAPIVMOConnectionFailureException":
                    return VMOErrorCodes.ConnectionFailureException;
                case "CommandAPIVMODevicePtzPresetNotFoundException":
                    return VMOErrorCodes.DevicePtzPresetNotFoundException;
                case "CommandAPIVMODeviceNotFoundException":
                    return VMOErrorCodes.CommandAPIVMODeviceNotFoundException;
                default:
                    return VMOErrorCodes.UnknownException;
            }
        }

        /// <summary>
        /// Builds a fresh PatrollingProfile from the view model's current values rather than from
        /// the original profile, so unsaved edits are included.
        /// </summary>
        internal static IPatrollingProfile ConvertToIPatrollingProfile(PatrollingProfileViewModel patrollingProfileViewModel)
        {
            PatrollingProfile profile = new PatrollingProfile
            {
                DeviceId = patrollingProfileViewModel.DeviceId,
                Id = patrollingProfileViewModel.Id,
                Name = patrollingProfileViewModel.Name,
            };

            List<IPatrollingStep> patrollingSteps = new List<IPatrollingStep>();
            // A null step collection yields an empty PatrollingSteps array, not null.
            if (patrollingProfileViewModel.PatrollingStepListViewModel.PatrollingStepViewModels != null)
            {
                foreach (IPatrollingStep patrollingStep in PatrollingStepListViewModel.ConvertToIPatrollingSteps(patrollingProfileViewModel.PatrollingStepListViewModel))
                {
                    patrollingSteps.Add(patrollingStep);
                }
            }
            profile.PatrollingSteps = patrollingSteps.ToArray();

            // With an end position selected, its Id is sent, which is the empty Guid string for
            // the none entry. Only with no selection at all does the original profile's value
            // carry over, and that value may itself be null.
            profile.EndPositionPresetId = patrollingProfileViewModel.SelectedEndPosition?.Id
                                          ?? patrollingProfileViewModel._originalPatrollingProfile.EndPositionPresetId;

            return profile;
        }

        /// <summary>
        /// Only propagates a dirty step list upward. When the step list becomes clean again, this
        /// view model's IsDirty is left unchanged.
        /// </summary>
        private void patrollingStepListViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(IsDirty))
            {
                if (((PatrollingStepListViewModel)sender).IsDirty)
                {
                    IsDirty = true;
                }
            }
        }

        #endregion

        #region IDisposable Support - https://msdn.microsoft.com/en-us/library/System.IDisposable(v=vs.110).aspx

        /// <summary>
        /// Disposes this object. Call this method when the class instance is no longer needed. 
        /// </summary>
        public void Dispose()
        {
            // Do not change this code. Put clean up code in Dispose(bool disposing) below.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="PatrollingProfileViewModel"/>, and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        private void Dispose(bool disposing)
        {
            // The _disposed flag turns repeated Dispose calls into no-ops.
            if (!_disposed)
            {
                if (disposing)
                {
                    // Force unsubscribing of the patrollingStepListViewModel from the patrollingStepViewModels here.
                    // Since this Viewmodel also subscribes on the patrollingStepListViewModel, 
                    // memory leaking of the patrollingStepViewModels when it is changed, 
                    // will be avoided.
                    if (_patrollingStepListViewModel != null)
                    {
                        // Detaches this view model's handler first, then lets the step list detach
                        // its own handlers from the steps it still holds.
                        _patrollingStepListViewModel.PropertyChanged -= patrollingStepListViewModel_PropertyChanged;
                        _patrollingStepListViewModel.Dispose();
                    }
                }

                _disposed = true;
            }
        }

        #endregion

    }
}
